/*
 * Shows device gallery photos as thumbnails, ten per page. Set_Mode loads the path list, counts
 * pages and opens page 0, or closes with a message when there are no photos. ImageChange wraps an
 * out-of-range page, releases the previous page's textures, then reads, decodes and shrinks each
 * file into a child image. Select_Pos passes the chosen path and the mode on to the profile-image
 * screen. Textures created here are destroyed by DestroyAll before any page change, selection or
 * close.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class Inter_Gallery_list : Mgr, IInterEvent
{
    [SerializeField]
    private SUI         m_sUI;

    private int         m_nPage;            // 현재 페이지
    private int         m_nPageMax;         // 최대 페이지

    /// <summary>
    /// Page p shows the paths at indices p*10 through p*10+9.
    /// </summary>
    private List<string> m_astrPath;
    /// <summary>
    /// Stored only to be passed on to the profile-image screen.
    /// </summary>
    private int         m_nMode;
  
    [System.Serializable]
    private struct SUI
    {
        public Transform tfPhtoList;
        public Text     txtPage;
        public GameObject[] aobjPageBtn;
    }

    public void Set_Active()
    {
    }

    public void BackCall()
    {
        int nPage = m_nPage;
        // The textures were released in Select_Pos, so the page is reset to -1 to stop ImageChange
        // from skipping the reload of the same page.
        m_nPage = -1;
        gameObject.SetActive(true);
        ImageChange(nPage);
    }

    public void UI_Reset()
    {
    }

    public void CloseBtn()
    {
        DestroyAll();
        m_pInter.Back_StateChange();
    }

    public void Set_Mode(int nMode)
    {
        m_nMode = nMode;

        m_astrPath = m_pUtil.Get_Gallery_PhotoList();

        // -1 keeps ImageChange(0) from returning early on its same-page check.
        m_nPage = -1;    // 시작페이지
        // Rounds up; for example, 23 photos give 2 pages, plus 1 for the remainder, so 3.
        m_nPageMax = m_astrPath.Count / 10;
        if (m_astrPath.Count % 10 > 0)
            m_nPageMax++;

        if (m_nPageMax == 0)
        {
            CloseBtn();
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(100));
            return;
        }

        gameObject.SetActive(true);
        ImageChange(0);
    }

    private void DestroyAll()
    {
        // Walks the children from last to first and destroys each assigned texture after clearing
        // the sprite; the child objects remain for reuse.
        for (int i = m_sUI.tfPhtoList.childCount - 1; i > -1; i--)
        {
            Image pImage = m_sUI.tfPhtoList.GetChild(i).GetComponent<Image>();
            if (pImage.sprite != null)
            {
                Texture2D pTex = pImage.sprite.texture;
                pImage.sprite = null;
                Destroy(pTex);
            }
        }
    }

    private void ImageChange(int nPage)
    {
        // 10개 리스트에 들어갈 이미지로 변경한다.
        if (m_nPage == nPage)
        {
            // 페이지가 변경하는부분이 아닌경우에는 그냥 넘어감
            return;
        }

        // Wraps by one page only; with 3 pages, -1 becomes 2 and 3 becomes 0.
        if (nPage < 0)      // 인덱스 초과
        {
            nPage = m_nPageMax + nPage;
        }
        else if (nPage > m_nPageMax - 1)
        {
            nPage -= m_nPageMax;
        }
        m_nPage = nPage;
        m_sUI.txtPage.text = new StringBuilder().AppendFormat("{0}/{1}", nPage + 1, m_nPageMax).ToString();

        // 그 부분이라면 최대 10개 파일이 들어가야함 load파일은 url 분류 되어있으니 해당 텍스처 로드
        DestroyAll();

        // First path index of the page; page 2 starts at 20.
        int nIdx = nPage * 10;
        int nLastIdx = m_astrPath.Count;
        for (int i = 0; i < 10; i++)
        {
            // The list needs at least ten children; slots past the last path are hidden.
            RectTransform pObj = m_sUI.tfPhtoList.GetChild(i).GetComponent<RectTransform>();
            pObj.gameObject.SetActive(nIdx < nLastIdx);
            if (nIdx < nLastIdx)
            {
                try
                {
                    // 이미지를 처리해준다.
                    FileStream pFs = new FileStream(m_astrPath[nIdx], FileMode.Open, FileAccess.Read);
                    // The whole file is read into memory before decoding.
                    int nLength = (int)pFs.Length;
                    byte[] abyBuffer = new byte[nLength];
                    pFs.Read(abyBuffer, 0, nLength);
                    pFs.Close();

                    // The 1x1 size is a placeholder; LoadImage replaces it with the decoded
                    // image's size.
                    Texture2D pSource = new Texture2D(1, 1);
                    pSource.LoadImage(abyBuffer);
                    abyBuffer = null;
                    
                    float fScale = 1.0f;
                    // Larger images are scaled to fit a 150-pixel box while keeping their ratio;
                    // 600x300 gives min(0.25, 0.5) = 0.25, so the result is 150x75. Smaller images
                    // keep a scale of 1.
                    if (pSource.width > 150 || pSource.height > 150)
                        fScale = Mathf.Min((float)150 / pSource.width, (float)150 / pSource.height);

                    Texture2D pTex = ResizeTexture(pSource, fScale);

                    // Only the resized texture is kept; the full-size decode is freed right away.
                    Destroy(pSource);

                    Image pImage = pObj.GetComponent<Image>();
                    // The pivot is centered at 100 pixels per unit, and SetNativeSize then sizes
                    // the image to the texture.
                    pImage.sprite = Sprite.Create(pTex, new Rect(0, 0, pTex.width, pTex.height), new Vector2(0.5f, 0.5f), 100.0f);
                    pImage.rectTransform.localScale = Vector3.one;
                    pImage.SetNativeSize();
                }
                catch (System.Exception e)
                {
                    Debug.LogError("ImageChange " + m_astrPath[nIdx] + " : " + e.ToString());
                    CloseBtn();
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(99));
                    return;
                }
            }
            nIdx++;
        }
        Debug.Log("ImageChange End M : " + UtilClass.Get_PrintMemory());
    }

    /*
 * 이미지를 스케일링한다.
 * source : 원본 이미지
 * scale  : 변경할 사이즈 normal 1
 * 예제 source.height와 width가 200일때 scale이 2이면 변경된 이미지의 height와 width는 400이 된다.
 * 
 * 사용방법 : 
 * scale 이미지의 사이즈 
 * target.texture2D = ResizeTexture(source.texture2D, 2) 원본 source이미지를 2배로 스케일 한후 target.texture2D에 할당.
 */
    public Texture2D ResizeTexture(Texture2D pSource, float fScale)
    {
        // Bilinear resampling: each target pixel maps back to a fractional source point and blends
        // its four surrounding source pixels.
        Color[] pixels = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);
        // Target sizes are rounded; 600 * 0.25 gives 150.
        float fWidth = Mathf.RoundToInt(pSource.width * fScale);
        float fHeight = Mathf.RoundToInt(pSource.height * fScale);

        Texture2D pResult = new Texture2D((int)fWidth, (int)fHeight, TextureFormat.RGBA32, false);
        int nSize = (int)fWidth * (int)fHeight;
        Color[] aPix = new Color[nSize];

        for (int i = 0; i < nSize; i++)
        {
            // Pixel i sits at column i % width and row i / width; for a width of 150, i = 310
            // gives column 10, row 2.
            float fX = i % fWidth;
            float fY = Mathf.Floor(i / fWidth);

            Vector2 vSource = new Vector2();
            vSource.x = fX / fWidth * vSourceSize.x;
            vSource.y = fY / fHeight * vSourceSize.y;

            // The fractional parts weight the blend toward the right and lower neighbours.
            float fWeightX = vSource.x - Mathf.Floor(vSource.x);
            float fWeightY = vSource.y - Mathf.Floor(vSource.y);

            // Index of the top-left neighbour in the row-major source array.
            int nP1 = (int)(Mathf.Floor(vSource.y) * vSourceSize.x + Mathf.Floor(vSource.x));
            // Ceil can reach one past the last column or row, so it is held to the last one.
            float fCeilX = Mathf.Min(Mathf.Ceil(vSource.x), vSourceSize.x - 1);
            float fCeilY = Mathf.Min(Mathf.Ceil(vSource.y), vSourceSize.y - 1);
            int nP2 = (int)(Mathf.Floor(vSource.y) * vSourceSize.x + fCeilX);
            int nP3 = (int)(fCeilY * vSourceSize.x + Mathf.Floor(vSource.x));
            int nP4 = (int)(fCeilY * vSourceSize.x + fCeilX);

            // The top and bottom pairs are blended horizontally, then the two results are blended
            // vertically.
            aPix[i] = Color.Lerp(Color.Lerp(pixels[nP1], pixels[nP2], fWeightX), Color.Lerp(pixels[nP3], pixels[nP4], fWeightX), fWeightY);
        }

        pResult.SetPixels(aPix);
        pResult.Apply();

        return pResult;
    }

    /// <summary>
    /// nPos is the slot on the current page, 0 to 9. Textures are released before the screen
    /// changes, and BackCall reloads them.
    /// </summary>
    public void Select_Pos(int nPos)
    {
        DestroyAll();

        m_pInter.State_Change(EInterState.Inter_MakeProfile_Img);
        m_pInter.m_tfNowInter.GetComponent<Inter_MakeProfile_Img>().Set_Data(m_nMode, m_astrPath[m_nPage * 10 + nPos]);
    }

    public void PageDown()
    {
        ImageChange(m_nPage - 1);
        m_pSnd.PlayEffSound(1);
    }

    public void PageUp()
    {
        ImageChange(m_nPage + 1);
        m_pSnd.PlayEffSound(1);
    }
}
