// Stand-in for UnityEngine.Matrix4x4 (Unity engine): a 4x4 transform matrix (mRowColumn fields).
// The game only passes it from Transform.localToWorldMatrix to GL.MultMatrix; TRS, Multiply and
// MultiplyPoint are here for the Transform stand-in.

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		internal static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		// Translation * Rotation * Scale, like Unity's Matrix4x4.TRS.
		internal static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - 2f * (yy + zz)) * s.x;
			m.m01 = 2f * (xy - wz) * s.y;
			m.m02 = 2f * (xz + wy) * s.z;
			m.m03 = pos.x;
			m.m10 = 2f * (xy + wz) * s.x;
			m.m11 = (1f - 2f * (xx + zz)) * s.y;
			m.m12 = 2f * (yz - wx) * s.z;
			m.m13 = pos.y;
			m.m20 = 2f * (xz - wy) * s.x;
			m.m21 = 2f * (yz + wx) * s.y;
			m.m22 = (1f - 2f * (xx + yy)) * s.z;
			m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		internal static Matrix4x4 Multiply(Matrix4x4 a, Matrix4x4 b)
		{
			float[] fa = a.ToArray();
			float[] fb = b.ToArray();
			float[] r = new float[16];
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					float sum = 0f;
					for (int k = 0; k < 4; k++)
					{
						sum += fa[i * 4 + k] * fb[k * 4 + j];
					}
					r[i * 4 + j] = sum;
				}
			}
			return FromArray(r);
		}

		/// <summary>
		/// When w is 0 this stub returns the point undivided, whereas Unity divides by w anyway.
		/// </summary>
		internal Vector3 MultiplyPoint(Vector3 p)
		{
			float x = m00 * p.x + m01 * p.y + m02 * p.z + m03;
			float y = m10 * p.x + m11 * p.y + m12 * p.z + m13;
			float z = m20 * p.x + m21 * p.y + m22 * p.z + m23;
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			if (w != 0f && w != 1f)
			{
				return new Vector3(x / w, y / w, z / w);
			}
			return new Vector3(x, y, z);
		}

		private float[] ToArray()
		{
			return new float[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}

		private static Matrix4x4 FromArray(float[] r)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r[0]; m.m01 = r[1]; m.m02 = r[2]; m.m03 = r[3];
			m.m10 = r[4]; m.m11 = r[5]; m.m12 = r[6]; m.m13 = r[7];
			m.m20 = r[8]; m.m21 = r[9]; m.m22 = r[10]; m.m23 = r[11];
			m.m30 = r[12]; m.m31 = r[13]; m.m32 = r[14]; m.m33 = r[15];
			return m;
		}
	}
}
