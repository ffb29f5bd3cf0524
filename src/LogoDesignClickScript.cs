/*
 * Forwards NGUI pointer events on a logo piece to the LogoDesignerScript on LogoDesignObj, passing
 * the piece's GameObject, with click and press events filtered by mouse button.
 */
using UnityEngine;

public class LogoDesignClickScript : MonoBehaviour {
    void OnClick() {
        // In NGUI, touch ID -1 is the left mouse button and -2 the right one; any other button or
        // touch is ignored.
        if( UICamera.currentTouchID == -1 ) {
            GameObject.Find("LogoDesignObj").GetComponent<LogoDesignerScript>().ProcessClick( gameObject );
        } else if( UICamera.currentTouchID == -2 ) {
            GameObject.Find("LogoDesignObj").GetComponent<LogoDesignerScript>().ProcessRightClick( gameObject );
        }
    }
    /// <summary>
    /// Only left-button presses are forwarded.
    /// </summary>
    void OnPress( bool isOver ) {
        if( UICamera.currentTouchID == -1 ) {
            GameObject.Find("LogoDesignObj").GetComponent<LogoDesignerScript>().ProcessPress( isOver, gameObject );
        }
    }
    /// <summary>
    /// Drags are forwarded for any button or touch.
    /// </summary>
    void OnDrag() {
        GameObject.Find("LogoDesignObj").GetComponent<LogoDesignerScript>().ProcessDrag( gameObject );
    }
    void OnHover( bool isOver ) {
        GameObject go = GameObject.Find("LogoDesignObj");
        if( go != null ) { 
            if( isOver ) {
                go.GetComponent<LogoDesignerScript>().processHover( true, this.gameObject );
            } else {
                go.GetComponent<LogoDesignerScript>().processHover( false, this.gameObject );
            }
        }
    }
}
