/// <summary>
/// Fixed table of the six platform types: each constant is a type index, and cTYPES_DEF builds one
/// entry per type from that index and two strings. Entries follow the constant order, so
/// cTYPES_DEF[i] belongs to type i and the array's length equals cTYPE_COUNT.
/// </summary>
public class clPlatformDefs
{
	// CONST

	public          const int     cTYPE_COUNT      = 6;

	public          const int     cPLATFORM_A      = 0;
	public          const int     cPLATFORM_B      = 1;
	public          const int     cPLATFORM_C      = 2;
	public          const int     cPLATFORM_D      = 3;
	public          const int     cPLATFORM_E      = 4;
	public          const int     cPLATFORM_F      = 5;

	public static readonly string cASSET_PATH      = "Game/Platforms/Platform_";
    public static clGameDefs.stElementDef[] cTYPES_DEF =
    {
        new clGameDefs.stElementDef(cPLATFORM_A , "Platform_A", "A"),
        new clGameDefs.stElementDef(cPLATFORM_B , "Platform_B", "B"),
        new clGameDefs.stElementDef(cPLATFORM_C , "Platform_C", "C"),
        new clGameDefs.stElementDef(cPLATFORM_D , "Platform_D", "D"),
        new clGameDefs.stElementDef(cPLATFORM_E , "Platform_E", "E"),
        new clGameDefs.stElementDef(cPLATFORM_F , "Platform_F", "F")
    };
}
