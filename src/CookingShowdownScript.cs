/*
 * Runs a scripted two-round cooking contest as a numbered sequence of slides. displayShowdown maps
 * currSlideIndex through getSlideIndex to a slide name and sets up the models, text, tweens and
 * audio for that slide. Each slide moves on by one of three routes: a continue click, a button, or
 * a coroutine that increments currSlideIndex itself. In each round the player picks a recipe and
 * ingredient qualities on the selection slide, which fill displayDish; makeShowdownDish then
 * spends those ingredients and turns quality, meal preference and judge preferences into three
 * judge scores, while calculateOpponentScore derives the opponent's three scores from the
 * showdown's cutoff. The bat minigame between selection and scoring sets minigameScore, which
 * lowers the opponent's cutoff, and minigamePenalty, which lowers the player's scores. After
 * dinner the summed totals set isWon, which picks the winner text, the reward and the result
 * handed to dismissShowdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CookingShowdownScript : MonoBehaviour {
	/// <summary>
	/// Scene services looked up by name in startShowdown; they stay null until that method has run,
	/// so most handlers here depend on it having been called first.
	/// </summary>
	private GameV3 game;
	private PlayerV3 player;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private AudioController audioController;
	private ChromaController chromaController;
	
	/// <summary>
	/// The contest being played; its title, names, intros, catchphrases, judge specs, score
	/// cutoffs, level and rewards are all read from this object during the slides.
	/// </summary>
	private Showdown showdown;
	
	/// <summary>
	/// Judges in seat order: entry i pairs with judgePosTweenList[i] and judgeScoreObjList[i].
	/// makeJudgeList skips judges whose ref id comes back empty, so this can hold fewer than three.
	/// </summary>
	private List<Judge> judgeList;
	
	/// <summary>
	/// Set by showTotalScore from the combined lunch and dinner totals, with a draw counted for the
	/// player; WINNER, REWARD_1, REWARD_2 and the final dismissShowdown call all read it.
	/// </summary>
	private bool isWon;
	
	/// <summary>
	/// The host character; only its name and model are used, it never scores.
	/// </summary>
	private Judge emcee;
	
	/// <summary>
	/// Slide prefabs instantiated by makeSlideObj; currSlideObj holds the instance most recently
	/// made, and later lookups by child name run against it.
	/// </summary>
	public Object slideSelection;
	public Object slideDishes;
	public Object slideLogos;
	public Object slideScore;
	public Object slideReward;
	public Object transitionObj;
	
	public GameObject slideRoot;
	
	public TweenPosition emceePosTween;
	public TweenScale emceeLabelTween;
	public UILabel emceeLabel;
	
	public GameObject judgeRoot;
	
	/// <summary>
	/// One seat per judge; hover objects named ShowdownJudge_N map to entry N-1, and each seat
	/// holds a Pref_bg panel with the judge's preference icons.
	/// </summary>
	public List<TweenPosition> judgePosTweenList;
	
	/// <summary>
	/// Score pop-ups per judge seat; showJudgeScore moves the child TweenPosition between y 0
	/// (tucked away) and y 150 (shown).
	/// </summary>
	public List<GameObject> judgeScoreObjList;
	
	public TweenPosition playerPosTween;
	public TweenPosition opponentPosTween;
	
	/// <summary>
	/// Enabled whenever clickState is non-empty, through setClickState.
	/// </summary>
	public BoxCollider continueCollider;
	
	public GameObject spotlightMask;
	public GameObject spotlightBg;
	
	public TweenPosition shutterTween;
	
	public UILabel showdownTitle;
	public UILabel showdownPlayerLabel;
	public UILabel showdownOpponentLabel;
	public UILabel showdownSubtitle;
	
	public TweenScale contestantNamesRoot;
	
	public TweenAlpha showdownOverlayTween;
	
	public UILabel continueLabel;
	/// <summary>
	/// Slide index for which a continue click is open, or -1 after disableContinueCollider. Space
	/// and Showdown_button advance only when this equals currSlideIndex, so nothing advances while
	/// the current slide's text or delay is still pending.
	/// </summary>
	private int continueIndex;
	
	/// <summary>
	/// "TYPE" while the typewriter runs (a click then completes the line), "CLICK" once the slide
	/// may be advanced, empty otherwise. It starts as null, which passes the non-empty test in
	/// Update but matches neither state.
	/// </summary>
	private string clickState;
	
	/// <summary>
	/// True while typewriterText is revealing a line; enableContinueCollider won't open clicks
	/// while it is set.
	/// </summary>
	private bool lineIsAnimating;
	
	/// <summary>
	/// Set by doColliderDelay once a slide's minimum wait is over and cleared by
	/// disableContinueCollider; the second condition enableContinueCollider needs.
	/// </summary>
	private bool slideDelayEnded;
	
	/// <summary>
	/// Read by the typewriter loop on its next step to print the whole line at once; reset to false
	/// when a new line starts.
	/// </summary>
	private bool isForceJump;
	
	/// <summary>
	/// Multiplier on Constants.TEXT_SPEED between typewriter steps; 0 skips the typewriter so lines
	/// appear whole.
	/// </summary>
	private float textSpeedMult;
	
	public RuntimeAnimatorController charController;
	
	/// <summary>
	/// Recipe filter names chosen on the selection slide. It is reset only in startShowdown, so the
	/// lunch choice carries into the dinner selection, where setFilter redraws it.
	/// </summary>
	private List<string> filterList;
	public Object baseQualityButtonUIObj;
	public Object baseSecondaryButtonUIObj;
	
	private GameObject currSlideObj;
	
	/// <summary>
	/// Position in the 0..32 sequence of getSlideIndex; any larger value reaches the default branch
	/// of displayShowdown, which ends the showdown.
	/// </summary>
	private int currSlideIndex;
	
	/// <summary>
	/// Size of the filtered recipe list from the last showList call; getListPageTotal divides it
	/// into pages.
	/// </summary>
	private int listItemNum;
	/// <summary>
	/// Recipe slots per page; the selection prefab must hold ShowdownItem_1 to ShowdownItem_12 for
	/// showList and showRecipeDetails to find.
	/// </summary>
	private const int pageItemNum = 12;
	
	/// <summary>
	/// Index into the whole filtered recipe list, not the page, of the recipe shown in the info
	/// panel.
	/// </summary>
	private int displayIndex;
	/// <summary>
	/// 1-based page of the recipe list; set back to 1 whenever a selection slide opens or a filter
	/// changes.
	/// </summary>
	private int listPage;
	/// <summary>
	/// The dish being assembled on the selection slide. Its ingredient hashtables hold the chosen
	/// quality per slot, and makeShowdownDish later scores and spends them.
	/// </summary>
	private Dish displayDish;
	/// <summary>
	/// One score per judge for each round, filled on the PLAYERSCORE and OPPONENTSCORE slides.
	/// </summary>
	private List<int> playerLunchScore;
	private List<int> playerDinnerScore;
	/// <summary>
	/// Picked at random on each CHOICE slide for the opponent's side; it is only displayed and
	/// plays no part in the opponent's score.
	/// </summary>
	private Recipe opponentRecipe;
	private List<int> opponentLunchScore;
	private List<int> opponentDinnerScore;
	/// <summary>
	/// Primary-ingredient quality buttons keyed by the dish's ingredient index; placeholder buttons
	/// are never added, so only real slots can be looked up here.
	/// </summary>
	private Dictionary<int, GameObject> ingredientQualityObjList;
	
	/// <summary>
	/// Hits and misses in the current minigame. Both are zeroed when a minigame starts, then read
	/// by the round's score slides before the next minigame resets them.
	/// </summary>
	private int minigameScore = 0;
	private int minigamePenalty = 0;
	/// <summary>
	/// Seconds the minigame loop runs; it counts in 0.1 s steps, so 15 s is about 150 ticks.
	/// </summary>
	private float minigameDuration = 15f;
	/// <summary>
	/// Countdown to the bat's next arrive/leave toggle in doMinigame; doMinigameAction reloads it
	/// after each click.
	/// </summary>
	private float actionTimer = 0f;
	/// <summary>
	/// True while the bat is on screen and can be clicked; doMinigameAction and the hover circle
	/// both check it.
	/// </summary>
	private bool isMinigameAction = false;
	/// <summary>
	/// Current facing: true means the 150-degree rotation, which lies inside the window
	/// doMinigameAction counts as a hit.
	/// </summary>
	private bool isFacingOpponent = true;
	
	/// <summary>
	/// Centre passed to the most recent driftSpotlight call; an older drift loop quits once this no
	/// longer equals its own centre.
	/// </summary>
	private Vector3 spotlightCenter = new Vector3();
	private bool isSpotlightDrift = false;
	
	/// <summary>
	/// Catchphrase number taken from a Catchphrase_N click; stays 0 when the player was offered
	/// only one phrase.
	/// </summary>
	private int catchphraseChoice = 0;
	
	/// <summary>
	/// Entry point. It caches scene services, resets all per-showdown state, builds the judge
	/// line-up and character models and shows slide 0. It must run before any other member, because
	/// fields such as player, gameData and judgeList are only set here.
	/// </summary>
	public void startShowdown(Showdown aShowdown)
	{
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		chromaController = GameObject.Find("ChromaController").GetComponent<ChromaController>();
		
		showdown = aShowdown;
		
		isWon = false;
		
		//JUDGES
		emcee = gameData.getJudgeByRefId("101");
		// The emcee is positioned 100 units higher than the contestants, whose models use -260.
		showModel(emceePosTween.gameObject, emcee.getJudgeModelRefId(), new Vector3(0f, -160f, 0f));
		makeJudgeList();
		// Lunch preference lists first; DINNER_INTRO switches to the alternate lists with true,
		// matching makeShowdownDish, which asks judges for getPrefList(isDinner).
		updateJudgePrefLists(false);
		
		//MODELS
		showModel(playerPosTween.gameObject, "70501", new Vector3(0f, -260f, 0f));
		showModel(opponentPosTween.gameObject, showdown.getOpponentModel(), new Vector3(0f, -260f, 0f));
		
		// Clearing every round variable here means a reused component starts from slide 0 with
		// empty scores, a blank dish and no filters.
		currSlideIndex = 0;
		listItemNum = 0;
		displayIndex = 0;
		displayDish = new Dish();
		playerLunchScore = new List<int>();
		playerDinnerScore = new List<int>();
		opponentRecipe = new Recipe();
		opponentLunchScore = new List<int>();
		opponentDinnerScore = new List<int>();
		ingredientQualityObjList = new Dictionary<int, GameObject>();
		minigameScore = 0;
		minigamePenalty = 0;
		actionTimer = 0f;
		isMinigameAction = false;
		isFacingOpponent = true;
		catchphraseChoice = 0;
		
		filterList = new List<string>();
		
		setTitle();
		
		continueLabel.text = string.Empty;
		
		// A setting of 2, or any value not listed below, keeps the default multiplier of 1.
		int settingsNum = gameData.getSettingsByPlayerPrefName("cutscene").getAssignedInt();  //0 still 1 fast 3 slow
		textSpeedMult = 1f;
		switch (settingsNum)
		{
		case 0:		//still
			textSpeedMult = 0f;
			break;
		case 1:		//fast
			textSpeedMult = 1.4f;
			break;
		case 3:		//slow
			textSpeedMult = 0.6f;
			break;
		}
		
		// The judge panel title is set once here; the panel itself is shown by EMCEE_INTRO.
		commonScreenObject.findChild(judgeRoot, "JudgePanel_image/Judges_title").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText04");
		
		// Slide 0 is TITLE, which clears any old slide object and opens the continue click with no
		// delay.
		displayShowdown(currSlideIndex);
	}
	
	/// <summary>
	/// Space mirrors a click on Showdown_button: while typing it completes the line, afterwards it
	/// advances only if continueIndex has been opened for the current slide.
	/// </summary>
	void Update()
	{
		if (clickState != string.Empty) {
			if (Input.GetKeyDown(KeyCode.Space))
			{
				if (clickState == "TYPE")  //make text show complete without waiting
				{
					isForceJump = true;
				}
				else if (clickState == "CLICK")
				{
					// The equality check stops a second press from skipping a slide before its own
					// text and delay have finished.
					if (continueIndex == currSlideIndex) {
						audioController.playClickAudio();
						currSlideIndex++;
						displayShowdown(currSlideIndex);  //don't advance index if text is still playing
					}
				}
			}
		}
	}

	/// <summary>
	/// Routes UI clicks by object name. Fixed names are checked first; any other name is split on
	/// '_' and dispatched on its prefix, with the suffix parsed as an int, so ShowdownItem_3
	/// selects the third slot of the current page and Catchphrase_2 picks phrase 2.
	/// </summary>
	public void processClick(GameObject clickObj)
	{
		string objName = clickObj.name;
		
		switch (objName) {
		case "Showdown_button":
			if (clickState == "TYPE")  //make text show complete without waiting
			{
				isForceJump = true;
			}
			else if (clickState == "CLICK")
			{
				if (continueIndex == currSlideIndex) {
					audioController.playClickAudio();
					currSlideIndex++;
					displayShowdown(currSlideIndex);  //don't advance index if text is still playing
				}
			}
			break;
		// Confirms the recipe on the selection slide. That slide never opens a continue click, so
		// this button is its only way forward, and updateDishQualityCheck enables it only when the
		// ingredient check passes.
		case "ShowdownSelect_button":
			audioController.playClickAudio();
			currSlideIndex++;
			displayShowdown(currSlideIndex);
			break;
		case "PagePrev_button":
			audioController.playClickAudio();
			navigateList(-1);
			break;
		case "PageNext_button":
			audioController.playClickAudio();
			navigateList(1);
			break;
		// Clicking the bat scores a hit or a miss only while it is on screen; doMinigameAction
		// ignores the click otherwise.
		case "Minigame_model":
			audioController.playClickAudio();
			doMinigameAction();
			break;
		default:
			string[] objArray = objName.Split('_');
			
			switch (objArray[0]) {
			// Catchphrase buttons exist only when PLAYER_INTRO offered two phrases; the number
			// chosen is used by OPPONENT_INTRO, which this click opens at once.
			case "Catchphrase":
				audioController.playClickAudio();
				catchphraseChoice = CommonAPI.parseInt(objArray[1]);
				currSlideIndex++;
				displayShowdown(currSlideIndex);
				break;
			case "ShowdownItem":
				audioController.playClickAudio();
				int itemChoice = CommonAPI.parseInt(objArray[1]);
				selectListItem(itemChoice);
				break;
			// The suffix is the dish's ingredient index; each click moves that slot to the next
			// quality the player can still cover.
			case "PrimaryQuality":
				audioController.playClickAudio();
				int selectIndex = CommonAPI.parseInt(objArray[1]);
				toggleIngredientQualityList(selectIndex);
				break;
			// The suffix after filterItem_ is the filter name stored in filterList.
			case "filterItem":
				audioController.playClickAudio();
				filterAction(clickObj);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Shows hover tooltips for ingredient slots and recipe slots. For ingredient buttons the
	/// suffix is the dish's ingredient index; primary ingredients list the player's stock at each
	/// of the three qualities, secondary ones a single count.
	/// </summary>
	public void processTooltip(GameObject hoverObj)
	{
		string hoverName = hoverObj.name;
		
		string[] ingArray = hoverName.Split('_');
		switch (ingArray[0]) {
		case "SecondaryIng":
		case "PrimaryQuality":
			// Placeholder buttons carry index -1, which is never a dish key, so
			// getIngredientByIndex hands back a new empty IngredientV3 for them.
			int selectIndex = CommonAPI.parseInt(ingArray[1]);
			
			IngredientV3 selectIng = getIngredientByIndex(selectIndex);
			string ingType = selectIng.getIngredientType();
			if (ingType == "PRIMARY") {
				List<string> gdKeyList = new List<string>();
				List<string> dynTextList = new List<string>();
				gdKeyList.Add("[ingName]");
				dynTextList.Add(selectIng.getIngredientName());
				gdKeyList.Add("[epicCount]");
				dynTextList.Add(player.getPlayerIngredientCount(selectIng.getIngredientRefId(), IngredientQuality.High).ToString());
				gdKeyList.Add("[goodCount]");
				dynTextList.Add(player.getPlayerIngredientCount(selectIng.getIngredientRefId(), IngredientQuality.Mid).ToString());
				gdKeyList.Add("[okayCount]");
				dynTextList.Add(player.getPlayerIngredientCount(selectIng.getIngredientRefId(), IngredientQuality.Low).ToString());
				CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("ingTooltip", gdKeyList, dynTextList), false, TooltipDirection.TooltipDirectionNone);
			}
			else {
				List<string> gdKeyList = new List<string>();
				List<string> dynTextList = new List<string>();
				gdKeyList.Add("[ingName]");
				dynTextList.Add(selectIng.getIngredientName());
				gdKeyList.Add("[ingCount]");
				dynTextList.Add(player.getPlayerIngredientCount(selectIng.getIngredientRefId(), IngredientQuality.None).ToString());
				CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", gdKeyList, dynTextList), false, TooltipDirection.TooltipDirectionNone);
			}
			break;
			// The suffix is the 1-based slot on the current page; getListItem returns an empty
			// Recipe for slots past the end of the list.
			case "ShowdownItem":
				int selectRes = CommonAPI.parseInt(ingArray[1]);
				Recipe recShow = getListItem(selectRes);
				CustomTooltip.Show(recShow.getRecipeName(), false, TooltipDirection.TooltipDirectionNone);
				break;
		}
	}
	
	/// <summary>
	/// Grows the judge's Pref_bg panel to full size or shrinks it to nothing over 0.3 s, starting
	/// from its current scale so an interrupted tween continues smoothly.
	/// </summary>
	private void showHideJudgePref(int judgeIndex, bool isShow)
	{
		GameObject slideObj = judgePosTweenList[judgeIndex].gameObject;
		TweenScale scaleTween = commonScreenObject.findChild(slideObj, "Pref_bg").GetComponent<TweenScale>();
		if (isShow)
		{
			commonScreenObject.tweenScale(scaleTween, scaleTween.transform.localScale, Vector3.one, 0.3f);
		}
		else
		{
			commonScreenObject.tweenScale(scaleTween, scaleTween.transform.localScale, Vector3.zero, 0.3f);
		}
	}

	/// <summary>
	/// Hover feedback for the bat, the judge seats and the filter buttons; the exit branch undoes
	/// whatever the enter branch changed.
	/// </summary>
	public void processHover(GameObject hoverObj, bool isOver)
	{
		if (isOver)
		{
			switch (hoverObj.name) {
				case "Minigame_model":
					// The hover circle is started only while the bat is clickable, whereas leaving
					// stops it regardless.
					if (isMinigameAction) {
						Transform paParent = commonScreenObject.findChild(currSlideObj, "Minigame_model");
						if (paParent != null) {
							commonScreenObject.findChild(paParent.gameObject, "batPig_hoverCircle").GetComponent<ParticleSystem>().Play();
						}
					}
					break;
				default:
					string[] objArray = hoverObj.name.Split('_');
					switch (objArray[0]) {
					case "ShowdownJudge":
						// Hover names are 1-based (ShowdownJudge_1 to 3) while judge seats are
						// 0-based.
						int judgeIndex = CommonAPI.parseInt(objArray[1]) - 1;
						showHideJudgePref(judgeIndex, true);
						break;
					case "filterItem":
						hoverObj.GetComponent<UISprite>().spriteName = "bottompanel-primaryingredientboxhover";
						commonScreenObject.findChild(hoverObj, "filter_overlay").gameObject.SetActive(false);
						break;
					}
					break;
			}
		}
		else
		{
			switch (hoverObj.name) {
				case "Minigame_model":
					Transform paParent = commonScreenObject.findChild(currSlideObj, "Minigame_model");
					if (paParent != null) {
						commonScreenObject.findChild(paParent.gameObject, "batPig_hoverCircle").GetComponent<ParticleSystem>().Stop();
					}
					break;
				default:
					string[] objArray = hoverObj.name.Split('_');
					switch (objArray[0]) {
					case "ShowdownJudge":
						int judgeIndex = CommonAPI.parseInt(objArray[1]) - 1;
						showHideJudgePref(judgeIndex, false);
						break;
					// On exit the look depends on whether the filter is active, so a selected
					// filter keeps its selected sprite after the pointer leaves.
					case "filterItem":
						if (filterList.Contains(objArray[1])) {
							hoverObj.GetComponent<UISprite>().spriteName = "filters-selected";
							commonScreenObject.findChild(hoverObj, "filter_overlay").gameObject.SetActive(false);
						}
						else {
						    hoverObj.GetComponent<UISprite>().spriteName = "filters-notselected";
							commonScreenObject.findChild(hoverObj, "filter_overlay").gameObject.SetActive(true);
						}
						break;
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Maps a dish ingredient index to its ingredient data through the refId stored in displayDish;
	/// an unknown index gives a new empty IngredientV3 instead of throwing.
	/// </summary>
	public IngredientV3 getIngredientByIndex(int aIndex)
	{
		Dictionary<int, Hashtable>ingQualityList = new Dictionary<int, Hashtable>();
		ingQualityList = displayDish.getIngredientList();
		if (ingQualityList.ContainsKey(aIndex))
		{
			Hashtable ingRes = ingQualityList[aIndex];
			string ingId = ingRes["refId"].ToString();
			IngredientV3 ingStr = gameData.getIngredientByRefId(ingId);
			return ingStr;
		}
		else
		{
			return new IngredientV3();
		}
	}
	
	/// <summary>
	/// Re-applies the selected look to filterItem_&lt;name&gt; for every name still in filterList.
	/// It is needed because each selection slide is a fresh instance whose filter buttons start
	/// unselected; it does nothing when no filter is set.
	/// </summary>
	public void setFilter() {
		if (filterList.Count > 0) {
			GameObject filterRoot = commonScreenObject.findChild(currSlideObj, "Filter_root").gameObject;
			commonScreenObject.findChild(filterRoot, "filter_title").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText05");
			for (int i = 0; i < filterList.Count; i++) {
				GameObject fltObj = commonScreenObject.findChild(filterRoot, "filterItem_" + filterList[i]).gameObject;
				fltObj.GetComponent<UISprite>().spriteName = "filters-selected";
				commonScreenObject.findChild(fltObj, "filter_overlay").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Toggles one filter and rebuilds the list from page 1, since the old page number may not
	/// exist in the newly filtered list.
	/// </summary>
	public void filterAction(GameObject filterItem) {
		string filterName = filterItem.name.Split('_')[1];
		if (!filterList.Contains(filterName))
		{
			filterList.Add(filterName);
			filterItem.GetComponent<UISprite>().spriteName = "filters-selected";
			commonScreenObject.findChild(filterItem, "filter_overlay").gameObject.SetActive(false);
		}
		else
		{
			filterList.Remove(filterName);
			filterItem.GetComponent<UISprite>().spriteName = "filters-notselected";
			commonScreenObject.findChild(filterItem, "filter_overlay").gameObject.SetActive(true);
		}
		
		listPage = 1;
		showList();
	}

	/// <summary>
	/// Rebuilds the current page of the filtered recipe list, then the info panel. With 25 recipes
	/// there are ceil(25/12) = 3 pages and page 2 shows list entries 12..23; slots past the end get
	/// the empty-cross sprite and are disabled, so they can't be clicked.
	/// </summary>
	public void showList()
	{
		List<Recipe> recipeList = player.getFilteredRecipeList(filterList, true, false, true);
		listItemNum = recipeList.Count;		
		
		// Page buttons are hidden when everything fits on one page, and also when the filtered
		// list is empty and the total is 0.
		if (getListPageTotal() < 2) {
			commonScreenObject.findChild(currSlideObj, "ShowdownList_root/PagePrev_button").gameObject.SetActive(false);
			commonScreenObject.findChild(currSlideObj, "ShowdownList_root/PageNext_button").gameObject.SetActive(false);
		}
		else {
			commonScreenObject.findChild(currSlideObj, "ShowdownList_root/PagePrev_button").gameObject.SetActive(true);
			commonScreenObject.findChild(currSlideObj, "ShowdownList_root/PageNext_button").gameObject.SetActive(true);
		}
		commonScreenObject.findChild(currSlideObj, "ShowdownList_root/PageNum_label").GetComponent<UILabel>().text = listPage + "/" + getListPageTotal();
		// Opening a page resets the selection to its first recipe, so the info panel always shows
		// something on the visible page.
		int currPageIndex = (listPage - 1) * pageItemNum;
		displayIndex = currPageIndex;
		for (int i=0; i<pageItemNum; i++)
		{
			GameObject bbListObj = commonScreenObject.findChild(currSlideObj, "ShowdownList_root/ShowdownItem_" + (i + 1)).gameObject;
			if (currPageIndex + i < recipeList.Count)
			{
				Recipe recDisplayItem = recipeList[currPageIndex + i];
				commonScreenObject.findChild(bbListObj, "Item_sprite").GetComponent<UISprite>().spriteName = recDisplayItem.getAssetName();
				bbListObj.GetComponent<UIButton>().isEnabled = true;
			}
			else
			{   //warning, temporary icon
				commonScreenObject.findChild(bbListObj, "Item_sprite").GetComponent<UISprite>().spriteName = "empty-cross";
				bbListObj.GetComponent<UIButton>().isEnabled = false;
			}
		}
		showRecipeDetails();
	}
	
	/// <summary>
	/// Enables the cook button only when checkQualityList reports anything other than INCOMPLETE or
	/// INSUFFICIENT; both failures show the same warning text.
	/// </summary>
	public void updateDishQualityCheck()
	{
		UIButton selectButton = commonScreenObject.findChild(currSlideObj, "Info_bg/ShowdownSelect_button").GetComponent<UIButton>();
		UILabel selectLabel = commonScreenObject.findChild(currSlideObj, "Info_bg/SelectWarning_label").GetComponent<UILabel>();
		
		string checkStat = checkQualityList();
		if (checkStat == "INCOMPLETE")
		{   //some quality is none
			selectButton.isEnabled = false;
			selectLabel.text = gameData.getTextByRefId("notEnoughIngWarningText");
		}
		else if (checkStat == "INSUFFICIENT")
		{   //insufficient ing are selected
			selectButton.isEnabled = false;
			selectLabel.text = gameData.getTextByRefId("notEnoughIngWarningText");
		}
		else
		{
			selectButton.isEnabled = true;
			selectLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Splits the dish's ingredient check list by type and asks the player model about each half
	/// separately, passing false for primaries and true for secondaries. The primary result is
	/// returned unless it is "PASS", so a primary failure hides any secondary one.
	/// </summary>
	public string checkQualityList()
	{
		List<Hashtable>ingCheckList = new List<Hashtable>();
		ingCheckList = displayDish.getPlayerIngredientCheckList();
		
		List<Hashtable>checkList1 = new List<Hashtable>();   //primary list
		List<Hashtable>checkList2 = new List<Hashtable>();   //secondary list
		
		foreach (Hashtable qlRes in ingCheckList)
		{
			string checkId = qlRes["refId"].ToString();
			if (gameData.getIngredientByRefId(checkId).getIngredientType() == "PRIMARY") {
				checkList1.Add(qlRes);
			}
			else {
				checkList2.Add(qlRes);
			}
		}
		
		string checkVal1 = player.checkPlayerHasIngredients(checkList1, false);   //primary list
		string checkVal2 = player.checkPlayerHasIngredients(checkList2, true);   //secondary list
		
		if (checkVal1 != "PASS") {
			return checkVal1;
		}
		else {
			return checkVal2;
		}
	}
	
	/// <summary>
	/// Fills the info panel for the recipe at displayDish's list position: name, rank range, meal
	/// icon, 3D model and the ingredient buttons. It re-queries the filtered list rather than
	/// caching it, so it must be called with the same filterList that showList used.
	/// </summary>
	private void showRecipeDetails()
	{
		List<Recipe> recipeList = player.getFilteredRecipeList(filterList, true, false, true);
		
		GameObject infoRoot = commonScreenObject.findChild(currSlideObj, "Info_bg").gameObject;
		UILabel infoName = commonScreenObject.findChild(infoRoot, "Name_base/DishName").GetComponent<UILabel>();
		UILabel infoRankLow = commonScreenObject.findChild(infoRoot, "Rank_base/RankLow").GetComponent<UILabel>();
		UILabel infoRankLowSuper = commonScreenObject.findChild(infoRankLow.gameObject, "RankLow_superscript").GetComponent<UILabel>();
		UILabel infoRankHigh = commonScreenObject.findChild(infoRoot, "Rank_base/RankHigh").GetComponent<UILabel>();
		UILabel infoRankHighSuper = commonScreenObject.findChild(infoRankHigh.gameObject, "RankHigh_superscript").GetComponent<UILabel>();
		UISprite infoMealIcon = commonScreenObject.findChild(infoRoot, "ItemPanel/PhaseIcon").GetComponent<UISprite>();
		GameObject infoItemObj = commonScreenObject.findChild(infoRoot, "ItemPanel/ModelRoot").gameObject;
		UIButton selectButton = commonScreenObject.findChild(infoRoot, "ShowdownSelect_button").GetComponent<UIButton>();
		commonScreenObject.findChild(selectButton.gameObject, "ShowdownSelect_label").GetComponent<UILabel>().text = CommonAPI.toUpper(gameData.getTextByRefId("cook"));
		
		// Restarts the model's spin tween so each newly shown dish begins from the same angle.
		infoItemObj.GetComponent<TweenRotation>().ResetToBeginning();
		
		GameObject bbQualityListRoot = commonScreenObject.findChild(infoRoot, "Ingredient_root/QualitySelect_root").gameObject;
		bbQualityListRoot.SetActive(true);
		GameObject bbSecondaryIngListRoot = commonScreenObject.findChild(infoRoot, "Ingredient_root/Secondary_root").gameObject;
		bbSecondaryIngListRoot.SetActive(true);
		
		// With an empty filtered list every info child except the warning label is hidden, the
		// label gets the filter warning, and the method returns before updateDishQualityCheck
		// runs.
		if (recipeList.Count > 0) {
			for (int i = 0; i < infoRoot.transform.childCount; i++) {
				GameObject infoObj = infoRoot.transform.GetChild(i).gameObject;
				if (infoObj.name != "SelectWarning_label") {
					infoObj.SetActive(true);
				}
			}
		}
		else
		{
			for (int i = 0; i < infoRoot.transform.childCount; i++) {
				GameObject infoObj = infoRoot.transform.GetChild(i).gameObject;
				if (infoObj.name == "SelectWarning_label") {
					infoObj.GetComponent<UILabel>().text = gameData.getTextByRefId("filterWarningText");
				}
				else {
					infoObj.SetActive(false);
				}
			}
			return;
		}
		
		// Only the slot holding displayIndex on this page is highlighted: displayIndex 14 gives 14
		// % 12 = 2, which is ShowdownItem_3.
		if (recipeList.Count > displayIndex)
		{
			for (int i=0; i<pageItemNum; i++)
			{
				if (i == displayIndex % pageItemNum)   //highlight
				{
					commonScreenObject.findChild(currSlideObj, "ShowdownList_root/ShowdownItem_" + (i + 1)).GetComponent<UIButton>().normalSprite = "showdown-boxleftselect";
				}
				else
				{
					commonScreenObject.findChild(currSlideObj, "ShowdownList_root/ShowdownItem_" + (i + 1)).GetComponent<UIButton>().normalSprite = "showdown-boxleft";
				}
			}
			
			Recipe recDisplayItem = recipeList[displayIndex];
			// A new Dish is built on every selection, discarding qualities chosen for the previous
			// recipe; makeIngredientQualityList then rebuilds the slot buttons from its ingredient
			// list.
			displayDish = new Dish(player.getNextDishId(), recDisplayItem.getRecipeRefId(), recDisplayItem.getRecipeName(), recDisplayItem.getRecipeDesc());		
			displayDish.setIngredientListFromRecipe(recDisplayItem.getIngredientList());
			makeIngredientQualityList(bbQualityListRoot, bbSecondaryIngListRoot);
		
			infoName.text = recDisplayItem.getRecipeName();
			commonScreenObject.SetRankText(recDisplayItem.getScoreMin(), infoRankLow, infoRankLowSuper);
			// The rank labels and their superscripts take gradient and outline colours derived
			// from the rank text that SetRankText has just written.
			Dictionary<string, Color> rankLowColor = CommonAPI.convertRankToEffectColor(infoRankLow.text);
			infoRankLow.gradientTop = rankLowColor["gradTop"];
			infoRankLow.gradientBottom = rankLowColor["gradBot"];
			infoRankLow.effectColor = rankLowColor["effect"];
			infoRankLowSuper.gradientTop = rankLowColor["gradTop"];
			infoRankLowSuper.gradientBottom = rankLowColor["gradBot"];
			infoRankLowSuper.effectColor = rankLowColor["effect"];
			commonScreenObject.SetRankText(recDisplayItem.getScoreMax(), infoRankHigh, infoRankHighSuper);
			Dictionary<string, Color> rankHighColor = CommonAPI.convertRankToEffectColor(infoRankHigh.text);
			infoRankHigh.gradientTop = rankHighColor["gradTop"];
			infoRankHigh.gradientBottom = rankHighColor["gradBot"];
			infoRankHigh.effectColor = rankHighColor["effect"];
			infoRankHighSuper.gradientTop = rankHighColor["gradTop"];
			infoRankHighSuper.gradientBottom = rankHighColor["gradBot"];
			infoRankHighSuper.effectColor = rankHighColor["effect"];
			
			List<DayPhase> resPref = recDisplayItem.getMealPreference();
			infoMealIcon.gameObject.SetActive(true);
			// Icon choice: no preference hides it, two preferences use the combined icon,
			// otherwise the first preference decides.
			if (resPref.Count == 0)
			{
				infoMealIcon.gameObject.SetActive(false);
			}
			else if (resPref.Count == 2)
			{
				infoMealIcon.spriteName = "lunchdinner-icon";
			}
			else if (resPref[0] == DayPhase.Lunch)
			{
				infoMealIcon.spriteName = "lunch-icon";
			}
			else if (resPref[0] == DayPhase.Dinner)
			{
				infoMealIcon.spriteName = "dinner-icon";
			}
			
			// The previous dish model is destroyed immediately before the new one is created, so
			// ModelRoot holds one ItemModel at a time.
			if (infoItemObj.transform.childCount != 0)
			{
				commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(infoItemObj, "ItemModel").gameObject);
			}
			commonScreenObject.createPrefab(infoItemObj, "ItemModel", "Models/Dishes/" + recDisplayItem.getAssetName());
		}
		else
		{
			// Reached when displayIndex lies beyond the list; the cook button is disabled before
			// the shared check below runs.
			selectButton.isEnabled = false;
			infoMealIcon.gameObject.SetActive(false);
		}
		updateDishQualityCheck();
	}
	
	/// <summary>
	/// Shrinks the selected dish model to zero; closeShutter calls this while the selection slide
	/// still exists.
	/// </summary>
	private void hideSelectDishModel()
	{
		GameObject itemModel = commonScreenObject.findChild(currSlideObj, "Info_bg/ItemPanel/ModelRoot").gameObject;
		if (itemModel != null) {
			commonScreenObject.tweenScale(itemModel.GetComponent<TweenScale>(), itemModel.transform.localScale, Vector3.zero, 0.3f);
		}
	}
	
	/// <summary>
	/// Rebuilds the ingredient buttons for displayDish: one quality button per primary slot, one
	/// image per secondary slot, then disabled placeholders until the primary row has three
	/// buttons. It also replaces ingredientQualityObjList, so the old buttons can't be reached
	/// afterwards.
	/// </summary>
	public void makeIngredientQualityList(GameObject aQualitySelectRoot, GameObject aSecondaryRoot)
	{
		// DestroyImmediate is required here: Unity's Destroy only removes objects at the end of
		// the frame, so childCount would never fall and this loop would not end.
		while (aQualitySelectRoot.transform.childCount > 0)
		{
			GameObject dmgObj = aQualitySelectRoot.transform.GetChild(0).gameObject;
			if (dmgObj != null)
			{
				DestroyImmediate(dmgObj);
			}
		}
		
		while (aSecondaryRoot.transform.childCount > 0)
		{
			GameObject dmgObj = aSecondaryRoot.transform.GetChild(0).gameObject;
			if (dmgObj != null)
			{
				DestroyImmediate(dmgObj);
			}
		}
		
		Dictionary<int, Hashtable>ingQualityList = new Dictionary<int, Hashtable>();
		ingQualityList = displayDish.getIngredientList();
		ingredientQualityObjList = new Dictionary<int, GameObject>();
		
		GameObject ingObj;
		int primaryCount = 0;
		int secondaryCount = 0;
		Dictionary<string, int>secondaryCheck = new Dictionary<string, int>();
		foreach (int ingIndex in ingQualityList.Keys)
		{
			Hashtable ingRes = ingQualityList[ingIndex];
			string ingId = ingRes["refId"].ToString();
			IngredientV3 ingStr = gameData.getIngredientByRefId(ingId);
			if (ingStr.getIngredientType() == "PRIMARY") {
				primaryCount++;
				// Button names carry the dish's ingredient index so clicks, hovers and
				// checkAvailability can map the button back to its slot.
				ingObj = Instantiate(baseQualityButtonUIObj) as GameObject;
			    ingObj.name = "PrimaryQuality_" + ingIndex;
			    ingObj.transform.parent = aQualitySelectRoot.transform;
				ingObj.transform.localScale = Vector3.one;
				ingObj.transform.localPosition = Vector3.zero;
				CommonAPI.ReplaceAllFonts(ingObj);
				
				commonScreenObject.findChild(ingObj, "Quality_Icon").GetComponent<UISprite>().spriteName = ingStr.getAssetName();
				ingObj.GetComponent<UISprite>().spriteName = "showdown-boxright";
				commonScreenObject.findChild(ingObj, "Quality_base").gameObject.SetActive(false);
				commonScreenObject.findChild(ingObj, "Quality_overlay").gameObject.SetActive(true);
				commonScreenObject.findChild(ingObj, "None_img").gameObject.SetActive(false);
				ingredientQualityObjList.Add(ingIndex, ingObj);
				
				// Passes an empty dictionary as the second argument, whereas
				// toggleIngredientQualityList passes the dish's own list.
				List<IngredientQuality> ingStockList = player.getIngredientAvailableQuality(ingId, new Dictionary<int, Hashtable>());
				if (ingStockList.Count > 0) {
					ingObj.GetComponent<UIButton>().isEnabled = true;
					ingObj.GetComponent<UISprite>().color = Color.white;
					
					// The three quality entries get the slot index appended, e.g. QLv_Epic_4 for
					// slot 4, which is the name checkAvailability looks up.
					GameObject pbRenameObj;
					pbRenameObj = commonScreenObject.findChild(ingObj, "QualityList/QLv_Epic").gameObject;
				    pbRenameObj.name = pbRenameObj.name + "_" + ingIndex;
					pbRenameObj = commonScreenObject.findChild(ingObj, "QualityList/QLv_Good").gameObject;
				    pbRenameObj.name = pbRenameObj.name + "_" + ingIndex;
					pbRenameObj = commonScreenObject.findChild(ingObj, "QualityList/QLv_Okay").gameObject;
				    pbRenameObj.name = pbRenameObj.name + "_" + ingIndex;
					
					// autoChoose preselects the best quality the player can still cover for this
					// slot.
					checkAvailability(ingIndex, true);
				}
				else {
					// Without stock the button stays enabled but keeps the overlay look and no
					// quality is chosen, so the check below reports the dish as not ready.
					ingObj.GetComponent<UIButton>().isEnabled = true;   //guide works
				}
			}
			else {
				secondaryCount++;
				ingObj = Instantiate(baseSecondaryButtonUIObj) as GameObject;
			    ingObj.name = "SecondaryIng_" + ingIndex;
			    ingObj.transform.parent = aSecondaryRoot.transform;
				ingObj.transform.localScale = Vector3.one;
				ingObj.transform.localPosition = Vector3.zero;
				
				commonScreenObject.findChild(ingObj, "Secondary_img").GetComponent<UISprite>().spriteName = ingStr.getAssetName();
				commonScreenObject.findChild(ingObj, "Secondary_bg").GetComponent<UISprite>().spriteName = "showdown-boxright";
				CommonAPI.ReplaceAllFonts(ingObj);
				
				// Counts how many times this secondary ingredient has appeared so far; the nth use
				// shows as covered only if the player holds at least n. A recipe using the same
				// item twice with one in stock shows the first slot selected and the second with
				// the overlay.
				if (secondaryCheck.ContainsKey(ingId))
				{   //recount
					secondaryCheck[ingId]++;
				}
				else {
					secondaryCheck.Add(ingId, 1);
				}
				
				if (player.getPlayerIngredientCount(ingId, IngredientQuality.None) >= secondaryCheck[ingId])		
				{
					commonScreenObject.findChild(ingObj, "Secondary_bg").GetComponent<UISprite>().color = Color.white;
					commonScreenObject.findChild(ingObj, "Secondary_bg").GetComponent<UISprite>().spriteName = "showdown-boxrightselect";
				}
				else {
					commonScreenObject.findChild(ingObj, "Quality_overlay").gameObject.SetActive(true);
				}
			}
		}
		// Pads the primary row to three buttons; a recipe with one primary gets two disabled
		// PrimaryQuality_-1 placeholders showing None_img, and they are left out of
		// ingredientQualityObjList.
		while (primaryCount < 3) {
			primaryCount++;
			ingObj = Instantiate(baseQualityButtonUIObj) as GameObject;
		    ingObj.name = "PrimaryQuality_-1";
		    ingObj.transform.parent = aQualitySelectRoot.transform;
			ingObj.transform.localScale = Vector3.one;
			ingObj.transform.localPosition = Vector3.zero;
			CommonAPI.ReplaceAllFonts(ingObj);
			
			ingObj.GetComponent<UIButton>().isEnabled = false;
			commonScreenObject.findChild(ingObj, "Quality_Icon").GetComponent<UISprite>().spriteName = string.Empty;
			ingObj.GetComponent<UISprite>().spriteName = "showdown-boxright";
			commonScreenObject.findChild(ingObj, "Quality_base").gameObject.SetActive(false);
			commonScreenObject.findChild(ingObj, "Quality_overlay").gameObject.SetActive(true);
			commonScreenObject.findChild(ingObj, "None_img").gameObject.SetActive(true);
		}
		
		UIGrid qualityGrid = aQualitySelectRoot.GetComponent<UIGrid>();
		qualityGrid.enabled = true;
		qualityGrid.Reposition();
		UIGrid secondaryGrid = aSecondaryRoot.GetComponent<UIGrid>();
		secondaryGrid.enabled = true;
		secondaryGrid.Reposition();
		// With no secondary ingredients the quality grid is centred; otherwise it shifts 70 units
		// left to leave room for the secondary row.
		if (aSecondaryRoot.transform.childCount == 0) {
			qualityGrid.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else {
			qualityGrid.transform.localPosition = new Vector3(-70f, 0f, 0f);
		}
	}
	
	/// <summary>
	/// Toggles the quality dropdown for slot tIndex and closes any other dropdown that is open.
	/// Before a closed dropdown opens, checkAvailability refreshes which qualities are enabled.
	/// </summary>
	public void openIngredientQualityList(int tIndex, bool ui)
	{
		if (getIngredientByIndex(tIndex).checkStockAmt(IngredientQuality.None, 1))
		{
			foreach (GameObject ingObj in ingredientQualityObjList.Values)
			{
				QualityListTweenController ingPBCont = commonScreenObject.findChild(ingObj, "QualityList").GetComponent<QualityListTweenController>();
				
				string qualityBtnName = ingObj.name;
				int buttonIndex = CommonAPI.parseInt(qualityBtnName.Split('_')[1]);
				
				if (buttonIndex == tIndex)
				{
					if (!ingPBCont.isShown()) {
						checkAvailability(tIndex);
					}
					ingPBCont.toggleTween();
				}
				else
				{
					if (ingPBCont.isShown()) {
						ingPBCont.toggleTween();
					}
				}
			}
		}
	}

	/// <summary>
	/// Enables each quality button for slot tIndex only if the player's stock at that quality
	/// exceeds the number of other slots of the same ingredient already set to it. With slots 0 and
	/// 1 sharing an ingredient, slot 0 on High and stock of 1 High and 2 Mid, slot 1 gets High off
	/// (1 &gt; 1 is false) and Mid on (2 &gt; 0).
	/// </summary>
	private void checkAvailability(int tIndex, bool autoChoose = false)
	{
		Dictionary<int, Hashtable>ingQualityList = new Dictionary<int, Hashtable>();
		ingQualityList = displayDish.getIngredientList();
		string ingId = ingQualityList[tIndex]["refId"].ToString();
		if (ingQualityList.ContainsKey(tIndex))
		{
			int epicCheckCount = 0;
			int goodCheckCount = 0;
			int okayCheckCount = 0;
			foreach (Hashtable checkRes in ingQualityList.Values)
			{
				// The slot's own entry is skipped through its stored index field, so its current
				// quality doesn't count against itself.
				if ((checkRes["refId"].ToString() == ingId) && (CommonAPI.parseInt(checkRes["index"].ToString()) != tIndex))
				{
					IngredientQuality qlCheck = CommonAPI.convertStringToIngredientQuality(checkRes["quality"].ToString());
					switch (qlCheck) {
						case IngredientQuality.High:
							epicCheckCount++;
							break;
						case IngredientQuality.Mid:
							goodCheckCount++;
							break;
						case IngredientQuality.Low:
							okayCheckCount++;
							break;
					}
				}
			}
			
			bool isEpicOk = player.getPlayerIngredientCount(ingId, IngredientQuality.High) > epicCheckCount;
			bool isGoodOk = player.getPlayerIngredientCount(ingId, IngredientQuality.Mid) > goodCheckCount;
			bool isOkayOk = player.getPlayerIngredientCount(ingId, IngredientQuality.Low) > okayCheckCount;
			commonScreenObject.findChild(ingredientQualityObjList[tIndex], "QualityList/QLv_Epic_" + tIndex).GetComponent<UIButton>().isEnabled = isEpicOk;
			commonScreenObject.findChild(ingredientQualityObjList[tIndex], "QualityList/QLv_Good_" + tIndex).GetComponent<UIButton>().isEnabled = isGoodOk;
			commonScreenObject.findChild(ingredientQualityObjList[tIndex], "QualityList/QLv_Okay_" + tIndex).GetComponent<UIButton>().isEnabled = isOkayOk;
			
			// autoChoose picks High, then Mid, then Low, the first one still available; with none
			// available the button is disabled and reverts to the overlay look.
			if (autoChoose) {
				commonScreenObject.findChild(ingredientQualityObjList[tIndex], "Quality_base").gameObject.SetActive(true);
				commonScreenObject.findChild(ingredientQualityObjList[tIndex], "Quality_overlay").gameObject.SetActive(false);
				UISprite qlSprite = commonScreenObject.findChild(ingredientQualityObjList[tIndex], "Quality_base").GetComponent<UISprite>();
				UILabel qlText = commonScreenObject.findChild(qlSprite.gameObject, "Quality_label").GetComponent<UILabel>();
				if (isEpicOk) {
					// The quality is stored as an IngredientQuality value; readers get it back
					// through ToString and convertStringToIngredientQuality.
					ingQualityList[tIndex]["quality"] = IngredientQuality.High;
					qlSprite.spriteName = "qualitybase-epic";
					qlText.color = CommonAPI.getIngredientQualityColor(IngredientQuality.High);
					qlText.text = gameData.getTextByRefId("qualityHigh");
					ingredientQualityObjList[tIndex].GetComponent<UISprite>().spriteName = "showdown-boxrightselect";
				}
				else if (isGoodOk) {
					ingQualityList[tIndex]["quality"] = IngredientQuality.Mid;
					qlSprite.spriteName = "qualitybase-good";
					qlText.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Mid);
					qlText.text = gameData.getTextByRefId("qualityMid");
					ingredientQualityObjList[tIndex].GetComponent<UISprite>().spriteName = "showdown-boxrightselect";
				}
				else if (isOkayOk) {
					ingQualityList[tIndex]["quality"] = IngredientQuality.Low;
					qlSprite.spriteName = "qualitybase-okay";
					qlText.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Low);
					qlText.text = gameData.getTextByRefId("qualityLow");
					ingredientQualityObjList[tIndex].GetComponent<UISprite>().spriteName = "showdown-boxrightselect";
				}
				else {
					qlText.text = string.Empty;
					ingredientQualityObjList[tIndex].GetComponent<UIButton>().isEnabled = false;
					commonScreenObject.findChild(ingredientQualityObjList[tIndex], "Quality_base").gameObject.SetActive(false);
					commonScreenObject.findChild(ingredientQualityObjList[tIndex], "Quality_overlay").gameObject.SetActive(true);
				}
				qlText.gameObject.SetActive(true);
				commonScreenObject.tweenAlpha(qlText.GetComponent<TweenAlpha>(), 0f, 1f, 0.2f);
			}
		}
	}
	
	/// <summary>
	/// Builds a plain-text summary of a recipe: name, description, meal preferences joined with
	/// commas, each ingredient with its count, and the rank range from minimum to maximum score.
	/// </summary>
	private string getRecipeDetails(Recipe recipeShow)
	{
		string infoDetails = string.Empty;
		infoDetails = recipeShow.getRecipeName();
		infoDetails += "\n" + recipeShow.getRecipeDesc();
		
		List<DayPhase> recipePref = recipeShow.getMealPreference();
		string prefList = string.Empty;
		foreach (DayPhase recPref in recipePref)
		{
			if (prefList != string.Empty) {
				prefList += ", ";
			}
			prefList += recPref;
		}
		infoDetails += "\n\n" + gameData.getTextByRefId("suitableForDetailText") + prefList;
		
		infoDetails += "\n\n" + gameData.getTextByRefId("ingRequiredDetailText");
		List<Hashtable> ingReqs = recipeShow.getIngredientList();
		foreach (Hashtable ingRes in ingReqs)
		{
			string ingId = ingRes["refId"].ToString();
			string ingQl = ingRes["quality"].ToString();
			int ingCount = CommonAPI.parseInt(ingRes["count"].ToString());
			IngredientV3 ing = gameData.getIngredientByRefId(ingId);
			infoDetails += "\n" + ing.getIngredientName() + " x" + ingCount;
		}
		
		infoDetails += "\n\n" + gameData.getTextByRefId("scoreRangeDetailText") + CommonAPI.convertScoreToRank(recipeShow.getScoreMin()) + "~" + CommonAPI.convertScoreToRank(recipeShow.getScoreMax());
		
		return infoDetails;
	}
	
	/// <summary>
	/// aIndex is the 1-based slot on the page: slot 3 on page 2 gives displayIndex (2-1)*12 + 3 - 1
	/// = 14.
	/// </summary>
	public void selectListItem(int aIndex)
	{
		int startIndex = (listPage - 1) * pageItemNum;
		displayIndex = startIndex + aIndex - 1;
		showRecipeDetails();
	}
	
	/// <summary>
	/// Same slot mapping as selectListItem, but only reads the list; a slot past the end returns an
	/// empty Recipe instead of throwing.
	/// </summary>
	public Recipe getListItem(int aIndex)
	{
		int startIndex = (listPage - 1) * pageItemNum;
		List<Recipe> recipeList = player.getFilteredRecipeList(filterList, true, false, true);
		
		if (recipeList.Count > startIndex + aIndex - 1)
		{
			Recipe recipeShow = recipeList[startIndex + aIndex - 1];
			return recipeShow;
		}
		else
		{
			return new Recipe();
		}
	}
	
	/// <summary>
	/// Moves by aFlip pages and wraps round: next on the last of 3 pages goes to page 1, previous
	/// on page 1 goes to page 3.
	/// </summary>
	public void navigateList(int aFlip)
	{
		listPage += aFlip;
		int pageTotal = getListPageTotal();
		if (listPage > pageTotal){
			listPage = 1;
		}
		else if (listPage < 1) {
			listPage = pageTotal;
		}
		showList();
	}
	
	/// <summary>
	/// Rounds up, so 12 recipes make 1 page, 13 make 2 and 0 make 0.
	/// </summary>
	public int getListPageTotal()
	{
		int pageTotal = Mathf.CeilToInt((float)listItemNum / (float)pageItemNum);
		return pageTotal;
	}
	
	/// <summary>
	/// Cycles slot tIndex to the next quality the player can cover, updates its sprite and label,
	/// then re-runs the dish check so the cook button follows the new choice.
	/// </summary>
	public void toggleIngredientQualityList(int tIndex)
	{
		if (getIngredientByIndex(tIndex).checkStockAmt(IngredientQuality.None, 1))
		{
			Dictionary<int, Hashtable>ingQualityList = displayDish.getIngredientList();
			if (ingQualityList.ContainsKey(tIndex)) {
				List<IngredientQuality> ingStockList = player.getIngredientAvailableQuality(ingQualityList[tIndex]["refId"].ToString(), ingQualityList);
				IngredientQuality checkQuality = CommonAPI.convertStringToIngredientQuality(ingQualityList[tIndex]["quality"].ToString());
				if (ingStockList.Count > 0) {
					if (ingStockList.Contains(checkQuality)) {
						// Steps through the available qualities in list order and wraps: with
						// [High, Low] available, High moves to Low and Low wraps back to High.
						int nextQuality = ingStockList.IndexOf(checkQuality) + 1;
						if (nextQuality < ingStockList.Count) {
							ingQualityList[tIndex]["quality"] = ingStockList[nextQuality];
						}
						else {
							ingQualityList[tIndex]["quality"] = ingStockList[0];
						}
					}
					else {
						// A current quality that is no longer available falls back to the first
						// available one.
						ingQualityList[tIndex]["quality"] = ingStockList[0];
					}
				}
				
				IngredientQuality currQuality = CommonAPI.convertStringToIngredientQuality(ingQualityList[tIndex]["quality"].ToString());
				
				ingredientQualityObjList[tIndex].GetComponent<UISprite>().spriteName = "showdown-boxrightselect";
				UISprite qlSprite = commonScreenObject.findChild(ingredientQualityObjList[tIndex], "Quality_base").GetComponent<UISprite>();
				UILabel qlText = commonScreenObject.findChild(qlSprite.gameObject, "Quality_label").GetComponent<UILabel>();
				switch (currQuality) {
					case IngredientQuality.High:
						qlSprite.spriteName = "qualitybase-epic";
						break;
					case IngredientQuality.Mid:
						qlSprite.spriteName = "qualitybase-good";
						break;
					case IngredientQuality.Low:
						qlSprite.spriteName = "qualitybase-okay";
						break;
				}
				qlText.color = CommonAPI.getIngredientQualityColor(currQuality);
				qlText.text = gameData.getTextByRefId(CommonAPI.getIngredientQualityTextRefId(currQuality));
			}
			updateDishQualityCheck();
		}       		
	}
	
	
	//IEnumerators
	private IEnumerator showScoreList(List<int> aScoreList)
	{
		disableContinueCollider();
		float scoreTimer = 0f;
		float scoreDuration = UnityEngine.Random.Range(2f, 4f);
		audioController.playShowdownAudio("drum-rollLoop");
		
		// Decoy values one step from each real score, kept inside 1..10: a 1 becomes 2, a 10
		// becomes 9, anything else goes up or down by one at random.
		List<int> varList = new List<int>();
		foreach (int scoreRes in aScoreList)
		{
			if (scoreRes == 1) {
				varList.Add(2);
			}
			else if (scoreRes == 10) {
				varList.Add(9);
			}
			else if (CommonAPI.randomizeChance(0.5f)) {
				varList.Add(scoreRes + 1);
			}
			else {
				varList.Add(scoreRes - 1);
			}
		}
		
		// suppressLight is true because the loop below drives the background alpha itself.
		setSpotlight(new Vector3(590f, -465f, 0f), 0.4f, new Vector3(3f, 3f, 3f), true, false, true);
		while (scoreTimer < scoreDuration) {
			// The curve is keyed to a fixed 4 s rather than scoreDuration: at 2 s, log10(0.5 * 9 +
			// 1) = log10(5.5) ≈ 0.74, giving alpha ≈ 0.37, and it nears 0.5 only in the longest
			// rolls.
			float timerPercent = scoreTimer / 4f;
			float curve = Mathf.Log10(timerPercent * 9f + 1f);
			spotlightBg.GetComponent<UISprite>().alpha = curve * 0.5f;
			// On each 0.2 s tick every judge has a 30% chance to flip, showing its real score or
			// its decoy with equal odds. Indexes 0 to 2 assume aScoreList holds at least three
			// entries.
			for (int i=0; i<3; i++)
			{
				if (CommonAPI.randomizeChance(0.3f)) {
					if (CommonAPI.randomizeChance(0.5f)) {
						StartCoroutine(showJudgeScore(i, aScoreList[i], false));
					}
					else {
						StartCoroutine(showJudgeScore(i, varList[i], false));
					}
				}
			}
			scoreTimer += 0.2f;
			yield return new WaitForSeconds(0.2f);
		}
		audioController.stopShowdownAudio("drum-rollLoop");
		standbySpotlight();
		audioController.playShowdownAudio("drum-roll-end");
		// The final reveal always shows the real scores, with the isFinal scale pulse.
		StartCoroutine(showJudgeScore(0, aScoreList[0], true));
		StartCoroutine(showJudgeScore(1, aScoreList[1], true));
		StartCoroutine(showJudgeScore(2, aScoreList[2], true));
		yield return new WaitForSeconds(0.5f);
		
		// Moves on to the COMMENT or RESULT slide once the last reveal has had half a second.
		currSlideIndex++;
		displayShowdown(currSlideIndex);
	}
	
	/// <summary>
	/// Parks the spotlight mask off screen at normal scale and fades the background out, with no
	/// drift.
	/// </summary>
	private void standbySpotlight()
	{
		setSpotlight(new Vector3(-1500f, 1000f, 0f), 0.2f, Vector3.one, false, false);
	}
	
	/// <summary>
	/// Moves and scales the spotlight mask over aDuration and, unless suppressLight, fades the
	/// background to 0.5 (on) or 0 (off). On-screen targets also start a drift around the target
	/// once the move has finished.
	/// </summary>
	private void setSpotlight(Vector3 aFinal, float aDuration, Vector3 aScale, bool isOnscreen, bool isTurnOn, bool suppressLight = false)
	{
		if (!suppressLight) {
			if (isTurnOn) {
				commonScreenObject.tweenAlpha(spotlightBg.GetComponent<TweenAlpha>(), spotlightBg.GetComponent<UISprite>().alpha, 0.5f, 0.3f);
			}
			else {
				commonScreenObject.tweenAlpha(spotlightBg.GetComponent<TweenAlpha>(), spotlightBg.GetComponent<UISprite>().alpha, 0f, 0.1f);
			}
		}
		
		// Stops any running drift first so an old drift loop can't fight the new position tween.
		stopSpotlightDrift();
		commonScreenObject.tweenPosition(spotlightMask.GetComponent<TweenPosition>(), spotlightMask.transform.localPosition, aFinal, aDuration);
		commonScreenObject.tweenScale(spotlightMask.GetComponent<TweenScale>(), spotlightMask.transform.localScale, aScale, aDuration);
		
		if (isOnscreen) {
			StartCoroutine(driftSpotlight(aFinal, aDuration));
		}
	}
	
	private void stopSpotlightDrift()
	{
		isSpotlightDrift = false;
	}
	
	/// <summary>
	/// Jitters the spotlight up to 10 units each way around driftCenter, one random move every
	/// 0.5-1 s. The opening wait equals the move duration in setSpotlight, so drifting starts only
	/// after the spotlight arrives.
	/// </summary>
	private IEnumerator driftSpotlight(Vector3 driftCenter, float aStartDelay)
	{
		spotlightCenter = driftCenter;
		yield return new WaitForSeconds(aStartDelay);
		isSpotlightDrift = true;
		// A newer call replaces spotlightCenter; since that call also sets isSpotlightDrift back
		// to true, the centre check is what makes this older loop end.
		while (isSpotlightDrift && spotlightCenter == driftCenter) {
			Vector3 driftTarget = driftCenter;
			driftTarget.x += UnityEngine.Random.Range(-10f, 10f);
			driftTarget.y += UnityEngine.Random.Range(-10f, 10f);
			float driftDuration = UnityEngine.Random.Range(0.5f, 1f);
			commonScreenObject.tweenPosition(spotlightMask.GetComponent<TweenPosition>(), spotlightMask.transform.localPosition, driftTarget, driftDuration);
			yield return new WaitForSeconds(driftDuration);
		}
	}
	
	/// <summary>
	/// Drops every judge score pop-up back to y 0 before the next round of scores.
	/// </summary>
	private void hideJudgeScores()
	{
		foreach(GameObject jsObj in judgeScoreObjList) {
			TweenPosition scoreTween = jsObj.GetComponentInChildren<TweenPosition>();
			commonScreenObject.tweenPosition(scoreTween, scoreTween.transform.localPosition, new Vector3(0f, 0f, 0f), 0.1f);
		}
	}
	
	/// <summary>
	/// Shows aScore on a judge's pop-up. If the label holds a different number it first drops the
	/// pop-up for 0.1 s, swaps the text, then raises it again; with the same number it just rises.
	/// </summary>
	private IEnumerator showJudgeScore(int aIndex, int aScore, bool isFinal)
	{
		TweenPosition scoreTween = judgeScoreObjList[aIndex].GetComponentInChildren<TweenPosition>();
		
		if (scoreTween.GetComponentInChildren<UILabel>().text != aScore.ToString()) {
			commonScreenObject.tweenPosition(scoreTween, scoreTween.transform.localPosition, new Vector3(0f, 0f, 0f), 0.1f);
			
			yield return new WaitForSeconds(0.1f);
			scoreTween.GetComponentInChildren<UILabel>().text = aScore.ToString();
		}
		
		// The final reveal adds a 1.2x scale pulse; decoy flips rise at a random speed instead.
		if (isFinal) {
			commonScreenObject.tweenPosition(scoreTween, scoreTween.transform.localPosition, new Vector3(0f, 150f, 0f), 0.2f);
			commonScreenObject.tweenScale(scoreTween.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.2f, 1.2f, 1.2f), 0.4f);
		}
		else {
			commonScreenObject.tweenPosition(scoreTween, scoreTween.transform.localPosition, new Vector3(0f, 150f, 0f), UnityEngine.Random.Range(0.3f, 0.8f));
		}
	}
	
	/// <summary>
	/// Counts both totals up from 1 in lockstep, then marks and loops a pulse on the winner and
	/// advances the slide. It sets isWon, which WINNER and the reward slides read.
	/// </summary>
	private IEnumerator showTotalScore(int aPlayerScore, int aOppoScore)
	{
		CommonAPI.debug("showTotalScore " + aPlayerScore + " " + aOppoScore);
		UILabel playerLabel = commonScreenObject.findChild(currSlideObj, "PlayerScore_root/Score").GetComponent<UILabel>();
		UILabel oppoLabel = commonScreenObject.findChild(currSlideObj, "OpponentScore_root/Score").GetComponent<UILabel>();
		
		int displayScore = 0;
		playerLabel.text = "0";
		oppoLabel.text = "0";
		bool isPlayerReached = false;
		bool isOppoReached = false;
		
		audioController.fadeoutBGM();
		audioController.playShowdownAudio("drum-rollLoop");
		while (!isPlayerReached || !isOppoReached) {
			// Ticks take 0.2 s while both labels are counting and 0.05 s once only one still is,
			// so the higher total finishes quickly.
			if (isPlayerReached != isOppoReached) {
				yield return new WaitForSeconds(0.05f);
			}
			else {
				yield return new WaitForSeconds(0.2f);
			}
			
			displayScore++;
			audioController.playShowdownAudio("hpwth-counter");
			if (displayScore > aPlayerScore) {
				commonScreenObject.tweenScale(playerLabel.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.1f, 1.1f, 1.1f), 0.5f);
				isPlayerReached = true;
			}
			else {
				playerLabel.text = displayScore.ToString();
				// The number grows as it counts: a total of 40 ends at font size 120 + 40/2 = 140.
				playerLabel.fontSize = 120 + (displayScore / 2);
			}
			
			if (displayScore > aOppoScore) {
				commonScreenObject.tweenScale(oppoLabel.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.1f, 1.1f, 1.1f), 0.5f);
				isOppoReached = true;
			}
			else {
				oppoLabel.text = displayScore.ToString();
				oppoLabel.fontSize = 120 + (displayScore / 2);
			}
		}
		
		// On a draw the player's label is bumped by one, so a tie is shown and decided as a player
		// win.
		if (aPlayerScore == aOppoScore) {   //draw
			yield return new WaitForSeconds(0.5f);
			aPlayerScore++;
			audioController.playShowdownAudio("hpwth-counter");
			playerLabel.text = aPlayerScore.ToString();
		}
		audioController.stopShowdownAudio("drum-rollLoop");
		audioController.playShowdownAudio("drum-roll-end");
		//scored reached, pause music or do a drum roll
		if (aOppoScore > aPlayerScore) {   //opponent wins
			isWon = false;
			TweenScale oppoRoot = commonScreenObject.findChild(currSlideObj, "OpponentScore_root/Glow_root").GetComponent<TweenScale>();
			commonScreenObject.tweenScale(oppoRoot, Vector3.zero, Vector3.one, 0.4f);
			commonScreenObject.tweenScale(oppoLabel.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.1f, 1.1f, 1.1f), 0.5f, 0f, UITweener.Style.Loop);
		}
		else {   //player wins or draw
			isWon = true;
			TweenScale playerRoot = commonScreenObject.findChild(currSlideObj, "PlayerScore_root/Glow_root").GetComponent<TweenScale>();
			commonScreenObject.tweenScale(playerRoot, Vector3.zero, Vector3.one, 0.4f);
			commonScreenObject.tweenScale(playerLabel.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.1f, 1.1f, 1.1f), 0.5f, 0f, UITweener.Style.Loop);
		}
		
		currSlideIndex++;
		displayShowdown(currSlideIndex);
	}
	
	/// <summary>
	/// Produces the opponent's three round scores from the showdown cutoff, lowered by the player's
	/// minigame hits. The result sums to the adjusted cutoff, up to 30, unless the tie-break below
	/// changes it by one.
	/// </summary>
	private List<int> calculateOpponentScore(int aCutoff, List<int> playerRoundScore)
	{
		CommonAPI.debug("FINAL minigameScore " + minigameScore + " BEFORE aCutoff " + aCutoff);
		// Hits are capped at 5, and the cutoff never drops below 4: cutoff 20 with 2 hits gives
		// 18; with 7 hits it gives 15.
		minigameScore = Mathf.Min(minigameScore, 5);
		aCutoff -= minigameScore;
		aCutoff = Mathf.Max(4, aCutoff);
		CommonAPI.debug("FINAL aCutoff " + aCutoff);
		
		List<int> judgeScore = new List<int>();
		judgeScore.Add(9);
		judgeScore.Add(9);
		judgeScore.Add(9);
		// Starting from [9, 9, 9], one point at a time is taken from an entry picked by
		// getIntWeightedRandomIndex until the total reaches cutoff - 3; with cutoff 18 that is 15.
		// The > 0 test keeps entries from going negative.
		while (CommonAPI.getIntListTotal(judgeScore) > (aCutoff - 3) && CommonAPI.getIntListTotal(judgeScore) > 0) {
			int reduceIndex = CommonAPI.getIntWeightedRandomIndex(judgeScore);
			if (judgeScore[reduceIndex] > 0) {
				judgeScore[reduceIndex]--;
			}			
		}
		// Adding one to each entry restores the cutoff total (15 + 3 = 18) and keeps every score
		// at least 1.
		judgeScore[0]++;   //all scores are min 1+
		judgeScore[1]++;
		judgeScore[2]++;
		
		// Despite the names, oppoScore is the player's round total and playerScore the generated
		// one. If they match, the first largest entry above 1 loses a point, or the first entry
		// gains one when all are 1, so the round can't end in a tie.
		int oppoScore = CommonAPI.getIntListTotal(playerRoundScore);
		int playerScore = CommonAPI.getIntListTotal(judgeScore);
		if (oppoScore == playerScore) {
			int adjustIndex = 0;
			int maxScoreValue = 1;
			int counter = 0;
			foreach (int judScore in judgeScore) {
				if (judScore > maxScoreValue) {
					maxScoreValue = judScore;
					adjustIndex = counter;
				}
				counter++;
			}
			if (maxScoreValue > 1) {
				judgeScore[adjustIndex]--;
			}
			else {
				judgeScore[adjustIndex]++;
			}
		}
		
		return judgeScore;
	}
	
	/// <summary>
	/// Scores the player's dish for one meal and spends its ingredients. Recipe quality comes from
	/// the average primary quality, with a meal-preference bonus and each judge's ingredient
	/// preferences added, and each score is capped at 10 before minigame misses are subtracted.
	/// </summary>
	private List<int> makeShowdownDish(DayPhase aMeal)
	{
		int itemTotal = 0;
		int itemScore = 0;
		Dictionary<string, int>ingCheckDict = new Dictionary<string, int>();
		List<Hashtable> finalIngList = displayDish.getPlayerIngredientCheckList();
		foreach (Hashtable ingRes in finalIngList)
		{
			string ingRefId = ingRes["refId"].ToString();
			string ingQuality = ingRes["quality"].ToString();
			int ingCount = CommonAPI.parseInt(ingRes["count"].ToString());
			IngredientQuality ingQualityType = CommonAPI.convertStringToIngredientQuality(ingQuality);
			if (ingCheckDict.ContainsKey(ingRefId)) {
				ingCheckDict[ingRefId] += ingCount;
			}
			else {
				ingCheckDict.Add(ingRefId, ingCount);
			}
			// Primary units add 100, 50 or 15 points by quality; itemScore / itemTotal is then the
			// average per unit.
			if (ingQualityType != IngredientQuality.None)   //if secondary, count as 0
			{
				for (int i = 0; i < ingCount; i++) {
					itemTotal+=1;
					switch (ingQualityType) {
					case IngredientQuality.High:
						itemScore += 100;
						break;
					case IngredientQuality.Mid:
						itemScore += 50;
						break;
					case IngredientQuality.Low:
						itemScore += 15;
						break;
					}
				}
			}
			// Stock is taken from the player here, when the score slide is shown, for every entry
			// including secondaries.
			IngredientV3 ingStr = player.getPlayerIngredient(ingRefId);
			ingStr.useStockAmt(ingQualityType, ingCount, true, true);   //using for cooking
		}
		
		//get showdown score here and send to 3 judges
		Recipe dispRecipe = gameData.getRecipeByRefId(displayDish.getRecipeRefId());
		float scoreCurveExponential = 1.2f;
		// The average quality is curved by the 1.2 power: one High, one Mid and one Low average
		// 165 / 3 = 55, and 0.55^1.2 ≈ 0.49. For a recipe range of 40 to 80 that gives 40 + 0.49 *
		// 40 ≈ 60.
		float recipePerfectPercent = Mathf.Pow((float)itemScore / (float)itemTotal, scoreCurveExponential) / Mathf.Pow(100f, scoreCurveExponential);
		int recipeScore = Mathf.RoundToInt(Mathf.Lerp(dispRecipe.getScoreMin(), dispRecipe.getScoreMax(), recipePerfectPercent));
		float mealScoreBonus = 0f;
		// A recipe suited to this meal adds 0.4 to every judge's multiplier.
		if (dispRecipe.checkMealPreference(aMeal)) {
			mealScoreBonus += 0.4f;
		}
		
		List<int> judgeScore = new List<int>();
		foreach (Judge judRes in judgeList)
		{
			float prefScore = 0f;
			// Lunch reads each judge's first preference list and dinner the alternate one,
			// matching the lists updateJudgePrefLists shows.
			bool isDinner = aMeal == DayPhase.Lunch ? false : true;
			Dictionary<string, float>prefList = judRes.getPrefList(isDinner);
			foreach (string prefRes in prefList.Keys)
			{
				if (ingCheckDict.ContainsKey(prefRes)) {
					// Each weight is multiplied by how many units of that ingredient the dish
					// uses, so a weight of -0.2 on an ingredient used twice subtracts 0.4.
					prefScore += prefList[prefRes] * ingCheckDict[prefRes];
				}
			}
			// With recipe score 60 and no preferences, 60 / 17 ≈ 3.53 rounds up to 4; adding the
			// 0.4 meal bonus gives 84 / 17 ≈ 4.94, which rounds up to 5.
			int finalScore = Mathf.CeilToInt(recipeScore * (1 + mealScoreBonus + prefScore) / 17);
			finalScore = Mathf.Min(10, finalScore);
			judgeScore.Add(finalScore);
		}
		
		// Up to 5 misses each take a point from the first highest score above 1: [7, 7, 5] with 2
		// misses becomes [6, 7, 5], then [6, 6, 5]. The loop stops early once every score is 1.
		minigamePenalty = Mathf.Min(minigamePenalty, 5);
		for (int i=0; i<minigamePenalty; i++)
		{
			int reduceIndex = 0;
			int maxReduceValue = 1;
			int counter = 0;
			foreach (int score in judgeScore) {
				if (score > maxReduceValue) {
					maxReduceValue = score;
					reduceIndex = counter;
				}
				counter++;
			}
			if (maxReduceValue > 1) {
				judgeScore[reduceIndex]--;
			}
			else
			{
				break;
			}
		}
		
		return judgeScore;
	}
	
	/// <summary>
	/// Starts the wing loop sound; doMinigame calls this when the bat arrives.
	/// </summary>
	public void startBatFlap()
	{
		audioController.playShowdownAudio("batflapLoop");
	}
	
	/// <summary>
	/// Passed by name as a tween-finish callback in doMinigame and doMinigameAction, so renaming it
	/// breaks those string references; it ends the flap sound and resets the bat's animator flags.
	/// </summary>
	public void stopBatFlap()
	{
		audioController.stopShowdownAudio("batflapLoop");
		doBatpigAnim(string.Empty);
	}
	
	/// <summary>
	/// Passed by name as the finish callback of the bat's arrival tween; it clears the spin
	/// animation once the bat is in place.
	/// </summary>
	public void doBatStop()
	{
		doBatpigAnim(string.Empty);
		audioController.playShowdownAudio("batpigoink");
	}
	
	/// <summary>
	/// Delays the impact sound so it lands with the bat's dash.
	/// </summary>
	public IEnumerator playOnHitSound(float delay)
	{
		yield return new WaitForSeconds(delay);
		audioController.playShowdownAudio("cutlery");
	}
	
	/// <summary>
	/// Runs the bat minigame on 0.1 s ticks for aDuration seconds. The bat alternately arrives and
	/// leaves on actionTimer, and while present it flips its facing on dirTimer; clicks during that
	/// time are judged by doMinigameAction. At the end it advances the slide itself.
	/// </summary>
	public IEnumerator doMinigame(float aDuration)
	{
		GameObject batModel = commonScreenObject.findChild(currSlideObj, "Minigame_model").gameObject;
		
		minigameScore = 0;
		minigamePenalty = 0;
		float minigameTimer = 0f;
		actionTimer = UnityEngine.Random.Range(1.0f, 2.0f);
		isMinigameAction = false;
		float timerInterval = 0.1f;
		float dirTimer = UnityEngine.Random.Range(0.3f, 0.6f);
		
		audioController.playStoveLoopAudio();
		
		while (minigameTimer < aDuration) {
			// When actionTimer expires the bat toggles: absent means it drops in from y 1200 to
			// 300 with a random facing, present means it flies back up unclicked. Either way the
			// next toggle comes 1.5-2.5 s later.
			if (actionTimer <= 0f) {
				if (!isMinigameAction) {
					isMinigameAction = true;
					startBatFlap();
					isFacingOpponent = CommonAPI.randomizeChance(0.5f);
					if (isFacingOpponent) {
						batModel.GetComponentInChildren<TweenRotation>().transform.localRotation = Quaternion.Euler(new Vector3(0f, 150f, 0f));
					}
					else {
						batModel.GetComponentInChildren<TweenRotation>().transform.localRotation = Quaternion.Euler(new Vector3(0f, 210f, 0f));
					}
					doBatpigAnim("SPIN");
					commonScreenObject.findChild(batModel.gameObject, "batPig_particles").GetComponent<ParticleSystem>().Play(true);
					// doBatStop is called by name when the drop finishes.
					commonScreenObject.tweenPosition(batModel.GetComponent<TweenPosition>(), new Vector3(-330f, 1200f, -300f), new Vector3(-330f, 300f, -300f), 0.6f, 0f, UITweener.Style.Once, this.gameObject, "doBatStop");
				}
				else {
					isMinigameAction = false;
					commonScreenObject.tweenPosition(batModel.GetComponent<TweenPosition>(), batModel.transform.localPosition, new Vector3(-330f, 1200f, -300f), 0.4f, 0f, UITweener.Style.Once, this.gameObject, "stopBatFlap");
				}
				actionTimer = UnityEngine.Random.Range(1.5f, 2.5f);
			}
			// Turn interval shrinks as more clicks have been made: 3 hits and 1 miss give
			// difAdjust 0.4, so the next turn waits a random 0.3 to 0.8 s; the 0.3 floor keeps
			// turns from getting faster than that.
			if ((isMinigameAction) && (dirTimer <= 0f)) {
				isFacingOpponent = turnBatpig(batModel, !isFacingOpponent);
				float difAdjust = ((float)minigameScore + (float)minigamePenalty) / 10f;
				float minChange = Mathf.Max(0.6f - difAdjust, 0.3f);
				float maxChange = Mathf.Max(1.2f - difAdjust, 0.3f);
				dirTimer = UnityEngine.Random.Range(minChange, maxChange);   //constant quick + difficulty adjust
			}
			dirTimer -= timerInterval;
			actionTimer -= timerInterval;
			minigameTimer += timerInterval;
			yield return new WaitForSeconds(timerInterval);
		}
		audioController.stopStoveLoopAudio();
		// A bat still present when time runs out flies away and its hover circle is stopped.
		if (isMinigameAction) {   //last input was a squeal
			commonScreenObject.tweenPosition(batModel.GetComponent<TweenPosition>(), batModel.transform.localPosition, new Vector3(-330f, 1200f, -300f), 0.4f, 0f, UITweener.Style.Once, this.gameObject, "stopBatFlap");
			commonScreenObject.findChild(batModel.gameObject, "batPig_hoverCircle").GetComponent<ParticleSystem>().Stop();
		}
		
		// Clearing the flag makes any later click on the bat do nothing.
		isMinigameAction = false;
		currSlideIndex++;
		displayShowdown(currSlideIndex);
	}
	
	/// <summary>
	/// Turns the bat to 150 degrees (facing the opponent) or 210 degrees over 0.2 s and returns the
	/// requested facing, which callers store in isFacingOpponent.
	/// </summary>
	public bool turnBatpig(GameObject batModel, bool toFaceOpponent)
	{
		Vector3 currPigRot = batModel.GetComponentInChildren<TweenRotation>().transform.localRotation.eulerAngles;
		if (currPigRot.y < 0) {
			currPigRot.y += 360;
		}
		if (toFaceOpponent) {
			commonScreenObject.tweenRotation(batModel.GetComponentInChildren<TweenRotation>(), currPigRot, new Vector3(0f, 150f, 0f), 0.2f);
		}
		else {
			commonScreenObject.tweenRotation(batModel.GetComponentInChildren<TweenRotation>(), currPigRot, new Vector3(0f, 210f, 0f), 0.2f);
		}
		return toFaceOpponent;
	}
	
	/// <summary>
	/// Judges a click on the bat by its current rotation, counts a hit or a miss, sends the bat off
	/// and plays the matching reaction.
	/// </summary>
	private void doMinigameAction()
	{
		if (isMinigameAction) {
			audioController.stopShowdownAudio("batflapLoop");
			audioController.playShowdownAudio("batpigsqueal");
			GameObject batModel = commonScreenObject.findChild(currSlideObj, "Minigame_model").gameObject;
			
			bool isHit = true;
			Vector3 currPigRot = batModel.GetComponentInChildren<TweenRotation>().transform.localRotation.eulerAngles;
			// Only a rotation from 150 to 180 degrees counts as a hit; mid-turn the 180-degree
			// midpoint between the two facings decides which side the click counts for.
			if ((currPigRot.y > 180f) || (currPigRot.y < 150f)) {
				isHit = false;
			}
			turnBatpig(batModel, isHit);
			commonScreenObject.findChild(batModel, "batPig_hoverCircle").GetComponent<ParticleSystem>().Stop();
			
			if (isHit) {   //cutlery sound effects
				minigameScore++;
				CommonAPI.debug("minigameScore " + minigameScore);
				isMinigameAction = false;
				commonScreenObject.tweenPosition(batModel.GetComponent<TweenPosition>(), new Vector3(2000f, 300f, -300f), batModel.transform.localPosition, 0.8f, 0f, UITweener.Style.Once, this.gameObject, "stopBatFlap", false);
				doBatpigAnim("ATTACK");   //dash to opponent and knock confused
				audioController.playShowdownAudio("batflapLoop");
				// The slide index is passed so the reaction is dropped if the slide has already
				// moved on by the time the delay ends.
				StartCoroutine(showModelAnimTimed(opponentPosTween.gameObject, ModelAnim.confused, ModelAnim.excited, 0.6f, 1f, currSlideIndex));
				StartCoroutine(playOnHitSound(.6f));
			}
			else {
				minigamePenalty++;
				CommonAPI.debug("minigamePenalty " + minigamePenalty);
				isMinigameAction = false;
				commonScreenObject.tweenPosition(batModel.GetComponent<TweenPosition>(), new Vector3(-2000f, 300f, -300f), batModel.transform.localPosition, 0.6f, 0f, UITweener.Style.Once, this.gameObject, "stopBatFlap", false);
				doBatpigAnim("ATTACK");   //dash to player and knock confused
				audioController.playShowdownAudio("batflapLoop");
				StartCoroutine(showModelAnimTimed(playerPosTween.gameObject, ModelAnim.confused, ModelAnim.excited, 0.4f, 1f, currSlideIndex));
				StartCoroutine(playOnHitSound(.4f));
				
			}
			
			actionTimer = UnityEngine.Random.Range(1.0f, 2.0f);   //trigger next batpig action immediately
		}
	}
	
	/// <summary>
	/// Sets the bat animator's doSpin or doAttack flag; any other value clears both. Does nothing
	/// if the current slide has no Minigame_model.
	/// </summary>
	private void doBatpigAnim(string aAnim)
	{
		Transform paParent = commonScreenObject.findChild(currSlideObj, "Minigame_model");
		if (paParent != null) {
			switch (aAnim) {
			case "ATTACK":
				paParent.GetComponentInChildren<Animator>().SetBool("doAttack", true);
				break;
			case "SPIN":
				paParent.GetComponentInChildren<Animator>().SetBool("doSpin", true);
				break;
			default:
				paParent.GetComponentInChildren<Animator>().SetBool("doSpin", false);
				paParent.GetComponentInChildren<Animator>().SetBool("doAttack", false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Fades the full-screen overlay in or out over 0.4 s and starts or ends the matching
	/// ShowdownFire lighting loop.
	/// </summary>
	private void setOverlayTween(bool aShow)
	{
		if (aShow) {
			commonScreenObject.tweenAlpha(showdownOverlayTween, showdownOverlayTween.GetComponent<UITexture>().alpha, 1f, 0.4f);
			chromaController.loopChromaAnim("ShowdownFire", false);
		}
		else {
			commonScreenObject.tweenAlpha(showdownOverlayTween, showdownOverlayTween.GetComponent<UITexture>().alpha, 0f, 0.4f);
			chromaController.endCurrentLoopAnim("ShowdownFire");
		}
	}
	
	/// <summary>
	/// Fills the player and opponent selection panels on the current slide with each recipe's name
	/// and model.
	/// </summary>
	private void showSelectedDishes(Recipe aPlayerSelect, Recipe aOpponentSelect)
	{
		GameObject playerRoot = commonScreenObject.findChild(currSlideObj, "PlayerSelection_root").gameObject;
		if (playerRoot != null) {
			showSelectedDishOnObj(playerRoot, aPlayerSelect, "player");
		}
		
		GameObject oppoRoot = commonScreenObject.findChild(currSlideObj, "OpponentSelection_root").gameObject;
		if (oppoRoot != null) {
			showSelectedDishOnObj(oppoRoot, aOpponentSelect, "opponent");
		}
	}
	
	/// <summary>
	/// Plays the selection panels' scale tweens backwards to hide them; it looks them up on
	/// currSlideObj, so it must run before that object is replaced.
	/// </summary>
	private void hideSelectedDishes()
	{
		GameObject playerRoot = commonScreenObject.findChild(currSlideObj, "PlayerSelection_root").gameObject;
		if (playerRoot != null) {
			commonScreenObject.playTween(playerRoot.GetComponent<TweenScale>(), false);						
		}
		
		GameObject oppoRoot = commonScreenObject.findChild(currSlideObj, "OpponentSelection_root").gameObject;
		if (oppoRoot != null) {
			commonScreenObject.playTween(oppoRoot.GetComponent<TweenScale>(), false);						
		}
	}
	
	/// <summary>
	/// The model name gets the side as suffix (ItemModel_player or ItemModel_opponent), keeping the
	/// two models distinct.
	/// </summary>
	private void showSelectedDishOnObj(GameObject aObj, Recipe aRec, string aName)
	{
		UILabel selectLabel = aObj.GetComponentInChildren<UILabel>();
		GameObject selectModel = commonScreenObject.findChild(aObj, "Selection_model").gameObject;
		
		selectLabel.text = aRec.getRecipeName();
		commonScreenObject.createPrefab(selectModel, "ItemModel_" + aName, "Models/Dishes/" + aRec.getAssetName());
	}
	
	private void setTitle()
	{
		showdownTitle.text = showdown.getShowdownTitle();
		showdownPlayerLabel.text = player.getPlayerName();
		showdownOpponentLabel.text = showdown.getOpponentName();
	}
	
	/// <summary>
	/// Sets the subtitle text and slides it to y -80; hideSubtitle moves it back to 0.
	/// </summary>
	private void showSubtitle(string aSubtitle)
	{		
		showdownSubtitle.text = aSubtitle;
		commonScreenObject.tweenPosition(showdownSubtitle.GetComponent<TweenPosition>(), showdownSubtitle.transform.localPosition, new Vector3(0f, -80f, 0f), 0.4f);
	}
	
	private void hideSubtitle()
	{
		commonScreenObject.tweenPosition(showdownSubtitle.GetComponent<TweenPosition>(), showdownSubtitle.transform.localPosition, new Vector3(0f, 0f, 0f), 0.4f);
	}
	
	private void openShutter()
	{
		commonScreenObject.tweenPosition(shutterTween, shutterTween.transform.localPosition, new Vector3(30f, 630f, 520f), 0.6f);
	}
	
	/// <summary>
	/// Shrinks the dish model first, while the selection slide still exists; the CHOICE slides call
	/// this before tryClearSlide destroys that slide.
	/// </summary>
	private void closeShutter()
	{
		hideSelectDishModel();
		commonScreenObject.tweenPosition(shutterTween, shutterTween.transform.localPosition, new Vector3(30f, 0f, 520f), 0.6f);
	}
	
	/// <summary>
	/// Instantiates a slide prefab under slideRoot with depth as its z position. It does not remove
	/// the previous slide; callers that replace one call tryClearSlide first.
	/// </summary>
	private GameObject makeSlideObj(UnityEngine.Object aSlideObj, float depth = 0f)
	{
		GameObject newSlideObj = Instantiate(aSlideObj) as GameObject;
		newSlideObj.transform.parent = slideRoot.transform;
		newSlideObj.transform.localPosition = new Vector3(0f, 0f, depth);
		newSlideObj.transform.localScale = Vector3.one;
		CommonAPI.ReplaceAllFonts(newSlideObj);
		return newSlideObj;
	}
	
	/// <summary>
	/// Destroys the current slide object immediately if there is one.
	/// </summary>
	private void tryClearSlide()
	{
		if (currSlideObj != null) {
			commonScreenObject.destroyPrefabImmediate(currSlideObj);
		}
	}
	
	/// <summary>
	/// Fills each judge seat's preference panel from that judge's list (isAlt picks the alternate
	/// list used for dinner). Each preference shows its ingredient icon with a tick for a positive
	/// weight and a cross otherwise; slots beyond the list are hidden.
	/// </summary>
	private void updateJudgePrefLists(bool isAlt)
	{
		int counter = 0;
		foreach (Judge judRes in judgeList)
		{			
			UISprite bgSprite = commonScreenObject.findChild(judgePosTweenList[counter].gameObject, "Pref_bg").GetComponent<UISprite>();
			
			int counter2 = 0;
			Dictionary<string, float>prefList = judRes.getPrefList(isAlt);
			foreach (KeyValuePair<string, float> prefRes in prefList)
			{
				counter2++;
				Transform prefTransform = commonScreenObject.findChild(bgSprite.gameObject, "Pref_" + counter2);
				// Entries past the slots the panel contains are skipped.
				if (prefTransform != null)   //make sure prefObj exists, if not do nothing since bgSprite has a default 3 prefs design
				{
					IngredientV3 prefIng = gameData.getIngredientByRefId(prefRes.Key);
					
					prefTransform.GetComponent<UISprite>().spriteName = prefIng.getAssetName();
					UISprite prefStatusSprite = commonScreenObject.findChild(prefTransform.gameObject, "PrefBox_icon").GetComponent<UISprite>();
					if (prefRes.Value > 0) {
						prefStatusSprite.spriteName = "showdown-tick";
					}
					else {
						prefStatusSprite.spriteName = "showdown-cross";
					}
				}
			}
			
			// The panel background matches the preference count, capped at 3: two preferences use
			// showdown-hoverbase2 sized to that atlas sprite, and Pref_3 is then hidden.
			counter2 = Mathf.Min(counter2, 3);
			bgSprite.spriteName = "showdown-hoverbase" + counter2;
			bgSprite.SetDimensions(bgSprite.GetAtlasSprite().width, bgSprite.GetAtlasSprite().height);
			while (counter2 < 3)
			{
				counter2++;
				Transform prefTransform = commonScreenObject.findChild(bgSprite.gameObject, "Pref_" + counter2);
				if (prefTransform != null)   //make sure prefObj exists, pass
				{
					prefTransform.gameObject.SetActive(false);		
				}
			}		
			
			counter++;
		}
	}
	
	/// <summary>
	/// Builds judgeList from the showdown's judge specs and shows each judge's model in the next
	/// seat. Each spec is split on '#': SELECT takes a fixed judge by ref id, anything else takes a
	/// random judge of the given level not already chosen.
	/// </summary>
	private void makeJudgeList()
	{		
		judgeList = new List<Judge>();
		List<string> showdownJudges = showdown.getJudgeList();
		List<string> existingJudges = new List<string>();
		int judgePosCounter = 0;
		foreach (string judgMeta in showdownJudges)
		{
			string[] judgSplit = judgMeta.Split('#');
			Judge judgRes = new Judge();
			if (judgSplit[0] == "SELECT") {
				judgRes = gameData.getJudgeByRefId(judgSplit[1]);
			}
			else {
				judgRes = gameData.getRandomJudgeByLevel(CommonAPI.parseInt(judgSplit[1]), existingJudges);
			}
			UILabel judgeName = commonScreenObject.findChild(judgePosTweenList[judgePosCounter].gameObject, "Pref_bg/HoverName_label").GetComponent<UILabel>();
			judgeName.text = judgRes.getJudgeName();
			// A judge whose ref id comes back empty is not added and gets no model, but its seat
			// still takes the name label and the seat counter still moves on.
			if (judgRes.getJudgeRefId() != string.Empty) {   //if all select or random has to end, means less than 3 judges, label is visible signifying empty judge position
				judgeList.Add(judgRes);
				existingJudges.Add(judgRes.getJudgeRefId());
				showModel(judgePosTweenList[judgePosCounter].gameObject, judgRes.getJudgeModelRefId(), new Vector3(0f, -160f, 0f));
			}
			judgePosCounter++;
		}
	}

	/// <summary>
	/// Shows the Win_root or Lose_root banner on the current slide with its text, and starts every
	/// tween and particle system under it.
	/// </summary>
	private void showResultBanner(bool isPlayerWin)
	{
		if (isPlayerWin) {
			GameObject resObj = commonScreenObject.findChild(currSlideObj, "Win_root").gameObject;
			commonScreenObject.findChild(resObj, "Win_label").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText02");
			foreach (UITweener resTween in resObj.GetComponentsInChildren<UITweener>()) {
				commonScreenObject.playTween(resTween, true);
			}
			foreach (ParticleSystem resParticle in resObj.GetComponentsInChildren<ParticleSystem>()) {
				resParticle.Play();
			}
		}
		else {
			GameObject resObj = commonScreenObject.findChild(currSlideObj, "Lose_root").gameObject;
			commonScreenObject.findChild(resObj, "Lose_label").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText03");
			foreach (UITweener resTween in resObj.GetComponentsInChildren<UITweener>()) {
				commonScreenObject.playTween(resTween, true);
			}
			foreach (ParticleSystem resParticle in resObj.GetComponentsInChildren<ParticleSystem>()) {
				resParticle.Play();
			}
		}
	}
	
	/// <summary>
	/// Plays the fanfare effects on the winner's model and the failure effect on the loser's.
	/// </summary>
	private void showResultParticles(bool isPlayerWin)
	{
		if (isPlayerWin) {
			commonScreenObject.findChild(playerPosTween.gameObject, "Fanfare_particles").GetComponent<ParticleSystem>().Play();
			commonScreenObject.findChild(playerPosTween.gameObject, "Fanfare_glow").GetComponent<ParticleSystem>().Play();
			commonScreenObject.findChild(opponentPosTween.gameObject, "Fanfare_failure").GetComponent<ParticleSystem>().Play();
		}
		else {
			commonScreenObject.findChild(opponentPosTween.gameObject, "Fanfare_particles").GetComponent<ParticleSystem>().Play();
			commonScreenObject.findChild(opponentPosTween.gameObject, "Fanfare_glow").GetComponent<ParticleSystem>().Play();
			commonScreenObject.findChild(playerPosTween.gameObject, "Fanfare_failure").GetComponent<ParticleSystem>().Play();
		}
	}
	
	/// <summary>
	/// Shows the time-up label with a spin and a 1 s grow; hideTimesUp plays the same scale tween
	/// backwards.
	/// </summary>
	private void showTimesUp()
	{
		audioController.playShowdownAudio("phase-change");		
		UILabel timesUpLabel = commonScreenObject.findChild(currSlideObj.gameObject, "TimesUp_label").GetComponent<UILabel>();
		timesUpLabel.text = gameData.getTextByRefId("showdownLabelText01");
		commonScreenObject.playTween(timesUpLabel.GetComponent<TweenRotation>(), true);
		commonScreenObject.tweenScale(timesUpLabel.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 1f);
	}
	
	private void hideTimesUp()
	{
		UILabel timesUpLabel = commonScreenObject.findChild(currSlideObj.gameObject, "TimesUp_label").GetComponent<UILabel>();
		commonScreenObject.tweenScale(timesUpLabel.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, false);
	}
	
	/// <summary>
	/// Fills and shows or hides a contestant's speech bubble. For the player with two phrases it
	/// shows the Catchphrase_1 and Catchphrase_2 buttons on a taller bubble and returns true, which
	/// PLAYER_INTRO uses to wait for a choice.
	/// </summary>
	private bool setContestantText(string aText, string aChoice2, bool aShow, bool aIsPlayer)
	{
		bool isMulti = false;
		
		TweenScale textBg = null;
		if (aIsPlayer) {
			textBg = commonScreenObject.findChild(playerPosTween.gameObject, "PlayerText_bg").GetComponent<TweenScale>();
		}
		else {
			textBg = commonScreenObject.findChild(opponentPosTween.gameObject, "OpponentText_bg").GetComponent<TweenScale>();
		}
		
		if ((aIsPlayer) && (aChoice2 != string.Empty))
		{
			textBg.GetComponent<UISprite>().height = 400;
			commonScreenObject.findChild(textBg.gameObject, "Catchphrase_label").GetComponent<UILabel>().text = string.Empty;
			commonScreenObject.findChild(textBg.gameObject, "Catchphrase_1").gameObject.SetActive(true);
			commonScreenObject.findChild(textBg.gameObject, "Catchphrase_2").gameObject.SetActive(true);
			commonScreenObject.findChild(textBg.gameObject, "Catchphrase_1").GetComponentInChildren<UILabel>().text = aText;
			commonScreenObject.findChild(textBg.gameObject, "Catchphrase_2").GetComponentInChildren<UILabel>().text = aChoice2;
			isMulti = true;
		}
		else
		{
			// A single phrase uses the plain label on the shorter bubble; the player's choice
			// buttons are hidden so a leftover choice can't be clicked.
			textBg.GetComponent<UISprite>().height = 300;
			commonScreenObject.findChild(textBg.gameObject, "Catchphrase_label").GetComponent<UILabel>().text = aText;
			if (aIsPlayer) {
				commonScreenObject.findChild(textBg.gameObject, "Catchphrase_1").gameObject.SetActive(false);
				commonScreenObject.findChild(textBg.gameObject, "Catchphrase_2").gameObject.SetActive(false);
			}
		}
		
		if (aShow) {
			commonScreenObject.tweenScale(textBg, textBg.transform.localScale, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		}
		else {
			commonScreenObject.tweenScale(textBg, Vector3.zero, textBg.transform.localScale, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, false);
		}
		
		return isMulti;
	}

	/// <summary>
	/// Shows emcee text through the typewriter, or all at once when textSpeedMult is 0; both paths
	/// end in finishTypewriter with the same slide index.
	/// </summary>
	private void showEmceeText(string aText, int aIndex)
	{
		if (textSpeedMult > 0)
		{
			StartCoroutine(typewriterText(aText, aIndex));
		}
		else
		{
			showTextWithoutTypewriter(aText, aIndex);
		}
	}

	/// <summary>
	/// clickState and the continue collider change together, so the collider is live during both
	/// TYPE and CLICK.
	/// </summary>
	private void setClickState(string aState)
	{
		clickState = aState;
		if (clickState == string.Empty)
		{
			continueCollider.enabled = false;
		}
		else
		{
			continueCollider.enabled = true;
		}
	}
	
	/// <summary>
	/// Reveals an emcee line step by step, one visible character per step, stepping over spaces and
	/// markup tags. It keeps clickState at TYPE until done, then calls finishTypewriter.
	/// </summary>
	private IEnumerator typewriterText(string aText, int aIndex)
	
	{
		string displayLineText = doTextReplace(aText);
		int chunkIndex = 0;
		
		int chunkDisplayChar = 0;
		
		//set busy state
		
		emceeLabel.text = string.Empty;
		setClickState("TYPE");
		audioController.playTextTypeAudio();
		
		//line writer
		
		if (displayLineText.Length > 0)
		
		{
			// lineIsAnimating also blocks enableContinueCollider, so the slide can't be advanced
			// mid-line.
			lineIsAnimating = true;
			isForceJump = false;
			
			while (lineIsAnimating)
			
			{
				// A forced jump prints the whole line and marks the end with -1.
				if (isForceJump) {
					if (emceeLabel != null) {
						emceeLabel.text = displayLineText;
					}
					chunkDisplayChar = -1;
				}
				else {
					// The index moves before the text is shown, so the first step already reveals
					// one character.
					chunkDisplayChar ++;
					while (chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == " ") {
						//don't wait for spaces
						chunkDisplayChar++;
					}
					// NGUI markup such as "[c][FF4842]" is stepped over whole, so the alpha tag is
					// never inserted inside a tag.
					while (chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == "[") {
						//skip string replace chunks
						string skipTextCharString = "";
						// Steps past everything up to and including the closing ']': in "Hi
						// [c]Yo", after "Hi" the space and the "[c]" tag are skipped and the next
						// stop is at "Y".
						while (chunkDisplayChar < displayLineText.Length && skipTextCharString != "]"){
							skipTextCharString = displayLineText[chunkDisplayChar].ToString();
							chunkDisplayChar++;
						}
						while (chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == " ") {
							//don't wait for spaces
							chunkDisplayChar++;
						}
					}
					if (emceeLabel != null) {
						if (displayLineText.Length > chunkDisplayChar) {
							// Inserting NGUI's [00] alpha tag at the reveal point draws the rest
							// of the line invisibly, so the line keeps its final layout while it
							// appears.
							string fixString = displayLineText.Insert(chunkDisplayChar, "[00]");
							emceeLabel.text = fixString;
						}
						else {
							emceeLabel.text = displayLineText;
						}
					}
				}
				// The line ends after a forced jump or once the index passes the last character.
				if ((chunkDisplayChar == -1) || (chunkDisplayChar >= displayLineText.Length))   //size check
				{
					lineIsAnimating = false;
				}	
				yield return new WaitForSeconds(Constants.TEXT_SPEED * textSpeedMult);
			}
		}
		
		// Reached for empty text too, which skips the loop and opens the slide at once.
		finishTypewriter(aIndex);
	}
	
	/// <summary>
	/// The instant path used when textSpeedMult is 0; it never sets lineIsAnimating.
	/// </summary>
	private void showTextWithoutTypewriter(string aText, int aIndex)
	{
		string displayLineText = doTextReplace(aText);
		emceeLabel.text = displayLineText;
		finishTypewriter(aIndex);
	}
	
	private void forceTypewriterEnd()
	{
		isForceJump = true;
	}
	
	/// <summary>
	/// Called by both text paths. enableContinueCollider here opens clicks only if the slide's
	/// delay has also ended; otherwise doColliderDelay opens them later.
	/// </summary>
	private void finishTypewriter(int aIndex)
	{
		audioController.stopTextTypeAudio();
		setClickState(string.Empty);
		enableContinueCollider(aIndex);
	}
	
	/// <summary>
	/// Replaces player tokens with the player's names, and colour tokens with NGUI colour markup;
	/// [colorEnd] closes both the colour and the [c] tag. typewriterText steps over these tags
	/// whole.
	/// </summary>
	private string doTextReplace(string aText)
	{
		string restaurantName = player.getRestaurantName();
		string restaurantInstagram = player.getRestaurantInstagram();
		
		aText = aText.Replace("[playerName]", player.getPlayerName());
		aText = aText.Replace("[restaurantName]", restaurantName);
		aText = aText.Replace("[restaurantInstagram]", restaurantInstagram);
		aText = aText.Replace("[batpigName]", player.getPetName());
		
		//place more replacements with default color
		aText = aText.Replace("[colorRed]", "[c][FF4842]");
		aText = aText.Replace("[colorBlue]", "[c][1FC0C6]");
		aText = aText.Replace("[colorGreen]", "[c][56AE59]");
		aText = aText.Replace("[colorYellow]", "[c][FFD84A]");
		aText = aText.Replace("[colorOrange]", "[c][FA9532]");
		aText = aText.Replace("[colorMalice]", "[c][3E7EBA]");
		aText = aText.Replace("[colorPride]", "[c][ED1C24]");
		aText = aText.Replace("[colorGreed]", "[c][EDC01A]");
		aText = aText.Replace("[colorApathy]", "[c][78C043]");
		aText = aText.Replace("[colorHigh]", "[c][F59231]");
		aText = aText.Replace("[colorMid]", "[c][2ECBF7]");
		aText = aText.Replace("[colorLow]", "[c][4DCF5A]");
		aText = aText.Replace("[colorEnd]", "[-][/c]");
		return aText;
	}
	
	/// <summary>
	/// Loads a character model into modelObj's Showdown_model node at the given height offset;
	/// models with the SPECIAL-VEGGIL atlas set take their own prefab and transform.
	/// </summary>
	public void showModel(GameObject modelObj, string modelRefId, Vector3 modelHeight)
	{
		CutsceneModel cutsceneModel = gameData.getCutsceneModelByRefId(modelRefId);
		GameObject modelRoot = commonScreenObject.findChild(modelObj, "Showdown_model").gameObject;
		if (cutsceneModel.getAtlasSet() == "SPECIAL-VEGGIL") {
			modelObj.transform.localPosition = new Vector3(modelObj.transform.localPosition.x, -500f, modelObj.transform.localPosition.z);
			// The tween's start is moved along with the object, so a later playTween starts from
			// the new -500 height.
			modelObj.GetComponent<TweenPosition>().from = modelObj.transform.localPosition;
			commonScreenObject.destroyPrefab(commonScreenObject.findChild(modelRoot, "Model").gameObject);
			commonScreenObject.createPrefab(modelRoot, "Model_Special", "Models/" + cutsceneModel.getFolderName() + "/" + cutsceneModel.getMatPrefix());
			modelRoot.transform.localPosition = modelHeight;
			CharacterModelScript veggilScript = commonScreenObject.findChild(modelRoot, "Model_Special/VeggilModel").GetComponent<CharacterModelScript>();
			veggilScript.transform.localPosition = new Vector3(0.8f, -1.5f, -1f);
			veggilScript.transform.localEulerAngles = Vector3.zero;
			veggilScript.transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
			veggilScript.setModel(cutsceneModel, "OTHER");
		}
		else {
			modelRoot.transform.localPosition = modelHeight;
			CharacterModelScript charScript = modelObj.GetComponentInChildren<CharacterModelScript>();
			charScript.setModel(modelObj.name, cutsceneModel, charController, null, null, null, "OTHER");
		}
	}
	
	/// <summary>
	/// Starts an animation on the first CharacterModelScript under aModelObj.
	/// </summary>
	public void showModelAnim(GameObject aModelObj, ModelAnim aAnim)
	{
		CharacterModelScript aModel = aModelObj.GetComponentInChildren<CharacterModelScript>();
		aModel.doAnim(aAnim);
	}
	
	/// <summary>
	/// Plays aAnim after aDelay, then after aDuration ends it and plays aReturnAnim. Both steps
	/// check that the slide is still aIndex, so a reaction from a slide that has been left is
	/// dropped; if the first step is skipped aModel stays null and so is the second.
	/// </summary>
	public IEnumerator showModelAnimTimed(GameObject aModelObj, ModelAnim aAnim, ModelAnim aReturnAnim, float aDelay, float aDuration, int aIndex)
	{
		yield return new WaitForSeconds(aDelay);
		CharacterModelScript aModel = null;
		if ((aModelObj != null) && (currSlideIndex == aIndex))
		{
			aModel = aModelObj.GetComponentInChildren<CharacterModelScript>();
			aModel.doAnim(aAnim);
			Transform hitPar = commonScreenObject.findChild(aModelObj, "Hit_particles");
			if (hitPar != null) {
				hitPar.GetComponent<ParticleSystem>().Play();
			}
			Transform scoreLabel = commonScreenObject.findChild(aModelObj, "ScoreDown_label");
			if (scoreLabel != null) {
				scoreLabel.GetComponent<UILabel>().text = gameData.getTextByRefId("showdownScoreDown");
				foreach (UITweener scoreTween in scoreLabel.GetComponents<UITweener>()) {
					commonScreenObject.playTween(scoreTween, true);
				}
			}
		}
		yield return new WaitForSeconds(aDuration);
		if ((aModel != null) && (currSlideIndex == aIndex))
		{
			aModel.endAnim(aAnim);
			if (aReturnAnim != ModelAnim.none) {
				aModel.doAnim(aReturnAnim);
			}
		}
	}
	
	/// <summary>
	/// Keeps the continue click closed for at least delay seconds after a slide starts, then marks
	/// the delay as done and tries to open it.
	/// </summary>
	private IEnumerator doColliderDelay(int aIndex, float delay) {
		disableContinueCollider();
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		slideDelayEnded = true;
		enableContinueCollider(aIndex);
	}
	
	/// <summary>
	/// Opens continue clicks only once both the typewriter (lineIsAnimating false) and the slide
	/// delay (slideDelayEnded) are done; each of them calls this when it finishes, so whichever
	/// ends last opens it. The aIndex &gt;= continueIndex test stops a call tagged with an older
	/// slide from lowering continueIndex once it is open.
	/// </summary>
	private void enableContinueCollider(int aIndex) {
		if ((!lineIsAnimating) && (slideDelayEnded) && (aIndex >= continueIndex))
		{
			setClickState("CLICK");
			continueLabel.text = gameData.getTextByRefId("clickAnywhere");
			continueIndex = aIndex;
		}
	}
	
	/// <summary>
	/// Closes continue clicks and clears the delay flag; every slide change runs this first.
	/// </summary>
	private void disableContinueCollider() {
		continueLabel.text = string.Empty;
		continueIndex = -1;
		slideDelayEnded = false;
	}
	
	/// <summary>
	/// Sets up the slide for aStateIndex. Most slides show emcee text and start doColliderDelay so
	/// a click advances them; the selection, minigame and score slides instead advance through a
	/// button or their own coroutine.
	/// </summary>
	public void displayShowdown(int aStateIndex)
	
    {
		// Clears the click state first so input from the previous slide can't advance this one.
		setClickState(string.Empty);
		disableContinueCollider();
		
		string slideIndex = getSlideIndex(aStateIndex);
		CommonAPI.debug("displayShowdown " + slideIndex);
		
        switch (slideIndex) {
        // TITLE clears any old slide object and opens clicks with no delay.
        case "TITLE":
			tryClearSlide();
			StartCoroutine(doColliderDelay(currSlideIndex, 0f));
            break;
		case "EMCEE_INTRO":
			List<string>emceeKeyList = new List<string>();
			emceeKeyList.Add("[showdownName]");
			emceeKeyList.Add("[emceeName]");
			List<string>emceeDynList = new List<string>();
			emceeDynList.Add(showdown.getShowdownTitle());
			emceeDynList.Add(emcee.getJudgeName());
            showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression001", emceeKeyList, emceeDynList), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.dance);
			judgeRoot.SetActive(true);
			commonScreenObject.playTween(emceePosTween, true);
			commonScreenObject.playTween(emceeLabelTween, true);
			audioController.playShowdownAudio("markiplier-hello");
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
            break;
		case "PLAYER_INTRO":
			// The logos slide made here remains currSlideObj through the judge intros;
			// OPPONENT_INTRO and LUNCH_INTRO find their logos on it.
			currSlideObj = makeSlideObj(slideLogos, -1000f);
			TweenScale playerLogoTween = commonScreenObject.findChild(currSlideObj, "PlayerLogo").GetComponent<TweenScale>();
			GameObject playerLogoDesign = commonScreenObject.findChild(playerLogoTween.gameObject, "PlayerLogoCanvas").gameObject;
			LoadLogoDesign(playerLogoDesign, true, 2, player.getLogoDesign());
			commonScreenObject.tweenScale(playerLogoTween, new Vector3(1f, 0f, 1f), Vector3.one, 0.4f);
			List<string>playerIntroKeyList = new List<string>();
			playerIntroKeyList.Add("[playerName]");
			playerIntroKeyList.Add("[playerIntro]");
			List<string>playerIntroDynList = new List<string>();
			playerIntroDynList.Add(player.getPlayerName());
			playerIntroDynList.Add(showdown.getPlayerIntro());
            showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression002", playerIntroKeyList, playerIntroDynList), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.friendly);
			showModelAnim(playerPosTween.gameObject, ModelAnim.excited);
			commonScreenObject.playTween(playerPosTween, true);
			bool isMultiPhrase = setContestantText(showdown.getPlayerCatchphrase1(), showdown.getPlayerCatchphrase2(), true, true);

			// With two catchphrases there is no continue click; processClick advances when a
			// Catchphrase_N button is chosen.
			if (!isMultiPhrase) {
				StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			}
			else {
				disableContinueCollider();
			}
            break;
		case "OPPONENT_INTRO":
			TweenScale opponentLogoTween = commonScreenObject.findChild(currSlideObj, "OpponentLogo").GetComponent<TweenScale>();
			UISprite opponentLogoDesign = commonScreenObject.findChild(opponentLogoTween.gameObject, "OpponentLogoCanvas").GetComponent<UISprite>();
			opponentLogoDesign.spriteName = showdown.getOpponentLogo();
			commonScreenObject.tweenScale(opponentLogoTween, new Vector3(1f, 0f, 1f), Vector3.one, 0.4f);
			List<string>opponentIntroKeyList = new List<string>();
			opponentIntroKeyList.Add("[opponentName]");
			opponentIntroKeyList.Add("[opponentIntro]");
			List<string>opponentIntroDynList = new List<string>();
			opponentIntroDynList.Add(showdown.getOpponentName());
			opponentIntroDynList.Add(showdown.getOpponentIntro());
			showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression003", opponentIntroKeyList, opponentIntroDynList), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.happy);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.mockinggrin);
			showModelAnim(playerPosTween.gameObject, ModelAnim.idleNeutral);
			commonScreenObject.playTween(opponentPosTween, true);
			audioController.playShowdownAudio("request-success-2");
			// Repeats the chosen phrase (catchphraseChoice, 0 if only one was offered) and shows
			// the opponent's reply.
			setContestantText(showdown.getPlayerCatchphraseByIndex(catchphraseChoice), string.Empty, true, true);
			setContestantText(showdown.getOpponentCatchphrase(), string.Empty, true, false);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
            break;
		// The three judge intros index judgeList[0..2] directly, so they expect makeJudgeList to
		// have found three judges.
		case "JUDGE1_INTRO":
			List<string>judge1IntroKeyList = new List<string>();
			judge1IntroKeyList.Add("[judgeName]");
			judge1IntroKeyList.Add("[judgeIntro]");
			List<string>judge1IntroDynList = new List<string>();
			judge1IntroDynList.Add(judgeList[0].getJudgeName());
			judge1IntroDynList.Add(judgeList[0].getJudgeIntro());
			showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression004", judge1IntroKeyList, judge1IntroDynList), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.friendly);
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.friendly);
			showHideJudgePref(0, true);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.idleNeutral);
			commonScreenObject.playTween(judgePosTweenList[0], true);
			// Both speech bubbles are hidden before the judges are introduced.
			setContestantText(string.Empty, string.Empty, false, true);
			setContestantText(string.Empty, string.Empty, false, false);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
            break;
		case "JUDGE2_INTRO":
			List<string>judge2IntroKeyList = new List<string>();
			judge2IntroKeyList.Add("[judgeName]");
			judge2IntroKeyList.Add("[judgeIntro]");
			List<string>judge2IntroDynList = new List<string>();
			judge2IntroDynList.Add(judgeList[1].getJudgeName());
			judge2IntroDynList.Add(judgeList[1].getJudgeIntro());
			showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression005", judge2IntroKeyList, judge2IntroDynList), currSlideIndex);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.friendly);
			showHideJudgePref(1, true);
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.idleNeutral);
			showHideJudgePref(0, false);
			commonScreenObject.playTween(judgePosTweenList[1], true);
			audioController.playShowdownAudio("request-success-3");
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
            break;
		case "JUDGE3_INTRO":
			List<string>judge3IntroKeyList = new List<string>();
			judge3IntroKeyList.Add("[judgeName]");
			judge3IntroKeyList.Add("[judgeIntro]");
			List<string>judge3IntroDynList = new List<string>();
			judge3IntroDynList.Add(judgeList[2].getJudgeName());
			judge3IntroDynList.Add(judgeList[2].getJudgeIntro());
			showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression006", judge3IntroKeyList, judge3IntroDynList), currSlideIndex);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.friendly);
			showHideJudgePref(2, true);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.idleNeutral);
			showHideJudgePref(1, false);
			commonScreenObject.playTween(judgePosTweenList[2], true);
			audioController.playShowdownAudio("pleasant-3");
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
            break;
		case "CONTEST_START":
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.idleNeutral);
			showHideJudgePref(2, false);
			commonScreenObject.tweenScale(contestantNamesRoot, new Vector3(10f, 10f, 10f), Vector3.one, 0.8f);
			commonScreenObject.tweenAlpha(contestantNamesRoot.GetComponent<TweenAlpha>(), 0f, 1f, 0.6f);
			audioController.playShowdownAudio("showdown_names");
            showEmceeText(gameData.getTextByRefId("showdownProgression007"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.9f));
			break;
		// Collapses both logos and starts the lunch round.
		case "LUNCH_INTRO":
			TweenScale playerLogoDisappearTween = commonScreenObject.findChild(currSlideObj, "PlayerLogo").GetComponent<TweenScale>();
			commonScreenObject.tweenScale(playerLogoDisappearTween, Vector3.one, new Vector3(1f, 0f, 1f), 0.4f);
			TweenScale opponentLogoDisappearTween = commonScreenObject.findChild(currSlideObj, "OpponentLogo").GetComponent<TweenScale>();
			commonScreenObject.tweenScale(opponentLogoDisappearTween, Vector3.one, new Vector3(1f, 0f, 1f), 0.4f);
            showEmceeText(gameData.getTextByRefId("showdownProgression008"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.joyfuljump);
			showModelAnim(playerPosTween.gameObject, ModelAnim.dance);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.dance);
			audioController.playShowdownAudio("dancingQuietLoop");
			showSubtitle(CommonAPI.toUpper(gameData.getTextByRefId("showdownSubtitle01")));
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			break;
		// Opens the selection slide; no continue click is opened, so the ShowdownSelect_button is
		// the way forward. The filter look is restored before showList builds page 1.
		case "LUNCH_SELECT":
			setOverlayTween(true);
			audioController.stopShowdownAudio("dancingQuietLoop");
			openShutter();
			showEmceeText(gameData.getTextByRefId("showdownProgression009"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.idle);
			showModelAnim(playerPosTween.gameObject, ModelAnim.wondering);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.wondering);
			tryClearSlide();
			currSlideObj = makeSlideObj(slideSelection);
			setFilter();
			disableContinueCollider();
			listPage = 1;
			showList();
			break;
		// closeShutter runs before tryClearSlide because it shrinks the dish model on the
		// selection slide that is about to be destroyed.
		case "LUNCH_CHOICE":
			closeShutter();
			showEmceeText(gameData.getTextByRefId("showdownProgression010"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
			tryClearSlide();
			currSlideObj = makeSlideObj(slideDishes, -1000f);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			showModelAnim(playerPosTween.gameObject, ModelAnim.assertive);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.assertive);
			// The player's recipe comes from displayDish as the selection slide left it; the
			// opponent's is random for the showdown level and meal.
			Recipe recipeShow = gameData.getRecipeByRefId(displayDish.getRecipeRefId());
			opponentRecipe = gameData.getRandomOrderRecipe(showdown.getShowdownLevel(), DayPhase.Lunch);
			showSelectedDishes(recipeShow, opponentRecipe);
			break;
		// doMinigame advances to LUNCH_PREP_END when its time is up, so no continue click is
		// opened here.
		case "LUNCH_PREP":
			showEmceeText(gameData.getTextByRefId("showdownProgression011"), currSlideIndex);			
			showModelAnim(emceePosTween.gameObject, ModelAnim.friendly);
			showModelAnim(playerPosTween.gameObject, ModelAnim.excited);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.excited);
			StartCoroutine(doMinigame(minigameDuration));
			disableContinueCollider();
			break;
		// The longer 1.1 s delay lets the time-up label finish growing before a click can move on.
		case "LUNCH_PREP_END":
			setOverlayTween(false);
			showEmceeText(gameData.getTextByRefId("showdownProgression012"), currSlideIndex);					
			showModelAnim(emceePosTween.gameObject, ModelAnim.dance);
			showModelAnim(playerPosTween.gameObject, ModelAnim.sigh);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.sigh);
			showTimesUp();
			StartCoroutine(doColliderDelay(currSlideIndex, 1.1f));
			break;
		case "LUNCH_PRESENT":
			showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression013", "[playerName]", player.getPlayerName()), currSlideIndex);	
			showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
			showModelAnim(playerPosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.idleNeutral);
			hideTimesUp();
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			break;
		// makeShowdownDish spends the chosen ingredients as soon as this slide shows;
		// showScoreList then advances on its own.
		case "LUNCH_PLAYERSCORE":
			showEmceeText(gameData.getTextByRefId("showdownProgression014"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(playerPosTween.gameObject, ModelAnim.excited);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.idleNeutral);
			playerLunchScore = makeShowdownDish(DayPhase.Lunch);
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.thinking);
			disableContinueCollider();
			StartCoroutine(showScoreList(playerLunchScore));
			break;
		// Bands over the three judges' total: exactly 30 (every judge gave the capped 10), 24-29,
		// 10-23, and below 10; a total of 24 falls in the second band and 23 in the third.
		case "LUNCH_PLAYERCOMMENT":
			int playerScore = CommonAPI.getIntListTotal(playerLunchScore);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));			
			string scoreComment = string.Empty;
			if (playerScore == 30) {
				scoreComment = gameData.getTextByRefId("showdownScoreComment01");
				showModelAnim(emceePosTween.gameObject, ModelAnim.dance);
				showModelAnim(playerPosTween.gameObject, ModelAnim.joyfuljump);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.clapping);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.clapping);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.clapping);
			}
			else if (playerScore > 23) {
				scoreComment = gameData.getTextByRefId("showdownScoreComment02");
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.happy);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.idleNeutral);
			}
			else if (playerScore < 10) {
				scoreComment = gameData.getTextByRefId("showdownScoreComment04");
				showModelAnim(emceePosTween.gameObject, ModelAnim.mockinggrin);
				showModelAnim(playerPosTween.gameObject, ModelAnim.sad);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.mocking);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.mocking);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.mocking);
			}
			else {
				scoreComment = gameData.getTextByRefId("showdownScoreComment03");
				showModelAnim(emceePosTween.gameObject, ModelAnim.happy);
				showModelAnim(playerPosTween.gameObject, ModelAnim.sigh);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.idleNeutral);
			}
			List<string>scoreCommentKeyList = new List<string>();
			scoreCommentKeyList.Add("[scoreComment]");
			scoreCommentKeyList.Add("[opponentName]");
			List<string>scoreCommentDynList = new List<string>();
			scoreCommentDynList.Add(scoreComment);
			scoreCommentDynList.Add(showdown.getOpponentName());
			showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression015", scoreCommentKeyList, scoreCommentDynList), currSlideIndex);
			break;
        // The opponent's scores depend on the lunch cutoff and the lunch minigame hits, and are
        // kept from tying the player's total.
        case "LUNCH_OPPONENTSCORE":
			hideJudgeScores();
			showEmceeText(gameData.getTextByRefId("showdownProgression016"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(playerPosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.excited);
			opponentLunchScore = calculateOpponentScore(showdown.getLunchScoreCutoff(), playerLunchScore);
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.thinking);
			disableContinueCollider();
			StartCoroutine(showScoreList(opponentLunchScore));
            break;
		// A tie counts for the player here, since only a strictly lower total loses. This slide
		// only shows the round result; isWon is decided later from the combined totals.
		case "LUNCH_RESULT":
			StartCoroutine(doColliderDelay(currSlideIndex, 3f));
			audioController.fadeoutBGM();
			hideSubtitle();
			int playerScoreTotal = CommonAPI.getIntListTotal(playerLunchScore);
			int opponentScoreTotal = CommonAPI.getIntListTotal(opponentLunchScore);
			if (playerScoreTotal < opponentScoreTotal) {
				showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression017", "[winnerName]", showdown.getOpponentName()),  currSlideIndex);
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.sad);
				showModelAnim(opponentPosTween.gameObject, ModelAnim.mockinggrin);
				showResultBanner(false);
				audioController.playShowdownAudio("showdown-loss");
				audioController.playShowdownAudio("hpwth_cookingshowdown_defeat_v01");
				chromaController.loopChromaAnim("Penalty", false);
			}
			else {
				showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression017", "[winnerName]", player.getPlayerName()),  currSlideIndex);
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.joyfuljump);
				showModelAnim(opponentPosTween.gameObject, ModelAnim.angry);
				showResultBanner(true);
				audioController.playShowdownAudio("showdown-win");
				audioController.playShowdownAudio("hpwth_cookingshowdown_victory_v01");
				chromaController.loopChromaAnim("Fanfare", false);
			}
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.clapping);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.clapping);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.clapping);
			// The round's player total is passed to the achievement check on the field panel,
			// which is looked up by name.
			HellGateV3ProtoController lunchHellGate = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
			lunchHellGate.checkAchievement ("SCORE_LUNCH", playerScoreTotal, "SCORE_LUNCH");
			break;
		// Starts dinner: clears the lunch scores and dishes, restores music, and switches every
		// judge's panel to the alternate preference list that dinner scoring uses.
		case "DINNER_INTRO":
			hideJudgeScores();
			hideSelectedDishes();
			audioController.fadeinBGM();
			chromaController.endCurrentLoopAnim(string.Empty);
			showEmceeText(gameData.getTextByRefId("showdownProgression018"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.joyfuljump);
			showModelAnim(playerPosTween.gameObject, ModelAnim.dance);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.dance);
			audioController.playShowdownAudio("dancingQuietLoop");
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.idleNeutral);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.idleNeutral);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.idleNeutral);
			showSubtitle(CommonAPI.toUpper(gameData.getTextByRefId("showdownSubtitle02")));
			updateJudgePrefLists(true);
			showHideJudgePref(0, true);
			showHideJudgePref(1, true);
			showHideJudgePref(2, true);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			break;
		// Same flow as LUNCH_SELECT; filters chosen at lunch are still in filterList and are
		// redrawn by setFilter.
		case "DINNER_SELECT":
			setOverlayTween(true);
			audioController.stopShowdownAudio("dancingQuietLoop");
			showHideJudgePref(0, false);
			showHideJudgePref(1, false);
			showHideJudgePref(2, false);
			openShutter();
			showEmceeText(gameData.getTextByRefId("showdownProgression019"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(playerPosTween.gameObject, ModelAnim.wondering);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.wondering);
			tryClearSlide();
			currSlideObj = makeSlideObj(slideSelection);
			setFilter();
			disableContinueCollider();
			listPage = 1;
			showList();
			break;
		// Same as LUNCH_CHOICE, with the opponent's random recipe drawn for dinner.
		case "DINNER_CHOICE":
			closeShutter();
			showEmceeText(gameData.getTextByRefId("showdownProgression020"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
			tryClearSlide();
			currSlideObj = makeSlideObj(slideDishes, -1000f);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			showModelAnim(playerPosTween.gameObject, ModelAnim.assertive);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.assertive);
			Recipe recipeShow2 = gameData.getRecipeByRefId(displayDish.getRecipeRefId());
			opponentRecipe = gameData.getRandomOrderRecipe(showdown.getShowdownLevel(), DayPhase.Dinner);
			showSelectedDishes(recipeShow2, opponentRecipe);
			break;
		case "DINNER_PREP":
			showEmceeText(gameData.getTextByRefId("showdownProgression021"), currSlideIndex);			
			showModelAnim(emceePosTween.gameObject, ModelAnim.friendly);
			showModelAnim(playerPosTween.gameObject, ModelAnim.excited);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.excited);
			StartCoroutine(doMinigame(minigameDuration));
			disableContinueCollider();
			break;
		case "DINNER_PREP_END":
			setOverlayTween(false);
			showEmceeText(gameData.getTextByRefId("showdownProgression022"), currSlideIndex);					
			showModelAnim(emceePosTween.gameObject, ModelAnim.dance);
			showModelAnim(playerPosTween.gameObject, ModelAnim.sigh);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.sigh);
			showTimesUp();
			StartCoroutine(doColliderDelay(currSlideIndex, 1.1f));
			break;
		case "DINNER_PRESENT":
			showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression023", "[playerName]", player.getPlayerName()), currSlideIndex);	
			showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
			showModelAnim(playerPosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.idleNeutral);
			hideTimesUp();
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			break;
		// Dinner scoring uses the hits and misses of the dinner minigame, since doMinigame reset
		// both counters when it started.
		case "DINNER_PLAYERSCORE":
			showEmceeText(gameData.getTextByRefId("showdownProgression024"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(playerPosTween.gameObject, ModelAnim.excited);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.idleNeutral);
			playerDinnerScore = makeShowdownDish(DayPhase.Dinner);
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.thinking);
			disableContinueCollider();
			StartCoroutine(showScoreList(playerDinnerScore));
			break;
		case "DINNER_PLAYERCOMMENT":
			int playerScore2 = CommonAPI.getIntListTotal(playerDinnerScore);
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));			
			string scoreComment2 = string.Empty;
			if (playerScore2 == 30) {
				scoreComment2 = gameData.getTextByRefId("showdownScoreComment01");
				showModelAnim(emceePosTween.gameObject, ModelAnim.dance);
				showModelAnim(playerPosTween.gameObject, ModelAnim.joyfuljump);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.clapping);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.clapping);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.clapping);
			}
			else if (playerScore2 > 23) {
				scoreComment2 = gameData.getTextByRefId("showdownScoreComment02");
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.happy);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.idleNeutral);
			}
			else if (playerScore2 < 10) {
				scoreComment2 = gameData.getTextByRefId("showdownScoreComment04");
				showModelAnim(emceePosTween.gameObject, ModelAnim.mockinggrin);
				showModelAnim(playerPosTween.gameObject, ModelAnim.sad);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.mocking);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.mocking);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.mocking);
			}
			else {
				scoreComment2 = gameData.getTextByRefId("showdownScoreComment03");
				showModelAnim(emceePosTween.gameObject, ModelAnim.happy);
				showModelAnim(playerPosTween.gameObject, ModelAnim.sigh);
				showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.idleNeutral);
				showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.idleNeutral);
			}
			List<string>scoreCommentKeyList2 = new List<string>();
			scoreCommentKeyList2.Add("[scoreComment]");
			scoreCommentKeyList2.Add("[opponentName]");
			List<string>scoreCommentDynList2 = new List<string>();
			scoreCommentDynList2.Add(scoreComment2);
			scoreCommentDynList2.Add(showdown.getOpponentName());
			showEmceeText(gameData.getTextByRefIdWithDynTextList("showdownProgression025", scoreCommentKeyList2, scoreCommentDynList2), currSlideIndex);
			break;
        case "DINNER_OPPONENTSCORE":
			hideJudgeScores();
			showEmceeText(gameData.getTextByRefId("showdownProgression026"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(playerPosTween.gameObject, ModelAnim.idleNeutral);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.excited);
			opponentDinnerScore = calculateOpponentScore(showdown.getDinnerScoreCutoff(), playerDinnerScore);
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.thinking);
			disableContinueCollider();
			StartCoroutine(showScoreList(opponentDinnerScore));
            break;
		// Same rule as LUNCH_RESULT: a tie shows the player as the round winner.
		case "DINNER_RESULT":
			StartCoroutine(doColliderDelay(currSlideIndex, 3f));
			audioController.fadeoutBGM();
			int playerScoreTotal2 = CommonAPI.getIntListTotal(playerDinnerScore);
			int opponentScoreTotal2 = CommonAPI.getIntListTotal(opponentDinnerScore);
			if (playerScoreTotal2 < opponentScoreTotal2) {
				showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression027", "[winnerName]", showdown.getOpponentName()),  currSlideIndex);
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.sad);
				showModelAnim(opponentPosTween.gameObject, ModelAnim.mockinggrin);
				showResultBanner(false);
				audioController.playShowdownAudio("showdown-loss");
				audioController.playShowdownAudio("hpwth_cookingshowdown_defeat_v01");
				chromaController.loopChromaAnim("Penalty", false);
			}
			else {
				showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression027", "[winnerName]", player.getPlayerName()),  currSlideIndex);
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.joyfuljump);
				showModelAnim(opponentPosTween.gameObject, ModelAnim.angry);
				showResultBanner(true);
				audioController.playShowdownAudio("showdown-win");
				audioController.playShowdownAudio("hpwth_cookingshowdown_victory_v01");
				chromaController.loopChromaAnim("Fanfare", false);
			}
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.clapping);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.clapping);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.clapping);
			HellGateV3ProtoController dinnerHellGate = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
			dinnerHellGate.checkAchievement ("SCORE_DINNER", playerScoreTotal2, "SCORE_DINNER");
			break;
		// Shows both logos on a new score slide and starts showTotalScore, which advances to
		// WINNER when it finishes; no continue click is opened here.
		case "CONTEST_END":
			chromaController.endCurrentLoopAnim(string.Empty);
			hideJudgeScores();
			hideSubtitle();
			// hideSelectedDishes runs before currSlideObj is replaced, because it looks up the
			// dish panels on the current slide.
			hideSelectedDishes();
			currSlideObj = makeSlideObj(slideScore, -1000f);
			disableContinueCollider();
			TweenScale playerLogoAppearTween = commonScreenObject.findChild(currSlideObj, "PlayerLogo").GetComponent<TweenScale>();
			GameObject playerLogoDesign2 = commonScreenObject.findChild(playerLogoAppearTween.gameObject, "PlayerLogoCanvas").gameObject;
			LoadLogoDesign(playerLogoDesign2, true, 2, player.getLogoDesign());
			commonScreenObject.tweenScale(playerLogoAppearTween, new Vector3(1f, 0f, 1f), Vector3.one, 0.4f);
			TweenScale opponentLogoAppearTween = commonScreenObject.findChild(currSlideObj, "OpponentLogo").GetComponent<TweenScale>();
			UISprite opponentLogoDesign2 = commonScreenObject.findChild(opponentLogoAppearTween.gameObject, "OpponentLogoCanvas").GetComponent<UISprite>();
			opponentLogoDesign2.spriteName = showdown.getOpponentLogo();
			commonScreenObject.tweenScale(opponentLogoAppearTween, new Vector3(1f, 0f, 1f), Vector3.one, 0.4f);
			// allPlayerScore is the same list object as playerLunchScore, so AddRange appends the
			// dinner scores onto it; allOppoScore does the same with opponentLunchScore.
			List<int>allPlayerScore = playerLunchScore;
			allPlayerScore.AddRange(playerDinnerScore);
			List<int>allOppoScore = opponentLunchScore;
			allOppoScore.AddRange(opponentDinnerScore);
			int playerTotalScore = CommonAPI.getIntListTotal(allPlayerScore);
			int opponentTotalScore = CommonAPI.getIntListTotal(allOppoScore);
			StartCoroutine(showTotalScore(playerTotalScore, opponentTotalScore));
			showEmceeText(gameData.getTextByRefId("showdownProgression028"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
			showModelAnim(playerPosTween.gameObject, ModelAnim.wondering);
			showModelAnim(opponentPosTween.gameObject, ModelAnim.wondering);
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.thinking);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.thinking);			
			HellGateV3ProtoController totalHellGate = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
			totalHellGate.checkAchievement ("SCORE_MAX", playerTotalScore, "SCORE_MAX");
            break;
		// Uses isWon from showTotalScore; a loss in one round can still end in a win on totals.
		case "WINNER":
			StartCoroutine(doColliderDelay(currSlideIndex, 3f));
			if (!isWon) {
				showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression029", "[winnerName]", showdown.getOpponentName()),  currSlideIndex);
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.sad);
				showModelAnim(opponentPosTween.gameObject, ModelAnim.mockinggrin);
				showResultBanner(false);
				audioController.playShowdownAudio("showdown-loss");
				audioController.playShowdownAudio("hpwth_cookingshowdown_defeat_v01");
				chromaController.loopChromaAnim("Penalty", false);
			}
			else {
				showEmceeText(gameData.getTextByRefIdWithDynText("showdownProgression029", "[winnerName]", player.getPlayerName()),  currSlideIndex);
				showModelAnim(emceePosTween.gameObject, ModelAnim.excited);
				showModelAnim(playerPosTween.gameObject, ModelAnim.joyfuljump);
				showModelAnim(opponentPosTween.gameObject, ModelAnim.angry);
				showResultBanner(true);
				audioController.playShowdownAudio("showdown-win");
				audioController.playShowdownAudio("hpwth_cookingshowdown_victory_v01");
				chromaController.loopChromaAnim("Fanfare", false);
			}
			showModelAnim(judgePosTweenList[0].gameObject, ModelAnim.clapping);
			showModelAnim(judgePosTweenList[1].gameObject, ModelAnim.clapping);
			showModelAnim(judgePosTweenList[2].gameObject, ModelAnim.clapping);
			break;
		// Shows the reward slide: a cheque with the showdown's starch amount on a win, or a
		// consolation image on a loss.
		case "REWARD_1":
			StartCoroutine(doColliderDelay(currSlideIndex, 1f));
			audioController.fadeinBGM();
			chromaController.endCurrentLoopAnim(string.Empty);
			tryClearSlide();
			currSlideObj = makeSlideObj(slideReward, -1000f);
			showEmceeText(gameData.getTextByRefId("showdownProgression031"), currSlideIndex);
			if (isWon) {
				int rewardStarch = showdown.getRewardStarch();
				audioController.playShowdownAudio("hpwth-showdown-reward");
				GameObject bgObj = commonScreenObject.findChild(currSlideObj, "Cheque_bg").gameObject;
				commonScreenObject.findChild(bgObj, "Cheque_title").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText06");
				commonScreenObject.findChild(bgObj, "Cheque_title1").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText07");
				commonScreenObject.findChild(bgObj, "Cheque_name/Cheque_to").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText08");
				commonScreenObject.findChild(bgObj, "Cheque_valid").GetComponent<UILabel>().text = gameData.getTextByRefId("showdownLabelText09");
				// Both Chinese language settings shrink the validity line to font size 22.
				if ((Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese) || (Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese)){
					commonScreenObject.findChild(bgObj, "Cheque_valid").GetComponent<UILabel>().fontSize = 22;
				}
				UILabel nameLabel = commonScreenObject.findChild(bgObj, "Cheque_name").GetComponent<UILabel>();
				nameLabel.text = player.getPlayerName();
				UILabel chequeLabel = commonScreenObject.findChild(bgObj, "Cheque_starch").GetComponent<UILabel>();
				chequeLabel.text = gameData.getTextByRefIdWithDynText("starchUnit", "[starch]", rewardStarch.ToString());
				commonScreenObject.playTween(bgObj.GetComponent<TweenScale>(), true);
				UILabel amountLabel = commonScreenObject.findChild(currSlideObj, "RewardStarch_bg/RewardStarch_label").GetComponent<UILabel>();
				amountLabel.text = rewardStarch.ToString();
				UILabel rewardLabel = commonScreenObject.findChild(currSlideObj, "RewardStarch_bg/RewardText_label").GetComponent<UILabel>();
				rewardLabel.text = string.Empty;
				commonScreenObject.playTween(commonScreenObject.findChild(currSlideObj, "RewardStarch_bg").GetComponent<TweenAlpha>(), true);
				ParticleSystem bgParticles = commonScreenObject.findChild(currSlideObj, "Showdown-rewardparticles").GetComponent<ParticleSystem>();
				bgParticles.transform.localPosition = new Vector3(-475f, 50f, -10f);
				bgParticles.transform.GetChild(0).localPosition = new Vector3(960f, 0f, 0f);
				bgParticles.Play();
			}
			else {				
				GameObject bgObj = commonScreenObject.findChild(currSlideObj, "Consolation_image").gameObject;
				commonScreenObject.playTween(bgObj.GetComponent<TweenScale>(), true);
				UILabel amountLabel = commonScreenObject.findChild(currSlideObj, "RewardStarch_bg/RewardStarch_label").GetComponent<UILabel>();
				amountLabel.alpha = 0;
				UILabel rewardLabel = commonScreenObject.findChild(currSlideObj, "RewardStarch_bg/RewardText_label").GetComponent<UILabel>();
				rewardLabel.text = gameData.getTextByRefId("showdownReward03");
				commonScreenObject.playTween(commonScreenObject.findChild(currSlideObj, "RewardStarch_bg").GetComponent<TweenAlpha>(), true);
				ParticleSystem bgParticles = commonScreenObject.findChild(currSlideObj, "Showdown-starparticles").GetComponent<ParticleSystem>();
				bgParticles.Play();
				TweenPosition tpVeggilFork = commonScreenObject.findChild(gameObject, "Showdown_root/Showdown_bg/Showdown_title/Showdown_titleForkR").GetComponent<TweenPosition>();
				commonScreenObject.playTween(tpVeggilFork, true);
			}
			break;
		// A logo reward is shown only after a win and only if logo parts unlock for this
		// showdown's numeric id; those parts are added to the player here.
		case "REWARD_2":
			int showdownId = CommonAPI.parseInt(showdown.getShowdownRefId());
			List<LogoPart> rewardParts = gameData.getLogoPartsByUnlockModeValue("SHOWDOWN", showdownId);
			if ((isWon) && (rewardParts.Count > 0)) {
				StartCoroutine(doColliderDelay(currSlideIndex, 1f));
				GameObject bgObj = commonScreenObject.findChild(currSlideObj, "Cheque_bg").gameObject;
				commonScreenObject.playTween(bgObj.GetComponent<TweenScale>(), false);
				GameObject rewardObj = commonScreenObject.findChild(currSlideObj, "LogoReward_image").gameObject;
				rewardObj.GetComponent<UISprite>().spriteName = rewardParts[0].getAssetName();
				commonScreenObject.playTween(rewardObj.GetComponent<TweenScale>(), true);
				UILabel amountLabel = commonScreenObject.findChild(currSlideObj, "RewardStarch_bg/RewardStarch_label").GetComponent<UILabel>();
				amountLabel.alpha = 0;
				UILabel rewardLabel = commonScreenObject.findChild(currSlideObj, "RewardStarch_bg/RewardText_label").GetComponent<UILabel>();
				rewardLabel.text = gameData.getTextByRefId("showdownReward04");
				commonScreenObject.playTween(commonScreenObject.findChild(currSlideObj, "RewardStarch_bg").GetComponent<TweenAlpha>(), true);
				ParticleSystem bgParticles = commonScreenObject.findChild(currSlideObj, "Showdown-rewardparticles").GetComponent<ParticleSystem>();
				bgParticles.transform.localPosition = new Vector3(-240f, 50f, -10f);
				bgParticles.transform.GetChild(0).localPosition = new Vector3(480f, 0f, 0f);
				bgParticles.Play();
				player.AddLogoPartsRange(rewardParts, true);
				audioController.playLogoObtainedAudio();
			}
			else {
				// With nothing to award, the slide is skipped by moving straight on to SHOW_END.
				currSlideIndex++;
				displayShowdown(currSlideIndex);
			}
			break;
		case "SHOW_END":			
			showEmceeText(gameData.getTextByRefId("showdownProgression030"), currSlideIndex);
			showModelAnim(emceePosTween.gameObject, ModelAnim.dance);
			audioController.fadeinBGM();
			StartCoroutine(doColliderDelay(currSlideIndex, 0.5f));
			break;
		// Any index past the sequence ends the contest and hands the showdown and isWon back to
		// the field panel.
		default:
			disableContinueCollider();
			HellGateV3ProtoController endHellGate = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
			endHellGate.dismissShowdown (showdown, isWon);
            break;
        }
		
    }

	/// <summary>
	/// Fixed slide order. Lunch takes 8-17 and dinner 18-27 with the same layout; adding a slide
	/// shifts every later number, and displayShowdown only matches on the names.
	/// </summary>
	public string getSlideIndex(int aStateIndex)
	{
		switch (aStateIndex)
		{
			case 0: return "TITLE";
			case 1: return "EMCEE_INTRO";
			case 2: return "PLAYER_INTRO";
			case 3: return "OPPONENT_INTRO";
			case 4: return "JUDGE1_INTRO";
			case 5: return "JUDGE2_INTRO";
			case 6: return "JUDGE3_INTRO";
			case 7: return "CONTEST_START";
			case 8: return "LUNCH_INTRO";
			case 9: return "LUNCH_SELECT";
			case 10: return "LUNCH_CHOICE";
			case 11: return "LUNCH_PREP";
			case 12: return "LUNCH_PREP_END";
			case 13: return "LUNCH_PRESENT";
            case 14: return "LUNCH_PLAYERSCORE";
            case 15: return "LUNCH_PLAYERCOMMENT";
			case 16: return "LUNCH_OPPONENTSCORE";
			case 17: return "LUNCH_RESULT";
			case 18: return "DINNER_INTRO";
			case 19: return "DINNER_SELECT";
			case 20: return "DINNER_CHOICE";
			case 21: return "DINNER_PREP";
			case 22: return "DINNER_PREP_END";
			case 23: return "DINNER_PRESENT";
            case 24: return "DINNER_PLAYERSCORE";
            case 25: return "DINNER_PLAYERCOMMENT";
            case 26: return "DINNER_OPPONENTSCORE";
			case 27: return "DINNER_RESULT";
			case 28: return "CONTEST_END";
			case 29: return "WINNER";
			case 30: return "REWARD_1";
			case 31: return "REWARD_2";
			case 32: return "SHOW_END";
			default: return string.Empty;
		}
	}
	
	/// <summary>
	/// Rebuilds a logo on canvas from design strings, the player's own design unless overrideDesign
	/// is given. Each entry is "key~value~n1#n2#...". background colours the canvas; image and text
	/// place a sprite or a label at x, y, rotation and uniform scale, tinted with the next three
	/// numbers as RGB.
	/// </summary>
	public void LoadLogoDesign(GameObject canvas, bool isDisplay, int depth, List<string> overrideDesign = null)
	{
		// Old pieces are removed with immediate destroys so the loop sees childCount fall.
		while(canvas.transform.childCount > 0) {
			commonScreenObject.destroyPrefabImmediate(canvas.transform.GetChild(0).gameObject);
		}
		
		List<string>loadDesign = player.getLogoDesign();
		if (overrideDesign != null) {
			loadDesign = overrideDesign;
		}
		
		char[] keySplit = "~".ToCharArray();
		char[] packSplit = "#".ToCharArray();
		int counter = 0;
		for (int i=0; i<loadDesign.Count; i++) {
			// Empty pieces are dropped by the split, so an entry needs all three non-empty parts
			// for the indexes below.
			string[] logoSplit = loadDesign[i].Split(keySplit, System.StringSplitOptions.RemoveEmptyEntries);
			string keyName = logoSplit[0];
			string valName = logoSplit[1];
			string[] logoPack = logoSplit[2].Split(packSplit, System.StringSplitOptions.RemoveEmptyEntries);
			float[] logoValue = new float[logoPack.Length];
			for (int j=0; j<logoPack.Length; j++) {
				logoValue[j] = CommonAPI.parseFloat(logoPack[j]);
			}
			switch (keyName) {
			// Colours the canvas and its sibling mask background, found as <canvas
			// name>_mask/canvas_bg under the same parent.
			case "background":
				Color bgColor = new Color(logoValue[0], logoValue[1], logoValue[2]);
				canvas.GetComponent<UIWidget>().color = bgColor;
				commonScreenObject.findChild(canvas.transform.parent.gameObject, canvas.name + "_mask/canvas_bg").GetComponent<UIWidget>().color = bgColor;
				break;
			// For "image~star~10#-5#30#2#1#0.5#0" a star sprite is placed at (10, -5), rotated 30
			// degrees, scaled 2x and tinted (1, 0.5, 0). The counter keeps object names unique on
			// the canvas.
			case "image":
				
				counter++;
				
				Vector3 imgPos = new Vector3(logoValue[0], logoValue[1], 0f);
				Vector3 imgRot = new Vector3(0f, 0f, logoValue[2]);
				Vector3 imgScale = new Vector3(logoValue[3], logoValue[3], logoValue[3]);
				Color imgColor = new Color(logoValue[4], logoValue[5], logoValue[6]);
				GameObject imgObj = commonScreenObject.createPrefab(canvas, "LogoPlacedItem_" + counter + "_" + canvas.name, "Prefabs/V3/LogoItemPlacedObj", imgPos, imgScale, imgRot);
				UISprite logoSprite = imgObj.GetComponent<UISprite>();
				logoSprite.spriteName = valName;
				logoSprite.color = imgColor;
				logoSprite.depth = depth;
				// Display-only logos get their colliders turned off so the placed pieces don't
				// catch clicks.
				imgObj.GetComponent<BoxCollider>().enabled = !isDisplay;
				break;
			case "text":
				
				counter++;
				
				Vector3 textPos = new Vector3(logoValue[0], logoValue[1], 0f);
				Vector3 textRot = new Vector3(0f, 0f, logoValue[2]);
				Vector3 textScale = new Vector3(logoValue[3], logoValue[3], logoValue[3]);
				Color textColor = new Color(logoValue[4], logoValue[5], logoValue[6]);
				GameObject textObj = commonScreenObject.createPrefab(canvas, "LogoPlacedText_" + counter + "_" + canvas.name, "Prefabs/V3/LogoTextPlacedObj", textPos, textScale, textRot);
				UILabel textLabel = textObj.GetComponent<UILabel>();
				// The value holds the label text and a font name separated by '#'; the font is
				// loaded from Resources/Fonts.
				string[] textArray = valName.Split(packSplit, System.StringSplitOptions.RemoveEmptyEntries);
				textLabel.text = textArray[0];
				textLabel.trueTypeFont = Resources.Load("Fonts/" + textArray[1]) as Font;
				textLabel.color = textColor;
				textLabel.depth = depth;
				textObj.GetComponent<BoxCollider>().enabled = !isDisplay;
				break;		
			}
		}
	}
}
