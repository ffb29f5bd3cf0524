/*
 * Shows a localized tooltip for a hovered icon, chosen from its UISprite's sprite name. Icons
 * named stat_icon or secStat_icon use the part before the first '-' as a text ref id. Every other
 * icon uses the part after the first '-' to pick a fixed ingredient ref id and shows that
 * ingredient's name. Sprite names that match no case show nothing.
 */
using UnityEngine;

public class IconTooltipScript : MonoBehaviour 
{
	private GameV3 game;
	private GameDataV3 gameData;
	
	void OnTooltip(bool isOver)
	{
		// Game data is looked up on the first tooltip and cached in the fields for later calls.
		if (gameData == null)
		{
			game = GameObject.Find ("Game").GetComponent<GameV3>();
			gameData = game.getGameData();
		}
		// Objects without a UISprite get no tooltip at all.
		if (gameObject.GetComponent<UISprite>() != null)
		{
			if (gameObject.name == "stat_icon" || gameObject.name == "secStat_icon")
			{
				// Split always returns at least one element, so icon[0] exists; for a sprite name
				// such as "pride-2" it is "pride", and that text is shown.
				string[] icon = gameObject.GetComponent<UISprite>().spriteName.Split('-');
				switch (icon[0])
				{
				case "malice":
					CustomTooltip.Show (gameData.getTextByRefId("malice"),false, TooltipDirection.TooltipDirectionNone);
					break;
				case "pride":
					CustomTooltip.Show (gameData.getTextByRefId("pride"),false, TooltipDirection.TooltipDirectionNone);
					break;
				case "greed":
					CustomTooltip.Show (gameData.getTextByRefId("greed"),false, TooltipDirection.TooltipDirectionNone);
					break;
				case "apathy":
					CustomTooltip.Show (gameData.getTextByRefId("apathy"),false, TooltipDirection.TooltipDirectionNone);	
					break;
				case "height":
					CustomTooltip.Show (gameData.getTextByRefId("height"),false, TooltipDirection.TooltipDirectionNone);
					break;
				case "weight":
					CustomTooltip.Show (gameData.getTextByRefId("weight"),false, TooltipDirection.TooltipDirectionNone);
					break;
				case "age":
					CustomTooltip.Show (gameData.getTextByRefId("age"),false, TooltipDirection.TooltipDirectionNone);
					break;
				}
			}
			else
			{
				string[] icon = gameObject.GetComponent<UISprite>().spriteName.Split('-');
				// A sprite name with no '-' splits into a single element, so icon[1] is read only
				// when a second part exists. For example, "x-salt" gives "salt", which maps to
				// ingredient "30201". Any parts after a second '-' are ignored.
				if (icon.Length > 1)
				{
					switch (icon[1])
					{
					case "fried":
						CustomTooltip.Show (gameData.getIngredientByRefId("30101").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					case "boiled":
						CustomTooltip.Show (gameData.getIngredientByRefId("30102").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					case "mashed":
						CustomTooltip.Show (gameData.getIngredientByRefId("30103").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					case "baked":
						CustomTooltip.Show (gameData.getIngredientByRefId("30104").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					case "salt":
						CustomTooltip.Show (gameData.getIngredientByRefId("30201").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					case "pepper":
						CustomTooltip.Show (gameData.getIngredientByRefId("30202").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					case "honey":
						CustomTooltip.Show (gameData.getIngredientByRefId("30203").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					case "chilli":
						CustomTooltip.Show (gameData.getIngredientByRefId("30204").getIngredientName(),false, TooltipDirection.TooltipDirectionNone);
						break;
					}
				}
			}
		}
	}
	
}
