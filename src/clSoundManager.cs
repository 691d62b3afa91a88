using UnityEngine;

/// <summary>
/// Music and sound effects. Clips are loaded from Resources by name during the loader's audio step
/// (a missing clip stays null and plays nothing); music plays on one looping source, effects as
/// one-shots on another. Sound and music start switched on.
/// </summary>
public class clSoundManager : MonoBehaviour
{
	#region Internal

	public const string cMUSIC_PATH = "Sounds/Music/";
	public const string cSOUND_PATH = "Sounds/Fx/";

	// Indexed by clGameDefs.cMUSIC_* and cSOUND_*.
	public static readonly string[] cMUSIC_NAMES = { clGameDefs.cMUSIC_NAME_DEFAULT, clGameDefs.cMUSIC_NAME_GAME };
	public static readonly string[] cSOUND_NAMES = { "00_ClickTap", "01_PlayerExplode", "02_Token", "03_UnlockChar", "04_Start" };

	private int pLoadStep;
	private AudioClip[] pMusicClips;
	private AudioClip[] pSoundClips;
	private AudioSource pMusic;
	private AudioSource pSound;

	private bool pSoundOn = true;
	private bool pMusicOn = true;

	private AudioClip[] mLoadClips(string aPath, string[] aNames)
	{
		AudioClip[] wClips = new AudioClip[aNames.Length];
		for(int i = 0; i < aNames.Length; i++) {
			wClips[i] = Resources.Load(aPath + aNames[i]) as AudioClip;
		}
		return wClips;
	}

	#endregion

	#region Load

	/// <summary>
	/// One step per call (sources, music, sounds); returns true once the last step is done.
	/// </summary>
	public bool mLoadAudio()
	{
		switch(pLoadStep) {
			case 0:
				pMusic = gameObject.AddComponent<AudioSource>();
				pSound = gameObject.AddComponent<AudioSource>();
				break;
			case 1:
				pMusicClips = mLoadClips(cMUSIC_PATH, cMUSIC_NAMES);
				break;
			case 2:
				pSoundClips = mLoadClips(cSOUND_PATH, cSOUND_NAMES);
				break;
		}
		pLoadStep++;
		return pLoadStep >= 3;
	}

	#endregion

	#region Music

	/// <summary>
	/// Replaces the current track. aStart: every caller passes 0, play from the beginning.
	/// </summary>
	public void mPlayMusic(int aTrack, bool aLoop, int aStart)
	{
		if(!pMusicOn) {
			return;
		}
		pMusic.Stop();
		pMusic.clip = pMusicClips[aTrack];
		pMusic.loop = aLoop;
		pMusic.Play();
	}

	public void mPlayMusic(string aTrack, bool aLoop, int aStart)
	{
		int wTrack = System.Array.IndexOf(cMUSIC_NAMES, aTrack);
		if(wTrack >= 0) {
			mPlayMusic(wTrack, aLoop, aStart);
		}
	}

	public void mStopMusic()
	{
		pMusic.Stop();
	}

	public bool mIsMusicPlaying()
	{
		return pMusic.isPlaying;
	}

	#endregion

	#region Sound

	public void mPlaySound(int aSound)
	{
		mPlaySound(aSound, 1f);
	}

	public void mPlaySound(int aSound, float aVolume)
	{
		if(pSoundOn) {
			pSound.PlayOneShot(pSoundClips[aSound], aVolume);
		}
	}

	public void mStopSound()
	{
		pSound.Stop();
	}

	#endregion

	#region Control

	/// <summary>
	/// Pauses or resumes music and sounds, e.g. while a full-screen ad shows.
	/// </summary>
	public void mPause(bool aPause)
	{
		if(aPause) {
			pMusic.Pause();
			pSound.Pause();
		} else {
			pMusic.UnPause();
			pSound.UnPause();
		}
	}

	public void mReset(bool aStopMusic, bool aStopSounds)
	{
		if(aStopMusic) {
			mStopMusic();
		}
		if(aStopSounds) {
			mStopSound();
		}
	}

	public bool mGetSoundCapabilities()
	{
		return pSoundOn;
	}

	public void mSetSoundCapabilities(bool aOn)
	{
		pSoundOn = aOn;
	}

	public bool mGetMusicCapabilities()
	{
		return pMusicOn;
	}

	public void mSetMusicCapabilities(bool aOn)
	{
		pMusicOn = aOn;
	}

	#endregion
}
