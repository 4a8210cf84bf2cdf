/*
 * Turns chains of bones toward a world-space target. Start records for each segment its look and
 * up directions in the space of the first bone's parent, the chain length and the rest rotations.
 * LateUpdate, after animation, measures horizontal and vertical angles to the target, applies a
 * dead zone, the bending multiplier and limits, smooths the result and spreads the rotation evenly
 * over the chain's bones. The static faceLookAt turns the chain away instead, the static IsEnabled
 * switches it off, and setHeadLookTarget moves the target.
 */
using UnityEngine;


[System.Serializable]
public class M_BendingSegment {
    /// <summary>
    /// Share of the angle past the threshold that the chain follows; a negative value reverses the
    /// bend through its sign.
    /// </summary>
    public float bendingMultiplier = 0.6f;
    /// <summary>
    /// Most the chain may trail the target: the larger of the scaled gain and the angle minus this
    /// value is used.
    /// </summary>
    public float maxAngleDifference = 30.0f; 
    /// <summary>
    /// Final clamp on each angle, in degrees.
    /// </summary>
    public float maxBendingAngle = 80.0f; 
    /// <summary>
    /// Lerp rate per second for smoothing the angles.
    /// </summary>
    public float responsiveness = 5.0f;
    public Transform firstTransform;
    public Transform lastTransform;
    /// <summary>
    /// Dead zone in degrees subtracted from each angle before scaling.
    /// </summary>
    public float thresholdAngleDifference = 0.0f;
    internal float angleH = 0.0f;
    internal float angleV = 0.0f;
    internal Vector3 dirUp;
    internal Vector3 referenceLookDir;
    internal Vector3 referenceUpDir;
    /// <summary>
    /// Number of transforms from lastTransform up to and including firstTransform.
    /// </summary>
    internal int chainLength = 1;
    /// <summary>
    /// Rest local rotations, index 0 the topmost bone and chainLength - 1 the lastTransform.
    /// </summary>
    internal Quaternion[] origRotations;
}

public class MuneLookController : MonoBehaviour {
    //向いている方向の反転
	public static bool faceLookAt;

	public Transform rootNode;
    public M_BendingSegment[] segments;
    public bool overrideAnimation = false;
    public Vector3 headLookVector = Vector3.forward;
    public Vector3 headUpVector = Vector3.up;
	public Vector3 target = Vector3.zero;  

	/// <summary>
	/// Overall strength, 1 for the full bend, divided evenly across the chain.
	/// </summary>
	public float effect = 1.0f;

	// Use this for initialization
	void Start () {
        if (rootNode == null) {
            rootNode = transform;
        }
		foreach(M_BendingSegment segment in segments)
		{
			// firstTransform needs a parent; directions are stored in that parent's space so they
			// stay valid as the body moves.
			Quaternion rootReferenceTransform = segment.firstTransform.parent.rotation;
			Quaternion invRootRef = Quaternion.Inverse(rootReferenceTransform);
			
			segment.referenceLookDir = invRootRef * rootNode.rotation * headLookVector.normalized;
			segment.referenceUpDir = invRootRef * rootNode.rotation * headUpVector.normalized;
			
			segment.angleH = segment.angleV = 0.0f;
			segment.dirUp = segment.referenceUpDir;
				
			segment.chainLength = 1;
	
			Transform tr = segment.lastTransform;
	
			// If firstTransform is not an ancestor, the walk stops at the scene root and the chain
			// covers every bone up to it.
			while(tr != segment.firstTransform && tr != tr.root)
			{
				tr = tr.parent;
				segment.chainLength++;
			}		
			
			
			segment.origRotations = new Quaternion[segment.chainLength];
			tr = segment.lastTransform;
			for(int i = segment.chainLength - 1; i >= 0; i--)
			{
				segment.origRotations[i] = tr.localRotation;
				tr = tr.parent;
			}
			
		}
	}


