/*
 * Drives the look of one character model. Awake finds the body, face, hair and arm objects under
 * fixed child paths and collects the skinned meshes that have blend shapes. One of three
 * setReference entry points then sets height and weight blend values, the eye, mouth and
 * facial-hair atlas cells, a hair prefab and dirt particles. These come from explicit values, from
 * random picks written back to the sinner, or from values already stored on the sinner. Each entry
 * point applies them in turn and, unless blink is false, restarts a blink coroutine that repeats
 * itself. saveImage renders the model's camera to a PNG.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

public class CharacterController : MonoBehaviour {
	private CommonScreenObject commonScreenObject;
	private GameObject bodyRoot;
	private GameObject faceRoot;
	private GameObject hairRoot;
	private GameObject armRRoot;
	private GameObject armLRoot;
	
	/// <summary>
	/// Signed blend-shape amounts, roughly -100 to 100: negative values drive one shape of a pair
	/// and positive values drive the other.
	/// </summary>
	private float heightBS; 
	private float weightBS;
	/// <summary>
	/// Filled once in Awake; applyBlendShape writes blend shape indices 0 to 3 on every mesh in
	/// this list.
	/// </summary>
	private List<SkinnedMeshRenderer> blendShapeMeshes;

	private Renderer eyeRenderer;
	private Renderer mouthRenderer;

	public int  fps;

	#region Face
	/// <summary>
	/// Eye picks are even cells 0 to 30; the odd cell after each is the closed-eye frame that the
	/// blink shows.
	/// </summary>
	private const int faceCount = 16;

	private int eyeIndex;
	private int mouthIndex;
	private int eyeColumn;
	private int eyeRow;
	private int mouthColumn;
	private int mouthRow;
	
	#endregion

	private Hair hair;

	#region FaceHair
	private Renderer faceHairRenderer;

	private const int faceHairCount = 16;
	private int faceHairIndex;
	private int faceHairColumn;
	private int faceHairRow;
	/// <summary>
	/// Also tints the hair in applyHair, so it must be set before applyHair runs.
	/// </summary>
	private Color faceHairColor;
	#endregion
	
	#region Dirt
	/// <summary>
	/// updateDirt maps this to particle counts in steps of one fifth.
	/// </summary>
	private float dirt;
	#endregion

	void Awake() 
	{
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		bodyRoot = commonScreenObject.findChild(this.gameObject, "Model/Spud_Normal/Body_Normal").gameObject;
		faceRoot = commonScreenObject.findChild(bodyRoot, "face_root").gameObject;
		hairRoot = commonScreenObject.findChild(bodyRoot, "hair_root").gameObject;
		armRRoot = commonScreenObject.findChild(this.gameObject, "Model/Spud_Normal/Arm_R_Group_Normal/Arm_R_Normal").gameObject;
		armLRoot = commonScreenObject.findChild(this.gameObject, "Model/Spud_Normal/Arm_L_Group_Normal/Arm_L_Normal").gameObject;

		eyeRenderer = commonScreenObject.findChild(faceRoot, "Eye_Normal").GetComponent<SkinnedMeshRenderer>() as SkinnedMeshRenderer;
		mouthRenderer = commonScreenObject.findChild(faceRoot, "Mouth_Normal").GetComponent<SkinnedMeshRenderer>() as SkinnedMeshRenderer;
		faceHairRenderer = commonScreenObject.findChild(faceRoot, "FacialHair_Normal").GetComponent<SkinnedMeshRenderer>() as SkinnedMeshRenderer;

		blendShapeMeshes = new List<SkinnedMeshRenderer>();

		// The eye atlas is 4 by 8, so 32 cells, which holds 16 open and closed pairs; mouth and
		// facial hair are 4 by 4, matching their 16 choices.
		eyeColumn = 4;
		eyeRow = 8;

		mouthColumn = 4;
		mouthRow = 4;

		faceHairColumn = 4;
		faceHairRow = 4;
		faceHairColor = Color.white;

        fps = Constants.FPS;
        hair = new Hair();

		foreach (SkinnedMeshRenderer smr in this.GetComponentsInChildren<SkinnedMeshRenderer>()) {
			Mesh mesh = smr.sharedMesh;

			if (mesh.blendShapeCount > 0) {
				blendShapeMeshes.Add(smr);
			}
		}
	}

	/// <summary>
	/// Height and weight arrive here as blend values and are not converted; aAge only picks the
	/// facial-hair colour; with blink false, any running blink keeps going.
	/// </summary>
	public void setReference(int aHeightBS, int aWeightBS, int aAge, 
	                         int aEyeIndex, int aMouthIndex, int aFaceHairIndex,
								Hair aHair,
	                         float aDirt, bool blink = true) {
		heightBS = aHeightBS;
		weightBS = aWeightBS;
		
		eyeIndex = aEyeIndex;
		mouthIndex = aMouthIndex;
		faceHairIndex = aFaceHairIndex;
		faceHairColor = getFaceHairColor(aAge);
		
		hair = aHair;
		
		dirt = aDirt;
		
		applyBlendShape();
		applyEye();
		applyMouth();
		applyHair();
		applyFaceHair();
		
		updateDirt(true, dirt);
		if (blink) {
			StopAllCoroutines();
			startBlink();
		}
	}
	
	/// <summary>
	/// Converts real height and weight, picks a random face and facial hair, then stores the hair
	/// and the chosen indices on the sinner through setFaceInfo.
	/// </summary>
	public void setReference(SinnerV3 currSinner, int aHeight, int aWeight, int aAge, Hair aHair) {
		convertHeightToBlendShape(aHeight);
		convertWeightToBlendShape(aWeight);
		faceHairColor = getFaceHairColor(aAge);
		
		hair = aHair;
		
		dirt = currSinner.getDirt();
		
		applyBlendShape();
		randomizeFace();
		randomizeFaceHair(aAge);
		applyHair();
		
		updateDirt(true, dirt);
		
		StopAllCoroutines();
		startBlink();
		
		currSinner.setFaceInfo(aHair, eyeIndex, mouthIndex, faceHairIndex);
	}
	
	/// <summary>
	/// Rebuilds the look from the sinner's stored values with no random picks; faceHairColor is
	/// computed twice with the same result.
	/// </summary>
	public void setReferenceAbsolute(SinnerV3 currSinner) {
		convertHeightToBlendShape(currSinner.getHeight());
		convertWeightToBlendShape(currSinner.getWeight());
		faceHairColor = getFaceHairColor(currSinner.getAge());
		
		hair = currSinner.getHair();
		
		eyeIndex = currSinner.getEyeIndex();
		mouthIndex = currSinner.getMouthIndex();
		faceHairIndex = currSinner.getFaceHairIndex();
		faceHairColor = getFaceHairColor(currSinner.getAge());
		dirt = currSinner.getDirt();
		
		applyBlendShape();
		applyEye();
		applyMouth();
		applyHair();
		applyFaceHair();
		
		updateDirt(true, dirt);
		
		StopAllCoroutines();
		startBlink();
	}

	private void randomizeFace() {
		eyeIndex = UnityEngine.Random.Range(0, faceCount) * 2;
		mouthIndex = UnityEngine.Random.Range(0, faceCount);
		
		applyEye();
		applyMouth();
	}
	
	private void randomizeFaceHair(int aAge) {
		// Facial hair appears with a chance of aAge out of 200, so 25% at age 50 and always from
		// age 200.
		if (UnityEngine.Random.Range(0, 200) < aAge) {
			faceHairIndex = UnityEngine.Random.Range(0, faceHairCount);
		} else {
			// An index of faceHairCount means no facial hair, and applyFaceHair hides the renderer
			// for it.
			faceHairIndex = faceHairCount;
		}
		
		applyFaceHair();
	}
	
	private void applyEye() {
		// Both operands are ints, so the division truncates before the float conversion. Example:
		// index 6 gives column 2 and row 1, scale (0.25, 0.125), offset (0.5, 0.875).
		float tempX =  eyeIndex % eyeColumn;
		float tempY =  eyeIndex / eyeColumn;
		Vector2 scale = new Vector2(1.0f / eyeColumn, 1.0f / eyeRow);
		Vector2 offset = new Vector2(tempX * scale.x, 1.0f - tempY * scale.y);
		
		eyeRenderer.material.mainTextureOffset = offset;
	}

	/// <summary>
	/// Same maths as applyEye() but leaves eyeIndex alone, so the blink can show the closed frame
	/// and return to the stored open one.
	/// </summary>
	private void applyEye(int index) {
		float tempX =  index % eyeColumn;
		float tempY =  index / eyeColumn;
		Vector2 scale = new Vector2(1.0f / eyeColumn, 1.0f / eyeRow);
		Vector2 offset = new Vector2(tempX * scale.x, 1.0f - tempY * scale.y);
		
		eyeRenderer.material.mainTextureOffset = offset;
	}

	private void applyMouth() {
		float tempX =  mouthIndex % mouthColumn;
		float tempY =  mouthIndex / mouthColumn;
		Vector2 scale = new Vector2(1.0f / mouthColumn, 1.0f / mouthRow);
		Vector2 offset = new Vector2(tempX * scale.x, 1.0f - tempY * scale.y);

		mouthRenderer.material.mainTextureOffset = offset;
	}
	
	private void applyFaceHair() {
		// Index 16 disables the renderer; the offset is still computed (column 0, row 4) but is
		// not visible.
		if (faceHairIndex >= faceHairCount) {
			faceHairRenderer.enabled = false;
		} else {
			faceHairRenderer.enabled = true;
		}

		float tempX =  faceHairIndex % faceHairColumn;
		float tempY =  faceHairIndex / faceHairColumn;
		Vector2 scale = new Vector2(1.0f / faceHairColumn, 1.0f / faceHairRow);

		Vector2 offset = new Vector2(tempX * scale.x, 1.0f - tempY * scale.y);

		faceHairRenderer.material.mainTextureOffset = offset;
		faceHairRenderer.material.color = faceHairColor;
	}
	
	private Color getFaceHairColor(int aAge) {
		int i = 255;
		
		// The grey level rises with age and clamps to 0..1: age 30 gives 0, age 50 about 0.196,
		// age 100 about 0.696, and age 131 or more gives 1.
		float age = ((float)aAge - 50f) / 100f;
		float color = Mathf.Clamp((age * (float)i + 50f) / 255f, 0, 1f);

		return new Color(color, color, color, 1f);
	}

	private void applyBlendShape() {
		// Arms move out with weight and up with height, and the hair root moves with head size.
		// Example: weightBS 50 puts the arms at x 1.065; heightBS 20 puts them at y 1.72 after the
		// extra 0.2 and the hair root at y about 1.016.
		float originWaistChange = 0.9f;

		float waistChange = 0f;
		if (weightBS > 0) {
			waistChange = weightBS * 0.33000004f / 100;
		} else {
			waistChange = weightBS * 0.19999999f / 100;
		}
		float waistSize = originWaistChange + waistChange;
		
		float originHeightChange = 1.4f;
		float originHeadChange = 0.87f;

		float heightChange = 0f;
		if (heightBS > 0) {
			heightChange = heightBS * 0.6f / 100;
		} else {
			heightChange = heightBS * 0.19999993f / 100;
		}
		float heightSize = originHeightChange + heightChange;

		float headChange = 0f;
		if (heightBS > 0) {
			headChange = heightBS * 0.73f / 100;
		} else {
			headChange = heightBS * 0.18f / 100;
		}
		float headSize = originHeadChange + headChange;

		heightSize += 0.2f;
		
		armRRoot.transform.localPosition = new Vector3(waistSize, heightSize, armRRoot.transform.localPosition.z);
		armLRoot.transform.localPosition = new Vector3(waistSize, heightSize, armLRoot.transform.localPosition.z);
		
		hairRoot.transform.localPosition = new Vector3(hairRoot.transform.localPosition.x, headSize, hairRoot.transform.localPosition.z);

		// Shapes 0 and 1 are height down and up, and 2 and 3 are weight down and up. Only one of
		// each pair is non-zero, and a negative amount is written as a positive weight on the
		// "down" shape.
		foreach (SkinnedMeshRenderer smr in blendShapeMeshes) {
			if (weightBS == 0) {
				smr.SetBlendShapeWeight(2, weightBS);
				smr.SetBlendShapeWeight(3, weightBS);
			} else if (weightBS > 0) {
				smr.SetBlendShapeWeight(2, 0);
				smr.SetBlendShapeWeight(3, weightBS);
			} else {
				smr.SetBlendShapeWeight(2, -weightBS);
				smr.SetBlendShapeWeight(3, 0);
			}
			
			if (heightBS == 0) {
				smr.SetBlendShapeWeight(0, heightBS);
				smr.SetBlendShapeWeight(1, heightBS);
			} else if (heightBS > 0) {
				smr.SetBlendShapeWeight(0, 0);
				smr.SetBlendShapeWeight(1, heightBS);
			} else {
				smr.SetBlendShapeWeight(0, -heightBS);
				smr.SetBlendShapeWeight(1, 0);
			}
		}
	}
	private void applyHair() {
		// The name comes from the parent's name, so transform.parent must exist. Any earlier hair
		// under that name is destroyed first, so repeated calls do not stack copies.
		string tTempName = this.transform.parent.name + "hair";
		if (commonScreenObject.findChild(hairRoot, tTempName) != null) {
			commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(hairRoot, tTempName).gameObject);
		}

		// Only x and z are scaled. Example: weightBS 50 with max scale 1.2 gives 1.1, and weightBS
		// -100 with min scale 0.8 gives 0.8.
		float tScale = 1;
		if (weightBS > 0) {
			tScale += weightBS * (hair.getMaxScale() - 1) / 100;
		} else {
			tScale += weightBS * (1 - hair.getMinScale()) / 100;
		}

		
		// An empty ref id leaves no hair at all, because the old copy was already removed above.
		if (hair.getHairRefId() != string.Empty) {
			GameObject tGOHair = commonScreenObject.createPrefab(hairRoot, tTempName, "Models/Hair/" + hair.getName(), hair.getPosition(),
			                                                     new Vector3(tScale,1f,tScale), hair.getRotation()).gameObject;
			if (tGOHair != null) {
				tGOHair.layer = 8;
				if (tGOHair.transform.childCount > 0) {
					NGUITools.SetChildLayer(tGOHair.transform, 8);
				}
			}
			
			MeshRenderer[] tMRTemp = tGOHair.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer tempMat in tMRTemp) {
				// Hair takes the facial-hair grey, darkened by 0.1 for the lit colour and 0.4 for
				// the unlit one, with alpha unchanged.
				tempMat.material.SetColor("_Color", faceHairColor- new Color(0.1f, 0.1f, 0.1f, 0));
				tempMat.material.SetColor("_UnlitColor", faceHairColor- new Color(0.4f, 0.4f, 0.4f, 0));
			}
		}
	}


	/// <summary>
	/// doClear drops the existing particles before the new count applies. Example: dirt 0.5 passes
	/// the 2/5 threshold and allows 6 particles; zero or less stops and clears whatever doClear
	/// says.
	/// </summary>
	public void updateDirt(bool doClear, float aDirt) {
		ParticleSystem dirtParticle = commonScreenObject.findChild(gameObject, "Dirt_particle").GetComponent<ParticleSystem>() as ParticleSystem;

		if (dirtParticle != null) {
			if (doClear) {
				dirtParticle.Clear();
			}
			if (aDirt > 4f/5) {
				dirtParticle.maxParticles = 10;
				dirtParticle.Play();
			} else if (aDirt > 3f/5) {
				dirtParticle.maxParticles = 8;
				dirtParticle.Play();
			} else if (aDirt > 2f/5) {
				dirtParticle.maxParticles = 6;
				dirtParticle.Play();
			} else if (aDirt > 1f/5) {
				dirtParticle.maxParticles = 4;
				dirtParticle.Play();
			} else if (aDirt > 0) {
				dirtParticle.maxParticles = 2;
				dirtParticle.Play();
			} else {
				dirtParticle.Stop();
				dirtParticle.Clear();
			}
		}
	}

	private void convertHeightToBlendShape(int height) {
		// The mapping is piecewise linear: 130 to 169 maps one-to-one from 0, so 150 gives 20; 190
		// gives 20 × 4/3 + 60, about 86.7; 100 gives -100.
		if (100 <= height && height < 130) {
			heightBS = (height - 100) * 7f / 2.9f;
			heightBS = heightBS - 100f;
		} else if (130 <= height && height < 170) {
			heightBS = height - 130;
		} else {
			heightBS = (height - 170) * 4f / 3f;
			heightBS = heightBS + 60f;
		} 
	}
	
	private void convertWeightToBlendShape(int weight) {
		// Example: 100 gives -100, 200 gives about 0.36, and 300 gives 100.
		if (100 <= weight && weight < 165) {
			weightBS = (weight - 100) * 5f / 6.4f;
			weightBS = weightBS - 100f;
		} else if (165 <= weight && weight < 235) {
			weightBS = (weight - 165) * 5f / 6.9f;
			weightBS = weightBS - 25f;
		} else {
			weightBS = (weight - 235) * 5f / 6.5f;
			weightBS = weightBS + 50f;
		} 
	}

	#region BlinkAnim
	private void startBlink() {
		// Int Range excludes its upper bound, so there are 1 or 2 blinks and a pause of 3 to 7.
		StartCoroutine(playBlink(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(3, 8)));	
	}
	
	private IEnumerator playBlink(int blinkCount, int pause) {
		// pause / 2 is integer division, so a pause of 5 waits 2 seconds here and again at the
		// end.
		yield return new WaitForSeconds (pause / 2);
		
		int count = 0;
		int index = eyeIndex;
		
		// Each blink takes two frames, closed (eyeIndex + 1) then open, and count rises only on
		// the open frame, so 2 blinks show 4 frames of 1/fps each.
		while (count < blinkCount) {
			if (index == eyeIndex) {
				index = eyeIndex + 1;
			} else {
				index = eyeIndex;
				count++;
			}
			
			applyEye(index);

			yield return new WaitForSeconds (1.0f / fps);
		}
		
		yield return new WaitForSeconds (pause / 2);

		// The coroutine restarts itself with a fresh one; StopAllCoroutines in setReference ends
		// this chain so only one blink loop runs.
		startBlink();
	}

	#endregion


	/// <summary>
	/// Renders the first camera under the parent into a temporary 24-bit-depth target and reads it
	/// back. It then restores the camera's target and writes the PNG, replacing any earlier file of
	/// that name in persistentDataPath.
	/// </summary>
	public Texture2D saveImage(int resWidth, int resHeight) {
		Camera bodyCamera = transform.parent.GetComponentInChildren<Camera>();
		
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		RenderTexture oldRT = bodyCamera.targetTexture;
		bodyCamera.targetTexture = rt;
		
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		screenShot.name = "EventSinner";
		
		bodyCamera.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		screenShot.Apply();
		

		bodyCamera.targetTexture = oldRT;
		RenderTexture.active = null;
		GameObject.Destroy(rt);
		
		byte[] bytes = screenShot.EncodeToPNG();
		string filename = "EventSinner.png";
		string filepath = Application.persistentDataPath + "/" + filename;
		File.WriteAllBytes(filepath, bytes);

		return screenShot;
	}
}
