using UnityEngine;

/// <summary>
/// Graph node: m_tPrevPoint lists the points reachable backward, m_tNextPoint the single forward
/// point.
/// </summary>
public class WayPoint : Mgr
{
    public Transform[] m_tPrevPoint; //이전 위치로 갈수있는 위치
    public Transform m_tNextPoint; //다음위치 

}
