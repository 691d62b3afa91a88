using UnityEngine;

/// <summary>
/// Missions screen card: the mission's text and whether the profile has completed it.
/// </summary>
public class clSWBMission : clSwipeControlBlock
{
	public int missionID;

	public TextMesh pText;
	public GameObject pDonePivot;

	public void SetParameters(int aSwipeIndex, int aMissionID, int aSlotID, bool aIsLastBlock)
	{
		index = aSwipeIndex;
		missionID = aMissionID;
		pText.text = clMissionDefs.missionDefinitions[aMissionID].missionDesc[clGameData.pLocalization.pLanguageIdx];
		// Same source as the screen's gauge (clMissionSystem.GetMissionsAcomplishedCount).
		pDonePivot.SetActive(clMissionSystem.pProfilesMissionData.pStatus[aMissionID].pCompleted == 1);
	}
}
