/// <summary>
/// Mission event ids raised outside the mission system (below clMissionSystem's event count of 15;
/// event 3 is its own completed-missions event). They match the events of clMissionDefs.
/// </summary>
public class MissionConsts
{
	public const int Share = 7;
	public const int FreeGift = 10;
	/// <summary>
	/// Raised by the shop and the game over screen when a ball is unlocked.
	/// </summary>
	public const int AcquireNewBall = 11;
}
