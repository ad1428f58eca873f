/*
 * Shows itself on activation or return, resets nothing, and its close button returns to the
 * previous interface state.
 */
using UnityEngine;

public class Inter_Sub_ServerMap : Mgr, IInterEvent
{
    public void Set_Active()
    {
        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        gameObject.SetActive(true);
    }

    public void UI_Reset() { }

    public void CloseBtn() { m_pInter.Back_StateChange(); }
}
