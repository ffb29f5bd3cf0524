using System.IO;
using UnityEngine;
using Xunit;

// Stations and the field: maintenance, the station shop, the inventory, the
// layout and the camera. The shop opens after stage 10101: a later stage or level is
// set with the game's own setters.
public class ShopTests {
	private const string POPUP = "Panel_GeneralWarningPopup/PopupBase/";

	private static StationV3 slot(GameRun aRun, int aIndex) {
		return aRun.game.getPlayer().getStationSlotByIndex(aIndex).getStation();
	}

	// Level 102 (facilities on sale) with stage 10101 completed, the pit closed.
	private static GameRun toLevel2() {
		GameRun run = GameRun.toFirstDay();
		run.run("click BackgroundCollider");
		run.hellGate.setPlayerLevel(run.game.getGameData().getLevelByRefId("102"), true);
		return run;
	}

	[Fact]
	public void maintenanceRestoresAWornStationWhenItIsIdle() {
		using (GameRun run = GameRun.toFirstDay()) {
			StationV3 grinder = slot(run, 1);
			run.run("click StationObj_1 ProtoV3ClickScript", "click BackgroundCollider", "wait 30");
			Assert.True(grinder.getDurability() < grinder.getMaxDurability());
			// Busy with the next sinner: the station menu's maintenance is refused.
			run.run("click PitButton ProtoV3ClickScript", "click StationObj_1 ProtoV3ClickScript", "rclick StationObj_1 ProtoV3ClickScript",
				"click MaintenanceButton_1 ProtoV3ClickScript", "rclick StationObj_1 ProtoV3ClickScript", "click BackgroundCollider", "wait 30");
			Assert.False(grinder.checkUnderMaintenance());
			run.run("rclick StationObj_1 ProtoV3ClickScript", "click MaintenanceButton_1 ProtoV3ClickScript");
			Assert.True(grinder.checkUnderMaintenance());
			run.run("wait 20");
			Assert.False(grinder.checkUnderMaintenance());
			Assert.Contains("Tooltip: Rage Grinder (1)\\n12/12", run.run("hover StationObj_1", "show NGUICameraGUI/Tooltip"));
			// At full durability the menu's button is disabled.
			Assert.Contains("disabled: MaintenanceButton_1", run.run("wait 1", "rclick StationObj_1 ProtoV3ClickScript", "click MaintenanceButton_1 ProtoV3ClickScript"));
		}
	}

	[Fact]
	public void shopSellsAStationToPlaceAndTheFacilities() {
		using (GameRun run = toLevel2()) {
			PlayerV3 player = run.game.getPlayer();
			player.addUpgrade(run.game.getGameData().getUpgradeByRefId("U7054"));
			string shop = run.run("click ShopButton ProtoV3ClickScript", "show StationShopObj");
			Assert.Contains("ItemName: Heavy Roller", shop);
			Assert.Contains("FavorIcon/Favor: 40", shop);
			run.run("click KitchenItem_1 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript");
			Assert.Equal(GameState.PlaceStation, run.hellGate.getGameState());
			run.run("click StationBase_6 ProtoV3ClickScript");
			Assert.Equal("10105", slot(run, 6).getRefId());
			Assert.Contains("FavorLabel: 20", run.run("show Info_root/GlobalMenu_root"));
			Assert.Equal(GameState.StationShop, run.hellGate.getGameState());

			// Lab 40, bar 40, range 80, pit 90; with 20 favor the lab is refused.
			run.run("click SideMenuTabItem_2 ProtoV3ClickScript", "click KitchenItem_1 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript");
			Assert.Contains("Popup_label: Not enough Favor!", run.run("show Panel_GeneralWarningPopup"));
			Assert.Equal("", player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityRefId());
			run.run("click " + POPUP + "Button_Right GeneralWarningPopupClickScript", "wait 1");
			player.addFavor(250);
			for (int i = 1; i <= 4; i++) {
				run.run("click KitchenItem_" + i + " ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript");
			}
			Assert.Equal(20, player.getFavor());
			Assert.Equal("2001", player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityRefId());
			Assert.Equal("3001", player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId());
			Assert.Equal("1002", player.getFacilityByFacilityType(FacilityType.Range).getFacilityRefId());
			Assert.Equal("4002", player.getFacilityByFacilityType(FacilityType.Pit).getFacilityRefId());
			Assert.Contains("KitchenItem_4/Active_base/Active_label: Purchased", run.run("show StationShopObj"));
			// With the build-time upgrade (a fifth off) the roller is built after 4 of its 5 turns.
			run.run("click GlobalCloseButton ProtoV3ClickScript", "click BackgroundCollider", "wait 10");
			Assert.Equal(4f, slot(run, 6).getBuildTimer());
		}
	}

