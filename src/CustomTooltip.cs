/*
 * Shows hover text on the tooltip label under NGUICameraGUI. Each Stove, Pit, Station and Deity
 * helper builds a first line of name and shortcut and a second line of detail, then passes it to
 * CustomTooltip.Show as a large tooltip.
 */
using UnityEngine;

/// <summary>
/// Hover tooltips. Each Show puts its text on the tooltip label under the GUI camera. aIsLarge marks
/// the longer, multi-line texts, which get the wider label.
/// </summary>
public static class CustomTooltip {
	public static void Show(string aText, bool aIsLarge, TooltipDirection aDirection = TooltipDirection.TooltipDirectionNone) {
		// The label is looked up on every call rather than cached, so no state is kept between
		// tooltips.
		UILabel label = GameObject.Find("NGUICameraGUI").transform.Find("Tooltip").GetComponent<UILabel>();
		label.text = aText;
		label.width = aIsLarge ? 400 : 200;
	}
}

public static class StoveTooltip {
	public static void Show(Facility aFacility, string aShortcut) {
		CustomTooltip.Show(aFacility.getName() + " " + aShortcut + "\n" + aFacility.getDesc(), true);
	}
}

public static class PitTooltip {
	public static void Show(Facility aFacility, string aShortcut) {
		PlayerV3 player = GameObject.Find("Game").GetComponent<GameV3>().getPlayer();
		// The second line is the pit's fill; a capacity of 3 with a max of 10 shows "3/10".
		CustomTooltip.Show(aFacility.getName() + " " + aShortcut + "\n" + player.getPitCapacity() + "/" + player.getPitCapacityMax(), true);
	}
}

public static class StationTooltip {
	public static void Show(StationV3 aStation, string aShortcut, TooltipDirection aDirection = TooltipDirection.TooltipDirectionNone) {
		// Durability is shown the same way, as current over max.
		CustomTooltip.Show(aStation.getName() + " " + aShortcut + "\n" + aStation.getDurability() + "/" + aStation.getMaxDurability(), true, aDirection);
	}
}

public static class DeityTooltip {
	public static void Show(DeityV3 aDeity, string aShortcut) {
		CustomTooltip.Show(aDeity.getName() + " " + aShortcut + "\n" + aDeity.getDesc(), true);
	}
}
