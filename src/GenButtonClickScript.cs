/*
 * Passes its GameObject to the SentenceGeneratorController component when clicked.
 */
using UnityEngine;

public class GenButtonClickScript : MonoBehaviour {

    void OnClick()
    {
        GameObject.Find("SentenceGeneratorController").GetComponent<SentenceGeneratorController>().processClick(this.gameObject);
    }
}
