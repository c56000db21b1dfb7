// The start: does the engine's part. Loads the first scene, runs frames at a fixed step and takes
// typed commands from standard input, one a line (README.md, "Start").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program {
	/// <summary>
	/// Each command is followed by one frame of this length, 1/30 s, and "wait" runs frames of the
	/// same length.
	/// </summary>
	const float Step = 1f / 30f;

	static void Main() {
		Scenes.RegisterAll();
		Engine.LoadScene("Splash");
		string line;
		// The quit flag is checked before each read, so a quit requested during a command ends the
		// loop without reading further input; end of input also ends it.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			// Empty entries are dropped so that repeated spaces give no empty arguments, and a
			// blank line is skipped without running a frame.
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) continue;
			try {
				Command(a);
			} catch (Exception e) {
				// A failing command prints one line and the loop carries on. The inner exception
				// is shown because reflective calls (Press, Find) arrive wrapped in
				// TargetInvocationException.
				Console.WriteLine("! " + line + ": " + (e.InnerException ?? e).Message);
			}
			// A frame still runs after a command that failed.
			if (!Engine.QuitRequested) Engine.Frame(Step);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse as one half whatever the machine's locale is.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Command(string[] a) {
		switch (a[0]) {
		case "tap":
			// "tap Name n" picks the n-th active object of that name, counted from 0: "tap Buy 1"
			// is the second active Buy. Without n, the first is used.
			int n = a.Length > 2 ? int.Parse(a[2]) : 0;
			GameObject b = Active().Where(g => g.name == a[1]).ElementAtOrDefault(n) ?? throw new ArgumentException("no active " + a[1] + " #" + n);
			Button bt = b.GetComponent<Button>();
			// A disabled or non-interactable Button would ignore a real click, so the tap is
			// refused as well.
			if (!bt.enabled || !bt.interactable) throw new ArgumentException(a[1] + " does not click: its Button is disabled or not interactable");
			bt.onClick.Invoke();
			break;
		// The key name is parsed without regard to case, so "key escape" gives KeyCode.Escape.
		case "key": Engine.KeyDown(Enum.Parse<KeyCode>(a[1], true)); break;
		case "touch": Engine.Touch(TouchPhase.Began); break;
		case "drag": Find<JoyStick>().OnDrag(new PointerEventData { position = new Vector2(F(a[1]), F(a[2])) }); break;
		case "up": Find<JoyStick>().OnPointerUp(new PointerEventData()); break;
		case "trigger":
			// Takes the first active object in Engine.Objects order whose Collider sits on an
			// object with the given tag.
			Collider c = Active().Select(g => g.GetComponent<Collider>()).FirstOrDefault(x => x != null && x.gameObject.tag == a[1])
				?? throw new ArgumentException("no active collider tagged " + a[1]);
			Player p = Find<Player>();
			if (!c.enabled || !p.GetComponent<Collider>().enabled) throw new ArgumentException("no trigger: the player's or the " + a[1] + " collider is disabled");
			// SendMessage calls OnTriggerEnter on every component of the player that has it, as a
			// physics trigger would.
			p.gameObject.SendMessage("OnTriggerEnter", c);
			break;
		case "wait": Engine.Run(F(a[1]), Step); break;
		case "show":
			Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
			// Prints each active Text that is enabled, has nonzero alpha and has no faded-out
			// CanvasGroup above it, in object order.
			foreach (GameObject g in Active().Where(Visible)) {
				Text t = g.GetComponent<Text>();
				if (t != null && t.enabled && t.color.a > 0f) Console.WriteLine("  " + t.text);
			}
			break;
		default:
			Press(a);
			break;
		}
	}

	// <Component>.<Method> [arg]: what a button wired to that public handler does.
	static void Press(string[] a) {
		// "ScoreHandler.Add 5" splits into a type name and a method name. Any other number of dots
		// leaves type null, which is rejected below.
		string[] cm = a[0].Split('.');
		Type type = cm.Length == 2 ? typeof(PlayerPreferences).Assembly.GetType(cm[0]) : null;
		if (type == null || !type.IsSubclassOf(typeof(Component))) throw new ArgumentException("unknown command or component");
		// The type is known only at run time, so the generic Find is built for it by reflection.
		// Its "no active" error therefore arrives wrapped, and Main unwraps it.
		object target = typeof(Program).GetMethod("Find", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(type).Invoke(null, null);
		int argc = a.Length - 1;
		// The first public method with that name and that parameter count wins; overloads that
		// differ only in parameter types are not told apart.
		var m = type.GetMethods().FirstOrDefault(x => x.Name == cm[1] && x.GetParameters().Length == argc)
			?? throw new ArgumentException("no public " + a[0] + " taking " + argc + " argument(s)");
		// Each argument string is converted to its parameter's type: "5" for an int parameter
		// becomes 5, and "0.5" for a float becomes 0.5 in any locale.
		object[] args = m.GetParameters().Select((p, i) => Convert.ChangeType(a[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		m.Invoke(target, args);
	}

	static T Find<T>() where T : Component => Engine.Find<T>() ?? throw new ArgumentException("no active " + typeof(T).Name);

	/// <summary>
	/// activeInHierarchy also drops objects that are active themselves but sit under an inactive
	/// parent.
	/// </summary>
	static IEnumerable<GameObject> Active() => Engine.Objects.Where(g => g.activeInHierarchy);

	// On screen: no CanvasGroup above it is faded out.
	static bool Visible(GameObject g) {
		// Walks from the object itself up to its root. Only an alpha of exactly 0 hides it; a
		// group at alpha 0.01 still counts as on screen.
		for (Transform t = g.transform; t != null; t = t.parent) {
			CanvasGroup cg = t.GetComponent<CanvasGroup>();
			if (cg != null && cg.alpha == 0f) return false;
		}
		return true;
	}
}
