/*
 * Runs the limit-break screen for one target general: the player picks one other owned general of
 * the same shTwins value and grade to use for it. Set_Gen stores the target, builds the candidate
 * list from the player's roster, creates the card objects, and sorts and lays them out using saved
 * sort settings. Card clicks toggle a single selected UID that Set_UI and OverLimitBtn read.
 * OverLimitBtn checks the selection and asks the target general to perform the limit-up, and a
 * successful result closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

//젠오버리밋
public class Inter_Gen_OverLimit : Mgr, IInterEvent
{
    //##################################################
    //변수
    //##################################################
    [Serializable]
    private struct SGenListUI
    {
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Text txtInfo;
        public GenCard pCard;
        public Select_Gen_List_Item pSelectInfo;
        public Text txtBtnLabel;
        public Transform tfSortBtnList;

        public SGenListUI sGenList;
    }
    
    [SerializeField]
    private SUI m_sUI;
    /// <summary>
    /// Candidates only: every owned general except the target that shares its shTwins value and
    /// grade.
    /// </summary>
    private List<General> m_plistGen;
    /// <summary>
    /// The general being raised; Set_UI reads it, so it must be set before Set_Gen_List runs.
    /// </summary>
    private General m_pGen;
    /// <summary>
    /// UID of the chosen candidate, or 0 when nothing is selected.
    /// </summary>
    private long m_lSelectGenUID;

    private ESortMode m_eSort;
    /// <summary>
    /// Sort direction, toggled between 0 and 1 by SortBtn.
    /// </summary>
    private int m_nOrder;

    //##################################################
    //함수
    //##################################################
    public void Set_Active()
    {
    }
    public void BackCall()
    {
        // Rebuilds the candidates from the current roster, then re-creates, sorts and positions
        // the cards before showing the screen.
        Set_Gen_List();
        Load_List();
        Set_List();
        Set_UI();
        gameObject.SetActive(true);
    }
    public void UI_Reset()
    {
        Set_UI();
    }
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    public void Set_Gen(General pGen)
    {
        // Stored first because Set_Gen_List compares against it and its Set_UI call formats its
        // data.
        m_pGen = pGen;
        if (m_plistGen == null) m_plistGen = new List<General>();
        Set_Gen_List();
        
        Load_List();
        //정렬
        m_nOrder = PlayerPrefs.GetInt("GenListSort_Order", 0);
        m_eSort = (ESortMode) PlayerPrefs.GetInt("GenListSort", 0);
        Set_List();

        //젠
        m_sUI.pCard.Set_GanData(pGen, false);
        // Passing null clears any selection left over from an earlier use of the screen.
        Select_Gen(null);
        gameObject.SetActive(true);
    }
    private void Set_Gen_List()
    {
        m_plistGen.Clear();
        // Walks the roster from the end, so candidates go into the list in reverse roster order
        // before sorting.
        for (int _i=m_pUser.m_listGen.Count-1; _i>-1; --_i)
        {
            General _pGen = m_pUser.m_listGen[_i];
            if (_pGen == m_pGen) continue;
            //젠이 다르면
            if (_pGen.m_pTGen.shTwins != m_pGen.m_pTGen.shTwins) continue;
            if (_pGen.m_pTGen.eGrade != m_pGen.m_pTGen.eGrade) continue;

            m_plistGen.Add(_pGen);
        }
        Set_UI();
    }
    private void Load_List()
    {
        m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sGenList.rtfList, m_sUI.sGenList.rtfPrefab);
        
    }
    private void Set_List()
    {
        int _nCnt = m_plistGen.Count;
        GenListSort.ListSort(m_plistGen, m_eSort, m_nOrder);
        Set_SortBtnUI();

        // The utility sizes the list for _nCnt items and returns the step between neighbouring
        // cards, which is added once per card below.
        Vector3 _vecSpace = m_pUtil.Set_List_Size( m_sUI.sGenList.pScroll, m_sUI.sGenList.rtfList, m_sUI.sGenList.rtfPrefab
            , _nCnt, 10, 10, true, true);
        // The first card starts half a card in from the list's left edge, plus 5 units.
        Vector3 _vecPos = new Vector3(-(m_sUI.sGenList.rtfList.sizeDelta.x - m_sUI.sGenList.rtfPrefab.sizeDelta.x)*0.5f + 5,0,0);

        for (int _i=0; _i<_nCnt; ++_i)
        {
            RectTransform _rtf = m_sUI.sGenList.rtfList.GetChild(_i).GetComponent<RectTransform>();
            _rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}",_i).ToString();
            _rtf.anchoredPosition = _vecPos;
            _rtf.localScale = Vector3.one;
            GenCard _pCard = _rtf.GetComponent<GenCard>();
            _pCard.Set_GanData(m_plistGen[_i], true, new OneParamDelegate(Select_Gen));

            _vecPos += _vecSpace;
        }
    }
    private void Set_SortBtnUI()
    {
        // Each child's index is read as an ESortMode, so the button order must match the enum
        // order.
        for (int _i=m_sUI.tfSortBtnList.childCount-1; _i>-1; --_i)
        {
            Image _imgBg = m_sUI.tfSortBtnList.GetChild(_i).GetComponent<Image>();
            CustomText _pText = m_sUI.tfSortBtnList.GetChild(_i).GetChild(0).GetComponent<CustomText>();
            // The active sort button is drawn in colour with its label plus the order text, and
            // the others are drawn gray with their label only.
            ESortMode _eSortMode = (ESortMode)_i;
            if (m_eSort == _eSortMode)
            {
                _imgBg.material = null;
                _pText.text = new StringBuilder().AppendFormat("{0} {1}",m_pStr.Get_GenSortLabel(_eSortMode), m_pStr.Get_OrderString(m_nOrder)).ToString();
            }
            else
            {
                _imgBg.material = m_pRes.m_matGray;
                _pText.text = m_pStr.Get_GenSortLabel(_eSortMode);
            }
            
        }
    }
    //젠선택
    private void Select_Gen(object objGen)
    {
        // Clicking the selected card again, or passing null, clears the selection, and any other
        // card replaces it.
        General _pGen = (General) objGen;
        m_pSnd.PlayEffSound(1);
        //없거나 현재선택중인 유아이디 선택시 해제시켜준다
        if (_pGen == null || _pGen.m_lUID == m_lSelectGenUID) m_lSelectGenUID = 0;
        else m_lSelectGenUID = _pGen.m_lUID;
        
        // Every card's highlight is redrawn, so at most the card whose UID matches the selection
        // is marked.
        for (int _i=m_sUI.sGenList.rtfList.childCount-1; _i>-1; --_i)
        {
            GenCard _pCard = m_sUI.sGenList.rtfList.GetChild(_i).GetComponent<GenCard>();
            _pCard.View_SelectMake(_pCard.m_pGen.m_lUID == m_lSelectGenUID);
        }
        Set_UI();
    }
    //버튼 및 글자 출력 관련
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(165));
        // Shows the target's current m_byUpCnt against its maximum from Get_GenMaxOverLimit.
        m_sUI.txtInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(170), m_pGen.m_byUpCnt, m_pGen.Get_GenMaxOverLimit()).ToString();
        m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(165);
        // The selection panel is filled from a fresh roster lookup of the selected UID.
        m_sUI.pSelectInfo.Set_Gen(m_pUser.Search_Gen(m_lSelectGenUID), new OneParamDelegate(Select_Gen));
    }
    //돌파실행
    public void OverLimitBtn()
    {
        m_pSnd.PlayEffSound(1);
        // Nothing selected shows a centre message and sends nothing.
        if (m_lSelectGenUID == 0)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(8));
            return;
        }
        // The selection is looked up again by UID, and if the general is no longer in the roster
        // the button does nothing.
        General _pGen = m_pUser.Search_Gen(m_lSelectGenUID);
        if (_pGen == null) return;
        if (_pGen.m_eState != EGenState.IDLE)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(120));
            return;
        }
        // If the chosen general already has a limit count above 0, a YES in the confirmation popup
        // is needed first.
        if (_pGen.m_byUpCnt > 0)
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 14
            , null, delegate (EMsgBtn eBtn, object objMsg)
            {
                if (eBtn == EMsgBtn.YES) OverLimit();
            });
        }
        else OverLimit();
        
    }
    private void OverLimit()
    {
        // The target general performs the request; a non-zero code leaves the screen open, and 0
        // shows the success message and goes back.
        m_pGen.Set_Limit_Up(m_lSelectGenUID, delegate (int nCode)
        {
            if (nCode != 0) return;

            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(661), m_pGen.m_pTGen.strName).ToString());
            CloseBtn();
        });
    }
    //소팅
    public void SortBtn(int nPos)
    {
        //이건 어떤 순서로 정렬하는가에 대한 것이므로 버튼을 클릭했을때 제자리 버튼이면 순서를 바꿔 준다
        if ((int) m_eSort == nPos) m_nOrder = 1 - m_nOrder;
        m_pSnd.PlayEffSound(1);
        // Pressing the button of the sort already active flips the direction, and pressing another
        // one switches the mode and keeps the direction; both are saved to PlayerPrefs before the
        // list is re-sorted.
        PlayerPrefs.SetInt("GenLvUpListSort_Order", m_nOrder);
        m_eSort = (ESortMode) nPos;
        PlayerPrefs.SetInt("GenLvUpListSort", nPos);
        Set_List();
    }
}
