/*
 * Runs the game from a line-based command protocol. Main points PlayerPrefs at a file and Start
 * resets Engine and loads a scene through Scenes.Build. Each line read from standard input then
 * goes to Execute until Engine.quit is set or input ends. Execute turns a command into input state
 * (keys, touches, clicks), an engine run, or a reflective read or write of a named object's
 * components, and writes any result to the given writer. Only wait calls Engine.Run, after which
 * the drawn screen and the queued events are printed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's host part: builds the scenes, runs the stand-in's frame loop, passes the
/// user's keys, touches and clicks in, and prints what the scripts draw. Reads one command a line
/// from standard input; an optional first argument names the scene to load (Menu by default).
/// </summary>
public static class Host {

	public static void Main(string[] args) {
		// The PLAYERPREFS environment variable picks the preferences file, so separate runs can
		// keep separate saves; without it PlayerPrefs.txt in the working directory is used.
		PlayerPrefs.path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
		Start(args.Length > 0 ? args[0] : "Menu");
		// Engine.quit is checked before each read, so a command that quits ends the session
		// without waiting for another line.
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Execute(line, Console.Out);
	}

	/// <summary>A fresh engine with the named scene loaded.</summary>
	public static void Start(string scene) {
		// Invariant culture gives every float that is formatted or parsed a dot as its decimal
		// mark, so the output is the same on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		// The builder is given to Engine after Reset and before the first LoadLevel.
		Engine.sceneBuilder = Scenes.Build;
		Engine.LoadLevel(scene);
	}

	public static void Execute(string line, TextWriter output) {
		// A null separator splits on any whitespace, and dropping empty entries allows extra
		// spaces; a blank line does nothing.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// Every failure, such as an IndexOutOfRangeException from a command with too few words or
		// a FormatException from a bad number, becomes one 'cannot do' line, so a bad command
		// never ends the session.
		try {
			switch (words[0]) {
				case "scene": Engine.LoadLevel(words[1]); break;
				// A key stays in Input.keys from key until release names it.
				case "key": Input.keys.Add(words[1]); break;
				case "release": Input.keys.Remove(words[1]); break;
				case "touch":
					// touch with no coordinates lifts every finger at once; with coordinates it
					// adds one more touch, so several can be held.
					if (words.Length < 3) {
						Input.touches.Clear();
						break;
					}
					// A touch also reports the system as Android OS, and nothing in Execute sets
					// it back.
					SystemInfo.operatingSystem = "Android OS";
					Input.touches.Add(new Touch { position = Point(words[1], words[2]) });
					break;
				// A click replaces the previous point rather than queuing another.
				case "click": Engine.click = Point(words[1], words[2]); break;
				case "wait":
					Engine.Run(Number(words[1]));
					PrintScreen(output);
					break;
				case "send": Send(Find(words[1]), words[2], words.Length > 3 ? Find(words[3]) : null); break;
				// set needs object, component type name, member and value, as in 'set Car/WheelRL
				// WheelCollider rpm 400'.
				case "set": Set(Find(words[1]), words[2], words[3], words[4]); break;
				case "show": Show(Find(words[1]), output); break;
				case "gizmos":
					Engine.DrawGizmos();
					foreach (string drawn in Engine.gizmos) output.WriteLine(drawn);
					break;
				default: output.WriteLine("unknown command: " + words[0]); break;
			}
		} catch (Exception e) {
			output.WriteLine("cannot do '" + line + "': " + e.Message);
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
	static Vector2 Point(string x, string y) { return new Vector2(Number(x), Number(y)); }

	/// <summary>
	/// GameObject.Find skips inactive objects and the children of inactive ones, so a prefab built
	/// inactive cannot be named here; a slash path such as Car/WheelRL reaches a child.
	/// </summary>
	static GameObject Find(string name) {
		GameObject found = GameObject.Find(name);
		if (found == null) throw new ArgumentException("no active object " + name);
		return found;
	}

	/// <summary>
	/// Draws are indented under the header and events are not; events are cleared after printing so
	/// each appears once, while Engine.draws is left as it is.
	/// </summary>
	static void PrintScreen(TextWriter output) {
		output.WriteLine("screen at " + Mathf.Text(Time.time) + " s in " + Application.loadedLevelName + ":");
		foreach (string drawn in Engine.draws) output.WriteLine("  " + drawn);
		foreach (string happened in Engine.events) output.WriteLine(happened);
		Engine.events.Clear();
	}

	/// <summary>Delivers a physics callback: a trigger with OTHER's collider, or a collision at OTHER's position.</summary>
	static void Send(GameObject target, string message, GameObject other) {
		// An OnCollision message needs other, since its transform is read; without it the
		// NullReferenceException is reported by Execute. Any other message gets other's Collider,
		// or null when other has none or is omitted.
		object argument = null;
		if (message.StartsWith("OnCollision")) {
			var contact = new ContactPoint { point = other.transform.position };
			argument = new Collision { gameObject = other, transform = other.transform, contacts = new[] { contact } };
		} else if (other != null) {
			argument = other.GetComponent<Collider>();
		}
		target.SendMessage(message, argument);
	}

	static void Set(GameObject target, string typeName, string memberName, string text) {
		// The component is matched by its type's short name and the first match wins; a public
		// field is taken before a public property of the same name.
		object holder = target.GetComponents().FirstOrDefault(c => c.GetType().Name == typeName);
		if (holder == null) throw new ArgumentException("no " + typeName + " on " + target.name);
		FieldInfo field = holder.GetType().GetField(memberName);
		PropertyInfo property = holder.GetType().GetProperty(memberName);
		if (field == null && property == null) throw new ArgumentException("no member " + memberName + " in " + typeName);
		Type type = field != null ? field.FieldType : property.PropertyType;
		object value = text;
		// A Vector3 is written as three comma-separated numbers, as in 4,3,7, and fewer than three
		// throws; other non-string types go through Convert.ChangeType, so 'true' sets a bool and
		// '400' a float.
		if (type == typeof(Vector3)) {
			float[] xyz = text.Split(',').Select(Number).ToArray();
			value = new Vector3(xyz[0], xyz[1], xyz[2]);
		} else if (type != typeof(string)) {
			value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		if (field != null) field.SetValue(holder, value); else property.SetValue(holder, value);
	}

	static void Show(GameObject target, TextWriter output) {
		Transform t = target.transform;
		// Only public instance fields are listed for each component, so values held in properties
		// are not shown.
		output.WriteLine(target.name + ": active " + target.activeSelf + ", position " + t.position + ", angles " + t.eulerAngles);
		foreach (Component c in target.GetComponents()) {
			if (c is Transform) continue;
			var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
			output.WriteLine("  " + c.GetType().Name + string.Concat(fields.Select(f => " " + f.Name + "=" + Text(f.GetValue(c)))));
		}
	}

	/// <summary>
	/// Material is tested before UnityEngine.Object so that its texture is shown; other engine
	/// objects pass through the bool conversion, which prints a destroyed one as null, and arrays
	/// print element by element by the same rules.
	/// </summary>
	static string Text(object value) {
		if (value == null) return "null";
		if (value is Material m) return m.name + "(" + Text(m.mainTexture) + ")";
		if (value is UnityEngine.Object o) return o ? o.name : "null";
		if (value is float f) return Mathf.Text(f);
		if (value is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Text)) + "]";
		return value.ToString();
	}
}
