using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Main camera rig of the city, world, minimap, server map and battle scenes. Pans and zooms are
/// queued as pending gaps and eased in over the next frames, kept inside the limit area and the
/// zoom range. A perspective camera zooms by its height, an orthographic one by its size. Touch
/// input is read by the screen that owns the camera through MouseMoveCheck.
/// </summary>
public class Camera_Move : Mgr
{
	[SerializeField]
	private Vector3			m_v3MinPoint = new Vector3(-99999.0f, 1.0f, -99999.0f);
	[SerializeField]
	private Vector3			m_v3MaxPoint = new Vector3(99999.0f, 99999.0f, 99999.0f);
	/// <summary>
	/// Orthographic size range (x: closest, y: farthest).
	/// </summary>
	[SerializeField]
	private Vector2			m_v2SizeLimit = new Vector2(5.0f, 200.0f);
	[SerializeField]
	private float			m_fZoomSpeed = 0.2f;
	/// <summary>
	/// Optional screen blur shown behind the popup screens (see IsBlur).
	/// </summary>
	[SerializeField]
	private Behaviour		m_pBlur;

	/// <summary>
	/// 0: free; 1: the opening descent of Cam_Action; 2: the battle screen's overhead flight.
	/// Player pans and zooms are ignored while it is above 0; a negative value counts as free.
	/// </summary>
	[HideInInspector]
	public int				m_nActionMode;

	private float			m_fGapX;
	private float			m_fGapZ;
	private float			m_fGapY;

	private NoParamDelegate	m_pEndCB;

	private NoParamDelegate	m_PressCB;
	private NoParamDelegate	m_MoveCB;
	private NetDelegate		m_ReleaseCB;

	private Vector3			m_v3TouchPoint;
	private Touch			m_tchMulti1;
	private Touch			m_tchMulti2;
	private float			m_fMultiDist;
	private ETouchState		m_eTouchState;

	/// <summary>
	/// Ground rectangles given by Set_LimitArea: [0] applies at the lowest height and [1] at the
	/// highest; in between they are blended by height.
	/// </summary>
	private Vector4[]		m_av4LimitArea;

	private Camera			m_pCamera;
	private Camera			m_pCam
	{
		get
		{
			if (m_pCamera == null)
				m_pCamera = GetComponent<Camera>();
			return m_pCamera;
		}
	}

	private bool			m_bOrtho { get { return m_pCam != null && m_pCam.orthographic; } }

	//--------------------------------------------------
	void Update()
	{
		MoveCamera();
		ZoomCamera();
		ActionCamera();
	}

	//--------------------------------------------------
	/// <summary>
	/// Stops every pan and zoom still pending.
	/// </summary>
	public void Init_Move()
	{
		m_fGapX = m_fGapY = m_fGapZ = 0.0f;
	}

	public void Set_Move(float fGapX, float fGapZ)
	{
		if (0 < m_nActionMode) return;

		m_fGapX += fGapX;
		m_fGapZ += fGapZ;
	}

	public void Set_Zoom(float fMove)
	{
		if (0 < m_nActionMode) return;

		m_fGapY += fMove;
	}

	/// <summary>
	/// Zoom limits of a perspective camera, as heights.
	/// </summary>
	public void Set_MinYMaxY(float fMinY, float fMaxY)
	{
		m_v3MinPoint = new Vector3(m_v3MinPoint.x, fMinY, m_v3MinPoint.z);
		m_v3MaxPoint = new Vector3(m_v3MaxPoint.x, fMaxY, m_v3MaxPoint.z);
	}

	/// <summary>
	/// Ground limits as rectangles (x1, z1, x2, z2): the first for the lowest height, the second
	/// for the highest. A single rectangle applies at every height.
	/// </summary>
	public void Set_LimitArea(Vector4[] av4Area)
	{
		m_av4LimitArea = av4Area;
	}

