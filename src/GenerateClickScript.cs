/*
 * Passes its GameObject to the GenerateController on Panel_Generator when clicked.
 */
using UnityEngine;

public class GenerateClickScript : MonoBehaviour {

    void OnClick()
    {
        GameObject.Find("Panel_Generator").GetComponent<GenerateController>().processClick(this.gameObject);
    }
}
