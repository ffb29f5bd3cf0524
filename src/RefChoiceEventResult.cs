/*
 * Holds one choice's text and its two alternative results, each with text, image, reward list,
 * weight and sort-sinner value, all as strings.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefChoiceEventResult {
    public string choiceEventResultRefId;

    public string choiceText;

    public string result1Text;
    public string result1Image;
    public string result1RewardList;

    public string result1Weight;
    public string result1SortSinner;

    public string result2Text;
    public string result2Image;
    public string result2RewardList;

    public string result2Weight;
    public string result2SortSinner;
}