	[Fact]
	public void shopChecksFavorOnBuyingAndSpendsItOnPlacingEvenOnABusyStation() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			Assert.Contains("disabled: ShopButton", run.run("click BackgroundCollider", "click ShopButton ProtoV3ClickScript"));
			run.run("click PitButton ProtoV3ClickScript", "click StationObj_1 ProtoV3ClickScript", "click BackgroundCollider");
			run.hellGate.setPlayerStage(run.game.getGameData().getStageByRefId("10102"), true);
			// 40 favor: the sieve (60) is refused, the roller (40) is given to place.
			run.run("click ShopButton ProtoV3ClickScript", "click KitchenItem_2 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript");
			Assert.Contains("Popup_label: Not enough Favor!", run.run("show Panel_GeneralWarningPopup"));
			Assert.Equal(4, player.getStationList().Count);
			run.run("click " + POPUP + "Button_Right GeneralWarningPopupClickScript", "wait 1",
				"click KitchenItem_1 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript");
			Assert.Equal(5, player.getStationList().Count);
			Assert.Equal(40, player.getFavor());
			// Cancelled, the bought station is taken back.
			run.run("click GlobalCloseButton ProtoV3ClickScript");
			Assert.Equal(4, player.getStationList().Count);

			// Station 1 is busy sorting: placing there asks first; "no" keeps it.
			run.run("click ShopButton ProtoV3ClickScript", "click KitchenItem_1 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript",
				"click StationObj_1 ProtoV3ClickScript");
			Assert.Contains("Popup_label: This station is busy. Cancel its work?", run.run("show Panel_GeneralWarningPopup"));
			run.run("click " + POPUP + "Button_Right GeneralWarningPopupClickScript", "wait 1");
			Assert.Equal("10101", slot(run, 1).getRefId());
			run.run("click StationObj_1 ProtoV3ClickScript", "click " + POPUP + "Button_Left GeneralWarningPopupClickScript", "wait 1");
			Assert.Equal("10105", slot(run, 1).getRefId());
			Assert.Equal(0, player.getFavor());
			Assert.Equal(GameState.StationShop, run.hellGate.getGameState());
		}
	}

	[Fact]
	public void inventoryPlacesOwnedStationsAndModules() {
		using (GameRun run = toLevel2()) {
			GameDataV3 data = run.game.getGameData();
			PlayerV3 player = run.game.getPlayer();
			foreach (string id in new string[] { "6001", "6002", "6102" }) {
				data.getStarchItemByRefId(id).addOwnCount(1);
			}
			data.getStarchItemByRefId("6101").addOwnCount(2);
			// The grinder moves from slot 1 to the empty slot 6.
			run.run("click InventoryButton ProtoV3ClickScript", "click KitchenItem_1 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript", "click StationBase_6 ProtoV3ClickScript");
			Assert.Equal("10101", slot(run, 6).getRefId());
			Assert.Equal("", slot(run, 1).getId());

			// Power-ups on the press; a second one replaces the first after the confirm.
			run.run("click SideMenuTabItem_2 ProtoV3ClickScript", "click KitchenItem_1 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript", "click StationObj_2 ProtoV3ClickScript");
			Assert.Equal("6001", slot(run, 2).getStationModule().getStarchItemRefId());
			run.run("click KitchenItem_2 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript", "click StationObj_2 ProtoV3ClickScript");
			Assert.Contains("Popup_label: This station has an active effect or module. Replace it?", run.run("show Panel_GeneralWarningPopup"));
			run.run("click " + POPUP + "Button_Left GeneralWarningPopupClickScript", "wait 1");
			Assert.Equal("6002", slot(run, 2).getStationModule().getStarchItemRefId());
			Assert.Equal(0, data.getStarchItemByRefId("6002").getOwnCount());

			// Boosts: bellows on the range (a second asks to replace), lure on the pit.
			run.run("click SideMenuTabItem_3 ProtoV3ClickScript", "click KitchenItem_1 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript");
			Assert.Equal("6101", player.getFacilityByFacilityType(FacilityType.Range).getFacilityModule().getStarchItemRefId());
			Assert.Equal(1, data.getStarchItemByRefId("6101").getOwnCount());
			run.run("click Kitchen_button ProtoV3ClickScript", "click " + POPUP + "Button_Left GeneralWarningPopupClickScript", "wait 1");
			Assert.Equal(0, data.getStarchItemByRefId("6101").getOwnCount());
			run.run("click KitchenItem_2 ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript");
			Assert.Equal("6102", player.getFacilityByFacilityType(FacilityType.Pit).getFacilityModule().getStarchItemRefId());
		}
	}

	[Fact]
	public void layoutMovesAStationBaseOnlyToAFreeCellAndKeepsIt() {
		using (GameRun run = GameRun.toFirstDay()) {
			Transform grinder = GameObject.Find("StationBase_1").transform;
			StageGridController grid = GameObject.Find("StageRoot").GetComponent<StageGridController>();
			run.run("click BackgroundCollider", "rclick StationObj_1 ProtoV3ClickScript", "click LayoutButton ProtoV3ClickScript", "key PageDown", "key PageDown", "key PageDown");
			Assert.Equal(GameState.Layout, run.hellGate.getGameState());
			// Zoomed out (35) a pixel is 70/1080 of a unit and the screen centre shows the camera's
			// point: (400, 540) is cell (-36, 0).
			run.run("drag StationBase_1 400 540");
			Assert.Equal(new Vector3(-36f, 0f, 0f), grinder.localPosition);
			// Refused: the press's cell (-12, -12), then after panning down the stove's (0, -36);
			// the cell beside the stove is free.
			run.run("drag StationBase_1 775 355", "press BackgroundCollider", "drag BackgroundCollider 775 555", "release BackgroundCollider", "drag StationBase_1 960 139");
			Assert.Equal(new Vector3(-36f, 0f, 0f), grinder.localPosition);
			run.run("drag StationBase_1 1145 139");
			Assert.Equal(new Vector3(12f, 0f, -36f), grinder.localPosition);
			// Panned up to the pit's cell (0, 36): refused.
			run.run("press BackgroundCollider", "drag BackgroundCollider 1145 -261", "release BackgroundCollider", "drag StationBase_1 960 941");
			Assert.Equal(new Vector3(12f, 0f, -36f), grinder.localPosition);

			run.run("click GlobalCloseButton ProtoV3ClickScript");
			Assert.Equal(GameState.Idle, run.hellGate.getGameState());
			Assert.Equal(new Vector3(12f, 0f, -36f), grid.getStationPosList()[1]);
			GameObject.Find("DynamicDataController").GetComponent<DynamicDataController>().saveData("save0");
			string save = CommonAPI.Decrypt(File.ReadAllText(Application.persistentDataPath + Constants.PATH_SAVE_DATA_NEW + "WTH_save0.txt"), Constants.ENCODE_KEY_DYN_DATA);
			Assert.Contains("\"stationPos\":\"12#0#-36\"", save);
		}
	}

	[Fact]
	public void cameraPansAndZoomsByKeysMouseAndWheelWithinItsLimits() {
		string dir = Path.Combine(Path.GetTempPath(), "hgtest-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "playerprefs.txt"), "shortcutZoomIn=s:Z\n");
		using (GameRun run = GameRun.toFirstDay(dir)) {
			Camera cam = GameObject.Find("NGUICameraScene").GetComponent<Camera>();
			// Zoom in is rebound from PageUp to Z; the size stays within 10 and 35.
			run.run("key PageUp");
			Assert.Equal(5f, cam.orthographicSize);
			run.run("key Z");
			Assert.Equal(10f, cam.orthographicSize);
			run.run("key PageDown", "key PageDown", "key PageDown");
			Assert.Equal(35f, cam.orthographicSize);
			run.run("wheel 0.5");
			Assert.Equal(30f, cam.orthographicSize);
			run.run("wheel -3");
			Assert.Equal(35f, cam.orthographicSize);

			run.run("key UpArrow", "key RightArrow");
			Assert.Equal(new Vector3(0.5f, 0.5f, 0f), cam.transform.localPosition);
			// A drag on the background pans against the mouse, held within 10 at this zoom; without
			// the press it does not pan.
			run.run("drag BackgroundCollider 960 540", "press BackgroundCollider", "drag BackgroundCollider 860 340", "release BackgroundCollider", "drag BackgroundCollider 960 540");
			Assert.Equal(new Vector3(5.5f, 10f, 0f), cam.transform.localPosition);
		}
	}
}
