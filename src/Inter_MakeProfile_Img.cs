/*
 * Lets the user load an image file, pan, pinch-zoom and rotate it behind a fixed mask area, then
 * crops it to that area and sends it to the server as a PNG. Which image it becomes depends on the
 * mode: mode 0 sets the user's profile image, and any other mode sets the alliance flag. Set_Data
 * loads the photo into m_tex and the per-mode mask into m_texArea, works out the smallest zoom
 * that covers the area, and fills in the cost UI. Each frame, Update turns touch input into
 * m_fScale and m_v3Gap, then places the photo so the area always stays inside it. ImageSet asks
 * for confirmation, then calls ResizeTexture to build the upload, so Set_Data must have succeeded
 * before either one runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Inter_MakeProfile_Img : Mgr, IInterEvent {
    [SerializeField]
    private SUI m_sUI;
    /// <summary>
    /// Photo texture created by this class and replaced by Rotate90; it is destroyed in DestroyAll
    /// and Rotate90.
    /// </summary>
    private Texture2D m_tex;
    /// <summary>
    /// Mask for the current mode; it sets the area Image's native size, and ResizeTexture copies
    /// its alpha channel onto the crop.
    /// </summary>
    private Texture2D m_texArea;
    /// <summary>
    /// 0 selects the profile path with the bag item; any other value selects the alliance flag
    /// path.
    /// </summary>
    private int m_nMode;

    /// <summary>
    /// Uniform photo scale applied each Update; Set_Zoom and Rotate90 never let it drop below the
    /// scale that covers the area.
    /// </summary>
    private float m_fScale;
    /// <summary>
    /// Screen-space drag collected by TouchMove since the last Update, which uses it and then
    /// resets it.
    /// </summary>
    private Vector3 m_v3Gap;

    /// <summary>
    /// Pointer position at the press, or at the last drag step.
    /// </summary>
    private Vector3 m_v3TouchPoint;

    /// <summary>
    /// The two pinch fingers, matched again by fingerId each frame.
    /// </summary>
    private Touch m_tchMulti1;
    private Touch m_tchMulti2;
    /// <summary>
    /// Distance between the pinch fingers at the last zoom step.
    /// </summary>
    private float m_fMultiDist;

    /// <summary>
    /// A single touch goes NONE, PRESS, MOVE; a pinch uses MULTI.
    /// </summary>
    private ETouchState m_eTouchState;

    public void Set_Active() {
    }

    public void BackCall() {
        gameObject.SetActive(true);
    }

    public void UI_Reset() {
    }

    [System.Serializable]
    private struct SUI {
        public Image imgBg;
        public Image imgIcon;
        public Text txtCnt;
        public Text txtLabel;
        public Text txtPrice;
        public Image imgPhoto;
        public RectTransform rtfArea;
    }

    public void CloseBtn() {
        DestroyAll();
        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// Clears both sprites so neither Image keeps pointing at the destroyed photo texture.
    /// </summary>
    private void DestroyAll() {
        if(m_tex != null) {
            Destroy(m_tex);
        }
        m_sUI.imgPhoto.sprite = null;
        m_sUI.rtfArea.GetComponent<Image>().sprite = null;
    }

    public void Set_Data(int nMode, string strPath) {
        gameObject.SetActive(true);
        DestroyAll();
        m_nMode = nMode;

        // string.Empty.Equals(null) returns false, so a null path reaches the second test without
        // throwing; empty and null paths both close the screen and show the same message.
        if(string.Empty.Equals(strPath) || strPath == null) {
            CloseBtn();
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(99));
            return;
        }

        // Any failure while reading, decoding or loading the mask ends in the catch, which logs it
        // and closes the screen like an empty path does.
        try {
            System.IO.FileStream fs = new System.IO.FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            int numBytes = (int)fs.Length;
            byte[] buff = new byte[numBytes];
            fs.Read(buff, 0, numBytes);
            fs.Close();

            // LoadImage resizes the 1x1 texture to the decoded image size.
            m_tex = new Texture2D(1, 1);
            m_tex.LoadImage(buff);
            buff = null;

            m_sUI.imgPhoto.sprite = Sprite.Create(m_tex, new Rect(0, 0, m_tex.width, m_tex.height), new Vector2(0.5f, 0.5f), 100);
            // With SetNativeSize the photo rect matches the texture in pixels, so the rect sizes
            // used below are in texture pixels.
            m_sUI.imgPhoto.SetNativeSize();
            m_sUI.imgPhoto.rectTransform.localScale = Vector3.one;

            m_texArea = new Texture2D(1, 1);
            // Resource path is built from the mode; for example, mode 0 loads
            // "UI/Inter/Etc/0_Area".
            m_texArea = Resources.Load("UI/Inter/Etc/" + m_nMode + "_Area") as Texture2D;
            Image img = m_sUI.rtfArea.GetComponent<Image>();
            img.sprite = Sprite.Create(m_texArea, new Rect(0, 0, m_texArea.width, m_texArea.height), new Vector2(0.5f, 0.5f), 100);
            img.SetNativeSize();
        } catch (Exception e) {
            Debug.LogError("ImageChange " + strPath + " : " + e.ToString());
            CloseBtn();
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(99));
            return;
        }

        // Cover scale: if the area is 200x200 and the photo is 400x100, the ratios are 0.5 and 2,
        // so the scale becomes 2 (800x200). A photo already larger on both axes stays at 1.
        m_fScale = 1f;
        if(m_sUI.rtfArea.rect.width > m_sUI.imgPhoto.rectTransform.rect.width ||
            m_sUI.rtfArea.rect.height > m_sUI.imgPhoto.rectTransform.rect.height) {
            m_fScale = Mathf.Max(Mathf.Max(m_sUI.rtfArea.rect.width / m_sUI.imgPhoto.rectTransform.rect.width, m_sUI.rtfArea.rect.height / m_sUI.imgPhoto.rectTransform.rect.height), m_fScale);
        }

        m_v3Gap = Vector3.zero;

        if(m_nMode == 0) {
            m_sUI.imgIcon.gameObject.SetActive(true);
            m_sUI.txtCnt.gameObject.SetActive(true);
            m_sUI.txtLabel.gameObject.SetActive(false);

            Bag_Item_Data pItem = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 7);
            TShopData pShop = m_pTool.m_apShop[161];

            int nCnt = 0;
            m_sUI.txtPrice.color = Color.white;
            // Owning the item enables the button with a fixed label. Otherwise a visible shop
            // entry priced below MONEY shows its price, in red when it exceeds total cash.
            // Anything else disables the button and applies the gray material.
            if(pItem != null && pItem.m_nCnt > 0) {
                nCnt = pItem.m_nCnt;
                m_sUI.imgBg.GetComponent<Button>().enabled = true;
                m_sUI.imgBg.material = null;
                m_sUI.txtPrice.text = m_pStr.Get_InterMsg(712);
            } else if(pShop.bView && pShop.ePriceType < EPriceType.MONEY) {
                m_sUI.imgBg.GetComponent<Button>().enabled = true;
                m_sUI.imgBg.material = null;
                m_sUI.txtPrice.text = "</AC> " + pShop.nPrice;
                m_sUI.txtPrice.color = pShop.nPrice > m_pUser.Get_TotalCash() ? Color.red : Color.white;
            } else {
                m_sUI.imgBg.GetComponent<Button>().enabled = false;
                m_sUI.imgBg.material = m_pRes.m_matGray;
                m_sUI.txtPrice.text = m_pStr.Get_InterMsg(712);
            }

            m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pShop.nIcon);
            m_sUI.imgIcon.SetNativeSize();
            m_sUI.txtCnt.text = string.Format("{0} x{1}", pShop.strName, nCnt);
            // Moves the icon left by half of (half the icon width plus the scaled text width plus
            // 5), times the icon's scale. For an icon 40 wide, text 100 wide and scales of 1, the
            // result is (20+100+5)*0.5, so x becomes -62.5.
            float fWidth = (m_sUI.imgIcon.rectTransform.sizeDelta.x * 0.5f + m_sUI.txtCnt.preferredWidth * m_sUI.txtCnt.rectTransform.localScale.x + 5f) * m_sUI.imgIcon.rectTransform.localScale.x * 0.5f;
            m_sUI.imgIcon.rectTransform.anchoredPosition = new Vector2(-fWidth, m_sUI.imgIcon.rectTransform.anchoredPosition.y);
        } else {
            m_sUI.imgIcon.gameObject.SetActive(false);
            m_sUI.txtCnt.gameObject.SetActive(false);
            m_sUI.txtLabel.gameObject.SetActive(true);
            m_sUI.txtLabel.text = m_pStr.Get_InterMsg(711);
            m_sUI.txtPrice.text = "</AC> " + m_pTool.m_alEtcValue[40];
            m_sUI.txtPrice.color = m_pTool.m_alEtcValue[40] > m_pUser.Get_TotalCash() ? Color.red : Color.white;
        }
    }

    /// <summary>
    /// Requests go out only when YES is pressed; nothing changes on any other button. Mode 0 sends
    /// the bag item, which may be null, together with the PNG bytes.
    /// </summary>
    public void ImageSet() {
        if(m_nMode == 0) {
            Bag_Item_Data pBag = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 7);
            m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use_2, 78, new object[] { EItemKind.EXPENDABILITYITEM, 7, 161, pBag == null }, (EMsgBtn eBtn, object objMsg) => {
                if(eBtn == EMsgBtn.YES) {
                    Texture2D tex = ResizeTexture();

                    object[] os = { pBag, tex.EncodeToPNG() };
                    m_pNet.PushCmd(EProtocol.REQ_USER_CUSTOM_SET, true, os, (NetData data, ushort ushOutCode) => {
                        if(ushOutCode == 0) {
                            // Load_Cash, Sync_BagItemCnt and ReadInt64 are called in this order on
                            // the same response data.
                            m_pUser.Load_Cash(data.m_pData);
                            m_pUser.Sync_BagItemCnt(data.m_pData);
                            // The old profile is removed while m_lImgIdx still holds its index,
                            // because the next line overwrites it.
                            m_pRes.RemoveProfile(m_pUser.m_lImgIdx, false);
                            m_pUser.m_lImgIdx = data.m_pData.ReadInt64();
                            DestroyAll();
                            m_pInter.Search_BackStateChange(EInterState.Inter_UserInfo);
                        } else {
                            // On a non-zero out code the textures and screen are kept, so the user
                            // can retry.
                            m_pNet.Start_ErrorMsg_Base(null);
                        }
                    });
                }
            });
        } else {
            // The alliance path passes the cost from m_alEtcValue[40], cast to int, then on
            // success swaps the cached guild mark the same way the profile path swaps its image.
            m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use_2, 79, new object[] { EItemKind.NONE, (int)m_pTool.m_alEtcValue[40], 0, true }, (EMsgBtn eBtn, object objMsg) => {
                if(eBtn == EMsgBtn.YES) {
                    Texture2D tex = ResizeTexture();

                    object[] os = { tex.EncodeToPNG() };
                    m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_FLAG_CUSTOM_SET, true, os, (NetData data, ushort ushOutCode) => {
                        if(ushOutCode == 0) {
                            m_pUser.Load_Cash(data.m_pData);
                            m_pRes.RemoveProfile(m_pUser.m_pGuild.m_lMark, true);
                            m_pUser.m_pGuild.m_lMark = data.m_pData.ReadInt64();
                            DestroyAll();
                            m_pInter.Search_BackStateChange(EInterState.Inter_Guild_Manage);
                        } else {
                            m_pNet.Start_ErrorMsg_Base(null);
                        }
                    });
                }
            });
        }
    }

    /// <summary>
    /// Each new single touch starts a fresh press and drops any pending drag.
    /// </summary>
    private void TouchPress() {
        m_eTouchState = ETouchState.PRESS;
        m_v3TouchPoint = Input.mousePosition;
        m_v3Gap = Vector2.zero;
    }

    /// <summary>
    /// Drag starts only after the pointer moves more than 10 pixels on an axis; the anchor is then
    /// reset so that threshold is not applied as a jump.
    /// </summary>
    private void TouchMove() {
        switch(m_eTouchState) {
            case ETouchState.NONE: return;
            // After a pinch, single-finger moves are ignored until that touch ends or a new one
            // begins.
            case ETouchState.MULTI: return;
            case ETouchState.PRESS:
                if(m_v3TouchPoint.x + 10 < Input.mousePosition.x ||
                    m_v3TouchPoint.x - 10 > Input.mousePosition.x ||
                    m_v3TouchPoint.y + 10 < Input.mousePosition.y ||
                    m_v3TouchPoint.y - 10 > Input.mousePosition.y) {
                    m_eTouchState = ETouchState.MOVE;
                    m_v3TouchPoint = Input.mousePosition;
                }
                break;
            case ETouchState.MOVE:
                // Records previous minus current, so a finger moving right gives a negative x;
                // Update subtracts the gap, which moves the photo right.
                m_v3Gap += (m_v3TouchPoint - Input.mousePosition);
                m_v3TouchPoint = Input.mousePosition;
                break;
        }
    }

    private void TouchReleased() {
        m_eTouchState = ETouchState.NONE;
    }

    /// <summary>
    /// Relies on Update calling it only when touchCount &gt; 1, since it reads touches 0 and 1 up
    /// front. To enter MULTI, the first touch must not be over UI; the next touch in order becomes
    /// the second finger without that check.
    /// </summary>
    private void TouchMulti() {
        int nCnt = 0;
        Touch tch = Input.GetTouch(0);
        Touch tch2 = Input.GetTouch(1);
        if(m_eTouchState != ETouchState.MULTI) {
            for(int i = 0; i < Input.touchCount; i++) {
                if(nCnt == 0) {
                    if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)) {
                        m_tchMulti1 = Input.GetTouch(i);
                        ++nCnt;
                    }
                } else {
                    m_tchMulti2 = Input.GetTouch(i);
                    nCnt = 2;
                    break;
                }
            }
            if(nCnt == 2) {
                m_eTouchState = ETouchState.MULTI;
            }
            m_fMultiDist = Vector2.Distance(m_tchMulti1.position, m_tchMulti2.position);
        }

        if(m_eTouchState != ETouchState.MULTI) {
            return;
        }

        nCnt = 0;
        for(int i = 0; i < Input.touchCount; i++) {
            if(Input.GetTouch(i).fingerId == m_tchMulti1.fingerId) {
                tch = Input.GetTouch(i);
                ++nCnt;
            }
            if(Input.GetTouch(i).fingerId == m_tchMulti2.fingerId) {
                tch2 = Input.GetTouch(i);
                ++nCnt;
            }
        }

        // Zoom changes only while both tracked fingers are still present; the change in distance
        // is scaled by 0.01, so going from 300 to 350 pixels adds 0.5 to m_fScale.
        if(nCnt == 2) {
            float fPrev = m_fMultiDist;
            float fNext = Vector2.Distance(tch.position, tch2.position);
            Set_Zoom((fNext - fPrev) * 0.01f);
            m_tchMulti1 = tch;
            m_tchMulti2 = tch2;
            m_fMultiDist = fNext;
        }
    }

    /// <summary>
    /// Adds the step, then raises the result back to the cover scale if it fell below it.
    /// </summary>
    public void Set_Zoom(float fMove) {
        m_fScale += fMove;

        m_fScale = Mathf.Max(Mathf.Max(m_sUI.rtfArea.rect.width / m_sUI.imgPhoto.rectTransform.rect.width, m_sUI.rtfArea.rect.height / m_sUI.imgPhoto.rectTransform.rect.height), m_fScale);
    }

    /// <summary>
    /// Runs every frame even with no touch, applying the scale and a quarter of the drag (a 40
    /// pixel drag moves the photo 10 units), then clamping the position.
    /// </summary>
    private void Update() {
        int nTouch = Input.touchCount;
        if(nTouch > 0) {
            if(nTouch > 1) {
                TouchMulti();
            } else {
                switch(Input.GetTouch(0).phase) {
                    case TouchPhase.Began:
                        TouchPress();
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        TouchMove();
                        break;
                    case TouchPhase.Ended:
                        TouchReleased();
                        break;
                }
            }
        }

        RectTransform rtf = m_sUI.imgPhoto.rectTransform;
        rtf.localScale = new Vector3(m_fScale, m_fScale, 1f);
        float fX = rtf.anchoredPosition.x - m_v3Gap.x / 4;
        float fY = rtf.anchoredPosition.y - m_v3Gap.y / 4;
        float fWidth = rtf.rect.width * rtf.localScale.x;
        float fHeight = rtf.rect.height * rtf.localScale.y;
        // Treats anchoredPosition as the photo's center and compares its edges directly with the
        // area's local rect.
        float fStartX = fX - fWidth * 0.5f;
        float fStartY = fY - fHeight * 0.5f;

        // Keeps the area inside the photo: with an area 200 wide (rect.x -100) and a photo 300
        // wide at x 80, the left edge -70 snaps to -100, so the center becomes 50.
        if(m_sUI.rtfArea.rect.x < fStartX) {
            fStartX = m_sUI.rtfArea.rect.x;
        } else if(m_sUI.rtfArea.rect.x + m_sUI.rtfArea.rect.width > fStartX + fWidth) {
            fStartX = m_sUI.rtfArea.rect.x + m_sUI.rtfArea.rect.width - fWidth;
        }

        if(m_sUI.rtfArea.rect.y < fStartY) {
            fStartY = m_sUI.rtfArea.rect.y;
        } else if(m_sUI.rtfArea.rect.y + m_sUI.rtfArea.rect.height > fStartY + fHeight) {
            fStartY = m_sUI.rtfArea.rect.y + m_sUI.rtfArea.rect.height - fHeight;
        }

        rtf.anchoredPosition = new Vector2(fStartX + fWidth * 0.5f, fStartY + fHeight * 0.5f);

        // Reset so each drag delta is applied only once.
        m_v3Gap = Vector3.zero;
    }

    /// <summary>
    /// First resamples m_tex to its on-screen size (texture size times current scale), then cuts
    /// out the window under the area and takes its alpha from the mask.
    /// </summary>
    public Texture2D ResizeTexture() {
        Texture2D source = m_tex;
        float fScaleOrg = m_sUI.imgPhoto.rectTransform.localScale.x;
        int i, dstPixelCnt;
        float dstX, dstY;

        Color[] sourcePx = source.GetPixels(0);
        Color[] sourcePxArea = m_texArea.GetPixels(0);
        Vector2 v2Src = new Vector2(source.width, source.height);

        float dstWidth = Mathf.RoundToInt(source.width * fScaleOrg);
        float dstHeight = Mathf.RoundToInt(source.height * fScaleOrg);

        Texture2D modTexture = new Texture2D((int)dstWidth, (int)dstHeight, TextureFormat.ARGB32, false);
        dstPixelCnt = (int)dstWidth * (int)dstHeight;
        Color[] sourcePx2 = new Color[dstPixelCnt];

        Vector2 v2Calc = new Vector2(v2Src.x / dstWidth, v2Src.y / dstHeight);
        Vector2 v2MapPos = new Vector2();
        Color c = new Color();
        float fSampleNum = 0;
        int sx = 0, sxx, sy, syy;
        // Box filter that averages the source pixels under each destination pixel's footprint,
        // clipped to the source. With source width 1000 and scale 0.5, dst x=10 maps to 20 and
        // averages columns 19 and 20.
        for(i = 0; i < dstPixelCnt; i++) {
            dstX = i % dstWidth;
            dstY = Mathf.Floor(i / dstWidth);

            v2MapPos.x = dstX / dstWidth * v2Src.x;
            v2MapPos.y = dstY / dstHeight * v2Src.y;

            sx = (int)Mathf.Max(Mathf.Floor(v2MapPos.x - v2Calc.x * 0.5f), 0);
            sxx = (int)Mathf.Min(Mathf.Ceil(v2MapPos.x + v2Calc.x * 0.5f), v2Src.x);
            sy = (int)Mathf.Max(Mathf.Floor(v2MapPos.y - v2Calc.y * 0.5f), 0);
            syy = (int)Mathf.Min(Mathf.Ceil(v2MapPos.y + v2Calc.y * 0.5f), v2Src.y);

            c = new Color();
            fSampleNum = 0;
            for(int iy = sy; iy < syy; iy++) {
                for(int ix = sx; ix < sxx; ix++) {
                    // GetPixels arrays are row-major, starting from the bottom row, so the index
                    // is y*width+x.
                    c += sourcePx[(int)((iy * v2Src.x) + ix)];
                    ++fSampleNum;
                }
            }

            sourcePx2[i] = c / fSampleNum;
        }
        modTexture.SetPixels(sourcePx2);
        modTexture.Apply();

        float fDstWidthOrg = dstWidth;
        float fDstHeightOrg = dstHeight;

        // The crop is never larger than the area; after a cover scale, the crop normally equals
        // the area size.
        if(dstWidth > m_sUI.rtfArea.rect.width) {
            dstWidth = m_sUI.rtfArea.rect.width;
        }
        if(dstHeight > m_sUI.rtfArea.rect.height) {
            dstHeight = m_sUI.rtfArea.rect.height;
        }

        Texture2D resultTexture = new Texture2D((int)dstWidth, (int)dstHeight, TextureFormat.ARGB32, false);
        dstPixelCnt = (int)dstWidth * (int)dstHeight;
        Vector2 v2Gap = m_sUI.imgPhoto.rectTransform.anchoredPosition - m_sUI.rtfArea.anchoredPosition;
        // Left column of the crop in the scaled texture: with a scaled width of 800, no offset and
        // area rect.x -100, it is 300, so columns 300 to 499 are taken.
        dstX = fDstWidthOrg * 0.5f - v2Gap.x + m_sUI.rtfArea.rect.x;
        dstY = fDstHeightOrg * 0.5f - v2Gap.y + m_sUI.rtfArea.rect.y;
        Color[] modPx = modTexture.GetPixels((int)dstX, (int)Mathf.Floor(dstY), (int)dstWidth, (int)dstHeight);

        // Mask alpha is copied index by index, so the mask needs at least as many pixels as the
        // crop, in the same row layout.
        for(i = 0; i < dstPixelCnt; i++) {
            modPx[i].a = sourcePxArea[i].a;
        }
        resultTexture.SetPixels(modPx);
        resultTexture.Apply();

        return resultTexture;
    }

    /// <summary>
    /// Rotates the photo 90 degrees clockwise as displayed: source (ix, iy) goes to row width-ix-1,
    /// column iy, in a texture with swapped dimensions.
    /// </summary>
    public void Rotate90() {
        m_pSnd.PlayEffSound(1);
        Texture2D tex = m_tex;
        Color[] pixels = tex.GetPixels(0);
        int width = tex.width;
        int height = tex.height;

        Texture2D rot90 = new Texture2D(height, width, TextureFormat.ARGB32, false);
        int nPixelCnt = width * height;
        Color[] pixels90 = new Color[nPixelCnt];

        int cnt = 0;
        for(int iy = 0; iy < height; iy++) {
            for(int ix = 0; ix < width; ix++) {
                int toindex = ((width - ix - 1) * height) + iy;
                pixels90[toindex] = pixels[cnt];
                ++cnt;
            }
        }

        // The old photo is destroyed before the new texture replaces it, so only one copy is kept.
        Destroy(m_tex);
        rot90.SetPixels(pixels90);
        rot90.Apply();
        m_tex = rot90;

        m_sUI.imgPhoto.sprite = Sprite.Create(m_tex, new Rect(0, 0, m_tex.width, m_tex.height), new Vector2(0.5f, 0.5f), 100);
        m_sUI.imgPhoto.SetNativeSize();

        // The new dimensions may no longer cover the area, so the scale is raised if needed; the
        // position is clamped on the next Update.
        m_fScale = Mathf.Max(Mathf.Max(m_sUI.rtfArea.rect.width / m_sUI.imgPhoto.rectTransform.rect.width, m_sUI.rtfArea.rect.height / m_sUI.imgPhoto.rectTransform.rect.height), m_fScale);
    }
}
