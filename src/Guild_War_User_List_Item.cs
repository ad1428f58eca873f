/*
 * Shows one participant slot of a guild war as an empty "add" slot, a user with profile, position
 * and troops, or a building. Set_User stores the side, user, scout level, leader and kick flags
 * and a select callback, then builds the UI. Update pulses the outline for the viewer's own slot
 * and refreshes the timer. Once the user's end time has passed, Set_TimeUi rebuilds the UI, which
 * can reveal the kick button. Join_War and Kick_Out both hand this item to the select callback,
 * and m_bKick tells the receiver which of the two it was.
 */
using UnityEngine;

public class Guild_War_User_List_Item : Mgr
{
    /// <summary>
    /// The own-slot outline pulses between these two colors, which differ only in alpha (1 and
    /// 0.5).
    /// </summary>
    [SerializeField] private Color m_colSMyAni = new Color(0, 255f/255f, 23f/255f, 255f/255f);
    [SerializeField] private Color m_colEMyAni = new Color(0, 255f / 255f, 23f / 255f, 0.5f);
    [SerializeField] private Color m_colBase = Color.white;

    [SerializeField] private SUI m_sUI;
    [SerializeField] private Sprite[] m_aspTroopBg = null;

    /// <summary>
    /// Null means an empty slot, which shows the add panel.
    /// </summary>
    [HideInInspector] public GuildWar_UserData m_pWarUser = null;
    [HideInInspector] public EAtkPos m_ePos;
    /// <summary>
    /// True only while Kick_Out's callback is running.
    /// </summary>
    [HideInInspector] public bool m_bKick = false;

    private OneParamDelegate m_SelectCB;

    private bool m_bMyUser = false;
    private bool m_bLeader = false;
    private bool m_bCanKick = false;

    /// <summary>
    /// m_fTime counts up to 2 seconds, and m_bStart flips the fade direction each time it wraps.
    /// </summary>
    private float m_fTime = 0f;
    private bool m_bStart = false;

    private int m_nScoutLV = 0;

    /// <summary>
    /// Resets the animation state so that a reused item starts its pulse from the beginning.
    /// </summary>
    public void Set_User(EAtkPos ePos, GuildWar_UserData pUser, int nScoutLV, bool bLeader, bool bCanKick, OneParamDelegate pCB)
    {
        m_ePos = ePos;
        m_pWarUser = pUser;
        m_SelectCB = pCB;
        m_nScoutLV = nScoutLV;
        m_bLeader = bLeader;
        m_bCanKick = bCanKick;
        m_bStart = false;

        m_fTime = 0f;

        Set_UI();
    }

    private void Update()
    {
        // Unity's overloaded equality makes this true once the object has been destroyed.
        if (this == null)
            return;

        if(m_bMyUser)
        {
            float fAniTime = 2.0f;

            m_fTime += Time.smoothDeltaTime;
            // Every 2 seconds the timer wraps to zero and the lerp reverses, giving a continuous
            // fade out and back in.
            if (m_fTime > fAniTime)
            {
                m_fTime = 0f;
                m_bStart = !m_bStart;
            }

            m_sUI.imgOutLine.color = Get_TimeColor();
        }

        // The timer is refreshed every frame for any filled slot, including slots that do not show
        // the user panel.
        if (m_pWarUser != null)
            Set_TimeUi();
    }

    /// <summary>
    /// t runs from 0 to 1 over the 2-second period. For example, at 0.5 s with m_bStart true, the
    /// color is a quarter of the way from start to end, with alpha 0.875.
    /// </summary>
    private Color Get_TimeColor()
    {
        float fAniTime = 2.0f;
        return m_bStart ? Color.Lerp(m_colSMyAni, m_colEMyAni, m_fTime / fAniTime) : Color.Lerp(m_colEMyAni, m_colSMyAni, m_fTime / fAniTime);
    }

