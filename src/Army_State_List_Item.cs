/*
 * Shows one army type and level with its icon, roman-numeral level, name and total count. It then
 * polls the user's count every frame and, when the count changes, rewrites the text and resets the
 * interface UI.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Army_State_List_Item : Mgr
{
    [SerializeField]
    private SUI m_sUI;

    private long m_lCnt;

    private EArmyType m_eType;
    private int m_nLV;

    public void Set_Data(EArmyType eType, int nLV)
    {
        m_eType = eType;
        m_nLV   = nLV;

        // The icon index is offset by 29 from the army type value, e.g. type 2 uses icon 31.
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 29 + (int)eType);
        m_sUI.imgIcon.SetNativeSize();
        m_sUI.txtLV.text     = m_pUtil.Get_RomaNum(nLV);
        m_sUI.txtName.text   = m_pTool.m_apArmy[(int)eType][nLV].strName;
        long lCnt            = m_pUser.m_apArmyCnt[(int)m_eType][m_nLV].m_lTotalCnt;
        m_sUI.txtCnt.text    = new StringBuilder().AppendFormat("x {0}", m_pUtil.CommaValue(lCnt)).ToString();
        m_lCnt               = lCnt;
    }

    void Update()
    {
        long lCnt = m_pUser.m_apArmyCnt[(int)m_eType][m_nLV].m_lTotalCnt;

        if (m_lCnt != lCnt)
        {
            m_sUI.txtCnt.text = new StringBuilder().AppendFormat("x {0}", m_pUtil.CommaValue(lCnt)).ToString();
            m_lCnt            = lCnt;
            m_pInter.Reset_UI();
        }
    }
    
    [System.Serializable]
    struct SUI
    {
        public Image imgIcon;
        public Text txtLV;
        public Text txtName;
        public Text txtCnt;
    }
}
