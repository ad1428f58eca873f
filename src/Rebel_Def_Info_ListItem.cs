/*
 * Shows one rebel flag in the defence list: the monster at the flag, its defender count, tile
 * position, HP and state icon. A marker also appears when one of the player's corps is defending
 * it. Set_Data stores the flag data and draws everything once. Update then runs every frame,
 * refreshing the countdown, the HP text once the timer has run out in ATK_IDLE, and the state
 * icon. Go_Flag moves the world view to the flag, and OnDefListDownEvent pops up the defenders'
 * names.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Rebel_Def_Info_ListItem : Mgr
{
    // Field
    [SerializeField]
    private SUI m_sUI;  // UI 관리 자료형

    [SerializeField]
    private Sprite[] m_aspCorpsState;

    /// <summary>
    /// Seconds accumulated toward the next HP text refresh; Set_HP carries over the remainder past
    /// each full second.
    /// </summary>
    private float fHpTimer = 0;

    private const int MAX_HP = 1200;
    private const int SEC_HPLOSS_TIME = 1;
    private const int DEAL_HP_PER_SEC = 24;

    private HwangFlagState_Data m_pData;

    // Method
    public void Set_Data(HwangFlagState_Data pData)
    {
        m_pData = pData;
        Set_UI();
    }

    /// <summary>
    /// Update reads m_pData every frame, so Set_Data has to run before the first Update.
    /// </summary>
    private void Update()
    {
        Set_Timer();
        Set_StateImg();
    }

    #region Set

    // ----------------------------------------------------
    private void Set_UI()
    {
        // The marker is shown only if the scan below finds a matching corps.
        m_sUI.imgUserState.gameObject.SetActive(false);
        // Scans only the first IDLE_CORPS_CNT_MAX corps of the player to mark the flag when one of them is
        // defending or moving to defend this tile.
        int nCorpsCnt = (int)m_pTool.m_alEtcValue[(int)EEtcValue.IDLE_CORPS_CNT_MAX];
        for (int i = 0; i < nCorpsCnt; i++)
        {
            if (m_pUser.m_apCorps[i].m_eState == ECorpsState.CONGRUENCE_DEF_MOVE || m_pUser.m_apCorps[i].m_eState == ECorpsState.CONGRUENCE_DEF)
            {
                if (m_pUser.m_apCorps[i].m_nTTileX == m_pData.nTileX &&
                    m_pUser.m_apCorps[i].m_nTTileY == m_pData.nTileY)
                {
                    m_sUI.imgUserState.gameObject.SetActive(true);
                    m_sUI.imgUserState.sprite = m_aspCorpsState[(int)ENormalCastleState.USER];
                    break;
                }
            }
        }

        // The monster entry is looked up by flag level, then by type index.
        TAIData pTDefMon = m_pTool.m_apAIHwangCorps[ m_pData.nLevel][m_pData.nTypeIdx];
        m_sUI.txtMonInfo.text = new StringBuilder().AppendFormat("{0} {1}", pTDefMon.strName, "LV." + m_pData.nLevel).ToString();
        // A zero count on either side shows a fixed message instead of "now/max", such as "2/5".
        if (m_pData.nMaxDefCount < 1 || m_pData.nNowDefCount < 1)
        {
            m_sUI.txtDefInfo.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(136)).ToString();
        }
        else
        {
            m_sUI.txtDefInfo.text = new StringBuilder().AppendFormat("{0}/{1}", m_pData.nNowDefCount, m_pData.nMaxDefCount).ToString();
        }
        m_sUI.ptxtFlagPos.text = new StringBuilder().AppendFormat("{0}:{1}", m_pData.nTileX, m_pData.nTileY).ToString();

        SetHP_Text();

        Set_StateImg();
    }

    // ----------------------------------------------------
    private void Set_Timer()
    {
        // A negative time means the state has not ended yet; its magnitude is shown as the
        // countdown.
        long lTime = m_pData.pETime.Get_Time(true);

        if(lTime < 0)
        {
            m_sUI.ptxtStateTime.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time((int)ETimeCase.NORMAL_SERVER_1, -lTime)).ToString();
        }
        else
        {
            // Once the time has run out, HP refreshes only in ATK_IDLE, and the countdown text is
            // cleared.
            if (m_pData.eState == ECorpsState.ATK_IDLE)
            {
                Set_HP();
            }
            m_sUI.ptxtStateTime.text = string.Empty;
        }
    }

    // ----------------------------------------------------
    private void Set_StateImg()
    {
        // IDLE hides the icon; the move, attack and idle-attack states show it again.
        switch(m_pData.eState)
        {
            case ECorpsState.IDLE:
                m_sUI.imgState.gameObject.SetActive(false);
                break;
            case ECorpsState.ATK_MOVE:
                m_sUI.imgState.gameObject.SetActive(true);
                m_sUI.imgState.sprite = m_aspCorpsState[(int)ENormalCastleState.MOVE];
                break;
            case ECorpsState.ATK:
                m_sUI.imgState.gameObject.SetActive(true);
                m_sUI.imgState.sprite = m_aspCorpsState[(int)ENormalCastleState.ATTACK];
                break;
            case ECorpsState.ATK_IDLE:
                m_sUI.imgState.gameObject.SetActive(true);
                m_sUI.imgState.sprite = m_aspCorpsState[(int)ENormalCastleState.COLLECT];
                break;
        }
    }

    // -----------------------------------------------------
    private void Set_HP()
    {
        // The text refreshes at most once per SEC_HPLOSS_TIME. HP itself is not changed here; the
        // text just re-reads m_pData.nHP.
        fHpTimer += Time.deltaTime;
        if (fHpTimer >= SEC_HPLOSS_TIME)
        {
            fHpTimer -= SEC_HPLOSS_TIME;
            // -----------------------------
            if (m_pData.nHP <= 0)
            {
                // Destroy(this) targets this component; execution continues, and the text is still
                // refreshed below.
                Destroy(this);
            }
            SetHP_Text();
        }
    }

    private void SetHP_Text()
    {
        // HP is shown divided by 10 against MAX_HP. Raw 2,000 reads " 200/1200" in red, raw 5,000
        // reads " 500/1200" in #E16200, and 9,600 or more uses the default colour. {0,4} pads each
        // number to four characters.
        if (m_pData.nHP < 2400)
        {
            m_sUI.txtFlagInfo.text = new StringBuilder().AppendFormat("<Color=#ff0000>{0,4}</color>/{1,4}", (int)(m_pData.nHP * 0.1f), MAX_HP).ToString();
        }
        else if (m_pData.nHP < 9600)
        {
            m_sUI.txtFlagInfo.text = new StringBuilder().AppendFormat("<Color=#E16200>{0,4}</color>/{1,4}", (int)(m_pData.nHP * 0.1f), MAX_HP).ToString();
        }
        else
        {
            m_sUI.txtFlagInfo.text = new StringBuilder().AppendFormat("{0,4}/{1,4}", (int)(m_pData.nHP * 0.1f), MAX_HP).ToString();
        }
    }

    private void ChangeState()
    {

    }

    #endregion Set

    #region EventClick

    public void Go_Flag()
    {
        m_pMsg.NoBtn();

        // Tile coordinates are converted to world pixels by the tile size before the view moves.
        // The object on that tile is then selected.
        m_pMgr.Set_WorldView(m_pUser.m_shServerNo, m_pData.nTileX * m_pMgr.m_nTileW, m_pData.nTileY * m_pMgr.m_nTileH);
        m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(m_pData.nTileX, m_pData.nTileY, true);
    }

    #endregion

    #region for Client

    public void OnDefListDownEvent()
    {
        // With no defenders there is nothing to list, so no popup appears.
        if (m_pData.nNowDefCount == 0)
            return;

        float fPosX = m_sUI.txtDefInfo.rectTransform.position.x - m_sUI.txtDefInfo.rectTransform.rect.x * 1.2f;
        float fPosY = m_sUI.txtDefInfo.rectTransform.position.y + m_sUI.txtDefInfo.rectTransform.rect.y + m_sUI.txtDefInfo.rectTransform.rect.height * 1.5f;

        StringBuilder sbTemp = new StringBuilder();

        for (int i = 0; i < m_pData.nNowDefCount; i++)
        {
            // Defenders are looked up in the player's guild by index, and any not found are
            // skipped. A newline separates names except after the last slot.
            var defUser = m_pUser.m_pGuild.Search_User(m_pData.anDefUserIdx[i]);
            if (defUser == null)
                continue;

            sbTemp.Append(defUser.m_strName);

            if (i != m_pData.nNowDefCount-1)
                sbTemp.Append("\n");
        }
        m_pMsg.Set_OneLineInfo(sbTemp.ToString(), new Vector3(fPosX, fPosY, 0));
    }
    #endregion for Client

    [System.Serializable]
    private struct SUI
    {
        public Image imgUserState;
        public Text txtMonInfo;
        public Text txtDefInfo;
        public Text txtFlagInfo;
        public CustomText ptxtFlagPos;
        public Image imgState;
        public CustomText ptxtStateTime;
    }
}
