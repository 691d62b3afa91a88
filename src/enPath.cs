/// <summary>
/// Index of a spline in clPathBox (PathN = N), for clPathBox.mGetComputer.
/// </summary>
public enum enPath
{
	Path7 = 7, Path9 = 9, Path14 = 14, Path18 = 18, Path19 = 19
}
