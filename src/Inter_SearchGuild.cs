/*
 * Guild search screen. On activation it clears the old rows and data and asks the guild object to
 * load its friendship list; on success it shows those guilds. SearchBtn sends a name query of at
 * least three characters, and Search_Guild replaces the list with the parsed reply. Both paths end
 * in Set_List_Guild, which binds m_listGuild to pooled GuildList_Item rows, so the rows follow
 * whichever result arrived last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_SearchGuild : Mgr, IInterEvent
{
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public InputField pInput;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    [SerializeField] private SUI m_sUI = default;

    /// <summary>
    /// Created on the first Set_Active and reused after that; holds the guilds currently shown.
    /// </summary>
    private List<Guild_Data> m_listGuild;

    public void Set_Active()
    {
        if (m_listGuild == null) m_listGuild = new List<Guild_Data>();
        // Must come after the list exists, since Destroy_All_List also clears m_listGuild.
        Destroy_All_List();
        // The callback fills the list with the related guilds only on success; any other code
        // leaves the list empty.
        m_pUser.m_pGuild.Load_Friendship((int nCode)=> 
        {
            if (nCode == (int)EError.NONE)
            {
                m_listGuild.AddRange(m_pUser.m_pGuild.m_listFriendship);
                Set_List_Guild();
            }
        });
        // The input and title are reset here, whether or not the friendship callback has run yet.
        Set_UI();
        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset() => Set_UI();
    public void CloseBtn() => m_pInter.Back_StateChange();

    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(255));
        m_sUI.pInput.text = string.Empty;
        m_sUI.pInput.characterLimit = 15;
        m_sUI.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.SEARCH_GUILD);
    }

    private void Destroy_All_List()
    {
        // Destroy with a zero delay removes the children at the end of the frame rather than at
        // once; Load_Prefab_List refills the container when a list is built.
        for (int i = m_sUI.rtfList.childCount - 1; i > -1; i--)
            Destroy(m_sUI.rtfList.GetChild(i).gameObject, 0);
        m_listGuild.Clear();
    }

    private void Check_ChildCnt(int nListCnt)
    {
        m_pUtil.Load_Prefab_List(nListCnt, m_sUI.rtfList, m_sUI.rtfPrefab);
    }

    private void Set_List_Guild()
    {
        int nListCnt = m_listGuild.Count;

        Check_ChildCnt(nListCnt);

        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nListCnt, 10, 10, false);
        Vector3 vecListPos = new Vector3(5f, 0, 0);

        for (int i = 0; i < nListCnt; i++)
        {
            RectTransform rtfTemp = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecListPos;
            rtfTemp.localScale = Vector3.one;

            rtfTemp.GetComponent<GuildList_Item>().Set_Data(m_listGuild[i]);
            vecListPos += vecDefHeight;
        }
    }

    public void SearchBtn()
    {
        m_pSnd.PlayEffSound(1);

        // A query shorter than three characters shows a center message and sends no request.
        if (m_sUI.pInput.text.Length < 3)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(1));
            return;
        }

        // Request parameters, in order: 1, the typed text, then 0.
        object[] aParam = new object[] { 1, m_sUI.pInput.text, 0 };
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_SEARCH, true, aParam, (NetData data, ushort ushOutCode) =>
        {
            if (ushOutCode != (ushort)EError.NONE)
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }

            Search_Guild(data.m_pData);
        });
    }

    private void Search_Guild(DataParser pData)
    {
        m_listGuild.Clear();

        // The reply holds a 16-bit count, then that many guild records, each read by
        // Load_GuildInfo.
        short n2Cnt = pData.ReadInt16();
        for (int i = 0; i < n2Cnt; i++)
        {
            Guild_Data pGuild = new Guild_Data();
            pGuild.Load_GuildInfo(pData);
            m_listGuild.Add(pGuild);
        }

        Set_List_Guild();
    }
}
