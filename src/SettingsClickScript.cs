/*
 * Forwards click, tooltip and hover events from a settings element to the SettingsController on
 * Panel_Settings.
 */
using UnityEngine;

public class SettingsClickScript : MonoBehaviour {
    void OnClick() {
        // Clicks from any mouse button or touch are forwarded.
        GameObject.Find("Panel_Settings").GetComponent<SettingsController>().processClick( this.gameObject );
    }
    void OnTooltip( bool isOver ) {
        GameObject go = GameObject.Find("Panel_Settings");
        // Only the element's name is passed, and isOver is dropped.
        if( go != null ) { go.GetComponent<SettingsController>().processTooltip( this.gameObject.name ); }
    }
    void OnHover( bool isOver ) {
        GameObject go = GameObject.Find("Panel_Settings");
        if( go != null ) { 
            go.GetComponent<SettingsController>().processHover( this.gameObject, isOver );
        }
    }
}