	/// <summary>
	/// Value of the zoom measure (orthographic size or height) at fRate of the farthest zoom.
	/// Objects that only matter close up hide above it.
	/// </summary>
	public float Get_HideH(float fRate)
	{
		if (m_bOrtho) return m_v2SizeLimit.y * fRate;
		return m_v3MaxPoint.y * fRate;
	}

	/// <summary>
	/// True while a pan or zoom is still easing in, or, with bTouch, while a finger drags the map.
	/// </summary>
	public bool IS_Move(bool bTouch = true)
	{
		if (m_fGapX != 0.0f || m_fGapZ != 0.0f || m_fGapY != 0.0f) return true;

		return bTouch && (m_eTouchState == ETouchState.MOVE || m_eTouchState == ETouchState.MULTI);
	}

	public void IsBlur(bool bBlur)
	{
		if (m_pBlur != null)
		{
			m_pBlur.enabled = bBlur;
		}
	}

	//--------------------------------------------------
	/// <summary>
	/// Moves the camera at once so that the world point v3WorldPos is seen at the screen point
	/// v3ScreenPos. fSize is the orthographic size for an orthographic camera, otherwise the
	/// height; 0 keeps the current zoom.
	/// </summary>
	public void Cam_Move_ViewPort(Vector3 v3ScreenPos, Vector3 v3WorldPos, float fSize)
	{
		Init_Move();

		if (fSize > 0.0f)
		{
			if (m_bOrtho)
				m_pCam.orthographicSize = fSize;
			else
				transform.position = new Vector3(transform.position.x, fSize, transform.position.z);
		}

		Vector3 v3Ground;
		if (Get_GroundPoint(v3ScreenPos, v3WorldPos.y, out v3Ground))
		{
			transform.position += new Vector3(v3WorldPos.x - v3Ground.x, 0.0f, v3WorldPos.z - v3Ground.z);
		}
		else
		{
			transform.position = new Vector3(v3WorldPos.x, transform.position.y, v3WorldPos.z);
		}
	}

	/// <summary>
	/// Glides the camera until v3Pos is seen at the centre of the screen.
	/// </summary>
	public void Cam_Pos_Move(Vector3 v3Pos)
	{
		Vector3 v3Ground;
		if (!Get_GroundPoint(new Vector3(Screen.width, Screen.height, 0.0f) * 0.5f, v3Pos.y, out v3Ground))
		{
			v3Ground = transform.position;
		}

		m_fGapX = v3Pos.x - v3Ground.x;
		m_fGapZ = v3Pos.z - v3Ground.z;
	}

