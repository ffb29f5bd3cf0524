/*
 * Fills a progression popup with the player's stats when it starts, and counts each numeric value
 * up from zero. Start walks every UILabel under this object and matches it by GameObject name.
 * Title labels get their text from gameData. Value labels compute a number and pass it to the
 * animateStat coroutine, which also fills a sibling bar sprite for level and game progress.
 * closeProgressionPopup fades and slides the popup away, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class ProgressionScript : MonoBehaviour {

	private GameV3 game;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private HellGateV3ProtoController hellGateProto;
	private AudioController audioController;

	// Use this for initialization
	void Start () {
		game = GameObject.Find ("Game").GetComponent<GameV3> ();
		PlayerV3 player = game.getPlayer ();
		gameData = game.getGameData ();
		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject> ();
		hellGateProto = GameObject.Find ("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController> ();
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();

		UILabel[] stats = this.gameObject.GetComponentsInChildren<UILabel> ();
		for (int i = 0; i < stats.Length; i++){
			switch (stats[i].name){
			case "PlayerName_label": stats [i].text = player.getPlayerName (); break;
			case "ShopName_label": stats [i].text = player.getRestaurantName (); break;
			case "Progression_title": stats [i].text = player.getCurrentStage ().getStageName (); break;
			case "Progression_label":
				// With no next stage ref id, the label uses the chapterInfoLastDay text and fills
				// only [circleName]; otherwise chapterInfo fills both placeholders.
				if (player.getCurrentStage ().getNextStageRefId () != string.Empty) {
					System.Collections.Generic.List<string> tags = new System.Collections.Generic.List<string> ();
					System.Collections.Generic.List<string> replacements = new System.Collections.Generic.List<string> ();
					// tags and replacements are matched by index: [circleName] gets the level
					// index converted by convertIntToRoman, and [partNum] gets the stage level as
					// a plain number.
					tags.Add ("[circleName]");
					tags.Add ("[partNum]");
					replacements.Add (CommonAPI.convertIntToRoman (player.getCurrentLevel ().getLevelIndex ()));
					replacements.Add (player.getCurrentStage ().getStageLevel ().ToString ());

					stats [i].text = gameData.getTextByRefIdWithDynTextList ("chapterInfo", tags, replacements);
				} else {
					stats [i].text = gameData.getTextByRefIdWithDynText ("chapterInfoLastDay", "[circleName]", CommonAPI.convertIntToRoman (player.getCurrentLevel ().getLevelIndex ()));
				}
				break;
			case "LevelProg_title": stats [i].text = gameData.getTextByRefId ("levelProgress"); break;
			case "LevelProg_label": 
				LevelV3 currentLevel = player.getCurrentLevel ();
				StageV3 currentStage = player.getCurrentStage ();
				System.Collections.Generic.List<StageV3> totalStages = gameData.getStageListBySet (currentLevel.getLevelRefId ());
				// Progress counts finished stages, so the current one is excluded: stage level 3
				// in a set of 5 stages gives (3 - 1) / 5 * 100 = 40, and stage level 1 shows 0.
				int prog = Mathf.FloorToInt ((currentStage.getStageLevel () - 1) / (float)totalStages.Count * 100);
				UISprite levelProgBar = commonScreenObject.findChild (stats [i].transform.parent.gameObject, "LevelProg_bar").GetComponent<UISprite> ();

				StartCoroutine (animateStat (stats [i], prog, levelProgBar, true));
				break;
			case "GameProg_title": stats [i].text = gameData.getTextByRefId ("gameProgress"); break;
			case "GameProg_label":
				LevelV3 curLevel = player.getCurrentLevel ();
				System.Collections.Generic.List<LevelV3> totalLevels = gameData.getLevelListBySet (curLevel.getCampaignSet ());
				// Uses the same formula over the levels in the campaign set: level index 2 of 4
				// levels gives (2 - 1) / 4 * 100 = 25.
				int gameProg = Mathf.FloorToInt ((curLevel.getLevelIndex () - 1) / (float)totalLevels.Count * 100);
				UISprite gameProgBar = commonScreenObject.findChild (stats [i].transform.parent.gameObject, "GameProg_bar").GetComponent<UISprite> ();

				StartCoroutine (animateStat (stats [i], gameProg, gameProgBar, true));
				break;
			case "ResearchProg_title": stats [i].text = gameData.getTextByRefId ("recipesUnlocked"); break;
			case "ResearchProg_label": 
				int totalRecipes = 0;
				int recipesResearched = 0;
				foreach (Recipe recipe in gameData.getRecipeList()) {
					if (recipe.checkIsResearched ()) {
						recipesResearched++;
					}
					totalRecipes++;
				}
				// Counts every recipe in the list and how many are researched, e.g. 7 of 20 gives
				// 35; no bar is passed, so only the label animates.
				int researchProg = Mathf.FloorToInt ((float)recipesResearched / (float)totalRecipes * 100);

				StartCoroutine (animateStat (stats [i], researchProg, null, true));
				break;
			case "DishProg_title": stats [i].text = gameData.getTextByRefId ("dishesCooked"); break;
			// Raw totals are shown without a percent sign and without a bar, because animateStat
			// treats any bar value as finalAmt / 100.
			case "DishProg_label": StartCoroutine (animateStat (stats [i], player.getTotalStat("DISH"), null, false)); break;
			case "HeavenProg_title": stats [i].text = gameData.getTextByRefId ("sentToHeaven"); break;
			case "HeavenProg_label": StartCoroutine (animateStat (stats [i], player.getTotalStat("HEAVEN"), null, false)); break;
			case "SinnerProg_title": stats [i].text = gameData.getTextByRefId ("sinnersSorted"); break;
			case "SinnerProg_label": StartCoroutine (animateStat (stats [i], player.getTotalStat("SORTED"), null, false)); break;
			case "OrderProg_title": stats [i].text = gameData.getTextByRefId ("ordersCompleted"); break;
			case "OrderProg_label": StartCoroutine (animateStat (stats [i], player.getTotalStat("ORDER"), null, false)); break;
			case "BaaleyProg_title": stats [i].text = gameData.getTextByRefId ("baaleysBrewed"); break;
			case "BaaleyProg_label": StartCoroutine (animateStat (stats [i], player.getTotalStat("BREW"), null, false)); break;
			case "Starch_label": StartCoroutine (animateStat (stats [i], player.getStarch(), null, false)); break;		
			}
		}

		GameObject playerLogo = commonScreenObject.findChild(this.gameObject, "Progression_root/ShopName_label/Progression_banner/Progression_logoCanvas").gameObject;
		hellGateProto.LoadLogoDesign (playerLogo, true, 305);
	}

	/// <summary>
	/// Shows 0 and waits 0.4 seconds, then raises statDisp by 0.1 every 0.01 seconds, so the label
	/// steps through about ten interpolated values. For example, finalAmt 40 at statDisp 0.5 shows
	/// 20% with a bar fill of 0.2.
	/// </summary>
	public IEnumerator animateStat(UILabel statLabel, int finalAmt, UISprite barSprite, bool isPercent){
		statLabel.text = "0";

		yield return new WaitForSeconds (0.4f);

		float statDisp = 0f;
		while (statDisp < 1) {
			if (isPercent) {
				statLabel.text = Mathf.RoundToInt (Mathf.Lerp (0, finalAmt, statDisp)).ToString () + "%";
			} else {
				statLabel.text = Mathf.RoundToInt (Mathf.Lerp (0, finalAmt, statDisp)).ToString ();
			}

			if (barSprite != null) {
				barSprite.fillAmount = Mathf.Lerp(0, (finalAmt/100f), statDisp);
			}
			// Adding 0.1 as a float may not land exactly on 1, so the number of steps can differ
			// by one; the exact final value is written after the loop.
			statDisp += 0.1f;

			yield return new WaitForSeconds (0.01f);
		}

		if (isPercent) {
			statLabel.text = finalAmt.ToString () + "%";
		} else {
			statLabel.text = finalAmt.ToString ();
		}
		if (barSprite != null) {
			barSprite.fillAmount = ((float)finalAmt/100f);
		}
	}

	/// <summary>
	/// Fades the mask alpha from its current value to 0 over 0.3 seconds, and tweens
	/// Progression_root between (0, 900, 0) and its current local position over 0.4 seconds.
	/// </summary>
	public void closeProgressionPopup(){
		TweenAlpha bg = commonScreenObject.findChild (this.gameObject, "Progression_mask").GetComponent<TweenAlpha> ();
		commonScreenObject.tweenAlpha (bg, bg.GetComponent<UISprite> ().alpha, 0f,
			0.3f, 0f, UITweener.Style.Once, null, string.Empty, true);

		TweenPosition posi = commonScreenObject.findChild (this.gameObject, "Progression_root").GetComponent<TweenPosition> ();
		commonScreenObject.tweenPosition (posi, new Vector3(0f, 900f, 0f), posi.transform.localPosition,
			0.4f, 0f, UITweener.Style.Once, null, string.Empty, false);

		// The 0.5 second delay lets both tweens finish before the popup is destroyed; the longer
		// one takes 0.4 seconds.
		commonScreenObject.destroyPrefabDelay (this.gameObject, 0.5f);
	}
}
