/*
 * Replaces this object's mesh geometry with the stored mesh at the static index, once per raised
 * static flag, then lowers the flag.
 */
using UnityEngine;

public class FaceChage : MonoBehaviour
{
	public static int FaceChangeNo = 0;
	public static bool FaceChangeFlag;
	public Mesh[]m_Meshes;

	void Start ()
	{
		FaceChangeNo = 0;
		FaceChangeFlag = false;
	}
	
	void Update ()
	{
		if (FaceChangeFlag==true) {
			Mesh tMesh = GetComponent<MeshFilter> ().mesh;
			// Clearing first keeps old triangles from indexing vertices missing in the new mesh.
			tMesh.Clear ();
			tMesh.vertices = m_Meshes [FaceChangeNo].vertices;
			tMesh.uv = m_Meshes [FaceChangeNo].uv;
			tMesh.triangles = m_Meshes [FaceChangeNo].triangles;
			FaceChangeFlag = false;
		}
	}
}
