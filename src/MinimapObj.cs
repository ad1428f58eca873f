/*
 * Marks one world tile on the minimap, follows that tile's screen position every frame, and
 * selects the tile when pressed.
 */
using UnityEngine;

using UnityEngine.UI;

public class MinimapObj : Mgr
{
    [SerializeField] Image m_imgObj;
    [SerializeField] Animator m_pAni;

    Vector3 m_v3Pos = Vector3.zero;

    public void Set_Tile(int nX, int nZ, Color colObj, bool bAni)
    {
        m_v3Pos = new Vector3(nX, 0, nZ);
        m_imgObj.color = colObj;
        m_pAni.enabled = bAni;
    }

    // Button
    public void Select()
    {
        int nX = (int)m_v3Pos.x;
        int nZ = (int)m_v3Pos.z;

        m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(nX, nZ, true);
    }

    void Update()
    {
        // The tile's X and Z become a world point at height 0, which is projected through the main
        // camera.
        transform.position = Camera.main.WorldToScreenPoint(m_v3Pos);
    }
}
