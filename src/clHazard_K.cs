/*
 * Turns a hazard's mesh about its local z axis in one of three modes chosen by behavior:
 * continuous spin, an eased swing between two angles, or a sweep through six equal steps with a
 * pause after each. In mDefaults, mApplyBehavior configures the rotation first, and mStepSetup
 * then builds the step table from those angles, so that order is required. Update calls mRotateEX
 * every frame and deactivates the object below the camera's lower bound.
 */
using UnityEngine;

public class clHazard_K : clHazard
{
	/// <summary>
	/// Timer and angle pair. pPole uses pTime for ping-pong swings and pAngle for the accumulated
	/// linear spin.
	/// </summary>
	private struct stProp
	{
		public float pTime;
		public float pAngle;
	}
	/// <summary>
	/// Step table: pList holds pCount angle spans, pIdx is the span playing now and pAngle the
	/// width of each span.
	/// </summary>
	private struct stStep
	{
		public int pCount;
		public int pIdx;
		public float pAngle;
		public stStepAngle[] pList;
	}
	private struct stStepAngle
	{
		public float pStart;
		public float pEnd;
	}

	/// <summary>
	/// Elapsed time within the current step, kept apart from pPole.pTime, which only the ping-pong
	/// branch uses.
	/// </summary>
	private float pTime;

	private stProp pPole;
	private stStep pStep;

