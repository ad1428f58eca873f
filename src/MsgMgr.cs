/*
 * Bundles a popup's type, message number, arguments and end delegate.
 */
using UnityEngine;

public class MsgData
{
  public EMsgPopup m_eType;
  public int m_nMsgNo;
  public object[] m_aobjValue;
  public MsgDelegate m_pMsgEndDelegate;
}
