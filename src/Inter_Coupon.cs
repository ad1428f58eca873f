/*
 * Coupon entry screen whose labels are set on every show; Set_Active also clears the input.
 * Send_Coupon rejects empty input and sends the text with REQ_COUPON_REG. It handles the reply by
 * out code: 0 logs analytics events and loads the returned items, 1 reads buff timing from the
 * reply and shows an error, and any other code goes to the base error handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Inter_Coupon : Mgr, IInterEvent
{
    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public Text txtWarning;
        public Text txtLabel;
        public InputField pInput;
        public Text txtBtnLabel;
    }

    [SerializeField] private SUI m_sUI;



    public void Set_Active()
    {
        // Only a fresh entry clears the field; BackCall and UI_Reset keep what was typed.
        m_sUI.pInput.text = string.Empty;
        Set_UI();
        this.gameObject.SetActive(true);
    }

    public void BackCall()
    {
        Set_UI();
        this.gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }



    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }



    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(EInterMsg.Coupon));
        m_sUI.txtWarning.text = m_pStr.Get_InterMsg(EInterMsg.CouponDesc);
        m_sUI.txtLabel.text = m_pStr.Get_InterMsg(EInterMsg.CouponInputTextDesc);
        m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(EInterMsg.Send);
    }

    public void Send_Coupon()
    {
        string strCoupon = m_sUI.pInput.text;
        // Only an empty string is rejected here; any other text, including spaces, goes to the
        // server.
        if (strCoupon.Length < 1)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(ECenterMsg.GS_076));
            return;
        }

        // Captured by the reply callback; stays 0 unless the lowercased code contains one of the
        // listed strings.
        int nPrice = 0;

        object[] aobjSend = { m_sUI.pInput.text };

        m_pSnd.PlayEffSound(ESoundDefine.EffButtonOk);
        m_pNet.PushCmd(EProtocol.REQ_COUPON_REG, true, aobjSend, (data, ushOutCode) =>
        {
            switch (ushOutCode)
            {
                case 0 :
                    {
                        // Matching ignores case and uses substrings, checked in order so the first
                        // hit wins; "Promo-EETW200" becomes "promo-eetw200", sets price 200 and
                        // sends the EETW200 event before COUPON_REG.
                        string str = strCoupon.ToLower();
                        if (str.Contains("eetw100"))
                        {
                            nPrice = 100;
                            Analytics.CustomEvent($"{"EETW100"}", new Dictionary<string, object>()
                            {
                                {"price", nPrice}
                            });
                        }
                        else if (str.Contains("eetw200"))
                        {
                            nPrice = 200;
                            Analytics.CustomEvent($"{"EETW200"}", new Dictionary<string, object>()
                            {
                                {"price", nPrice}
                            });
                        }
                        else if (str.Contains("eetw300"))
                        {
                            nPrice = 300;
                            Analytics.CustomEvent($"{"EETW300"}", new Dictionary<string, object>()
                            {
                                {"price", nPrice}
                            });
                        }
                        else if (str.Contains("eetw500"))
                        {
                            nPrice = 500;
                            Analytics.CustomEvent($"{"EETW500"}", new Dictionary<string, object>()
                            {
                                {"price", nPrice}
                            });
                        }

                        // Sent for every successful code, with price 0 when nothing matched.
                        Analytics.CustomEvent($"{"COUPON_REG"}", new Dictionary<string, object>()
                        {
                            {"userdbidx", m_pUser.m_lUID},
                            {"coupon", strCoupon},
                            {"price", nPrice},
                        });

                        m_pUser.Load_Post_Get_Item(data.m_pData, 634);
                        break;
                    }
                case 1 :
                    {
                        m_pSnd.PlayEffSound(ESoundDefine.EffError);
                        // Reads two Int32 values and then a Boolean, in that order, so this must
                        // match the layout of the reply for code 1.
                        int nSec = data.m_pData.ReadInt32();
                        m_pUser.m_apBuff[0].Set_StartTime(nSec);
                        nSec = data.m_pData.ReadInt32();
                        m_pUser.m_apBuff[0].Set_EndTime(nSec);
                        m_pUser.m_apBuff[0].m_bUse = data.m_pData.ReadBoolean();
                        m_pUser.Move_Build(21);
                        m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(ECenterMsg.GS_130));
                        break;
                    }
                default:
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                        break;
                    }
            }
        });
    }
}
