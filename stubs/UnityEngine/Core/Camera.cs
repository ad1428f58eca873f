// Stand-in for UnityEngine.Camera (Unity engine): projection settings as values and a plain pinhole or
// orthographic projection between world, screen (Screen.width/height) and viewport points.
// Camera.main is the first active camera tagged "MainCamera", else the first active camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_listCameras = new List<Camera>();

		/// <summary>
		/// These are fixed at Unity's defaults of 60 degrees and 0.3, with no fieldOfView or
		/// nearClipPlane property as Unity has.
		/// </summary>
		float m_fFieldOfView = 60f;
		float m_fNearClipPlane = 0.3f;

		public Camera()
		{
			s_listCameras.Add(this);
		}

		public static Camera main
		{
			get
			{
				s_listCameras.RemoveAll(pCam => pCam.m_bDestroyed);
				Camera pFirst = null;
				foreach (Camera pCam in s_listCameras)
				{
					GameObject pObj = pCam.m_pGameObject;
					if (ReferenceEquals(pObj, null) || !pObj.m_bInScene || !pCam.m_bEnabled || !pObj.activeInHierarchy)
					{
						continue;
					}
					if (pObj.tag == "MainCamera")
					{
						return pCam;
					}
					if (pFirst == null)
					{
						pFirst = pCam;
					}
				}
				return pFirst;
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float farClipPlane { get; set; } = 1000f;

		float Aspect
		{
			// The aspect always comes from the full Screen size, while Unity uses the camera's own
			// aspect, which can be set and follows its pixel rect.
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		Vector3 CamPos { get { return ReferenceEquals(transform, null) ? Vector3.zero : transform.position; } }
		Quaternion CamRot { get { return ReferenceEquals(transform, null) ? Quaternion.identity : transform.rotation; } }

		// Half extents of the view at distance fDepth.
		void HalfExtents(float fDepth, out float fHalfW, out float fHalfH)
		{
			fHalfH = orthographic ? orthographicSize : fDepth * (float)Math.Tan(m_fFieldOfView * 0.5f * Mathf.Deg2Rad);
			fHalfW = fHalfH * Aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 vLocal = Transform.Inverse(CamRot) * (position - CamPos);
			float fHalfW, fHalfH;
			HalfExtents(vLocal.z, out fHalfW, out fHalfH);
			if (Math.Abs(fHalfW) < 1e-12f || Math.Abs(fHalfH) < 1e-12f)
			{
				return new Vector3(0.5f, 0.5f, vLocal.z);
			}
			return new Vector3(vLocal.x / fHalfW * 0.5f + 0.5f, vLocal.y / fHalfH * 0.5f + 0.5f, vLocal.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(Screen.width > 0 ? position.x / Screen.width : 0f, Screen.height > 0 ? position.y / Screen.height : 0f, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			return ViewportToWorld(v.x, v.y, position.z);
		}

		Vector3 ViewportToWorld(float fX, float fY, float fDepth)
		{
			float fHalfW, fHalfH;
			HalfExtents(fDepth, out fHalfW, out fHalfH);
			Vector3 vLocal = new Vector3((fX - 0.5f) * 2f * fHalfW, (fY - 0.5f) * 2f * fHalfH, fDepth);
			return CamPos + CamRot * vLocal;
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 v = ScreenToViewportPoint(pos);
			return ViewportPointToRay(new Vector3(v.x, v.y, 0f));
		}

		public Ray ViewportPointToRay(Vector3 pos)
		{
			Vector3 vNear = ViewportToWorld(pos.x, pos.y, m_fNearClipPlane);
			Vector3 vFar = ViewportToWorld(pos.x, pos.y, m_fNearClipPlane + 1f);
			return new Ray(vNear, vFar - vNear);
		}
	}
}
