using UnityEngine;

/// <summary>
/// Blends vertex positions between the first two meshes, driven by MeshMorpher.EyeFloat.
/// </summary>
[RequireComponent (typeof (MeshFilter))]
public class EyeMorpher : MonoBehaviour
{
    public Mesh[] m_Meshes;
    private Mesh m_Mesh;
    public float m_OneLoopLength = 0.1f;
    private bool m_AnimateAutomatically = true;

    void Start()
    {

    }

    // Animate between different mesh targets
    public void SetComplexMorph(float t)
    {


        // Put the 2 meshes into 2 different arrays (this is the setup required by Unity
        // So that we can work out the interpolation between vertices)
        Vector3[] vertices0 = m_Meshes[0].vertices;
        // Only the first two meshes are used; any extra meshes are only checked for vertex count.
        Vector3[] vertices1 = m_Meshes[1].vertices;

        // Relies on both meshes having m_Mesh's vertex count; Awake checks this before animation
        // starts.
        Vector3[] newVertices = new Vector3[m_Mesh.vertexCount];

        // Iterate though all the vertices and lerp between them by t
        for (int i = 0; i < newVertices.Length; i ++)
        newVertices[i] = Vector3.Lerp(vertices0[i], vertices1[i], t);

        m_Mesh.vertices = newVertices;
        // Bounds must be recomputed after moving vertices or culling uses the old extents.
        m_Mesh.RecalculateBounds();
    }

    public void SetMorph()
    {
        SetComplexMorph(MeshMorpher.EyeFloat);
    }

    void Awake()
    {
        // The component is enabled before validation, and the flag changes after that are not
        // applied to enabled; Update then checks the flag instead.
        enabled = m_AnimateAutomatically;

        // Check everything is OK to run
        MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));

        for (int i=0; i < m_Meshes.Length; i++) 
        {
            if (m_Meshes[i] == null) 
            {
                Debug.Log("MeshMorpher mesh  " + i + " has not been setup correctly");
                m_AnimateAutomatically = false;
                return;
            }
        }

        if (m_Meshes.Length < 2)
        {
            Debug.Log("The mesh morpher needs at least 2 source meshes");
            m_AnimateAutomatically = false;
            return;
        }

        // Set a temporary mesh - this is NECESSARY!
        mf.sharedMesh = m_Meshes[0];

        m_Mesh = mf.mesh;

        // Our target meshes must all have the same number of verts as the first mesh
        int vertexCount = m_Mesh.vertexCount;

        for (int i = 0; i < m_Meshes.Length; i++) {
            if (m_Meshes[i].vertexCount != vertexCount) {
                Debug.Log("Mesh " + i +  " doesn't have the same number of vertices as the first mesh");
                m_AnimateAutomatically = false;
                return;
            }
        }

    }

    void Update()
    {
        if (m_AnimateAutomatically)
            SetMorph();
    }
}