    /// <summary>
    /// Static switch that skips all segments of every instance while false.
    /// </summary>
    public static bool IsEnabled = true;
    //動きの同期
	void LateUpdate () {

        if (!IsEnabled) {
            return;
        }
		
        // Skips frames where time does not advance, such as when timeScale is 0.
        if (Time.deltaTime == 0f) {
            return;
        }
		
		foreach(M_BendingSegment segment in segments)
		{			
			Transform tr = segment.lastTransform;
			// Restoring rest rotations first keeps the deltas applied below from stacking up frame
			// after frame on bones no animation resets.
			if(overrideAnimation)
			{
				for(int i = segment.chainLength - 1; i >= 0; i--)
				{
					tr.localRotation = segment.origRotations[i];
					tr = tr.parent;
				}
			}
			
			Quaternion rootReferenceTransform = segment.firstTransform.parent.rotation;
		    Quaternion invRootRef = Quaternion.Inverse(rootReferenceTransform);

			Vector3 lookDir = (target - segment.lastTransform.position).normalized;


            //方向が反転していたら、反転
            if (faceLookAt) {            
                // Negating all three components makes the chain turn away from the target.
                lookDir.x *= -1.0f;
                lookDir.y *= -1.0f;
                lookDir.z *= -1.0f;
            }


            
			Vector3 localLookDir = invRootRef * lookDir;

			// The horizontal angle is measured around the reference up direction; the vertical one
			// below is between the look direction and its horizontal projection.
			float angleH = MuneLookController.AngleAroundAxis(segment.referenceLookDir, localLookDir, segment.referenceUpDir);

			Vector3 orthV = Vector3.Cross(segment.referenceUpDir, localLookDir);

			Vector3 localHorzLookDir = localLookDir - Vector3.Project(localLookDir, segment.referenceUpDir);

			float angleV = MuneLookController.AngleAroundAxis(localHorzLookDir, localLookDir, orthV);
	
			// Dead zone: with threshold 10, an angle of -25 gives -15 and an angle of 8 gives 0.
			float gainH = Mathf.Max(0.0f, Mathf.Abs(angleH) - segment.thresholdAngleDifference) * Mathf.Sign(angleH);
			float gainV = Mathf.Max(0.0f, Mathf.Abs(angleV) - segment.thresholdAngleDifference) * Mathf.Sign(angleV);

			// With multiplier 0.6, threshold 0 and maxAngleDifference 30, a 60 degree angle bends
			// 36 but a 100 degree angle bends 70, which is then clamped to maxBendingAngle.
			angleH = Mathf.Max(Mathf.Abs(gainH) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleH) - segment.maxAngleDifference) * Mathf.Sign(angleH) * Mathf.Sign(segment.bendingMultiplier); 
			angleV = Mathf.Max(Mathf.Abs(gainV) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleV) - segment.maxAngleDifference) * Mathf.Sign(angleV) * Mathf.Sign(segment.bendingMultiplier); 

			angleH = Mathf.Clamp(angleH, -segment.maxBendingAngle, segment.maxBendingAngle);
			angleV = Mathf.Clamp(angleV, -segment.maxBendingAngle, segment.maxBendingAngle);
	
		    Vector3 referenceRight = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);

			// At 60 fps with responsiveness 5, each frame closes about a twelfth of the gap.
			segment.angleH = Mathf.Lerp(segment.angleH, angleH, Time.deltaTime * segment.responsiveness);
			segment.angleV = Mathf.Lerp(segment.angleV, angleV, Time.deltaTime * segment.responsiveness);

			localLookDir = (Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir) * Quaternion.AngleAxis(segment.angleV, referenceRight)) * segment.referenceLookDir;

			Vector3 newUpDir = segment.referenceUpDir;

			Vector3.OrthoNormalize(ref localLookDir, ref newUpDir);

			// localUpDir holds the look direction and is passed as the forward of LookRotation
			// below.
			Vector3 localUpDir = localLookDir;

			// The up direction is smoothed at a fixed rate of 5, apart from responsiveness.
			segment.dirUp = Vector3.Slerp(segment.dirUp, newUpDir, Time.deltaTime * 5.0f);

			Vector3.OrthoNormalize(ref localUpDir, ref segment.dirUp);
			


			// World-space rotation from the reference orientation to the new one, both built in
			// the parent's frame.
			Quaternion baseRotation = rootReferenceTransform * Quaternion.LookRotation(localUpDir, segment.dirUp) * Quaternion.Inverse(rootReferenceTransform * Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));

			// Each bone turns by a share of this; a parent's turn also carries its children, so
			// three bones with effect 1 leave the last bone turned by all of baseRotation.
			Quaternion totalDelta = Quaternion.Slerp(Quaternion.identity, baseRotation, effect / segment.chainLength);
		

			tr = segment.lastTransform;
			for(int i = 0; i < segment.chainLength; i++)
			{
				tr.rotation = totalDelta * tr.rotation; 
				tr = tr.parent;
			}
	    }
    }
	
	/// <summary>
	/// Signed angle between dirA and dirB after both are projected onto the plane normal to axis;
	/// forward to right around up gives +90.
	/// </summary>
	public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);

		float angle = Vector3.Angle (dirA, dirB);
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}

    //ターゲットを向かせる
    public void setHeadLookTarget(Vector3 t) {
        // World-space position read each LateUpdate.
        target = t;
    }
}
