// Stand-in for the Unity 4 engine's static services: Time, Screen, SystemInfo, Input, Application,
// PlayerPrefs, GUI, GUIUtility, Gizmos and Physics. The host sets the screen, the system and the
// input; what GUI and Gizmos draw is kept in Engine for the host to print.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		/// <summary>Scaled game time since the host started.</summary>
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public static class SystemInfo {
		public static string operatingSystem = "Linux";
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		/// <summary>The keys and the fingers that the host holds down.</summary>
		public static readonly HashSet<string> keys = new HashSet<string>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Application {
		public static string loadedLevelName = "";
		/// <summary>Loads at the end of the frame, as Unity does.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() {
			if (!Engine.quit) Engine.events.Add("quit");
			Engine.quit = true;
		}
	}

	/// <summary>Values kept in a plain text file, one key=value a line, so that they last between runs.</summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;
		static string readFrom;

		static Dictionary<string, string> Values {
			get {
				if (values != null && readFrom == path) return values;
				readFrom = path;
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path)) {
						int at = line.IndexOf('=');
						if (at > 0) values[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
					}
				return values;
			}
		}

		public static int GetInt(string key) {
			int value;
			return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
		public static float GetFloat(string key) {
			float value;
			return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
		public static string GetString(string key) {
			string value;
			return Values.TryGetValue(key, out value) ? value : "";
		}
		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) {
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public class GUIStyle {
		public int fontSize;
		public override string ToString() { return "GUIStyle(fontSize " + fontSize + ")"; }
	}

	public static class GUI {
		public static void Label(Rect position, string text, GUIStyle style) { Engine.Draw("label", position, "\"" + text + "\""); }
		/// <summary>True once when the host's click lies in the button's rect.</summary>
		public static bool Button(Rect position, string text, GUIStyle style) {
			Engine.Draw("button", position, "\"" + text + "\"");
			return Engine.Clicked(position);
		}
		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Engine.Draw("texture", position, image ? image.name : "null"); }
	}

	public static class GUIUtility {
		/// <summary>Turns what is drawn after it in the same OnGUI call.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { Engine.Turn(angle, pivotPoint); }
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { Engine.gizmos.Add("line " + from + " to " + to); }
		public static void DrawWireSphere(Vector3 center, float radius) { Engine.gizmos.Add("sphere " + center + " radius " + Mathf.Text(radius)); }
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	/// <summary>Physics is not simulated: a ray finds nothing.</summary>
	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
