/*
 * Types a dialogue into one of several text panels, one character per frame, and pauses when the
 * next character would overflow the panel's height. Start_Talk_Tuto reads a line by index from a
 * tutorial data file chosen by language, and Start_Talk_String takes the text directly. Both send
 * the text through Load_Talk, which strips color tags and records their spans, and then start the
 * typing coroutine. ViewTalkString moves the read position forward, and ColorSet puts the tags
 * back into the visible slice. OnClick resumes a paused page or finishes the current page at once;
 * once all text is shown, it closes the center interface and calls the end callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

//==========================================================
// <T>대화창 시스템(스토리 대화, 튜토리얼 대화)</T>
//==========================================================
public class TalkBox : Mgr
{
	/// <summary>
	/// One panel: the object switched on for its mode, and the Text that receives typed characters.
	/// </summary>
	[System.Serializable]
	struct STalkMode
	{
		public GameObject objActive;
		public Text txtTalk;
	}

	[SerializeField]
	STalkMode[] m_asTalk = null;
	string m_strTalk;
	/// <summary>
	/// Characters shown so far, counted from the start of the tag-free text.
	/// </summary>
	int m_nReadLen;
	/// <summary>
	/// Index where the current page begins.
	/// </summary>
	int m_nStartLen;
	int m_nEndLen;
	NetDelegate m_EndCB = null;
	int m_nIdx;
	/// <summary>
	/// Set when the page is full; the coroutine skips typing until OnClick clears it.
	/// </summary>
	bool m_bStop;
	int m_nMode;

	//대화에 필요한 컬러 리스트
	List<TalkColor> m_plistColor = new List<TalkColor>();

	//========================================
	/// <summary>튜토리얼 대화 시스템</summary>
	/// <param name="nIdx">대화 인덱스</param>
	/// <param name="pEndCB">종료 호출 함수</param>
	public void Start_Talk_Tuto(int nIdx, NetDelegate pEndCB)
	{
		m_EndCB		= pEndCB;
		m_nIdx		= nIdx;

		byte[] pbyData	= m_pUtil.GetData(string.Format("dat/Trans/Tutotalk_{0}", m_pUser.m_nLanguage), ".bytes");
		m_strTalk		= string.Empty;
		if(pbyData != null)
		{
			DataParser pDP	= new DataParser(pbyData);
			int iCount		= pDP.ReadInt32();
			// The data is a count followed by strings. The loop discards the nIdx entries before
			// the wanted one. If the file is missing or nIdx is out of range, Load_Talk is not
			// called.
			if(nIdx < iCount)
			{
				for(int iix = 0; iix < nIdx; ++iix)
				{
					pDP.ReadInfoString();
				}
				Load_Talk(pDP.ReadInfoString_Check_Enter());
			}
		}

		m_nStartLen		= 0;
		m_nMode		= 0;
		switch(m_nIdx)
		{
		// Index 15 uses the second panel; every other index uses the first.
		case 15:
			m_nMode	= 1;
			break;
		}

		m_asTalk[m_nMode].txtTalk.text	= string.Empty;
		for(int iIdex = m_asTalk.Length - 1; iIdex > -1; --iIdex)
		{
			m_asTalk[iIdex].objActive.SetActive(iIdex == m_nMode);
		}

		gameObject.SetActive(true);
		StartCoroutine(Start_Talk_Tuto());
	}
	//========================================
	/// <summary>대화 시스템</summary>
	/// <param name="strTalk">대화할 텍스트</param>
	/// <param name="pEndCB">종료 호출 함수</param>
	public void Start_Talk_String(string strTalk, NetDelegate pEndCB)
	{
		Load_Talk(strTalk);
		m_nIdx			= 0;
		m_EndCB		= pEndCB;
		m_nReadLen		= 0;

		m_nStartLen		= 0;
		m_nMode		= 0;

		m_asTalk[m_nMode].txtTalk.text	= string.Empty;
		for(int iIdex = m_asTalk.Length - 1; iIdex > -1; --iIdex)
		{
			m_asTalk[iIdex].objActive.SetActive(iIdex == m_nMode);
		}

		gameObject.SetActive(true);
		StartCoroutine(Start_Talk_Tuto());
	}
	//========================================
	/// <summary>램에서만 사용할 텍스트를 로드</summary>
	/// <param name="strCheck">로드할 텍스트</param>
	public void Load_Talk(string strCheck)
	{
		// Matches opening tags with a six-character hex code or a three- or four-letter name, plus
		// closing tags.
		Regex colorcd				= new Regex("(<color=#[a-z|A-Z|0-9]{6}>)|(<color=[a-z|A-Z]{3}>)|(<color=[a-z|A-Z|]{4}>)|(</color>)");
		MatchCollection matches		= colorcd.Matches(strCheck);

		//컬러 리셋
		m_plistColor.Clear();

		int matchicount				= matches.Count;
		TalkColor pNowColor			= null;

		StringBuilder sbTemp		= new StringBuilder();
		int iStrlen					= strCheck.Length;
		int iReadPos				= 0;
		int iSkipLen				= 0;
		// iSkipLen totals the tag characters removed so far, so span indices point into the
		// stripped text. For example, "ab<color=red>cd</color>e" gives nSIdx 2 and nEIdx 15 - 11 =
		// 4, which covers "cd" in "abcde".
		for(int i = 0; i < matchicount; ++i)
		{
			Match matche			= matches[i];
			if(matche.Value.Equals("</color>"))
			{
				// A closing tag with no open span is ignored, and an opening tag that is not
				// closed before the next one is dropped.
				if(pNowColor != null)
				{
					pNowColor.nEIdx	= matche.Index - iSkipLen;
					m_plistColor.Add(pNowColor);
					pNowColor	= null;
				}
			}
			else
			{
				pNowColor			= new TalkColor();
				pNowColor.nSIdx	= matche.Index - iSkipLen;
				pNowColor.strCode	= matche.Value;
			}
			iSkipLen				+= matche.Value.Length;
			sbTemp.Append(strCheck.Substring(iReadPos, (matche.Index - iReadPos)));
			iReadPos				= matche.Index + matche.Value.Length;
		}
		sbTemp.Append(strCheck.Substring(iReadPos, (iStrlen - iReadPos)));

		m_strTalk					= sbTemp.ToString();
		m_nEndLen					= m_strTalk.Length;
	}
	//========================================
	/// <summary>튜토리얼, 대화 함수</summary>
	IEnumerator Start_Talk_Tuto()
	{
		yield return new WaitForEndOfFrame();
		while(m_nReadLen != m_nEndLen)
		{
			if(false == m_bStop)
			{
				ViewTalkString();
			}
			yield return new WaitForEndOfFrame();
		}
	}
	//========================================
	/// <summary>대화 입력</summary>
	bool ViewTalkString()
	{
		++m_nReadLen;
		m_asTalk[m_nMode].txtTalk.text	= m_strTalk.Substring(m_nStartLen, m_nReadLen - m_nStartLen);
		//줄바꿈, 줄바꿈, 줄바꿈!! 일 경우 출력 정지. 다시 읽기 면..
		if(m_asTalk[m_nMode].txtTalk.preferredHeight > m_asTalk[m_nMode].txtTalk.rectTransform.rect.height)
		{
			// Overflow: step back one character, show what fits and pause. Returning true stops
			// OnClick's loop at the page end.
			--m_nReadLen;
			m_asTalk[m_nMode].txtTalk.text	= m_strTalk.Substring(m_nStartLen, m_nReadLen - m_nStartLen);
			ColorSet();
			m_bStop		= true;
			return true;
		}
		ColorSet();
		return (m_nReadLen == m_nEndLen);
	}
	//========================================
	/// <summary>컬러 텍스트로 변경</summary>
	void ColorSet()
	{
		int iCount						= m_plistColor.Count;
		if(iCount < 1)
		{
			return;
		}
		// The text is the plain page slice just set by ViewTalkString; span indices are shifted by
		// m_nStartLen so they are relative to the page.
		string strTarget				= m_asTalk[m_nMode].txtTalk.text;
		int iTalkLen					= strTarget.Length;
		StringBuilder sbTemp			= new StringBuilder();
		int iPoint						= 0;
		for(int i = 0; i < iCount; ++i)
		{
			// The span ends at or before the page start, so none of it is visible.
			int iEPoint					= Mathf.Max(m_plistColor[i].nEIdx - m_nStartLen, 0);
			if(iEPoint < 1)
			{
				continue;
			}

			int iSPoint					= Mathf.Max(m_plistColor[i].nSIdx - m_nStartLen, 0);
			//시작 지점이 읽은 텍스트보다 클 경우 종료
			if(iTalkLen < iSPoint)
			{
				break;
			}

			sbTemp.Append(strTarget.Substring(iPoint, (iSPoint - iPoint)));
			sbTemp.Append(m_plistColor[i].strCode);
			iPoint						= iSPoint;
			// The span runs past the shown text, so its tag is closed at the shown end.
			if(iTalkLen < iEPoint)
			{
				sbTemp.Append(strTarget.Substring(iPoint, (iTalkLen - iPoint)));
				sbTemp.Append("</color>");
				iPoint					= iTalkLen;
				break;
			}
			sbTemp.Append(strTarget.Substring(iPoint, (iEPoint - iPoint)));
			sbTemp.Append("</color>");
			iPoint						= iEPoint;
		}
		if(iPoint < iTalkLen + m_nStartLen)
		{
			sbTemp.Append(strTarget.Substring(iPoint, (iTalkLen - iPoint)));
		}

		m_asTalk[m_nMode].txtTalk.text	= sbTemp.ToString();
	}
	//========================================
	/// <summary>대화 넘기기</summary>
	public void OnClick()
	{
		if(m_bStop)
		{
			//출력된 곳 까지 시작 점 변경
			m_nStartLen						= m_nReadLen;
			//멈춘 텍스트가 줄바꿈일 경우 시작 점을 다음 줄로 변경
			string strCheck					= m_strTalk.Substring(m_nStartLen, 1);
			if("\n" == strCheck)
			{
				++m_nStartLen;
			}
			ViewTalkString();
			m_bStop							= false;
		}
		else if(m_nReadLen != m_nEndLen)
		{
			// Still typing: add characters until the page is full or the text ends.
			while(false == ViewTalkString())
			{ }
		}
		else
		{
			m_pMsg.Destroy_CenterInter();
			if(m_EndCB != null)
			{
				m_EndCB(m_nIdx);
			}
		}
	}
}

//==========================================================
// <T>대화창 컬러 텍스트 클래스</T>
//==========================================================
public class TalkColor
{
	public int nSIdx;
	/// <summary>
	/// Exclusive end of the span in the stripped text.
	/// </summary>
	public int nEIdx;
	public string strCode;
}
