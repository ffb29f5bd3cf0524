/*
 * Forwards click, tooltip and hover events from an element to the CookingShowdownScript on
 * ShowdownObj, passing the element's GameObject so the script can tell which element fired.
 */
using UnityEngine;

public class ShowdownClickScript : MonoBehaviour {
    void OnClick() {
        GameObject.Find("ShowdownObj").GetComponent<CookingShowdownScript>().processClick( this.gameObject );
    }
    /// <summary>
    /// isOver is not forwarded, so show and hide requests arrive as the same call.
    /// </summary>
    void OnTooltip( bool isOver ) {
        GameObject go = GameObject.Find("ShowdownObj");
        if( go != null ) { go.GetComponent<CookingShowdownScript>().processTooltip( this.gameObject ); }
    }
    void OnHover( bool isOver ) {
        GameObject go = GameObject.Find("ShowdownObj");
        if( go != null ) { 
            if( isOver ) {
                go.GetComponent<CookingShowdownScript>().processHover( this.gameObject, true );
            } else {
                go.GetComponent<CookingShowdownScript>().processHover( this.gameObject, false );
            }
        }
    }
}
