// Stand-in for UnityEngine.Transform (Unity engine): local position/rotation/scale and the parent/child
// hierarchy. World values are composed through the parents. Enumerating a Transform yields its children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_pParent;
		internal readonly List<Transform> m_listChildren = new List<Transform>();
		internal Vector3 m_vLocalPos = new Vector3(0f, 0f, 0f);
		internal Quaternion m_qLocalRot = new Quaternion(0f, 0f, 0f, 1f);
		internal Vector3 m_vLocalScale = new Vector3(1f, 1f, 1f);

		// RectTransform keeps x/y as anchoredPosition.
		internal virtual Vector3 LocalPos
		{
			get { return m_vLocalPos; }
			set { m_vLocalPos = value; }
		}

		public Vector3 localPosition
		{
			get { return LocalPos; }
			set { LocalPos = value; }
		}

		public Quaternion localRotation
		{
			get { return m_qLocalRot; }
			set { m_qLocalRot = value; }
		}

		public Vector3 localScale
		{
			get { return m_vLocalScale; }
			set { m_vLocalScale = value; }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_pParent, null) ? LocalPos : m_pParent.ToWorld(LocalPos); }
			set { LocalPos = ReferenceEquals(m_pParent, null) ? value : m_pParent.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_pParent, null) ? m_qLocalRot : m_pParent.rotation * m_qLocalRot; }
			set { m_qLocalRot = ReferenceEquals(m_pParent, null) ? value : Inverse(m_pParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Read-only in this stub, whereas Unity's localEulerAngles also has a setter, so code that
		/// assigns it will not compile here.
		/// </summary>
		public Vector3 localEulerAngles
		{
			get { return m_qLocalRot.eulerAngles; }
		}

		public Vector3 lossyScale
		{
			get
			{
				// Local scales are multiplied axis by axis and parent rotations are ignored,
				// unlike Unity, which derives lossyScale from the world rotation and scale;
				// results differ when a rotated parent has a non-uniform scale.
				Vector3 vScale = m_vLocalScale;
				for (Transform pTr = m_pParent; !ReferenceEquals(pTr, null); pTr = pTr.m_pParent)
				{
					vScale = Mul(vScale, pTr.m_vLocalScale);
				}
				return vScale;
			}
		}

		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Vector3 vT = ToWorld(Vector3.zero);
				Vector3 vX = ToWorld(new Vector3(1f, 0f, 0f)) - vT;
				Vector3 vY = ToWorld(new Vector3(0f, 1f, 0f)) - vT;
				Vector3 vZ = ToWorld(new Vector3(0f, 0f, 1f)) - vT;
				Matrix4x4 m = new Matrix4x4();
				m.m00 = vX.x; m.m01 = vY.x; m.m02 = vZ.x; m.m03 = vT.x;
				m.m10 = vX.y; m.m11 = vY.y; m.m12 = vZ.y; m.m13 = vT.y;
				m.m20 = vX.z; m.m21 = vY.z; m.m22 = vZ.z; m.m23 = vT.z;
				m.m33 = 1f;
				return m;
			}
		}

		public Transform parent
		{
			get { return m_pParent; }
			set { SetParentInternal(value, true); }
		}

		public int childCount { get { return m_listChildren.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_listChildren.Count)
			{
				// Unity throws UnityException with this message, but this stub throws
				// ArgumentOutOfRangeException, so a catch block written for one type misses the
				// other.
				throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
			}
			return m_listChildren[index];
		}

		public void SetParent(Transform p)
		{
			SetParentInternal(p, true);
		}

		public void DetachChildren()
		{
			for (int i = m_listChildren.Count - 1; i > -1; --i)
			{
				m_listChildren[i].SetParentInternal(null, true);
			}
		}

		public Transform Find(string n)
		{
			if (n == null)
			{
				return null;
			}
			Transform pCur = this;
			foreach (string strPart in n.Split('/'))
			{
				if (strPart.Length == 0)
				{
					continue;
				}
				Transform pNext = null;
				foreach (Transform pChild in pCur.m_listChildren)
				{
					if (pChild.m_pGameObject.name == strPart)
					{
						pNext = pChild;
						break;
					}
				}
				if (ReferenceEquals(pNext, null))
				{
					return null;
				}
				pCur = pNext;
			}
			return pCur;
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 vDir = worldPosition - position;
			if (vDir.x * vDir.x + vDir.y * vDir.y + vDir.z * vDir.z > 1e-10f)
			{
				rotation = Quaternion.LookRotation(vDir);
			}
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = AngleAxis(angle, axis);
			if (relativeTo == Space.World)
			{
				rotation = q * rotation;
			}
			else
			{
				m_qLocalRot = m_qLocalRot * q;
			}
		}

		public IEnumerator GetEnumerator()
		{
			// Live enumeration by index, like Unity's.
			for (int i = 0; i < m_listChildren.Count; i++)
			{
				yield return m_listChildren[i];
			}
		}

		internal void SetParentInternal(Transform pParent, bool bKeepWorld)
		{
			if (ReferenceEquals(pParent, m_pParent) && !ReferenceEquals(pParent, null))
			{
				return;
			}
			for (Transform pTr = pParent; !ReferenceEquals(pTr, null); pTr = pTr.m_pParent)
			{
				if (ReferenceEquals(pTr, this))
				{
					Debug.LogError("SetParent: a transform cannot be its own ancestor");
					return;
				}
			}
			GameObject pObj = m_pGameObject;
			bool bWasActive = pObj.activeInHierarchy;
			Vector3 vPos = position;
			Quaternion qRot = rotation;
			Vector3 vScale = lossyScale;
			if (!ReferenceEquals(m_pParent, null))
			{
				RemoveRef(m_pParent.m_listChildren, this);
			}
			m_pParent = pParent;
			if (!ReferenceEquals(pParent, null))
			{
				pParent.m_listChildren.Add(this);
			}
			if (bKeepWorld)
			{
				position = vPos;
				rotation = qRot;
				Vector3 vParentScale = ReferenceEquals(pParent, null) ? Vector3.one : pParent.lossyScale;
				m_vLocalScale = new Vector3(Div(vScale.x, vParentScale.x), Div(vScale.y, vParentScale.y), Div(vScale.z, vParentScale.z));
			}
			if (pObj.m_bDestroyed)
			{
				return;
			}
			if (!pObj.m_bInScene)
			{
				if (!ReferenceEquals(pParent, null) && pParent.m_pGameObject.m_bInScene)
				{
					EngineLoop.Materialize(pObj);
				}
				return;
			}
			bool bNowActive = pObj.activeInHierarchy;
			if (bNowActive && !bWasActive)
			{
				EngineLoop.Awaken(pObj);
			}
			else if (!bNowActive && bWasActive)
			{
				EngineLoop.Deactivate(pObj);
			}
		}

		internal void CopyLocalFrom(Transform pSrc)
		{
			m_vLocalPos = pSrc.m_vLocalPos;
			m_qLocalRot = pSrc.m_qLocalRot;
			m_vLocalScale = pSrc.m_vLocalScale;
			RectTransform pRectSrc = pSrc as RectTransform;
			RectTransform pRectDst = this as RectTransform;
			if (pRectSrc != null && pRectDst != null)
			{
				pRectDst.CopyRectFrom(pRectSrc);
			}
		}

		// Point in this transform's space -> world space.
		internal Vector3 ToWorld(Vector3 v)
		{
			Vector3 vParentSpace = LocalPos + m_qLocalRot * Mul(m_vLocalScale, v);
			return ReferenceEquals(m_pParent, null) ? vParentSpace : m_pParent.ToWorld(vParentSpace);
		}

		// World point -> this transform's space.
		internal Vector3 ToLocal(Vector3 v)
		{
			Vector3 vParentSpace = ReferenceEquals(m_pParent, null) ? v : m_pParent.ToLocal(v);
			Vector3 vRot = Inverse(m_qLocalRot) * (vParentSpace - LocalPos);
			return new Vector3(Div(vRot.x, m_vLocalScale.x), Div(vRot.y, m_vLocalScale.y), Div(vRot.z, m_vLocalScale.z));
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			float fNorm = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (fNorm < 1e-12f)
			{
				return new Quaternion(0f, 0f, 0f, 1f);
			}
			return new Quaternion(-q.x / fNorm, -q.y / fNorm, -q.z / fNorm, q.w / fNorm);
		}

		internal static Quaternion AngleAxis(float fAngle, Vector3 vAxis)
		{
			Vector3 vN = vAxis.normalized;
			float fHalf = fAngle * Mathf.Deg2Rad * 0.5f;
			float fSin = (float)Math.Sin(fHalf);
			return new Quaternion(vN.x * fSin, vN.y * fSin, vN.z * fSin, (float)Math.Cos(fHalf));
		}

		static Vector3 Mul(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static float Div(float a, float b)
		{
			return Math.Abs(b) < 1e-12f ? 0f : a / b;
		}
	}
}
