/*
 * A UI Text subclass that rewrites its string before meshing: image tags become four placeholder
 * characters, and event-regex matches become links wrapped in a #0064FF color tag. Each image and
 * link is recorded with a vertex range, at six vertices per character. OnPopulateMesh builds the
 * mesh from the rewritten string. It then reads the vertex stream to measure the first line's
 * height, the last character's rect, one rect per rendered line for each link and one rect per
 * image. Update runs Make_LineImg once after each rebuild to lay child Image objects over those
 * rects, and tracks the first touch so that a press without drift calls Click_Log, which hit-tests
 * the link rects and forwards the matched text to GameMgr.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/CustomText", 20)]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasRenderer))]

public class CustomText : Text
{

    public Sprite[] m_spSubFont = null;

    /// <summary>
    /// Shared by every CustomText instance, so each pass in GetOutputText sets Length to 0 before
    /// appending.
    /// </summary>
    static readonly StringBuilder m_pTextBuilder = new StringBuilder();
    /// <summary>
    /// Matches the clickable spans; the full text of each match becomes a ClickInfo's strValue.
    /// </summary>
    static readonly Regex m_pPos = new Regex(StringList.strRegexEvent);
    /// <summary>
    /// Matches image tags; the full tag text goes to StringList.Get_IconNo to get the icon number.
    /// </summary>
    static readonly Regex m_pOnImageRegex = new Regex(StringList.strRegexImg);

    /// <summary>
    /// GetOutputText fills these lists and OnPopulateMesh gives them rects; OnPopulateMesh clears
    /// both before each full rebuild, since GetOutputText only appends.
    /// </summary>
    private readonly List<ClickInfo> m_listClickInfos = new List<ClickInfo>();
    private readonly List<ImageInfo> m_listImgInfo = new List<ImageInfo>();

    /// <summary>
    /// Rect of the last six vertices of the stream, in the text's local space; it is reset to an
    /// empty rect when the mesh has no vertices.
    /// </summary>
    public Rect m_rectLastCharPos = new Rect();

    /// <summary>
    /// Height of the first rendered line, capped at fontSize, or at resizeTextMaxSize with best
    /// fit; it sizes and places the child images.
    /// </summary>
    public float m_fFontRealSize;

    /// <summary>
    /// The raw text last processed and its rewritten form; while m_Text still equals
    /// m_strBeforText, OnPopulateMesh reuses m_strCutText without running the regexes again.
    /// </summary>
    private String m_strBeforText = String.Empty;
    private String m_strCutText = String.Empty;

    /// <summary>
    /// Start position and state of the first touch, kept across frames by TouchPress, TouchMove and
    /// TouchReleased.
    /// </summary>
    private Vector3 v3TouchPos;
    private ETouchState eTouchState;

    /// <summary>
    /// Set by a full rebuild in OnPopulateMesh and cleared by Update after Make_LineImg, so the
    /// child images are rebuilt once per text change, on the next Update.
    /// </summary>
    private bool bChange;

    /// <summary>
    /// One clickable span: a vertex range [nStartIndex, nEndIndex) in the rewritten text, the
    /// matched text handed to the callback, and one rect per rendered line the span covers.
    /// </summary>
    private class ClickInfo
    {
        public int nStartIndex;
        public int nEndIndex;
        public string strValue;
        public readonly List<Rect> boxes = new List<Rect>();
    }

    /// <summary>
    /// One inline icon: the vertex range of its four placeholder characters, its icon number
    /// (negative means drawn flipped) and its measured rect.
    /// </summary>
    private class ImageInfo
    {
        public int nStartIndex;
        public int nEndIndex;
        public int nImgNo;
        public Rect box;
    }

    /// <summary>
    /// True once links have been measured; before that, true when the raw text has any event match.
    /// </summary>
    public bool Is_ClickEvent()
    {
        if (m_listClickInfos.Count > 0)
        {
            return true;
        }

        MatchCollection pMat = m_pPos.Matches(this.text);

        if (pMat.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fires the first link directly, without a touch; with no ClickInfo recorded, the List indexer
    /// throws.
    /// </summary>
    public void Call_FirstEvent()
    {
        Call_ClickEvent(m_listClickInfos[0]);
    }

    /// <summary>
    /// Runs two passes with the shared builder: image tags first, then links. The caller must clear
    /// both info lists first.
    /// </summary>
    protected String GetOutputText()
    {
        String outText = this.text;

        // Each image tag becomes these four characters, so one image takes 4 × 6 = 24 vertices.
        String strImg = "　　　　";

        // 잘라진 텍스트 길이 
        int nTextLen = 0;

        // <image=01 /> 까지 스트링
        m_pTextBuilder.Length = 0;
        foreach (Match pMatch in m_pOnImageRegex.Matches(outText))
        {
            // Copies the text between the previous tag and this one; nTextLen marks where the
            // previous match ended.
            m_pTextBuilder.Append(outText.Substring(nTextLen, pMatch.Index - nTextLen));

            Group pValue = pMatch.Groups[0];

            // Indices come from the builder length before the placeholder is appended. Example:
            // with "ab" before the tag, start is 2 × 6 = 12 and end is (2 + 4) × 6 = 36.
            ImageInfo pImgInfo = new ImageInfo
            {
                nStartIndex = m_pTextBuilder.Length * 6,
                nEndIndex = (m_pTextBuilder.Length + strImg.Length) * 6,
                nImgNo = StringList.Get_IconNo(pValue.Value),
            };

            m_listImgInfo.Add(pImgInfo);

            m_pTextBuilder.Append(strImg);

            nTextLen = pMatch.Index + pMatch.Length;
        }

        // Appends the tail after the last tag; with no tags this copies the whole text.
        m_pTextBuilder.Append(outText.Substring(nTextLen, outText.Length - nTextLen));
        outText = m_pTextBuilder.ToString();

        // 시간 체크
        nTextLen = 0;
        m_pTextBuilder.Length = 0;

        // Text that has an h:m:s pattern such as 12:34:56 skips link processing and keeps only the
        // image substitutions.
        Regex pRegTime = new Regex("([0-9]{1,2})(:)([0-9]{1,2})(:)([0-9]{1,2})");

        if (pRegTime.IsMatch(outText))
        {
            return outText;
        }

        // 하이퍼링크 체크 
        String HyperLink = "<color=#0064FF></color>";
        // Length of the color tag pair wrapped around each link; it is used to move the ranges of
        // images that follow a link.
        int nDeccressTextValueLength = HyperLink.Length;

        foreach (Match match in m_pPos.Matches(outText))
        {
            // Vertex range of the match in the text after image substitution, compared against the
            // image ranges.
            int nCheckindex = match.Index * 6;
            int nCheckEnd = nCheckindex + (match.Groups[0].Length * 6);

            for (int i = 0; i < m_listImgInfo.Count; i++)
            {
                // Each image that starts after this match ends moves by (23 − match length) × 6
                // vertices. Example: for a 5-character match, nNonSiseText is (5 − 23) × 6 = −108,
                // so both indices rise by 108.
                if (nCheckEnd < m_listImgInfo[i].nStartIndex)
                {
                    int nNonSiseText = match.Groups[0].Length - nDeccressTextValueLength;

                    nNonSiseText = nNonSiseText * 6;

                    m_listImgInfo[i].nStartIndex = m_listImgInfo[i].nStartIndex - nNonSiseText;
                    m_listImgInfo[i].nEndIndex = m_listImgInfo[i].nEndIndex - nNonSiseText;
                }
            }

            m_pTextBuilder.Append(outText.Substring(nTextLen, match.Index - nTextLen));
            m_pTextBuilder.Append("<color=#0064FF>");

            Group pValue = match.Groups[0];

            // The range starts after the opening color tag has been appended and spans the match
            // length.
            ClickInfo pClickInfo = new ClickInfo
            {
                nStartIndex = m_pTextBuilder.Length * 6,
                nEndIndex = (m_pTextBuilder.Length + match.Groups[0].Value.Length) * 6,
                strValue = pValue.Value,
            };

            m_listClickInfos.Add(pClickInfo);

            m_pTextBuilder.Append(match.Groups[0].Value);
            m_pTextBuilder.Append("</color>");

            nTextLen = match.Index + match.Length;
        }

        // Appends the rest of the text after the last link.
        m_pTextBuilder.Append(outText.Substring(nTextLen, outText.Length - nTextLen));

        return m_pTextBuilder.ToString();
    }

    /// <summary>
    /// Needs one child per image plus one per link line box. Children are assigned in order, images
    /// first and then link boxes, so the child order follows the two loops below.
    /// </summary>
    public void Make_LineImg()
    {
        int nCount = m_listImgInfo.Count;
        for (int i = 0; i < m_listClickInfos.Count; i++)
        {
            nCount += m_listClickInfos[i].boxes.Count;
        }
        int nTempCount = transform.childCount;

        // 새로 만들어야 할 개수(+), 삭제해야할 개수(-)
        if (nTempCount != nCount)
        {
            // A positive count means children to add, a negative one children to remove. Example:
            // 5 needed with 7 present gives −2, which destroys children 6 and 5.
            int nMakeCnt = nCount - nTempCount;

            if (nMakeCnt < 0)
            {
                int nRealCount = nTempCount + nMakeCnt;

                for (int i = nTempCount - 1; i >= nRealCount; i--)
                {
                    // Destroy takes effect at the end of the frame, so the surplus children still
                    // count in childCount this frame, but they sit past every index used below.
                    Destroy(transform.GetChild(i).gameObject);
                }
            }
            else
            {
                for (int i = 0; i < nMakeCnt; i++)
                {
                    // Each new child gets an Image, which brings a RectTransform, and is parented
                    // under this text. raycastTarget is false so it doesn't take input.
                    GameObject pObj = new GameObject();

                    pObj.AddComponent<CanvasRenderer>();

                    Image pImage = pObj.AddComponent<Image>();
                    pImage.raycastTarget = false;

                    pImage.rectTransform.SetParent(this.transform);
                }
            }
        }

        int nRealChildCnt = 0;

        // 이미지
        for (int i = 0; i < m_listImgInfo.Count; i++)
        {
            ImageInfo pImgInfo = m_listImgInfo[i];

            Image pImg = transform.GetChild(nRealChildCnt).GetComponent<Image>();
            pImg.raycastTarget = false;

            int nImgNo = pImgInfo.nImgNo;

            float flEuler = 0f;

            // A negative icon number selects icon |n|, rotated 180° around X so it is drawn upside
            // down.
            if (nImgNo < 0)
            {
                flEuler = 180f;
                nImgNo = nImgNo * -1;
            }

            pImg.sprite = GameMgr.Instance.m_pResources.Get_Icon(EIcon.NORMAL, nImgNo);
            pImg.transform.rotation = Quaternion.Euler(flEuler, 0, 0);
            pImg.color = Color.white;

            // Sets native size first, then a uniform scale that makes the width equal the measured
            // box width. Example: a 64-wide sprite over a 32-wide box gets scale 0.5.
            pImg.SetNativeSize();

            float scale = (pImgInfo.box.width) / pImg.rectTransform.sizeDelta.x;
            pImg.rectTransform.localScale = new Vector3(scale, scale, 1f);

            // x is the box's left edge plus the pivot offset, so the image lines up with the box;
            // y raises the box bottom by half the line height, less 2.
            pImg.transform.localPosition = new Vector2(pImgInfo.box.x + (pImgInfo.box.width * pImg.rectTransform.pivot.x),
                (m_fFontRealSize * 0.5f) + (pImgInfo.box.y) - 2f);

            nRealChildCnt++;
        }

        // 하이퍼링크
        for (int i = 0; i < m_listClickInfos.Count; i++)
        {
            ClickInfo pClickInfo = m_listClickInfos[i];

            for (int j = 0; j < pClickInfo.boxes.Count; j++)
            {
                Image pImg = transform.GetChild(nRealChildCnt).GetComponent<Image>();

                // Link underlay: icon 19, tinted the same #0064FF as the link text and accepting
                // raycasts.
                pImg.sprite = GameMgr.Instance.m_pResources.Get_Icon(EIcon.NORMAL, 19);
                pImg.raycastTarget = true;

                pImg.color = new Color(0, 100f / 255f, 255f / 255f);
                pImg.SetNativeSize();

                // A non-uniform scale stretches the sprite to the box width and to the measured
                // line height.
                float changeScaleX = (pClickInfo.boxes[j].width) / pImg.rectTransform.sizeDelta.x;
                float changeScaleY = m_fFontRealSize / pImg.rectTransform.sizeDelta.y;
                pImg.rectTransform.localScale = new Vector3(changeScaleX, changeScaleY, 1f);

                pImg.transform.localPosition = new Vector2(pClickInfo.boxes[j].x + (pClickInfo.boxes[j].width * pImg.rectTransform.pivot.x),
                    (m_fFontRealSize * 0.5f) + (pClickInfo.boxes[j].y) - 2f);

                nRealChildCnt++;
            }
        }
    }

    /// <summary>
    /// m_Text is swapped for the rewritten string around base.OnPopulateMesh and restored on every
    /// exit path, so the text property keeps returning the raw string.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        String backupStr = m_Text;

        // Unchanged text draws the cached output without parsing or measuring again, leaving the
        // info lists and child images as they are.
        if (m_strBeforText.Equals(m_Text))
        {
            m_Text = m_strCutText;

            base.OnPopulateMesh(toFill);

            m_Text = backupStr;

            return;
        }

        bChange = true;
        m_strBeforText = m_Text;
        m_listClickInfos.Clear();
        m_listImgInfo.Clear();
        m_Text = m_strCutText = GetOutputText();
        base.OnPopulateMesh(toFill);

        // The stream holds six vertices per character quad, which is what every ×6 index in
        // GetOutputText assumes.
        var verts = new List<UIVertex>();
        toFill.GetUIVertexStream(verts);

        //마지막 글자 위치 체크 
        int vcount = verts.Count;
        // With an empty mesh nothing is measured: the last-character rect is zeroed and no rects
        // are assigned.
        if (vcount < 1)
        {
            m_Text = backupStr;
            m_rectLastCharPos = new Rect();
            return;
        }

        // The bounds of the final quad give the last character's rect.
        var pos = verts[vcount - 6].position;
        var bounds = new Bounds(pos, Vector3.zero);

        bounds.Encapsulate(verts[vcount - 5].position);
        bounds.Encapsulate(verts[vcount - 4].position);
        bounds.Encapsulate(verts[vcount - 3].position);
        bounds.Encapsulate(verts[vcount - 2].position);
        bounds.Encapsulate(verts[vcount - 1].position);
        m_rectLastCharPos = new Rect(bounds.min, bounds.size);

        // fMax caps the measured line height at the font size, or at the best-fit maximum.
        float fMax = m_fFontRealSize = fontSize;
        if (resizeTextForBestFit)
        {
            fMax = m_fFontRealSize = resizeTextMaxSize;
        }

        pos = verts[0].position;
        bounds = new Bounds(pos, Vector3.zero);

        bounds.Encapsulate(verts[1].position);
        bounds.Encapsulate(verts[2].position);
        bounds.Encapsulate(verts[3].position);
        bounds.Encapsulate(verts[4].position);
        bounds.Encapsulate(verts[5].position);

        var nowPos = new Rect(bounds.min, bounds.size);

        // Slides a six-vertex window one vertex at a time from the first quad, growing the bounds
        // while the window stays on the first line.
        for (int i = 0, count = vcount - 6; i < count; i++)
        {
            pos = verts[i].position;
            var newBounds = new Bounds(pos, Vector3.zero);

            newBounds.Encapsulate(verts[i + 1].position);
            newBounds.Encapsulate(verts[i + 2].position);
            newBounds.Encapsulate(verts[i + 3].position);
            newBounds.Encapsulate(verts[i + 4].position);
            newBounds.Encapsulate(verts[i + 5].position);

            var newPos = new Rect(newBounds.min, newBounds.size);

            // Example: a current rect with y = −20 and height 20 gives −40, and a window with y =
            // −70 and height 20 gives −80; since −40 > −80, the window counts as a lower line.
            if ((nowPos.y - nowPos.height) > (newPos.y - newPos.height * 0.5f))    //다른 줄로 넘어갈 경우 
            {
                if (nowPos.height == 0f)    //한줄일때 
                {
                    m_fFontRealSize = newPos.height;
                }

                break;
            }

            bounds.Encapsulate(verts[i].position);
            bounds.Encapsulate(verts[i + 2].position);
            bounds.Encapsulate(verts[i + 3].position);
            bounds.Encapsulate(verts[i + 4].position);
            bounds.Encapsulate(verts[i + 5].position);

            nowPos = new Rect(bounds.min, bounds.size);
        }

        // The first line's height becomes the size used for the child images, capped at fMax.
        // Example: a measured 34 with fontSize 30 gives 30.
        if (nowPos.height > 0)
        {
            m_fFontRealSize = nowPos.height;
        }

        if (m_fFontRealSize > fMax)
        {
            m_fFontRealSize = fMax;
        }

        // Splits each link into one rect per rendered line, so a link that wraps once gets two
        // boxes.
        for (int j = 0; j < m_listClickInfos.Count; j++)
        {
            ClickInfo click = m_listClickInfos[j];
            click.boxes.Clear();

            // A range that starts past the end of the stream gets no boxes.
            if (click.nStartIndex >= verts.Count)
            {
                continue;
            }

            pos = verts[click.nStartIndex].position;

            bounds = new Bounds(pos, Vector3.zero);

            bounds.Encapsulate(verts[click.nStartIndex + 1].position);
            bounds.Encapsulate(verts[click.nStartIndex + 2].position);
            bounds.Encapsulate(verts[click.nStartIndex + 3].position);
            bounds.Encapsulate(verts[click.nStartIndex + 4].position);
            bounds.Encapsulate(verts[click.nStartIndex + 5].position);

            nowPos = new Rect(bounds.min, bounds.size);


            bounds = new Bounds(pos, Vector3.zero);

            float boxHeight = nowPos.height;

            // Steps one character (six vertices) at a time; a character that falls to a lower line
            // closes the current box and starts a new one from that character.
            for (int i = click.nStartIndex, count = click.nEndIndex; i < count; i += 6)
            {
                if (i >= vcount)
                {
                    break;
                }

                pos = verts[i].position;

                var temp = new Bounds(pos, Vector3.zero);

                temp.Encapsulate(verts[i + 2].position);
                temp.Encapsulate(verts[i + 3].position);
                temp.Encapsulate(verts[i + 4].position);
                temp.Encapsulate(verts[i + 5].position);

                var newPos = new Rect(temp.min, temp.size);

                if ((nowPos.y - nowPos.height) > (newPos.y - newPos.height * 0.5f))    //다른 줄로 넘어갈 경우 
                {
                    click.boxes.Add(new Rect(bounds.min, bounds.size));

                    bounds = new Bounds(pos, Vector3.zero);
                    bounds.Encapsulate(verts[i + 1].position);
                    bounds.Encapsulate(verts[i + 2].position);
                    bounds.Encapsulate(verts[i + 3].position);
                    bounds.Encapsulate(verts[i + 4].position);
                    bounds.Encapsulate(verts[i + 5].position);

                    nowPos = new Rect(bounds.min, bounds.size);

                    boxHeight = nowPos.height;
                }
                else
                {
                    bounds.Encapsulate(verts[i].position);
                    bounds.Encapsulate(verts[i + 2].position);
                    bounds.Encapsulate(verts[i + 3].position);
                    bounds.Encapsulate(verts[i + 4].position);
                    bounds.Encapsulate(verts[i + 5].position);

                    nowPos = new Rect(bounds.min, bounds.size);

                    if (boxHeight < nowPos.height)
                    {
                        boxHeight = nowPos.height;
                    }
                }
            }

            // The open box is added after the loop, so every link whose start is inside the stream
            // gets at least one box.
            click.boxes.Add(new Rect(bounds.min, bounds.size));
        }

        // 이미지 
        vcount = verts.Count;

        // Image rects are measured vertex by vertex. A vertex left of the tracked x means the
        // placeholders wrapped, so the bounds restart there and the box covers only the part on
        // the last line.
        for (int i = 0; i < m_listImgInfo.Count; i++)
        {
            ImageInfo pGroup = m_listImgInfo[i];

            if (pGroup.nStartIndex >= verts.Count)
            {
                continue;
            }

            pos = verts[pGroup.nStartIndex].position;
            bounds = new Bounds(pos, Vector3.zero);

            float fEndPosX = verts[pGroup.nStartIndex].position.x;

            for (int j = pGroup.nStartIndex, count = pGroup.nEndIndex; j < count; j++)
            {
                if (j >= verts.Count)
                {
                    continue;
                }

                if (verts[j].position.x < fEndPosX)
                {
                    bounds = new Bounds(verts[j].position, Vector3.zero);
                    fEndPosX = verts[j].position.x;
                }
                else
                {
                    bounds.Encapsulate(verts[j].position);
                }
            }

            pGroup.box = new Rect(bounds.min, bounds.size);
        }

        m_Text = backupStr;
    }

    /// <summary>
    /// Records where the press began; a release while the state is still PRESS counts as a tap.
    /// </summary>
    private void TouchPress()
    {
        eTouchState = ETouchState.PRESS;

        v3TouchPos = Input.mousePosition;
    }

    private void TouchMove()
    {
        if (eTouchState == ETouchState.NONE || eTouchState == ETouchState.MULTI)
        {
            return;
        }

        switch (eTouchState)
        {
            case ETouchState.PRESS:
                // Drift beyond 10 units on either axis turns the press into a move, so no tap
                // fires on release.
                if ((v3TouchPos.x + 10f < Input.mousePosition.x)
                    || (v3TouchPos.x - 10f > Input.mousePosition.x)
                    || (v3TouchPos.y + 10f < Input.mousePosition.y)
                    || (v3TouchPos.y - 10f > Input.mousePosition.y))
                {
                    eTouchState = ETouchState.MOVE;

                    v3TouchPos = Input.mousePosition;
                }

                break;

            case ETouchState.MOVE:

                v3TouchPos = Input.mousePosition;

                break;
        }
    }

    /// <summary>
    /// Only a press that never drifted reaches Click_Log; the state then returns to NONE.
    /// </summary>
    private void TouchReleased()
    {
        if (eTouchState == ETouchState.PRESS)
        {
            //클릭 체크
            Click_Log();
        }

        eTouchState = ETouchState.NONE;
    }

    /// <summary>
    /// Runs the deferred child rebuild, then feeds the first touch's phase into the tap tracking;
    /// other touches are ignored.
    /// </summary>
    private void Update()
    {
        if (bChange)
        {
            Make_LineImg();
            bChange = false;
        }

        //터치 방식 양식 
        int nTouchCount = Input.touchCount;

        if (nTouchCount > 0)
        {
            switch (Input.GetTouch(0).phase)
            {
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

    /// <summary>
    /// Maps each link box from local to world space using lossyScale and the transform position,
    /// then compares it with Input.mousePosition. Links are checked from last to first, and the
    /// first hit fires and ends the search.
    /// </summary>
    public void Click_Log()
    {
        float fXScale = this.transform.lossyScale.x;
        float fYScale = this.transform.lossyScale.y;

        float fMouseX = Input.mousePosition.x;
        float fMouseY = Input.mousePosition.y;

        for (int i = m_listClickInfos.Count - 1; i > -1; i--)
        {
            for (int j = m_listClickInfos[i].boxes.Count - 1; j > -1; j--)
            {
                float fStartX = this.transform.position.x + m_listClickInfos[i].boxes[j].x * fXScale;
                float fStartY = this.transform.position.y + m_listClickInfos[i].boxes[j].y * fYScale;
                float fWidth = m_listClickInfos[i].boxes[j].width * fXScale;
                float fHeight = m_listClickInfos[i].boxes[j].height * fYScale;

                if (fStartX <= fMouseX && fStartX + fWidth >= fMouseX && fStartY <= fMouseY && fStartY + fHeight >= fMouseY)
                {
                    Call_ClickEvent(m_listClickInfos[i]);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Passes the matched link text to GameMgr's text callback.
    /// </summary>
    private void Call_ClickEvent(ClickInfo pClick)
    {
        GameMgr.Instance.TextCallBackEvent(pClick.strValue);
    }

    /// <summary>
    /// Destroys every child, image or link box, from last to first.
    /// </summary>
    private void DestroyAllImage()
    {
        for (int i = transform.childCount - 1; i > -1; i--)
        {
            Destroy(transform.GetChild(i).gameObject, 0f);
        }
    }
}
