/// <summary>
/// Index of a spline in clPathBox (PathN = N), for clPathBox.mGetComputer.
/// </summary>
public enum enPath
{
	Path0 = 0, Path1, Path2, Path3, Path4, Path5, Path6, Path7, Path8, Path9,
	Path10, Path11, Path12, Path13, Path14, Path15, Path16, Path17, Path18, Path19,
	Path20, Path21, Path22, Path23, Path24, Path25
}
