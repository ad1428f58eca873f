/*
 * Lets a guild build its flag from three parts (a color, a background and a mark), or shows its
 * current custom image instead. Set_Active splits the stored guild mark code into the three
 * indices when the code is at most 1000000, and otherwise marks the flag as custom. Set_UI and
 * Set_Flag then draw the preview and the three selection lists. Each part button leaves custom
 * mode, stores its index and redraws. Set_Mark packs the indices back into one code, asks for
 * confirmation and sends it to the server; on success it stores the returned code and goes back to
 * the previous screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Flag_Change : Mgr, IInterEvent
{
    [System.Serializable]
    struct SBtn
    {
        public Text                 txtLabel;
        public CustomText           ptxtPrice;
    }
    [System.Serializable]
    struct SUI
    {
        public UITItle              pTitle;
        public Image                imgBG;
        public Image                imgMark;
        public RectTransform        rtfMarkEff;
        public SBtn[]               asBtn;
    }

    [SerializeField] SUI            m_sUI;
    [SerializeField] Text[]         m_txtListTitle;
    [SerializeField] Transform      m_tfColorList;
    [SerializeField] Transform      m_tfBGList;
    [SerializeField] Transform      m_tfMarkList;

    /// <summary>
    /// True while the preview shows the guild's custom image rather than a composed flag. While it
    /// is set, no list item shows a selection marker and Set_Mark refuses to send.
    /// </summary>
    bool                            m_bCustom;
    int                             m_nColor;
    int                             m_nBG;
    int                             m_nMark;

    //===============================================================================
    // Interface Func
    //===============================================================================
    public void             Set_Active()
    {
        m_bCustom = true;
        // Indices start at 0, so a custom flag leaves all three parts at their first entry until
        // the user picks one.
        m_nMark = m_nBG = m_nColor = 0;

        // Codes up to 1000000 are read as color*10000 + background*100 + mark. For example, 30512
        // gives color 3, background 5 and mark 12. Larger codes stay custom.
        if (m_pUser.m_pGuild.m_lMark <= 1000000)
        {
            m_bCustom = false;
            m_nColor = (int)(m_pUser.m_pGuild.m_lMark / 10000);
            m_nBG = (int)(m_pUser.m_pGuild.m_lMark % 10000 / 100);
            m_nMark = (int)(m_pUser.m_pGuild.m_lMark % 100);
        }

        // All three lists scroll back to their start each time the screen is opened.
        m_tfColorList.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        m_tfBGList.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        m_tfMarkList.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        Set_UI();
        gameObject.SetActive(true);
    }
    public void             BackCall()
    {
        // Redraws from the current indices, so picks made before leaving and not yet sent are
        // kept.
        Set_UI();
        gameObject.SetActive(true);
    }
    public void             UI_Reset()
    {
        Set_UI();
    }
    public void             CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    //===============================================================================
    // Main Func
    //===============================================================================
    void                    Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(251));

        m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(262);
        // Each of the two buttons shows a label and a price. The prices are m_pTool.m_alEtcValue
        // entries 39 and 40, written after the '</AC> ' prefix that CustomText receives.
        m_sUI.asBtn[0].ptxtPrice.text = new System.Text.StringBuilder().AppendFormat("</AC> {0}", m_pTool.m_alEtcValue[39]).ToString();

        m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(263);
        m_sUI.asBtn[1].ptxtPrice.text = new System.Text.StringBuilder().AppendFormat("</AC> {0}", m_pTool.m_alEtcValue[40]).ToString();

        m_txtListTitle[0].text = m_pStr.Get_InterMsg(750);
        m_txtListTitle[1].text = m_pStr.Get_InterMsg(751);
        m_txtListTitle[2].text = m_pStr.Get_InterMsg(752);

        Set_Flag();
    }
    void                    Set_Flag()
    {
        if (!m_bCustom)
        {
            // A composed flag tints the background sprite with the chosen color and lays the mark
            // sprite over it, both at native size.
            m_sUI.imgBG.color = m_pRes.m_colGuildFlag[m_nColor];
            m_sUI.imgBG.sprite = m_pRes.Get_Icon(EIcon.GUILD_MARK_BG, m_nBG);
            m_sUI.imgBG.SetNativeSize();
            m_sUI.imgMark.gameObject.SetActive(true);
            m_sUI.imgMark.sprite = m_pRes.Get_Icon(EIcon.GUILD_MARK, m_nMark);
            m_sUI.imgMark.SetNativeSize();
        }
        else
        {
            // A custom flag is drawn by Set_ProFileImg from the raw code, and the separate mark
            // image is hidden.
            m_pRes.Set_ProFileImg(m_pUser.m_pGuild.m_lMark, true, m_sUI.imgBG, m_sUI.imgMark, m_sUI.rtfMarkEff, null);
            m_sUI.imgMark.gameObject.SetActive(false);
        }

        // The lists are redrawn after the preview so their selection markers follow the current
        // state.
        Set_ColorList();
        Set_BGList();
        Set_MarkList();
    }
    //-------------------------------------------------------------------------------
    void                    Set_ColorList()
    {
        for (int i = m_tfColorList.childCount - 1; i > -1; --i)
        {
            Transform tfItem = m_tfColorList.GetChild(i);
            Image imgItem = tfItem.GetComponent<Image>();
            // Every color swatch uses the currently chosen background shape, so changing the
            // background also reshapes this list; swatch i is tinted with flag color i. The item's
            // first child is its selection marker.
            imgItem.sprite = m_pRes.Get_Icon(EIcon.GUILD_MARK_BG, m_nBG);
            imgItem.color = m_pRes.m_colGuildFlag[i];
            tfItem.GetChild(0).gameObject.SetActive(!m_bCustom && i == m_nColor);
        }
    }
    void                    Set_BGList()
    {
        for (int i = m_tfBGList.childCount - 1; i > -1; --i)
        {
            Transform tfItem = m_tfBGList.GetChild(i);
            Image imgItem = tfItem.GetComponent<Image>();
            // Background item i shows background sprite i. Its marker is on only for the chosen
            // index, and only outside custom mode.
            imgItem.sprite = m_pRes.Get_Icon(EIcon.GUILD_MARK_BG, i);
            tfItem.GetChild(0).gameObject.SetActive(!m_bCustom && i == m_nBG);
        }
    }
    void                    Set_MarkList()
    {
        for (int i = m_tfMarkList.childCount - 1; i > -1; --i)
        {
            Transform tfItem = m_tfMarkList.GetChild(i);
            Image imgItem = tfItem.GetComponent<Image>();
            imgItem.sprite = m_pRes.Get_Icon(EIcon.GUILD_MARK, i);
            // Mark items are reset to white so they show the sprite's own colors.
            imgItem.color = Color.white;
            tfItem.GetChild(0).gameObject.SetActive(!m_bCustom && i == m_nMark);
        }
    }

    //===============================================================================
    // Public Func
    //===============================================================================
    public void             ColorChangeBtn(int nNo)
    {
        // The click sound plays only when the pick changes something, either by leaving custom
        // mode or by choosing a different index. The state is updated and redrawn either way.
        if (m_bCustom || m_nColor != nNo)
        {
            m_pSnd.PlayEffSound(1);
        }
        m_bCustom = false;
        m_nColor = nNo;
        Set_Flag();
    }
    public void             BgChangeBtn(int nNo)
    {
        // Same rule as ColorChangeBtn, applied to the background index.
        if (m_bCustom || m_nBG != nNo)
        {
            m_pSnd.PlayEffSound(1);
        }
        m_bCustom = false;
        m_nBG = nNo;
        Set_Flag();
    }
    public void             MarkChangeBtn(int nNo)
    {
        // Same rule as ColorChangeBtn, applied to the mark index.
        if (m_bCustom || m_nMark != nNo)
        {
            m_pSnd.PlayEffSound(1);
        }
        m_bCustom = false;
        m_nMark = nNo;
        Set_Flag();
    }
    //-------------------------------------------------------------------------------
    public void             Set_CustomMark()
    {
        // The gallery must become the current interface first, because m_tfNowInter is read on the
        // next line to put it in mode 1.
        m_pInter.State_Change(EInterState.Inter_Gallery_list, false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Gallery_list>().Set_Mode(1);
    }

    //===============================================================================
    // Net Func
    //===============================================================================
    public void             Set_Mark()
    {
        // Packs the parts in the same layout Set_Active reads. For example, color 3, background 5
        // and mark 12 give 30512.
        int nMark = m_nColor * 10000 + m_nBG * 100 + m_nMark;
        if (m_bCustom || m_pUser.m_pGuild.m_lMark == nMark)
        {
            // Message 29 ("cannot change") is shown when no part was picked over a custom flag or
            // the composed code equals the current one.
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(29)); // 변경할 수 없습니다.
            return;
        }

        // Only the YES button of confirmation popup 39 sends the request; the code is sent boxed
        // as a long.
        m_pMsg.Set_Msg(EMsgPopup.Msg_YES, 39, null, (eBtn, objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
                m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_FLAG_ICON_SET, true, (object)(long)nMark, (data, ushOutCode) =>
               {
                   // On any out code other than NONE, a generic error is shown and the screen
                   // stays open with the picks intact.
                   if (ushOutCode != (ushort)(EOutCode.NONE))
                   {
                       m_pNet.Start_ErrorMsg_Base(null);
                       return;
                   }

                   // The reply is read in order: cash data first, then the guild's new mark code
                   // as a 64-bit value. Set_Active decodes that code the next time the screen
                   // opens.
                   m_pUser.Load_Cash(data.m_pData);
                   m_pUser.m_pGuild.m_lMark = data.m_pData.ReadInt64();
                   CloseBtn();
               });
        });
    }
}
