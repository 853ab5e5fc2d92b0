// Stand-in for the Unity player on the device: loads scene 0, runs the frame loop, plays a script of taps and drags, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	const float kIdleSeconds = 5f, kStartMaxSeconds = 60f, kCheckSeconds = 0.5f, kDragStepPixels = 20f;

	public static int Main(string[] args)
	{
		string[] script = null;
		if (args.Length > 0)
		{
			if (!File.Exists(args[0])) { Console.Error.WriteLine("player: no script file '" + args[0] + "'"); return 1; }
			script = File.ReadAllLines(args[0]);
		}
		Scenes.Register();
		// On a device Unity loads scene 0 by itself at startup. Here it is loaded explicitly, and
		// one frame is stepped so its objects wake before anything reads the screen.
		SceneManager.LoadScene(0);
		EngineLoop.Step();
		if (script == null)
		{
			RunUntilIdle(kStartMaxSeconds);
			Console.Write(Render(true));
		}
		else
		{
			foreach (var raw in script)
			{
				var line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				if (!Execute(line) || EngineLoop.QuitRequested) break;
			}
		}
		ShowNotifications();
		Console.Out.Flush();
		return 0;
	}

	/// The device's notification shade after the game: each local notification still scheduled, at its time, with its text.
	static void ShowNotifications()
	{
		var pending = new List<AndroidPlugins.LocalNotificationActivity.Notification>(AndroidPlugins.LocalNotificationActivity.All).FindAll(n => !n.Cancelled);
		if (pending.Count == 0) return;
		pending.Sort((a, b) => a.FireTime.CompareTo(b.FireTime));
		Console.WriteLine("== notifications the device shows ==");
		foreach (var n in pending) Console.WriteLine(n);
	}

	public static bool Execute(string line)
	{
		var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		var rest = line.Substring(parts[0].Length).Trim();
		switch (parts[0].ToLowerInvariant())
		{
			case "wait":
				if (parts.Length == 2 && TryNumber(parts[1], out var seconds)) EngineLoop.Run(seconds);
				else Console.WriteLine("player: usage: wait <seconds>");
				return true;
			case "click": Click(rest); EngineLoop.Step(); return true;
			case "type": Type(parts.Length > 1 ? parts[1] : "", parts.Length > 1 ? rest.Substring(parts[1].Length).Trim() : ""); EngineLoop.Step(); return true;
			case "drag": Drag(parts); return true;
			case "key": Key(rest); return true;
			case "show": Console.Write(Render(true)); return true;
			case "quit": EngineLoop.ApplicationQuit(); return false;
			default: Console.WriteLine("player: unknown command '" + parts[0] + "'"); return true;
		}
	}

	static bool TryNumber(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

	/// Runs frames until what the screen shows stays the same for a while and no screen is animating.
	static void RunUntilIdle(float maxSeconds)
	{
		float end = Time.unscaledTime + maxSeconds, since = Time.unscaledTime;
		string last = null;
		while (!EngineLoop.QuitRequested && Time.unscaledTime < end)
		{
			EngineLoop.Run(kCheckSeconds);
			var now = Render(false);
			if (now != last) { last = now; since = Time.unscaledTime; }
			else if (Time.unscaledTime - since >= kIdleSeconds && UiSettled()) return;
		}
	}

	static bool UiSettled()
	{
		var ui = RYUserInterfaceManager.SharedInstance();
		return ui == null || (!ui.UI_ANIMATION_STATUS && !ui.UI_EXIT_ANIMATION_STATUS);
	}

	static void Click(string name)
	{
		var go = FindActive(name);
		if (go == null) { Console.WriteLine("player: nothing active named '" + name + "'"); return; }
		var control = go.GetComponent<Selectable>();
		if (control == null) { Console.WriteLine("player: '" + name + "' has nothing clickable"); return; }
		Console.WriteLine(control.Click()
			? "player: clicked " + control.GetType().Name + " '" + name + "'"
			: "player: " + control.GetType().Name + " '" + name + "' did not take the tap (not interactable, or input blocked)");
	}

	static void Type(string name, string text)
	{
		var field = FindActive(name)?.GetComponent<InputField>();
		if (field == null) { Console.WriteLine("player: no active input field named '" + name + "'"); return; }
		// The text is set straight on the field. There is no on-screen keyboard step, as a device
		// would have for an input field.
		field.text = text;
		Console.WriteLine("player: typed '" + text + "' into '" + name + "'");
	}

	static void Drag(string[] parts)
	{
		var points = new List<Vector3>();
		for (int i = 1; i + 1 < parts.Length; i += 2)
			if (TryNumber(parts[i], out var x) && TryNumber(parts[i + 1], out var y)) points.Add(new Vector3(x, y, 0f));
		if (points.Count < 2 || points.Count * 2 != parts.Length - 1) { Console.WriteLine("player: usage: drag x1 y1 x2 y2 [x3 y3 ...]"); return; }
		Input.SetMouse(true, points[0]);
		EngineLoop.Step();
		for (int i = 1; i < points.Count; i++)
		{
			var a = points[i - 1]; var b = points[i];
			// A real finger reports a position each frame. Here each leg is cut into pieces of at
			// most 20 pixels, one frame each. A 100-pixel leg takes 5 frames, and a zero-length
			// leg still takes 1.
			int steps = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(a, b) / kDragStepPixels));
			for (int k = 1; k <= steps; k++) { Input.SetMouse(true, Vector3.Lerp(a, b, k / (float)steps)); EngineLoop.Step(); }
		}
		Input.SetMouse(false, points[points.Count - 1]);
		EngineLoop.Step();
		Console.WriteLine("player: dragged through " + points.Count + " points");
	}

	static void Key(string name)
	{
		if (!Enum.TryParse(name, true, out KeyCode key)) { Console.WriteLine("player: no key '" + name + "'"); return; }
		Input.PressKey(key);
		EngineLoop.Step();
		EngineLoop.Step();
	}

	static List<GameObject> SceneRoots() => new List<GameObject>(SceneManager.GetActiveScene().GetRootGameObjects());

	static List<GameObject> KeptRoots()
	{
		var scene = SceneRoots();
		return new List<GameObject>(Array.FindAll(EngineLoop.RootObjects, g => !scene.Contains(g)));
	}

	static GameObject FindActive(string name)
	{
		int slash = name.IndexOf('/');
		if (slash > 0)
		{
			var child = FindActive(name.Substring(0, slash))?.transform.Find(name.Substring(slash + 1));
			return child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
		}
		var queue = new Queue<Transform>();
		foreach (var g in SceneRoots()) if (g.activeSelf) queue.Enqueue(g.transform);
		foreach (var g in KeptRoots()) if (g.activeSelf) queue.Enqueue(g.transform);
		while (queue.Count > 0)
		{
			var t = queue.Dequeue();
			if (t.name == name) return t.gameObject;
			for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) queue.Enqueue(t.GetChild(i));
		}
		return null;
	}

	/// The renderer's stand-in: the active objects as a tree, keeping those that show text, take taps or carry the game's scripts.
	static string Render(bool withHeader)
	{
		var sb = new StringBuilder();
		var scene = SceneManager.GetActiveScene();
		if (withHeader) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "== screen at {0:0.00}s, scene '{1}' ==", Time.unscaledTime, scene.name));
		foreach (var g in SceneRoots()) if (g.activeSelf) Node(g.transform, 0, sb, true);
		var kept = KeptRoots();
		if (kept.Count > 0 && withHeader) sb.AppendLine("-- kept across scenes --");
		foreach (var g in kept) if (g.activeSelf) Node(g.transform, 0, sb, true);
		return sb.ToString();
	}

	static bool Node(Transform t, int depth, StringBuilder sb, bool always)
	{
		var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
		bool shows = false;
		foreach (var c in t.GetComponents<Component>())
		{
			if (c is Selectable s) { line.Append(" [").Append(c.GetType().Name).Append(s.IsInteractable() ? "]" : ", off]"); shows = true; }
			else if (c is TMP_Text tmp && !string.IsNullOrEmpty(tmp.text) && tmp.color.a > 0f) { line.Append(" \"").Append(OneLine(tmp.text)).Append('"'); shows = true; }
			else if (c is Text txt && !string.IsNullOrEmpty(txt.text)) { line.Append(" \"").Append(OneLine(txt.text)).Append('"'); shows = true; }
			else if (c is RYCell cell) { line.Append(CellNote(cell)); sb.AppendLine(line.ToString()); return true; }
			else if (c is RYIceCover ice) { line.Append(" <RYIceCover ").Append(ice.COUNT_ID < 0 ? "" : "over hidden object " + ice.COUNT_ID + " ").Append(ice.COLLECTED ? "cleared" : "iced").Append(At(t)).Append('>'); shows = true; }
			else if (c is RYHiddenObject hidden) { line.Append(" <RYHiddenObject ").Append(hidden.COUNT_ID).Append(hidden.COLLECTED ? " collected" : " hidden").Append('>'); shows = true; }
			else if (c is MonoBehaviour && c.GetType().Assembly != typeof(GameObject).Assembly) { line.Append(" <").Append(c.GetType().Name).Append('>'); shows = true; }
		}
		int mark = sb.Length;
		sb.AppendLine(line.ToString());
		bool any = false;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) any |= Node(t.GetChild(i), depth + 1, sb, false);
		// A renderer draws everything. Here a subtree's text is cut back to mark unless it is a
		// root, or it or some active descendant showed something.
		if (!(always || shows || any)) sb.Length = mark;
		return always || shows || any;
	}

	static string OneLine(string s) => s.Replace("\r", "").Replace("\n", " / ");

	static string At(Transform t)
	{
		var cam = Camera.main;
		return cam == null ? "" : string.Format(CultureInfo.InvariantCulture, " at screen {0:0},{1:0}", cam.WorldToScreenPoint(t.position).x, cam.WorldToScreenPoint(t.position).y);
	}

	static string CellNote(RYCell cell)
	{
		string at = At(cell.transform);
		string booster = cell.CELL_BOOSTER == 0 ? "" : " booster " + (Remy.IngredientBoosters)cell.CELL_BOOSTER;
		string blocker = cell.CELL_BLOCKER == Remy.IngredientBlockers.eNone ? "" : " blocker " + cell.CELL_BLOCKER + " x" + cell.BLOCKER_STRENGTH;
		return " <RYCell " + cell.X + "," + cell.Y + " " + cell.CELL_INDEX + booster + blocker + at + ">";
	}
}
