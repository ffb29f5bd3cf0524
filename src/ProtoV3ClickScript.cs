/*
 * Routes NGUI events on an element to the HellGateV3ProtoController on Panel_HellFieldProtoV3.
 * Left and right clicks go to separate methods, hover and press pass their flag, and dragging out
 * is treated as a release. The element's GameObject is passed each time, so one controller can
 * serve many elements.
 */
using UnityEngine;

public class ProtoV3ClickScript : MonoBehaviour {
    void OnClick() {
        // -1 is the left mouse button and -2 the right one; other touch IDs are ignored.
        if( UICamera.currentTouchID == -1 ) {
            GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().processClick( gameObject );
        } else if( UICamera.currentTouchID == -2 ) {
            GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().processRightClick( gameObject );
        }
    }
    void OnHover( bool isOver ) {
        GameObject go = GameObject.Find("Panel_HellFieldProtoV3");
        if( go != null ) { 
            if( isOver ) {
                go.GetComponent<HellGateV3ProtoController>().processHover( true, this.gameObject );
            } else {
                go.GetComponent<HellGateV3ProtoController>().processHover( false, this.gameObject );
            }
        }
    }
    /// <summary>
    /// isOver is not passed on, so the controller receives the same call both when a tooltip should
    /// show and when it should hide.
    /// </summary>
    void OnTooltip( bool isOver ) {
        GameObject go = GameObject.Find("Panel_HellFieldProtoV3");
        if( go != null ) {
            go.GetComponent<HellGateV3ProtoController>().processTooltip( this.gameObject );
        }   
    }
    void OnPress( bool isOver ) {
        GameObject go = GameObject.Find("Panel_HellFieldProtoV3");
        if( go != null ) { go.GetComponent<HellGateV3ProtoController>().processPress( isOver, this.gameObject ); }
    }
    /// <summary>
    /// Leaving the element while pressed reports the press as released.
    /// </summary>
    void OnDragOut() {
        GameObject go = GameObject.Find("Panel_HellFieldProtoV3");
        if( go != null ) { go.GetComponent<HellGateV3ProtoController>().processPress( false, this.gameObject ); }
    }
}