	/// <summary>
	/// Puts the camera back inside the limit area and zoom range at once.
	/// </summary>
	public void Check_CamPosition()
	{
		if (m_bOrtho)
		{
			m_pCam.orthographicSize = Mathf.Clamp(m_pCam.orthographicSize, m_v2SizeLimit.x, m_v2SizeLimit.y);
		}
		else
		{
			float fY = Mathf.Clamp(transform.position.y, m_v3MinPoint.y, m_v3MaxPoint.y);
			transform.position = new Vector3(transform.position.x, fY, transform.position.z);
		}

		Vector4 v4Area = Get_LimitArea();
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, v4Area.x, v4Area.z), transform.position.y, Mathf.Clamp(transform.position.z, v4Area.y, v4Area.w));
	}

	/// <summary>
	/// Starts a scripted move. Mode 1 lifts the camera to height 100 (over v3Pos when it is not
	/// zero) and lets it sink back into the zoom range; pEndCB runs once it is there.
	/// </summary>
	public void Cam_Action(int nMode, Vector3 v3Pos, NoParamDelegate pEndCB)
	{
		m_nActionMode = nMode;
		m_pEndCB = pEndCB;
		Init_Move();

		if (1 == nMode)
		{
			Vector3 v3Start = transform.position;
			if (v3Pos != Vector3.zero)
			{
				v3Start = new Vector3(v3Pos.x, v3Start.y, v3Pos.z);
			}
			transform.position = new Vector3(v3Start.x, 100.0f, v3Start.z);
		}
	}

	//--------------------------------------------------
	/// <summary>
	/// Reads the touches of this frame. pPress runs when a finger goes down, pMove on each drag
	/// step, and pRelease when it is lifted, with the touch state before the release: 1 (PRESS)
	/// for a tap, 2 (MOVE) after a drag, 3 (MULTI) after a pinch. bMove false keeps the camera
	/// still while the callbacks still run.
	/// </summary>
	public void MouseMoveCheck(NoParamDelegate pPress, NoParamDelegate pMove, NetDelegate pRelease, bool bMove = true)
	{
		m_PressCB = pPress;
		m_MoveCB = pMove;
		m_ReleaseCB = pRelease;

		int nTouchCnt = Input.touchCount;
		if (0 >= nTouchCnt) return;

		// A touch that starts on a UI element belongs to the UI, but one already dragging the map
		// keeps going over it.
		if (m_eTouchState == ETouchState.NONE && IsPointerOverGameObject()) return;

		if (1 < nTouchCnt)
		{
			TouchMulti(bMove);
			return;
		}

		switch (Input.GetTouch(0).phase)
		{
			case TouchPhase.Began:
				TouchPress();
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				TouchMove(bMove);
				break;
			case TouchPhase.Ended:
				TouchReleased();
				break;
		}
	}

	public bool IsPointerOverGameObject()
	{
		EventSystem pES = EventSystem.current;
		if (pES == null) return false;

		for (int i = Input.touchCount - 1; 0 <= i; i--)
		{
			if (pES.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
				return true;
		}
		return false;
	}

	//--------------------------------------------------
	private void TouchPress()
	{
		m_eTouchState = ETouchState.PRESS;
		m_v3TouchPoint = Input.mousePosition;

		Init_Move();

		if (null != m_PressCB) m_PressCB();
	}

	private void TouchMove(bool bMove)
	{
		switch (m_eTouchState)
		{
			case ETouchState.PRESS:
				// A press turns into a drag only past 10 pixels, so taps are not read as pans.
				if (m_v3TouchPoint.x + 10 < Input.mousePosition.x || m_v3TouchPoint.x - 10 > Input.mousePosition.x ||
					m_v3TouchPoint.y + 10 < Input.mousePosition.y || m_v3TouchPoint.y - 10 > Input.mousePosition.y)
				{
					m_eTouchState = ETouchState.MOVE;
					m_v3TouchPoint = Input.mousePosition;
				}
				break;

			case ETouchState.MOVE:
				{
					Vector3 v3Gap = m_v3TouchPoint - Input.mousePosition;
					m_v3TouchPoint = Input.mousePosition;

					if (bMove)
					{
						// The screen delta is turned by the camera's yaw so the ground follows the
						// finger in world X/Z.
						float fRad = transform.eulerAngles.y * Mathf.Deg2Rad;
						float fRSin = Mathf.Sin(fRad);
						float fRCos = Mathf.Cos(fRad);

						float fSpeed;
						if (m_bOrtho)
						{
							// World units per screen pixel.
							fSpeed = 2.0f * m_pCam.orthographicSize / Mathf.Max(1, Screen.height);
						}
						else
						{
							fSpeed = 0.3f - Time.smoothDeltaTime;
							if (0.1f > fSpeed) fSpeed = 0.1f;
						}

						Set_Move((v3Gap.x * fRCos + v3Gap.y * fRSin) * fSpeed, (v3Gap.y * fRCos - v3Gap.x * fRSin) * fSpeed);
					}

					if (null != m_MoveCB) m_MoveCB();
				}
				break;
		}
	}

	private void TouchReleased()
	{
		ETouchState eState = m_eTouchState;
		m_eTouchState = ETouchState.NONE;

		if (null != m_ReleaseCB) m_ReleaseCB((int)eState);
	}

	private void TouchMulti(bool bMove)
	{
		if (ETouchState.MULTI != m_eTouchState)
		{
			m_tchMulti1 = Input.GetTouch(0);
			m_tchMulti2 = Input.GetTouch(1);
			m_fMultiDist = Vector2.Distance(m_tchMulti1.position, m_tchMulti2.position);
			m_eTouchState = ETouchState.MULTI;
			return;
		}

		int nCnt = 0;
		Touch tchMulti1 = m_tchMulti1;
		Touch tchMulti2 = m_tchMulti2;
		// Fingers are matched by id, because touch indices can change between frames.
		for (int i = 0; i < Input.touchCount; ++i)
		{
			if (Input.GetTouch(i).fingerId == m_tchMulti1.fingerId) { tchMulti1 = Input.GetTouch(i); ++nCnt; }
			if (Input.GetTouch(i).fingerId == m_tchMulti2.fingerId) { tchMulti2 = Input.GetTouch(i); ++nCnt; }
		}

		if (2 != nCnt)
		{
			m_eTouchState = ETouchState.NONE;
			return;
		}

		float fDistance = Vector2.Distance(tchMulti1.position, tchMulti2.position);
		// Fingers spreading apart give a negative value, which zooms in.
		if (bMove)
		{
			Set_Zoom((m_fMultiDist - fDistance) * m_fZoomSpeed);
		}

		m_tchMulti1 = tchMulti1;
		m_tchMulti2 = tchMulti2;
		m_fMultiDist = fDistance;
	}

	//--------------------------------------------------
	/// <summary>
	/// Each frame applies 20% of the remaining pan, which gives an easing glide. Hitting the limit
	/// drops the rest of the gap on that axis.
	/// </summary>
	private void MoveCamera()
	{
		if (0.0f == m_fGapZ && 0.0f == m_fGapX) return;
		if (2 == m_nActionMode) return;

		Vector4 v4Area = Get_LimitArea();
		float fX = transform.position.x;
		float fZ = transform.position.z;

		const float fSpeed = 0.2f;
		if (0.0f != m_fGapX)
		{
			float fGapX = m_fGapX * fSpeed;
			fX = Mathf.Clamp(fX + fGapX, v4Area.x, v4Area.z);
			if (fX == v4Area.x || fX == v4Area.z)
			{
				m_fGapX = 0.0f;
			}
			else
			{
				m_fGapX -= fGapX;
				if (-0.1f < m_fGapX && 0.1f > m_fGapX) m_fGapX = 0.0f;
			}
		}

		if (0.0f != m_fGapZ)
		{
			float fGapZ = m_fGapZ * fSpeed;
			fZ = Mathf.Clamp(fZ + fGapZ, v4Area.y, v4Area.w);
			if (fZ == v4Area.y || fZ == v4Area.w)
			{
				m_fGapZ = 0.0f;
			}
			else
			{
				m_fGapZ -= fGapZ;
				if (-0.1f < m_fGapZ && 0.1f > m_fGapZ) m_fGapZ = 0.0f;
			}
		}

		transform.position = new Vector3(fX, transform.position.y, fZ);
	}

	/// <summary>
	/// A pinch may go 5 past the zoom range; once the fingers are lifted the camera eases back
	/// inside.
	/// </summary>
	private void ZoomCamera()
	{
		if (0 < m_nActionMode) return;

		if (m_bOrtho)
		{
			if (0.0f != m_fGapY)
			{
				m_pCam.orthographicSize = Mathf.Clamp(m_pCam.orthographicSize + m_fGapY, m_v2SizeLimit.x - 5, m_v2SizeLimit.y + 5);
				m_fGapY = 0.0f;
			}
			else if (2 > Input.touchCount)
			{
				float fSize = Mathf.Clamp(m_pCam.orthographicSize, m_v2SizeLimit.x, m_v2SizeLimit.y);
				if (fSize != m_pCam.orthographicSize)
				{
					float fStep = Time.smoothDeltaTime * 10.0f;
					m_pCam.orthographicSize = Mathf.Clamp(fSize, m_pCam.orthographicSize - fStep, m_pCam.orthographicSize + fStep);
				}
			}
			return;
		}

		if (0.0f != m_fGapY)
		{
			float fY = Mathf.Clamp(transform.position.y + m_fGapY, m_v3MinPoint.y - 5, m_v3MaxPoint.y + 5);
			transform.position = new Vector3(transform.position.x, fY, transform.position.z);
			m_fGapY = 0.0f;
		}
		else if (2 > Input.touchCount)
		{
			float fY = Mathf.Clamp(transform.position.y, m_v3MinPoint.y, m_v3MaxPoint.y);
			if (fY != transform.position.y)
			{
				transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, fY, transform.position.z), Time.smoothDeltaTime * 10.0f);
			}
		}
	}

	/// <summary>
	/// Mode 1: the camera sinks from its start height into the zoom range; reaching it ends the
	/// action and runs the end callback.
	/// </summary>
	private void ActionCamera()
	{
		if (1 != m_nActionMode) return;

		float fY = Mathf.Clamp(transform.position.y, m_v3MinPoint.y, m_v3MaxPoint.y);
		Vector3 v3Target = new Vector3(transform.position.x, fY, transform.position.z);
		transform.position = Vector3.MoveTowards(transform.position, v3Target, Time.smoothDeltaTime * 10.0f);

		if (transform.position == v3Target)
		{
			NoParamDelegate pEndCB = m_pEndCB;
			m_nActionMode = 0;
			m_pEndCB = null;
			if (pEndCB != null) pEndCB();
		}
	}

	//--------------------------------------------------
	/// <summary>
	/// Where the ray through the screen point meets the ground plane at height fY.
	/// </summary>
	private bool Get_GroundPoint(Vector3 v3ScreenPos, float fY, out Vector3 v3Ground)
	{
		v3Ground = Vector3.zero;
		if (m_pCam == null) return false;

		Ray pRay = m_pCam.ScreenPointToRay(v3ScreenPos);
		if (pRay.direction.y == 0.0f) return false;

		float fT = (fY - pRay.origin.y) / pRay.direction.y;
		v3Ground = pRay.origin + pRay.direction * fT;
		return true;
	}

	/// <summary>
	/// Ground limit (minX, minZ, maxX, maxZ) for the current height.
	/// </summary>
	private Vector4 Get_LimitArea()
	{
		if (m_av4LimitArea == null || m_av4LimitArea.Length == 0)
		{
			return new Vector4(m_v3MinPoint.x, m_v3MinPoint.z, m_v3MaxPoint.x, m_v3MaxPoint.z);
		}

		Vector4 v4Low = Get_Rect(m_av4LimitArea[0]);
		if (m_av4LimitArea.Length < 2) return v4Low;

		Vector4 v4High = Get_Rect(m_av4LimitArea[1]);
		float fRate = 0.0f;
		if (m_v3MaxPoint.y > m_v3MinPoint.y)
		{
			fRate = Mathf.Clamp((transform.position.y - m_v3MinPoint.y) / (m_v3MaxPoint.y - m_v3MinPoint.y), 0.0f, 1.0f);
		}

		return new Vector4(v4Low.x + (v4High.x - v4Low.x) * fRate, v4Low.y + (v4High.y - v4Low.y) * fRate,
			v4Low.z + (v4High.z - v4Low.z) * fRate, v4Low.w + (v4High.w - v4Low.w) * fRate);
	}

	private Vector4 Get_Rect(Vector4 v4Area)
	{
		return new Vector4(Mathf.Min(v4Area.x, v4Area.z), Mathf.Min(v4Area.y, v4Area.w), Mathf.Max(v4Area.x, v4Area.z), Mathf.Max(v4Area.y, v4Area.w));
	}
}
