/*
 * Holds a joint transform with its float effect weight for inspector editing.
 */
using UnityEngine;
using System;

[Serializable]
public class NonAffectedJoints {
	public Transform	joint;
	public float		effect;
}
