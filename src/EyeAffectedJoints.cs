/*
 * Pairs a joint transform with a float effect weight, editable in the inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class EyeAffectedJoints {
	public Transform	joint;
	public float		effect;
}
