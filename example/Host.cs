/*
 * Runs the game as a text console. The static constructor makes a scene name resolve to the class
 * of that name in this assembly and call its static Build method. Load clears the current roots
 * before it loads a scene. Click, Key and Swipe each apply their input and then advance one frame
 * of FRAME seconds, so the result shows in the next Look. Run turns one text command into these
 * calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// Unity's part: loads scenes, runs frames, passes on taps, keys and swipes, and shows the scene as text.
public static class Host
{
	/// <summary>
	/// Seconds per simulated frame, so Wait(1) runs 20 frames.
	/// </summary>
	public const float FRAME = 0.05f;

	static Host()
	{
		// A scene name must match a class here that has a public static Build with no parameters;
		// if no class has that name, an ArgumentException is thrown.
		Engine.build_scene = name =>
		{
			Console.WriteLine("== " + name);
			Type scene = typeof(Host).Assembly.GetType(name);
			if (scene == null) throw new ArgumentException("no scene " + name);
			scene.GetMethod("Build").Invoke(null, null);
		};
	}

	public static void Load(string scene)
	{
		// The old roots are destroyed and the quit flag is reset before loading, so a scene can
		// run again after an earlier quit.
		foreach (GameObject go in Engine.Roots) UnityEngine.Object.Destroy(go);
		Application.quit = false;
		Engine.LoadNow(scene);
	}

	public static void Frame() { Engine.Step(FRAME); }

	public static void Wait(float seconds)
	{
		// Rounds up to whole frames and stops early on quit. The 1e-4 slack keeps float drift from
		// adding a frame: Wait(1) runs 20 frames, Wait(0.01) runs one and Wait(0) runs none.
		for (float t = 0; t < seconds - 1e-4f && !Application.quit; t += FRAME) Frame();
	}

	static GameObject[] Active()
	{
		// Lists each root and then its descendants in GetComponentsInChildren order, and Look
		// prints them in this order.
		return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToArray();
	}

	public static GameObject Find(string name) { return Active().FirstOrDefault(o => o.name == name); }

	public static bool Click(string name, int n = 1)
	{
		// n counts from 1 among same-named objects that carry a tk2dUIItem; an n of 0 or less
		// skips nothing and picks the first.
		tk2dUIItem button = Active().Where(o => o.name == name).Select(o => o.GetComponent<tk2dUIItem>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
		if (button == null) return false;
		button.SimulateClick();
		Frame();
		return true;
	}

	public static void Key(KeyCode key)
	{
		Input.Press(key);
		Frame();
	}

	public static void Swipe(float dx)
	{
		EasyTouch.Swipe(new Vector2(dx, 0));
		Frame();
	}

	// each active object's text, sprite (with its alpha when see-through and its place when off the origin), button (with its label) and the camera's place, by object name
	public static string Look()
	{
		var sb = new StringBuilder("-- " + Application.loadedLevelName + "\n");
		foreach (GameObject go in Active())
		{
			var text = go.GetComponent<tk2dTextMesh>();
			var sprite = go.GetComponent<tk2dBaseSprite>();
			bool button = go.GetComponent<tk2dUIItem>() != null;
			// A sprite counts as shown only if its renderer is enabled and its alpha is above
			// zero.
			bool shown = sprite != null && go.GetComponent<Renderer>().enabled && sprite.color.a > 0;
			Vector3 pos = go.transform.position;
			// A position is printed only for a shown sprite or a camera that is away from the
			// origin.
			bool placed = (shown || go.GetComponent<Camera>() != null) && (pos.x != 0 || pos.y != 0);
			if (text == null && !shown && !button && !placed) continue;
			// A child named label under a button is printed on the button's own line, so it is
			// skipped here.
			if (go.name == "label" && go.transform.parent.GetComponent<tk2dUIItem>() != null) continue;
			if (button && text == null) text = go.GetComponentsInChildren<tk2dTextMesh>().FirstOrDefault(t => t.name == "label");
			sb.Append(go.name);
			if (button) sb.Append(" <button>");
			if (shown) sb.Append(" [" + sprite.sprite_name + "]");
			// Invariant culture keeps a period as the decimal mark, giving for example " alpha
			// 0.50" or " at (1.20, -3.50)".
			if (shown && sprite.color.a < 1) sb.Append(" alpha " + sprite.color.a.ToString("0.00", CultureInfo.InvariantCulture));
			if (placed) sb.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.00}, {1:0.00})", pos.x, pos.y));
			if (text != null) sb.Append(": " + (text.text ?? "").Replace("\n", " / "));
			sb.Append('\n');
		}
		return sb.ToString();
	}

	// one command line; false once the game has quit
	public static bool Run(string line)
	{
		// Splitting drops repeated spaces, and a blank line does nothing and keeps the input loop
		// going.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0])
		{
			case "look": Console.Write(Look()); break;
			case "click":
				int n = 1;
				// A non-numeric N prints the help text instead of clicking.
				if (w.Length > 2 && !int.TryParse(w[2], out n)) goto default;
				if (w.Length < 2 || !Click(w[1], n)) Console.WriteLine("no button " + (w.Length > 1 ? w[1] : ""));
				break;
			// Any argument is ignored; Escape is the only key ever sent.
			case "key": Key(KeyCode.Escape); break;
			case "swipe":
				if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)) goto default;
				Swipe(dx); break;
			case "wait":
				float seconds = 1;
				// With no argument, wait waits one second.
				if (w.Length > 1 && !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) goto default;
				Wait(seconds); break;
			default: Console.WriteLine("commands: look, click NAME [N], key escape, swipe DX, wait SECONDS"); break;
		}
		return !Application.quit;
	}
}
