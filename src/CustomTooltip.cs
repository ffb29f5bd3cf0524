using UnityEngine;

/// <summary>
/// Hover tooltips. Each Show puts its text on the tooltip label under the GUI camera; an empty text
/// hides it. aIsLarge marks the longer, multi-line texts, which get the wider label.
/// </summary>
public static class CustomTooltip {
	public static void Show(string aText, bool aIsLarge, TooltipDirection aDirection = TooltipDirection.TooltipDirectionNone) {
		GameObject aTooltip = GameObject.Find("NGUICameraGUI").transform.Find("Tooltip").gameObject;
		aTooltip.SetActive(!string.IsNullOrEmpty(aText));
		UILabel aLabel = aTooltip.GetComponent<UILabel>();
		aLabel.text = aText;
		aLabel.width = aIsLarge ? 400 : 200;
	}
}

public static class StoveTooltip {
	public static void Show(Facility aFacility, string aShortcut) {
		CustomTooltip.Show(aFacility.getName() + " " + aShortcut + "\n" + aFacility.getDesc(), true);
	}
}

public static class PitTooltip {
	public static void Show(Facility aFacility, string aShortcut) {
		PlayerV3 aPlayer = GameObject.Find("Game").GetComponent<GameV3>().getPlayer();
		CustomTooltip.Show(aFacility.getName() + " " + aShortcut + "\n" + aPlayer.getPitCapacity() + "/" + aPlayer.getPitCapacityMax(), true);
	}
}

public static class StationTooltip {
	public static void Show(StationV3 aStation, string aShortcut, TooltipDirection aDirection = TooltipDirection.TooltipDirectionNone) {
		CustomTooltip.Show(aStation.getName() + " " + aShortcut + "\n" + aStation.getDurability() + "/" + aStation.getMaxDurability(), true, aDirection);
	}
}

public static class DeityTooltip {
	public static void Show(DeityV3 aDeity, string aShortcut) {
		CustomTooltip.Show(aDeity.getName() + " " + aShortcut + "\n" + aDeity.getDesc(), true);
	}
}
