/*
 * Sends clicks and tooltip requests on a shop element to the StarchShopScript on StarchShopObj,
 * along with the element.
 */
using UnityEngine;

public class StarchShopClickScript : MonoBehaviour {
    void OnClick() {
        GameObject go = GameObject.Find("StarchShopObj");
        if( go != null ) { go.GetComponent<StarchShopScript>().processClick( this.gameObject ); }
    }
    /// <summary>
    /// isOver is dropped, so showing and hiding arrive as the same call.
    /// </summary>
    void OnTooltip( bool isOver ) {
        GameObject go = GameObject.Find("StarchShopObj");
        if( go != null ) { go.GetComponent<StarchShopScript>().processTooltip( this.gameObject ); }
    }
}