    /// <summary>
    /// Chooses one of three panels and fills it. Once the timer has run out, Set_TimeUi calls this
    /// again on every frame.
    /// </summary>
    private void Set_UI()
    {
        if (m_pWarUser == null)
        {
            m_bMyUser = false;

            m_sUI.imgOutLine.color = m_colBase;

            m_sUI.sAdd.objActive.SetActive(true);

            m_sUI.sBuild.objActive.SetActive(false);

            m_sUI.sUser.objActive.SetActive(false);

            // The empty-slot label depends on the side; other sides leave the label text
            // unchanged.
            if (m_ePos == EAtkPos.ATK)
                m_sUI.sAdd.txtLabel.text = m_pStr.Get_InterMsg(422);
            else if (m_ePos == EAtkPos.DEF)
                m_sUI.sAdd.txtLabel.text = m_pStr.Get_InterMsg(398);
        }
        else
        {
            // The own slot is matched by comparing its UID with the viewing user's UID.
            m_bMyUser = (m_pWarUser.m_lUID == m_pUser.m_lUID) ? true : false;

            m_sUI.imgOutLine.color = (m_bMyUser) ? Get_TimeColor() : m_colBase;

            switch (m_pMgr.Get_IDToType(m_pWarUser.m_lUID))
            {
                case EWorldObj_Type.USER:
                    int num = 0;

                    m_sUI.sAdd.objActive.SetActive(false);

                    m_sUI.sBuild.objActive.SetActive(false);

                    m_sUI.sUser.objActive.SetActive(true);

                    // b is true when the viewer is in a guild and this user shares its tag. It
                    // unlocks every masked field below.
                    bool b = (m_pUser.m_pGuild.m_nIdx > 0 && (m_pWarUser.m_strTag.Equals(m_pUser.m_pGuild.m_strTag)));
                    bool bSence = false;

                    m_pRes.Set_ProFileImg(m_pWarUser.m_lProfileImg, false, m_sUI.sUser.imgProfile);
                    m_sUI.sUser.txtName.text = m_pWarUser.m_strName;
                    m_sUI.sUser.txtGuildName.text = m_pWarUser.m_strGuildName;
                    m_sUI.sUser.txtPosLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(196));

                    // Leaders see coordinates at the sense threshold, for any defender, or for a
                    // guild mate. Others need a scout level above 21 on a non-defending side, or a
                    // guild mate.
                    if (m_bLeader)
                    {
                        bSence = (m_nScoutLV >= SGame.LV_GUILDWAR_SENCE || m_ePos == EAtkPos.DEF || b);
                        if (!bSence)
                            m_sUI.sUser.pPos.text = "[???:???]";
                        else
                            m_sUI.sUser.pPos.text = string.Format("[{0}:{1}]", m_pWarUser.m_nPosX, m_pWarUser.m_nPosY);
                    }
                    else
                    {
                        bSence = (m_nScoutLV > 21 && m_ePos != EAtkPos.DEF || b);
                        if (!bSence)
                            m_sUI.sUser.pPos.text = "[???:???]";
                        else
                            m_sUI.sUser.pPos.text = string.Format("[{0}:{1}]", m_pWarUser.m_nPosX, m_pWarUser.m_nPosY);
                    }
                    m_sUI.sUser.pPos.color = Color.blue;

                    // The kick button appears only for a guild mate other than the viewer, when
                    // this item allows kicking and the user's time has ended.
                    long lTime;
                    lTime = m_pWarUser.m_pETime.Get_Time();
                    if (b && m_bCanKick && !m_bMyUser && (lTime <= 0))
                        m_sUI.sUser.objKick.SetActive(true);
                    else
                    {
                        m_sUI.sUser.objKick.SetActive(false);
                        // Otherwise the timer text is shown only to non-leaders who are looking at
                        // a guild mate.
                        if (!m_bLeader && b)
                            m_sUI.sUser.ptxtTimer.enabled = true;
                        else
                            m_sUI.sUser.ptxtTimer.enabled = false;
                    }

                    // First troop gate: if it fails, the ATK side shows a message and any other
                    // side shows question marks.
                    bSence = (m_nScoutLV > 21 || m_bLeader || b);
                    if (!bSence)
                    {
                        m_sUI.sUser.aObjTroopActive[0].SetActive(true);
                        m_sUI.sUser.aObjTroopActive[1].SetActive(false);

                        if (m_ePos == EAtkPos.ATK)
                            m_sUI.sUser.aObjTroopActive[0].GetComponent<UnityEngine.UI.Text>().text = m_pStr.Get_CenterMsg(72);
                        else
                            m_sUI.sUser.aObjTroopActive[0].GetComponent<UnityEngine.UI.Text>().text = "???";
                    }
                    else
                    {
                        // The second gate for real troop icons uses a lower scout level for
                        // leaders (above 10) than for others (above 23).
                        if(m_bLeader)
                            bSence = (b || (m_nScoutLV > 10));
                        else
                            bSence = (b || (m_nScoutLV > 23));

                        if (!bSence)
                        {
                            m_sUI.sUser.aObjTroopActive[0].SetActive(true);
                            m_sUI.sUser.aObjTroopActive[1].SetActive(false);

                            m_sUI.sUser.aObjTroopActive[0].GetComponent<UnityEngine.UI.Text>().text = m_pStr.Get_CenterMsg(72);
                        }
                        else
                        {
                            m_sUI.sUser.aObjTroopActive[0].SetActive(false);
                            m_sUI.sUser.aObjTroopActive[1].SetActive(true);

                            // tmp2 advances only for slots whose attack type is not NONE, so
                            // m_aeArmyType is read packed; num counts the army icons that are
                            // shown.
                            int tmp2 = 0;
                            for (int i = 0; i < SDEF.TROOP_ARMY_MAX; i++)
                            {
                                if (m_pWarUser.m_tFm.aeAtkType[i] == EAtkType.NONE)
                                {
                                    m_sUI.sUser.asTroop[i].imgBG.sprite = m_aspTroopBg[0];
                                    m_sUI.sUser.asTroop[i].imgBG.material = m_pRes.m_matGray;
                                    m_sUI.sUser.asTroop[i].imgArmy.gameObject.SetActive(false);
                                }
                                else
                                {
                                    m_sUI.sUser.asTroop[i].imgBG.sprite = m_aspTroopBg[0];
                                    m_sUI.sUser.asTroop[i].imgBG.material = null;

                                    if (m_pWarUser.m_aeArmyType[tmp2] != EArmyType.NONE)
                                    {
                                        m_sUI.sUser.asTroop[i].imgArmy.gameObject.SetActive(true);
                                        m_sUI.sUser.asTroop[i].imgArmy.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (03 + 26) + (int)m_pWarUser.m_aeArmyType[tmp2]);
                                        num++;
                                    }
                                    else
                                        m_sUI.sUser.asTroop[i].imgArmy.gameObject.SetActive(false);

                                    tmp2++;
                                }
                            }

                            // With no army icons at all, the row switches back to the text label.
                            if (num == 0)
                            {
                                m_sUI.sUser.aObjTroopActive[0].SetActive(true);
                                m_sUI.sUser.aObjTroopActive[1].SetActive(false);

                                m_sUI.sUser.aObjTroopActive[0].GetComponent<UnityEngine.UI.Text>().text = string.Format("{0} {1}", m_pStr.Get_InterMsg(230), m_pStr.Get_CenterMsg(42));
                            }

                        }
                    }
                    break;

                // Monster and corps only switch to the building panel, so its texts keep whatever
                // was last written there.
                case EWorldObj_Type.MONSTER:
                case EWorldObj_Type.CORPS:
                    m_sUI.sAdd.objActive.SetActive(false);
                    m_sUI.sUser.objActive.SetActive(false);

                    m_sUI.sBuild.objActive.SetActive(true);
                    break;

                case EWorldObj_Type.EXP:
                    m_sUI.sAdd.objActive.SetActive(false);

                    m_sUI.sUser.objActive.SetActive(false);

                    m_sUI.sBuild.objActive.SetActive(true);

                    // EXP uses a fixed build-table offset; other buildings are indexed by
                    // m_nBuildLV.
                    m_sUI.sBuild.txtName.text = m_pTool.m_apBuild[GUILD_BUILD.EXP - GUILD_BUILD.GATE].strName;
                    m_sUI.sBuild.txtPosLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(202));
                    m_sUI.sBuild.pPos.color = Color.blue;
                    m_sUI.sBuild.pPos.text = string.Format("[{0}:{1}]", m_pWarUser.m_nPosX, m_pWarUser.m_nPosY);
                    break;

