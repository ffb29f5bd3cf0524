/*
 * Builds and animates a rigged character from a CutsceneModel. The full setModel finds the body,
 * limb and face roots under this object, loads face materials from Resources and picks cells from
 * a face atlas grid, applies body-shape blend weights, spawns attachment prefabs and limb
 * materials, and then switches to idle. After that, callers drive the character through doAnim and
 * endAnim, which toggle Animator parameters and pick a matching expression, and through
 * setExpression, which moves the eye, mouth and facial-hair texture offsets. The atlas grid from
 * setRowColBySet and the base indices from setEyeMat and setMouthMat are shared state, so setModel
 * must run before any expression or animation call. A blink coroutine and a glasses coroutine run
 * alongside, and applyRotation turns the model between named facings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterModelScript : MonoBehaviour {
	/// <summary>
	/// Looked up by name in each setModel call. All child searches, prefab replacement and tweening
	/// go through it.
	/// </summary>
	private CommonScreenObject commonScreenObject;
	private CutsceneModel model;
	/// <summary>
	/// Kept between setModel calls: passing a null controller reuses the one stored by the previous
	/// call.
	/// </summary>
	RuntimeAnimatorController charController;

	/// <summary>
	/// Rig parts found by fixed hierarchy paths in the full setModel. The limb roots also receive
	/// the blend-shape repositioning and the limb materials.
	/// </summary>
	private GameObject bodyRoot;
	private GameObject armRRoot;
	private GameObject armLRoot;
	private GameObject legRRoot;
	private GameObject legLRoot;
	
	/// <summary>
	/// Anchors for spawned attachments: body attaches go under clothesRoot, face attaches and the
	/// face renderers under faceRoot, and head attaches under hairRoot, which applyBlendShape also
	/// moves vertically.
	/// </summary>
	private GameObject clothesRoot;
	private GameObject faceRoot;
	private GameObject hairRoot;
	/// <summary>
	/// Attachments spawned by the last full setModel; clearAllAttach hands them to clearPrefabList
	/// before a new set is built.
	/// </summary>
	private List<GameObject> attachList;

	/// <summary>
	/// Atlas grid for each face part, set by setRowColBySet. Each row offset is added to every
	/// vertical texture offset for that part, which shifts the whole grid.
	/// </summary>
	private int eyeColumn;
	private int eyeRow;
	private float eyeRowOffset;
	private int mouthColumn;
	private int mouthRow;
	private float mouthRowOffset;
	private int faceHairColumn;
	private int faceHairRow;
	private float faceHairRowOffset;
	/// <summary>
	/// Number of facial-hair cells (columns × rows). applyFaceHair hides the renderer for any index
	/// at or past this count.
	/// </summary>
	private int faceCount;
	/// <summary>
	/// Base cells stored by setEyeMat and setMouthMat after the JUDGE sheet reduction. JUDGE
	/// expressions are offsets from these values, which stay -1 until a face material is set.
	/// </summary>
	private int baseEyeIndex = -1;
	private int baseMouthIndex = -1;

	private bool isRotating = false;

	/// <summary>
	/// Animation last applied by doAnim. doAnim ends it before starting the next one, and endAnim
	/// resets it to none.
	/// </summary>
	private ModelAnim currAnim = ModelAnim.none;
	/// <summary>
	/// Written to the Animator's IdleVar integer on idle. endAnim on idle sets the Animator value
	/// back to 1 but leaves this field unchanged.
	/// </summary>
	private int idleNum = 1;

	/// <summary>
	/// Loop flag for playBlink. Clearing it lets a running blink finish its current wait without
	/// touching the eyes again.
	/// </summary>
	private bool isBlinkRunning = false;
	/// <summary>
	/// True while SHOCK has raised the glasses. It stops repeated SHOCK calls from raising them
	/// twice and makes the next other expression lower them.
	/// </summary>
	private bool glassesOff = false;

	/// <summary>
	/// Handle of the running blink coroutine, so stopBlink can stop it before a new one starts.
	/// </summary>
	private Coroutine blinkProcess;

	/// <summary>
	/// Light setup that does its own work only for the SPECIAL-VEGGIL atlas: it sets the atlas grid
	/// and writes an outline size to each renderer under Evil_Veggil, 0.015 by default or 0.01 for
	/// OTHER. For any other atlas it only stores the model and the helper.
	/// </summary>
	public void setModel(CutsceneModel aModel, string sceneSource = "") {
		model = aModel;
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();

		if (aModel.getAtlasSet () == "SPECIAL-VEGGIL") {
			setRowColBySet (aModel.getAtlasSet ());

			float outlineSize = 0.015f;
			if (sceneSource == "OTHER") {
				outlineSize = 0.01f;
			}
			Transform evil_veggil = commonScreenObject.findChild (this.gameObject, "Evil_Veggil");
			for (int i = 0; i < evil_veggil.childCount; i++) {
				Transform child = evil_veggil.GetChild (i);
				// The eyes and mouth keep their material settings; for this atlas these are the
				// renderers that setEyeExpression and setMouthExpression drive.
				if (child.name == "eyes" || child.name == "mouth") {
					//do nothing!
				} else {
					// Setting a value through .material changes this renderer's own material
					// instance, so other objects that share the asset keep their outline.
					child.GetComponent<Renderer> ().material.SetFloat ("_OutlineSize", outlineSize);
				}
			}
		}
	}

	/// <summary>
	/// Full build of a character. The steps run in a fixed order: rig lookups, optional material
	/// overrides, atlas grid, face materials, blend shapes, attachments, limb materials, then idle.
	/// aName prefixes the names of spawned attachments, sceneSource picks the outline widths, and
	/// idleVar is stored for IdleVar.
	/// </summary>
	public void setModel(string aName, CutsceneModel aModel, RuntimeAnimatorController aAnimController, Material aEyeMat, Material aMouthMat, Material aFaceHairMat, string sceneSource = "", int idleVar = 1) {
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();

		idleNum = idleVar;
		model = aModel;
		if(aAnimController != null) {
			charController = aAnimController;
		}
		// Assigned even when aAnimController is null, so a first call that passes null leaves the
		// Animator with no controller.
		transform.GetComponent<Animator>().runtimeAnimatorController = charController;

		// The limbs are fixed names inside the Spud_Normal rig. The clothes, face and hair roots
		// are then searched for under the body.
		bodyRoot = commonScreenObject.findChild(this.gameObject, "Spud_Normal/Body_Normal").gameObject;
		armRRoot = commonScreenObject.findChild(this.gameObject, "Spud_Normal/Arm_R_Group_Normal/Arm_R_Normal").gameObject;
		armLRoot = commonScreenObject.findChild(this.gameObject, "Spud_Normal/Arm_L_Group_Normal/Arm_L_Normal").gameObject;
		legRRoot = commonScreenObject.findChild(this.gameObject, "Spud_Normal/Leg_R_Group_Normal/Leg_R_Normal").gameObject;
		legLRoot = commonScreenObject.findChild(this.gameObject, "Spud_Normal/Leg_L_Group_Normal/Leg_L_Normal").gameObject;
		clothesRoot = commonScreenObject.findChild(bodyRoot, "clothes_root").gameObject;
		faceRoot = commonScreenObject.findChild(bodyRoot, "face_root").gameObject;
		hairRoot = commonScreenObject.findChild(bodyRoot, "hair_root").gameObject;

		Renderer eyeRenderer = commonScreenObject.findChild(faceRoot, "Eye_Normal").GetComponent<SkinnedMeshRenderer>();
		// Each override is optional; null keeps the material already on the renderer.
		if(aEyeMat != null) {
			eyeRenderer.material = aEyeMat;
		}
		Renderer mouthRenderer = commonScreenObject.findChild(faceRoot, "Mouth_Normal").GetComponent<SkinnedMeshRenderer>();
		if(aMouthMat != null) {
			mouthRenderer.material = aMouthMat;
		}
		Renderer faceHairRenderer = commonScreenObject.findChild(faceRoot, "FacialHair_Normal").GetComponent<SkinnedMeshRenderer>();
		if(aFaceHairMat != null) {
			faceHairRenderer.material = aFaceHairMat;
		}

		// Only meshes that have blend shapes get body-shape weights in applyBlendShape. The search
		// covers every SkinnedMeshRenderer under this object, face parts included.
		List<SkinnedMeshRenderer> blendShapeMeshes = new List<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer renderer in GetComponentsInChildren<SkinnedMeshRenderer>()) {
			Mesh mesh = renderer.sharedMesh;
			if (mesh.blendShapeCount > 0) {
				blendShapeMeshes.Add(renderer);
			}
		}

		string atlasSet = model.getAtlasSet();
		string matPrefix = model.getMatPrefix();
		int eyeIndex = model.getEyeIndex();
		int mouthIndex = model.getMouthIndex();
		int faceHairIndex = model.getFaceHairIndex();
		// The grid must be set before the face materials, because setEyeMat, setMouthMat and
		// setFaceHairMat call applyEye, applyMouth and applyFaceHair at once, and those divide by
		// these columns and rows.
		setRowColBySet(atlasSet);
		setEyeMat(eyeRenderer, atlasSet, matPrefix, eyeIndex);
		setMouthMat(mouthRenderer, atlasSet, matPrefix, mouthIndex);
		setFaceHairMat(faceHairRenderer, atlasSet, matPrefix, faceHairIndex);

		applyBlendShape(model.getHeightBS(), model.getWeightBS(), blendShapeMeshes);

		// Outline width for attachments: 0.03 in cutscenes, 0.04 for DEITY and OTHER, none
		// otherwise. The limb materials use their own table.
		float outlineSize = 0f;
		switch (sceneSource) {
		case "CUTSCENE":
			outlineSize = 0.03f;
			break;
		case "DEITY":
			outlineSize = 0.04f;
			break;
		case "OTHER":
			outlineSize = 0.04f;
			break;
		default:
			outlineSize = 0f;
			break;
		}

		// Earlier attachments are cleared first, so rebuilding the same object doesn't stack
		// duplicates.
		clearAllAttach ();
		string folderName = model.getFolderName();
		if (model.getBodyAttach() != string.Empty) {
			// The prefab is loaded from Models/<folder>/<name>, placed at the model's position for
			// it, and given aName plus a suffix as its name argument. The _faceAttach suffix is
			// what setFaceAttachExpression and the glasses code search for.
			GameObject bodyAttach = commonScreenObject.replacePrefab (clothesRoot, aName + "_bodyAttach", "Models/" + folderName + "/" + model.getBodyAttach(), model.getBodyAttachPos (), Vector3.one, Vector3.zero);
			foreach (MeshRenderer renderer in bodyAttach.GetComponentsInChildren<MeshRenderer>()) {
				// Every mesh of the attachment gets the scene outline only when the model flags
				// it. Otherwise the outline is written as 0, which overrides the prefab's own
				// value.
				if (model.getBodyAttachOutline ()) {
					renderer.material.SetFloat ("_OutlineSize", outlineSize);
				} else {
					renderer.material.SetFloat ("_OutlineSize", 0f);
				}
				
			}
			attachList.Add (bodyAttach);
		} else {
			if (atlasSet != "SPECIAL") { //special is asgore which wears a clothesRoot mesh by default
				// The default clothes mesh is switched on only when no body attachment replaces
				// it.
				commonScreenObject.findChild (clothesRoot, "Clothes_Normal").gameObject.SetActive (true);
			}
		}
		
		if (model.getFaceAttach() != string.Empty) {
			GameObject faceAttach = commonScreenObject.replacePrefab (faceRoot, aName + "_faceAttach", "Models/" + folderName + "/" + model.getFaceAttach(), model.getFaceAttachPos (), Vector3.one, Vector3.zero);
			foreach (MeshRenderer renderer in faceAttach.GetComponentsInChildren<MeshRenderer>()) {
				if (model.getFaceAttachOutline ()) {
					renderer.material.SetFloat ("_OutlineSize", outlineSize);
				} else {
					renderer.material.SetFloat ("_OutlineSize", 0f);
				}
			}
			attachList.Add (faceAttach);
		}
		
		if (model.getHeadAttach() != string.Empty) {
			GameObject headAttach = commonScreenObject.replacePrefab (hairRoot, aName + "_headAttach", "Models/" + folderName + "/" + model.getHeadAttach(), model.getHeadAttachPos (), Vector3.one, Vector3.zero);
			foreach (MeshRenderer renderer in headAttach.GetComponentsInChildren<MeshRenderer>()) {
				if (model.getHeadAttachOutline ()) {
					renderer.material.SetFloat ("_OutlineSize", outlineSize);
				} else {
					renderer.material.SetFloat ("_OutlineSize", 0f);
				}
			}
			attachList.Add (headAttach);
		}

		// Body and limb materials are applied last. An empty texture name leaves that part's
		// material and outline as they are.
		applyBodyTexture(folderName, model.getBodyTexture(), sceneSource);
		applyArmTexture(folderName, model.getArmTexture(), sceneSource);
		applyLegTexture(folderName, model.getLegTexture(), sceneSource);

		// Starting in idle clears any Animator bools left from an earlier model and sets the
		// neutral expression and the blink.
		doAnim(ModelAnim.idle);
		setExpression(string.Empty);
	}

	/// <summary>
	/// Works on first use too: when there is no list yet, it just creates one.
	/// </summary>
	private void clearAllAttach() {
		if (attachList != null) {
			commonScreenObject.clearPrefabList(attachList, 0f);
		}
		attachList = new List<GameObject>();
	}

	/// <summary>
	/// Maps a facing name to a Y rotation in degrees in the 0–360 range, so both front diagonals
	/// sit next to FRONT at 180. Unknown names give zero, the same as BACK.
	/// </summary>
	Vector3 getDirVectorThroughFront(string aDir) {
		Vector3 currDir = Vector3.zero;
		switch(aDir) {
		case "RIGHT_FRONT": {
			currDir = new Vector3(0f, 150f, 0f);
			break;
		}
		case "RIGHT_BACK": {
			currDir = new Vector3(0f, 30f, 0f);
			break;
		}
		case "LEFT_FRONT": {
			currDir = new Vector3(0f, 210f, 0f);
			break;
		}
		case "LEFT_BACK": {
			currDir = new Vector3(0f, 330f, 0f);
			break;
		}
		case "BACK": {
			currDir = Vector3.zero;
			break;
		}
		case "FRONT": {
			currDir = new Vector3(0f, 180f, 0f);
			break;
		}
		default: {
			break;
		}
		}
		return currDir;
	}

	/// <summary>
	/// Same facings, but the left side uses negative angles (-150, -30), so both back diagonals sit
	/// numerically next to BACK at 0.
	/// </summary>
	Vector3 getDirVectorThroughBack(string aDir) {
		Vector3 currDir = Vector3.zero;
		switch(aDir) {
		case "RIGHT_FRONT": {
			currDir = new Vector3(0f, 150f, 0f);
			break;
		}
		case "RIGHT_BACK": {
			currDir = new Vector3(0f, 30f, 0f);
			break;
		}
		case "LEFT_FRONT": {
			currDir = new Vector3(0f, -150f, 0f);
			break;
		}
		case "LEFT_BACK": {
			currDir = new Vector3(0f, -30f, 0f);
			break;
		}
		case "BACK": {
			currDir = Vector3.zero;
			break;
		}
		case "FRONT": {
			currDir = new Vector3(0f, 180f, 0f);
			break;
		}
		default: {
			break;
		}
		}
		return currDir;
	}
	
	/// <summary>
	/// Rough distance of a facing from FRONT: 0 for front, 1 for the front diagonals, 2 for the
	/// back diagonals and 3 for back. Unknown names count as front.
	/// </summary>
	public int getTurnFactor(string aDir) {
		switch(aDir) {
		case "RIGHT_FRONT": {
			return 1;
		}
		case "RIGHT_BACK": {
			return 2;
		}
		case "LEFT_FRONT": {
			return 1;
		}
		case "LEFT_BACK": {
			return 2;
		}
		case "BACK": {
			return 3;
		}
		case "FRONT":
		default: {
			return 0;
		}
		}
	}
	
	/// <summary>
	/// The sum of the two turn factors picks the angle table: above 3, both ends are near the back.
	/// Example: RIGHT_BACK to LEFT_BACK sums to 4 and gives 30 to -30, a range that passes 0, not
	/// 180 as 30 to 330 would. RIGHT_FRONT to LEFT_FRONT sums to 2 and uses 150 to 210. Returns
	/// true only when a tween starts.
	/// </summary>
	public bool applyRotation(string startDir, string targetDir, float rotateDuration, float delay) {
		if (targetDir != string.Empty) {
			int turnFactor = getTurnFactor (startDir) + getTurnFactor (targetDir);
			Vector3 startDirVector = getDirVectorThroughFront (startDir);
			Vector3 targetDirVector = getDirVectorThroughFront (targetDir);
			
			if (turnFactor > 3) {
				startDirVector = getDirVectorThroughBack (startDir);
				targetDirVector = getDirVectorThroughBack (targetDir);
			}
			
			// No work is done when the current Euler angles already equal the target vector.
			if (transform.localRotation.eulerAngles != targetDirVector) {
				// A duration within float.Epsilon of zero snaps at once instead of tweening, and
				// the method returns false.
				if (System.Math.Abs (rotateDuration) < float.Epsilon) {
					transform.localRotation = Quaternion.Euler (targetDirVector);
				} else {
					commonScreenObject.tweenRotation (gameObject.GetComponent<TweenRotation> (), startDirVector, targetDirVector, rotateDuration, delay, UITweener.Style.Once, null, string.Empty, true);
					
					return true; //return true to disable flip after every walking
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Coroutine that the caller must start itself. Each step eases every axis toward endRot with
	/// SmoothDampAngle and carries each axis's velocity across steps. The timer counts 0.01 per
	/// step, so 0.5 s runs 50 steps; each wait lasts at least one frame, so wall time can exceed
	/// the duration. The last line snaps exactly to endRot.
	/// </summary>
	public IEnumerator animateRotation(Vector3 startRot, Vector3 endRot, float duration){
		float timer = 0f;
		
		float xVel = 0f, yVel = 0f, zVel = 0f;
		
		while(timer < duration){
			float x = Mathf.SmoothDampAngle(startRot.x, endRot.x, ref xVel, duration);
			float y = Mathf.SmoothDampAngle(startRot.y, endRot.y, ref yVel, duration);
			float z = Mathf.SmoothDampAngle(startRot.z, endRot.z, ref zVel, duration);
			
			startRot = new Vector3(x, y, z);
			gameObject.transform.localRotation = Quaternion.Euler(startRot);
			
			timer += 0.01f;
			yield return new WaitForSeconds(.01f);
		}
		
		gameObject.transform.localRotation = Quaternion.Euler(endRot);
	}

	/// <summary>
	/// Sets the atlas grid for each face part by atlas name; unknown names get the MALE/FEMALE
	/// layout. SPECIAL-VEGGIL has one row of four eye and mouth cells and no facial-hair grid. Its
	/// faceCount of 0 makes applyFaceHair hide the renderer for every index before any division by
	/// the zero column count.
	/// </summary>
	private void setRowColBySet(string aSet) {
		switch(aSet) {
		case "MALE": 
		{
			eyeColumn = 4;
			eyeRow = 8;
			eyeRowOffset = 0f;
			mouthColumn = 4;
			mouthRow = 4;
			mouthRowOffset = 0f;
			faceHairColumn = 4;
			faceHairRow = 4;
			faceHairRowOffset = 0f;
			// The cell total, here 4 × 4 = 16, so facial-hair indices 0–15 are shown.
			faceCount = faceHairColumn * faceHairRow;
			break;
		}
		case "FEMALE": 
		{
			eyeColumn = 4;
			eyeRow = 8;
			eyeRowOffset = 0f;
			mouthColumn = 4;
			mouthRow = 4;
			mouthRowOffset = 0f;
			faceHairColumn = 4;
			faceHairRow = 4;
			faceHairRowOffset = 0f;
			faceCount = faceHairColumn * faceHairRow;
			break;
		}
		case "JUDGE": 
		{
			eyeColumn = 4;
			eyeRow = 8;
			eyeRowOffset = 0f;
			mouthColumn = 4;
			mouthRow = 8;
			// On this sheet every mouth cell is shifted by 0.15 of the texture height.
			mouthRowOffset = 0.15f;
			faceHairColumn = 4;
			faceHairRow = 5;
			faceHairRowOffset = 0f;
			faceCount = faceHairColumn * faceHairRow;
			break;
		}
		case "DEITY": 
		{
			eyeColumn = 4;
			eyeRow = 8;
			eyeRowOffset = 0f;
			mouthColumn = 4;
			mouthRow = 8;
			mouthRowOffset = 0.12f;
			faceHairColumn = 4;
			faceHairRow = 3;
			faceHairRowOffset = 0.065f;
			faceCount = faceHairColumn * faceHairRow;
			break;
		}
		case "CHARACTER": 
		{
			eyeColumn = 4;
			eyeRow = 8;
			eyeRowOffset = 0f;
			mouthColumn = 4;
			mouthRow = 8;
			mouthRowOffset = 0.12f;
			faceHairColumn = 4;
			faceHairRow = 3;
			faceHairRowOffset = 0.03f;
			faceCount = faceHairColumn * faceHairRow;
			break;
		}
		case "SPECIAL-VEGGIL":
		{
			eyeColumn = 4;
			eyeRow = 1;
			eyeRowOffset = 0f;
			mouthColumn = 4;
			mouthRow = 1;
			mouthRowOffset = 0f;
			faceHairColumn = 0;
			faceHairRow = 0;
			faceHairRowOffset = 0f;
			faceCount = 0;
			break;
		}
		default:
		{
			eyeColumn = 4;
			eyeRow = 8;
			eyeRowOffset = 0f;
			mouthColumn = 4;
			mouthRow = 4;
			mouthRowOffset = 0f;
			faceHairColumn = 4;
			faceHairRow = 4;
			faceHairRowOffset = 0f;
			faceCount = faceHairColumn * faceHairRow;
			break;
		}
		}
	}
	
	/// <summary>
	/// Picks and loads the eye material, records the base eye cell and starts blinking. For JUDGE
	/// the index spans 32-cell sheets: 37 gives sheet FloorToInt(37/32)+1 = 2 and cell 37 % 32 = 5,
	/// so potatojudge-eyes2_mat is loaded with 5 as the base. DEITY and CHARACTER build the path
	/// from the prefix and take their cells from the expression table.
	/// </summary>
	private void setEyeMat(Renderer eyeRenderer, string aSet, string aMatPrefix, int aEyeIndex) {
		string eyeMatLocation = "Models/Characters/Materials/potatoeyes";
		switch(aSet) {
		case "MALE": {
			eyeMatLocation = "Models/Characters/Materials/potatoeyes";
			break;
		}
		case "FEMALE": {
			eyeMatLocation = "Models/Characters/Materials/potatoeyes";
			break;
		}
		case "JUDGE": {
			if(aEyeIndex < 0) {
				eyeMatLocation = "Models/Gods/Common/Materials/potatogod-eyes_mat";
			}
			else {
				int baseEyeFile = Mathf.FloorToInt(aEyeIndex / 32f) + 1;
				aEyeIndex = Mathf.RoundToInt(aEyeIndex % 32f);
				eyeMatLocation = "Models/Judges/Materials/character-face/potatojudge-eyes" + baseEyeFile + "_mat";
			}
			break;
		}
		case "DEITY": {
			if(aEyeIndex < 0) {
				eyeMatLocation = "Models/Gods/Common/Materials/potatogod-eyes_mat";
			}
			else {
				eyeMatLocation = "Models/Gods/Common/Materials/god-face/" + aMatPrefix + "-eyes_mat";
			}
			break;
		}
		case "CHARACTER": {
			if(aEyeIndex < 0) {
				eyeMatLocation = "Models/Gods/Common/Materials/potatogod-eyes_mat";
			}
			else {
				eyeMatLocation = "Models/Characters/Materials/character-face/" + aMatPrefix + "-eyes_mat";
			}
			break;
		}
		default: {
			break;
		}
		}
		
		// Stored even when negative; for JUDGE, getExpressionIndex offsets every eye cell from
		// this value.
		baseEyeIndex = aEyeIndex;
		// A negative index hides the eye renderer, whichever path was chosen above.
		if(eyeMatLocation != string.Empty && aEyeIndex >= 0) {
			eyeRenderer.material = Resources.Load(eyeMatLocation) as Material;
			eyeRenderer.enabled = true;
			
			// MALE, FEMALE and unknown sets use the raw index as the open cell and the next cell
			// as the closed one, so 6 blinks to 7. The other sets take both cells from
			// getExpressionIndex.
			if(aSet != "DEITY" && aSet != "CHARACTER" && aSet != "JUDGE") {
				applyEye(eyeRenderer, aEyeIndex);
				startBlink(eyeRenderer, aEyeIndex, aEyeIndex + 1);
			}
			else {
				applyEye(eyeRenderer, getExpressionIndex("EYES", string.Empty));
				startBlink(eyeRenderer, getExpressionIndex("EYES", string.Empty), getExpressionIndex("EYES", "BLINK"));
			}
		}
		else {
			eyeRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Redraws the eyes for an expression on the existing material; SPECIAL-VEGGIL uses its own
	/// eyes renderer. A renderer that setup disabled stays hidden, because the update runs only
	/// while the renderer is enabled.
	/// </summary>
	private void setEyeExpression(string aExp) {
		Renderer eyeRenderer = null;
		if (string.Equals (model.getAtlasSet (), "SPECIAL-VEGGIL")) {
			eyeRenderer = commonScreenObject.findChild (this.gameObject,"Evil_Veggil/eyes").GetComponent<SkinnedMeshRenderer> ();
		} else {
			// These checks only write debug output; the lookup below still runs when they report
			// null.
			if(commonScreenObject == null)
				CommonAPI.debug("commonScreenObject NULL");
			if(faceRoot == null)
				CommonAPI.debug("faceRoot NULL");
			if(commonScreenObject.findChild(faceRoot,"Eye_Normal") == null)
				CommonAPI.debug("Eye_Normal NULL");
			eyeRenderer = commonScreenObject.findChild (faceRoot, "Eye_Normal").GetComponent<SkinnedMeshRenderer> ();
		}
		if (eyeRenderer.enabled) {
			applyEye(eyeRenderer, getExpressionIndex("EYES", aExp));
			startBlink(eyeRenderer, getExpressionIndex("EYES", aExp), getExpressionIndex("EYES", "BLINK"));
		}
	}
	
	/// <summary>
	/// Mirrors setEyeMat for the mouth, with the same 32-cell split for JUDGE (40 gives
	/// potatojudge-mouth2_mat and cell 8), but starts no blink. baseMouthIndex is stored for the
	/// JUDGE expression offsets.
	/// </summary>
	private void setMouthMat(Renderer mouthRenderer, string aSet, string aMatPrefix, int aMouthIndex) {
		string mouthMatLocation = "Models/Characters/Materials/potatomouth";
		switch(aSet) {
		case "MALE": {
			mouthMatLocation = "Models/Characters/Materials/potatomouth";
			break;
		}
		case "FEMALE": {
			mouthMatLocation = "Models/Characters/Materials/potatomouth";
			break;
		}
		case "JUDGE": {
			if(aMouthIndex < 0) {
				mouthMatLocation = "Models/Gods/Common/Materials/potatogod-eyes_mat";
			}
			else {
				int baseMouthFile = Mathf.FloorToInt(aMouthIndex / 32f) + 1;
				aMouthIndex = Mathf.RoundToInt(aMouthIndex % 32f);
				mouthMatLocation = "Models/Judges/Materials/character-face/potatojudge-mouth" + baseMouthFile + "_mat";
			}
			break;
		}
		case "DEITY": {
			if(aMouthIndex < 0) {
				mouthMatLocation = "Models/Gods/Common/Materials/potatogod-mouth_mat";
			}
			else {
				mouthMatLocation = "Models/Gods/Common/Materials/god-face/" + aMatPrefix + "-mouth_mat";
			}
			break;
		}
		case "CHARACTER": {
			if(aMouthIndex < 0) {
				mouthMatLocation = "Models/Gods/Common/Materials/potatogod-eyes_mat";
			}
			else {
				mouthMatLocation = "Models/Characters/Materials/character-face/" + aMatPrefix + "-mouth_mat";
			}
			break;
		}
		default: {
			break;
		}
		}

		baseMouthIndex = aMouthIndex;
		if(mouthMatLocation != string.Empty && aMouthIndex >= 0) {
			// The renderer is re-enabled here, even if an earlier build had hidden it.
			mouthRenderer.material = Resources.Load(mouthMatLocation) as Material;
			mouthRenderer.enabled = true;
			
			// Sets without an expression table show the raw cell. DEITY, CHARACTER and JUDGE show
			// the neutral cell, which for JUDGE is baseMouthIndex itself.
			if(aSet != "DEITY" && aSet != "CHARACTER" && aSet != "JUDGE") {
				applyMouth(mouthRenderer, aMouthIndex);
			}
			else {
				applyMouth(mouthRenderer, getExpressionIndex("MOUTH", string.Empty));
			}
		}
		else {
			mouthRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Same as setEyeExpression for the mouth: a disabled mouth renderer is left alone.
	/// </summary>
	private void setMouthExpression(string aExp) {
		Renderer mouthRenderer = null;
		if (string.Equals (model.getAtlasSet (), "SPECIAL-VEGGIL")) {
			mouthRenderer = commonScreenObject.findChild (this.gameObject,"Evil_Veggil/mouth").GetComponent<SkinnedMeshRenderer> ();
		} else {
			mouthRenderer = commonScreenObject.findChild (faceRoot, "Mouth_Normal").GetComponent<SkinnedMeshRenderer> ();
		}
		if(mouthRenderer.enabled) {
			applyMouth(mouthRenderer, getExpressionIndex("MOUTH", aExp));
		}
	}
	
	/// <summary>
	/// Picks the facial-hair material. FEMALE, unknown sets and any negative index leave the path
	/// empty, which hides the renderer. JUDGE always loads the same beard sheet.
	/// </summary>
	private void setFaceHairMat(Renderer faceHairRenderer, string aSet, string aMatPrefix, int aFaceHairIndex) {
		string faceHairMatLocation = string.Empty;
		switch(aSet) {
		case "MALE": {
			faceHairMatLocation = "Models/Characters/Materials/potatofacehair";
			break;
		}
		case "FEMALE": {
			faceHairMatLocation = string.Empty;
			break;
		}
		case "JUDGE": {
			if(aFaceHairIndex < 0) {
				faceHairMatLocation = string.Empty;
			}
			else {
				faceHairMatLocation = "Models/Judges/Materials/character-face/potatojudge-beard_mat";
			}
			break;
		}
		case "DEITY": {
			if(aFaceHairIndex < 0) {
				faceHairMatLocation = string.Empty;
			}
			else {
				faceHairMatLocation = "Models/Gods/Common/Materials/god-face/" + aMatPrefix + "-beard_mat";
			}
			break;
		}
		case "CHARACTER": {
			if(aFaceHairIndex < 0) {
				faceHairMatLocation = string.Empty;
			}
			else {
				faceHairMatLocation = "Models/Characters/Materials/character-face/" + aMatPrefix + "-beard_mat";
			}
			break;
		}
		default: {
			break;
		}
		}
		
		if(faceHairMatLocation != string.Empty && aFaceHairIndex >= 0) {
			faceHairRenderer.material = Resources.Load(faceHairMatLocation) as Material;
			faceHairRenderer.enabled = true;
			
			// The potatogod-odin prefix hides the facial-hair mesh even after loading it;
			// setExpression drives its face attachment instead.
			if(model.getMatPrefix () == "potatogod-odin") {
				faceHairRenderer.enabled = false;
			}
			else if(aSet != "DEITY") {
				applyFaceHair(faceHairRenderer, aFaceHairIndex);
			}
			else {
				applyFaceHair(faceHairRenderer, getExpressionIndex("FACEHAIR", string.Empty));
			}
		}
		else {
			faceHairRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Only updates facial hair that setFaceHairMat left enabled.
	/// </summary>
	private void setFaceHairExpression(string aExp) {
		Renderer faceHairRenderer = commonScreenObject.findChild(faceRoot, "FacialHair_Normal").GetComponent<SkinnedMeshRenderer>();
		if(faceHairRenderer.enabled) {
			applyFaceHair(faceHairRenderer, getExpressionIndex("FACEHAIR", aExp));
		}
	}

	/// <summary>
	/// Applies the FACEHAIR expression cell to each enabled MeshRenderer under faceRoot whose name
	/// contains _faceAttach. The attachment's texture is laid out on the facial-hair grid.
	/// </summary>
	private void setFaceAttachExpression(string aExp) {
		//Used for Odin's glasses.
		MeshRenderer[] attachRenderers = faceRoot.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer attach in attachRenderers) {
			if(attach.name.Contains("_faceAttach") && attach.enabled) {
				applyFaceHair(attach, getExpressionIndex("FACEHAIR", aExp));
			}
		}
	}
	
	/// <summary>
	/// Maps a face part and an expression name to an atlas cell. DEITY and CHARACTER use fixed
	/// cells; JUDGE adds a small step to its base cell, so base eye 5 with FRIENDLY gives 7;
	/// SPECIAL-VEGGIL has four cells. Empty or unknown expressions get each table's default, and
	/// any part or atlas not listed returns 0.
	/// </summary>
	private int getExpressionIndex(string aPart, string aExpression) {
		if(model.getAtlasSet() == "DEITY" || model.getAtlasSet() == "CHARACTER") {
			switch(aPart) {
			case "EYES": {
				switch(aExpression) {
				case "HAPPY": { return 2; }
				case "CONFUSED": { return 4; }
				case "WONDERING": { return 5; }
				case "FRIENDLY": { return 2; }
				case "SAD": { return 7; }
				case "EXCITED": { return 9; }
				case "SIGH": { return 8; }
				case "ASSERTIVE": { return 3; }
				case "BOSSY": { return 3; }
				case "SHOCK": { return 6; }
				case "ANGRY": { return 3; }
				case "MOCKINGGRIN": { return 5; }
				case "DAFUG": { return 10; }
				case "DISGUSTED": { return 11; }
				case "EVIL": { return 12; }
				// The closed-eye cell that the blink coroutine alternates with.
				case "BLINK": { return 1; }
				case "START_HAPPY": { return 0; }
				default: { return 0; }
				}
			}
			case "MOUTH": {
				switch(aExpression) {
				case "HAPPY": { return 1; }
				case "CONFUSED": { return 4; }
				case "WONDERING": { return 5; }
				case "FRIENDLY": { return 10; }
				case "SAD": { return 3; }
				case "EXCITED": { return 10; }
				case "SIGH": { return 9; }
				case "ASSERTIVE": { return 5; }
				case "BOSSY": { return 7; }
				case "SHOCK": { return 6; }
				case "ANGRY": { return 2; }
				case "MOCKINGGRIN": { return 8; }
				case "DAFUG": { return 11; }
				case "DISGUSTED": { return 12; }
				case "EVIL": { return 13; }
				case "START_HAPPY": { return 1; }
				default: { return 0; }
				}
			}
			case "FACEHAIR": {
				switch(aExpression) {
				case "HAPPY": { return 1; }
				case "CONFUSED": { return 4; }
				case "WONDERING": { return 5; }
				case "FRIENDLY": { return 10; }
				case "SAD": { return 3; }
				case "EXCITED": { return 10; }
				case "SIGH": { return 9; }
				case "ASSERTIVE": { return 5; }
				case "BOSSY": { return 7; }
				case "SHOCK": { return 6; }
				case "ANGRY": { return 2; }
				case "MOCKINGGRIN": { return 8; }
				default: { return 0; }
				}
			}
			default: {
				break;
			}
			}
		}
		else if(model.getAtlasSet() == "JUDGE") {
			switch(aPart) {
			case "EYES": {
				switch(aExpression) {
				case "WONDERING": { return baseEyeIndex + 1; }
				case "FRIENDLY": { return baseEyeIndex + 2; }
				case "MOCKINGGRIN": { return baseEyeIndex + 3; }
				// JUDGE blinks with the cell after the base, the same cell that WONDERING uses.
				case "BLINK": { return baseEyeIndex + 1; }
				default: { return baseEyeIndex; }
				}
			}
			case "MOUTH": {
				switch(aExpression) {
				case "WONDERING": { return baseMouthIndex + 1; }
				case "FRIENDLY": { return baseMouthIndex + 2; }
				case "MOCKINGGRIN": { return baseMouthIndex + 3; }
				default: { return baseMouthIndex; }
				}
			}
			default: {
				break;
			}
			}
		}else if(model.getAtlasSet() == "SPECIAL-VEGGIL") {
			switch(aPart) {
			case "EYES": {
				switch(aExpression) {
				case "IDLE": { return 2; }
				case "LAUGHING": { return 1; }
				case "DEFEATED": { return 0; }
				case "ANGRY": { return 3; }
				default: { return 2; }
				}
			}
			case "MOUTH": {
				switch(aExpression) {
				case "IDLE": { return 2; }
				case "LAUGHING": { return 1; }
				case "DEFEATED": { return 0; }
				case "ANGRY": { return 3; }
				default: { return 2; }
				}
			}
			default: {
				break;
			}
			}

		}
		
		return 0;
	}
	
	/// <summary>
	/// Turns a cell index into a texture offset. The column is index % columns and the row is index
	/// / columns; x is column/columns, and y is 1 minus row/rows plus the row offset. With a 4 × 8
	/// grid, index 5 is column 1, row 1, giving (0.25, 0.875). A negative index hides the renderer
	/// instead.
	/// </summary>
	private void applyEye(Renderer eyeRenderer, int eyeIndex){
		if(eyeIndex < 0) {
			eyeRenderer.enabled = false;
		}
		else {
			eyeRenderer.enabled = true;
			float columnOffset = eyeIndex % eyeColumn;
			// Integer division happens before the conversion to float, so the row is always a
			// whole number.
			float rowOffset = eyeIndex / eyeColumn;
			Vector2 boxSize = new Vector2(1f / eyeColumn, 1f / eyeRow);
			Vector2 newOffset = new Vector2(columnOffset * boxSize.x, 1f - rowOffset * boxSize.y + eyeRowOffset);
			eyeRenderer.material.mainTextureOffset = newOffset;
		}
	}
	
	private void applyMouth(Renderer mouthRenderer, int mouthIndex){
		if(mouthIndex < 0) {
			mouthRenderer.enabled = false;
		}
		else {
			mouthRenderer.enabled = true;
			float columnOffset = mouthIndex % mouthColumn;
			float rowOffset = mouthIndex / mouthColumn;
			Vector2 boxSize = new Vector2(1f / mouthColumn, 1f / mouthRow);
			Vector2 newOffset = new Vector2(columnOffset * boxSize.x, 1f - rowOffset * boxSize.y + mouthRowOffset);
			mouthRenderer.material.mainTextureOffset = newOffset;
		}
	}
	
	/// <summary>
	/// Same mapping as applyEye, but it also hides indices at or past faceCount and resets the
	/// material colour to white for each shown cell.
	/// </summary>
	private void applyFaceHair(Renderer faceHairRenderer, int faceHairIndex){
		if(faceHairIndex < 0 || faceHairIndex >= faceCount) {
			faceHairRenderer.enabled = false;
		}
		else {
			faceHairRenderer.enabled = true;
			float columnOffset = faceHairIndex % faceHairColumn;
			float rowOffset = faceHairIndex / faceHairColumn;
			Vector2 boxSize = new Vector2(1f / faceHairColumn, 1f / faceHairRow);
			Vector2 newOffset = new Vector2(columnOffset * boxSize.x, 1f - rowOffset * boxSize.y + faceHairRowOffset);
			faceHairRenderer.material.mainTextureOffset = newOffset;
			faceHairRenderer.material.color = Color.white;
		}
	}
	
	/// <summary>
	/// Loads Models/&lt;folder&gt;/Materials/&lt;texture&gt; onto the body and sets its outline:
	/// 0.03 for cutscenes, 0.04 for DEITY or OTHER, 0 otherwise. An empty texture keeps both the
	/// material and the outline.
	/// </summary>
	private void applyBodyTexture(string aFolder, string aTexture, string sceneSource) {
		if(aTexture != string.Empty) {
			bodyRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + aTexture) as Material;
			
			switch(sceneSource) {
			case "CUTSCENE": {
				bodyRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.03f);
				break;
			}
			case "DEITY": {
				bodyRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.04f);
				break;
			}
			case "OTHER": {
				bodyRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.04f);
				break;
			}
			default: {
				bodyRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0f);
				break;
			}
			}
		}
	}
	
	/// <summary>
	/// A texture value of "a;b" gives the left arm a and the right arm b, and a single name goes on
	/// both arms. Parts after the second are ignored. The arm outlines are 0.02, 0.005, 0.01 or 0,
	/// depending on the scene.
	/// </summary>
	private void applyArmTexture(string aFolder, string aTexture, string sceneSource) {
		if(aTexture != string.Empty) {
			string[] textureCombo = aTexture.Split(';');
			if(textureCombo.Length == 1) {
				armRRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + aTexture) as Material;
				armLRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + aTexture) as Material;
			}
			else {
				armRRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + textureCombo[1]) as Material;
				armLRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + textureCombo[0]) as Material;
			}

			switch(sceneSource) {
			case "CUTSCENE": {
				armRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.02f);
				armLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.02f);
				break;
			}
			case "DEITY": {
				armRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.005f);
				armLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.005f);
				break;
			}
			case "OTHER": {
				armRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
				armLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
				break;
			}
			default: {
				armRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0f);
				armLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0f);
				break;
			}
			}
		}
	}
	
	/// <summary>
	/// Uses the same split and the same outline table as applyArmTexture, applied to the legs.
	/// </summary>
	private void applyLegTexture(string aFolder, string aTexture, string sceneSource) {
		if(aTexture != string.Empty) {
			string[] textureCombo = aTexture.Split(';');
			if(textureCombo.Length == 1) {
				legRRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + aTexture) as Material;
				legLRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + aTexture) as Material;
			}
			else {
				legRRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + textureCombo[1]) as Material;
				legLRoot.GetComponent<SkinnedMeshRenderer>().material = Resources.Load("Models/" + aFolder + "/Materials/" + textureCombo[0]) as Material;
			}

			switch(sceneSource) {
			case "CUTSCENE": {
				legRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.02f);
				legLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.02f);
				break;
			}
			case "DEITY": {
				legRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.005f);
				legLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.005f);
				break;
			}
			case "OTHER": {
				legRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
				legLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
				break;
			}
			default: {
				legRRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0f);
				legLRoot.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0f);
				break;
			}
			}
		}
	}
	
	/// <summary>
	/// Places the arm roots and the hair root from the height and weight values, then sets blend
	/// weights on each collected mesh. Positive and negative values use different slopes. Example:
	/// weightBS 50 gives xShrug 0.9 + 50 × 0.33 / 100 ≈ 1.065, and heightBS -50 gives yShrug 1.4 -
	/// 0.1 + 0.2 = 1.5 and clothesYShift 0.87 - 0.09 = 0.78.
	/// </summary>
	private void applyBlendShape(float heightBS, float weightBS, List<SkinnedMeshRenderer> blendShapeMeshes) {
		float xShrug = 0.9f;
		float yShrug = 1.4f;
		float clothesYShift = 0.87f;
		
		if (weightBS > 0f) {
			xShrug += (weightBS * 0.33000004f) / 100f;
		} else {
			xShrug += (weightBS * 0.19999999f) / 100f;
		}
		if (heightBS > 0f) {
			yShrug += (heightBS * 0.6f) / 100f;
			clothesYShift += (heightBS * 0.73f) / 100f;
		} else {
			yShrug += (heightBS * 0.19999993f) / 100f;
			clothesYShift += (heightBS * 0.18f) / 100f;
		}
		
		// A constant lift added after the height term, whatever the sign.
		yShrug += 0.2f;
		
		armRRoot.transform.localPosition = new Vector3(xShrug, yShrug, armRRoot.transform.localPosition.z);
		armLRoot.transform.localPosition = new Vector3(xShrug, yShrug, armLRoot.transform.localPosition.z);
		// Only the hair root's Y moves; its X and Z keep their current values.
		hairRoot.transform.localPosition = new Vector3(hairRoot.transform.localPosition.x, clothesYShift, hairRoot.transform.localPosition.z);
		
		// Each sign drives its own shape. A positive weight sets shape 3 to the value and shape 2
		// to 0; a negative weight sets shape 2 to the magnitude and shape 3 to 0, so -40 gives
		// shape 2 = 40. Height maps onto shapes 0 and 1 in the same way.
		foreach (SkinnedMeshRenderer renderer in blendShapeMeshes) {
			// Zero clears both shapes, so a model rebuilt with neutral values loses its earlier
			// weights.
			if (System.Math.Abs(weightBS) < float.Epsilon) {
				renderer.SetBlendShapeWeight (2, weightBS); // Fat
				renderer.SetBlendShapeWeight (3, weightBS); // Fat 2
			}
			else {
				if (weightBS > 0f) {
					renderer.SetBlendShapeWeight (2, 0f); // Fat
					renderer.SetBlendShapeWeight (3, weightBS); // Fat 2
				}
				else {
					renderer.SetBlendShapeWeight (2, -weightBS); // Fat
					renderer.SetBlendShapeWeight (3, 0f); // Fat 2
				}
			}
			
			if (System.Math.Abs(heightBS) < float.Epsilon) {
				renderer.SetBlendShapeWeight (0, heightBS); // Shrug
				renderer.SetBlendShapeWeight (1, heightBS); // Shrug 2
			}
			else {
				if (heightBS > 0f) {
					renderer.SetBlendShapeWeight (0, 0f); // Shrug
					renderer.SetBlendShapeWeight (1, heightBS); // Shrug 2
				}
				else {
					renderer.SetBlendShapeWeight (0, -heightBS); // Shrug
					renderer.SetBlendShapeWeight (1, 0f); // Shrug 2
				}
			}
		}
	}
	
	/// <summary>
	/// Piecewise map from a height to a blend value: 100 → -100, 129 → -30, 130 → 0, 169 → 39, 170
	/// → 60, 200 → 100. Every height outside 100–169 uses the last branch.
	/// </summary>
	private float convertHeightToBlendShape(int height) {
		float convertedHeight = 0f;
		if(height >= 100 && height < 130) {
			convertedHeight = (float)(height - 100) * 7f / 2.9f;
			convertedHeight -= 100f;
		} 
		else if(height >= 130 && height < 170) {
			convertedHeight = (float)(height - 130);
		}
		else {
			convertedHeight = (float)(height - 170) * 4f / 3f;
			convertedHeight += 60f;
		}
		return convertedHeight;
	}
	
	/// <summary>
	/// Piecewise map from a weight to a blend value: 100 → -100, 164 → -50, 165 → -25, 234 → 25,
	/// 235 → 50, 300 → 100. Every weight outside 100–234 uses the last branch.
	/// </summary>
	private float convertWeightToBlendShape(int weight) {
		float convertedWeight = 0f;
		if(weight >= 100 && weight < 165) {
			convertedWeight = (float)(weight - 100) * 5f / 6.4f;
			convertedWeight -= 100f;
		}
		else if(weight >= 165 && weight < 235) {
			convertedWeight = (float)(weight - 165) * 5f / 6.9f;
			convertedWeight -= 25f;
		}
		else {
			convertedWeight = (float)(weight - 235) * 5f / 6.5f;
			convertedWeight += 50f;
		}
		return convertedWeight;
	}


	/// <summary>
	/// Replaces any running blink loop with one for this pair of open and closed cells. Atlas sets
	/// whose name contains SPECIAL never blink.
	/// </summary>
	private void startBlink(Renderer eyeRenderer, int eyeIndex, int blinkIndex) {
		if (model.getAtlasSet ().Contains ("SPECIAL")) {
			return;
		}

		// Stopping first means only one blink coroutine writes to the eye texture at a time.
		stopBlink();
		isBlinkRunning = true;
		
		blinkProcess = StartCoroutine(playBlink(eyeRenderer, eyeIndex, blinkIndex));
	}

	private void stopBlink(){
		isBlinkRunning = false;

		if (blinkProcess != null) {
			StopCoroutine (blinkProcess);
		}
	}
	
	/// <summary>
	/// Shows the open cell at once, then repeats: it waits 1.5–4 s, then blinks once or twice (the
	/// integer Random.Range excludes 3). Each blink swaps to the closed cell after 0.125 s and back
	/// after another 0.125 s. count rises only when the eye reopens, so a blink ends open unless
	/// the loop stops partway through.
	/// </summary>
	private IEnumerator playBlink(Renderer eyeRenderer, int eyeIndex, int blinkIndex) {
		applyEye(eyeRenderer, eyeIndex);
		
		while(isBlinkRunning) {
			int blinkCount = Random.Range(1, 3);
			float pauseInterval = Random.Range(1.5f, 4f);
			
			yield return new WaitForSeconds(pauseInterval);
			
			int count = 0;
			int index = eyeIndex;
			while(count < blinkCount && isBlinkRunning) {
				yield return new WaitForSeconds(0.125f);
				// Checked again after the wait, so a stopped loop doesn't write over a newer
				// expression.
				if(isBlinkRunning == true){
					if(index == eyeIndex) {
						index = blinkIndex;
					}
					else {
						index = eyeIndex;
						count += 1;
					}
					applyEye(eyeRenderer, index);
				}
			}
		}
	}
	
	/// <summary>
	/// Ends the current animation, writes a random animOffset between 0 and 0.5, sets the matching
	/// Animator bool and expression, then records the new animation. For SPECIAL, nothing happens
	/// beyond the endAnim call. SPECIAL-VEGGIL maps several animations onto its laughing, defeated
	/// and angry states.
	/// </summary>
	public void doAnim(ModelAnim aAnim) {
		if(currAnim != ModelAnim.none) {
			endAnim(currAnim);
		}

		// SPECIAL returns before currAnim is updated, leaving it unchanged.
		if (model.getAtlasSet () == "SPECIAL") {
			return;
		}

		if (model.getAtlasSet () == "SPECIAL-VEGGIL") {
			switch (aAnim) {
			case ModelAnim.dance:
				setAnimState ("isLaughing", true);
				setExpression ("LAUGHING");
				break;
			case ModelAnim.excited:
				setAnimState ("isLaughing", true);
				setExpression ("LAUGHING");
				break;
			case ModelAnim.mockinggrin:
				setAnimState ("isLaughing", true);
				setExpression ("LAUGHING");
				break;
			case ModelAnim.wondering:
				setAnimState ("isLaughing", true);
				setExpression ("LAUGHING");
				break;
			case ModelAnim.sigh:
				setAnimState ("isDefeated", true);
				setExpression ("DEFEATED");
				break;
			case ModelAnim.angry:
				setAnimState ("isAngry", true);
				setExpression ("ANGRY");
				break;
			case ModelAnim.assertive:
				setAnimState ("isAngry", true);
				setExpression ("ANGRY");
				break;
			// idleNeutral only changes the face here; the bools from the other cases are cleared
			// by the endAnim call at the top.
			case ModelAnim.idleNeutral:
				setExpression ("IDLE");
				break;

			default:
				break;
			}
			currAnim = aAnim;
			return;
		}

		setAnimFloat("animOffset", Random.Range(0f, 0.5f));
		
		switch(aAnim) {
		case ModelAnim.walk: {
			setAnimState("isWalking", true);
			break;
		}
		case ModelAnim.happy: {
			setAnimState("isHappy", true);
			setExpression("HAPPY");
			break;
		}
		case ModelAnim.angry: {
			setAnimState("isAngry", true);
			setExpression("ANGRY");
			break;
		}
		case ModelAnim.assertive: {
			setAnimState("isAssertive", true);
			setExpression("ASSERTIVE");
			break;
		}
		case ModelAnim.bossy: {
			setAnimState("isBossy", true);
			setExpression("BOSSY");
			break;
		}
		case ModelAnim.confused: {
			setAnimState("isConfused", true);
			setExpression("CONFUSED");
			break;
		}
		case ModelAnim.dance: {
			setAnimState("isDancing", true);
			setExpression("EXCITED");
			break;
		}
		case ModelAnim.excited: {
			setAnimState("isExcited", true);
			setExpression("EXCITED");
			break;
		}
		case ModelAnim.friendly: {
			setAnimState("isFriendly", true);
			setExpression("FRIENDLY");
			break;
		}
		case ModelAnim.godhappy: {
			setAnimState("isHappyGod", true);
			setExpression("HAPPY");
			break;
		}
		case ModelAnim.joyfuljump: {
			setAnimState("isJoyfulJumping", true);
			setExpression("EXCITED");
			break;
		}
		case ModelAnim.mockinggrin: {
			setAnimState("isMockingGrin", true);
			setExpression("MOCKINGGRIN");
			break;
		}
		case ModelAnim.sad: {
			setAnimState("isSad", true);
			setExpression("SAD");
			break;
		}
		case ModelAnim.shocked: {
			setAnimState("isShocked", true);
			setExpression("SHOCK");
			break;
		}
		case ModelAnim.sigh: {
			setAnimState("isSighing", true);
			setExpression("SIGH");
			break;
		}
		case ModelAnim.wondering: {
			setAnimState("isWondering", true);
			setExpression("WONDERING");
			break;
		}
		case ModelAnim.mocking: {
				setAnimState("isMocking", true);
				setExpression("MOCKINGGRIN");
				break;
		}
		case ModelAnim.clapping: {
				setAnimState("isClapping", true);
				setExpression("FRIENDLY");
				break;
		}
		case ModelAnim.thinking: {
			setAnimState("isThinking", true);
			setExpression("WONDERING");
			break;
		}
		// The camera prop appears 0.3 s later through enableCameraModel, which is started by name.
		case ModelAnim.camera:
		{
			setAnimState("isCamera", true);
			StartCoroutine("enableCameraModel");
			setExpression("WONDERING");
			break;
		}
		case ModelAnim.gameover:
		{
			setAnimState("isKuyashii", true);
			setExpression("SAD");
			break;
		}
		// Idle clears every state bool, not only the previous one. It then hides the camera prop
		// after 0.3 s and selects the stored idle variant.
		case ModelAnim.idle: {
			setAnimState("isWalking", false);
			setAnimState("isHappy", false);
			setAnimState("isAngry", false);
			setAnimState("isAssertive", false);
			setAnimState("isBossy", false);
			setAnimState("isConfused", false);
			setAnimState("isDancing", false);
			setAnimState("isExcited", false);
			setAnimState("isFriendly", false);
			setAnimState("isHappyGod", false);
			setAnimState("isJoyfulJumping", false);
			setAnimState("isMockingGrin", false);
			setAnimState("isSad", false);
			setAnimState("isShocked", false);
			setAnimState("isSighing", false);
			setAnimState("isWondering", false);
			setAnimState("isMocking", false);
			setAnimState("isClapping", false);
			setAnimState("isThinking", false);
			setAnimState("isWalking", false);
			setAnimState("isHappy", false);
			setAnimState("isCamera", false);
			setAnimState("isKuyashii", false);
			
			StartCoroutine("disableCameraModel");

			setAnimInt("IdleVar", idleNum);
			setExpression(string.Empty);
			
			break;
		}
		// Performs the same full reset as idle.
		case ModelAnim.idleNeutral: {
			setAnimState("isWalking", false);
			setAnimState("isHappy", false);
			setAnimState("isAngry", false);
			setAnimState("isAssertive", false);
			setAnimState("isBossy", false);
			setAnimState("isConfused", false);
			setAnimState("isDancing", false);
			setAnimState("isExcited", false);
			setAnimState("isFriendly", false);
			setAnimState("isHappyGod", false);
			setAnimState("isJoyfulJumping", false);
			setAnimState("isMockingGrin", false);
			setAnimState("isSad", false);
			setAnimState("isShocked", false);
			setAnimState("isSighing", false);
			setAnimState("isWondering", false);
			setAnimState("isMocking", false);
			setAnimState("isClapping", false);
			setAnimState("isThinking", false);
			setAnimState("isWalking", false);
			setAnimState("isHappy", false);
			setAnimState("isCamera", false);
			setAnimState("isKuyashii", false);
			
			StartCoroutine("disableCameraModel");
			
			setAnimInt("IdleVar", idleNum);
			setExpression(string.Empty);
			
			break;
		}
		default: {
			break;
		}
		}
		
		currAnim = aAnim;
	}

	public ModelAnim getCurrAnim(){
		return currAnim;
	}
	
	/// <summary>
	/// Clears the Animator state for one animation and sets currAnim to none. The VEGGIL branch
	/// returns without clearing currAnim, and doAnim overwrites it right after. Ending idle or
	/// idleNeutral sets IdleVar back to 1.
	/// </summary>
	public void endAnim(ModelAnim aAnim) {
		if (model.getAtlasSet () == "SPECIAL") {
			return;
		}
		
		if (model.getAtlasSet () == "SPECIAL-VEGGIL") {
			switch (aAnim) {
			case ModelAnim.dance:
				setAnimState ("isLaughing", false);
				break;
			case ModelAnim.excited:
				setAnimState ("isLaughing", false);
				break;
			case ModelAnim.mockinggrin:
				setAnimState ("isLaughing", false);
				break;
			case ModelAnim.wondering:
				setAnimState ("isLaughing", false);
				break;
			case ModelAnim.sigh:
				setAnimState ("isDefeated", false);
				break;
			case ModelAnim.angry:
				setAnimState ("isAngry", false);
				break;
			case ModelAnim.assertive:
				setAnimState ("isAngry", false);
				break;
				
			default:
				break;
			}
			
			return;
		}
		
		// animOffset is randomised here as well as in doAnim.
		setAnimFloat("animOffset", Random.Range(0f, 0.5f));
		
		switch(aAnim) {
		case ModelAnim.walk: {
			setAnimState("isWalking", false);
			break;
		}
		case ModelAnim.happy: {
			setAnimState("isHappy", false);
			break;
		}
		case ModelAnim.angry: {
			setAnimState("isAngry", false);
			break;
		}
		case ModelAnim.assertive: {
			setAnimState("isAssertive", false);
			break;
		}
		case ModelAnim.bossy: {
			setAnimState("isBossy", false);
			break;
		}
		case ModelAnim.confused: {
			setAnimState("isConfused", false);
			break;
		}
		case ModelAnim.dance: {
			setAnimState("isDancing", false);
			break;
		}
		case ModelAnim.excited: {
			setAnimState("isExcited", false);
			break;
		}
		case ModelAnim.friendly: {
			setAnimState("isFriendly", false);
			break;
		}
		case ModelAnim.godhappy: {
			setAnimState("isHappyGod", false);
			break;
		}
		case ModelAnim.joyfuljump: {
			setAnimState("isJoyfulJumping", false);
			break;
		}
		case ModelAnim.mockinggrin: {
			setAnimState("isMockingGrin", false);
			break;
		}
		case ModelAnim.sad: {
			setAnimState("isSad", false);
			break;
		}
		case ModelAnim.shocked: {
			setAnimState("isShocked", false);
			break;
		}
		case ModelAnim.sigh: {
			setAnimState("isSighing", false);
			break;
		}
		case ModelAnim.wondering: {
			setAnimState("isWondering", false);
			break;
		}
		case ModelAnim.mocking: {
			setAnimState("isMocking", false);
			break;
		}
		case ModelAnim.clapping: {
			setAnimState("isClapping", false);
			break;
		}
		case ModelAnim.thinking: {
			setAnimState("isThinking", false);
			break;
		}
		case ModelAnim.camera: {
			setAnimState("isCamera", false);
			StartCoroutine("disableCameraModel");
			break;
		}
		case ModelAnim.gameover:
		{
			setAnimState("isKuyashii", false);
			break;
		}
		case ModelAnim.idle: {
			setAnimInt("IdleVar", 1);
			break;
		}
		case ModelAnim.idleNeutral: {
			setAnimInt("IdleVar", 1);
			break;
		}
		default: {
			break;
		}
		}
		
		currAnim = ModelAnim.none;
	}
	
	/// <summary>
	/// Each helper fetches the Animator again, so this object must carry one, as the full setModel
	/// requires.
	/// </summary>
	private void setAnimState(string aState, bool aBool) {
		transform.GetComponent<Animator>().SetBool(aState, aBool);
	}
	
	private void setAnimFloat(string aState, float aFloat) {
		transform.GetComponent<Animator>().SetFloat(aState, aFloat);
	}
	
	private void setAnimInt(string aState, int aInt) {
		transform.GetComponent<Animator>().SetInteger(aState, aInt);
	}
	
	/// <summary>
	/// Applies a named expression to the eyes, the mouth and, where used, the facial hair or the
	/// face attachment. For the potatogod-hades and potatogod-oni prefixes, SHOCK also raises the
	/// glasses and any later expression lowers them.
	/// </summary>
	public void setExpression(string aExpression) {
		if (model.getAtlasSet () == "SPECIAL") {
			return;
		}


		// SHOCK raises the glasses 0.25 on Y and tilts them from 0 to -25 degrees on X, but only
		// if they aren't already up.
		if(aExpression == "SHOCK") {
			if(!glassesOff) {
			 	switch(model.getMatPrefix()) {
			 	case "potatogod-hades": { StartCoroutine(MoveGlasses(new Vector3(0f, 0.25f, 0f), new Vector3(0f, 0f, 0f), new Vector3(-25f, 0f, 0f))); break; }
			 	case "potatogod-oni": { StartCoroutine(MoveGlasses(new Vector3(0f, 0.25f, 0f), new Vector3(0f, 0f, 0f), new Vector3(-25f, 0f, 0f))); break; }
			 	default: break;
			 	}
			}
		}
		else {
			if(glassesOff) {
			    StopCoroutine("MoveGlasses");
			    // The glasses are found by the parent's name plus _faceAttach, the suffix that
			    // setModel appends to aName.
			    Transform glasses = commonScreenObject.findChild(faceRoot, this.transform.parent.name + "_faceAttach");
			    // Without glasses the call returns here, which skips the eye and mouth update for
			    // this expression.
			    if (!glasses) {
			        return;
			    }
			    // The glasses snap to the raised position first, so lowering always starts from
			    // the same spot.
			    glasses.transform.localPosition = model.getFaceAttachPos() + new Vector3(0f, 0.25f, 0f);
				switch(model.getMatPrefix()) {
				case "potatogod-hades": { StartCoroutine(MoveGlasses(new Vector3(0f, -0.25f, 0f), new Vector3(-25f, 0f, 0f), new Vector3(0f, 0f, 0f))); break; }
				case "potatogod-oni": { StartCoroutine(MoveGlasses(new Vector3(0f, -0.25f, 0f), new Vector3(-25f, 0f, 0f), new Vector3(0f, 0f, 0f))); break; }
				default: break;
				}
				// Cleared after StartCoroutine because MoveGlasses sets the flag to true in its
				// first, synchronous step; clearing it earlier would be overwritten.
				glassesOff = false;
			}
		}
		
		setEyeExpression(aExpression);
		setMouthExpression(aExpression);
		// potatogod-odin animates its face attachment, while the other sets, apart from the three
		// excluded below, animate facial hair.
		if(model.getMatPrefix() == "potatogod-odin") {
			setFaceAttachExpression(aExpression);
		}
		else if(model.getAtlasSet() != "JUDGE" && model.getAtlasSet () != "SPECIAL-VEGGIL"  && model.getAtlasSet () != "CHARACTER") { //judge models use mouth2 which already has baked faciaial hair, so pass that
			setFaceHairExpression(aExpression);
		}
	}	
	
	/// <summary>
	/// Shows the CharItemRoot under the right-arm bone chain after 0.3 s; nothing happens if the
	/// path isn't found.
	/// </summary>
	private IEnumerator enableCameraModel() {
		yield return new WaitForSeconds(0.3f);
		Transform pocketCam = commonScreenObject.findChild(armRRoot, "Root_Normal/Arm_Bone_R_1_Normal/Arm_Bone_R_2_Normal/Arm_Bone_R_3_Normal/Arm_Bone_R_4_Normal/Arm_Bone_R_5_Normal/Arm_Bone_R_6_Normal/CharItemRoot");
		if(pocketCam != null) {
			pocketCam.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the same prop after 0.3 s; started by idle, idleNeutral and the end of camera.
	/// </summary>
	private IEnumerator disableCameraModel() {
		yield return new WaitForSeconds(0.3f);
		Transform pocketCam = commonScreenObject.findChild(armRRoot, "Root_Normal/Arm_Bone_R_1_Normal/Arm_Bone_R_2_Normal/Arm_Bone_R_3_Normal/Arm_Bone_R_4_Normal/Arm_Bone_R_5_Normal/Arm_Bone_R_6_Normal/CharItemRoot");
		if(pocketCam != null) {
			pocketCam.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Moves the glasses from their current position by posOffset and rotates them from fromRot to
	/// toRot over about 0.2 s: the lerp factor grows by 5 × deltaTime each frame, and Vector3.Lerp
	/// clamps it at 1. glassesOff is set before the first yield, so it is true as soon as the
	/// coroutine starts.
	/// </summary>
	private IEnumerator MoveGlasses(Vector3 posOffset, Vector3 fromRot, Vector3 toRot) {
	    glassesOff = true;
	    Transform glasses = commonScreenObject.findChild(faceRoot, this.transform.parent.name + "_faceAttach");
	    Vector3 currLocation = glasses.localPosition;
	    Vector3 targetLocation = glasses.localPosition + posOffset;
	    Vector3 currRotation = fromRot;
	    Vector3 targetRotation = toRot;
	    float timeElapsed = 0;
	    float speed = 5;
		while(timeElapsed < 1) {
			timeElapsed += Time.deltaTime * speed;
			glasses.localPosition = Vector3.Lerp(currLocation, targetLocation, timeElapsed);
			glasses.localEulerAngles = Vector3.Lerp(currRotation, targetRotation, timeElapsed);
			yield return null;
		}
	}
}
