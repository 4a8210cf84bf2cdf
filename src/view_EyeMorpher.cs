/*
 * Blends the object's mesh between two source meshes each frame, using the shared weight
 * MeshMorpher.EyeFloat. Awake checks that at least two non-null meshes with equal vertex counts
 * are set and puts the first one into the filter. If a check fails, Update does nothing, though
 * the component stays enabled.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class view_EyeMorpher:MonoBehaviour
{
	public Mesh[] m_Meshes;
	private Mesh m_Mesh;
	public float m_OneLoopLength = 0.1f;
	private bool m_AnimateAutomatically = true;

	public void SetComplexMorph (float t)
	{
		Vector3[] v0 = m_Meshes[0].vertices;
		Vector3[] v1 = m_Meshes[1].vertices;
		
		Vector3[] vn = new Vector3[m_Mesh.vertexCount];

		// Each vertex is the linear blend of the first two meshes, with t clamped to 0..1; for
		// example, t 0.25 between (0,0,0) and (4,0,0) gives (1,0,0). Any further meshes are
		// ignored.
		for (int i = 0; i < vn.Length; i++) {
			vn[i] = Vector3.Lerp(v0[i], v1[i], t);
		}
		
		m_Mesh.vertices = vn;
		m_Mesh.RecalculateBounds();
	}
	
	public void SetMorph (){
		SetComplexMorph(MeshMorpher.EyeFloat);
	}
	
	// Use this for initialization
	private void Start ()
	{
		
	}

	private void Awake ()
	{
		enabled = m_AnimateAutomatically;
		// Generate an error if anything has not been setup correctly
		//オブジェクトの数が足りないとき
		MeshFilter filter = this.GetComponent(typeof(MeshFilter)) as MeshFilter;
		for (int i = 0; i < m_Meshes.Length; i++)
		if (m_Meshes[i] == null){
			Debug.Log("MeshMorpher mesh  " + i + " has not been setup correctly");
			m_AnimateAutomatically = false;
			return;
		}
		if (m_Meshes.Length < 2) {
			Debug.Log("The mesh morpher needs at least 2 source meshes");
			m_AnimateAutomatically = false;
			return;
		}
		
		filter.sharedMesh = m_Meshes[0];
		m_Mesh = filter.mesh;
		
		int vertexCount = m_Mesh.vertexCount;
		for (int i = 0; i < m_Meshes.Length; i++)
		if (m_Meshes[i].vertexCount != vertexCount) {
			Debug.Log("Mesh " + i + " doesn't have the same number of vertices as the first mesh");
			m_AnimateAutomatically = false;
			return;
		}

	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (m_AnimateAutomatically){
			SetMorph();
		}
	}
}
