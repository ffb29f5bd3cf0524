/*
 * Drives a lookup screen for reference data. The user picks one of four tables in a popup list,
 * types an id and presses search, and each field of the matching record appears as a row in a
 * grid. searchNow first destroys the previous rows. It then asks gameData for the record, and if
 * that record's ref id is empty it lists every id in the table instead. Each listed row is named
 * with a per-table prefix such as actionidList_ followed by the id. Clicking a listed row reaches
 * processClick, which splits the name at '_' to choose the table, fill the input and search again.
 * Awake must run first, because it resolves every scene object by name and fills the dropdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SearchController : MonoBehaviour {

	/// <summary>
	/// The fields below are resolved once in Awake and never reassigned. A scene object missing at
	/// that point leaves GameObject.Find returning null, and the GetComponent call on it then
	/// throws.
	/// </summary>
	GameV3 game;
	GameDataV3 gameData; 
	CommonScreenObject commonScreenObject;
	UIInput  inputText;
	UIPopupList TableDropdown_bg;
	UILabel TableDropdown_label;
	GameObject resultGrid;
	/// <summary>
	/// Rows created by the most recent search; searchNow destroys them all before it builds new
	/// ones.
	/// </summary>
	List<GameObject> resultList;

	void Awake() 
	{
		game = GameObject.Find ("Game").GetComponent<GameV3> ();
		gameData = game.getGameData ();

		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject> ();
		inputText = GameObject.Find ("InputText").GetComponent<UIInput>();
		TableDropdown_bg = GameObject.Find ("TableDropdown_bg").GetComponent<UIPopupList>();
		TableDropdown_label = GameObject.Find ("TableDropdown_label").GetComponent<UILabel>();
		resultGrid = GameObject.Find ("ResultGrid").gameObject;

		resultList = new List<GameObject> ();
		// Called last, after TableDropdown_bg and TableDropdown_label are resolved, because it
		// uses both.
		setSortingDropdown ();
	}

	/// <summary>
	/// Dispatches on the name before the first '_' and takes the id from the second piece. For
	/// example, "actionidList_A_1" splits into ["actionidList","A","1"], so only "A" is searched. A
	/// name with an unknown prefix, including a detail row such as "resultId", does nothing.
	/// </summary>
	public void processClick(GameObject aObj)
	{
		string str = aObj.name;
		string[] partNameList = str.Split('_') ;
		switch(partNameList[0])
		{
		case "SearchNowButton": 
			searchNow();
			break;
		case "actionidList":
			// Both the popup value and the label text are set, because searchNow chooses the table
			// by the label text alone.
			TableDropdown_bg.value = "RefAction";
			TableDropdown_label.text ="RefAction";
			inputText.GetComponent<UILabel>().text = partNameList[1];
			// The UIInput value is what searchNow passes to the lookup; the UILabel text only
			// updates what is shown.
			inputText.value = partNameList[1];
			searchNow();
			break; 
		case "targetidList":
			TableDropdown_bg.value = "RefTarget";
			TableDropdown_label.text ="RefTarget";
			inputText.GetComponent<UILabel>().text = partNameList[1];
			inputText.value = partNameList[1];
			searchNow();
			break; 
		case "adjidList":
			TableDropdown_bg.value = "RefAdjective";
			TableDropdown_label.text ="RefAdjective";
			inputText.GetComponent<UILabel>().text = partNameList[1];
			inputText.GetComponent<UILabel>().text = partNameList[1];
			inputText.value = partNameList[1];
			searchNow();
			break; 
		case "motidList":
			TableDropdown_bg.value = "RefMotive";
			TableDropdown_label.text ="RefMotive";
			inputText.GetComponent<UILabel>().text = partNameList[1];
			inputText.value = partNameList[1];
			searchNow();
			break; 
		} 
	}

	public void setSortingDropdown()
	{
		// Items and itemData are cleared first, so calling this again rebuilds the four entries
		// instead of appending duplicates.
		TableDropdown_bg.items.Clear();   
		TableDropdown_bg.itemData.Clear (); 

		TableDropdown_bg.AddItem("RefAction");
		TableDropdown_bg.AddItem("RefTarget");
		TableDropdown_bg.AddItem("RefAdjective");
		TableDropdown_bg.AddItem("RefMotive");

		// Starts the label at the action table, so a search made before any selection uses
		// RefAction.
		TableDropdown_bg.gameObject.GetComponentInChildren<UILabel>().text = "RefAction"; 
	}
	void searchNow()
	{  
		// Every old row is destroyed before the list is cleared; clearing first would drop the
		// only references to rows still in the grid.
		foreach(GameObject obj in resultList)
		{
			commonScreenObject.destroyPrefabImmediate(obj);
		}
		resultList.Clear ();


		// Any label text other than the four table names adds no rows, but the grid is still
		// repositioned.
		switch (TableDropdown_label.text) 
		{
		case "RefAction":
			GameObject resultObj;
			// The returned record is used without a null check. An empty ref id on it is what
			// selects the list-all branch below.
			GameAction gameAction = gameData.getActionByRefId (inputText.value);	  
			if(gameAction.getActionRefId ()!= string.Empty)
			{
				// Each field row follows the same three steps: create the Result prefab under
				// resultGrid, write the text into its ResultText child, and record it in
				// resultList for the next cleanup.
				resultObj = commonScreenObject.createPrefab(resultGrid,"resultId","Prefabs/Result");
				commonScreenObject.findChild(resultObj,"ResultText").GetComponent<UILabel>().text = "Id: "+ gameAction.getActionRefId ();
				resultList.Add(resultObj);
				resultObj = commonScreenObject.createPrefab(resultGrid,"actionText","Prefabs/Result");
				commonScreenObject.findChild(resultObj,"ResultText").GetComponent<UILabel>().text = "Text: "+gameAction.getActiontext ();
				resultList.Add(resultObj);
				resultObj = commonScreenObject.createPrefab(resultGrid,"actionDialogue","Prefabs/Result");
				commonScreenObject.findChild(resultObj,"ResultText").GetComponent<UILabel>().text = "Dialogue: "+gameAction.getActionDialogue();
				resultList.Add(resultObj);
				resultObj = commonScreenObject.createPrefab(resultGrid,"actionTypeList","Prefabs/Result");
				commonScreenObject.findChild(resultObj,"ResultText").GetComponent<UILabel>().text = "ActionType: "+ gameAction.getActionTypeText();
				resultList.Add(resultObj);
				resultObj = commonScreenObject.createPrefab(resultGrid,"severity","Prefabs/Result");
				commonScreenObject.findChild(resultObj,"ResultText").GetComponent<UILabel>().text = "Severity: "+ gameAction.getSeverity();
				resultList.Add(resultObj);
				resultObj = commonScreenObject.createPrefab(resultGrid,"targetTypeList","Prefabs/Result");
				commonScreenObject.findChild(resultObj,"ResultText").GetComponent<UILabel>().text = "TargetType: "+ gameAction.getTargetTypeText();
				resultList.Add(resultObj);
			}
			else
			{
				List<GameAction> actionList  = gameData.getActionList();

				int index = 0;
				foreach(GameAction action in actionList)
				{ 
					// The id is put into the row name after "actionidList_" so that a click on the
					// row can pass it back through processClick.
					resultObj = commonScreenObject.createPrefab(resultGrid,"actionidList_"+action.getActionRefId (),"Prefabs/Result");
					commonScreenObject.findChild(resultObj,"ResultText").GetComponent<UILabel>().text = action.getActionRefId ();
					resultList.Add(resultObj);
					index++;
				}
			}

			break;

		case "RefTarget":
			UnityEngine.GameObject resultObj2;
			// Shows the same layout as the action case, with five target fields.
			Target target = gameData.getTargetByRefId (inputText.value);	  
			if(target.getTargetRefId ()!= string.Empty)
			{
				resultObj2 = commonScreenObject.createPrefab(resultGrid,"resultId","Prefabs/Result");
				commonScreenObject.findChild(resultObj2,"ResultText").GetComponent<UILabel>().text = "Id: "+ target.getTargetRefId ();
				resultList.Add(resultObj2);
				resultObj2 = commonScreenObject.createPrefab(resultGrid,"targetText","Prefabs/Result");
				commonScreenObject.findChild(resultObj2,"ResultText").GetComponent<UILabel>().text = "Text: "+target.getTargetText();
				resultList.Add(resultObj2);
				resultObj2 = commonScreenObject.createPrefab(resultGrid,"severity","Prefabs/Result");
				commonScreenObject.findChild(resultObj2,"ResultText").GetComponent<UILabel>().text = "Severity: "+ target.getSeverity();
				resultList.Add(resultObj2);
				resultObj2 = commonScreenObject.createPrefab(resultGrid,"targetTypeListText","Prefabs/Result");
				commonScreenObject.findChild(resultObj2,"ResultText").GetComponent<UILabel>().text = "TargetType: "+ target.getTargetTypeListText();
				resultList.Add(resultObj2);
				resultObj2 = commonScreenObject.createPrefab(resultGrid,"actionTypeListText","Prefabs/Result");
				commonScreenObject.findChild(resultObj2,"ResultText").GetComponent<UILabel>().text = "ActionType: "+ target.getActionTypeListText();
				resultList.Add(resultObj2);
			}
			else
			{
				List<Target> targetList  = gameData.getTargetList ();

				int index = 0;
				foreach(Target target2 in targetList)
				{ 
					// The "targetidList_" prefix routes a click on this row to the RefTarget case
					// in processClick.
					resultObj2 = commonScreenObject.createPrefab(resultGrid,"targetidList_"+target2.getTargetRefId (),"Prefabs/Result");
					commonScreenObject.findChild(resultObj2,"ResultText").GetComponent<UILabel>().text = target2.getTargetRefId ();
					resultList.Add(resultObj2);
					index++;
				}
			}
			break;
		case "RefAdjective":
			UnityEngine.GameObject resultObj3;
			// An adjective shows four fields; its listed rows use the "adjidList_" prefix.
			Adjective adjective = gameData.getAdjectiveByRefId (inputText.value);	  
			if(adjective.getAdjectivetRefId ()!= string.Empty)
			{
				resultObj3 = commonScreenObject.createPrefab(resultGrid,"resultId","Prefabs/Result");
				commonScreenObject.findChild(resultObj3,"ResultText").GetComponent<UILabel>().text = "Id: "+ adjective.getAdjectivetRefId ();
				resultList.Add(resultObj3);
				resultObj3 = commonScreenObject.createPrefab(resultGrid,"adjectiveText","Prefabs/Result");
				commonScreenObject.findChild(resultObj3,"ResultText").GetComponent<UILabel>().text = "Text: "+ adjective.getAdjectiveText();
				resultList.Add(resultObj3);
				resultObj3 = commonScreenObject.createPrefab(resultGrid,"severity","Prefabs/Result");
				commonScreenObject.findChild(resultObj3,"ResultText").GetComponent<UILabel>().text = "Severity: "+ adjective.getSeverity();
				resultList.Add(resultObj3);
				resultObj3 = commonScreenObject.createPrefab(resultGrid,"targetTypeListText","Prefabs/Result");
				commonScreenObject.findChild(resultObj3,"ResultText").GetComponent<UILabel>().text = "TargetType: "+ adjective.getTargetTypeListText();
				resultList.Add(resultObj3);
			}
			else
			{
				List<Adjective> adjList  = gameData.getAdjectiveList ();

				int index = 0;
				foreach(Adjective adj in adjList)
				{ 
					resultObj3 = commonScreenObject.createPrefab(resultGrid,"adjidList_"+adj.getAdjectivetRefId (),"Prefabs/Result");
					commonScreenObject.findChild(resultObj3,"ResultText").GetComponent<UILabel>().text = adj.getAdjectivetRefId ();
					resultList.Add(resultObj3);
					index++;
				}
			}
			break;


		case "RefMotive":
			UnityEngine.GameObject resultObj4;
			// A motive shows seven fields, the most of the four tables; its listed rows use the
			// "motidList_" prefix.
			Motive motive = gameData.getMotiveByRefId (inputText.value);	  
			if(motive.getMotiveRefId ()!= string.Empty)
			{
				resultObj4 = commonScreenObject.createPrefab(resultGrid,"resultId","Prefabs/Result");
				commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = "Id: "+ motive.getMotiveRefId ();
				resultList.Add(resultObj4);
				resultObj4 = commonScreenObject.createPrefab(resultGrid,"motiveText","Prefabs/Result");
				commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = "Text: "+ motive.getMotiveText();
				resultList.Add(resultObj4);
				resultObj4 = commonScreenObject.createPrefab(resultGrid,"motiveDialogue","Prefabs/Result");
				commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = "MotiveDialogue: "+ motive.getMotiveDialogue();
				resultList.Add(resultObj4);
				resultObj4 = commonScreenObject.createPrefab(resultGrid,"severity","Prefabs/Result");
				commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = "Severity: "+ motive.getSeverity();
				resultList.Add(resultObj4);
				resultObj4 = commonScreenObject.createPrefab(resultGrid,"motiveTypeListText","Prefabs/Result");
				commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = "MotiveType: "+ motive.getMotiveTypeListText();
				resultList.Add(resultObj4);
				resultObj4 = commonScreenObject.createPrefab(resultGrid,"actionTypeListText","Prefabs/Result");
				commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = "ActionType: "+ motive.getActionTypeListText();
				resultList.Add(resultObj4);
				resultObj4 = commonScreenObject.createPrefab(resultGrid,"targetTypeListText\t\t","Prefabs/Result");
				commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = "TargetType: "+ motive.getTargetTypeListText();
				resultList.Add(resultObj4);
			}
			else
			{
				List<Motive>  motiveList  = gameData.getMotiveList();

				int index = 0;
				foreach(Motive motive2 in motiveList)
				{ 
					resultObj4 = commonScreenObject.createPrefab(resultGrid,"motidList_"+motive2.getMotiveRefId (),"Prefabs/Result");
					commonScreenObject.findChild(resultObj4,"ResultText").GetComponent<UILabel>().text = motive2.getMotiveRefId ();
					resultList.Add(resultObj4);
					index++;
				}
			}
			break;
		}//end switch
		// Repositions after all rows are added, so the grid lays out the new children in one pass.
		resultGrid.GetComponent<UIGrid>().Reposition();
	}
}
