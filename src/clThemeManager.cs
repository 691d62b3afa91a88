/*
 * Holds a set of color themes, each with five slots that pair a default and a dark material, and
 * hands out the materials of the current theme. Awake paints every default material with its slot
 * color, derives each dark color by moving 10% toward black, and paints the dark materials with
 * it. Start then calls mReset, which shuffles the theme order into pPattern. mNextTheme steps
 * through that order and wraps at the end. The getters read pThemes[pPattern[pIndex]], so they
 * need mReset to have run first. Colors are set on the Material objects themselves, so every
 * renderer sharing one shows the change.
 */
using UnityEngine;



public class clThemeManager : MonoBehaviour
{
    [System.Serializable] public struct stEntry
    {
        public Material pMatDef;
        public Color32 pColorDef;
        public Material pMatDark;
        public Color32 pColorDark;
    }


    [System.Serializable] public struct stTheme
    {
        /// <summary>
        /// Five slots, which the getters address by color IDs 0 to 4.
        /// </summary>
        public stEntry pA, pB, pC, pD, pE;
    }

    //---------------------------------------------------------------

    private bool pEnabled;
    private int pIndex;
    /// <summary>
    /// A shuffled permutation of the theme indices 0..pThemes.Length-1, walked by pIndex.
    /// </summary>
    private int[] pPattern;

    public stTheme[] pThemes;

    public Material[] pMaterials;

    //---------------------------------------------------------------

    ///<summary>
    ///[EDITOR]Pone los materiales en el inspector
    ///</summary>
    private void mGetMaterialsIntoInspector()
    {
        for(int t=0; t<pThemes.Length; t++)
        {
            // Loads assets by the name pattern matTheme_<theme>_<slot><variant>, where variant 0
            // is default and 1 is dark; theme 2, slot C, dark is matTheme_2_21.
            pThemes[t].pA.pMatDef = Resources.Load("Materials/Themes/matTheme_"+t+"_00") as Material;
            pThemes[t].pA.pMatDark = Resources.Load("Materials/Themes/matTheme_"+t+"_01") as Material;

            pThemes[t].pB.pMatDef = Resources.Load("Materials/Themes/matTheme_"+t+"_10") as Material;
            pThemes[t].pB.pMatDark = Resources.Load("Materials/Themes/matTheme_"+t+"_11") as Material;

            pThemes[t].pC.pMatDef = Resources.Load("Materials/Themes/matTheme_"+t+"_20") as Material;
            pThemes[t].pC.pMatDark = Resources.Load("Materials/Themes/matTheme_"+t+"_21") as Material;

            pThemes[t].pD.pMatDef = Resources.Load("Materials/Themes/matTheme_"+t+"_30") as Material;
            pThemes[t].pD.pMatDark = Resources.Load("Materials/Themes/matTheme_"+t+"_31") as Material;

            pThemes[t].pE.pMatDef = Resources.Load("Materials/Themes/matTheme_"+t+"_40") as Material;
            pThemes[t].pE.pMatDark = Resources.Load("Materials/Themes/matTheme_"+t+"_41") as Material;
        }
    }

    ///<summary>
    ///Aplica el color a los materiales
    ///</summary>
    private void mApplyColorToMaterialDefault()
    {
        for(int t=0; t<pThemes.Length; t++)
        {
            // Color32 converts implicitly to Color. Every slot needs its material assigned before
            // Awake, or this loop stops with an exception.
            pThemes[t].pA.pMatDef.color = pThemes[t].pA.pColorDef;
            pThemes[t].pB.pMatDef.color = pThemes[t].pB.pColorDef;
            pThemes[t].pC.pMatDef.color = pThemes[t].pC.pColorDef;
            pThemes[t].pD.pMatDef.color = pThemes[t].pD.pColorDef;
            pThemes[t].pE.pMatDef.color = pThemes[t].pE.pColorDef;
        }
    }

    ///<summary>
    ///Aplica el color a los materiales
    ///</summary>
    private void mApplyColorToMaterialDark()
    {
        for(int t=0; t<pThemes.Length; t++)
        {
            pThemes[t].pA.pMatDark.color = pThemes[t].pA.pColorDark;
            pThemes[t].pB.pMatDark.color = pThemes[t].pB.pColorDark;
            pThemes[t].pC.pMatDark.color = pThemes[t].pC.pColorDark;
            pThemes[t].pD.pMatDark.color = pThemes[t].pD.pColorDark;
            pThemes[t].pE.pMatDark.color = pThemes[t].pE.pColorDark;
        }
    }
	
