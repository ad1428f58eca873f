/*
 * Shows one saved map bookmark with an icon for its friendship grade, its name, tile coordinates
 * and note, and offers to delete it or jump to its tile. Deleting sends a request and, on success,
 * drops every local bookmark at the same coordinates before resetting the interface. Moving
 * selects the tile on the world map and returns to the base interface.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class BookMarkList_Item : Mgr
{
    [SerializeField]
    private SUI m_sUI;

    private BookMarkData m_pData;

    public void Set_Data(BookMarkData pData)
    {
        m_pData = pData;

        // Grades other than these three leave the icon sprite unchanged.
        switch(pData.m_eGrade)
        {
            case EFriendshipGrade.NORMAL:
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 287);
                break;
            case EFriendshipGrade.FRIENDSHIP:
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 281);
                break;
            case EFriendshipGrade.ENEMY:
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 291);
                break;
        }
        m_sUI.imgIcon.SetNativeSize();
        m_sUI.txtName.text          = pData.m_strName;
        m_sUI.txtPosition.text      = m_pStr.Get_InterMsg(202);
        // e.g. tile (12, 40) shows as "X : 12, Y : 40".
        m_sUI.txtPositionValue.text = new StringBuilder().AppendFormat("X : {0}, Y : {1}", pData.m_nTileX, pData.m_nTileY).ToString();
        m_sUI.txtInfo.text          = pData.m_strInfo;
    }

    public void DeleteBtn()
    {
        m_pSnd.PlayEffSound(1);

        object[] pData     = new object[2];
        pData[0]           = 1; //방법 0: 땅가르키기, 1: 땅 지우기, 2: 정보 이름 바꾸기 3: 정보변경
        pData[1]           = m_pData;

        m_pNet.PushCmd(EProtocol.REQ_USER_BOOK_MARK_DELETE, true, pData, (data, ushOutCode) =>
        {
            // On failure the error message is shown and the UI is still reset.
            if (ushOutCode != (ushort)0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_pInter.Reset_UI();
                return;
            }
            // Entries are matched by tile coordinates rather than by object, and the loop walks
            // backwards so removals do not shift entries still to be checked.
            for (int n = (m_pUser.m_listBookMark.Count - 1); n > -1; n--)
            {
                if (m_pUser.m_listBookMark[n].m_nTileX == m_pData.m_nTileX &&
                    m_pUser.m_listBookMark[n].m_nTileY == m_pData.m_nTileY)
                {
                    m_pUser.m_listBookMark.Remove(m_pUser.m_listBookMark[n]);
                }
            }

            m_pInter.Reset_UI();
        });
    }

    public void MoveBtn()
    {
        m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(m_pData.m_nTileX, m_pData.m_nTileY);
        m_pInter.State_Change(EInterState.Inter_BaseInter);
        m_pSnd.PlayEffSound(1);
    }

    [System.Serializable]
	struct SUI
    {
        public Image imgIcon;
        public Text txtName;
        public Text txtPosition;
        public Text txtPositionValue;
        public Text txtInfo;
    }
}
