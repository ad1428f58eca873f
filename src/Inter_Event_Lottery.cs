/*
 * Runs a scratch-card lottery screen. Set_UI sets the title and background and gives each
 * ScratchCardManager a click offset taken from its cover rect. Update polls every card's scratch
 * progress each frame; when a card passes ITEM_OPEN_PERCENT, its cover is hidden and the item
 * effect shown, only once per card thanks to m_bOpen. Update also moves m_nMenuNum through 0, 1, 2
 * every MENU_TIMER_SEC seconds. Load_LotteryData sends REQ_EVENT_LOTTERY_START and shows an error
 * on a nonzero reply code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------

public class Inter_Event_Lottery : Mgr, IInterEvent {
    [Serializable]
    private struct SBtnUI {
        public GameObject objActive;
        public Text txtLabel;
    }
    [Serializable]
    private struct SItemUI {
        public GameObject objActive;
        public GameObject objEffect;
        public Image imgIcon;
        public Text txtLabel;
    }
    [Serializable]
    private struct SUI {
        public UITItle pTitle;
        public Text txtInfo;
        public Image imgBG;

        public CustomText ptxtLoteeryCnt;
        public SBtnUI[] asBtn;
        public SItemUI[] asItem;
    }

    [SerializeField] private SUI m_sUI;
    [SerializeField] private ScratchCardManager[] m_apSManager;
    [SerializeField] private RectTransform[] m_artfScratch;

    private float m_fTimer;
    private int m_nMenuNum;
    private int m_nOpenCount;

    /// <summary>
    /// Indexed with the same i as m_apSManager, m_artfScratch and asItem, so it needs at least as
    /// many entries as there are card managers.
    /// </summary>
    private bool[] m_bOpen = new bool[5];

    private const int MAX_MENU_COUNT = 3;
    private const int MENU_TIMER_SEC = 10;
    private const int ITEM_OPEN_PERCENT = 60;
    //----
    public void Set_Active() {
        Set_UI();
        m_fTimer = 0;
        m_nOpenCount = 0;
        gameObject.SetActive(true);

        // A fresh array on each open lets every card reveal again.
        m_bOpen = new bool[5];
        for (int i = 0; i < m_bOpen.Length; i++) {
            m_bOpen[i] = false;
        }
    }
    public void BackCall() {
        Set_UI();
        gameObject.SetActive(true);
    }
    public void UI_Reset() {
        CloseBtn();
        // After going back one state, it switches to the lottery state again and rebuilds the UI.
        m_pInter.State_Change(EInterState.Inter_Event_Lottery, false);
        Set_UI();
    }
    public void CloseBtn() {
        m_pInter.Back_StateChange();
    }

    private void Set_UI() {
        m_sUI.pTitle.Set_Title("행운복권");

        m_sUI.imgBG.sprite = m_pUtil.LoadSprite("Etc/BG_Slot");

        for (int i = 0; i < m_apSManager.Length; i++) {
            // The offset is the cover's position minus half its size plus 64 on each axis: a 200 ×
            // 100 rect subtracts (164, 114).
            m_apSManager[i].SetClickRevisionPosition(m_artfScratch[i].position - new Vector3
                (m_artfScratch[i].rect.width * 0.5f + 64, m_artfScratch[i].rect.height * 0.5f + 64, 0));
        }
    }

    private void Update() {
        m_fTimer += Time.deltaTime;
        if (m_fTimer > MENU_TIMER_SEC) {
            m_fTimer = 0;
            ChangeMenu();
        }

        for (int i = 0; i < m_apSManager.Length; i++) {
            // Progress is scaled by 100 and must be strictly above 60: 0.61 opens the card, 0.60
            // does not.
            if (m_apSManager[i].GetProgress() * 100 > ITEM_OPEN_PERCENT) {
                if (!m_bOpen[i]) {
                    m_bOpen[i] = true;
                    m_artfScratch[i].gameObject.SetActive(false);
                    m_sUI.asItem[i].objEffect.SetActive(true);
                }
            }
        }
    }

    private void ChangeMenu() {
        m_nMenuNum++;
        // Wraps back to 0 when it reaches 3, giving the cycle 0, 1, 2.
        if (m_nMenuNum == MAX_MENU_COUNT) { m_nMenuNum = 0; }
    }

    private void SettingItem() {

    }

    private void GetItem() {
        Debug.LogWarning("득템!");
    }

    private void ResetScratch() {
        Debug.LogWarning("재세팅");
    }

    private void ScratchAll() {
        for (int i = 0; i < m_artfScratch.Length; i++) {
            m_artfScratch[i].gameObject.SetActive(false);
        }
    }

    public void Lottery_Start() {

    }

    public void Buy_Lottery() {

    }

    public void Go_CashItemList() {
        m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
    }

    public void Load_LotteryData() {
        m_pNet.PushCmd(EProtocol.REQ_EVENT_LOTTERY_START, true, null, (NetData data, ushort ushOutCode) => {
            if (ushOutCode != 0) {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }
        });
    }
}
