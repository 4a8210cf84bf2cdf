using UnityEngine;
using System;	// System.Array

/// <summary>
/// Serializable lets Unity save and edit these settings in an inspector; the internal helper fields
/// are not serialized.
/// </summary>
[Serializable]
public class BendingSegment {
	
	public Transform			firstTransform;					// Source transform
	public Transform			lastTransform;					// Destination hierarchy transform
	public float	bendingMultiplier					= 0.6f;			// Response curve multiplier
	public float	maxAngleDifference					= 30f;			// Max angle before response reaches peak power
	public float		maxBendingAngle					= 80f;			// Maximum angle possible from original direction
	public float	responsiveness						= 5f;			// Response time
	
	/// <summary>
	/// Has no initializer, so it starts at zero unless set in the inspector.
	/// </summary>
	public float		thresholdAngleDifference
																					;	// angleHdiff threshold at which the bone will start bending
	
	// Helper variables
	
	internal float			angleH									;	// Angular change in horizontal axis
	internal float			angleV									;	// Angular change in vertical axis
	internal Vector3		dirUp									;	// Current calculated weight direction
	internal Vector3		referenceLookDir						;	// Original first direction facing
	internal Vector3		referenceUpDir							;	// Original up direction
	internal int			chainLength								;	// Number of bones in hierarchy
	internal Quaternion[]	origRotations							= null;	// Original rotations of all transforms in hierarchy

}
