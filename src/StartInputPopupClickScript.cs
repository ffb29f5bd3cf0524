/*
 * Passes left clicks and all hover changes on a popup element to the StartInputPopupScript on
 * Panel_StartInputPopup, along with the element.
 */
using UnityEngine;

public class StartInputPopupClickScript : MonoBehaviour {
    void OnClick() {
        GameObject go = GameObject.Find("Panel_StartInputPopup");
        if( go != null ) { 
            // Only the left mouse button (-1) counts as a click.
            if( UICamera.currentTouchID == -1 ) {
                go.GetComponent<StartInputPopupScript>().ProcessClick( this.gameObject );
            }
        }
    }
    void OnHover( bool isOver ) {
        GameObject go = GameObject.Find("Panel_StartInputPopup");
        if( go != null ) { 
            go.GetComponent<StartInputPopupScript>().ProcessHover( this.gameObject, isOver );
        }
    }
}
