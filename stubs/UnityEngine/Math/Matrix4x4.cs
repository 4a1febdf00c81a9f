// Stand-in for UnityEngine.Matrix4x4: a column-major 4x4 matrix (mRowColumn fields).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public float this[int row, int column]
        {
            get
            {
                switch (row + column * 4)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (row + column * 4)
                {
                    case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                    case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                    case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                    case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        // Translation, then rotation, then scale, as a Transform composes them.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 right = q * new Vector3(s.x, 0f, 0f);
            Vector3 up = q * new Vector3(0f, s.y, 0f);
            Vector3 forward = q * new Vector3(0f, 0f, s.z);
            Matrix4x4 m = new Matrix4x4();
            m.m00 = right.x; m.m10 = right.y; m.m20 = right.z;
            m.m01 = up.x; m.m11 = up.y; m.m21 = up.z;
            m.m02 = forward.x; m.m12 = forward.y; m.m22 = forward.z;
            m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        // OpenGL-style orthographic projection.
        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = 2f / (right - left);
            m.m11 = 2f / (top - bottom);
            m.m22 = -2f / (zFar - zNear);
            m.m03 = -(right + left) / (right - left);
            m.m13 = -(top + bottom) / (top - bottom);
            m.m23 = -(zFar + zNear) / (zFar - zNear);
            m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++) sum += a[i, k] * b[k, j];
                    r[i, j] = sum;
                }
            return r;
        }
    }
}