	/// <summary>
	/// mStepSetup must follow mApplyBehavior because it reads the move type and angles that
	/// mSetRotation wrote. The mesh then starts at the rotation's start angle.
	/// </summary>
	public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
	{
		pType = aType;
		pID = aID;
		pAngle = aAngle;
		pBehavior = aBehavior;
		pSettings = aSettings;
		pColors = aColors;

		pTransform.position = aPosition;
		pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));

		mSetMove();
		mSetRotate();
		mSetMorph();
		mApplyBehavior();

		mChangeMaterial(1, 0);

		mStepSetup();

		pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pRotation.pAngle.pStart));

		pEnabled = true;
	}

	/// <summary>
	/// Each case sets the whole rotation with one mSetRotation call. Linear cases only use the
	/// speed. Step cases use the angles and delay, but not the duration, because each step has a
	/// fixed length in mRotateEX.
	/// </summary>
	private void mApplyBehavior()
	{
		switch(pBehavior)
		{
			case enBehavior.A: // PingPong, Clockwise, Full
			{
				mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(90.0f, -90.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 2.0f, 0.0f);
			}
			break;

			case enBehavior.B: // Linear, Clockwise, Fast
			{
				mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 120.0f);
			}
			break;

			case enBehavior.C: // Step, Clockwise, Full
			{
				mSetRotation(enMoveType.Step, enDirection.CW, new stAngle(90.0f, -90.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.25f), 0.0f, 2.0f, 0.0f);
			}
			break;

			case enBehavior.D: // Step, Counter-Clockwise, Full
			{
				mSetRotation(enMoveType.Step, enDirection.CCW, new stAngle(-90.0f, 90.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.25f), 0.0f, 2.0f, 0.0f);
			}
			break;

			case enBehavior.E: // PingPong, Clockwise, Slow
			{
				mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(60.0f, 300.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 1.2f, 0.0f);
			}
			break;

			case enBehavior.F: // PingPong, Clockwise, Medium
			{
				mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(120.0f, -120.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 1.2f, 0.0f);
			}
			break;

			case enBehavior.G: // Linear, Counter-Clockwise, Fast
			{
				mSetRotation(enMoveType.Linear, enDirection.CCW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 120.0f);
			}
			break;
		}
	}

	/// <summary>
	/// This splits the start-to-end range into six equal steps, but only for Step behaviors. For C
	/// (90 to -90), the step is 30, giving 90→60, 60→30, ... -60→-90. For D (-90 to 90), the step
	/// is also 30 and the start is negative, so the list runs -90→-60 up to 60→90.
	/// </summary>
	private void mStepSetup()
	{
		// pList stays null for other modes; only the Step branch of mRotateEX reads it.
		if(pRotation.pMoveType != enMoveType.Step) return;

		pStep.pIdx = 0;
		pStep.pCount = 6;
		pStep.pList = new stStepAngle[pStep.pCount];
		pStep.pAngle = Mathf.Abs(pRotation.pAngle.pStart - pRotation.pAngle.pEnd) / pStep.pCount;

		float lStart = pRotation.pAngle.pStart;

		for(int i = 0; i < pStep.pCount; i++)
		{
			pStep.pList[i].pStart = lStart;

			if(pRotation.pAngle.pStart >= 0.0f)
			{
				pStep.pList[i].pEnd = lStart - pStep.pAngle;
				lStart -= pStep.pAngle;
			}
			else
			{
				pStep.pList[i].pEnd = lStart + pStep.pAngle;
				lStart += pStep.pAngle;
			}
		}
	}

	/// <summary>
	/// Advances the mesh rotation by one frame for the current move type. PingPong and Step flip
	/// pRotation.pDirection themselves when a leg ends, so that field holds running state.
	/// </summary>
	private void mRotateEX()
	{
		switch(pRotation.pMoveType)
		{
			case enMoveType.Linear:
			{
				switch(pRotation.pDirection)
				{
					case enDirection.CW:
					{
						// CW subtracts and CCW adds, so at 120 degrees per second CW reaches -60
						// after half a second. The angle is never wrapped.
						pPole.pAngle -= pRotation.pSpeed * Time.deltaTime;
						pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pPole.pAngle));
					}
					break;

					case enDirection.CCW:
					{
						pPole.pAngle += pRotation.pSpeed * Time.deltaTime;
						pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pPole.pAngle));
					}
					break;
				}
			}
			break;

			case enMoveType.PingPong:
			{
				switch(pRotation.pDirection)
				{
					case enDirection.CW:
					{
						pPole.pTime += Time.deltaTime;
						// With a range of 90 to -90 and a duration of 2, at 1 second the factor is
						// 0.5 and the angle is 0. SmoothStep clamps the factor, so the leg ends
						// exactly on its target.
						float lFactor = pPole.pTime / pRotation.pDuration;
						float lAngle = Mathf.SmoothStep(pRotation.pAngle.pStart, pRotation.pAngle.pEnd, lFactor);
						pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, lAngle));

						if(lFactor >= 1.0f)
						{
							pPole.pTime = 0.0f;
							pRotation.pDirection = enDirection.CCW;
						}
					}
					break;

					case enDirection.CCW:
					{
						pPole.pTime += Time.deltaTime;
						float lFactor = pPole.pTime / pRotation.pDuration;
						float lAngle = Mathf.SmoothStep(pRotation.pAngle.pEnd, pRotation.pAngle.pStart, lFactor);
						pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, lAngle));

						if(lFactor >= 1.0f)
						{
							pPole.pTime = 0.0f;
							pRotation.pDirection = enDirection.CW;
						}
					}
					break;
				}
			}
			break;

			case enMoveType.Step:
			{
				// The delay is cleared after every step, so the mesh pauses before each one.
				if(pRotation.pDelay.pTime < pRotation.pDelay.pDuration)
				{
					pRotation.pDelay.pTime += Time.deltaTime;
				}
				else
				{
					switch(pRotation.pDirection)
					{
						case enDirection.CW:
						{
							pTime += Time.deltaTime;
							// Each step takes a fixed 0.2 seconds. Lerp clamps the factor, so the
							// step ends exactly on its end angle.
							float lFactor = pTime / 0.2f;
							float lAngle = Mathf.Lerp(pStep.pList[pStep.pIdx].pStart, pStep.pList[pStep.pIdx].pEnd, lFactor);
							pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, lAngle));

							if(lFactor >= 1.0f)
							{
								pTime = 0.0f;
								pRotation.pDelay.pTime = 0.0f;
								pStep.pIdx++;

								// Past the last span, the index is clamped back to it and the
								// direction flips, so the next move replays that span in reverse
								// and the sweep walks the table backwards.
								if(pStep.pIdx >= pStep.pCount)
								{
									pStep.pIdx = pStep.pCount-1;
									pRotation.pDirection = enDirection.CCW;
								}
							}
						}
						break;

						case enDirection.CCW:
						{
							pTime += Time.deltaTime;
							float lFactor = pTime / 0.2f;
							float lAngle = Mathf.Lerp(pStep.pList[pStep.pIdx].pEnd, pStep.pList[pStep.pIdx].pStart, lFactor);
							pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, lAngle));

							if(lFactor >= 1.0f)
							{
								pTime = 0.0f;
								pRotation.pDelay.pTime = 0.0f;
								pStep.pIdx--;

								// Below index 0, the index clamps to 0 and the direction flips to
								// CW, so the sweep bounces between the table's two ends.
								if(pStep.pIdx < 0)
								{
									pStep.pIdx = 0;
									pRotation.pDirection = enDirection.CW;
								}
							}
						}
						break;
					}
				}
			}
			break;
		}
	}

	private void Update()
	{
		if(pEnabled && clGameData.pGame.pRunning)
		{
			mRotateEX();

			// Deactivating the object stops Unity from calling Update until it is activated again.
			if(pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
