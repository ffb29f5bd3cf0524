/*
 * Holds one choice event's ids, title, text and image, a level range, its two choice ids, and its
 * requirement, restriction and weight values, all as strings.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefChoiceEvent {
    public string choiceEventRefId;
    public string choiceEventTitle;
    public string choiceEventText;
    public string choiceEventImage;
    public string minLevel;
    public string maxLevel;
    public string choice1RefId;
    public string choice2RefId;

    public string choiceResultRequirementList;
    public string choiceResultRestrictionList;

    public string weight; //How common is this event?
}
