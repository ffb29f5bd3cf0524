/*
 * Hooks its Button's click in Awake and sends the object's name to the CharacterCustomizeScript on
 * CustomizeController.
 */
using UnityEngine;

public class CustomizeButtonClickScript : MonoBehaviour {

	void Awake ()
	{
		UnityEngine.UI.Button btn = this.GetComponent<UnityEngine.UI.Button>();
		btn.onClick.AddListener(TaskOnClick);
	}

	void TaskOnClick(){
		GameObject.Find("CustomizeController").GetComponent<CharacterCustomizeScript>().processClick(this.gameObject.name);
	}
}
