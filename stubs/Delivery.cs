// Stand-in plumbing for the outside services (ads, sign-in, store): like a real SDK they answer on later
// frames, one step per frame starting with the next, through a coroutine the engine runs: on the receiver
// when it is an active MonoBehaviour (the answer dies with it), else on a runner that belongs to no
// GameObject. EngineHost.Reset drops answers still pending.
using System;
using System.Collections;

namespace UnityEngine
{
	internal static class StandInDelivery
	{
		sealed class Runner : MonoBehaviour { }

		static readonly Runner sRunner = new Runner();

		internal static void mLater(object receiver, params Action[] steps)
		{
			if (receiver is MonoBehaviour mb && mb != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(mSteps(steps));
			else Engine.mStartCoroutine(sRunner, mSteps(steps));
		}

		static IEnumerator mSteps(Action[] steps)
		{
			foreach (Action a in steps)
			{
				yield return null;
				a();
			}
		}
	}
}
