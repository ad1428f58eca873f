using UnityEngine;

/// <summary>
/// An animal (or a herd moving as one, isGrouping) roaming the city map. WayPointingController
/// moves it to random points inside m_vMinMove..m_vMaxMove and plays its clips; this component
/// remembers which action it is in.
/// </summary>
public class Animal_Info : MonoBehaviour
{
	/// <summary>
	/// True for a herd: the root moves and every child plays the clips.
	/// </summary>
	public bool						isGrouping;
	/// <summary>
	/// Corners of the roaming area in world space; only x and z are used.
	/// </summary>
	public Vector3					m_vMinMove;
	public Vector3					m_vMaxMove;

	private ECharacterAnimation		m_eAniState;

	/// <summary>
	/// Called when the animal is sent out; it starts in the idle state.
	/// </summary>
	public void Animal_Init()
	{
		m_eAniState = ECharacterAnimation.IDLE;
	}

	public void AniState_Change(ECharacterAnimation eState)
	{
		m_eAniState = eState;
	}

	/// <summary>
	/// True during a one-off action (the jump or the death), which a tap must not interrupt.
	/// </summary>
	public bool isAniPlaying()
	{
		switch (m_eAniState)
		{
			case ECharacterAnimation.SKILL:
			case ECharacterAnimation.DEATH:
				return true;
		}
		return false;
	}
}
