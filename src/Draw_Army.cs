/*
 * Builds one mesh holding nCnt textured quads laid out four to a row, then resets the stored
 * animation state to Idle.
 */
using UnityEngine;

public class Draw_Army : Mgr
{
    [SerializeField]
    private Material[] m_amatArmy;

    [SerializeField]
    private EWorldObj_Corps_ArmyAni m_eState;
    /// <summary>
    /// nCnt sizes the arrays, so it must not be negative; 0 gives an empty mesh. Each call creates
    /// a new mesh and replaces the one on the MeshFilter, which this object must have.
    /// </summary>
    public void Set_Cnt(int nCnt)
    {
        Mesh mesh = new Mesh();

        Vector3[] av3Pos = new Vector3[nCnt * 4];
        int[] anIdx = new int[nCnt * 6];
        Vector2[] av2UV = new Vector2[nCnt * 4];

        int nPosIdx = 0;
        int nIdxNum = 0;
        
        float fSize = 25.599998f;
        float fHalfSize = fSize * 0.5f;
        // Rounds up to whole rows. For nCnt = 6 there is one full row of four plus a second row of
        // two, and the inner break stops after the sixth quad.
        int nLine = nCnt / 4;
        if (nCnt % 4 > 0)
        {
            nLine += 1;
        }

        int nIdx = 0;
        float v3x = 8.09f - fHalfSize;
        float v3y = 0;
        float v3z = -0.09f;
        for (int i = 0; i < nLine; ++i)
        {
            // Reset at the start of each row to -8.09 + 12.8 = 4.71, so the first quad's corner
            // sits at x = -4.71. Each later quad in the row steps 6 further along -x, and each row
            // steps 6 further along -z.
            v3x = -8.09f + fHalfSize;
            for (int j = 0; j < 4; ++j)
            {
                if(nIdx >= nCnt)
                {
                    break;
                }

                av3Pos[nPosIdx] = new Vector3(-v3x, v3y, v3z);
                av2UV[nPosIdx] = new Vector2(0, 0);
                ++nPosIdx;

                av3Pos[nPosIdx] = new Vector3(-v3x + fHalfSize, v3y, v3z - fHalfSize);
                av2UV[nPosIdx] = new Vector2(1, 0);
                ++nPosIdx;

                av3Pos[nPosIdx] = new Vector3(-v3x + fHalfSize, v3y + fSize, v3z + fHalfSize);
                av2UV[nPosIdx] = new Vector2(0, 1);
                ++nPosIdx;

                av3Pos[nPosIdx] = new Vector3(-v3x + fSize, v3y + fSize, v3z);
                av2UV[nPosIdx] = new Vector2(1, 1);
                ++nPosIdx;

                // Each quad gets two triangles, (0,2,1) and (2,3,1), offset by four vertices per
                // quad.
                int nNum = nIdx * 4;
                anIdx[nIdxNum] = nNum;
                ++nIdxNum;
                anIdx[nIdxNum] = 2 + nNum;
                ++nIdxNum;
                anIdx[nIdxNum] = 1 + nNum;
                ++nIdxNum;
                anIdx[nIdxNum] = 2 + nNum;
                ++nIdxNum;
                anIdx[nIdxNum] = 3 + nNum;
                ++nIdxNum;
                anIdx[nIdxNum] = 1 + nNum;
                ++nIdxNum;

                v3x += 6;
                ++nIdx;
            }
            v3z -= 6;
            
            if (nIdx >= nCnt)
            {
                break;
            }
        }

        mesh.name = "Army";
        mesh.vertices = av3Pos;
        mesh.triangles = anIdx;
        mesh.uv = av2UV;

        MeshFilter meshFilter = GetComponent<MeshFilter>();
        meshFilter.mesh = mesh;

        State_Change(EWorldObj_Corps_ArmyAni.Idle);
    }

    public void State_Change(EWorldObj_Corps_ArmyAni eAni)
    {
        m_eState = eAni;
        
    }

    public void Reset()
    {
    }
}