                default:
                    m_sUI.sAdd.objActive.SetActive(false);
                    m_sUI.sUser.objActive.SetActive(false);

                    m_sUI.sBuild.objActive.SetActive(true);

                    m_sUI.sBuild.txtName.text = m_pTool.m_apBuild[m_pWarUser.m_nBuildLV].strName;
                    m_sUI.sBuild.txtPosLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(202));
                    m_sUI.sBuild.pPos.text = m_pWarUser.m_strGuildName;
                    m_sUI.sBuild.pPos.color = Color.blue;
                    m_sUI.sBuild.pPos.text = string.Format("[{0}:{1}]", m_pWarUser.m_nPosX, m_pWarUser.m_nPosY);
                    break;
            }
        }
    }

    private void Set_TimeUi()
    {
        long lTime;

        lTime = m_pWarUser.m_pETime.Get_Time();
        // The timer is masked whenever the scout level is below the end-time threshold, whether or
        // not time remains.
        if (lTime > 0)
        {
            if (m_nScoutLV < SGame.LV_GUILDWAR_ENDTIME)
                m_sUI.sUser.ptxtTimer.text = string.Format("</T>{0}", "???");
            else
                m_sUI.sUser.ptxtTimer.text = string.Format("</T>{0}", m_pStr.Get_Time(0, lTime));
        }
        else
        {
            if (m_nScoutLV < SGame.LV_GUILDWAR_ENDTIME)
                m_sUI.sUser.ptxtTimer.text = string.Format("</T>{0}", "???");
            else
                m_sUI.sUser.ptxtTimer.text = string.Empty;

            // lTime stays at or below zero from now on, so Set_UI runs again on every later frame.
            Set_UI();   // 타이머 끝났을 땐 그냥 갱신.
        }
    }

    /// <summary>
    /// Passes this item itself, so the receiver can read m_pWarUser, m_ePos and m_bKick from it.
    /// </summary>
    public void Join_War()
    {
        m_SelectCB(this);
    }

    /// <summary>
    /// The flag is set only for the synchronous duration of the callback and is cleared right
    /// after.
    /// </summary>
    public void Kick_Out()
    {
        m_bKick = true;
        Join_War();
        m_bKick = false;
    }

    /// <summary>
    /// Background and army icon of one troop slot, indexed the same way as the formation's attack
    /// types.
    /// </summary>
    [System.Serializable]
    private struct STroopUI
    {
        public UnityEngine.UI.Image imgBG;
        public UnityEngine.UI.Image imgArmy;
    }

    /// <summary>
    /// imgOutLine gets the pulse color for the viewer's own slot and m_colBase for every other
    /// slot.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public SAdd sAdd;

        public SUser sUser;

        public SBuild sBuild;

        public UnityEngine.UI.Image imgOutLine;
    }

    [System.Serializable]
    private struct SAdd
    {
        public GameObject objActive;

        public UnityEngine.UI.Text txtLabel;
    }

    [System.Serializable]
    private struct SUser
    {
        public GameObject objActive;
        public GameObject objKick;

        public UnityEngine.UI.Image imgProfile;
        public UnityEngine.UI.Text txtName;
        public UnityEngine.UI.Text txtGuildName;
        public UnityEngine.UI.Text txtPosLabel;
        public CustomText ptxtTimer;
        public CustomText pPos;
        public GameObject[] aObjTroopActive;
        public STroopUI[] asTroop;
    }

    [System.Serializable]
    private struct SBuild
    {
        public GameObject objActive;

        public UnityEngine.UI.Text txtName;
        public UnityEngine.UI.Text txtPosLabel;
        public CustomText pPos;
    }
}
