/// <summary>
/// Mission event ids raised outside the mission system (below clMissionSystem's event count of 15;
/// event 3 is its own completed-missions event). They match the events of clMissionDefs.
/// </summary>
public class MissionConsts
{
	public const int Share = 7;
	public const int FreeGift = 10;
	/// <summary>
	/// The shop raises the same event as the literal 11.
	/// </summary>
	public const int AcquireNewBall = 11;
}
