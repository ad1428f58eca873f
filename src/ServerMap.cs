/*
 * Shows the server list as a row of globes holding 100 server markers each, lets the user spin a
 * globe by dragging and zoom by pinching. Start draws one empty globe, then requests the world
 * info and redraws once the entries arrive. Init_Pos then turns the globe that holds the current
 * server number. Update routes touches through the state in m_eTouchState (NONE, PRESS, MOVE,
 * MULTI). Drags add to a pending rotation that Update spends a little of each frame, and pinches
 * pass distance changes to Camera_Move.Set_Zoom.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using LitJson;

public class ServerMap : Mgr
{
    /// <summary>
    /// Screen position of the press, then of the last drag step; the 10-pixel dead zone in
    /// TouchMove is measured from it.
    /// </summary>
    private Vector3     m_v3TouchPoint;
    private Touch       m_tchMulti1;
    private Touch       m_tchMulti2;
    /// <summary>
    /// Updated after each zoom step, so each Set_Zoom call gets only the change since the previous
    /// frame.
    /// </summary>
    private float       m_fMultiDist; // 멀티터치 시 터치포인트 사이 거리
    private ETouchState m_eTouchState;

    private Transform   m_tfSelectEarth; // 선택된 Earth
    /// <summary>
    /// Rotation still to apply to the selected globe, in degrees; TouchMove adds to it and Update
    /// drains it.
    /// </summary>
    private float       m_fRotX;
    private float       m_fRotY;
    
    private float       xDeg;
    private float       yDeg;

    /// <summary>
    /// Server entries in the order received; entry i lands on globe i/100, slot i%100.
    /// </summary>
    List<ServerMap_ObjData> m_listData  = new List<ServerMap_ObjData>();

    void Awake()
    {
        m_pMgr.m_pServerMapMgr  = this;
    }

    void Start()
    {
        Load_MapInfo();
    }

    // 월드 정보 가져오기
    void Load_MapInfo()
    {
            // Clearing and then calling List_Set draws one globe with all 100 slots empty before
            // the reply arrives.
            m_listData.Clear();

            // 없으면 기본으로 생성
			List_Set();

            // 있으면 LIST 갱신
            m_pNet.PushCmd(EProtocol.REQ_MAP_WORLD_INFO, true, null, (NetData data, ushort ushOutCode) =>
            {
                if(ushOutCode == 0)
                {
                    // The reply holds a 16-bit count followed by that many entries, each read in
                    // sequence from the same stream by Load_Data.
                    int         nCount = data.m_pData.ReadInt16();
                    for(int a = 0; a < nCount; a++)
                    {
                        ServerMap_ObjData   pData = new ServerMap_ObjData();
                        pData.Load_Data(data.m_pData);
                        
                        m_listData.Add(pData);
                    }

                    // 그리기
                    List_Set();
                }
                else
                {
                    // Any nonzero code leaves the empty globe drawn.
                    m_pNet.Start_ErrorMsg_Base(null);
                }
            });
	}

    void List_Set()
    {
        // 서버 불러오기(소환)
        {
			int nCnt = m_listData.Count;

			// 리스트 갯수 생성(소환)
            int nListSize = nCnt/100;
            if(nCnt%100 > 0)
            {
                nListSize++;
            }
            if(nListSize < 1)
            {
                nListSize = 1;
            }
			
            GameObject  _objSun = m_pUtil.LoadPrefab_NoCaching("Map/Server/Sun", false);
            // The loop below reads children of this transform by index as Earth components, so at
            // least nListSize such children must exist here.
            m_pUtil.Load_Prefab_List(nListSize, transform, _objSun.transform);

            Vector3     v3Pos = Vector3.zero;
            Vector3     v3Interval = new Vector3(820f, 0f, 0f);
            int	        nComp = 0;
            for(int n = 0; n < nListSize; n++)
            {
                Earth       pEarth = transform.GetChild(n).GetComponent<Earth>();
                pEarth.transform.localPosition = v3Pos;
                pEarth.m_nPos = n;
                // Every slot of each globe is written, so slots beyond the data get null; with 250
                // entries, globe 2 gets entries 200 to 249 in slots 0 to 49 and null in slots 50
                // to 99.
                for(int b = 0; b < 100; b++)
                {
                    if(nComp < nCnt)
                    {
                        pEarth.Set_Data(b, m_listData[nComp]);
                        nComp++;
                    }
                    else
                    {
                        pEarth.Set_Data(b, null);
                    }
                }

                v3Pos += v3Interval;
            }
            
            Init_Pos();
        }
    }

    public void Init_Pos()
    {
        // Server numbers are 1-based; server 234 gives index 233, so globe 2, slot 33.
        int     nPos = m_pMgr.m_nServerNo-1;
        int     nChange = nPos/100;
        int     nList = nPos%100;
        for(int a = transform.childCount-1; a > -1; a--)
        {
			Earth       pEarth = transform.GetChild(a).GetComponent<Earth>();
            if(a == nChange)
            {
                Transform   tfServer = pEarth.m_tfList.GetChild(nList);
                // Applies the inverse of the local rotation of the server's marker so that marker turns
                // to face the camera.
                pEarth.transform.rotation = Quaternion.Inverse(tfServer.localRotation);
            }
            else
            {
		        // Every other globe is reset to no rotation.
		        pEarth.transform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }

        Camera.main.orthographicSize = 1;
    }

    private void Update()
    {
        int     nTouchCount = Input.touchCount;
        if(nTouchCount > 0)
        {
            if(nTouchCount > 1)
            {
                TouchMulti();        // 멀티터치
            }
            else
            {
                // Stationary is routed to TouchMove as well, where it can still pass the dead-zone
                // check and start a drag.
                switch(Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began :    TouchPress();           break;
                    case TouchPhase.Stationary:
                    case TouchPhase.Moved :    TouchMove();            break;
                    case TouchPhase.Ended : TouchReleased();         break;
                }
            }
        }
        
        // 선택된 Earth
		if(m_tfSelectEarth != null)
        {
            // Each frame spends deltaTime's share of the remaining rotation, so the spin slows as
            // it runs out: at 60 fps, 10 degrees left turns about 0.17 degrees this frame and
            // leaves about 9.83.
            float x = m_fRotX * Time.deltaTime;
            float y = m_fRotY * Time.deltaTime;

            m_fRotX -= x;
            m_fRotY -= y;
            // Rotating about the camera's axes in world space makes a horizontal drag turn the
            // globe around the screen's vertical axis, whatever its current orientation.
            m_tfSelectEarth.Rotate(Camera.main.transform.up, -x, Space.World);
            m_tfSelectEarth.Rotate(Camera.main.transform.right, y, Space.World);
        }
    }

    void TouchPress()
    {
        m_eTouchState   = ETouchState.PRESS;

        m_v3TouchPoint = Input.mousePosition;

        // A new press drops the selection and the pending rotation, which stops any spin still
        // running.
        m_tfSelectEarth = null;

        m_fRotX     = 0;
        m_fRotY     = 0;
    }

    void TouchMove()
    {
        // After a pinch the state stays MULTI until a release, so a finger left on screen does not
        // start a drag.
        if(m_eTouchState == ETouchState.NONE || m_eTouchState == ETouchState.MULTI)
        {
            return;
        }

        switch(m_eTouchState)
        {
            case ETouchState.PRESS :    // 프레스 -> 무브(드래그)
            {
                // A drag starts only once the pointer is more than 10 pixels from the press point
                // on either axis.
                if(m_v3TouchPoint.x+10f < Input.mousePosition.x ||
                    m_v3TouchPoint.x-10f > Input.mousePosition.x ||
                        m_v3TouchPoint.y+10f < Input.mousePosition.y ||
                            m_v3TouchPoint.y-10f > Input.mousePosition.y)
                {
                    // The ray is cast from the press point, not the current one, so the globe
                    // under the finger where the touch began is picked; if nothing is hit the
                    // state stays PRESS and the check repeats on the next move.
                    Ray         pRay = Camera.main.ScreenPointToRay(m_v3TouchPoint);
                    RaycastHit  pHit;
                    if(Physics.Raycast(pRay, out pHit, Camera.main.farClipPlane))
                    {
                        m_tfSelectEarth = pHit.transform;
                        m_eTouchState   = ETouchState.MOVE;
                        m_v3TouchPoint  = Input.mousePosition;
                        
                        m_fRotX         = 0;
                        m_fRotY         = 0;
                    }
                }
            }   break;
                
            case ETouchState.MOVE : //무브시...
            {
                m_v3TouchPoint = Input.mousePosition;
                if(m_tfSelectEarth != null)
                {
                    m_fRotX += Input.GetAxis("Mouse X")*2;
                    m_fRotY += Input.GetAxis("Mouse Y")*2;
                }
            }   break;

        }
    }
	
	void TouchReleased()
	{
        // The selection is kept, so the globe goes on spinning until the pending rotation runs
        // down.
        m_eTouchState   = ETouchState.NONE;
    }

	void TouchMulti()
	{
        int     nPinchFinger = 0;
        Touch   newTouch1 = Input.GetTouch(0);          // 첫손가락터치
        Touch   newTouch2 = Input.GetTouch(1);          // 두번째손가락터치

        // The first touch not over a UI element becomes finger 1, and the next touch after it
        // becomes finger 2 without a UI check.
        if(m_eTouchState != ETouchState.MULTI)
        {
            for(int a = 0; a < Input.touchCount; a++)
            {
                if(nPinchFinger == 0)
                {
                    if(!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(a).fingerId))
                    {
                        m_tchMulti1 = Input.GetTouch(a);
                        nPinchFinger = 1;
                    }
                }
                else
                {
                    m_tchMulti2 = Input.GetTouch(a);
                    nPinchFinger = 2;
                    break;
                }
            }

            if(nPinchFinger == 2)
            {
                m_eTouchState   = ETouchState.MULTI;
            }

            // If fewer than two fingers were picked, the state is not MULTI and the method returns
            // below without zooming.
            m_fMultiDist = Vector2.Distance(m_tchMulti1.position, m_tchMulti2.position);    // 손가락사이거리
        }

        if(m_eTouchState != ETouchState.MULTI)
        {
            return;
        }

        nPinchFinger = 0;
        // Touch indices can change between frames, so the pair is found again by fingerId.
        for(int a = 0; a < Input.touchCount; a++)
        {
            if(Input.GetTouch(a).fingerId == m_tchMulti1.fingerId)
            {
                nPinchFinger++;
                newTouch1 = Input.GetTouch(a);
            }
            if(Input.GetTouch(a).fingerId == m_tchMulti2.fingerId)
            {
                nPinchFinger++;
                newTouch2 = Input.GetTouch(a);
            }
        }

        if(nPinchFinger ==2)
        {
            float   fOldTouchDistance = m_fMultiDist;
            float   fCurTouchDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

            // The value passed is the drop in finger distance scaled by 0.01: spreading from 300
            // to 320 pixels passes -0.2, pinching from 320 to 300 passes 0.2.
            Camera.main.GetComponent<Camera_Move>().Set_Zoom((fOldTouchDistance - fCurTouchDistance) * 0.01f);

            m_tchMulti1 = newTouch1;
            m_tchMulti2 = newTouch2;
            m_fMultiDist = fCurTouchDistance;
        }
        else
        {
            // The recursive call either finds no new pair and returns at the state check, or picks
            // a pair from the current touches and zooms by zero, so it recurses at most once.
            m_eTouchState   = ETouchState.NONE;
            TouchMulti();
            return;
        }
    }
}
