/*
 * Builds a flat strip of square quads, one per whole arrow length between two points, and aims it
 * from the start point toward the end. Update then slides the object forward at twice frame time
 * and snaps back by one arrow length, so the repeating pattern appears to scroll forever.
 */
using UnityEngine;

public class WorldMap_MoveLine : Mgr
{
    private Mesh m_pMesh = null;
    private Vector3 m_v3StartPosition;

    private float m_fMove;
    private float m_fArrowSize = 5.0f;


    public void Create(Vector3 v3Start, Vector3 v3End, Color color )
    {
        m_pMesh = new Mesh();
        float fDistance = Vector3.Distance(v3Start, v3End );
        // Truncates, so a distance of 23 with size 5 gives 4 quads covering 20 units. A distance
        // under 5 gives an empty mesh.
        int nSize = (int)(fDistance / m_fArrowSize);

        Vector3[] vertices = new Vector3[nSize * 4];
        int[] triangles = new int[nSize * 6];
        Vector2[] uv = new Vector2[nSize * 4];




        int nVertexIndex = 0;
        int nTriIndex = 0;
        float fDepth = 0;
        // Half size centres each quad on fDepth, so the first quad spans z from -2.5 to 2.5.
        float fSize = m_fArrowSize * 0.5f;

        for( int i =0; i<nSize; i++ )
        {
            vertices[nVertexIndex] = new Vector3( -fSize, 0,  fDepth - fSize);
            uv[nVertexIndex] = new Vector2( 0, 0 );
            nVertexIndex++;

            vertices[nVertexIndex] = new Vector3( fSize, 0,  fDepth - fSize);
            uv[nVertexIndex] = new Vector2( 1, 0 );
            nVertexIndex++;


            vertices[nVertexIndex] = new Vector3( -fSize, 0,  fDepth + fSize);
            uv[nVertexIndex] = new Vector2( 0, 1 );
            nVertexIndex++;


            vertices[nVertexIndex] = new Vector3( fSize, 0,  fDepth + fSize);
            uv[nVertexIndex] = new Vector2( 1, 1 );
            nVertexIndex++;


            fDepth += m_fArrowSize;

            int offset = i * 4;

            // Each quad's vertices start at i*4. Triangles (0,2,1) and (2,3,1) wind clockwise seen
            // from above, so the quad faces +Y.
            triangles[nTriIndex] = 0 + offset;
            nTriIndex++;
            triangles[nTriIndex] = 2 + offset;
            nTriIndex++;
            triangles[nTriIndex] = 1 + offset;
            nTriIndex++;
            
            triangles[nTriIndex] = 2 + offset;
            nTriIndex++;
            triangles[nTriIndex] = 3 + offset;
            nTriIndex++;
            triangles[nTriIndex] = 1 + offset;
            nTriIndex++;

        }

        m_pMesh.name = "WorldMap_Arrow";
        m_pMesh.vertices = vertices;
        m_pMesh.triangles = triangles;
        m_pMesh.uv = uv;

        MeshFilter pFliter = GetComponent<MeshFilter>();
        pFliter.mesh = m_pMesh;


        MeshRenderer pRenderer = GetComponent<MeshRenderer>();

        
        // Reading materials gives this renderer its own material instances, so the tint changes
        // only this line.
        pRenderer.materials[0].SetColor("_TintColor", color );

        transform.position = m_v3StartPosition = v3Start;
        // LookAt turns local +Z, the axis the strip was built along, toward v3End.
        transform.LookAt(v3End);
    }

    public void Change_Color( Color color )
    {
        MeshRenderer pRenderer = GetComponent<MeshRenderer>();
        pRenderer.materials[0].SetColor("_TintColor", color );
    }

    // Update is called once per frame
    void Update()
    {
        // 속도를 조금 빠르게
        float fD = Time.deltaTime * 2.0f;

        m_fMove += fD;

        if( m_fMove > m_fArrowSize )
        {
            // The quads repeat every arrow length, so wrapping, for example 5.03 to 0.03, is
            // invisible.
            m_fMove -= m_fArrowSize;
            transform.position = m_v3StartPosition + ( m_fMove * transform.forward );
        }
        else
        {
            // Below one arrow length, it just steps forward by this frame's distance.
            transform.position += fD * transform.forward;            
        }
    }
}
