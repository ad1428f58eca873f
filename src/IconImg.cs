/*
 * Fits an icon to its own RectTransform height. It chooses a sprite (or a general card, or text),
 * sets the native size, then scales the first image so its height matches the root's height. Two
 * switch methods convert between EItemKind and EIconImgType. The remaining helpers replace or swap
 * sprites in the imgIcon array, which must hold at least three images for the default branch.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconImg : Mgr
{
    [SerializeField] private SUI m_sUI;
    private RectTransform m_rtfMain;

    /// <summary>
    /// The item kind is mapped to an icon type first. Get_IconType never returns TEXT, so the text
    /// branch cannot be reached from here.
    /// </summary>
    public void Set_IconImg(EItemKind eType, int nIdx, float fScale)
    {
        Set_IconImg(Get_IconType(eType), nIdx, string.Empty, fScale);
    }

    public void Set_IconImg(Sprite spIcon, float fScale)
    {
        m_rtfMain = GetComponent<RectTransform>();
        m_rtfMain.localScale = new Vector3(fScale, fScale, 1f);

        m_sUI.imgIcon[0].gameObject.SetActive(true);
        m_sUI.imgIcon[1].gameObject.SetActive(false);
        m_sUI.imgIcon[2].gameObject.SetActive(false);

        m_sUI.imgIcon[0].sprite = spIcon;
        m_sUI.imgIcon[0].SetNativeSize();
        // Ratio of root height to native sprite height. For example, a root 100 high and a sprite
        // 50 high give a scale of 2.
        fScale = m_rtfMain.sizeDelta.y / m_sUI.imgIcon[0].rectTransform.sizeDelta.y;
        m_sUI.imgIcon[0].rectTransform.localScale = new Vector3(fScale, fScale, 1f);
    }

    public void Set_IconImg(EIconImgType eType, int nIdx, string strText = "", float fScale = 1f)
    {
        m_rtfMain = GetComponent<RectTransform>();
        m_rtfMain.localScale = new Vector3(fScale, fScale, 1f);

        float fValue = 0.0f;
        switch(eType)
        {
            case EIconImgType.GEN:
                // The card setter fills several images and returns the height used for scaling.
                fValue = m_pRes.Set_GenCard(m_sUI.imgIcon, nIdx);
                break;

            case EIconImgType.TEXT:
                m_sUI.imgIcon[0].gameObject.SetActive(false);
                m_sUI.txtName.gameObject.SetActive(true);

                m_sUI.txtName.text = strText;
                // Text mode scales against the current height of the first image.
                Vector2 v = m_sUI.imgIcon[0].rectTransform.sizeDelta;
                fValue = v.y;
                break;

            default:
                m_sUI.txtName.gameObject.SetActive(false);
                m_sUI.imgIcon[0].gameObject.SetActive(true);
                m_sUI.imgIcon[1].gameObject.SetActive(false);
                m_sUI.imgIcon[2].gameObject.SetActive(false);

                m_sUI.imgIcon[0].sprite = m_pRes.Get_ItemKindIcon(Get_ItemKind(eType), nIdx);
                m_sUI.imgIcon[0].SetNativeSize();
                fValue = m_sUI.imgIcon[0].rectTransform.sizeDelta.y;
                break;
        }

        // Treasure icons keep their native size; every other type is scaled to fit.
        if(eType != EIconImgType.TR)
        {
            fScale = m_rtfMain.sizeDelta.y / fValue;
            m_sUI.imgIcon[0].rectTransform.localScale = new Vector3(fScale, fScale, 1f);
        }
    }

    /// <summary>
    /// Any type not listed falls back to RESITEM.
    /// </summary>
    private EItemKind Get_ItemKind (EIconImgType eType)
    {
        switch(eType)
        {
            case EIconImgType.EXPENDABILITYITEM:
                return EItemKind.EXPENDABILITYITEM;

            case EIconImgType.GEN:
                return EItemKind.GENERAL;

            case EIconImgType.TR:
                return EItemKind.TREASURE;

            case EIconImgType.BUFF:
                return EItemKind.BUFF;

            case EIconImgType.SHOP:
                return EItemKind.SHOP;

            case EIconImgType.ARMY:
                return EItemKind.ARMY;

            default:
                return EItemKind.RESITEM;
        }
    }

    public EIconImgType Get_IconType(EItemKind eType)
    {
        switch(eType)
        {
            case EItemKind.EXPENDABILITYITEM:
                return EIconImgType.EXPENDABILITYITEM;

            case EItemKind.GENERAL:
                return EIconImgType.GEN;

            case EItemKind.TREASURE:
                return EIconImgType.TR;

            case EItemKind.BUFF:
                return EIconImgType.BUFF;

            case EItemKind.SHOP:
                return EIconImgType.SHOP;

            case EItemKind.ARMY:
                return EIconImgType.ARMY;

            default:
                return EIconImgType.RES;
        }
    }

    public void SetIconImg1(Sprite sprGen)
    {
        m_sUI.imgIcon[1].sprite = sprGen;
    }

    /// <summary>
    /// Swaps the sprites of two slots; equal indices leave them unchanged.
    /// </summary>
    public void ChangeIconImg(int nDestIdx, int nSourIdx)
    {
        Sprite spr = m_sUI.imgIcon[nDestIdx].sprite;
        m_sUI.imgIcon[nDestIdx].sprite = m_sUI.imgIcon[nSourIdx].sprite;
        m_sUI.imgIcon[nSourIdx].sprite = spr;
    }

    [System.Serializable]
    private struct SUI
    {
        public Image[] imgIcon;

        public Text txtName;
    }
}
