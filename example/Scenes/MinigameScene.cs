// The run (Minigame): the world holding the PipeSystem and its two pipe prefabs; the player under the
// rotation its circumference mode turns; ItemManager with seven gate generators per mode, the switch and
// the finish line generators and their prefabs; the HUD (distance meter, joystick, reticle, distance,
// upgrade icons), the endless death panel and the fade.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MinigameScene {
	public static void Create() {
		Transform world = Build.Go("World").transform;
		PipeSystem ps = Build.Add<PipeSystem>("PipeSystem", world);
		// pipeCount is set to 5.
		ps.pipeCount = 5;
		// Index 0 is the curved pipe and index 1 the straight one.
		ps.pipePrefab = new Pipe[] { PipePrefab<PipeCurved>("PipeCurved"), PipePrefab<PipeStraight>("PipeStraight") };

		ItemManager im = Build.Add<ItemManager>("ItemManager");
		// Fourteen RandomObstacle components end up on the ItemManager object, seven for each
		// array.
		im.obstacleGenerators = new PipeItemGenerator[7];
		im.obstacleGeneratorsC = new PipeItemGenerator[7];
		for (int i = 0; i < 7; i++) {
			// Parts per gate by integer division: Gate0–3 get 1 and Gate4–6 get 2; GateC0–2 get 1,
			// GateC3–5 get 2 and GateC6 gets 3.
			im.obstacleGenerators[i] = Gates(im, "Gate" + i, 1 + i / 4);
			im.obstacleGeneratorsC[i] = Gates(im, "GateC" + i, 1 + i / 3);
		}
		Switch sw = im.gameObject.AddComponent<Switch>();
		Transform rot = Item("Switch", out PipeItem switchItem);
		// The rotater itself carries the Switch tag, the Collider and the Renderer.
		Hit(rot.gameObject, "Switch").AddComponent<Renderer>();
		// The four ring transforms are rotater children 0–3.
		SwitchRotator rings = rot.gameObject.AddComponent<SwitchRotator>();
		rot.gameObject.AddComponent<SwitchColorChanger>();
		rings.outside = Build.Go("Outside", rot).transform;
		rings.outside2 = Build.Go("Outside2", rot).transform;
		rings.middle = Build.Go("Middle", rot).transform;
		rings.center = Build.Go("Center", rot).transform;
		sw.itemPrefabs = new[] { switchItem };
		im.switchGenerators = new PipeItemGenerator[] { sw };

		FinishLine finish = im.gameObject.AddComponent<FinishLine>();
		// rot is reused and now points at the finish line's rotater.
		rot = Item("FinishLine", out PipeItem finishItem);
		finishItem.gameObject.AddComponent<FinishLineAnim>();
		Hit(rot.gameObject, "FinishLine");
		// Segments is nested three levels deep, Gate → Frame → Segments, and only it has a
		// Renderer.
		Build.Go("Segments", Build.Go("Frame", Build.Go("Gate", rot).transform).transform).AddComponent<Renderer>();
		GameObject granted = Build.Go("AccessGranted", rot);
		granted.AddComponent<RectTransform>();
		granted.AddComponent<AccessGrantedAnimation>();
		Build.Text("Text", granted.transform, "MG_6");
		finish.itemPrefabs = new[] { finishItem };
		finish.ps = ps;
		im.finishGenerators = new PipeItemGenerator[] { finish };

		// The player sits under its own rotation object, which the HUD handler also holds as
		// playerRot.
		Transform playerRot = Build.Go("PlayerRotation").transform;
		Player player = Build.Add<Player>("Player", playerRot);
		// The "trigger" command refuses to fire if this Collider is disabled.
		player.gameObject.AddComponent<Collider>();
		player.pipeSystem = ps;
		// The data stream scrolling past the player.
		MeshFilter stream = Build.Add<MeshFilter>("Stream", player.transform);
		// The mesh gets four UVs and no vertices, for MoveUVs to work on.
		stream.mesh = new Mesh { uv = new Vector2[4] };
		stream.gameObject.AddComponent<MoveUVs>();

		GameUIHandler ui = Build.Add<GameUIHandler>("Canvas");
		Transform c = ui.transform;
		ui.dm = Build.Add<DistanceMeter>("DistanceMeter", c);
		Build.Image("Background", ui.dm.transform);
		Build.Image("Meter", ui.dm.transform);
		Build.Text("Info", ui.dm.transform, "MG_1");
		// The JoyStick is the target of the "drag" and "up" commands; its Image is 200×200 with a
		// Knob child.
		player.js = Build.Add<JoyStick>("JoyStick", c);
		ui.joystick = player.js.gameObject.AddComponent<Image>();
		ui.joystick.rectTransform.sizeDelta = new Vector2(200f, 200f);
		Build.Image("Knob", player.js.transform);
		ui.reticle = Build.Image("Reticle", c);
		ui.distanceTraveled = Build.Text("Distance", c);
		ui.GateRotDecreaseUI = Upgrade("GateRotDecrease", c);
		ui.SpeedDecreaseUI = Upgrade("SpeedDecrease", c);
		ui.playerRot = playerRot;
		// worldRot is the World object that holds the PipeSystem.
		ui.worldRot = world;

		// The death panel is neither hidden nor grouped here.
		GameObject panel = player.EndlessModeDeathPanel = Build.Go("EndlessModeDeathPanel", c);
		Build.Text("Title", panel.transform, "MG_ENDLESS_OVER");
		Button("MainMenu", panel.transform, "MG_ENDLESS_MENU", player.EndlessModeReturnToMainMenu);
		Button("WatchAd", panel.transform, "MG_ENDLESS_AD", player.EndlessModeWatchAnAd);
		player.fadeImg = Build.Image("Fade", c);
		player.fadeImg.color = Color.clear;
	}

	static Pipe PipePrefab<T>(string name) where T : Pipe {
		T pipe = Build.Add<T>(name);
		pipe.gameObject.AddComponent<MeshFilter>();
		// The component is returned, not the object; Engine.Prefab's result is not used.
		Engine.Prefab(pipe.gameObject);
		return pipe;
	}

	// A PipeItem prefab: the root turns along the pipe, child 0 (returned) sits on the ring.
	static Transform Item(string name, out PipeItem item) {
		item = Build.Add<PipeItem>(name);
		Engine.Prefab(item.gameObject);
		// Rotater is the item's child 0 and is added after Engine.Prefab has been called.
		return Build.Go("Rotater", item.transform).transform;
	}

	/// <summary>
	/// The tag plus Collider is what the "trigger" command looks up by tag.
	/// </summary>
	static GameObject Hit(GameObject g, string tag) {
		g.tag = tag;
		g.AddComponent<Collider>();
		return g;
	}

	// A gate generator with one prefab: its rotater turns the gate's parts (one or two).
	static RandomObstacle Gates(ItemManager im, string name, int parts) {
		RandomObstacle gen = im.gameObject.AddComponent<RandomObstacle>();
		Transform rot = Item(name, out PipeItem gate);
		rot.gameObject.AddComponent<ObstacleRotator>();
		for (int p = 0; p < parts; p++)
			Hit(Build.Go("Part" + p, rot), "Obstacle").AddComponent<Renderer>();
		gen.itemPrefabs = new[] { gate };
		return gen;
	}

	static GameObject Upgrade(string name, Transform parent) {
		GameObject g = Build.Go(name, parent);
		Build.Image("Icon", g.transform);
		Build.Text("Value", g.transform);
		return g;
	}

	static void Button(string name, Transform parent, string key, UnityAction action) {
		Build.Add<Button>(name, parent).onClick.AddListener(action);
		// The label goes on the parent's last child, which is the Button object just added.
		Build.Text("Label", parent.GetChild(parent.childCount - 1), key);
	}
}
