/*
 * Forwards a click to the general warning popup controller, passing this object's name.
 */
using UnityEngine;

public class GeneralWarningPopupClickScript : MonoBehaviour {
    void OnClick() {
        GameObject.Find( "Panel_GeneralWarningPopup" ).GetComponent<GeneralWarningPopupController>().processClick( name );
    }
}
