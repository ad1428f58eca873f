/*
 * Represents one explore object on the world map, read from a DataParser as index, level, kind,
 * tile position and state. It always covers a 2×2 tile area. Destroy clears that area's block
 * flags through m_pWCObj and then returns the loaded GameObject to its pool, or destroys it if
 * there is no pool.
 */
using UnityEngine;
using System.Text;

public class WC_Explore : MgrClass
{
    //----------------------------------------------------------------------------------------
    public int                      nIdx;
    public sbyte                    byLV;
    public short                    shKind;

    public int                      nTileX;
    public int                      nTileY;

    public EMapObjState             eState;

    public GameObject               objLoad;
    public AssetPool                pAC;

    //----------------------------------------------------------------------------------------
    public void     Data_Load(DataParser pData)
    {
        nIdx        = pData.ReadInt32();
        byLV        = pData.ReadInt8();
        shKind      = pData.ReadInt16();
        nTileX      = pData.ReadInt16();
        nTileY      = pData.ReadInt16();
        eState      = (EMapObjState)pData.ReadInt8();
    }
    public void     Destroy()
    {
        // The block is cleared first, using the same fixed size of 2 that placement is expected to
        // use, so the tiles free up even when nothing was loaded.
        m_pWCObj.Set_Block(nTileX, nTileY, Get_TileSize(), false);
        if( objLoad != null )
        {
            // With no pool, the object is destroyed instead of being returned.
            if (pAC != null) { pAC.Push(objLoad); }
            else { UnityEngine.Object.Destroy(objLoad); }
            objLoad     = null;
        }
    }

    public int      Get_TileSize()
    {
        return 2;
    }
    public string   Get_Pos()
    {
        return ( new StringBuilder().AppendFormat("</M> X:{0}, Y:{1}", nTileX, nTileY) ).ToString();
    }
}