    ///<summary>
    ///Crea un color oscuro de los materiales
    ///</summary>
    private void mColorDark(float aFactor)
    {
        for(int t=0; t<pThemes.Length; t++)
        {
            // The dark color is a linear blend toward black. A factor of 0.1 applied to
            // (200,100,50) gives about (180,90,45).
            pThemes[t].pA.pColorDark = Color.Lerp(pThemes[t].pA.pColorDef,Color.black,aFactor);
            pThemes[t].pB.pColorDark = Color.Lerp(pThemes[t].pB.pColorDef,Color.black,aFactor);
            pThemes[t].pC.pColorDark = Color.Lerp(pThemes[t].pC.pColorDef,Color.black,aFactor);
            pThemes[t].pD.pColorDark = Color.Lerp(pThemes[t].pD.pColorDef,Color.black,aFactor);
            pThemes[t].pE.pColorDark = Color.Lerp(pThemes[t].pE.pColorDef,Color.black,aFactor);
        }
    }

    ///<summary>
    ///Reordena los materiales
    ///</summary>
    private void mPatternMixer()
    {
        // Picks a remaining index at random and removes it, so each theme appears exactly once.
        // With 3 themes, drawing 1, then 0, then 2 gives pPattern {1,0,2}.
        int cPos=0;
        int cRan=0;
        System.Collections.Generic.List<int> pChk = new System.Collections.Generic.List<int>();

        for(int t=0; t<pThemes.Length; t++)
        {
            pChk.Add(t);
        }

        // Reseeds Unity's global random generator from the clock, which also changes the sequence
        // any other user of Random sees afterwards.
        Random.InitState((int)System.DateTime.Now.Ticks);
        while(pChk.Count>0)
        {
            cRan = Random.Range(0,pChk.Count) ;
            pPattern[cPos] = pChk[cRan];
            cPos++;
            pChk.RemoveAt(cRan);
        }
    }
    
    ///<summary>
    ///Reordena los materiales
    ///</summary>
    private void mShuffle()
    {
        // A fresh array sized to the theme count is made on every reset; mPatternMixer fills it
        // from index 0.
        pPattern = new int[pThemes.Length];
        mPatternMixer();
    }

    ///<summary>
    ///Devuelve el material que se le indica ..
    ///</summary>
    public Material mGetMaterialDefault(int aColorID)
    {
        // IDs outside 0 to 4 return null. With no themes, pPattern is empty and the lookup throws
        // before the switch.
        switch(aColorID)
        {
            case 0:
                return pThemes[pPattern[pIndex]].pA.pMatDef;
            case 1:
                return pThemes[pPattern[pIndex]].pB.pMatDef;
            case 2:
                return pThemes[pPattern[pIndex]].pC.pMatDef;
            case 3:
                return pThemes[pPattern[pIndex]].pD.pMatDef;
            case 4:
                return pThemes[pPattern[pIndex]].pE.pMatDef;
        }
        return null;
    }

    ///<summary>
    ///Devuelve el material que se le indica ..
    ///</summary>
    public Material mGetMaterialDark(int aColorID)
    {
        // Same ID-to-slot mapping as mGetMaterialDefault, returning the dark variants.
        switch(aColorID)
        {
            case 0:
                return pThemes[pPattern[pIndex]].pA.pMatDark;
            case 1:
                return pThemes[pPattern[pIndex]].pB.pMatDark;
            case 2:
                return pThemes[pPattern[pIndex]].pC.pMatDark;
            case 3:
                return pThemes[pPattern[pIndex]].pD.pMatDark;
            case 4:
                return pThemes[pPattern[pIndex]].pE.pMatDark;
        }
        return null;
    }

    ///<summary>
    ///Cambia al siguiemte thema ...
    ///</summary>
    public void mNextTheme()
    {
        // The first call after mReset only arms the manager and keeps the first theme of the
        // shuffled order, so the first level does not skip it.
        if(!pEnabled)
        {
            pEnabled = true;
            return;
        }

        // Wraps to 0 after the last entry without reshuffling. With 3 themes the positions run
        // 0,1,2,0,…
        pIndex++;
        if(pIndex >= pPattern.Length)
        {
            pIndex = 0;
        }
    }

    ///<summary>
    ///Resetea ...
    ///</summary>
    public void mReset()
    {
        // Disarms mNextTheme and starts again at the first entry of a new shuffle.
        pEnabled = false;
        pIndex = 0;
        mShuffle();
    }
    //---------------------------------------------------------------

    void Awake()
    {
        // Order matters: the dark colors are derived from the default colors before they are
        // applied to the dark materials.
        mApplyColorToMaterialDefault();
        mColorDark(0.1f);
        mApplyColorToMaterialDark();
    }
    // Use this for initialization
    void Start()
    {
        mReset();
    }

}
