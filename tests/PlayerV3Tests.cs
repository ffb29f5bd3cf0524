// The player model's rules that the jobs rest on, on the model itself.
using System.Collections.Generic;
using Xunit;

public class PlayerV3Tests {
	[Fact]
	public void pitRefillsOneSinnerEachCooldownUpToItsMax() {
		PlayerV3 player = new PlayerV3("1", "Spud");
		player.addFacility(new Facility("4001", "Pit", "", "", FacilityType.Pit, 1, new Dictionary<string, int> { { "PIT_CAPACITY", 2 } }, 0, 0, "pit"));
		player.setPitCapacityMax(2);
		player.setPitCooldownMax(3);
		player.setPitCapacity(0);
		player.setPitCooldown(3);
		Assert.Equal("", player.passTimeOnPit(2));
		Assert.Equal("PIT", player.passTimeOnPit(1));
		Assert.Equal(1, player.getPitCapacity());
		Assert.Equal("PIT", player.passTimeOnPit(6));
		Assert.Equal(2, player.getPitCapacity());
		Assert.Equal("", player.passTimeOnPit(6));
		player.reducePitCapacity(2);
		Assert.False(player.checkPitHasSinner());
	}

	[Fact]
	public void newShopItemsKeepTheirFlagThroughTheSavedFormAndAViewedOneIsNotFlaggedAgain() {
		// The viewed list is the saved form: 6001 is removed before saving, so the loaded player
		// does not flag it, even when it is added again.
		PlayerV3 player = new PlayerV3("1", "Spud");
		player.addNewShopItem("10001", "RECIPE");
		player.addNewShopItem("6001", "STARCHITEM-STATION");
		player.removeNewShopItem("6001", "STARCHITEM-STATION");
		PlayerV3 loaded = new PlayerV3("1", "Spud");
		loaded.setViewedShopItemList(player.getViewedShopItemList());
		Assert.True(loaded.checkNewShopItem("10001", "RECIPE"));
		Assert.False(loaded.hasNewShopItemsInCategory("STARCHITEM-STATION"));
		loaded.addNewShopItem("6001", "STARCHITEM-STATION");
		Assert.False(loaded.checkNewShopItem("6001", "STARCHITEM-STATION"));
	}
}
