// The start: plays Unity's part (scenes, frames, input) and reads the player's typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program {
	/// <summary>
	/// Reads one command per line until input ends or a frame sets EngineHost.quit.
	/// </summary>
	static int Main() {
		Scenes.Register();
		EngineHost.Load("Sc_0");
		string line;
		while (!EngineHost.quit && (line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped.
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			// A failing command prints "? " and its message, and the run goes on with the next
			// line.
			try { Command(w); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		if (EngineHost.quit) Console.WriteLine("Quit");
		return 0;
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any system locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	internal static void Command(string[] w) {
		switch (w[0]) {
		case "wait":
			// Seconds are rounded to whole frames: with a 0.02 s frame, "wait 0.5" runs 25 frames
			// and anything under 0.01 s runs none. It stops early on quit.
			for (int n = (int)Math.Round(F(w[1]) / EngineHost.frameTime); n > 0 && !EngineHost.quit; n--) EngineHost.Step();
			break;
		case "key":
			// The key name must match a KeyCode member exactly, and the key is held for the one
			// frame that follows.
			EngineHost.heldKey = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
			EngineHost.Step();
			break;
		case "click":
			// Words after the method name are joined back with spaces into a single argument.
			Click(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
			break;
		case "down":
		case "drag":
		case "up":
			Pointer(Find(w[1]), w[0], new PointerEventData { position = new Vector2(F(w[2]), F(w[3])) });
			break;
		case "set":
			// The value is empty when no words follow the member name.
			Set(Find(w[1]), w[2], string.Join(" ", w.Skip(3)));
			break;
		case "show":
			Show();
			break;
		default:
			throw new ArgumentException("unknown command: " + w[0]);
		}
	}

	// NAME or NAME#N: the Nth object of that name, the active ones first.
	static GameObject Find(string target) {
		string name = target;
		int n = 1, i = target.LastIndexOf('#');
		// A suffix that is not a number leaves the whole target as the name. TryParse zeroes n on
		// failure, so n is set back to 1. A # at position 0 stays part of the name.
		if (i > 0 && int.TryParse(target.Substring(i + 1), out n)) name = target.Substring(0, i); else n = 1;
		var all = EngineHost.objects.Where(o => o != null && o.name == name).ToList();
		// OrderBy is stable, so active objects come first and each group keeps EngineHost.objects
		// order. N counts from 1.
		var list = all.OrderBy(o => !o.activeInHierarchy).ToList();
		if (n > list.Count) throw new ArgumentException("no object " + target);
		return list[n - 1];
	}

	static object Arg(string s, Type t) {
		// Enums are parsed by member name; everything else goes through Convert with the invariant
		// culture.
		if (t.IsEnum) return Enum.Parse(t, s);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// What a button's OnClick does: a public method of the target's components (or of the object itself).
	static void Click(GameObject o, string method, string arg) {
		// The object itself is tried first, then its components in GetComponents order. Only the
		// argument count picks among overloads, and unlike Pointer this also works on hidden
		// objects.
		foreach (object c in o.GetComponents<Component>().Cast<object>().Prepend(o)) {
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			m.Invoke(c, arg == null ? null : new[] { Arg(arg, m.GetParameters()[0].ParameterType) });
			return;
		}
		throw new ArgumentException("no method " + method + " on " + o.name);
	}

	// The event system: the event goes to the first object up from the target that handles it.
	// A button's label lies on top of it, so the event starts there.
	static void Pointer(GameObject o, string kind, PointerEventData e) {
		if (!o.activeInHierarchy) throw new ArgumentException(o.name + " is not shown");
		if (OffScreen(e.position)) throw new ArgumentException("off the screen");
		// Every handler on the first object that handles this kind gets the event, and then the
		// walk stops. If no object on the way up handles it, nothing happens.
		for (Transform t = Label(o) ?? o.transform; t != null; t = t.parent) {
			bool handled = false;
			foreach (Component c in t.gameObject.GetComponents<Component>()) {
				if (kind == "down" && c is IPointerDownHandler d) { d.OnPointerDown(e); handled = true; }
				if (kind == "drag" && c is IDragHandler g) { g.OnDrag(e); handled = true; }
				if (kind == "up" && c is IPointerUpHandler u) { u.OnPointerUp(e); handled = true; }
			}
			if (handled) return;
		}
	}

	// What the inspector does: a public field or property of the first component that has it.
	static void Set(GameObject o, string member, string value) {
		foreach (Component c in o.GetComponents<Component>()) {
			FieldInfo f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public);
			// Fields are tried before properties, and read-only properties are passed over.
			if (f != null) { f.SetValue(c, Arg(value, f.FieldType)); return; }
			PropertyInfo p = c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.CanWrite) { p.SetValue(c, Arg(value, p.PropertyType)); return; }
		}
		throw new ArgumentException("no member " + member + " on " + o.name);
	}

	// The screen: every visible object on it, with its screen position and what it shows.
	static void Show() {
		Camera cam = Camera.main;
		Console.WriteLine("== " + EngineHost.sceneNames[Application.loadedLevel] + "  time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (GameObject o in EngineHost.objects.ToList()) {
			if (o == null || !o.activeInHierarchy) continue;
			Text text = o.GetComponent<Text>();
			// Button labels are skipped here and printed with their parent button instead.
			if (text != null && o.name == "Label" && o.transform.parent.GetComponent<Image>() != null) continue;
			Transform label = Label(o);
			if (text == null && label != null) text = label.GetComponent<Text>();
			Image img = o.GetComponent<Image>();
			InputField input = o.GetComponent<InputField>();
			Slider slider = o.GetComponent<Slider>();
			Toggle toggle = o.GetComponent<Toggle>();
			// The first match wins: non-empty text, then input, slider, toggle. An enabled image
			// alone prints the name with nothing after it, and anything else is left out.
			string what = text != null && text.text != "" ? Colour(text.color) + " \"" + text.text.Replace("\n", " | ") + "\""
				: input != null ? " [" + input.text + "]"
				: slider != null ? " = " + slider.value.ToString("0.00", CultureInfo.InvariantCulture)
				: toggle != null ? (toggle.isOn ? " [x]" : " [ ]")
				: img != null && img.enabled ? "" : null;
			if (what == null) continue;
			Vector3 s = cam.WorldToScreenPoint(o.transform.position);
			// Judged by the object's pivot, so an object whose pivot is off the screen is not
			// listed.
			if (OffScreen(s)) continue;
			Console.WriteLine(o.name + " (" + Math.Round(s.x) + "," + Math.Round(s.y) + ")" + what);
		}
		foreach (GameObject o in EngineHost.objects.Where(o => o != null && o.activeInHierarchy))
			foreach (AudioSource a in o.GetComponents<AudioSource>().Where(a => a.isPlaying))
				Console.WriteLine("sound " + a.clip.name + " volume " + a.volume.ToString("0.00", CultureInfo.InvariantCulture));
		Console.WriteLine("==");
	}

	/// <summary>
	/// The screen's edges count as on the screen.
	/// </summary>
	static bool OffScreen(Vector3 s) { return s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height; }

	static Transform Label(GameObject o) {
		// Only direct children are searched.
		for (int i = 0; i < o.transform.childCount; i++) if (o.transform.GetChild(i).name == "Label") return o.transform.GetChild(i);
		return null;
	}

	static string Colour(Color c) {
		// White prints nothing, and alpha is never shown.
		if (c.r == 1 && c.g == 1 && c.b == 1) return "";
		return " colour " + string.Join(",", new[] { c.r, c.g, c.b }.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture)));
	}
}
