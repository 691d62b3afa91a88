/// <summary>
/// Sub-menu indices for clMenuManager.RequestMenuIndex, which also takes plain ints (2 game over,
/// 3 tutorial).
/// </summary>
public class Scene
{
	public const int MainMenu = 0;
	public const int Missions = 1;
	public const int Shop = 5;
}
