// Menu_Upgrade: the upgrade screen (UpgradeUIHandler): one file, or a choice of two.
using UnityEngine;
using UnityEngine.UI;

public static class MenuUpgradeScene {
	public static void Create() {
		UpgradeUIHandler up = Build.Add<UpgradeUIHandler>("Upgrade");
		Transform root = up.transform;
		up.bgImage = Build.Image("BG", root);
		// The two files are slots 0 and 1; each file's button passes its slot to ChosenUpgrade.
		up.fileGO = File("File", root, up, 0);
		up.fileGO2 = File("File2", root, up, 1);
		up.targetAddGO = Build.Go("TargetAdd", root);
		up.upgradeCircleBG = Build.Image("CircleBG", root);
		up.upgradeCircleFG = Build.Image("CircleFG", root);
		up.unlockedImage = Build.Image("Unlocked", root);
		up.upgradePercentage = Build.Text("Percentage", root);
		up.unlockedText = Build.Text("UnlockedText", root);
		Button tap = Build.Add<Button>("TapDevice", root);
		tap.onClick.AddListener(up.OnUpgradeExitClick);
		Build.Text("TapText", tap.transform, "UG_TAP");
		up.tapDevice = tap.gameObject;
		up.chooseText = Build.Text("ChooseText", root, "UG_CHOOSE").gameObject;
		// The choice prompt starts hidden.
		up.chooseText.SetActive(false);
		Button exit = Build.Add<Button>("ExitButton", root);
		// The exit button and the device tap both call OnUpgradeExitClick.
		exit.onClick.AddListener(up.OnUpgradeExitClick);
		up.button = exit.gameObject;
		// At least two sprites must be at this path, or the index 1 read below throws.
		Sprite[] tiles = Resources.LoadAll<Sprite>("Themes/Shared/UI/Upgrades/TilesetprogressUpgrades");
		up.bundleIcon = tiles[0];
		up.bundleIconSmall = tiles[1];
	}

	// A file: UpgradeItem, CanvasGroup, Image, Button; children icon, name, version (child 2), description,
	// and the chosen highlight (child 4, hidden).
	static GameObject File(string name, Transform parent, UpgradeUIHandler up, int slot) {
		UpgradeItem item = Build.Add<UpgradeItem>(name, parent);
		GameObject f = item.gameObject;
		f.AddComponent<Image>(); f.AddComponent<CanvasGroup>();
		Button b = f.AddComponent<Button>();
		// Both file buttons start non-interactable, so "tap File" is refused until something sets
		// interactable.
		b.interactable = false;
		// The lambda captures this call's slot, so File keeps 0 and File2 keeps 1.
		b.onClick.AddListener(() => up.ChosenUpgrade(slot));
		item.icon = Build.Image("Icon", f.transform);
		item.name = Build.Text("Name", f.transform);
		item.version = Build.Text("Version", f.transform);
		item.desc = Build.Text("Desc", f.transform);
		// The highlight is child 4 and starts inactive.
		Build.Image("Chosen", f.transform).gameObject.SetActive(false);
		return f;
	}
}
