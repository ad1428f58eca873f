/*
 * Pans and zooms the camera from touch input, easing it toward requested offsets and keeping it
 * inside the configured bounds. Callers invoke MouseMoveCheck with callbacks; it sends a single
 * touch through a press, drag and release state machine and two touches to pinch zoom. Set_Move
 * and Set_Zoom only add to pending gaps, which Update and MoveCamera then use up over the
 * following frames. A nonzero action mode from Cam_Action blocks input; mode 1 lifts the camera to
 * height 100 and lets Update ease it back, firing the end callback on arrival.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class War_CameraMove : Mgr {
	[SerializeField]
	private Vector3 m_v3InitPos;
	[SerializeField]
	private Vector3 m_v3MinPoint;
	[SerializeField]
	private Vector3 m_v3MaxPoint;

	/// <summary>
	/// Pending pan and zoom distances still to be applied; zero means no motion on that axis.
	/// </summary>
	private float m_fGapX;
	private float m_fGapZ;
	private float m_fGapY;

	private NoParamDelegate m_pEndCB;

	/// <summary>
	/// Zero means normal input; any other value makes Set_Move and Set_Zoom ignore requests.
	/// </summary>
	private int m_nActionMode;

	private NoParamDelegate m_PressCB;
	private NoParamDelegate m_MoveCB;
	private NetDelegate m_ReleaseCB;

	private Vector3 m_v3TouchPoint;
	private Touch m_tchMulti1;
	private Touch m_tchMulti2;
	private float m_fMultiDist;

	private ETouchState m_eTouchState;

	//--------------------------------------------------
	public void Init() { 
		this.transform.position = m_v3InitPos;
		m_fGapX = m_fGapY = m_fGapZ = 0.0f;
	}

	private void OnEnable() {
		this.Init();
	}

	//--------------------------------------------------
	private void Update() {
		MoveCamera();

		if(0.0f != m_fGapY) { 
			// Zoom is applied in full in one frame and may overshoot the height range by up to 5
			// units, which the else branch later eases back.
			float fY = Mathf.Clamp(this.transform.position.y + m_fGapY,  m_v3MinPoint.y - 5, m_v3MaxPoint.y + 5);
			this.transform.position = new Vector3(this.transform.position.x, fY, this.transform.position.z);
			m_fGapY = 0.0f;
		} else {
			// Easing back waits while a pinch is running in normal mode, so the overshoot stays
			// until the fingers lift.
			if(0 != m_nActionMode || 2 > Input.touchCount) {
				if(m_v3MinPoint.y > this.transform.position.y || m_v3MaxPoint.y < this.transform.position.y) {
					float fY = Mathf.Clamp(this.transform.position.y, m_v3MinPoint.y,  m_v3MaxPoint.y);
					Vector3 v3TargetPos = new Vector3(this.transform.position.x, fY, this.transform.position.z);
					// Moves at 10 units per second toward the clamped height, so a 5-unit
					// overshoot settles in about half a second.
					this.transform.position = Vector3.MoveTowards(this.transform.position, v3TargetPos, Time.smoothDeltaTime*10.0f);
				
					// Only an action mode ends here; Cam_Action(0, null) returns control to input
					// after the callback runs.
					if(0 != m_nActionMode && this.transform.position == v3TargetPos) {
						m_pEndCB();
						this.Cam_Action(0, null);
					}
				}
			}
		}
	}

	//--------------------------------------------------
	private void MoveCamera() {
		if(0.0f == m_fGapZ && 0.0f == m_fGapX) { return; }

		float fX = this.transform.position.x;
		float fZ = this.transform.position.z;

		// Each frame applies 20% of what remains: a gap of 10 moves 2, leaving 8, then 1.6,
		// leaving 6.4, and so on until it drops below 0.1 and is zeroed.
		const float fSpeed = 0.2f;
		if(0.0f != m_fGapZ) {
			float fGapZ = m_fGapZ*fSpeed;
			fZ = Mathf.Clamp(fZ + fGapZ, m_v3MinPoint.z,  m_v3MaxPoint.z);
			// Reaching a bound drops the rest of the gap, so the camera does not keep pushing
			// against the edge.
			if(fZ == m_v3MinPoint.z || fZ == m_v3MaxPoint.z) {
				m_fGapZ = 0.0f;
			} else {
				m_fGapZ -= fGapZ;
				if(-0.1f < m_fGapZ && 0.1f > m_fGapZ) {
					m_fGapZ = 0.0f;
				}
			}
		}

		if(0.0f != m_fGapX) { 
			float fGapX = m_fGapX*fSpeed;
			fX = Mathf.Clamp(fX + fGapX, m_v3MinPoint.x,  m_v3MaxPoint.x);
			if(fX == m_v3MinPoint.x || fX == m_v3MaxPoint.x) {
				m_fGapX = 0.0f;
			} else {
				m_fGapX -= fGapX;
				if(-0.1f < m_fGapX && 0.1f > m_fGapX) {
					m_fGapX = 0.0f;
				}
			}
		}

		this.transform.position = new Vector3(fX, this.transform.position.y, fZ);
		this.transform.LookAt(this.transform.position);
	}

	//--------------------------------------------------
	public void Init_Move() {
		// Stops any pan or zoom still in progress; TouchPress calls it so a new touch cancels
		// leftover momentum.
		m_fGapY = m_fGapZ = m_fGapX = 0.0f;
	}

	//--------------------------------------------------
	public void Set_Move(float fGapX, float fGapZ) {
		if(0 != m_nActionMode) { return; }

		m_fGapX += fGapX;
		m_fGapZ += fGapZ;
	}

	//--------------------------------------------------
	public void Set_Zoom(float fMove) {
		if(0 != m_nActionMode) { return; }

		m_fGapY += fMove;
	}

	//--------------------------------------------------
	public void Set_DirectPosition(float fX, float fZ) {
		this.transform.position = new Vector3(fX, this.transform.position.y, fZ);
	}

	//--------------------------------------------------
	public void Cam_Action(int nMode, NoParamDelegate pEndCB) {
		m_nActionMode = nMode;
		m_pEndCB = pEndCB;

		if(1 == nMode) { 
			// With a maximum height below 100, Update then sees the camera as out of range and
			// eases it down, ending the action.
			this.transform.position = new Vector3(this.transform.position.x, 100.0f, this.transform.position.z);
		}
	}

	//--------------------------------------------------
	public void MouseMoveCheck(NoParamDelegate pPress, NoParamDelegate pMove, NetDelegate pRelease) { 
		m_PressCB = pPress;
		m_MoveCB = pMove;
		m_ReleaseCB = pRelease;

		// Touches that start on UI are ignored, but the callbacks above are stored first either
		// way.
		if(true == IsPointerOverGameObject()) { return; }

		int nTouchCnt = Input.touchCount;
		if(0 >= nTouchCnt) { return; }

		if(1 < nTouchCnt) { this.TouchMulti(); } else { 
			switch(Input.GetTouch(0).phase) {
			case TouchPhase.Began:	TouchPress();		break;	// press
			case TouchPhase.Moved:
			case TouchPhase.Stationary:						// move
				TouchMove();
			break;
			case TouchPhase.Ended:							// released
				TouchReleased();
			break;
			}
		}
	}

	//--------------------------------------------------
	private bool IsPointerOverGameObject() {
		EventSystem pES = EventSystem.current;
		// Only the highest-index touch is tested, since the loop body returns on its first pass;
		// with no touches the result is false.
		for (int i = Input.touchCount - 1; 0 <= i; i--) { 
			int nFingerId = Input.GetTouch(i).fingerId;
			return(pES.IsPointerOverGameObject(nFingerId) && null != pES.currentSelectedGameObject);
		}

		return(false);
	}

	//--------------------------------------------------
	private void TouchPress() {
		m_eTouchState = ETouchState.PRESS;
		m_v3TouchPoint = Input.mousePosition;

		this.Init_Move();

		if(null != m_PressCB) { m_PressCB(); }
	}

	//--------------------------------------------------
	private void TouchMove() {
		if(ETouchState.NONE == m_eTouchState || ETouchState.MULTI == m_eTouchState) { return; }

		switch(m_eTouchState) {
		case ETouchState.PRESS:
			// A drag starts only after the finger moves more than 10 pixels on either axis from
			// the press point; smaller moves stay a press.
			if(m_v3TouchPoint.x + 10 < Input.mousePosition.x || m_v3TouchPoint.x - 10 > Input.mousePosition.x ||
				m_v3TouchPoint.y + 10 < Input.mousePosition.y || m_v3TouchPoint.y - 10 > Input.mousePosition.y) {
					m_eTouchState = ETouchState.MOVE;
					m_v3TouchPoint = Input.mousePosition;
			}
		break;
		case ETouchState.MOVE:
			// Previous minus current, so the camera moves opposite to the finger and the scene
			// appears to follow it.
			Vector3 v3Gap = m_v3TouchPoint - Input.mousePosition;
			float fX = v3Gap.x;
			float fY = v3Gap.y;

			// Rotates the screen delta by the camera's yaw so a drag moves along the view's own
			// right and forward directions.
			float fRad = this.transform.eulerAngles.y*Mathf.Deg2Rad;
			float fRSin = Mathf.Sin(fRad);
			float fRCos = Mathf.Cos(fRad);

			// A longer frame time gives a slightly lower speed: at 60 fps about 0.283, never below
			// 0.1.
			float fSpeed = 0.3f - Time.smoothDeltaTime;
			if(0.1f > fSpeed) { fSpeed = 0.1f; }

			this.Set_Move((fX*fRCos + fY*fRSin) * fSpeed, (fY*fRCos - fX*fRSin) * fSpeed);

			// Resetting the anchor makes each frame's delta incremental rather than total since
			// the press.
			m_v3TouchPoint = Input.mousePosition;

			if(null != m_MoveCB) { m_MoveCB(); }
		break;
		}
	}

	//--------------------------------------------------
	private void TouchReleased() {
		// Passes the final state, so the receiver can tell a press that never became a drag from
		// one that did.
		if(null != m_ReleaseCB) { m_ReleaseCB((int)m_eTouchState); }

		m_eTouchState = ETouchState.NONE;
	}

	//--------------------------------------------------
	private void TouchMulti() {
		int nCnt = 0;
		Touch tchMulti1 = Input.GetTouch(0);
		Touch tchMulti2 = Input.GetTouch(1);

		// On the first two-finger frame, finger one is the first touch not over UI and finger two
		// is the next touch after it, in index order.
		if(ETouchState.MULTI != m_eTouchState) { 
			for(int i = 0; i < Input.touchCount; ++i) { 
				if(0 == nCnt) {
					if(false == EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)) {
						m_tchMulti1 = Input.GetTouch(i);
						nCnt = 1;
					}
				} else {
					m_tchMulti2 = Input.GetTouch(i);
					nCnt = 2;
					break;
				}
			}
			if(2 == nCnt) { m_eTouchState = ETouchState.MULTI; }

			m_fMultiDist = Vector2.Distance (m_tchMulti1.position, m_tchMulti2.position);
		}

		if(ETouchState.MULTI != m_eTouchState) { return; }

		nCnt = 0;
		// Touch indices can change between frames, so both fingers are found again by fingerId.
		for(int i = 0; i < Input.touchCount; ++i) { 
			if(Input.GetTouch(i).fingerId == m_tchMulti1.fingerId) { tchMulti1 = Input.GetTouch(i);	++nCnt; }
			if(Input.GetTouch(i).fingerId == m_tchMulti2.fingerId) { tchMulti2 = Input.GetTouch(i);	++nCnt; }
		}

		if(2 == nCnt) { 
			float dis = m_fMultiDist;
			float distance = Vector2.Distance(tchMulti1.position, tchMulti2.position);

			// Spreading the fingers 100 pixels gives (d - (d+100))*0.2 = -20, which lowers the
			// camera; pinching them together raises it.
			this.Set_Zoom((dis - distance) * 0.2f);
			m_tchMulti1 = tchMulti1;
			m_tchMulti2 = tchMulti2;
			m_fMultiDist = distance;
		}
	}
}
