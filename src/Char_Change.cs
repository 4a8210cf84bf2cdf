/*
 * Swaps which of two character models is shown, and moves up to three head objects from the
 * outgoing character's head bone to the incoming one's. CharaChange starts a swap, and LateUpdate
 * then advances one step per frame: flip char_no, clear camera layer bits, wait a frame, reparent
 * the heads and toggle the models, then set layer bits again. Start must run first, since it finds
 * the head objects and both head bones by scene path and hides char2. Every frame LateUpdate also
 * points the active model's HeadLookController at this object and disables the other one.
 */
using UnityEngine;

public class Char_Change : MonoBehaviour {

int changeStep;

public byte YunaOrQuu;

/// <summary>
/// Head bones of char1 (index 0) and char2 (index 1), chosen in Start from YunaOrQuu and the loaded
/// scene name.
/// </summary>
Transform[] headTrans = new Transform[2];
int char_no;
GameObject	headOBJ_1,
			headOBJ_2,
			headOBJ_3;

public Transform MainHeadTrans;

public GameObject char1,char2;


	void Start () {
		char_no = 0;
		char1.GetComponent<HeadLookController>().setEnable(true);
		char2.GetComponent<HeadLookController>().setEnable(false);

		headOBJ_1 = GameObject.Find("/model/HeadOBJ/J_wa_coa");
		headOBJ_2 = GameObject.Find("/model/HeadOBJ/N_head");
		headOBJ_3 = GameObject.Find("/model/HeadOBJ/P_kao");

		// Each of these bone paths must exist in the scene, since a null result from Find makes
		// GetComponent throw.
		if (YunaOrQuu == 0) {
			if ("yuna".Equals(Application.loadedLevelName)) {
				headTrans[0] = GameObject.Find ("/model/aa_5/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
				headTrans[1] = GameObject.Find ("/model/aa_6/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
			}
			else {
				headTrans[0] = GameObject.Find ("/model/yuna/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
				headTrans[1] = GameObject.Find ("/model/school/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
			}
		}
		else {
			if ("quu".Equals(Application.loadedLevelName)) {
				headTrans[0] = GameObject.Find ("/model/aa_11/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
				headTrans[1] = GameObject.Find ("/model/aa_12/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
			}
			else {
				headTrans[0] = GameObject.Find ("/model/coo/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
				headTrans[1] = GameObject.Find ("/model/school_quu/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head").GetComponent<Transform>();
			}
		}

		// Head objects absent from the scene are skipped here and in every later step, so any
		// subset of the three may be present.
		if(headOBJ_1){
			headOBJ_1.transform.parent = headTrans[0];
		}
		if(headOBJ_2){
			headOBJ_2.transform.parent = headTrans[0];
		}
		if(headOBJ_3){
			headOBJ_3.transform.parent = headTrans[0];
		}

		char2.SetActiveRecursively(false);
	}


	void LateUpdate () {
		// A swap runs through states 1, 2, 30, 3 and 4 and then back to 0 (idle), one state per
		// frame, so the layer changes and the model change land in separate frames.
		switch (changeStep) {
		case 1:
			// char_no alternates between 0 and 1. A second CharaChange during a swap restarts at
			// step 1 and flips it again.
			char_no++;
			if (char_no > 1) {
				char_no = 0;
			}
			changeStep = 2;
			break;
		case 2:
			switch (char_no) {
			case 0:
				if(YunaOrQuu == 0){
					Camera.mainCamera.camera.cullingMask &= ~(1<<15);
					Camera.mainCamera.camera.cullingMask &= ~(1<<24);
				}
				else {
					Camera.mainCamera.camera.cullingMask &= ~(1<<20);
					Camera.mainCamera.camera.cullingMask &= ~(1<<25);
				}
				break;
			case 1:
				if(YunaOrQuu == 0){
					// Bits are cleared here and set again two frames later. Switching from 0 to 1
					// clears bits 14 and 24 here, and step 4 sets bits 15 and 24, so 14 stays
					// hidden and 15 becomes visible.
					Camera.mainCamera.camera.cullingMask &= ~(1<<14);
					Camera.mainCamera.camera.cullingMask &= ~(1<<24);
				}
				else {
					Camera.mainCamera.camera.cullingMask &= ~(1<<19);
					Camera.mainCamera.camera.cullingMask &= ~(1<<25);
				}
				break;
			}
			changeStep = 30;
			break;
		case 30:
			changeStep = 3;
			break;
		case 3:
			switch (char_no) {
			case 0:
				// The heads leave the outgoing model's bone first, so deactivating that model's
				// whole hierarchy on the next lines does not also deactivate them.
				if(headOBJ_1) headOBJ_1.transform.parent = MainHeadTrans;
				if(headOBJ_2) headOBJ_2.transform.parent = MainHeadTrans;
				if(headOBJ_3) headOBJ_3.transform.parent = MainHeadTrans;
				char2.SetActiveRecursively(false);
				char1.SetActiveRecursively(true);

				setHeadParent(headTrans[0]);

				break;
			case 1:
				if(headOBJ_1) headOBJ_1.transform.parent = MainHeadTrans;
				if(headOBJ_2) headOBJ_2.transform.parent = MainHeadTrans;
				if(headOBJ_3) headOBJ_3.transform.parent = MainHeadTrans;
				char1.SetActiveRecursively(false);
				char2.SetActiveRecursively(true);

				setHeadParent(headTrans[1]);
				break;
			}
			changeStep = 4;
			break;
		case 4:
			switch (char_no) {
			case 0:
				if(YunaOrQuu == 0){
					Camera.mainCamera.camera.cullingMask |= (1<<14);
					Camera.mainCamera.camera.cullingMask |= (1<<24);
				}
				else {
					Camera.mainCamera.camera.cullingMask |= (1<<19);
					Camera.mainCamera.camera.cullingMask |= (1<<25);
				}
				break;
			case 1:
				if(YunaOrQuu == 0){
					Camera.mainCamera.camera.cullingMask |= (1<<15);
					Camera.mainCamera.camera.cullingMask |= (1<<24);
				}
				else {
					Camera.mainCamera.camera.cullingMask |= (1<<20);
					Camera.mainCamera.camera.cullingMask |= (1<<25);
				}
				break;
			}
			changeStep = 0;
			break;

		}
		// Runs every frame, not only during a swap. It keeps the target on this object's position
		// and leaves only the char_no model's controller enabled.
		if (HeadLookController.IsEnabled) {
			switch (char_no) {
			case 0:
				char1.GetComponent<HeadLookController>().setHeadLookTarget(transform.position);
				char1.GetComponent<HeadLookController>().setEnable(true);
				char2.GetComponent<HeadLookController>().setEnable(false);
				break;
			case 1:
				char2.GetComponent<HeadLookController>().setHeadLookTarget(transform.position);
				char1.GetComponent<HeadLookController>().setEnable(false);
				char2.GetComponent<HeadLookController>().setEnable(true);
				break;
			}
		}
	}
	
	void CharaChange () {
		ZoomPan.cameraResetFlag = true;
		ZoomPan2.cameraResetFlag = true;
		changeStep = 1;
	}

	/// <summary>
	/// Does nothing if headParent is null. Otherwise each present head object gets a fixed local
	/// offset and identity local rotation, so it sits the same way on either model's bone.
	/// </summary>
	void setHeadParent(Transform headParent){

		if (headParent) {
			if (headOBJ_1) {
				headOBJ_1.transform.parent = headParent;
				headOBJ_1.transform.localPosition = new Vector3 (0.0F, -0.4037703F, -0.2161595F);
				headOBJ_1.transform.localRotation = Quaternion.identity;
			}
			if (headOBJ_2) {
				headOBJ_2.transform.parent = headParent;
				headOBJ_2.transform.localPosition = new Vector3 (0.0F, -17.87684F, -0.2463032F);
				headOBJ_2.transform.localRotation = Quaternion.identity;
			}
			if (headOBJ_3) {
				headOBJ_3.transform.parent = headParent;
				headOBJ_3.transform.localPosition = new Vector3 (0.0F, -17.87684F, -0.2463032F);
				headOBJ_3.transform.localRotation = Quaternion.identity;
			}
		}
	}
}
