/*
 * Keeps the ingredient panel in step with the player's stock and the facility buttons in step with
 * their active effects. updateIngredientList fills each ingredient's labels and icon, with an
 * expanded view that splits primary stock by quality and a compressed view that shows one total.
 * showAddIngredientAnim queues a floating count label over an ingredient icon, and
 * doAddIngredientPopAnim plays the queued labels one after another; the two share popList,
 * popCount and isPopAnimating. ShowSecondaryIng shows or hides the secondary ingredient widgets
 * and re-anchors the expand button. updateFacilityChoiceEffect picks buff, debuff or module
 * sprites for a facility's status icon and its overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public partial class InfoRootV3Script : MonoBehaviour
{
	/**
	 * Update ingredient list display
	 * @param expanded - whether the ingredient list should be expanded or compressed
	 */
	public void updateIngredientList(bool expanded)
	{
		// This dictionary is only used to test whether the player holds an ingredient. The counts
		// themselves come from the gameData ingredient's getStockList.
		Dictionary<string, IngredientV3> playerIngDict = game.getPlayer().getPlayerIngredientList();
		foreach(IngredientV3 ing in gameData.getIngredientList())
		{
			UILabel primMainQty = null;
			UILabel boiledQty = null;
			UILabel okayQty = null;
			UISprite secIcon = null;
			
			string ingId = ing.getIngredientRefId();
			// Each of the four 301xx ids maps to three labels: main, good and okay. Each of the
			// four 302xx ids maps to a main label and an icon. For any other id, every widget
			// stays null.
			switch(ingId)
			{
				case "30101":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-fried").GetComponent<UILabel>();
					boiledQty = commonScreenObject.findChild(this.ingListObj, "goodLabel-fried").GetComponent<UILabel>();
					okayQty = commonScreenObject.findChild(this.ingListObj, "okayLabel-fried").GetComponent<UILabel>();
					break;
				case "30102":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-boiled").GetComponent<UILabel>();
					boiledQty = commonScreenObject.findChild(this.ingListObj, "goodLabel-boiled").GetComponent<UILabel>();
					okayQty = commonScreenObject.findChild(this.ingListObj, "okayLabel-boiled").GetComponent<UILabel>();
					break;
				case "30103":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-mashed").GetComponent<UILabel>();
					boiledQty = commonScreenObject.findChild(this.ingListObj, "goodLabel-mashed").GetComponent<UILabel>();
					okayQty = commonScreenObject.findChild(this.ingListObj, "okayLabel-mashed").GetComponent<UILabel>();
					break;
				case "30104":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-baked").GetComponent<UILabel>();
					boiledQty = commonScreenObject.findChild(this.ingListObj, "goodLabel-baked").GetComponent<UILabel>();
					okayQty = commonScreenObject.findChild(this.ingListObj, "okayLabel-baked").GetComponent<UILabel>();
					break;
				case "30201":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-salt").GetComponent<UILabel>();
					secIcon = commonScreenObject.findChild(this.ingListObj, "saltIcon").GetComponent<UISprite>();
					break;
				case "30202":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-pepper").GetComponent<UILabel>();
					secIcon = commonScreenObject.findChild(this.ingListObj, "pepperIcon").GetComponent<UISprite>();
					break;
				case "30203":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-honey").GetComponent<UILabel>();
					secIcon = commonScreenObject.findChild(this.ingListObj, "honeyIcon").GetComponent<UISprite>();
					break;
				case "30204":
					primMainQty = commonScreenObject.findChild(this.ingListObj, "mainLabel-chilli").GetComponent<UILabel>();
					secIcon = commonScreenObject.findChild(this.ingListObj, "chilliIcon").GetComponent<UISprite>();
					break;
			}
			
			// In the expanded view, primary ingredients show their High, Mid and Low counts in
			// primMainQty, boiledQty and okayQty. Every other ingredient shows its
			// IngredientQuality.None count, and its icon is greyed when that count is zero.
			if(expanded)
			{
				if(playerIngDict.ContainsKey(ing.getIngredientRefId()))
				{
					Dictionary<IngredientQuality, int> stockDict = ing.getStockList();
					if(ing.getIngredientType() == "PRIMARY")
					{
						// Because the main label shows only the High count here, it takes the High
						// quality color. The compressed branch sets it back to white.
						primMainQty.color = CommonAPI.getIngredientQualityColor(IngredientQuality.High);
						// A missing key and a count of zero or less both display "0".
						if(stockDict.ContainsKey(IngredientQuality.High) && stockDict[IngredientQuality.High] > 0)
						{
							primMainQty.text = stockDict[IngredientQuality.High].ToString();
						}
						else
						{
							primMainQty.text = "0";
						}
						
						if(stockDict.ContainsKey(IngredientQuality.Mid) && stockDict[IngredientQuality.Mid] > 0)
						{
							boiledQty.text = stockDict[IngredientQuality.Mid].ToString();
						}
						else
						{
							boiledQty.text = "0";
						}
						
						if(stockDict.ContainsKey(IngredientQuality.Low) && stockDict[IngredientQuality.Low] > 0)
						{
							okayQty.text = stockDict[IngredientQuality.Low].ToString();
						}
						else
						{
							okayQty.text = "0";
						}
					}
					else
					{
						// Setting white while reusing the current alpha changes only the tint and
						// leaves any fade on the label as it was.
						primMainQty.color = new Color(1f, 1f, 1f, primMainQty.color.a);
						// Stock for a non-primary ingredient is read only under the None key.
						primMainQty.text = stockDict[IngredientQuality.None].ToString();
						if(stockDict[IngredientQuality.None] == 0)
						{
							secIcon.color = UnityEngine.Color.grey;
						}
						else
						{
							secIcon.color = UnityEngine.Color.white;
						}
					}
				}
				else
				{
					// If the player doesn't hold the ingredient, every label reads "0" and a
					// secondary icon is greyed, whatever the stock list holds.
					if(ing.getIngredientType() == "PRIMARY")
					{
						primMainQty.color = CommonAPI.getIngredientQualityColor(IngredientQuality.High);
						primMainQty.text = "0";
						boiledQty.text = "0";
						okayQty.text = "0";
					}
					else
					{
						primMainQty.color = new Color(1f, 1f, 1f, primMainQty.color.a);
						primMainQty.text = "0";
						secIcon.color = UnityEngine.Color.grey;
					}
				}
			}
			else
			{
				// In the compressed view the main label is always white, keeping its alpha.
				primMainQty.color = new Color(1f, 1f, 1f, primMainQty.color.a);
				
				if(playerIngDict.ContainsKey(ing.getIngredientRefId()))
				{
					Dictionary<IngredientQuality, int> stockDict = ing.getStockList();
					// The compressed total adds only the positive quality counts. For example,
					// High 2, Mid 0 and Low 5 show "7". The good and okay labels are blanked so
					// that only the total is visible.
					int primaryTotal = 0;
					if(ing.getIngredientType() == "PRIMARY")
					{
						if(stockDict.ContainsKey(IngredientQuality.High) && stockDict[IngredientQuality.High] > 0)
						{
							primaryTotal = stockDict[IngredientQuality.High];
						}
						
						if(stockDict.ContainsKey(IngredientQuality.Mid) && stockDict[IngredientQuality.Mid] > 0)
						{
							primaryTotal = (primaryTotal + stockDict[IngredientQuality.Mid]);
						}
						
						if(stockDict.ContainsKey(IngredientQuality.Low) && stockDict[IngredientQuality.Low] > 0)
						{
							primaryTotal = (primaryTotal + stockDict[IngredientQuality.Low]);
						}
						
						primMainQty.text = primaryTotal.ToString();
						boiledQty.text = string.Empty;
						okayQty.text = string.Empty;
					}
					else
					{
						// A non-primary ingredient shows no number when compressed; only the grey
						// or white icon tells whether it has stock.
						primMainQty.text = string.Empty;
						if(stockDict[IngredientQuality.None] == 0)
						{
							secIcon.color = UnityEngine.Color.grey;
						}
						else
						{
							secIcon.color = UnityEngine.Color.white;
						}
					}
				}
				else
				{
					if(ing.getIngredientType() == "PRIMARY")
					{
						primMainQty.text = "0";
						boiledQty.text = string.Empty;
						okayQty.text = string.Empty;
					}
					else
					{
						primMainQty.text = string.Empty;
						secIcon.color = UnityEngine.Color.grey;
					}
				}
			}
		}
	}
	
	// Shows a pop-up above the ingredient's icon when its stock changes
	public void showAddIngredientAnim(IngredientV3 aIng, IngredientQuality aQuality, int aCount)
	{
		// A change of zero produces no pop-up.
		if(aCount == 0)
		{
			return;
		}
		UISprite Icon = null;
		switch(aIng.getIngredientRefId())
		{
			case "30101":
				Icon = commonScreenObject.findChild(this.ingListObj, "friedIcon").GetComponent<UISprite>();
				break;
			case "30102":
				Icon = commonScreenObject.findChild(this.ingListObj, "boiledIcon").GetComponent<UISprite>();
				break;
			case "30103":
				Icon = commonScreenObject.findChild(this.ingListObj, "mashedIcon").GetComponent<UISprite>();
				break;
			case "30104":
				Icon = commonScreenObject.findChild(this.ingListObj, "bakedIcon").GetComponent<UISprite>();
				break;
			case "30201":
				Icon = commonScreenObject.findChild(this.ingListObj, "saltIcon").GetComponent<UISprite>();
				break;
			case "30202":
				Icon = commonScreenObject.findChild(this.ingListObj, "pepperIcon").GetComponent<UISprite>();
				break;
			case "30203":
				Icon = commonScreenObject.findChild(this.ingListObj, "honeyIcon").GetComponent<UISprite>();
				break;
			case "30204":
				Icon = commonScreenObject.findChild(this.ingListObj, "chilliIcon").GetComponent<UISprite>();
				break;
		}
		// The pop-up takes the color of the quality passed in, whatever the sign of the change.
		Color color = CommonAPI.getIngredientQualityColor(aQuality);
		
		// The clone is parented to the icon, so the local offset of (15, 100) places it relative
		// to that icon. The popCount suffix gives each clone a distinct name.
		GameObject addIngPop = (UnityEngine.Object.Instantiate(this.baseIngredientAddPop) as GameObject);
		addIngPop.name = ("AddIngredientPop_" + popCount);
		addIngPop.transform.parent = Icon.transform;
		addIngPop.transform.localPosition = new Vector3(15f, 100f, 0f);
		addIngPop.transform.localScale = Vector3.one;
		
		UILabel label = addIngPop.GetComponent<UILabel>();
		// A positive count gets an explicit "+". A negative count already carries its "-" from
		// ToString.
		if(aCount > 0)
		{
			label.text = ("+" + aCount);
			label.color = color;
		}
		else
		{
			label.text = aCount.ToString();
			label.color = color;
		}
		// The label stays at alpha 0 until doAddIngredientPopAnim plays its tweens.
		label.alpha = 0f;
		popList.Add(addIngPop);
		popCount++;
		
		// Only one coroutine drains the queue at a time. A pop added while it runs is appended to
		// popList and picked up by the same loop.
		if(!isPopAnimating)
		{
			StartCoroutine(doAddIngredientPopAnim());
		}
	}
	
	/// <summary>
	/// Queued pops play first in, first out, each 0.3 s after the previous one. Each is destroyed
	/// 2.5 s after its tweens start, so several can be on screen together. For example, three pops
	/// queued in one frame start at 0, 0.3 and 0.6 s. The flag is cleared only once the list is
	/// empty.
	/// </summary>
	public System.Collections.IEnumerator doAddIngredientPopAnim()
	{
		isPopAnimating = true;
		while(popList.Count > 0)
		{
			commonScreenObject.playTween(popList[0].GetComponent<TweenPosition>(), true);
			commonScreenObject.playTween(popList[0].GetComponent<TweenAlpha>(), true);
			commonScreenObject.destroyPrefabDelay(popList[0], 2.5f);
			popList.RemoveAt(0);
			yield return new WaitForSeconds(0.3f);
		}
		isPopAnimating = false;
	}
	
	/**
	 * Show Secondary ingredients when unlocked
	 */
	public void ShowSecondaryIng(bool isUnlocked)
	{
		// All of these children are looked up by name under ingListObj on every call.
		GameObject primaryBase = commonScreenObject.findChild(this.ingListObj, "PrimaryBase").gameObject;
		GameObject secBase = commonScreenObject.findChild(this.ingListObj, "SecondaryBase").gameObject;
		GameObject saltIcon = commonScreenObject.findChild(this.ingListObj, "saltIcon").gameObject;
		GameObject saltLabel = commonScreenObject.findChild(this.ingListObj, "mainLabel-salt").gameObject;
		GameObject pepperIcon = commonScreenObject.findChild(this.ingListObj, "pepperIcon").gameObject;
		GameObject pepperLabel = commonScreenObject.findChild(this.ingListObj, "mainLabel-pepper").gameObject;
		GameObject honeyIcon = commonScreenObject.findChild(this.ingListObj, "honeyIcon").gameObject;
		GameObject honeyLabel = commonScreenObject.findChild(this.ingListObj, "mainLabel-honey").gameObject;
		GameObject chilliIcon = commonScreenObject.findChild(this.ingListObj, "chilliIcon").gameObject;
		GameObject chilliLabel = commonScreenObject.findChild(this.ingListObj, "mainLabel-chilli").gameObject;
		
		UISprite expansionBtn = commonScreenObject.findChild(this.ingListObj, "IngExpandButton").GetComponent<UISprite>();
		// Each secondary icon and its main label are switched together with SecondaryBase.
		if(isUnlocked)
		{
			secBase.SetActive(true);
			saltIcon.SetActive(true);
			saltLabel.SetActive(true);
			pepperIcon.SetActive(true);
			pepperLabel.SetActive(true);
			honeyIcon.SetActive(true);
			honeyLabel.SetActive(true);
			chilliIcon.SetActive(true);
			chilliLabel.SetActive(true);
			// The expand button is anchored to whichever base is visible, with the same offsets of
			// 0 and 56 in both branches.
			expansionBtn.SetAnchor(secBase.transform);
			expansionBtn.leftAnchor.absolute = 0;
			expansionBtn.rightAnchor.absolute = 56;
		}
		else
		{
			secBase.SetActive(false);
			saltIcon.SetActive(false);
			saltLabel.SetActive(false);
			pepperIcon.SetActive(false);
			pepperLabel.SetActive(false);
			honeyIcon.SetActive(false);
			honeyLabel.SetActive(false);
			chilliIcon.SetActive(false);
			chilliLabel.SetActive(false);
			expansionBtn.SetAnchor(primaryBase.transform);
			expansionBtn.leftAnchor.absolute = 0;
			expansionBtn.rightAnchor.absolute = 56;			
		}
		
		// The expand and compress calls run only when listExpanded is false, and in this order, so
		// compresIngList is the last one applied.
		if(!listExpanded){
			expandIngList();
			compresIngList();
		}
	}
	
	/**
	 * Update the effect of each facility type
	 */
	public void updateFacilityChoiceEffect(FacilityType facType)
	{
		string facilityName = string.Empty;
		UIButton button = null;
		// Only Pit, Range and Laboratory have a button. Any other type leaves button null and
		// returns. Range uses "Stove" in its child names.
		switch(facType)
		{
			case FacilityType.Pit:
				facilityName = "Pit";
				button = pitButton;
				break;
			case FacilityType.Range:
				facilityName = "Stove";
				button = stoveButton;
				break;
			case FacilityType.Laboratory:
				facilityName = "Lab";
				button = labButton;
				break;
		}
		
		if(button == null)
		{
			return;
		}
		
		// A facility is expected for every type that passed the button check. Its event list and
		// module are both read here.
		Facility fac = game.getPlayer().getFacilityByFacilityType(facType);
		List<Hashtable> choiceEventEffectList = fac.getChoiceEventEffectList();
		StarchItem starchItem = fac.getFacilityModule();
		// The child names are built from facilityName. For example, Range looks up
		// "StatusEffectObj_infoStove" and, under it, "StatusEffectObj_infoStove_overlay".
		GameObject statObject = commonScreenObject.findChild(button.gameObject, ("StatusEffectObj_info" + facilityName)).gameObject;
		GameObject overlayObject = commonScreenObject.findChild(statObject, ("StatusEffectObj_info" + facilityName + "_overlay")).gameObject;
		// Only the first entry in the choice-event list decides between the buff and debuff
		// sprites.
		if(choiceEventEffectList.Count > 0)
		{
			//update for visuals
			if(gameData.checkChoiceEventResultEffectPositive(choiceEventEffectList[0]))
			{
				// spriteName sets the first frame, and namePrefix selects the frames that
				// UISpriteAnimation cycles through.
				statObject.GetComponent<UISprite>().spriteName = "event_buff_00";
				statObject.GetComponent<UISpriteAnimation>().namePrefix = "event_buff_0";
			}
			else
			{
				statObject.GetComponent<UISprite>().spriteName = "event_debuff_00";
				statObject.GetComponent<UISpriteAnimation>().namePrefix = "event_debuff_0";
			}
			statObject.SetActive(true);
			statObject.GetComponent<UISprite>().fillAmount = 1f;
		}
		else
		{
			statObject.SetActive(false);
		}
		
		// A non-empty starch ref id counts as a module. This check relies on statObject.activeSelf
		// as just set by the event step, so the two steps can't swap order.
		if(starchItem.getStarchItemRefId() != string.Empty)
		{
			//this facility has a starch item
			if(statObject.activeSelf)
			{
				// When both an event and a module apply, the module shows on the overlay. The
				// event icon's animation restarts and its fill is cut to 0.5, so the two icons
				// share the space.
				overlayObject.GetComponent<UISprite>().spriteName = "module_buff_00";
				overlayObject.GetComponent<UISpriteAnimation>().namePrefix = "module_buff_0";
				statObject.GetComponent<UISpriteAnimation>().ResetToBeginning();
				statObject.GetComponent<UISprite>().fillAmount = 0.5f;
				overlayObject.SetActive(true);
			}
			else
			{
				// With a module but no event, the status object itself shows the module animation
				// at full fill, and the overlay is hidden.
				statObject.GetComponent<UISprite>().spriteName = "module_buff_00";
				statObject.GetComponent<UISpriteAnimation>().namePrefix = "module_buff_0";
				statObject.SetActive(true);
				statObject.GetComponent<UISprite>().fillAmount = 1f;
				overlayObject.SetActive(false);
			}
		}
		else
		{
			// With no module, the overlay is hidden and the status object stays as the event step
			// left it.
			overlayObject.SetActive(false);
		}
	}
}
