/*
 * Shows one guild building slot: either an unbuilt building with its rebuild cooldown, or a placed
 * building with its defence and tile position. Set_Data looks up the placed building for the tool
 * index, stores the target tile and calls Set_UI. While a cooldown is running, Update rewrites the
 * button label each frame until it ends. BuildBtn starts placement at the stored tile or, for a
 * placed building, asks whether to destroy it. Go_BuildPosition moves the world view to a placed
 * building.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Build_Main_List_Item : Mgr
{
    [Serializable]
    private struct SUI
    {
        public Image imgIcon;
        public Text txtName;
        public Text txtHp;
        public Text txtHpValue;
        public CustomText txtPos;

        public Sprite[] asprBtnBg;
        public Image imgBtnBg;
        public Text txtBtnLabel;
    }
    [SerializeField] private SUI m_sUI;

    private int m_nIdx;
    /// <summary>
    /// Null when the guild has no placed building for m_nIdx; this chooses the unbuilt or placed
    /// branch in Set_UI and BuildBtn.
    /// </summary>
    private WC_GuildBuild m_pBuild;

    private int m_nTileX;
    private int m_nTileY;

    /// <summary>
    /// Set by Set_UI when a rebuild cooldown is shown, and cleared by Update once the cooldown
    /// drops below 1.
    /// </summary>
    private bool m_bTimeCheck;

    public Guild_Build_Main_List_Item()
    {

    }

    /// <summary>
    /// Reads the tool table entry for m_nIdx on every access, so m_nIdx must be set before it is
    /// used.
    /// </summary>
    private TBuildData m_pTBuild { get { return m_pTool.m_apBuild[m_nIdx]; } }

    public void Set_Data(int nBuildToolIdx, int nTileX, int nTileY)
    {
        // The lookup and m_nIdx are both in place before Set_UI, which needs each of them.
        m_pBuild = m_pUser.m_pGuild.Search_Build(nBuildToolIdx);

        m_nTileX = nTileX;
        m_nTileY = nTileY;

        m_nIdx = nBuildToolIdx;

        Set_UI();
    }
    
    void Update()
    {
        if(m_bTimeCheck)
        {
            // The remaining cooldown is re-read every frame. Below 1 the label returns to message
            // 239 and polling stops; otherwise the label shows the formatted time.
            int nLastTime = m_pUser.m_pGuild.Get_RebuildTime(m_nIdx);

            if (nLastTime < 1)
            {
                m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(239);
                m_bTimeCheck = false;
            }
            else
                m_sUI.txtBtnLabel.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, nLastTime)).ToString();
        }
    }

    private void Set_UI()
    {
        m_sUI.txtName.text = m_pTBuild.strName;
        m_sUI.imgIcon.sprite = m_pRes.Get_GuildBuildIcon((EBuildName)m_nIdx);

        m_sUI.imgIcon.gameObject.SetActive((m_sUI.imgIcon.sprite != null));
        m_sUI.imgIcon.SetNativeSize();

        // The action button appears only when the guild grade's integer value exceeds 2. The
        // material is cleared first so that a gray material from an earlier cooldown does not
        // remain.
        m_sUI.imgBtnBg.gameObject.SetActive(((int)m_pUser.m_pGuild.m_eGrade > 2));
        m_sUI.imgBtnBg.material = null;
        
        if (m_pBuild == null)
        {
            m_sUI.txtHp.text = m_pStr.Get_InterMsg(238);
            m_sUI.txtHpValue.text = "0/0";
            m_sUI.txtPos.text = string.Empty;

            m_sUI.imgBtnBg.sprite = m_sUI.asprBtnBg[0];

            // With cooldown left, the button turns gray, shows the time and turns on polling in
            // Update; with none left, it shows message 239.
            int nLastTime = m_pUser.m_pGuild.Get_RebuildTime(m_nIdx);
            if (nLastTime < 1)
            {
                m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(239);
            }
            else
            {
                m_sUI.imgBtnBg.material = m_pRes.m_matGray;

                m_sUI.txtBtnLabel.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, nLastTime)).ToString();
                m_bTimeCheck = true;
            }
        }
        else
        {
            m_sUI.txtHp.text = m_pStr.Get_InterMsg(238);
            m_sUI.txtHpValue.text =new StringBuilder().AppendFormat("{0}/{1}", m_pBuild.Get_Def(), m_pBuild.Get_MaxDef()).ToString();
            m_sUI.txtPos.text = new StringBuilder().AppendFormat("[{0}:{1}]", m_pBuild.nTileX, m_pBuild.nTileY).ToString();

            m_sUI.imgBtnBg.sprite = m_sUI.asprBtnBg[1];
            m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(199);
        }
    }
    
    private int Get_TileSize()
    {
        switch ((EBuildName)m_nIdx)
        {
            case EBuildName.WORLD_GUILD_ADD_SIZE: return 1;
        }

        return 2;
    }

    public void BuildBtn()
    {
        if (m_pBuild == null)
        {
            // Click Sound
            m_pSnd.PlayEffSound(1);

            // An unbuilt building that is still on cooldown is refused with message 55.
            if (m_pUser.m_pGuild.Get_RebuildTime(m_nIdx) > 0)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(55));
                return;
            }

            // Every building other than tool index 30 requires the building at index 30 to exist
            // first; message 56 names that required building from the tool table.
            if (m_nIdx != 30)
            {
                if (m_pUser.m_pGuild.Search_Build(30) == null)
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder()
                        .AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[30].strName).ToString());

                    return;
                }
            }

            // Tile coordinates become world coordinates by multiplying by the tile width and
            // height; for example, tile x 5 with a tile width of 100 gives 500.
            m_pMgr.Set_WorldBuild((EBuildName)m_nIdx, (float)m_nTileX * m_pMgr.m_nTileW, (float)m_nTileY * m_pMgr.m_nTileH);
        }
        else
        {
            // The id is copied into a local, so removal from the world map uses the id read at
            // click time. m_pBuild itself is read only when the callbacks run.
            var nGBID = m_pBuild.nGBID;
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 53, new object[] { m_pBuild }, (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                {
                    m_pUser.m_pGuild.Build_Destroy(m_pBuild, (int nCode) =>
                    {
                        if (nCode == 0)
                        {
                            // After a successful destroy the interface is reset; on the world map,
                            // the building is also removed and the tiles are reloaded.
                            m_pInter.Reset_UI();

                            if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
                            {
                                m_pWCObj.RemoveGuildBuild(nGBID);
                                m_pWCObj.Check_LoadTile(true);
                            }
                        }
                    });
                }
            });
        }
    }

    public void HelpBtn()
    {
        m_pMsg.Set_Msg(EMsgPopup.Msg_Help, 0, new object[] {
            EHelpInfo.READ_INFO_DATA,
            new StringBuilder().AppendFormat("{0}\n\n{1}", m_pTBuild.strName, m_pTBuild.strInfo).ToString()
        }, null);
    }

    public void Go_BuildPosition()
    {
        // Only a placed building has a position. The interface returns to the base state, the
        // world view centres on the building's tile, and that tile is selected.
        if (m_pBuild == null)
            return;
        
        m_pInter.Search_BackStateChange(EInterState.Inter_BaseInter);

        m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (float)m_pBuild.nTileX * m_pMgr.m_nTileW, (float)m_pBuild.nTileY * m_pMgr.m_nTileH);
        m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(m_pBuild.nTileX, m_pBuild.nTileY, true);
    }
}
