/*
 * Shows the player's current sinner event in a popup and later animates the popup away.
 * setSinnerEvent must run first: it finds the Game and CommonScreenObject scene objects, caches
 * the player, game data, event and event sinner, then calls setDisplay. setDisplay fills the title
 * and text, then shows each block of sinner details only when the event's display data list
 * contains that block's key (NAME, DESC, IMAGE, PHYS_STATS, SIN_STATS), and writes "???"
 * placeholders otherwise. dismissSinnerEvent also uses the commonScreenObject cached by
 * setSinnerEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SinnerEventScript : MonoBehaviour {

    /// <summary>
    /// These references stay null until setSinnerEvent runs, so setDisplay and dismissSinnerEvent
    /// depend on it having been called.
    /// </summary>
    GameV3 game;
    PlayerV3 player;
    GameDataV3 gameData;
    CommonScreenObject commonScreenObject;

    public UILabel banner;
    public UILabel title;
    public UILabel label;
    public UILabel reportLabel;

    public UIButton continueButton;

    public GameObject eventInfoRoot;

    /// <summary>
    /// Read from the player once per setSinnerEvent call; setDisplay reads only these cached
    /// copies.
    /// </summary>
    SinnerEvent displayEvent;
    SinnerV3 eventSinner;

    /// <summary>
    /// Entry point for the popup; the lookups must come before setDisplay, which dereferences every
    /// cached field.
    /// </summary>
    public void setSinnerEvent()
    {
        game = GameObject.Find("Game").GetComponent<GameV3>();
        player = game.getPlayer();
        gameData = game.getGameData();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();

        displayEvent = player.getCurrSinnerEvent();

        // The sinner is fetched from the player separately from the event, so the details shown
        // come from whatever sinner the player currently holds.
        eventSinner = player.getEventSinner();

        setDisplay();
    }

    void setDisplay()
    {
        // The banner text is upper-cased; the font size is changed only for the two Chinese
        // languages and otherwise keeps its prefab value.
        banner.text = CommonAPI.toUpper(gameData.getTextByRefId("sinnerEventUI001"));
        if (Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese ||
            Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese)
        {
            banner.fontSize = 75;
        }
        title.text = displayEvent.getSinnerEventTitle();
        label.text = displayEvent.getSinnerEventText();
        // Each block below checks this list for its own key, so an event can reveal any mix of
        // details.
        List<string> dataList = displayEvent.getDisplayDataList();

        if (dataList.Contains("NAME"))
        {
            commonScreenObject.findChild(eventInfoRoot, "SinnerName").GetComponent<UILabel>().text = eventSinner.getName();
        }
        else
        {
            // A missing NAME key shows "???" instead of the sinner's name.
            commonScreenObject.findChild(eventInfoRoot, "SinnerName").GetComponent<UILabel>().text = "???";
        }

        if (dataList.Contains("DESC"))
        {
            commonScreenObject.findChild(eventInfoRoot, "SpeechBubble/SinnerText").GetComponent<UILabel>().text = eventSinner.getDesc();
        }
        else
        {
            commonScreenObject.findChild(eventInfoRoot, "SpeechBubble/SinnerText").GetComponent<UILabel>().text = "???";
        }

        // The portrait object is fetched before the check because both branches use it.
        GameObject imageHolder = commonScreenObject.findChild(eventInfoRoot, "SinnerPortraitFrame/SinnerPortrait").gameObject;
        if (dataList.Contains("IMAGE"))
        {
            imageHolder.SetActive(true);
            // With IMAGE present, the portrait's ScreenSpaceRefractions component is enabled and
            // its ObjectName set to "EventSinnerRoom"; without it, the portrait is simply hidden.
            ScreenSpaceRefractions refraction = imageHolder.GetComponent<ScreenSpaceRefractions>();
            refraction.enabled = true;
            refraction.ObjectName = "EventSinnerRoom";
        }
        else
        {
            imageHolder.SetActive(false);
        }

        GameObject physicalRow = commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats").gameObject;
        if (dataList.Contains("PHYS_STATS"))
        {
            commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Height_icon/Stat_label").GetComponent<UILabel>().text = eventSinner.getHeight().ToString();
            commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Weight_icon/Stat_label").GetComponent<UILabel>().text = eventSinner.getWeight().ToString();
            commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Age_icon/Stat_label").GetComponent<UILabel>().text = eventSinner.getAge().ToString();
        }
        else
        {
            // Without PHYS_STATS, the height, weight and age values all become "???".
            commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Height_icon/Stat_label").GetComponent<UILabel>().text = "???";
            commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Weight_icon/Stat_label").GetComponent<UILabel>().text = "???";
            commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Age_icon/Stat_label").GetComponent<UILabel>().text = "???";
        }

        // The unit labels are filled in either case, so a hidden stat still shows its unit next to
        // "???".
        commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Height_icon/Stat_unit").GetComponent<UILabel>().text = gameData.getTextByRefId("heightUnit");
        commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Weight_icon/Stat_unit").GetComponent<UILabel>().text = gameData.getTextByRefId("weightUnit");
        commonScreenObject.findChild(eventInfoRoot, "SinnerPhysStats/Age_icon/Stat_unit").GetComponent<UILabel>().text = gameData.getTextByRefId("ageUnit");

        if (dataList.Contains("SIN_STATS"))
        {
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Malice/value").GetComponent<UILabel>().text = eventSinner.getMalice().ToString();
            // The bar fill is the stat divided by 100, and the cast makes the division
            // floating-point, so a malice of 45 gives 0.45 rather than 0.
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Malice/fill").GetComponent<UISprite>().fillAmount = (float)eventSinner.getMalice() / 100;
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Pride/value").GetComponent<UILabel>().text = eventSinner.getPride().ToString();
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Pride/fill").GetComponent<UISprite>().fillAmount = (float)eventSinner.getPride() / 100;
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Greed/value").GetComponent<UILabel>().text = eventSinner.getGreed().ToString();
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Greed/fill").GetComponent<UISprite>().fillAmount = (float)eventSinner.getGreed() / 100;
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Apathy/value").GetComponent<UILabel>().text = eventSinner.getApathy().ToString();
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Apathy/fill").GetComponent<UISprite>().fillAmount = (float)eventSinner.getApathy() / 100;
        }
        else
        {
            // Without SIN_STATS, each value reads "???" and each bar is emptied to 0.
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Malice/value").GetComponent<UILabel>().text = "???";
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Malice/fill").GetComponent<UISprite>().fillAmount = 0;
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Pride/value").GetComponent<UILabel>().text = "???";
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Pride/fill").GetComponent<UISprite>().fillAmount = 0;
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Greed/value").GetComponent<UILabel>().text = "???";
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Greed/fill").GetComponent<UISprite>().fillAmount = 0;
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Apathy/value").GetComponent<UILabel>().text = "???";
            commonScreenObject.findChild(eventInfoRoot, "SinnerStat/Apathy/fill").GetComponent<UISprite>().fillAmount = 0;
        }

        // The report text replaces [deityName] with the name of the deity whose ref id the player
        // holds for this sinner event.
        reportLabel.text = gameData.getTextByRefIdWithDynText("sinnerEventUI002", "[deityName]", 
            gameData.getDeityByRefId(player.getSinnerEventDeity()).getName());
    }

    /// <summary>
    /// Plays the exit animations and removes the popup.
    /// </summary>
    public void dismissSinnerEvent()
    {
        TweenPosition pos = commonScreenObject.findChild(gameObject, "SinnerEvent_bg").GetComponent<TweenPosition>();
        // The background slides from its current position to y = 1500 over 0.4 s with no delay.
        commonScreenObject.tweenPosition(pos, pos.transform.localPosition, new Vector3(0, 1500, 0), 0.4f, 0.0f,
                                         UITweener.Style.Once, null, "", true);

        TweenAlpha alpha = commonScreenObject.findChild(gameObject, "SinnerEvent_mask").GetComponent<TweenAlpha>();
        // The mask fades from its current alpha to 0 over 0.3 s.
        commonScreenObject.tweenAlpha(alpha, alpha.GetComponent<UISprite>().alpha, 0, 0.3f, 0.0f,
                                      UITweener.Style.Once, null, "", true);

        // The 0.5 s delay lets both tweens (0.4 s and 0.3 s) finish before the prefab is
        // destroyed.
        commonScreenObject.destroyPrefabDelay(gameObject, 0.5f);
    }
}
