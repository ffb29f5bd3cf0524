/*
 * Passes its GameObject to the SearchController on Panel_Search when clicked.
 */
using UnityEngine;

public class SearchClickScript : MonoBehaviour {

    void OnClick()
    {
        GameObject.Find("Panel_Search").GetComponent<SearchController>().processClick(this.gameObject);
    }
}
