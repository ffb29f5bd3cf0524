/*
 * Builds the hover tooltip for the UI object under the pointer, choosing its text from the
 * GameObject's name and, for some objects, from its sprite name, the current game state or live
 * player data. Most branches fetch localized strings from gameData by reference id, fill [tag]
 * placeholders from parallel tag and replacement lists, and pass the result to one of the tooltip
 * widgets. Names that match no fixed case are split on underscores, so the first segment picks the
 * kind of object and the next carries an index or id. Facility, station, selection and list-expand
 * state are read from the player and root scripts shared with the rest of the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class HellGateV3ProtoController : MonoBehaviour
{
    //process tooltip text
    public void processTooltip(GameObject hoverObj)
    {
        // The object's name is the only routing key, so renaming a GameObject in the scene changes
        // which branch handles it, or sends it to the underscore-splitting default.
        var _name = hoverObj.name;
        switch (_name)
        {
            //=== stateles ===
            case "StoveButton":
            // The stove and its button share one tooltip. It shows the Range facility, with the
            // key bound to the shortcutStove setting formatted by CommonAPI.formatKeycodeName and
            // wrapped in parentheses.
            case "Stove":
                StoveTooltip.Show(player.getFacilityByFacilityType(FacilityType.Range), "(" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutStove").getAssignedKey().ToString()) + ")");
                break;
            // The lab button reuses the StoveTooltip widget, but passes the Laboratory facility
            // and the shortcutResearch key.
            case "LabButton":
                StoveTooltip.Show(player.getFacilityByFacilityType(FacilityType.Laboratory), "(" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutResearch").getAssignedKey().ToString()) + ")");
                break;
            case "PitStatus_Icon":
                // The sprite name reflects the pit's fill level, and each of the four known sprite
                // names maps to its own text id. Any other sprite name shows nothing from this
                // call.
                switch (hoverObj.GetComponent<UISprite>().spriteName)
                {
                    case "pit-full":
                        CustomTooltip.Show(gameData.getTextByRefId("pitFullTooltip"), false);
                        break;
                    case "pit-mid":
                        CustomTooltip.Show(gameData.getTextByRefId("pitMidTooltip"), false);
                        break;
                    case "pit-almostEmpty":
                        CustomTooltip.Show(gameData.getTextByRefId("pitAlmostEmptyTooltip"), false);
                        break;
                    case "pit-empty":
                        CustomTooltip.Show(gameData.getTextByRefId("pitEmptyTooltip"), false);
                        break;
                }
                break;
            // The pit and its button share the PitTooltip widget. It is fed the Pit facility and
            // the shortcutPit key.
            case "ThePit":
            case "PitButton":
                PitTooltip.Show(player.getFacilityByFacilityType(FacilityType.Pit), "(" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutPit").getAssignedKey().ToString()) + ")");
                break;
            // The bar tooltip is assembled by hand. It has the facility name and shortcut on the
            // first line, then the description, then details of the attached module if there is
            // one.
            case "BarButton":
                string barTooltipText = "";
                var barModel = player.getFacilityByFacilityType(FacilityType.Bar);
                // The bar's module must be a StarchItem, or this cast throws an
                // InvalidCastException before any text is built.
                var modu = (StarchItem) barModel.getFacilityModule();
                var addT = "";
                // An empty module refId is treated as an empty slot, so addT stays empty.
                // Otherwise the module's name and description are added after a blank line,
                // followed by the remainingUsesTooltip label with the lifespan appended directly
                // after it.
                if (modu.getStarchItemRefId() != "")
                    addT = "\n\n" + modu.getName() + "\n" + modu.getDesc() + "\n" + gameData.getTextByRefId("remainingUsesTooltip") + barModel.getModuleLifespan();

                // If the name were "Bar" and the key formatted as "B", the first line would read
                // "Bar (B)", followed by the description on the next line and then any module
                // text.
                barTooltipText += barModel.getName() + " (" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutBar").getAssignedKey().ToString()) + ")\n" + barModel.getDesc() + addT;
                CustomTooltip.Show(barTooltipText, true);
                break;
            case "ShopButton":
                // The shop and inventory buttons show a title plus their shortcut key in
                // parentheses, with no facility data involved.
                CustomTooltip.Show(gameData.getTextByRefId("shopTitle") + " (" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutShop").getAssignedKey().ToString()) + ")", false);
                break;
            case "InventoryButton":
                CustomTooltip.Show(gameData.getTextByRefId("inventoryTitle") + " (" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutStorage").getAssignedKey().ToString()) + ")", false);
                break;
            case "ChapterPanel":
                CustomTooltip.Show(gameData.getTextByRefId("stageTooltip"), false);
                break;
            case "IngExpandButton":
                // The hint follows the ingredient list's current state. An expanded list offers
                // the shrink text and a collapsed one offers the expand text, so the tooltip
                // always names the action a click would take.
                if (infoRootScript.isListExpanded())
                    CustomTooltip.Show(gameData.getTextByRefId("ingShrinkTooltip"), false);
                else CustomTooltip.Show(gameData.getTextByRefId("ingExpandTooltip"), false);
                break;
            case "Button_Pause":
                // Each playback button appends the key from its own shortcut setting: pause, 1x,
                // 2x or 4x.
                CustomTooltip.Show(gameData.getTextByRefId("pauseTooltip") + " (" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutPause").getAssignedKey().ToString()) + ")", false);
                break;
            case "Button_Play":
                CustomTooltip.Show(gameData.getTextByRefId("playTooltip") + " (" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutPlay1x").getAssignedKey().ToString()) + ")", false);
                break;
            case "Button_Play2":
                CustomTooltip.Show(gameData.getTextByRefId("play2Tooltip") + " (" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutPlay2x").getAssignedKey().ToString()) + ")", false);
                break;
            case "Button_Play4":
                CustomTooltip.Show(gameData.getTextByRefId("play4Tooltip") + " (" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutPlay4x").getAssignedKey().ToString()) + ")", false);
                break;
            case "TimerBase":
                // The cycle number is turned into a string by concatenating it with "". It later
                // fills the [dayNum] tag.
                var toolTipText = "" + player.getCurrentCycle();
                var addText = "";

                //append phases
                var phaseList = player.getAllCyclePhases();
                // The counter i tracks the position in the phase list so that the separator is
                // left off after the last phase. With three phases A, B and C the result is "A - B
                // - C".
                int i = 0;
                foreach (KeyValuePair<int, DayPhase> kv in phaseList)
                {
                    // The lookup key is "dayPhaseText" joined to the DayPhase value's ToString()
                    // text, so each phase needs a matching entry in the text table.
                    var str = gameData.getTextByRefId("dayPhaseText" + kv.Value);
                    addText += str;
                    // This logs the accumulated phase text on every iteration, not just the final
                    // string.
                    CommonAPI.debug(addText);
                    if (i != phaseList.Count - 1)
                    {
                        addText += " - ";
                    }
                    i++;
                }

                // The tag and replacement lists are parallel. The n-th tag in the dayText template
                // is replaced by the n-th replacement, so both lists must be added to in the same
                // order.
                List<string> tags = new List<string>();
                List<string> repTags = new List<string>();
                tags.Add("[dayNum]");
                tags.Add("[phasesText]");
                repTags.Add(toolTipText);
                repTags.Add(addText);

                CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("dayText", tags, repTags), false);
                break;

            case "WorldEventButton":
                // A null world event means none is active, and the localized "none" text is shown
                // instead. Both branches use the same bottom-left direction.
                var currEvent = player.getCurrWorldEvent();
                if (currEvent != null)
                {
                    List<string> tag1 = new List<string>(),
                        tagReplace1 = new List<string>();

                    tag1.Add("[eventTitle]");
                    tag1.Add("[eventText]");
                    tag1.Add("[eventMults]");
                    tag1.Add("[eventDuration]");

                    // The four replacements line up with [eventTitle], [eventText], [eventMults]
                    // and [eventDuration]. Title, text and multipliers come from the event itself,
                    // but the duration is read from the player.
                    tagReplace1.Add(currEvent.getWorldEventTitle());
                    tagReplace1.Add(currEvent.getWorldEventText());
                    tagReplace1.Add(currEvent.getStatMultListString());
                    tagReplace1.Add(player.getWorldEventDuration().ToString());

                    CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("worldEventTooltip", tag1, tagReplace1), true, TooltipDirection.TooltipDirectionBottomLeft);
                }
                else
                {
                    CustomTooltip.Show(gameData.getTextByRefId("none"), true, TooltipDirection.TooltipDirectionBottomLeft);
                }

                break;

            case "PhaseIcon":
                // The phase icon's sprite name picks one of three phase texts. An unrecognised
                // sprite shows no tooltip from this call.
                switch (hoverObj.GetComponent<UISprite>().spriteName)
                {
                    case "lunchdinner-icon":
                        CustomTooltip.Show(gameData.getTextByRefId("phaseLunchDinnerTooltip"), false);
                        break;
                    case "lunch-icon":
                        CustomTooltip.Show(gameData.getTextByRefId("phaseLunchTooltip"), false);
                        break;
                    case "dinner-icon":
                        CustomTooltip.Show(gameData.getTextByRefId("phaseDinnerTooltip"), false);
                        break;
                    }
                break;
            // Each stat icon maps directly to a text id of the same meaning. Favor has two hover
            // targets, the icon and its background.
            case "FavorIcon":
            case "FavorBg":
                CustomTooltip.Show(gameData.getTextByRefId("favor"), false);
                break;
            case "Malice_icon":
                CustomTooltip.Show(gameData.getTextByRefId("malice"), false);
                break;
            case "Pride_icon":
                CustomTooltip.Show(gameData.getTextByRefId("pride"), false);
                break;
            case "Greed_icon":
                CustomTooltip.Show(gameData.getTextByRefId("greed"), false);
                break;
            case "Apathy_icon":
                CustomTooltip.Show(gameData.getTextByRefId("apathy"), false);
                break;
            case "Height_icon":
                CustomTooltip.Show(gameData.getTextByRefId("height"), false);
                break;
            case "Weight_icon":
                CustomTooltip.Show(gameData.getTextByRefId("weight"), false);
                break;
            case "Age_icon":
                CustomTooltip.Show(gameData.getTextByRefId("age"), false);
                break;

            case "friedIcon":
                // Each cooking-method icon is tied to a fixed ingredient refId. The tooltip is
                // that ingredient's localized name, so renaming the ingredient data changes the
                // icon's text.
                CustomTooltip.Show(gameData.getIngredientByRefId("30101").getIngredientName(), false);
                break;
            case "boiledIcon":
                CustomTooltip.Show(gameData.getIngredientByRefId("30102").getIngredientName(), false);
                break;
            case "mashedIcon":
                CustomTooltip.Show(gameData.getIngredientByRefId("30103").getIngredientName(), false);
                break;
            case "bakedIcon":
                CustomTooltip.Show(gameData.getIngredientByRefId("30104").getIngredientName(), false);
                break;

            // Hovering a secondary-ingredient icon or its main label shows the ingredient's name
            // and owned count through the secIngTooltip template. The four seasoning cases below
            // follow the same pattern and differ only in the refId, so any change to the layout
            // has to be repeated in each of them.
            case "saltIcon":
            case "mainLabel-salt":
                List<string> _tags = new List<string>();
                List<string> _reps = new List<string>();

                _tags.Add("[ingName]");
                _tags.Add("[ingCount]");
                _reps.Add(gameData.getIngredientByRefId("30201").getIngredientName());
                // Secondary ingredients are counted at IngredientQuality.None, unlike primary
                // ingredients, which are counted per quality tier.
                _reps.Add(player.getPlayerIngredientCount("30201", IngredientQuality.None).ToString());

                // After a blank line, the expand or shrink hint is appended, chosen by the list
                // state in the same way as for IngExpandButton.
                if (infoRootScript.isListExpanded())
                    CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags, _reps) + "\n\n" + gameData.getTextByRefId("ingShrinkTooltip"), false);
                else CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags, _reps) + "\n\n" + gameData.getTextByRefId("ingExpandTooltip"), false);

                break;
            case "pepperIcon":
            // This is the same layout as salt, for a different fixed ingredient refId.
            case "mainLabel-pepper":
                List<string> _tags1 = new List<string>();
                List<string> _reps1 = new List<string>();

                _tags1.Add("[ingName]");
                _tags1.Add("[ingCount]");
                _reps1.Add(gameData.getIngredientByRefId("30202").getIngredientName());
                _reps1.Add(player.getPlayerIngredientCount("30202", IngredientQuality.None).ToString());

                if (infoRootScript.isListExpanded())
                    CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags1, _reps1) + "\n\n" + gameData.getTextByRefId("ingShrinkTooltip"), false);
                else CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags1, _reps1) + "\n\n" + gameData.getTextByRefId("ingExpandTooltip"), false);

                break;
            case "honeyIcon":
            // This is the same layout as salt, for a different fixed ingredient refId.
            case "mainLabel-honey":
                List<string> _tags2 = new List<string>();
                List<string> _reps2 = new List<string>();

                _tags2.Add("[ingName]");
                _tags2.Add("[ingCount]");
                _reps2.Add(gameData.getIngredientByRefId("30203").getIngredientName());
                _reps2.Add(player.getPlayerIngredientCount("30203", IngredientQuality.None).ToString());

                if (infoRootScript.isListExpanded())
                    CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags2, _reps2) + "\n\n" + gameData.getTextByRefId("ingShrinkTooltip"), false);
                else CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags2, _reps2) + "\n\n" + gameData.getTextByRefId("ingExpandTooltip"), false);

                break;
            case "chilliIcon":
            // This is the same layout as salt, for a different fixed ingredient refId.
            case "mainLabel-chilli":
                List<string> _tags3 = new List<string>();
                List<string> _reps3 = new List<string>();

                _tags3.Add("[ingName]");
                _tags3.Add("[ingCount]");
                _reps3.Add(gameData.getIngredientByRefId("30204").getIngredientName());
                _reps3.Add(player.getPlayerIngredientCount("30204", IngredientQuality.None).ToString());

                if (infoRootScript.isListExpanded())
                    CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags3, _reps3) + "\n\n" + gameData.getTextByRefId("ingShrinkTooltip"), false);
                else CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", _tags3, _reps3) + "\n\n" + gameData.getTextByRefId("ingExpandTooltip"), false);

                break;

            case "Lv_icon":
                // These detail icons each map straight to one localized text with no dynamic
                // content.
                CustomTooltip.Show(gameData.getTextByRefId("level"), false);
                break;
            case "ProcessTime_icon":
                CustomTooltip.Show(gameData.getTextByRefId("processTimeTooltip"), false);
                break;
            case "Durability_icon":
                CustomTooltip.Show(gameData.getTextByRefId("durabilityTooltip"), false);
                break;
            case "Stock_icon":
                CustomTooltip.Show(gameData.getTextByRefId("stockTooltip"), false);
                break;
            case "CookDuration_icon":
                CustomTooltip.Show(gameData.getTextByRefId("cookDurationTooltip"), false);
                break;
            case "LabDuration_icon":
                CustomTooltip.Show(gameData.getTextByRefId("labDurationTooltip"), false);
                break;
            case "Starch_bg":
                CustomTooltip.Show(gameData.getTextByRefId("starch"), false);
                break;
            case "Progression_logoCanvas":
                CustomTooltip.Show(gameData.getTextByRefId("logoTooltip"), false);
                break;
            case "ItemPanel": //item description
                // The item panel's description depends on the game state. Tribute and Bar read the
                // selected dish, Kitchen reads the selected recipe, and Research looks up the
                // recipe of the dish currently cooking. Any other state shows nothing.
                GameState currState = getGameState();
                string desc = "";
                string flavorTxt = "";
                switch (currState)
                {
                    case GameState.Tribute:
                        var dish = (Dish)infoRootScript.getSelectedDish();
                        string tempDesc = dish.getDishDesc();
                        // An empty description shows no tooltip. Otherwise the text is wrapped in
                        // colour and italic markup tags, closed by [/i][-].
                        if (tempDesc != "")
                            CustomTooltip.Show("[808080][i]" + tempDesc + "[/i][-]", false);
                        break;
                    case GameState.Bar:
                        var drink = (Dish)infoRootScript.getSelectedDish();
                        string drinkDesc = drink.getDishDesc();
                        if (drinkDesc != "")
                            CustomTooltip.Show("[808080][i]" + drinkDesc + "[/i][-]", false);
                        break;
                    case GameState.Kitchen:
                        var r1 = (Recipe)infoRootScript.getSelectedRecipe();
                        string r1Desc = r1.getRecipeDesc();
                        if (r1Desc != "")
                            CustomTooltip.Show("[808080][i]" + r1Desc + "[/i][-]", false);
                        break;
                    case GameState.Research:
                        var dish1 = (Dish)infoRootScript.getCookingDish();
                        // In Research the recipe is not taken from the selection. It is resolved
                        // on the player from the cooking dish's recipe refId.
                        var recipe = (Recipe)player.getRecipeByRefId(dish1.getRecipeRefId());
                        string recipeDesc = recipe.getRecipeDesc();
                        if (recipeDesc != "")
                            CustomTooltip.Show("[808080][i]" + recipeDesc + "[/i][-]", false);
                        break;
                }
                break;
            case "StationDisplay_root":
                // In StationShop the selected shop station is described, and in Inventory the
                // selected owned station. Any other state leaves both strings empty, and an empty
                // tooltip is still shown with the true flag.
                GameState _currState = getGameState();
                string stationDesc = "";
                string stationFlavorTxt = "";
                if (_currState == GameState.StationShop)
                {
                    var station = (BaseStationV3)infoRootScript.getSelectedShopStation();
                    stationDesc = station.getDesc();
                    stationFlavorTxt = station.getStationFlavor();
                }
                else if (_currState == GameState.Inventory)
                {
                    var station = (StationV3)infoRootScript.getSelectedInventoryStation();
                    stationDesc = station.getDesc();
                    stationFlavorTxt = station.getStationFlavor();
                }

                // Flavor text, when present, is added after a blank line in the same colour and
                // italic markup. Without it only the plain description is shown.
                if (stationFlavorTxt != "")
                {
                    var finalDesc = stationDesc + "\n\n" + "[808080][i]" + stationFlavorTxt + "[/i][-]";
                    CustomTooltip.Show(finalDesc, true);
                }
                else CustomTooltip.Show(stationDesc, true);
                break;
            case "ModuleDisplay_root":
                // In StationShop only the selected facility's flavor text is shown, and only when
                // it is not empty. Other states apart from Inventory show nothing.
                GameState _cState = getGameState();
                string moduleDesc = "";
                string moduleFlavorTxt = "";
                if (_cState == GameState.StationShop)
                {
                    var facility = (Facility)infoRootScript.getSelectedFacility();
                    string str = facility.getFacilityFlavor();

                    if (str != "")
                        CustomTooltip.Show("[808080][i]" + str + "[/i][-]", true);
                }
                else if (_cState == GameState.Inventory)
                {
                    var module = (StarchItem)infoRootScript.getSelectedModule();
                    moduleDesc = module.getDesc();
                    moduleFlavorTxt = module.getStarchItemFlavor();

                    // Items whose type is exactly "TOPPING" show their description in markup
                    // instead of flavor text. Other module types show their flavor text when it is
                    // not empty, so a non-topping with no flavor shows nothing.
                    if (module.getItemType() == "TOPPING")
                    {
                        CustomTooltip.Show("[808080][i]" + moduleDesc + "[/i][-]", true);
                    }
                    else if (moduleFlavorTxt != "")
                    {
                        CustomTooltip.Show("[808080][i]" + moduleFlavorTxt + "[/i][-]", true);
                    }
                }
                break;
            case "Report_button":
                // The deity is found from the refId of the player's current sinner event deity.
                // Its name fills [deityName] in the report tooltip.
                var report = player.getSinnerEventDeity();
                var repDeityName = gameData.getDeityByRefId(report).getName();
                CustomTooltip.Show(gameData.getTextByRefIdWithDynText("reportTooltip", "[deityName]", repDeityName), false);

                break;

            case "Rank_base":
                CustomTooltip.Show(gameData.getTextByRefId("rankTooltip"), true);
                break;

            case "filter_title":
                // The filter title only has a tooltip while the filter is open.
                if(infoRootScript.IsFilterOpened())
                    CustomTooltip.Show(gameData.getTextByRefId("filterOpenTooltip"), false);
                break;

            case "ResultContinue_button":
                // The button's child label is compared with the localized dailyReportUI012 text,
                // so no tooltip appears while the label shows that text. Both sides come from the
                // same text table, so the check holds in every language.
                if (hoverObj.GetComponentInChildren<UILabel>().text != gameData.getTextByRefId("dailyReportUI012"))
                    CustomTooltip.Show(gameData.getTextByRefId("resultContinueTooltip"), true);
                break;
            case "ResultCompleteObjective_button":
                CustomTooltip.Show(gameData.getTextByRefId("resultNextStageTooltip"), true);
                break;
            default:
                // Names are split on '_', so "DeityObj_2" gives ["DeityObj", "2"]. Branches that
                // read namesplit[1] need a second segment, or the array index throws an
                // IndexOutOfRangeException.
                string[] namesplit = _name.Split('_');
                switch (namesplit[0])
                {
                    case "DrinkTooltip":
                    // Drink objects reuse the secondary-ingredient template. The drink label fills
                    // [ingName] and the player's owned count from getOwnedVovka fills [ingCount].
                    case "DrinkButton":
                        var repTag1 = new List<string>();
                        var rep1 = new List<string>();
                        repTag1.Add("[ingName]");
                        repTag1.Add("[ingCount]");

                        rep1.Add(gameData.getTextByRefId("drinkButtonTooltip"));
                        rep1.Add("" + player.getOwnedVovka());

                        CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", repTag1, rep1), false);
                        break;
                    case "DeityObj":
                        // The parsed index selects both the pantheon deity and its shortcut
                        // setting. For example, "DeityObj_3" reads the deity at index 3 and the
                        // shortcutDeity3 key.
                        var deityIndex = CommonAPI.parseInt(namesplit[1]);
                        var clickedDeity = pantheonRootScript.getDeity(deityIndex); //get clicked item via item index
                        DeityTooltip.Show(clickedDeity, "(" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutDeity" + deityIndex).getAssignedKey().ToString()) + ")");
                        break;
                    case "StationObj":
                        // Station objects follow the deity pattern. For example, "StationObj_1"
                        // uses station index 1 on the field script and the shortcutStation1
                        // setting.
                        var stationIndex = CommonAPI.parseInt(namesplit[1]);
                        var site = fieldRootScript.getStationByIndex(stationIndex);
                        StationTooltip.Show(site, "(" + CommonAPI.formatKeycodeName(gameData.getSettingsByPlayerPrefName("shortcutStation" + stationIndex).getAssignedKey().ToString()) + ")");
                        break;
                    case "SecondaryIng":
                    case "PrimaryQuality":
                        // The index refers to the ingredient list held by infoRootScript. The
                        // ingredient's type, not the name prefix, decides which template is used.
                        int index = CommonAPI.parseInt(namesplit[1]);
                        var ing = infoRootScript.getIngredientByIndex(index);
                        var type = ing.getIngredientType();

                        // Primary ingredients list one count per quality tier. High fills
                        // [epicCount], Mid fills [goodCount] and Low fills [okayCount], so the
                        // order of replacements must match the order of tags.
                        if (type == "PRIMARY")
                        {
                            var tagT = new List<string>();
                            var repT = new List<string>();
                            tagT.Add("[ingName]");
                            tagT.Add("[epicCount]");
                            tagT.Add("[goodCount]");
                            tagT.Add("[okayCount]");
                            repT.Add(ing.getIngredientName());
                            repT.Add("" + player.getPlayerIngredientCount(ing.getIngredientRefId(), IngredientQuality.High));
                            repT.Add("" + player.getPlayerIngredientCount(ing.getIngredientRefId(), IngredientQuality.Mid));
                            repT.Add("" + player.getPlayerIngredientCount(ing.getIngredientRefId(), IngredientQuality.Low));
                            CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("stoveIngTooltip", tagT, repT), false);
                        }
                        else
                        {
                            // Any non-primary type falls back to the single-count template counted
                            // at IngredientQuality.None.
                            var tagSi = new List<string>();
                            var repSi = new List<string>();
                            tagSi.Add("[ingName]");
                            tagSi.Add("[ingCount]");
                            repSi.Add(ing.getIngredientName());
                            repSi.Add("" + player.getPlayerIngredientCount(ing.getIngredientRefId(), IngredientQuality.None));
                            CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("secIngTooltip", tagSi, repSi), false);
                        }
                        break;
                    case "KitchenItem":
                        var gState = getGameState();
                        var selectedIndex = CommonAPI.parseInt(namesplit[1]);
                        // List items get a tooltip only in these six states. The text comes
                        // entirely from infoRootScript for the parsed index, and other states show
                        // nothing.
                        if (gState == GameState.Kitchen || gState == GameState.Tribute || gState == GameState.StationShop || gState == GameState.Research ||gState == GameState.Bar || gState == GameState.Inventory)
                        {
                            var descString = infoRootScript.getListItemTooltip(selectedIndex);
                            CustomTooltip.Show(descString, false);
                        }
                        break;
                    case "ToppingButton":
                        // Toppings have tooltips only during Tribute. The slot's StarchItem is
                        // read by its index on the info script.
                        if (getGameState() == GameState.Tribute)
                        {
                            var index1 = CommonAPI.parseInt(namesplit[1]);
                            StarchItem topp = infoRootScript.getToppingByIndex(index1);

                            // A refId that is empty or equal to "-999" shows no tooltip. Otherwise
                            // the name and description are shown on separate lines.
                            if (topp.getStarchItemRefId() != "" && topp.getStarchItemRefId() != "-999")
                            {
                                CustomTooltip.Show(topp.getName() + "\n"+topp.getDesc(), true);
                            }

                        }
                        break;
                    
                    case "ChoiceEventEffectObj":
                        string effTooltipTxt = "";
                        // The second segment names the target. "pit", "stove" and "lab" map to
                        // facilities, and any other value is passed to getStationById as a station
                        // id.
                        switch (namesplit[1])
                        {
                            case "pit":
                                var pitEffList = player.getFacilityByFacilityType(FacilityType.Pit).getChoiceEventEffectList();
                                // Only a non-empty effect list produces text. The list is
                                // formatted by getChoiceEventResultEffectString and inserted at
                                // [sinnerEffect].
                                if (pitEffList.Count > 0)
                                    effTooltipTxt = gameData.getTextByRefIdWithDynText("sinnerEffectTooltip", "[sinnerEffect]", gameData.getChoiceEventResultEffectString(pitEffList));
                                break;
                            case "stove":
                                var stoveEffList = player.getFacilityByFacilityType(FacilityType.Range).getChoiceEventEffectList();
                                if (stoveEffList.Count > 0)
                                    effTooltipTxt = gameData.getTextByRefIdWithDynText("sinnerEffectTooltip", "[sinnerEffect]", gameData.getChoiceEventResultEffectString(stoveEffList));
                                break;
                            case "lab":
                                var labEffList = player.getFacilityByFacilityType(FacilityType.Laboratory).getChoiceEventEffectList();
                                if (labEffList.Count > 0)
                                    effTooltipTxt = gameData.getTextByRefIdWithDynText("sinnerEffectTooltip", "[sinnerEffect]", gameData.getChoiceEventResultEffectString(labEffList));
                                break;
                            default:
                                var extraEffList = player.getStationById(namesplit[1]).getChoiceEventEffectList();
                                if (extraEffList.Count > 0)
                                    effTooltipTxt = gameData.getTextByRefIdWithDynText("sinnerEffectTooltip", "[sinnerEffect]", gameData.getChoiceEventResultEffectString(extraEffList));

                                break;
                        }
                        
                        // effTooltipTxt stays empty when the target has no effects, so no tooltip
                        // is shown in that case.
                        if (effTooltipTxt != "")
                            CustomTooltip.Show(effTooltipTxt, true);
                        break;
                    
                    case "ModuleEffectObj":
                        string moduleTooltipTxt = "";
                        // Pit and stove modules use the boostTooltip template with [boostName].
                        // Every other segment is looked up as a station id and uses powerupTooltip
                        // with [powerupName].
                        switch (namesplit[1])
                        {
                            case "pit":
                                StarchItem pitModule = (StarchItem)player.getFacilityByFacilityType(FacilityType.Pit).getFacilityModule();
                                int pitLifeSpan = player.getFacilityByFacilityType(FacilityType.Pit).getModuleLifespan();
                                // A module with an empty effect string adds no text. The
                                // empty-text check at the end then suppresses the tooltip.
                                if (pitModule.getEffectString() != "")
                                {
                                    if (moduleTooltipTxt != "")
                                        moduleTooltipTxt += "\n\n";
                                    List<string> tag11 = new List<string>(),
                                        rep11 = new List<string>();

                                    tag11.Add("[boostName]");
                                    tag11.Add("[lifeSpan]");

                                    rep11.Add(pitModule.getName());
                                    rep11.Add("" + pitLifeSpan);

                                    moduleTooltipTxt += gameData.getTextByRefIdWithDynTextList("boostTooltip", tag11, rep11);
                                }
                                break;
                            case "stove":
                                StarchItem stoveModule = (StarchItem)player.getFacilityByFacilityType(FacilityType.Range).getFacilityModule();
                                int stoveLifeSpan = player.getFacilityByFacilityType(FacilityType.Range).getModuleLifespan();
                                if (stoveModule.getEffectString() != "")
                                {
                                    if (moduleTooltipTxt != "")
                                        moduleTooltipTxt += "\n\n";
                                    List<string> tag12 = new List<string>(),
                                        rep12 = new List<string>();

                                    tag12.Add("[boostName]");
                                    tag12.Add("[lifeSpan]");

                                    rep12.Add(stoveModule.getName());
                                    rep12.Add("" + stoveLifeSpan);

                                    moduleTooltipTxt += gameData.getTextByRefIdWithDynTextList("boostTooltip", tag12, rep12);
                                }
                                break;
                            default:
                                // Station modules are read with getStationModule and the station's
                                // own lifespan, rather than through a facility lookup.
                                StationV3 extraModule = player.getStationById(namesplit[1]);
                                StarchItem extraModuleStation = (StarchItem)extraModule.getStationModule();
                                int extraLifeSpan = extraModule.getModuleLifespan();
                                if (extraModuleStation.getEffectString() != "")
                                {
                                    if (moduleTooltipTxt != "")
                                        moduleTooltipTxt += "\n\n";
                                    List<string> tag12 = new List<string>(),
                                        rep12 = new List<string>();

                                    tag12.Add("[powerupName]");
                                    tag12.Add("[lifeSpan]");

                                    rep12.Add(extraModuleStation.getName());
                                    rep12.Add("" + extraLifeSpan);

                                    moduleTooltipTxt += gameData.getTextByRefIdWithDynTextList("powerupTooltip", tag12, rep12);
                                }

                                break;
                        }

                        if (moduleTooltipTxt != "")
                            CustomTooltip.Show(moduleTooltipTxt, true);
                        break;

                    case "StatusEffectObj":
                        // This builds one combined tooltip from the target's choice-event effects
                        // and its module boost. The "info"-prefixed segments share the facility
                        // cases with their plain forms.
                        List<System.Collections.Hashtable> effList = new List<System.Collections.Hashtable>();
                        // sMod starts as a fresh StarchItem, and every branch of the switch below
                        // then reassigns it.
                        StarchItem sMod = new StarchItem();
                        int sModLife = 0;
                        // isStationModule stays true for the three facilities and is set to false
                        // only in the default station-id branch. That choice picks boostTooltip or
                        // powerupTooltip below.
                        bool isStationModule = true;
                        switch (namesplit[1])
                        {
                            case "infoPit":
                            case "pit":
                                effList = player.getFacilityByFacilityType(FacilityType.Pit).getChoiceEventEffectList();
                                sMod = (StarchItem) player.getFacilityByFacilityType(FacilityType.Pit).getFacilityModule();
                                sModLife = player.getFacilityByFacilityType(FacilityType.Pit).getModuleLifespan();
                            break;
                            case "infoStove":
                            case "stove":
                                effList = player.getFacilityByFacilityType(FacilityType.Range).getChoiceEventEffectList();
                                sMod = (StarchItem)player.getFacilityByFacilityType(FacilityType.Range).getFacilityModule();
                                sModLife = player.getFacilityByFacilityType(FacilityType.Range).getModuleLifespan();
                                break;
                            case "infoLab":
                            case "lab":
                                effList = player.getFacilityByFacilityType(FacilityType.Laboratory).getChoiceEventEffectList();
                                sMod = (StarchItem)player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityModule();
                                sModLife = player.getFacilityByFacilityType(FacilityType.Laboratory).getModuleLifespan();
                                break;
                            default:
                                effList = player.getStationById(namesplit[1]).getChoiceEventEffectList();
                                sMod = (StarchItem)player.getStationById(namesplit[1]).getStationModule();
                                sModLife = player.getStationById(namesplit[1]).getModuleLifespan();
                                isStationModule = false;
                                break;
                        }

                        var finalStatusText = "";
                        if (effList.Count > 0)
                        {
                            finalStatusText = gameData.getTextByRefIdWithDynText("sinnerEffectTooltip", "[sinnerEffect]", gameData.getChoiceEventResultEffectString(effList));
                        }

                        // The effects text comes first. The module text is added after a blank
                        // line only when effects text exists, giving "effects\n\nmodule" when both
                        // are present.
                        if (sMod.getEffectString() != "")
                        {
                            if (finalStatusText != "")
                                finalStatusText += "\n\n";
                            List<string> tagList = new List<string>(),
                                repList = new List<string>();

                            if (isStationModule)
                            {
                                tagList.Add("[boostName]");
                                tagList.Add("[lifeSpan]");

                                repList.Add(sMod.getName());
                                repList.Add("" + sModLife);

                                finalStatusText += gameData.getTextByRefIdWithDynTextList("boostTooltip", tagList, repList);
                            }
                            else
                            {
                                tagList.Add("[powerupName]");
                                tagList.Add("[lifeSpan]");

                                repList.Add(sMod.getName());
                                repList.Add("" + sModLife);

                                finalStatusText += gameData.getTextByRefIdWithDynTextList("powerupTooltip", tagList, repList);
                            }
                        }

                        // Unlike the other effect branches, this one shows the tooltip even when
                        // both parts are empty.
                        CustomTooltip.Show(finalStatusText, true);
                        break;

                    case "IngPanel":
                        // The third name segment, prefixed with "ing-", is matched against
                        // ingredient asset names. For example, "IngPanel_a_meat" looks for the
                        // asset name "ing-meat". The name must have at least three segments.
                        string hoverIng = "ing-" + (_name.Split('_')[2]);
                        var iList = gameData.getIngredientList();
                        foreach (IngredientV3 ingV3 in iList)
                        {
                            // The first ingredient whose asset name matches is used. If none
                            // matches, no tooltip is shown.
                            if (ingV3.getAssetName() == hoverIng)
                            {
                                List<string> tagIng = new List<string>();
                                List<string> repIng = new List<string>();
                                tagIng.Add("[ingName]");
                                tagIng.Add("[epicCount]");
                                tagIng.Add("[goodCount]");
                                tagIng.Add("[okayCount]");
                                repIng.Add(ingV3.getIngredientName());
                                repIng.Add("" + player.getPlayerIngredientCount(ingV3.getIngredientRefId(), IngredientQuality.High));
                                repIng.Add("" + player.getPlayerIngredientCount(ingV3.getIngredientRefId(), IngredientQuality.Mid));
                                repIng.Add("" + player.getPlayerIngredientCount(ingV3.getIngredientRefId(), IngredientQuality.Low));

                                // The quality counts fill the ingTooltip template, and the expand
                                // or shrink hint is appended after a blank line, depending on the
                                // list state.
                                if (infoRootScript.isListExpanded())
                                    CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("ingTooltip", tagIng, repIng) + "\n\n" + gameData.getTextByRefId("ingShrinkTooltip"), false);
                                else CustomTooltip.Show(gameData.getTextByRefIdWithDynTextList("ingTooltip", tagIng, repIng) + "\n\n" + gameData.getTextByRefId("ingExpandTooltip"), false);

                                // This break only leaves the foreach loop. The break that follows
                                // ends the case.
                                break;
                            }
                        }
                        break;

                    case "Tool":
                        // The second segment is parsed as a tool number. Numbers other than 1 and
                        // 2 show nothing.
                        switch (CommonAPI.parseInt(namesplit[1]))
                        {
                            case 1: // wash
                                CustomTooltip.Show(gameData.getTextByRefId("washTooltip"), false);
                                break;
                            case 2: //to heaven
                                CustomTooltip.Show(gameData.getTextByRefId("heavenTooltip"), false);
                                break;
                        };
                        break;
                }
                break;
        }
    }
}
