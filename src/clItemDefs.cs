/*
 * Lists the four item type ids 0 to 3 and the asset path prefix. Each definition pairs an id with
 * a name and a letter, in id order, so an id also indexes cTYPES_DEF.
 */
using UnityEngine;

public class clItemDefs
{
    public const int cTYPE_COUNT = 4;
    public const int cITEM_A = 0;
    public const int cITEM_B = 1;
    public const int cITEM_C = 2;
    public const int cITEM_D = 3;
    public static readonly string cASSET_PATH = "Game/Items/Item_";
    public static clGameDefs.stElementDef[] cTYPES_DEF = { new clGameDefs.stElementDef(cITEM_A, "Item_A", "A"),
                                                           new clGameDefs.stElementDef(cITEM_B, "Item_B", "B"),
                                                           new clGameDefs.stElementDef(cITEM_C, "Item_C", "C"),
                                                           new clGameDefs.stElementDef(cITEM_D, "Item_D", "D") };
}
