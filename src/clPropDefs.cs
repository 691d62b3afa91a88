/// <summary>
/// Fixed table of the ten prop types: each constant is a type index, and cTYPES_DEF builds one
/// entry per type from that index and two strings. cASSET_PATH is a shared string prefix.
/// </summary>
public class clPropDefs
{
	// CONST

	public          const int     cTYPE_COUNT   = 10;

	// Prop types

	public          const int     cPROP_A       = 0;
	public          const int     cPROP_B       = 1;
	public          const int     cPROP_C       = 2;
	public          const int     cPROP_D       = 3;
	public          const int     cPROP_E       = 4;
	public          const int     cPROP_F       = 5;
	public          const int     cPROP_G       = 6;
	public          const int     cPROP_H       = 7;
	public          const int     cPROP_I       = 8;
	public          const int     cPROP_J       = 9;

	public static readonly string cASSET_PATH   = "Game/Props/Prop_";
    /// <summary>
    /// Entries follow the constant order, so cTYPES_DEF[i] belongs to prop type i and the array's
    /// length equals cTYPE_COUNT.
    /// </summary>
    public static clGameDefs.stElementDef[] cTYPES_DEF =
    {
        new clGameDefs.stElementDef(cPROP_A , "Prop_A", "A"),
        new clGameDefs.stElementDef(cPROP_B , "Prop_B", "B"),
        new clGameDefs.stElementDef(cPROP_C , "Prop_C", "C"),
        new clGameDefs.stElementDef(cPROP_D , "Prop_D", "D"),
        new clGameDefs.stElementDef(cPROP_E , "Prop_E", "E"),
        new clGameDefs.stElementDef(cPROP_F , "Prop_F", "F"),
        new clGameDefs.stElementDef(cPROP_G , "Prop_G", "G"),
        new clGameDefs.stElementDef(cPROP_H , "Prop_H", "H"),
        new clGameDefs.stElementDef(cPROP_I , "Prop_I", "I"),
        new clGameDefs.stElementDef(cPROP_J , "Prop_J", "J"),
    };
}
