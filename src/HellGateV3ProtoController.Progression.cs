/*
 * Runs the progression moments of the cooking game through one partial controller: cooking
 * showdowns, the logo designer and logo rewards, deity level-up and new-dish popups, and the setup
 * of levels, stages and main objectives. Most popups follow the same pattern. One method pauses
 * the game, builds a prefab under overHudPanel, fills its labels, plays its tweens and sets
 * GameState.Popup. A matching dismiss method reverts the pause, tweens the prefab out, destroys it
 * after a delay and calls backGameState. Showdown results and logo rewards end by queueing
 * cutscenes or day-start actions. setPlayerLevel calls setPlayerStage, which calls
 * setPlayerMainObjective, so one level change rebuilds stations, stage content and the objective
 * together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public partial class HellGateV3ProtoController : MonoBehaviour {

    #region Cooking Showdown

    /// <summary>
    /// Gives the player two Low-quality units of every ingredient whose type is "PRIMARY", then
    /// loads the showdown by its ref id and switches the music. Only ref id "9" gets a named track.
    /// It closes the info window, enters GameState.Showdown and pauses, and only then starts the
    /// "SHOWDOWN_IN" transition with the ref id as its parameter. That way the showdown screen
    /// opens on a paused field.
    /// </summary>
    private void startShowdown(string aShowdown)
    {
        foreach (IngredientV3 ing in gameData.getIngredientList())
        {
            if (ing.getIngredientType() == "PRIMARY")
            {
                addIngredientWithAnim(ing, IngredientQuality.Low, 2);
            }
        }

        eventRootScript.addV3EventScroll(turns, "Showdown started! Primary ingredient set x2 received.");
        // currShowdown is replaced here, after the ingredient grant and the log entry.
        currShowdown = gameData.getShowdownByRefId(aShowdown);

        if(aShowdown == "9")
            audioController.changeBGMBySet("showdown", "hpwth_cookingshowdown_final_v01", string.Empty);
        else
            audioController.changeBGMBySet("showdown", string.Empty, string.Empty);

        //Close Info Window
        infoRootScript.closeInfoWindow();

        setGameState(GameState.Showdown, true);
        setPause(true, false, false, true);
        updateGameState();

        viewController.showScreenTransition("SHOWDOWN_IN", "Images/masking/showdown-masking", false, 0f, aShowdown);
    }

    /// <summary>
    /// Settles a showdown once its result has been shown. It unpauses, then on a win adds to the
    /// win stat, marks the showdown won, reports the SHOWDOWN_BEAT achievement with the ref id,
    /// pays any starch reward and queues the win cutscene. On a loss it adds to the lose stat and
    /// queues the lose cutscene. dismissShowdownReward and dismissShowdownLogoReward repeat the
    /// same settlement.
    /// </summary>
    public void finishShowdownDisplay(Showdown aShowdown, bool isWon)
    {
        revertPause(false, true);

        if (isWon)
        {
            player.addTotalStat("SHOWDOWN_WIN", 1);
            aShowdown.setIsWon(true);
            checkAchievement("SHOWDOWN_BEAT", 1, aShowdown.getShowdownRefId());

            // A reward of zero or less pays nothing and only logs "Showdown Won!". For example, a
            // reward of 50 adds 50 starch and logs "Received 50 $tarch.".
            int embarosAmount = aShowdown.getRewardStarch();
            if (embarosAmount > 0)
            {
                player.addStarch(embarosAmount, true);
                eventRootScript.addV3EventScroll(turns, "Showdown Won! Received " + embarosAmount + " $tarch.");
            }
            else
            {
                eventRootScript.addV3EventScroll(turns, "Showdown Won!");
            }
            queueCutscene(aShowdown.getWinCutsceneRefId());
        }
        else
        {
            player.addTotalStat("SHOWDOWN_LOSE", 1);
            queueCutscene(aShowdown.getLoseCutsceneRefId());
        }

        // Showdown ref id "1" plays its queue with an empty tag instead of "SHOWDOWN_END", so it
        // does not run whatever that tag triggers when the queue finishes.
        if (aShowdown.getShowdownRefId() != "1")
        {
            showCutsceneQueue("SHOWDOWN_END", true);
        }
        else
        {
            showCutsceneQueue(string.Empty, true);
        }
    }

    /// <summary>
    /// Only starts the "SHOWDOWN_OUT" transition. Its parameter packs the ref id and result as
    /// "refId@result". For example, showdown "3" that was won gives "3@True", because bool.ToString
    /// yields "True" or "False".
    /// </summary>
    public void dismissShowdown(Showdown aShowdown, bool isWon)
    {
        viewController.showScreenTransition("SHOWDOWN_OUT", "Images/masking/showdown-masking", false, 0f, aShowdown.getShowdownRefId() + "@" + isWon);
    }

    /// <summary>
    /// Slides Reward_bg from y -50 to y 1500 and fades Result_mask over 0.3s. It destroys eventObj
    /// after 0.5s, which matches the slide length, so the panel is not removed mid-tween.
    /// </summary>
    public void dismissShowdownReward(Showdown aShowdown, bool isWon, bool playCutscene = true)
    {
        commonScreenObject.tweenPosition(
            commonScreenObject.findChild(eventObj, "Reward_bg").GetComponent<TweenPosition>(),
            new Vector3(0, -50, -200),
            new Vector3(0, 1500, -200),
            0.5f, 0.0f, UITweener.Style.Once, null, string.Empty, true
            );

        commonScreenObject.tweenAlpha(
            commonScreenObject.findChild(eventObj, "Result_mask").GetComponent<TweenAlpha>(),
            0f, 0.5f, 0.3f, 0.0f, UITweener.Style.Once, null, string.Empty, false
            );

        commonScreenObject.destroyPrefabDelay(
            eventObj, 0.5f
            );

        // With playCutscene false, only the reward panel is removed. The pause, stats, starch and
        // cutscenes are all left untouched, so the caller must settle the result some other way.
        if (playCutscene)
        {
            revertPause(false, true);

            if (isWon)
            {
                player.addTotalStat("SHOWDOWN_WIN", 1);
                aShowdown.setIsWon(true);
                checkAchievement("SHOWDOWN_BEAT", 1, aShowdown.getShowdownRefId());

                int embarosAmount = aShowdown.getRewardStarch();
                if (embarosAmount > 0)
                {
                    player.addStarch(embarosAmount, true);
                    eventRootScript.addV3EventScroll(turns, "Showdown Won! Received " + embarosAmount + " $tarch.");
                }
                else
                {
                    eventRootScript.addV3EventScroll(turns, "Showdown Won!");
                }
                queueCutscene(aShowdown.getWinCutsceneRefId());
            }
            else
            {
                player.addTotalStat("SHOWDOWN_LOSE", 1);
                queueCutscene(aShowdown.getLoseCutsceneRefId());
            }

            if (aShowdown.getShowdownRefId() != "1")
            {
                showCutsceneQueue("SHOWDOWN_END", true);
            }
            else
            {
                showCutsceneQueue(string.Empty, true);
            }
        }
    }

    /// <summary>
    /// Win-only settlement used after a logo reward. dismissLogoReward runs first, so the reward
    /// prefab starts closing and doDayStartActions is called before the showdown stats, starch and
    /// cutscene queue are handled. Unlike the other two settlements, there is no lose branch here.
    /// </summary>
    public void dismissShowdownLogoReward(Showdown aShowdown)
    {
        dismissLogoReward();
        revertPause(false, true);

        player.addTotalStat("SHOWDOWN_WIN", 1);
        aShowdown.setIsWon(true);
        checkAchievement("SHOWDOWN_BEAT", 1, aShowdown.getShowdownRefId());

        int embarosAmount = aShowdown.getRewardStarch();
        if (embarosAmount > 0)
        {
            player.addStarch(embarosAmount, true);
            eventRootScript.addV3EventScroll(turns, "Showdown Won! Received " + embarosAmount + " $tarch.");
        }
        else
        {
            eventRootScript.addV3EventScroll(turns, "Showdown Won!");
        }
        queueCutscene(aShowdown.getWinCutsceneRefId());

        if (aShowdown.getShowdownRefId() != "1")
        {
            showCutsceneQueue("SHOWDOWN_END", true);
        }
        else
        {
            showCutsceneQueue(string.Empty, true);
        }
    }

    #endregion







    #region Logo Design

    /// <summary>
    /// Enters GameState.Logo and builds the designer prefab into eventObj. That field is also the
    /// one dismissShowdownReward destroys, so only one of those screens can be tracked in it at a
    /// time. The designer starts with false as its argument.
    /// </summary>
    public void StartLogoDesign()
    {
        setGameState(GameState.Logo, false);
        updateGameState();

        eventObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "LogoDesignObj", "Prefabs/V3/LogoDesignV3Obj", Vector3.zero, Vector3.one, Vector3.zero);
        eventObj.GetComponent<LogoDesignerScript>().StartLogoDesigner(false);
    }

    /// <summary>
    /// Leaves the designer by restoring whatever state backGameState keeps as the previous one.
    /// </summary>
    public void StopLogoDesign()
    {
        backGameState();
    }

    /// <summary>
    /// Shows (alpha 1) or hides (alpha 0) the new-logo badge on the chapter icon. The progression
    /// banner's badge is changed only if a child named ProgressionObj exists under this controller,
    /// because that panel may not be open.
    /// </summary>
    public void ShowNewLogosNotif(bool newLogos)
    {
        if (newLogos)
        {
            commonScreenObject.findChild(infoRootScript.gameObject,
                    "ChapterInfo_root/ChapterPanel/ChapterIcon/Chapter_newLogoSymbol"
                ).GetComponent<UISprite>().alpha = 1f;

            Transform progressionObj = commonScreenObject.findChild(
                this.gameObject, "ProgressionObj"
                );
            if (progressionObj != null)
            {
                commonScreenObject.findChild(progressionObj.gameObject,
                    "Progression_root/ShopName_label/Progression_banner/Progression_newLogoSymbol"
                ).GetComponent<UISprite>().alpha = 1f;
            }
        }
        else
        {
            commonScreenObject.findChild(
                    infoRootScript.gameObject,
                    "ChapterInfo_root/ChapterPanel/ChapterIcon/Chapter_newLogoSymbol"
                ).GetComponent<UISprite>().alpha = 0f;

            Transform progressionObj = commonScreenObject.findChild(
                this.gameObject, "ProgressionObj"
                );
            if (progressionObj != null)
            {
                commonScreenObject.findChild(progressionObj.gameObject,
                    "Progression_root/ShopName_label/Progression_banner/Progression_newLogoSymbol"
                ).GetComponent<UISprite>().alpha = 0f;
            }
        }
    }

    /// <summary>
    /// Flattens the canvas into one string per entry. Each entry is type, value and a '#' list of
    /// numbers joined by '~'. The first entry is always "background~null~r#g#b". Each child then
    /// adds "image~spriteName~x#y#rotZ#scale#r#g#b" or "text~label#font~x#y#rotZ#scale#r#g#b".
    /// LoadLogoDesign reads entries back by these positions, so both methods must change together.
    /// </summary>
    public void SaveLogoDesign(GameObject canvas)
    {
        //Save sticker into player prefs
        List<string> tempLogoDesign = new List<string>();

        string separator = "~";
        string inSeparator = "#";

        //Background
        Color canvasColor = canvas.GetComponent<UIWidget>().color;
        // Every number uses the invariant culture so decimals are always written with '.'. A comma
        // decimal from some locales would otherwise mix with the separators and break parsing when
        // the design is read back.
        tempLogoDesign.Add("background" + separator + "null" + separator
                           + canvasColor.r.ToString(CultureInfo.InvariantCulture) + inSeparator
                           + canvasColor.g.ToString(CultureInfo.InvariantCulture) + inSeparator + canvasColor.b.ToString(CultureInfo.InvariantCulture));

        //Stickers/Text Items
        Transform item;
        string itemType = string.Empty;
        string itemValue = string.Empty;
        Color itemColor;
        string tempLogoDesignString;
        for (int n = 0; n < canvas.transform.childCount; n++)
        {
            item = canvas.transform.GetChild(n);

            // UISprite is checked before UILabel, and both are read through UIWidget for the
            // colour. Only x of localScale is stored, because loading applies it as a uniform
            // scale.
            if (item.GetComponent<UISprite>() != null)                  //Sticker
            {
                itemType = "image";
                itemValue = item.GetComponent<UISprite>().spriteName;
            }
            else if (item.GetComponent<UILabel>() != null)              //Text
            {
                itemType = "text";
                UILabel itemFont = item.GetComponent<UILabel>();
                // The stored font name is this string with a language-specific number of leading
                // characters removed for the two Chinese languages. After that, only the part
                // before the first space is kept, and LoadLogoDesign appends it to the language
                // font path to load the font again.
                string tempItemFontName = itemFont.bitmapFont.ToString();

                //Defaults to Latin font
                switch (Constants.LANGUAGE)
                {
                    case LanguageType.kLanguageTypeSimChinese:
                        tempItemFontName = tempItemFontName.Remove(0, 7);                   //Remove '(UIFont) '
                        break;
                    case LanguageType.kLanguageTypeTradChinese:
                        tempItemFontName = tempItemFontName.Remove(0, 8);                   //Remove '(UIFont) '
                        break;
                    default:
                        break;
                }
                
                itemValue = itemFont.text + inSeparator
                            + tempItemFontName.Split(' ')[0];           //Remove 'Font' bit
                Debug.Log(itemFont.bitmapFont.ToString());
            }

            //Set Values
            itemColor = item.GetComponent<UIWidget>().color;
            tempLogoDesignString = itemType + separator + itemValue + separator + item.localPosition.x.ToString(CultureInfo.InvariantCulture)
                            + inSeparator + item.localPosition.y.ToString(CultureInfo.InvariantCulture) + inSeparator
                            + item.localEulerAngles.z.ToString(CultureInfo.InvariantCulture) + inSeparator
                            + item.localScale.x.ToString(CultureInfo.InvariantCulture) + inSeparator + itemColor.r.ToString(CultureInfo.InvariantCulture)
                            + inSeparator + itemColor.g.ToString(CultureInfo.InvariantCulture) + inSeparator + itemColor.b.ToString(CultureInfo.InvariantCulture);
            tempLogoDesign.Add(tempLogoDesignString);
        }

        //save
        player.setLogoDesign(tempLogoDesign);
    }

    /// <summary>
    /// Rebuilds a canvas from saved entries, or from overrideDesign when one is given, instead of
    /// the player's saved design. The background entry recolours both the canvas and its sibling
    /// "&lt;canvasName&gt;_mask/canvas_bg". Image and text entries each spawn a placed prefab.
    /// depth is applied to every placed item, and isDisplay disables each item's BoxCollider so a
    /// displayed logo can't be edited.
    /// </summary>
    public void LoadLogoDesign(GameObject canvas, bool isDisplay, int depth, List<string> overrideDesign = null)
    {
        //Clear any existing Stickers/Text Materials
        while (canvas.transform.childCount > 0)
        {
            // Always removes child 0 and then rechecks childCount. The loop therefore ends only if
            // each call takes the child off the canvas straight away.
            commonScreenObject.destroyPrefabImmediate(canvas.transform.GetChild(0).gameObject);
        }

        //Load sticker from player prefs
        List<string> tempLogoDesign = player.getLogoDesign();
        if (overrideDesign != null)
        {
            tempLogoDesign = overrideDesign;
        }

        string itemFontPath = CommonAPI.GetLanguageFontPath(true);

        //create new items and parse the values
        char[] separator = "~".ToCharArray();
        char[] inSeparator = "#".ToCharArray();
        string[] itemArr;
        string type;
        string itemValue;
        string[] valueArr;
        float[] valueFloatArr;
        GameObject itemObj;
        Vector3 pos, rot, scale;
        Color color;

        int placedIndex = 0;
        for (int n = 0; n < tempLogoDesign.Count; n++)
        {
            // Empty pieces are dropped, so the entry must still have type, value and number list
            // at indices 0 to 2. Background entries need three numbers and item entries need
            // seven, matching what SaveLogoDesign writes.
            itemArr = tempLogoDesign[n].Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

            type = itemArr[0];
            itemValue = itemArr[1];
            valueArr = itemArr[2].Split(inSeparator, System.StringSplitOptions.RemoveEmptyEntries);
            valueFloatArr = new float[valueArr.Length];
            for (int v = 0; v < valueArr.Length; v++)
            {
                valueFloatArr[v] = CommonAPI.parseFloat(valueArr[v]);
            }

            switch (type)
            {
                case "background":      //Background
                    color = new Color(valueFloatArr[0], valueFloatArr[1], valueFloatArr[2]);
                    canvas.GetComponent<UIWidget>().color = color;
                    commonScreenObject.findChild(canvas.transform.parent.gameObject, canvas.name + "_mask/canvas_bg").GetComponent<UIWidget>().color = color;
                    break;
                case "image":           //Sticker
                    // Only placed items advance the counter, so names run from 1 over stickers and
                    // text together. For example, a background, a sticker and a text on canvas
                    // "Logo" give "LogoPlacedItem_1_Logo" and "LogoPlacedText_2_Logo".
                    placedIndex++;

                    pos = new Vector3(valueFloatArr[0], valueFloatArr[1], 0f);
                    rot = new Vector3(0f, 0f, valueFloatArr[2]);
                    scale = new Vector3(valueFloatArr[3], valueFloatArr[3], valueFloatArr[3]);
                    color = new Color(valueFloatArr[4], valueFloatArr[5], valueFloatArr[6]);

                    itemObj = commonScreenObject.createPrefab(canvas, "LogoPlacedItem_" + placedIndex + "_" + canvas.name, "Prefabs/V3/LogoItemPlacedObj", pos, scale, rot);

                    UISprite placedSticker = itemObj.GetComponent<UISprite>();
                    placedSticker.spriteName = itemValue;
                    placedSticker.color = color;
                    placedSticker.depth = depth;

                    itemObj.GetComponent<BoxCollider>().enabled = (!isDisplay);
                    break;
                case "text":            //Text
                    placedIndex++;

                    pos = new Vector3(valueFloatArr[0], valueFloatArr[1], 0f);
                    rot = new Vector3(0f, 0f, valueFloatArr[2]);
                    scale = new Vector3(valueFloatArr[3], valueFloatArr[3], valueFloatArr[3]);
                    color = new Color(valueFloatArr[4], valueFloatArr[5], valueFloatArr[6]);

                    itemObj = commonScreenObject.createPrefab(canvas, "LogoPlacedText_" + placedIndex + "_" + canvas.name, "Prefabs/V3/LogoTextPlacedObj", pos, scale, rot);

                    UILabel placedLabel = itemObj.GetComponent<UILabel>();
                    UIInput placedLabelInput = itemObj.GetComponent<UIInput>();
                    // The value is "label#font". It is split without removing empties, so an empty
                    // label still leaves the font name at index 1. The same text is written to the
                    // label and to its UIInput so editing starts from the saved text.
                    string[] textProps = itemValue.Split(inSeparator, System.StringSplitOptions.None);
                    placedLabel.text = textProps[0];
                    placedLabelInput.value = textProps[0];
                    
                    placedLabel.bitmapFont =
                        UnityEngine.Resources.Load(itemFontPath + textProps[1],
                        typeof(UIFont)) as UIFont;
                    
                    placedLabel.color = color;
                    placedLabelInput.activeTextColor = color;
                    placedLabel.depth = depth;

                    itemObj.GetComponent<BoxCollider>().enabled = (!isDisplay);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the reward popup, fills its texts, shows the parts and adds them to the player's
    /// inventory before the popup plays. When buttonPreamble is not empty, it is prepended to the
    /// continue button's name; for example "Stage2_" makes "Stage2_LogoRewardContinue_button".
    /// </summary>
    public void showLogoReward(List<LogoPart> partList, string buttonPreamble = "")
    {
        logoRewardObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "LogoRewardObj", "Prefabs/V3/LogoRewardObj");

        //Change parent object name to allow preset logo rewards per stage/showdown
        if (buttonPreamble != string.Empty)
        {
            GameObject buttonContinue =
                commonScreenObject.findChild(logoRewardObj, "LogoReward_bg/LogoRewardContinue_button")
                .gameObject;
            buttonContinue.name = buttonPreamble + buttonContinue.name;
        }

        //Set strings
        commonScreenObject.findChild(
                    logoRewardObj, "LogoReward_bg/LogoRewardContinue_button/LogoRewardContinue_label"
                ).GetComponent<UILabel>().text =
                    gameData.getTextByRefId("continue");

        UILabel titleObj =
            commonScreenObject.findChild(
                logoRewardObj, "LogoReward_bg/LogoReward_banner/LogoReward_title"
            ).GetComponent<UILabel>();
        titleObj.text = gameData.getTextByRefId("logoRewardText01");
        commonScreenObject.findChild(titleObj.gameObject, "LogoRewardTitle_shadow")
            .GetComponent<UILabel>().text = titleObj.text;
        commonScreenObject.findChild(logoRewardObj, "LogoReward_bg/LogoReward_desc")
            .GetComponent<UILabel>().text = gameData.getTextByRefId("logoRewardText02");

        //Set sticker images
        UISprite[] itemStickerList =
            commonScreenObject.findChild(logoRewardObj, "LogoReward_bg/LogoReward_images")
            .GetComponentsInChildren<UISprite>();
        // Only counts of one or two are laid out. One part is centred and the second sticker is
        // hidden, while two parts fill both stickers in place. Any other count leaves the stickers
        // as the prefab has them, but every part is still added to the inventory below.
        switch (partList.Count)
        {
            case 1:
                itemStickerList[0].spriteName = partList[0].getAssetName();
                itemStickerList[0].transform.localPosition = Vector3.zero;
                itemStickerList[1].gameObject.SetActive(false);
                break;
            case 2:
                itemStickerList[0].spriteName = partList[0].getAssetName();
                itemStickerList[1].spriteName = partList[1].getAssetName();
                break;
        }

        //Add Logo Units to player's inventory
        player.AddLogoPartsRange(partList, true);

        audioController.playLogoObtainedAudio();

        //Play Animations
        foreach (UITweener tween in logoRewardObj.GetComponentsInChildren<UITweener>())
        {
            commonScreenObject.playTween(tween, true);
        }
    }

    /// <summary>
    /// Re-enables camera pan and zoom, fades LogoResult_mask over 0.3s and slides LogoReward_bg up
    /// over 0.4s. It destroys the popup after 1s, once both tweens are done. doDayStartActions runs
    /// immediately, without waiting for the destroy.
    /// </summary>
    private void dismissLogoReward()
    {
        viewController.enableCamPan();
        viewController.enableCamZoom();

        TweenAlpha tweenMask = commonScreenObject.findChild(logoRewardObj, "LogoResult_mask").GetComponent<TweenAlpha>();
        commonScreenObject.tweenAlpha(
            tweenMask,
            tweenMask.GetComponent<UISprite>().alpha, 0.0f,
            0.3f, 0.0f, UITweener.Style.Once, null, string.Empty, true
            );

        TweenPosition tweenModalBackground = commonScreenObject.findChild(logoRewardObj, "LogoReward_bg").GetComponent<TweenPosition>();
        commonScreenObject.tweenPosition(
            tweenModalBackground,
            new Vector3(0, 1200, -200), tweenModalBackground.transform.localPosition,
            0.4f, 0.0f, UITweener.Style.Once, null, string.Empty, false
            );

        commonScreenObject.destroyPrefabDelay(logoRewardObj, 1f);

        doDayStartActions();
    }

    #endregion







    #region God Level/Upgrade Level Up

    /// <summary>
    /// Pauses, fades out the BGM and plays the deity's level-up audio with a looping Fanfare chroma
    /// animation, then fills the blessing popup. Each UILabel's name is split on '_'. The second
    /// part picks the label's role, and for desc and descTag the third part is a 1-based slot
    /// number matched against the deity's current upgrade list. The popup ends by entering
    /// GameState.Popup.
    /// </summary>
    public void ShowGodBlessing(DeityV3 deity, Upgrade oldUpgrade)
    {
        setPause(true, false, false, true);
        audioController.fadeoutBGM(0f);
        audioController.playGodLevelUpAudio(deity.getRefId());
        chromaController.loopChromaAnim("Fanfare", false);

        GameObject modalParent = commonScreenObject.createPrefab(overHudPanel.gameObject, "GodBlessingObj", "Prefabs/V3/GodBlessingObj");

        List<Upgrade> updatedUpgrades = player.getUpgradeListByDeityRefId(deity.getRefId());

        foreach (UILabel label in modalParent.GetComponentsInChildren<UILabel>())
        {
            string[] arr = label.name.Split('_');
            switch (arr[1])
            {
                case "title":
                case "shadow":
                    label.text = gameData.getTextByRefId("godBlessingHeader");
                    break;
                case "godLevel":
                    // The level shown is derived from the deity's exp and level set, not stored on
                    // the deity. The same lookup is repeated in descTag to detect upgrades
                    // unlocked exactly at this level.
                    int exp_level = gameData.getDeityLevelByExpAndSet(deity.getExp(), deity.getDeityLevelSetId());
                    label.text = gameData.getTextByRefIdWithDynText("godBlessingLevelText", "[level]", exp_level.ToString());
                    break;
                case "godName":
                    label.text = deity.getName();
                    break;
                case "desc":
                    // Slots beyond the upgrade count are blanked. With one upgrade its label is
                    // centred at y 0. With two, they sit at y 25 and y -25. Three or more keep the
                    // prefab's positions.
                    int i = CommonAPI.parseInt(arr[2]) - 1;
                    if (i < updatedUpgrades.Count)
                    {
                        label.text = updatedUpgrades[i].getUpgradeDesc();
                        switch (updatedUpgrades.Count)
                        {
                            case 1:
                                label.transform.localPosition = new Vector3(
                                    label.transform.localPosition.x, 0f, label.transform.localPosition.z
                                    );
                                break;
                            case 2:
                                switch (i)
                                {
                                    case 0:
                                        label.transform.localPosition = new Vector3(
                                            label.transform.localPosition.x, 25f, label.transform.localPosition.z
                                            );
                                        break;
                                    case 1:
                                        label.transform.localPosition = new Vector3(
                                            label.transform.localPosition.x, -25f, label.transform.localPosition.z
                                            );
                                        break;
                                }
                                break;
                        }
                    }
                    else
                    {
                        label.text = string.Empty;
                    }
                    break;
                case "descTag":
                    int j = CommonAPI.parseInt(arr[2]) - 1;
                    if (j < updatedUpgrades.Count)
                    {
                        // A percentage tag appears only when oldUpgrade has a ref id and the same
                        // type as this slot. The value is the difference times 100, rounded; for
                        // example 0.15 to 0.25 shows "(+10%)". Otherwise, an upgrade whose unlock
                        // level equals the current deity level gets the "new" tag.
                        if (oldUpgrade.getUpgradeRefId() != string.Empty && updatedUpgrades[j].getUpgradeType() == oldUpgrade.getUpgradeType())
                        {
                            int changeDiff = Mathf.RoundToInt((updatedUpgrades[j].getUpgradeValue() - oldUpgrade.getUpgradeValue()) * 100);
                            label.text = "(+" + changeDiff + "%)";
                            label.color = new Color(0.47843137f, 0.7372549f, 0.19215687F);
                        }
                        else if (updatedUpgrades[j].getDeityUnlockLevel() == gameData.getDeityLevelByExpAndSet(deity.getExp(), deity.getDeityLevelSetId()))
                        {
                            label.text = gameData.getTextByRefId("godBlessingNewTag");
                            label.color = new Color(0.13725491f, 0.5921569f, 0.84705883F);
                        }
                        else
                        {
                            label.text = string.Empty;
                            // With no tag, the parent row moves to x 0, so the description is not
                            // offset for a tag that is not there.
                            label.transform.parent.localPosition = new Vector3(
                                0f, label.transform.parent.localPosition.y, label.transform.parent.localPosition.z
                                );
                        }
                    }
                    else
                    {
                        label.text = string.Empty;
                        label.transform.parent.localPosition = new Vector3(
                            0f, label.transform.parent.localPosition.y, label.transform.parent.localPosition.z
                            );
                    }
                    break;
                case "buttonLabel":
                    label.text = gameData.getTextByRefId("continue");
                    break;
            }
        }

        //Play Animations
        foreach (UITweener tween in modalParent.GetComponentsInChildren<UITweener>())
        {
            commonScreenObject.playTween(tween, true);
        }

        setGameState(GameState.Popup, false);
        updateGameState();
    }

    /// <summary>
    /// Reverses ShowGodBlessing. It unpauses and fades the BGM back in only when a day phase is
    /// active, then stops the Fanfare loop. It fades blessing_mask over 0.3s, slides blessing_bg up
    /// over 0.4s and destroys the popup after 1s. It finds the popup by name under overHudPanel, so
    /// it must be called while GodBlessingObj exists.
    /// </summary>
    public void dismissGodBlessing()
    {
        revertPause(false, true);

        if (player.getCurrentPhase() != DayPhase.None)
        {
            audioController.fadeinBGM(0f);
        }
        chromaController.endCurrentLoopAnim("Fanfare");

        GameObject godBlessingObj = commonScreenObject.findChild(overHudPanel.gameObject, "GodBlessingObj").gameObject;

        TweenAlpha tweenMask = commonScreenObject.findChild(godBlessingObj, "blessing_mask").GetComponent<TweenAlpha>();
        commonScreenObject.tweenAlpha(
            tweenMask,
            tweenMask.GetComponent<UISprite>().alpha, 0.0f,
            0.3f, 0.0f, UITweener.Style.Once, null, string.Empty, true
            );

        TweenPosition tweenModalBackground = commonScreenObject.findChild(godBlessingObj, "blessing_bg").GetComponent<TweenPosition>();
        commonScreenObject.tweenPosition(
            tweenModalBackground,
            new Vector3(0, 1200, -200), tweenModalBackground.transform.localPosition,
            0.4f, 0.0f, UITweener.Style.Once, null, string.Empty, false
            );

        commonScreenObject.destroyPrefabDelay(godBlessingObj, 1f);

        backGameState();
        updateGameState();
    }

    /// <summary>
    /// Ends washing before pausing, then plays the new-dish fanfare and fills the DishDoneObj
    /// popup. The score is converted to a rank and then to a colour dictionary keyed "gradTop",
    /// "gradBot" and "effect". The rank label and its superscript take the gradients and effect
    /// colour, while the shadow labels take only the effect colour. The popup ends by entering
    /// GameState.Popup.
    /// </summary>
    public void showDishDonePopup(Recipe aRecipe, int aRank)
    {
        endWashing();
        setPause(true, false, false, true);

        audioController.fadeoutBGM(0f);
        audioController.playNewDishAudio();
        chromaController.loopChromaAnim("Fanfare", false);

        GameObject modalParent = commonScreenObject.createPrefab(overHudPanel.gameObject, "DishDoneObj", "Prefabs/V3/DishDoneObj");

        Dictionary<string, Color> rankColorDict = CommonAPI.convertRankToEffectColor(CommonAPI.convertScoreToRank(aRank));

        foreach (UILabel label in modalParent.GetComponentsInChildren<UILabel>())
        {
            string[] splitName = label.name.Split('_');
            switch (splitName[1])
            {
                case "title":
                case "shadow":
                    label.text = gameData.getTextByRefId("newDishDoneText");
                    break;
                case "dishName":
                    label.text = aRecipe.getRecipeName();
                    break;
                case "desc":
                    label.text = aRecipe.getRecipeDesc();
                    break;
                case "buttonLabel":
                    label.text = gameData.getTextByRefId("continue");
                    break;
                case "rank":
                    UILabel superScript = commonScreenObject.findChild(
                        label.gameObject, "DishDone_superscript").GetComponent<UILabel>();
                    commonScreenObject.SetRankText(aRank, label, superScript);

                    // The rank label starts fully transparent, while the shadow labels keep their
                    // alpha.
                    label.alpha = 0f;
                    label.gradientTop = rankColorDict["gradTop"];
                    label.gradientBottom = rankColorDict["gradBot"];
                    label.effectColor = rankColorDict["effect"];
                    superScript.gradientTop = rankColorDict["gradTop"];
                    superScript.gradientBottom = rankColorDict["gradBot"];
                    superScript.effectColor = rankColorDict["effect"];
                    break;
                case "rankShadow":
                    UILabel superScriptShadow = commonScreenObject.findChild(
                        label.gameObject, "DishDone_superscriptShadow").GetComponent<UILabel>();
                    commonScreenObject.SetRankText(aRank, label, superScriptShadow);

                    label.color = rankColorDict["effect"];
                    superScriptShadow.color = rankColorDict["effect"];
                    break;
            }
        }

        GameObject modelPoint = commonScreenObject.findChild(modalParent, "dishDone_bg/dishDone_modelRoot/dishDone_modelTween").gameObject;
        // The model path comes from gameData's copy of the recipe, looked up by ref id, while the
        // scale switch below uses aRecipe's own asset name. The model is placed at the tween
        // root's origin.
        GameObject dishModel = commonScreenObject.createPrefab(modelPoint, "dishModel_" + aRecipe.getRecipeRefId(), "Models/Dishes/" + gameData.getRecipeByRefId(aRecipe.getRecipeRefId()).getAssetName());

        dishModel.transform.localPosition = Vector3.zero;

        Vector3 scaleVar = Vector3.one;

        // Three dishes get a smaller uniform scale. For example, "weddingcake" is drawn at 0.6 of
        // its size, and every other dish keeps scale 1.
        switch (aRecipe.getAssetName())
        {
            case "bowlofboiledpotatoes":
                scaleVar = new Vector3(0.9f, 0.9f, 0.9f);
                break;
            case "bubbleandsqueak":
                scaleVar = new Vector3(0.97f, 0.97f, 0.97f);
                break;
            case "weddingcake":
                scaleVar = new Vector3(0.6f, 0.6f, 0.6f);
                break;
        }

        dishModel.transform.localScale = scaleVar;

        foreach (UITweener tween in modalParent.GetComponentsInChildren<UITweener>())
            commonScreenObject.playTween(tween, true);

        setGameState(GameState.Popup, false);
        updateGameState();
    }

    /// <summary>
    /// Same close pattern as dismissGodBlessing, plus stopping and clearing every particle system
    /// first. Without that, particles already emitted would stay on screen while the popup tweens
    /// away.
    /// </summary>
    public void dismissDishDonePopup()
    {
        revertPause(false, true);
       
        if (player.getCurrentPhase() != DayPhase.None)
        {
            audioController.fadeinBGM(0f);
        }
        chromaController.endCurrentLoopAnim("Fanfare");

        GameObject dishDoneObj = commonScreenObject.findChild(overHudPanel.gameObject, "DishDoneObj").gameObject;

        foreach (ParticleSystem particle in dishDoneObj.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Stop();
            particle.Clear();
        }

        TweenAlpha tweenMask = commonScreenObject.findChild(dishDoneObj, "dishDone_mask").GetComponent<TweenAlpha>();
        commonScreenObject.tweenAlpha(
            tweenMask,
            tweenMask.GetComponent<UISprite>().alpha, 0.0f,
            0.3f, 0.0f, UITweener.Style.Once, null, string.Empty, true
            );

        TweenPosition tweenModalBackground = commonScreenObject.findChild(dishDoneObj, "dishDone_bg").GetComponent<TweenPosition>();
        commonScreenObject.tweenPosition(
            tweenModalBackground,
            new Vector3(0, 1200, -200), tweenModalBackground.transform.localPosition,
            0.4f, 0.0f, UITweener.Style.Once, null, string.Empty, false
            );

        commonScreenObject.destroyPrefabDelay(dishDoneObj, 1f);

        backGameState();
        updateGameState();
    }

    #endregion







    #region Game State Setting

    /// <summary>
    /// Builds a new game. It closes the intro scene, turns on the scene camera, gives the four
    /// initial facilities and applies the starting level as not completed. It refreshes the HUD for
    /// the current state, sets speed 1 and starts the first day. Facilities are added before
    /// setPlayerLevel because it upgrades the pit facility at its end.
    /// </summary>
    public void setStartingLevel()
    {
        viewController.closeIntroScene();
        commonScreenObject.findChild(SceneCamera.gameObject, "Camera").gameObject.SetActive(true);
        LevelV3 startingLevel = gameData.getLevelByRefId(game.startingLevelRefId);

        player.addFacility(gameData.getFacilityByRefId(Constants.PLAYER_INITIAL_RANGE));
        player.addFacility(gameData.getFacilityByRefId(Constants.PLAYER_INITIAL_LAB));
        player.addFacility(gameData.getFacilityByRefId(Constants.PLAYER_INITIAL_BAR));
        player.addFacility(gameData.getFacilityByRefId(Constants.PLAYER_INITIAL_PIT));

        setPlayerLevel(startingLevel, false);
        infoRootScript.compresIngList();
        infoRootScript.updateHUDButtons(getGameState());
        setSpeed(1);
        startNewDay();
    }

    /// <summary>
    /// Jumps straight to level "101". It clears the station list, applies the level, fills the pit
    /// to its maximum, returns to GameState.Idle and starts a new day.
    /// </summary>
    public void setTutorialSkipLevel()
    {
        CommonAPI.debug("setTutorialSkipLevel");

        LevelV3 startingLevel = gameData.getLevelByRefId("101");

        player.clearStationList();

        setPlayerLevel(startingLevel, false);
        player.setPitCapacity(player.getPitCapacityMax());
        setGameState(GameState.Idle, true);
        updateGameState();
        startNewDay();
    }

    /// <summary>
    /// Returns to Idle and runs the day-start actions without starting a new day.
    /// </summary>
    public void finishTutorialSet()
    {
        setGameState(GameState.Idle, true);
        updateGameState();

        doDayStartActions();
    }

    /// <summary>
    /// Rebuilds the field for a level. It toggles the secondary-ingredient button by level index
    /// against the SECONDARY_UNLOCK constant, clears the old layout, sets the level and its
    /// starting favor, and applies the starting stage. Station loop audio is stopped for every
    /// current slot before the slots are cleared, because the station ids are lost once they are.
    /// Each preset index then gets a slot, and non-empty presets get a station built with the
    /// durability and build-time upgrades and finished at once. The layout is created only after
    /// that.
    /// </summary>
    public void setPlayerLevel(LevelV3 aLevel, bool isLevelComplete)
    {
        //Display Secondary Button
        infoRootScript.ShowSecondaryIng(
            aLevel.getLevelIndex() >= gameData.getIntConstantByRefID("SECONDARY_UNLOCK")
            );

        fieldRootScript.clearLevelLayout();
        player.setCurrentLevel(aLevel);
        player.setFavor(aLevel.getStartFavorAmt());

        StageV3 newStage = gameData.getStageByRefId(aLevel.getStartingStageRefId());
        setPlayerStage(newStage, isLevelComplete);

        Dictionary<int, StationSlotV3> currStationList = player.getStationSlotList();
        foreach (int aIndex in currStationList.Keys)
        {
            audioController.stopAllStationLoopAudio(currStationList[aIndex].getStation().getId());
        }
        player.clearStationSlotList();
        Dictionary<int, string> presetStation = aLevel.getPresetStationList();
        player.clearStationList();

        foreach (int aIndex in presetStation.Keys)
        {
            player.addStationSlot(aIndex.ToString(), aIndex);

            if (presetStation[aIndex] != string.Empty)
            {
                StationV3 stationTemp = player.addStation(gameData.getStationByRefId(presetStation[aIndex]), player.getUpgradeValueByType(UpgradeType.StationDurability), player.getUpgradeValueByType(UpgradeType.StationBuildTime));
                StationSlotV3 currSlot = player.getStationSlotByIndex(aIndex);
                currSlot.setStation(stationTemp);

                currSlot.getStation().forceBuildFinish();
            }
        }

        fieldRootScript.createLevelLayout(aLevel);

        //reset pit capacity
        player.setPitCapacity(player.getPitCapacityMax());

        //reset events
        player.resetEvents();

        //change bgm
        audioController.changeBGMBySet("field", string.Empty, string.Empty);
        // The music and pit loop follow the pause state: while paused, the pit loop is stopped and
        // the low-pass filter is on, as elsewhere during pauses.
        if (paused)
        {
            audioController.stopPitLoopAudio();
            audioController.setBgmLowPassFilter(Constants.LOW_PASS_ON);
        }
        else
        {
            audioController.playPitLoopAudio();
            audioController.setBgmLowPassFilter(Constants.LOW_PASS_OFF);
        }

        //upgrades
        fieldRootScript.upgradeRange();
        upgradePit(player.getFacilityByFacilityType(FacilityType.Pit), true);
    }

    /// <summary>
    /// Applies a stage. It sets it on the player, starts its main objective and builds the stage's
    /// deity order list from its min and max levels. It unlocks its recipes, starts the stage
    /// timer, refreshes the HUD, queues the stage's start cutscene and updates the game state.
    /// </summary>
    public void setPlayerStage(StageV3 aStage, bool isPrevStageCompleted)
    {
        player.setCurrentStage(aStage, isPrevStageCompleted);
        setPlayerMainObjective(aStage.getStartMainObjective());

        //Make deity list for stage
        gameData.makeStageOrderList(
            aStage.getDeityOrderLevelMin(), aStage.getDeityOrderLevelMax()
            );

        //Recipe Unlock
        foreach (string recipeRefId in aStage.getRecipeUnlockList())
        {
            // A recipe is handled only if the player doesn't have it yet, shown by an empty ref id
            // from the player's lookup, and gameData knows it. Auto-research recipes are marked
            // researched. Others are added and flagged as new shop items under "RECIPE", which
            // lights the lab notification below.
            if (player.getRecipeByRefId(recipeRefId).getRecipeRefId() == string.Empty)
            {
                Recipe newRecipe = gameData.getRecipeByRefId(recipeRefId);
                if (newRecipe.getRecipeRefId() != string.Empty)
                {
                    string notifMsg = string.Empty;

                    if (aStage.checkAutoResearch(recipeRefId))
                    {
                        newRecipe.setIsResearched(true);
                        notifMsg = "Recipe Learnt: " + newRecipe.getRecipeName() + ".";
                    }
                    else
                    {
                        player.addRecipe(newRecipe);
                        player.addNewShopItem(newRecipe.getRecipeRefId(), "RECIPE");
                        notifMsg = "Recipe Unlocked for Research: " + newRecipe.getRecipeName() + ".";
                    }

                    player.addRecipe(newRecipe);
                    eventRootScript.addV3EventScroll(turns, notifMsg);
                }
            }
        }
        if (player.hasNewShopItemsInCategory("RECIPE")) infoRootScript.SetLabNotif(true);
        
        hudTimerController.setStageTimer();
        // update player info HUD
        infoRootScript.updatePlayerInfo();

        // start stage cutscene
        queueCutscene(aStage.getStartCutsceneRefId());

        // update
        updateGameState();
    }

    /// <summary>
    /// Builds the objective and scales its time limit by the ObjectiveTime upgrade multiplier,
    /// rounded to a whole number. For example, 120 at a multiplier of 1.25 becomes 150. It sets the
    /// objective as the main one and restarts its elapsed time at 0.
    /// </summary>
    public void setPlayerMainObjective(string aRefId)
    {
        ObjectiveV3 newObjective = getNewObjective(aRefId);
        newObjective.setObjectiveTimeLimit(
            Mathf.RoundToInt(
                newObjective.getObjectiveTimeLimit()
                * player.getUpgradeMultAddByType(UpgradeType.ObjectiveTime)
                )
            );
        player.setMainObjective(newObjective);
        player.getMainObjective().setTimeElapsed(0);

        // event
        eventRootScript.addV3EventScroll(turns, "New Main Objective: " + newObjective.getObjectiveName() + " started!");
    }

    /// <summary>
    /// Fetches the objective and resets its turn count. Its initial count is taken from the current
    /// game via game.getObjectiveInitialCount.
    /// </summary>
    public ObjectiveV3 getNewObjective(string aRefId)
    {
        ObjectiveV3 newObjective = gameData.getObjectiveByRefId(aRefId);
        newObjective.setTurnsElapsed(0);
        newObjective.setInitialCount(game.getObjectiveInitialCount(newObjective));

        return newObjective;
    }

    /// <summary>
    /// Returns -1 while the main objective is incomplete. On completion it pays starch from
    /// (levelIndex × 15 + stageLevel), raised to 1.15, minus 6, then times the time left. It floors
    /// the result and cuts it to a multiple of ten. It pays that amount, resets stageEndSequence to
    /// 0 and returns it. For example, level 2, stage 3 and 10 time left give 33^1.15 ≈ 55.76, then
    /// 49.76 × 10 = 497.6. That floors to 497 and cuts to 490.
    /// </summary>
    public int tryMainObjectiveComplete()
    {
        ObjectiveV3 theObjective = player.getMainObjective();

        if (game.checkObjectiveComplete(theObjective))
        {
            // embaros
            float embarosAmount = ((player.getCurrentLevel().getLevelIndex() * 15f) + (player.getCurrentStage().getStageLevel() * 1f)) * 1f;
            embarosAmount = Mathf.Pow(embarosAmount, 1.15f) - 6;
            embarosAmount *= theObjective.getTimeLeft();
            int placeholderVar = Mathf.FloorToInt(embarosAmount);
            // A paid amount is always a multiple of ten, so it can't equal the -1 failure value.
            // C#'s remainder keeps the sign of the dividend, so a negative amount is cut toward
            // zero, for example -57 becomes -50.
            placeholderVar -= placeholderVar % 10;

            // embaros add
            player.addStarch(placeholderVar, true);

            //end game sequence
            stageEndSequence = 0;

            return placeholderVar;
        }

        return -1;
    }

    #endregion
}
