/*
 * Forwards clicks, tooltips and presses on a tutorial element to a TutorialScript under
 * Panel_Tutorial, passing the element's GameObject.
 */
using UnityEngine;

public class TutorialClickScript : MonoBehaviour {
    public void OnClick() {
        // The panel is looked up again inside each branch.
        if( GameObject.Find("Panel_Tutorial") != null ) {
            if( UICamera.currentTouchID == -1 ) {
                // Left (-1) and right (-2) clicks call the same method; the flag is true only for
                // a right click.
                GameObject.Find("Panel_Tutorial").GetComponentInChildren<TutorialScript>().processClick( gameObject, false );
            } else if( UICamera.currentTouchID == -2 ) {
                GameObject.Find("Panel_Tutorial").GetComponentInChildren<TutorialScript>().processClick( gameObject, true );
            }
        }
    }
    /// <summary>
    /// Unlike OnClick, which searches the panel's children, this handler and OnPress use a
    /// TutorialScript on the panel object itself.
    /// </summary>
    void OnTooltip( bool isOver ) {
        GameObject go = GameObject.Find("Panel_Tutorial");
        if( go != null ) { go.GetComponent<TutorialScript>().processTooltip( this.gameObject ); }
    }
    void OnPress( bool isOver ) {
        GameObject go = GameObject.Find("Panel_Tutorial");
        if( go != null ) { go.GetComponent<TutorialScript>().processPress( isOver, this.gameObject ); }
    }
}
