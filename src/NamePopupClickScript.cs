/*
 * Passes left clicks and all hover changes on a popup element to the NamePopupScript on
 * Panel_NamePopup, along with the element's GameObject.
 */
using UnityEngine;

public class NamePopupClickScript : MonoBehaviour {
    void OnClick() {
        GameObject go = GameObject.Find("Panel_NamePopup");
        if( go != null ) {
            // Only the left mouse button (-1) triggers a click.
            if( UICamera.currentTouchID == -1 ) {
                go.GetComponent<NamePopupScript>().ProcessClick( this.gameObject );
            }
        }
    }
    void OnHover( bool isOver ) {
        GameObject go = GameObject.Find("Panel_NamePopup");
        if( go != null ) { 
            go.GetComponent<NamePopupScript>().ProcessHover( this.gameObject, isOver );
        }
    }
}
