/*
 * Forwards NGUI pointer events on a grid cell to the StageGridController on Scene_Root/StageRoot,
 * passing the cell's own GameObject. The controller is looked up by path on each event, and a
 * handler does nothing if that object is absent.
 */
using UnityEngine;

public class GridClickScript : MonoBehaviour {
    void OnPress( bool isOver ) {
        GameObject go = GameObject.Find("Scene_Root/StageRoot");
        if( go != null ) { go.GetComponent<StageGridController>().processPress( isOver, this.gameObject ); }
    }
    /// <summary>
    /// Dragging out of the cell is reported as a release, the same as OnPress(false).
    /// </summary>
    void OnDragOut() {
        GameObject go = GameObject.Find("Scene_Root/StageRoot");
        if( go != null ) { go.GetComponent<StageGridController>().processPress( false, this.gameObject ); }
    }
    /// <summary>
    /// Each drag event reports a held press, so cells the pointer drags across are treated as
    /// pressed.
    /// </summary>
    void OnDrag() {
        GameObject go = GameObject.Find("Scene_Root/StageRoot");
        if( go != null ) { go.GetComponent<StageGridController>().processPress( true, this.gameObject ); }
    }
    void OnHover( bool isOver ) {
        GameObject go = GameObject.Find("Scene_Root/StageRoot");
        if( go != null ) {
            if( isOver ) {
                go.GetComponent<StageGridController>().processHover( true, this.gameObject );
            } else {
                go.GetComponent<StageGridController>().processHover( false, this.gameObject );
            }
        }
    }
}
