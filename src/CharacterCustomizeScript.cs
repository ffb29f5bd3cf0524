/*
 * Drives a character customization screen. At startup it decrypts a bundled reference-data asset
 * and loads its hair entries into the shared game data. After that, button clicks and slider moves
 * each end in one setReference call on the character's CharacterController, which resends all
 * slider values and the face indices held in fields. With noUI set, the canvas is hidden and two
 * coroutines that restart themselves run forever: one re-rolls face and hair picks, and one walks
 * the height and weight sliders toward random targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

public class CharacterCustomizeScript : MonoBehaviour {
	
	CommonScreenObject commonScreenObject;
	GameV3 game;
	public GameObject characterObject;
	CharacterController characterController;

	int eyeIndex = 0;
	int mouthIndex = 0;
	int faceHairIndex = 0;
	Hair characterHair;

	public Slider WeightSlider;
	public Slider HeightSlider;
	public Slider AgeSlider;

	int hairIndex;
	int hairCount;

	public bool noUI;

    /// <summary>
    /// Target values that goToSize steps the height and weight sliders toward; randomizeSize picks
    /// new ones on each cycle.
    /// </summary>
    int gotoWeightBS;
    int gotoHeightBS;

	// Use this for initialization
	void Awake () {

		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		game = GameObject.Find("Game").GetComponent<GameV3>();
		
		characterHair = new Hair();

		eyeIndex = 0;
		mouthIndex = 0;
		faceHairIndex = 0;

		characterController = characterObject.GetComponent<CharacterController>();

		// get character skin
		string tempResult = string.Empty;
		string tempLocation = "HPHPREFDATA";
		TextAsset tempFile = (TextAsset)Resources.Load("Data/" + tempLocation, typeof(TextAsset));
		tempResult = tempFile.ToString();
		
		// Drops the first Length % 4 characters so the remaining length is a multiple of four
		// before decryption; for a 1003-character asset, the first three characters are removed.
		tempResult = tempResult.Remove(0, tempResult.Length % 4);
		tempResult = CommonAPI.Decrypt(tempResult, Constants.ENCODE_KEY_REF_DATA);
		ServerResponse response = JsonMapper.ToObject<ServerResponse>(tempResult);
		ServerValue skinValue = response.value;

		processRefHair(skinValue.RefHair);

		if(noUI){
			GameObject.Find ("Canvas").gameObject.SetActive(false);

            StartCoroutine("randomizeCharacteristic");

            randomizeSize();
        }

	}
	
	/// <summary>
	/// Rebuilds the game data's hair list. Each entry's semicolon-separated position and rotation
	/// become Vector3s, and the first two scale parts become the height and width scales. hairIndex
	/// ends equal to hairCount, which processClick treats as the bald slot, so the first Hair click
	/// wraps to index 0.
	/// </summary>
	void processRefHair(List<RefHair> aArray){
		GameDataV3 gameData = game.getGameData();
		gameData.clearHair();
		hairCount = 0;
		foreach(RefHair aDictionary in aArray){
			string refID = aDictionary.hairRefId;
			string name = aDictionary.name;
			string gender = aDictionary.gender;
			string[] position = aDictionary.position.Split(';');
			Vector3 pos = new Vector3(CommonAPI.parseFloat(position[0]),CommonAPI.parseFloat(position[1]),CommonAPI.parseFloat(position[2]));
			string[] rotation = aDictionary.rotation.Split(';');
			Vector3 rot = new Vector3(CommonAPI.parseFloat(rotation[0]),CommonAPI.parseFloat(rotation[1]),CommonAPI.parseFloat(rotation[2]));
			string[] scale = aDictionary.scale.Split(';');
			float heightScale = CommonAPI.parseFloat(scale[0]);
			float widthScale = CommonAPI.parseFloat(scale[1]);
			
			gameData.addHair(refID, name, gender, pos, rot, heightScale, widthScale);
			hairCount ++;
		}
		hairIndex = hairCount;
	}
	
	/// <summary>
	/// Switches on the text before the first underscore in the clicked object's name. For FaceHair,
	/// Eye and Mouth, the part after it is parsed as a number; for example, Eye_3 sets eyeIndex to
	/// 6.
	/// </summary>
	public void processClick(string gameObjectName){
		
		string[] objectArray = gameObjectName.Split('_');
		
		switch(objectArray[0]){
			case "Hair":
			
				// past the last hair (bald), wrap around to the first one
				hairIndex ++;
				// Indices 0 to hairCount-1 are hairs and hairCount is bald, so with 3 hairs the
				// clicks cycle 0, 1, 2, bald, 0.
				if( hairIndex > hairCount ){
					hairIndex = 0;
				}
				
				characterHair = game.getGameData().getHairByIndex(hairIndex);
				
				if( hairIndex == hairCount){
					GameObject.Find("Hair").GetComponentInChildren<Text>().text = "Bald";
				}else{
					GameObject.Find("Hair").GetComponentInChildren<Text>().text = characterHair.getName();
				}
				break;
			case "FaceHair":
				faceHairIndex = CommonAPI.parseInt(objectArray[1]);
				break;
			case "Eye":
				eyeIndex = CommonAPI.parseInt(objectArray[1]) * 2;
				break;
			case "Mouth":
				mouthIndex = CommonAPI.parseInt(objectArray[1]);
				break;
		}
		
		applyChanges();
	}
	
	public void onSliderChange(){
		applyChanges();
	}

	void applyChanges(bool blink = true){
		characterController.setReference(Mathf.RoundToInt(HeightSlider.value), Mathf.RoundToInt(WeightSlider.value), Mathf.RoundToInt(AgeSlider.value), eyeIndex, mouthIndex, faceHairIndex, characterHair, 0, blink);
	}

    IEnumerator randomizeCharacteristic()
    {
        // With int arguments Range excludes the upper bound, so hair comes from indices 0 to 25
        // and age from 50 to 149; this coroutine restarts itself every 0.8 seconds and never
        // exits.
        eyeIndex = UnityEngine.Random.Range(0, Constants.FACE_COUNT);
        mouthIndex = UnityEngine.Random.Range(0, Constants.FACE_COUNT);
        faceHairIndex = UnityEngine.Random.Range(0, 100);
        AgeSlider.value = UnityEngine.Random.Range(50, 150);

        characterHair = game.getGameData().getHairByIndex(UnityEngine.Random.Range(0, 26));

        applyChanges(false);

        yield return new WaitForSeconds(0.8f);
        StartCoroutine("randomizeCharacteristic");
    }

    IEnumerator goToSize()
    {
        // Moves both sliders one unit toward their targets every 0.01 seconds. The loop ends as
        // soon as either slider reaches its target, and then randomizeSize picks new targets and
        // starts this coroutine again.
        while (Mathf.RoundToInt(HeightSlider.value) != gotoHeightBS && Mathf.RoundToInt(WeightSlider.value) != gotoWeightBS) {
            if (gotoHeightBS > HeightSlider.value)
            {
                HeightSlider.value++;
            }
            else
            {
                HeightSlider.value--;
            }

            if (gotoWeightBS > WeightSlider.value)
            {
                WeightSlider.value++;
            }
            else
            {
                WeightSlider.value--;
            }

            yield return new WaitForSeconds(0.01f);
        }

        randomizeSize();
    }

    void randomizeSize()
    {
        gotoHeightBS = UnityEngine.Random.Range(-100, 100);
        gotoWeightBS = UnityEngine.Random.Range(-100, 100);
        StartCoroutine("goToSize");
    }
}
