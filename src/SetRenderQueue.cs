/*
 * In Awake, writes each configured queue value to the renderer material at the same index.
 */
using UnityEngine;

/// <summary>
/// Set Renderer's RenderQueue at Start()
/// </summary>
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField]
	protected int[] m_queues = new int[] { 3000 };

	protected void Awake()
	{
		var materials = renderer.materials;
		// Stops at the shorter array; three materials with one queue value change only the first.
		for (int i = 0; i < materials.Length && i<m_queues.Length; ++i)
		{
			materials[i].renderQueue = m_queues[i];
		}
	}
}
