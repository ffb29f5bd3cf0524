/*
 * Passes its GameObject to the EventController on Panel_Event when clicked.
 */
using UnityEngine;

public class EventClickScript : MonoBehaviour {

    void OnClick()
    {
        GameObject.Find("Panel_Event").GetComponent<EventController>().processClick(this.gameObject);
    }
}
