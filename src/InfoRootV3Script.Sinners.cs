/*
 * Builds the sinners the player judges. A sinner comes either from a scripted story record or at
 * random from the current stage's stat ranges, the active world event's modifiers, a random name
 * and a random face. One crime is attached, chosen by weighting the four vice stats. A crime is
 * put together from a random action in the chosen category, a target that fits the action and a
 * motive that fits both. If any of these pools is empty it falls back to a fully random crime, and
 * then to an empty `Crime`. The rest drives the info window: the wash animation, opening and
 * closing with cleanup for each display, scroll text forwarding, favor pop-ups and the ingredient
 * list's expand and collapse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class InfoRootV3Script : MonoBehaviour
{
	/// <summary>
	/// Looks up the story record and branches on its ref id: a non-empty id copies stats and looks
	/// from the record, and anything else rolls a random sinner. Both branches attach exactly one
	/// crime, built the same way.
	/// </summary>
	public SinnerV3 generateSinner(string aSinnerRefId)
	{
		StorySinner storySinner = gameData.getStorySinnerByRefId(aSinnerRefId);
		// The counter is bumped before anything is built, so the sinner id and the crime id both
		// use the new count. For example, a count of 3 gives sinner id "3" and crime id 301.
		game.getPlayer().addSinnerCount();

		if (storySinner.getStorySinnerRefId() != string.Empty)
		{
			int malice = storySinner.getMalice();
			int pride = storySinner.getPride();
			int greed = storySinner.getGreed();
			int apathy = storySinner.getApathy();

			// The order malice, pride, greed, apathy gives indexes 0 to 3, which generateCrime
			// maps to its four action categories.
			List<int> myc = new List<int>();
			myc.Add(malice);
			myc.Add(pride);
			myc.Add(greed);
			myc.Add(apathy);

			List<Crime> mycc = new List<Crime>();
			// get a random crime weighted by the stats
			mycc.Add(generateCrime(getRandomWeightedItemIndex(myc), (game.getPlayer().getSinnerCount() * 100) + 1));

			SinnerV3 sinner = new SinnerV3(game.getPlayer().getSinnerCount().ToString(), storySinner.getName(), storySinner.getDesc(),
			                               storySinner.getGender(), malice, pride, greed, apathy,
			                               storySinner.getWeight(), storySinner.getHeight(), storySinner.getAge(),
				storySinner.getDirt(), mycc);
			// Story sinners take their hair, eyes, mouth and facial hair from the record instead
			// of rolling them.
			sinner.setHair(gameData.getHairByRefId(storySinner.getHairRefId()));
			sinner.setEyeIndex(storySinner.getEyeIndex());
			sinner.setMouthIndex(storySinner.getMouthIndex());
			sinner.setFaceHairIndex(storySinner.getFaceHairIndex());

			return sinner;
		}
		else
		{
			PlayerV3 pp = game.getPlayer();

			StageV3 stage = pp.getCurrentStage();

			// The list is read as four min/max pairs in the order malice, pride, greed, apathy. It
			// needs at least eight entries or GetRange throws.
			List<int> statList = stage.getSinnerAssignedStatRangeList();

			// A pair such as [20, 40] yields any value from 20 to 40 inclusive.
			int malice = getRandomizedStat(statList.GetRange(0, 2));
			int pride = getRandomizedStat(statList.GetRange(2, 2));
			int greed = getRandomizedStat(statList.GetRange(4, 2));
			int apathy = getRandomizedStat(statList.GetRange(6, 2));

			// Each secondary stat draws its own level from the stage, so one sinner can be heavy
			// yet short.
			int weight = getRandomizedSecStat("WEIGHT", stage.getRandomSecondaryStat());
			int height = getRandomizedSecStat("HEIGHT", stage.getRandomSecondaryStat());
			int age = getRandomizedSecStat("AGE", stage.getRandomSecondaryStat());

			if (pp.getCurrWorldEvent() != null)
			{
				// The event multiplier is added as a fraction of the current value. Malice 40 with
				// a multiplier of 0.25 becomes 40 + 10 = 50, and a negative multiplier lowers it.
				// The result is then clamped to 0 to 100.
				malice += Mathf.RoundToInt(pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Malice) * malice);
				malice = Mathf.Clamp(malice, 0, 100);
				pride += Mathf.RoundToInt(pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Pride) * pride);
				pride = Mathf.Clamp(pride, 0, 100);
				greed += Mathf.RoundToInt(pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Greed) * greed);
				greed = Mathf.Clamp(greed, 0, 100);
				apathy += Mathf.RoundToInt(pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Apathy) * apathy);
				apathy = Mathf.Clamp(apathy, 0, 100);

				weight += Mathf.RoundToInt(pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Weight) * weight);
				// These clamp limits match the outer edges of the bands in getRandomizedSecStat:
				// weight 100 to 300, height 100 to 200, age 50 to 150.
				weight = Mathf.Clamp(weight, 100, 300);
				height += Mathf.RoundToInt(pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Height) * height);
				height = Mathf.Clamp(height, 100, 200);
				age += Mathf.RoundToInt(pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Age) * age);
				age = Mathf.Clamp(age, 50, 150);
			}

			List<int> myc = new List<int>();
			myc.Add(malice);
			myc.Add(pride);
			myc.Add(greed);
			myc.Add(apathy);

			List<Crime> mycc = new List<Crime>();
			// get a random crime weighted by the stats
			mycc.Add(generateCrime(getRandomWeightedItemIndex(myc), (game.getPlayer().getSinnerCount() * 100) + 1));

			// Without hasWash, dirt stays 0 unless a world event adds some below.
			float dirt = 0f;
			if (hasWash)
			{
				dirt = UnityEngine.Random.Range(0f, 1f);
			}

			if (pp.getCurrWorldEvent() != null)
			{
				// Dirt is shifted by the event value rather than scaled, then kept within 0 to 1.
				// A sinner rolled at 0.7 with an event value of 0.5 ends at 1.
				dirt += pp.getCurrWorldEvent().getStatMultByType(WorldStatMult.Dirt);
				dirt = Mathf.Clamp01(dirt);
			}

			// Placeholders in replaceList are matched by position to values in replaceList2, so
			// the first name must be added before the last name.
			List<string> replaceList = new List<string>();
			replaceList.Add("[firstName]");
			replaceList.Add("[lastName]");
			List<string> replaceList2 = new List<string>();
			List<string> replaceList3 = new List<string>();

			string gender = "FEMALE";

			// Gender is a 50/50 roll, and the first-name set is chosen to match it.
			if (CommonAPI.randomizeChance(0.5f, string.Empty))
			{
				replaceList2.Add(gameData.getRandomTextFromSet("FIRST_NAME_FEMALE"));
			}
			else
			{
				replaceList2.Add(gameData.getRandomTextFromSet("FIRST_NAME_MALE"));
				gender = "MALE";
			}
			replaceList2.Add(gameData.getRandomTextFromSet("LAST_NAME"));
			string fullName = gameData.getTextByRefIdWithDynTextList("nameFormat", replaceList, replaceList2);

			// For random sinners the description is the text built from their single crime.
			SinnerV3 sinner = new SinnerV3(game.getPlayer().getSinnerCount().ToString(), fullName, createCrimeString(mycc[0]), gender, malice, pride, greed, apathy,
			                               weight, height, age, dirt, mycc);

			// Doubling makes the eye index always even: 0, 2, and so on up to 2 × (FACE_COUNT −
			// 1).
			int eye = UnityEngine.Random.Range(0, Constants.FACE_COUNT) * 2;
			int mouth = UnityEngine.Random.Range(0, Constants.FACE_COUNT);
			// FACEHAIR_COUNT lies outside the range the roll below picks from, so this default
			// survives only when the roll fails.
			int face = Constants.FACEHAIR_COUNT;
			// Only male sinners can get facial hair, and the chance grows with age. Age 100 gives
			// 100 in 200, or 50%, and age 150 gives 75%.
			if (UnityEngine.Random.Range(0, 200) < age && gender == "MALE")
			{
				face = UnityEngine.Random.Range(0, Constants.FACEHAIR_COUNT);
			}

			sinner.setHair(gameData.getRandomHairByGender(gender));
			sinner.setEyeIndex(eye);
			sinner.setMouthIndex(mouth);
			sinner.setFaceHairIndex(face);

			return sinner;
		}
	}

	/// <summary>
	/// Maps a vice index to a group of action types and builds a crime from it. Any index outside 0
	/// to 3 leaves the action list empty and so falls through to generateRandomCrime. Crimes made
	/// here always carry an empty Adjective, unlike those from generateRandomCrime.
	/// </summary>
	private Crime generateCrime(int type, int crimeId)
	{
		Crime normCrime = new Crime();

		List<GameAction> gameActionList = new List<GameAction>();

		List<string> tList = new List<string>();

		switch (type)
		{
		case 0:
			tList.Add("DESTRUCTION");
			tList.Add("MURDER");
			tList.Add("VIOLENCE");

			gameActionList = gameData.filterActionListByActionTypeList(tList);
			break;
		case 1:
			tList.Add("DISRUPT ORDER");
			tList.Add("SACRILEGE");

			gameActionList = gameData.filterActionListByActionTypeList(tList);
			break;
		case 2:
			tList.Add("DECEIT");
			tList.Add("THEFT");

			gameActionList = gameData.filterActionListByActionTypeList(tList);
			break;
		case 3:
			tList.Add("INDULGENCE");
			tList.Add("IRRESPONSIBILITY");
			tList.Add("DEBAUCHERY");

			gameActionList = gameData.filterActionListByActionTypeList(tList);
			break;
		}

		// Each empty pool (actions, targets, motives) hands the whole job to generateRandomCrime.
		// That picks from every action, so the vice weighting is lost for this crime.
		if (gameActionList.Count == 0)
		{
			return generateRandomCrime(crimeId);
		}

		// retrieve a random Game Action
		GameAction randAction = gameActionList[chooseRandomIndex(gameActionList.Count)];

		// retrieve a list of possible targets
		List<Target> targetsForAction = filterTargetByAction(gameData.getTargetList(), randAction);
		if (targetsForAction.Count == 0)
		{
			return generateRandomCrime(crimeId);
		}
		Target target = targetsForAction[chooseRandomIndex(targetsForAction.Count)];

		// retrieve list of possible motives
		List<Motive> motivesForAction = filterMotiveByActionAndTarget(gameData.getMotiveList(), randAction, target);
		if (motivesForAction.Count == 0)
		{
			return generateRandomCrime(crimeId);
		}
		Motive motive = motivesForAction[chooseRandomIndex(motivesForAction.Count)];

		// Adjective is an extra
		Adjective adjective = new Adjective();

		// include crimeId in crime obj
		Crime crime = new Crime(crimeId.ToString(), randAction, target, adjective, motive);

		// The crime id passed in becomes the crime's id string, for example "301".
		return crime;
	}

	// randomized player attributes
	private int getRandomizedStat(List<int> aStatRange)
	{
		// Unity's integer Random.Range excludes its max, so the +1 makes the upper bound
		// inclusive.
		int statValue = UnityEngine.Random.Range(aStatRange[0], aStatRange[1] + 1);

		return statValue;
	}

	/// <summary>
	/// Picks a value from the band for the given stat and level. In each switch the bands are
	/// contiguous: weight LOW gives 100 to 164, MEDIUM 165 to 234 and HIGH 235 to 300. An unknown
	/// type string or level leaves the result at 0.
	/// </summary>
	private int getRandomizedSecStat(string type, SecondaryStatLevel value)
	{
		int assignedStat = 0;

		switch (type)
		{
		case "WEIGHT":
			switch (value)
			{
			case SecondaryStatLevel.HIGH:
				// set range to heavy number range
				assignedStat = UnityEngine.Random.Range(235, 301);
				break;

			case SecondaryStatLevel.MEDIUM:
				assignedStat = UnityEngine.Random.Range(165, 235);
				break;

			case SecondaryStatLevel.LOW:
				assignedStat = UnityEngine.Random.Range(100, 165);
				break;
			}
			break;
			

		case "HEIGHT":
			switch (value)
			{
			case SecondaryStatLevel.HIGH:
				assignedStat = UnityEngine.Random.Range(170, 201);
				break;
				
			case SecondaryStatLevel.MEDIUM:
				assignedStat = UnityEngine.Random.Range(130, 170);
				break;
				
			case SecondaryStatLevel.LOW:
				assignedStat = UnityEngine.Random.Range(100, 130);
				break;
			}
			break;

		case "AGE":
			switch (value)
			{
			case SecondaryStatLevel.HIGH:
				assignedStat = UnityEngine.Random.Range(120, 151);
				break;
				
			case SecondaryStatLevel.MEDIUM:
				assignedStat = UnityEngine.Random.Range(80, 120);
				break;
				
			case SecondaryStatLevel.LOW:
				assignedStat = UnityEngine.Random.Range(50, 80);
				break;
			}
			break;			
		}

		return assignedStat;
	}

	/// <summary>
	/// Treats each entry as the width of a band laid end to end and returns the band the roll lands
	/// in. For weights [10, 30, 0, 60], the total is 100. A roll of 35 misses [0, 10) and lands in
	/// [10, 40), so it returns index 1. A zero-width band is never matched directly. A roll past
	/// every band returns the last index. The list must not be empty, since the first entry is read
	/// before looping.
	/// </summary>
	private int getRandomWeightedItemIndex(List<int> chanceList)
	{
		int itemIndex = 0;

		// calc total chance
		int totalChance = 0;
		foreach (int i in chanceList)
		{
			totalChance += i;
		}

		int randChance = UnityEngine.Random.Range(0, totalChance);

		int min = 0;
		int max = chanceList[itemIndex];

		foreach (int i in chanceList)
		{
			if (randChance >= min && randChance < max)
			{
				return itemIndex;
			}
			else
			{
				if (itemIndex < chanceList.Count - 1)
				{
					min += chanceList[itemIndex];
					max += chanceList[itemIndex + 1];
					itemIndex++;
				}
				else
				{
					return itemIndex;
				}
			}
		}

		return itemIndex;
	}

	/// <summary>
	/// Returns 0 to listCount − 1. Every caller checks for a non-zero count first.
	/// </summary>
	private int chooseRandomIndex(int listCount)
	{
		int rand = UnityEngine.Random.Range(0, listCount);
		return rand;
	}

	/// <summary>
	/// Keeps a target only if it shares at least one action type with the action and at least one
	/// target type with it. Both checks must pass.
	/// </summary>
	private List<Target> filterTargetByAction(List<Target> aTargetList, GameAction aAction)
	{
		List<Target> fullTargetList = new List<Target>();

		bool containsActionType = false;
		bool containsTargetType = false;

		// filter target list by action supported and target type supported
		foreach (Target target in aTargetList)
		{
			// filter for action type
			containsActionType = target.getActionTypeList().Intersect(aAction.getActionTypeList()).Any();

			// then compare
			// filter for target
			containsTargetType = aAction.getTargetTypeList().Intersect(target.getTargetTypeList()).Any();

			// if any matches, add
			if (containsActionType && containsTargetType)
			{
				fullTargetList.Add(target);
			}
		}

		return fullTargetList;
	}

	/// <summary>
	/// A motive must share an action type with the action and a target type with the already chosen
	/// target. This is why the target is picked before the motive.
	/// </summary>
	private List<Motive> filterMotiveByActionAndTarget(List<Motive> aMotiveList, GameAction aAction, Target aTarget)
	{
		List<Motive> fullMotiveList = new List<Motive>();

		bool containsActionType = false;
		bool containsTargetType = false;

		// filter motive list by action supported and target type supported
		foreach (Motive motive in aMotiveList)
		{
			// filter for action type
			containsActionType = motive.getActionTypeList().Intersect(aAction.getActionTypeList()).Any();

			// filter for target
			containsTargetType = motive.getTargetTypeList().Intersect(aTarget.getTargetTypeList()).Any();

			// if any matches, add
			if (containsActionType && containsTargetType)
			{
				fullMotiveList.Add(motive);
			}
		}

		return fullMotiveList;
	}

	/// <summary>
	/// Targets typed NAMED or PLACE, and target types with no matching adjectives, get an empty
	/// Adjective. Otherwise one matching adjective is picked at random.
	/// </summary>
	private Adjective generateAdjective(Target aTarget, GameAction aAction, Motive aMotive)
	{
		Adjective adj = new Adjective();

		// if Target is a proper noun or a place, cannot have adjectives
		if (aTarget.getTargetTypeList().Contains("NAMED") || aTarget.getTargetTypeList().Contains("PLACE"))
		{
			return adj;
		}

		List<Adjective> adjectiveList = gameData.filterAdjectiveListByTargetTypeList(aTarget.getTargetTypeList());

		if (adjectiveList.Count == 0)
		{
			return adj;
		}

		return adjectiveList[chooseRandomIndex(adjectiveList.Count)];
	}

	/// <summary>
	/// Same composition as generateCrime but drawn from every action and with a real adjective. Any
	/// empty pool returns a default Crime that has no id.
	/// </summary>
	private Crime generateRandomCrime(int crimeId)
	{
		// retrieve a random Game Action
		List<GameAction> fullActionList = gameData.getActionList();
		if (fullActionList.Count == 0)
		{
			return new Crime();
		}
		GameAction randAction = fullActionList[chooseRandomIndex(fullActionList.Count)];

		// retrieve a list of possible targets
		List<Target> targetsForAction = filterTargetByAction(gameData.getTargetList(), randAction);
		if (targetsForAction.Count == 0)
		{
			return new Crime();
		}
		Target target = targetsForAction[chooseRandomIndex(targetsForAction.Count)];

		// retrieve list of possible motives
		List<Motive> motivesForAction = filterMotiveByActionAndTarget(gameData.getMotiveList(), randAction, target);
		if (motivesForAction.Count == 0)
		{
			return new Crime();
		}
		Motive motive = motivesForAction[chooseRandomIndex(motivesForAction.Count)];

		// Adjective is an extra
		Adjective adjective = generateAdjective(target, randAction, motive);

		// include crimeId in crime obj
		Crime crime = new Crime(crimeId.ToString(), randAction, target, adjective, motive);

		return crime;
	}

	/// <summary>
	/// Produces two lines: action, optional adjective and target with random punctuation, then on
	/// an 80% roll the motive with its own punctuation. An adjective whose ref id is empty is left
	/// out.
	/// </summary>
	private string createCrimeString(Crime aCrime)
	{
		GameAction action = aCrime.getAction();
		Target target = aCrime.getTarget();
		Adjective adj = aCrime.getAdjective();
		Motive motive = aCrime.getMotive();

		string crimeStr = string.Empty;
		// apply action and target
		crimeStr += action.getActiontext() + " ";

		// if the object has an adjective, use it
		if (adj.getAdjectivetRefId() != string.Empty)
		{
			crimeStr += adj.getAdjectiveText() + " ";
		}

		crimeStr += target.getTargetText() + getRandomizedPunctuation() + "\n";

		// add the motive by chance
		if (CommonAPI.randomizeChance(0.8f, string.Empty))
		{
			crimeStr += motive.getMotiveText() + getRandomizedPunctuation();
		}

		return crimeStr;
	}
	
	/// <summary>
	/// The roll picks one of four endings with equal odds: "!!!", "!", "?!" or "...".
	/// </summary>
	private string getRandomizedPunctuation()
	{
		string puncStr = ".";

		switch (UnityEngine.Random.Range(0, 4))
		{
		case 0:
			puncStr = "!!!";
			break;
		case 1:
			puncStr = "!";
			break;
		case 2:
			puncStr = "?!";
			break;
		case 3:
			puncStr = "...";
			break;
		}
		return puncStr;
	}

	// Wash
	public void startWashingAnim()
	{
		// The loop audio starts even if the wash sprite is not found under the current info
		// object.
		audioController.playWashLoopAudio();
		Transform finger = commonScreenObject.findChild(currInfoObj, "SinnerPortrait/Wash_sprite");

		if (finger != null)
		{
			UISprite fing = finger.GetComponent<UISprite>();
			fing.alpha = 1;
			// Loops the sprite between the portrait origin and (80, 60), with each pass taking 0.6
			// seconds.
			commonScreenObject.tweenPosition(fing.GetComponent<TweenPosition>(), Vector3.zero, new Vector3(80, 60, 0), 0.6f, 0, UITweener.Style.Loop);

			TrailRenderer tRend = fing.GetComponent<TrailRenderer>();
			// The trail is moved to the "OverHUD" sorting layer before it is enabled.
			tRend.sortingLayerName = "OverHUD";
			tRend.enabled = true;
			fing.GetComponentInChildren<ParticleSystem>().Play();
		}
	}

	/// <summary>
	/// Undoes startWashingAnim. closeInfoWindow calls it whenever the sinner display closes.
	/// </summary>
	public void endWashingAnim()
	{
		audioController.stopWashLoopAudio();
		Transform finger = commonScreenObject.findChild(currInfoObj, "SinnerPortrait/Wash_sprite");
		
		if (finger != null)
		{
			UISprite fing = finger.GetComponent<UISprite>();
			fing.alpha = 0;
			fing.GetComponent<TweenPosition>().enabled = false;
			fing.GetComponent<TrailRenderer>().enabled = false;
			fing.GetComponentInChildren<ParticleSystem>().Stop();
		}
	}


	// MANAGE WINDOW
	public SinnerV3 getCurrentSinner()
	{
		return currSinner;
	}

	public void setCurrentSinner(SinnerV3 aSinner)
	{
		currSinner = aSinner;
	}
	
	public void clearCurrentSinner()
	{
		// Clearing stores a fresh default sinner, not null, so getCurrentSinner still returns an
		// object.
		currSinner = new SinnerV3();
	}

	public string getSinnerInfoString(SinnerV3 aSinner)
	{
		string infoText = string.Empty;

		return infoText;
	}

	/// <summary>
	/// The key stored here is what closeInfoWindow switches on to decide its cleanup. The window
	/// slides from where it is to the origin in 0.4 seconds.
	/// </summary>
	public void openInfoWindow(string aCurr)
	{
		currDisplay = aCurr;

		if (currInfoObj != null)
		{
			commonScreenObject.tweenPosition(currInfoObj.GetComponent<TweenPosition>(), currInfoObj.transform.localPosition, Vector3.zero, 0.4f, 0, UITweener.Style.Once);
		}
	}

	/// <summary>
	/// First runs the cleanup for whichever display was open. That cleanup mostly resets its button
	/// sprite and renames the shown model with a "Destroy_" prefix. Then it resets shared paging
	/// and tab state and slides the window out. Unknown or empty display keys skip straight to the
	/// shared reset.
	/// </summary>
	public void closeInfoWindow()
	{
		// CHECK WHAT WINDOW WAS OPEN
		switch (currDisplay)
		{
		case "INVENTORY":
			inventoryButton.normalSprite = "storage-buttoninactive";
			if (commonScreenObject.findChild(currDetailObj, "StationDisplay_root/ItemPanel/ModelRoot/InventoryItemModel") != null)
			{
				GameObject ing = commonScreenObject.findChild(currDetailObj, "StationDisplay_root/ItemPanel/ModelRoot/InventoryItemModel").gameObject;
				ing.name = "Destroy_" + ing.name;
			}
			break;
		case "KITCHEN":
			stoveButton.normalSprite = "stovecook-buttoninactive";
			if (commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel") != null)
			{
				GameObject div = commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel").gameObject;
				div.name = "Destroy_" + div.name;
			}

			GameObject stove = GameObject.Find("Stove");
			if (stove != null)
			{
				GlowObject[] spotlights = stove.GetComponentsInChildren<GlowObject>();
				foreach (GlowObject spot in spotlights)
				{
					spot.disableHighlight();
				}
			}
			// The kitchen and the lab each keep their own copy of the shared filterList when
			// closed.
			filterListStove = filterList;
			break;
		case "SINNER":
			endWashingAnim();
			pitButton.normalSprite = "sort-buttoninactive";
			GameObject pit = GameObject.Find("ThePit");
			if (pit != null)
			{
				GlowObject[] spotlights = pit.GetComponentsInChildren<GlowObject>();
				foreach (GlowObject spot in spotlights)
				{
					spot.disableHighlight();
				}
			}

			break;
		case "BAR":
			audioController.stopBarLoopAudio();
			if (barAnim != null)
			{
				// The bar coroutine is stopped and its counters zeroed together, so a reopened bar
				// starts counting from nothing.
				StopCoroutine(barAnim);
				drinksGained = 0;
				barRemainder = 0f;
				barAnim = null;
			}
			barButton.normalSprite = "bar-buttoninactive";
			if (commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel") != null)
			{
				GameObject fav = commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel").gameObject;
				fav.name = "Destroy_" + fav.name;
			}
			break;
		case "RESEARCH2":
			labButton.normalSprite = "research-buttoninactive";
			CommonAPI.debug("here");
			if (commonScreenObject.findChild(currDetailObj, "Research_root/ItemPanel/ModelRoot/ItemModel") !=null)
			{
				CommonAPI.debug("destroy");
				GameObject accept = commonScreenObject.findChild(currDetailObj, "Research_root/ItemPanel/ModelRoot/ItemModel").gameObject;
				accept.name = "Destroy_" + accept.name;
			}
			filterListLab = filterList;
			CommonAPI.debug("done");
			break;
		case "STATION_SHOP":
			shopButton.normalSprite = "shop-buttoninactive";
			if (commonScreenObject.findChild(currDetailObj, "StationDisplay_root/ItemPanel/ModelRoot/ShopItemModel") != null)
			{
				GameObject sha = commonScreenObject.findChild(currDetailObj, "StationDisplay_root/ItemPanel/ModelRoot/ShopItemModel").gameObject;
				sha.name = "Destroy_" + sha.name;
			}
			break;
		case "TRIBUTE":
			currDeityRefId = string.Empty;
			if (commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel") != null)
			{
				GameObject trib = commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel").gameObject;
				trib.name = "Destroy_" + trib.name;
			}
			break;
		}

		toppingDisplayOpen = false;

		currDisplay = string.Empty;
		listPage = 1;
		listToppingPage = 1;

		if (currInfoObj != null)
		{
			ingredientQualityObjList = new Dictionary<int, GameObject>();
			// The slide-out and the delayed destroy both use 0.4 seconds, so the window finishes
			// moving before it is removed. The fields are nulled right away, so a new window can
			// be opened during the slide.
			commonScreenObject.tweenPosition(currInfoObj.GetComponent<TweenPosition>(), currInfoObj.transform.localPosition, new Vector3(-500, 0, 0), 0.4f, 0, UITweener.Style.Once);
			commonScreenObject.destroyPrefabDelay(currInfoObj, 0.4f);
			currInfoObj = null;

			// The detail object is only destroyed here when an info object also existed.
			if (currDetailObj != null)
			{
				commonScreenObject.destroyPrefabDelay(currDetailObj, 0.4f);
				currDetailObj = null;
			}
		}

		if (tabGrid != null)
		{
			// Tab children are destroyed immediately, not after a delay. The tab list and index
			// are reset to start again at 1.
			foreach (Transform child in tabGrid.GetChildList())
			{
				commonScreenObject.destroyPrefabImmediate(child.gameObject);
			}
		}
		tabList.Clear();
		currTabIndex = 1;
	}

	public void cancelScrollText()
	{
		textScrollScript.cancelText();
		textScrollScript.clearScrollList();
	}
	
	public void setTextScrollForceCancel(bool aBool)
	{
		textScrollScript.setForceCancel(aBool);
	}

	public void addScrollText(string aText)
	{
		textScrollScript.addScrollText(aText);
	}

	/// <summary>
	/// Refreshes the favor label and rebuilds the ingredient list in whichever layout is current.
	/// </summary>
	public void updatePlayerInfo()
	{
		CommonAPI.debug("updatePlayerInfo FAVOR " + game.getPlayer().getFavor());

		favorAmountLabel.text = game.getPlayer().getFavor().ToString();

		updateIngredientList(listExpanded);
	}

	/// <summary>
	/// The label is found once and cached in addFavor. An input of 15 shows "+15", rising 10 units
	/// over 1 second while fading in over 2 seconds. The favor icon's particle systems then play.
	/// </summary>
	public void showAddFavor(int aAdd)
	{
		Vector3 startPos = new Vector3(70, 40, 0);
		Vector3 endPos = new Vector3(70, 50, 0);
		
		if (addFavor == null)
		{
			addFavor = commonScreenObject.findChild(gameObject, "GlobalMenu_root/GlobalMenuPanel/FavorBg/FavorLabel/FavorPlusLabel").GetComponent<UILabel>();
		}
		addFavor.text = "+" + Mathf.FloorToInt(aAdd);
		commonScreenObject.tweenPosition(addFavor.GetComponent<TweenPosition>(), startPos, endPos, 1, 0, UITweener.Style.Once);
		commonScreenObject.tweenAlpha(addFavor.GetComponent<TweenAlpha>(), 0, 1, 2, 0, UITweener.Style.Once);

		ParticleSystem[] parties = commonScreenObject.findChild(gameObject, "GlobalMenu_root/GlobalMenuPanel/FavorIcon/FavorParticle").GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem party in parties)
		{
			party.Play();
		}
	}

	/// <summary>
	/// Mirrors showAddFavor with its own cached label and a "-" prefix, but plays no particles.
	/// </summary>
	public void showReduceFavor(int aReduce)
	{
		Vector3 startPos = new Vector3(70, 40, 0);
		Vector3 endPos = new Vector3(70, 50, 0);

		if (minusFavor == null)
		{
			minusFavor = commonScreenObject.findChild(gameObject, "GlobalMenu_root/GlobalMenuPanel/FavorBg/FavorLabel/FavorMinusLabel").GetComponent<UILabel>();
		}
		minusFavor.text = "-" + Mathf.FloorToInt(aReduce);
		commonScreenObject.tweenPosition(minusFavor.GetComponent<TweenPosition>(), startPos, endPos, 1, 0, UITweener.Style.Once);
		commonScreenObject.tweenAlpha(minusFavor.GetComponent<TweenAlpha>(), 0, 1, 2, 0, UITweener.Style.Once);
	}

	public void expandIngList()
	{
		// The flag is set before resizing and refreshing, because updatePlayerInfo reads it to lay
		// out the list.
		listExpanded = true;
		resizeIngList(listExpanded);
		updatePlayerInfo();
	}

	public void compresIngList()
	{
		listExpanded = false;
		resizeIngList(listExpanded);
		updatePlayerInfo();
	}

	/// <summary>
	/// Toggles every scale, alpha and position tween under the list, so the result depends on the
	/// tweens already being in the state the flag claims. Position tweens on objects named like the
	/// list root are skipped, which includes the root itself.
	/// </summary>
	private void resizeIngList(bool expand)
	{
		TweenScale[] scales = ingListObj.GetComponentsInChildren<TweenScale>();
		foreach (TweenScale scale in scales)
		{
			scale.Toggle();
		}

		TweenAlpha[] alphas = ingListObj.GetComponentsInChildren<TweenAlpha>();
		foreach (TweenAlpha alpha in alphas)
		{
			alpha.Toggle();
		}

		TweenPosition[] moves = ingListObj.GetComponentsInChildren<TweenPosition>();
		foreach (TweenPosition move in moves)
		{
			if (move.name != ingListObj.name)
			{
				move.Toggle();
			}
		}
	}

	public bool isListExpanded()
	{
		return listExpanded;
	}
}
