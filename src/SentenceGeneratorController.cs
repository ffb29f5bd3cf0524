/*
 * Routes clicks on three tab buttons, matched by exact object name, to ViewController methods that
 * spawn the search, generator or event panel; any other name is ignored.
 */
using UnityEngine;

public class SentenceGeneratorController : MonoBehaviour 
{  
	ViewController viewCtrl;

	void Awake() 
	{ 
		viewCtrl = GameObject.Find ("ViewController").GetComponent<ViewController>();
	}

	public void processClick(GameObject aObj)
	{
		string name = aObj.name;
		switch(name)
		{
		case "tab_search":
			viewCtrl.spawnSearchPanel();
			break;
		case "tab_generate": 
			viewCtrl.spawnGeneratorPanel();
			break;
		case "tab_event": 
			viewCtrl.spawnEventPanel();
			break;
	
		}
	}
	 
}
