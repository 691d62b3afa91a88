/// <summary>
/// Holds the fixed table of hazard types: one integer id per type from 0 to 13, a type count, an
/// asset path prefix and a table pairing each id with two strings. Entries in cTYPES_DEF are listed
/// in id order, so an id can index the table directly.
/// </summary>
public class clHazardDefs
{
    public static readonly string cASSET_PATH = "Game/Hazards/Hazard_";
    // INT
    public const int cTYPE_COUNT = 14;

    //----------------------------------------------------------------------------------------------------------
    // INT cTYPE_
    //----------------------------------------------------------------------------------------------------------
    public const int cHAZARD_A = 0;
    /// <summary>
    /// Ids rise by one from 0, matching each entry's position in cTYPES_DEF and staying below
    /// cTYPE_COUNT; adding a type needs a new id, a table entry and a larger count together.
    /// </summary>
    public const int cHAZARD_B = 1;
    public const int cHAZARD_C = 2;
    public const int cHAZARD_D = 3;
    public const int cHAZARD_E = 4;
    public const int cHAZARD_F = 5;
    public const int cHAZARD_G = 6;
    public const int cHAZARD_H = 7;
    public const int cHAZARD_I = 8;
    public const int cHAZARD_J = 9;
    public const int cHAZARD_K = 10;
    public const int cHAZARD_L = 11;
    public const int cHAZARD_M = 12;
    public const int cHAZARD_N = 13;

    // ARRAY
    public static clGameDefs.stElementDef[] cTYPES_DEF = new clGameDefs.stElementDef[]
    {
        new clGameDefs.stElementDef(cHAZARD_A, "Hazard_A", "A"),
        new clGameDefs.stElementDef(cHAZARD_B, "Hazard_B", "B"),
        new clGameDefs.stElementDef(cHAZARD_C, "Hazard_C", "C"),
        new clGameDefs.stElementDef(cHAZARD_D, "Hazard_D", "D"),
        new clGameDefs.stElementDef(cHAZARD_E, "Hazard_E", "E"),
        new clGameDefs.stElementDef(cHAZARD_F, "Hazard_F", "F"),
        new clGameDefs.stElementDef(cHAZARD_G, "Hazard_G", "G"),
        new clGameDefs.stElementDef(cHAZARD_H, "Hazard_H", "H"),
        new clGameDefs.stElementDef(cHAZARD_I, "Hazard_I", "I"),
        new clGameDefs.stElementDef(cHAZARD_J, "Hazard_J", "J"),
        new clGameDefs.stElementDef(cHAZARD_K, "Hazard_K", "K"),
        new clGameDefs.stElementDef(cHAZARD_L, "Hazard_L", "L"),
        new clGameDefs.stElementDef(cHAZARD_M, "Hazard_M", "M"),
        new clGameDefs.stElementDef(cHAZARD_N, "Hazard_N", "N"),
    };
}
