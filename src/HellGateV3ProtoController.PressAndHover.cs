/*
 * Routes pointer presses and hovers on scene objects to game reactions, chosen by the GameObject's
 * name. processPress starts or ends washing for the tool, and otherwise starts or releases camera
 * panning. processHover reads the current game state once, then turns glow highlights on and off,
 * opens and closes UI popups with tweens, and, while a station is being placed, previews swapping
 * it into the hovered slot. Names of the form "Prefix_N" are split on the underscore, and N
 * becomes a slot index. The exit branches largely undo what the enter branches set up, though some
 * objects keep a cyan glow in particular states.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

public partial class HellGateV3ProtoController : MonoBehaviour {
    /// <summary>
    /// isOver true calls the start actions (startWashing, clickPanning) and false calls the
    /// matching end actions, so a true call should be followed by a false call for the same object.
    /// hoverObj must be non-null because its name is read right away.
    /// </summary>
    public void processPress(bool isOver, GameObject hoverObj)
    {
        // Despite the variable name, this holds the hovered object's own name, not its parent's
        // name.
        string hoverObjParent = hoverObj.name;

        if(isOver)
        {
            switch(hoverObjParent)
            {
                case "Tool_1":
                    audioController.playClickAudio();
                    startWashing();
                    break;
                default:
                    // Any pressed object other than Tool_1 starts panning on the
                    // GUICameraController attached to SceneCamera.
                    SceneCamera.GetComponent<GUICameraController>().clickPanning();
                    break;
            }
        }
        else
        {
            switch(hoverObjParent)
            {
                case "Tool_1":
                    endWashing();
                    break;
                default:
                    // Releasing a non-tool object ends the panning begun by the press branch
                    // above.
                    SceneCamera.GetComponent<GUICameraController>().releasePanning();
                    break;
            }
        }
    }

    /// <summary>
    /// isOver true is the enter case and false is the exit case. Enter lights or opens things, and
    /// exit turns them off or closes them again. The game state is read once, so every branch below
    /// tests the same value.
    /// </summary>
    public void processHover(bool isOver, GameObject hoverObj)
    {
        string hoverObjParent = hoverObj.name;

        GameState gameState = getGameState();

        if(isOver)
        {
            switch(hoverObjParent)
            {
                case "Stove":
                case "ThePit":
                    // Stove and ThePit glow white on enter unless the state is Maintenance, Layout
                    // or StationModule, where their hover highlight is suppressed.
                    if(gameState != GameState.Maintenance && gameState != GameState.Layout && gameState != GameState.StationModule)
                    {
                        if(hoverObj != null)
                        {
                            // GetComponentsInChildren includes components on hoverObj itself, so
                            // the object and all of its descendants with a GlowObject are lit.
                            foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                g.setColor(Color.white);
                                g.enableHighlight();
                            }
                        }
                    }
                    break;
                case "Blessing_button":
                    // The blessing button sits two levels below an object whose name carries the
                    // deity index after its first underscore. For example, a grandparent named
                    // "Slot_3" gives index 3.
                    GameObject parentObj = hoverObj.transform.parent.parent.gameObject;
                    int deityIndex = CommonAPI.parseInt(parentObj.name.Split('_')[1]);
                    pantheonRootScript.showDeityBlessings(deityIndex);
                    break;
                case "WorldEvent_button":
                    WorldEvent wEvent = player.getCurrWorldEvent();
                    if(wEvent != null)
                    {
                        // The popup opens only when a current world event exists and its ref id is
                        // non-empty. The exit branch closes it without these checks.
                        if(wEvent.getWorldEventRefId() != string.Empty)
                        {
                            TweenScale tScale = commonScreenObject.findChild(worldEventHud, "WorldEvent_bg/WorldEvent_button/WorldEventPopup_bg").GetComponent<TweenScale>();
                            // Scales the popup background from its current scale up to Vector3.one
                            // over 0.4 seconds with no delay.
                            commonScreenObject.tweenScale(tScale, tScale.transform.localScale, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
                        }
                    }
                    break;
                case "Progression_logoCanvas":
                    GameObject progressionParent = hoverObj.transform.parent.gameObject;
                    // The overlay is a sibling named after the hovered object plus "_overlay". Its
                    // alpha fades from 0 to 0.5 over 0.25 seconds.
                    TweenAlpha tAlpha = commonScreenObject.findChild(progressionParent, hoverObj.name + "_overlay").GetComponent<TweenAlpha>();
                    commonScreenObject.tweenAlpha(tAlpha, 0f, 0.5f, 0.25f, 0f, UITweener.Style.Once, null, string.Empty, true);
                    break;
                case "filter_title":
                    // The components are given on a 0–255 scale and divided by 255 to get Unity's
                    // 0–1 colour range. The exit branch runs the same two colours in reverse.
                    Color from = new Color(203f/255f, 235f/255f, 252f/255f);
                    Color to = new Color(225f/255f,200f/255f,150f/255f);
                    commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), from, to, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);
                    break;
                default:
                    // Other names are dispatched on the text before the first underscore. For
                    // example, "StationObj_4" gives the prefix "StationObj" and slot index 4. A
                    // name with no underscore is its own prefix, so it matches no case and does
                    // nothing.
                    string[] split2 = hoverObjParent.Split('_');
                    switch(split2[0])
                    {
                        case "StationBase":
                            // A station base reacts on enter only while a station is being placed.
                            if(gameState == GameState.PlaceStation)
                            {
                                int index = CommonAPI.parseInt(split2[1]);
                                StationV3 station = fieldRootScript.getStationByIndex(index);
                                if(hoverObj != null)
                                {
                                    foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                        g.setColor(Color.white);
                                        g.enableHighlight();
                                    }

                                    // placeStation is the id of the station being placed. Its base
                                    // data supplies the prefab name, the mode prefab and a single
                                    // scale value, which is applied to all three axes.
                                    BaseStationV3 selectedStation = gameData.getStationByRefId(player.getStationById(placeStation).getRefId());
                                    string prefabSelectName = selectedStation.getPrefabName(false);
                                    string prefabSelectMode = selectedStation.getModePrefabName();
                                    Vector3 prefabSelectScale = new Vector3(selectedStation.getPrefabScale(),selectedStation.getPrefabScale(),selectedStation.getPrefabScale());

                                    int isWorldStationSelected = fieldRootScript.isWorldStation(placeStation);

                                    // The station currently in the hovered slot supplies the same
                                    // three values. swapStationsHover therefore receives both
                                    // sides of the swap, and swapStationsHoverCancel on exit is
                                    // its counterpart.
                                    BaseStationV3 oldStation = gameData.getStationByRefId(fieldRootScript.getStationSlotByIndex(index).getStation().getRefId());
                                    string prefabOldName = oldStation.getPrefabName(false);
                                    string prefabOldMode = oldStation.getModePrefabName();
                                    Vector3 prefabOldScale = new Vector3(oldStation.getPrefabScale(), oldStation.getPrefabScale(), oldStation.getPrefabScale());

                                    fieldRootScript.swapStationsHover(isWorldStationSelected,prefabSelectName,prefabSelectMode,prefabSelectScale,index
                                                                                            ,prefabOldName,prefabOldMode,prefabOldScale);
                                }
                            }
                            break;
                        case "StationObj":
                            // Station models react on enter in every state except StationShop and
                            // Inventory.
                            if(gameState != GameState.StationShop && gameState != GameState.Inventory)
                            {
                                int index = CommonAPI.parseInt(split2[1]);
                                StationV3 station = fieldRootScript.getStationByIndex(index);

                                if(hoverObj != null)
                                {
                                    if(gameState == GameState.PlaceStation)
                                    {
                                        // While placing, hovering the model lights the slot's
                                        // base, found by the name "StationBase_<index>". It then
                                        // runs the same swap preview as hovering the base, so
                                        // either part of a slot gives the same result.
                                        GameObject parentBase = GameObject.Find("StationBase_" + index).gameObject;

                                        foreach(GlowObject g in parentBase.GetComponentsInChildren<GlowObject>()){
                                            g.setColor(Color.white);
                                            g.enableHighlight();
                                        }

                                        BaseStationV3 selectedStation = gameData.getStationByRefId(player.getStationById(placeStation).getRefId());
                                        string prefabSelectName = selectedStation.getPrefabName(false);
                                        string prefabSelectMode = selectedStation.getModePrefabName();
                                        Vector3 prefabSelectScale = new Vector3(selectedStation.getPrefabScale(),selectedStation.getPrefabScale(),selectedStation.getPrefabScale());

                                        int isWorldStationSelected = fieldRootScript.isWorldStation(placeStation);

                                        BaseStationV3 oldStation = gameData.getStationByRefId(fieldRootScript.getStationSlotByIndex(index).getStation().getRefId());
                                        string prefabOldName = oldStation.getPrefabName(false);
                                        string prefabOldMode = oldStation.getModePrefabName();
                                        Vector3 prefabOldScale = new Vector3(oldStation.getPrefabScale(), oldStation.getPrefabScale(), oldStation.getPrefabScale());

                                        fieldRootScript.swapStationsHover(isWorldStationSelected,prefabSelectName,prefabSelectMode,prefabSelectScale,index
                                                                                    ,prefabOldName,prefabOldMode,prefabOldScale);
                                    }else{
                                        // Outside placement, the station model itself glows white.
                                        foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                            g.setColor(Color.white);
                                            g.enableHighlight();
                                        }
                                    }
                                }
                            }
                            break;
                        case "filterItem":
                            // Filter items get both enter and exit forwarded, with isOver telling
                            // infoRootScript which one it is.
                            infoRootScript.filterHover(hoverObj, isOver);
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
        else
        {
            switch(hoverObjParent)
            {
                case "Stove":
                    // On leaving the Stove in the Kitchen state, the glow is switched to cyan
                    // instead of off. In the other allowed states it is removed.
                    if(gameState != GameState.Maintenance && gameState != GameState.Layout && gameState != GameState.StationModule)
                    {
                        if(hoverObj != null)
                        {
                            if(gameState == GameState.Kitchen)
                            {
                                foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                    g.setColor(Color.cyan);
                                    g.enableHighlight();
                                }
                            }
                            else
                            {
                                foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                    g.disableHighlight();
                                }
                            }
                        }
                    }
                    break;
                case "ThePit":
                    if(gameState != GameState.Maintenance && gameState != GameState.Layout && gameState != GameState.StationModule)
                    {
                        if(hoverObj != null)
                        {
                            // ThePit behaves the same way, but it keeps its cyan glow in the
                            // DisasterStation state instead of Kitchen.
                            if(gameState == GameState.DisasterStation)
                            {
                                foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                    g.setColor(Color.cyan);
                                    g.enableHighlight();
                                }
                            }
                            else
                            {
                                foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                    g.disableHighlight();
                                }
                            }
                        }
                    }
                    break;
                case "Blessing_button":
                    // Hiding the blessings needs no deity index, unlike showing them on enter.
                    pantheonRootScript.hideDeityBlessings();
                    break;
                case "WorldEvent_button":
                     // Closing passes Vector3.zero and the current scale with a false final flag.
                     // The enter branch passes the current scale and Vector3.one with true.
                     TweenScale tScale = commonScreenObject.findChild(worldEventHud, "WorldEvent_bg/WorldEvent_button/WorldEventPopup_bg").GetComponent<TweenScale>();
                     commonScreenObject.tweenScale(tScale, Vector3.zero, tScale.transform.localScale, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, false);
                    break;
                case "Progression_logoCanvas":
                    GameObject progressionParent = hoverObj.transform.parent.gameObject;
                    TweenAlpha tAlpha = commonScreenObject.findChild(progressionParent, hoverObj.name + "_overlay").GetComponent<TweenAlpha>();
                    // Fades the overlay back from 0.5 to 0, the reverse of the enter fade.
                    commonScreenObject.tweenAlpha(tAlpha, 0.5f, 0f, 0.25f, 0f, UITweener.Style.Once, null, string.Empty, true);
                    break;
                case "filter_title":
                    Color to = new Color(203f/255f, 235f/255f, 252f/255f);
                    Color from = new Color(225f/255f,200f/255f,150f/255f);
                    commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), from, to, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);
                    break;
                // IngExpandButton is handled only on exit. On enter its name has no underscore, so
                // it falls through the default switch and nothing happens. Here its first child's
                // colour tweens from grey to white over 0.2 seconds.
                case "IngExpandButton":
                    TweenColor tColor = hoverObj.transform.GetChild(0).GetComponent<TweenColor>();
                    commonScreenObject.tweenColor(tColor, Color.grey, Color.white, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);
                    break;
                default:
                    string[] split2 = hoverObjParent.Split('_');
                    switch(split2[0])
                    {
                        case "StationBase":
                            // A base exit runs in any state. It cancels the swap preview only
                            // during placement, and then always removes the base's glow.
                            int index = CommonAPI.parseInt(split2[1]);
                            StationV3 station = fieldRootScript.getStationByIndex(index);

                            if(hoverObj != null)
                            {
                                if(gameState == GameState.PlaceStation)
                                {
                                    fieldRootScript.swapStationsHoverCancel();
                                }

                                foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                    g.disableHighlight();
                                }
                            }
                            break;
                        case "StationObj":
                            // index and station reuse the variables declared in the StationBase
                            // case, because all sections of a switch share one scope.
                            index = CommonAPI.parseInt(split2[1]);
                            station = fieldRootScript.getStationByIndex(index);

                            if(hoverObj != null)
                            {
                                // During placement, the exit cancels the preview and unlights the
                                // base, matching the enter branch that lit the base rather than
                                // the model.
                                if(gameState == GameState.PlaceStation)
                                {
                                    fieldRootScript.swapStationsHoverCancel();
                                    GameObject parentBase = GameObject.Find("StationBase_" + index).gameObject;

                                    foreach(GlowObject g in parentBase.GetComponentsInChildren<GlowObject>()){
                                        g.disableHighlight();
                                    }
                                }
                                else
                                {
                                    foreach(GlowObject g in hoverObj.GetComponentsInChildren<GlowObject>()){
                                        g.disableHighlight();
                                    }
                                }
                            }
                            break;
                        case "filterItem":
                            // Forwarded with isOver false, so infoRootScript can undo its enter
                            // handling.
                            infoRootScript.filterHover(hoverObj, isOver);
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
    }
}
