/*
 * Shows one placed guild building with its defence, its tile position and two repair prices, one
 * in guild points and one in cash, and handles destroying or repairing it. Set_UI colours each
 * price red when the player cannot afford it. The repair buttons check funds before calling Cure.
 * After a repair, the row is either redrawn or the whole interface is reset, depending on the
 * building's defence.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Build_State_List_Item : Mgr
{
    [Serializable]
    private struct SPrice
    {
        public Text txtLabel;
        public CustomText pPrice;
    }
    [Serializable]
    private struct SUI
    {
        public Image imgBuild;
        public Text txtName;
        public Text txtDef;
        public Text txtDefValue;
        public Text txtPos;

        public SPrice[] asPrice;
    }
    [SerializeField] private SUI m_sUI;

    /// <summary>
    /// Set once by Set_Data; every method below reads it.
    /// </summary>
    private WC_GuildBuild m_pBuild;

    public Guild_Build_State_List_Item()
    {

    }

    public void Set_Data(WC_GuildBuild pBuild)
    {
        m_pBuild = pBuild;

        Set_UI();
    }

    private void Set_UI()
    {
        m_sUI.imgBuild.sprite = m_pRes.Get_GuildBuildIcon((EBuildName)m_pBuild.nToolIdx);
        m_sUI.imgBuild.gameObject.SetActive((m_sUI.imgBuild.sprite != null));
        m_sUI.imgBuild.SetNativeSize();

        m_sUI.txtName.text = m_pBuild.pTBuild.strName;
        m_sUI.txtDef.text = m_pStr.Get_InterMsg(238);
        m_sUI.txtDefValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pBuild.Get_Def(), m_pBuild.Get_MaxDef()).ToString();
        m_sUI.txtPos.text = new StringBuilder().AppendFormat("[{0}:{1}]", m_pBuild.nTileX, m_pBuild.nTileY).ToString();

        // Index 0 of asPrice is the guild point price and index 1 the cash price, matching the
        // argument passed to Get_Cure_Price. For example, with 500 guild points and a point price
        // of 800, the first price turns red.
        m_sUI.asPrice[0].txtLabel.text = m_pStr.Get_InterMsg(16);

        m_sUI.asPrice[0].pPrice.text = new StringBuilder().AppendFormat("</GP>{0}", m_pBuild.Get_Cure_Price(0)).ToString();
        m_sUI.asPrice[0].pPrice.color = (m_pUser.m_pGuild.m_lPoint < m_pBuild.Get_Cure_Price(0) ? Color.red : Color.white);

        m_sUI.asPrice[1].txtLabel.text = m_pStr.Get_InterMsg(16);

        m_sUI.asPrice[1].pPrice.text = new StringBuilder().AppendFormat("</C>{0}", m_pBuild.Get_Cure_Price(1)).ToString();
        m_sUI.asPrice[1].pPrice.color = (m_pUser.Get_TotalCash() < m_pBuild.Get_Cure_Price(1) ? Color.red : Color.white);
    }

    public void DestroyBtn()
    {
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 53, new object[] { m_pBuild }, (EMsgBtn eBtn, object objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
            {
                m_pSnd.PlayEffSound(1);

                m_pUser.m_pGuild.Build_Destroy(m_pBuild, (int nCode) =>
                {
                    if (nCode == 0)
                    {
                        // On success the interface is reset. World map tiles are updated only in
                        // the world map state, but the building's tile is selected in every state.
                        m_pInter.Reset_UI();
                        
                        if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                        {
                            m_pWCObj.RemoveGuildBuild(m_pBuild.nGBID);
                            m_pWCObj.Check_LoadTile(true);
                        }

                        m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(m_pBuild.nTileX, m_pBuild.nTileY, true);
                    }
                });
            }
        });
    }

    public void CurePointBtn()
    {
        // Click Sound
        m_pSnd.PlayEffSound(1);

        // Uses the same comparison that colours the point price red, and shows message 31 instead
        // of calling Cure.
        if (m_pUser.m_pGuild.m_lPoint < m_pBuild.Get_Cure_Price(0))
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(31));
            return;
        }

        m_pBuild.Cure(0, (int nCode) =>
        {
            // The result code is not checked; the refresh happens whenever an interface is open. A
            // defence below 0 redraws only this row, and any other value resets the whole
            // interface.
            if (m_pMgr.IS_Inter())
            {
                if (m_pBuild.Get_Def() < 0)
                    Set_UI();
                else
                    m_pInter.Reset_UI();
            }
        });
    }

    public void CureCashBtn()
    {
        // Without enough cash, a popup offers to open the cash item list when YES is pressed.
        if (m_pUser.Get_TotalCash() < m_pBuild.Get_Cure_Price(1))
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, new object[] { m_pStr.Get_InterMsg(5) }, (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                    m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
            });
        }
        else
        {
            // Otherwise a confirmation shows the cash price and the defence repair label.
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 80, new object[] {
                new StringBuilder().AppendFormat("</AC><color=#FFFF00> x {0}</Color>", m_pBuild.Get_Cure_Price(1)).ToString(),
                new StringBuilder().AppendFormat("<color=#66FF00>{0} {1}</Color>", m_pStr.Get_InterMsg(238), m_pStr.Get_InterMsg(16)).ToString()
            }, (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                {
                    // Click Sound
                    m_pSnd.PlayEffSound(1);

                    m_pBuild.Cure(1, (int nCode) =>
                    {
                        // Unlike the point repair, the refresh also requires the current interface
                        // state to be Inter_Guild_Build.
                        if (m_pMgr.IS_Inter() && m_pInter.m_eState == EInterState.Inter_Guild_Build)
                        {
                            Debug.Log(m_pBuild.Get_Def());

                            if (m_pBuild.Get_Def() < 0)
                                Set_UI();
                            else
                                m_pInter.Reset_UI();
                        }
                    });
                }
            });
        }
    }
}
