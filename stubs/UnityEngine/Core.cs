// Stand-in for the Unity 4 engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. New game objects join the loaded scene that Engine keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>False for null or a destroyed object, as `&& hit.collider` needs.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool aGone = !a, bGone = !b;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Copies a game object with its children and components, named (Clone) and active.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			// The cast lets only a game object be copied here, and the copy is always made active;
			// Unity also copies a lone component and keeps an inactive original's copy inactive.
			GameObject copy = GameObject.Copy((GameObject)original, null, map);
			foreach (Object made in map.Values) if (made is Component c && !(c is Transform)) Remap(c, map);
			copy.name = original.name + "(Clone)";
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>Points the copy's references into the copied hierarchy at the copies.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					if (!(value is Array array)) continue;
					Array copy = (Array)array.Clone();
					for (int i = 0; i < copy.Length; i++)
						if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
					f.SetValue(c, copy);
				}
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy {
			get { Transform p = transform.parent; return activeSelf && !destroyed && (p is null || p.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// This stub only records the flag; Unity also calls OnEnable or OnDisable on the object's
		/// scripts when its active state changes.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>As Unity's serializer does, leaves no public array or GUIStyle field null.</summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.owner = this;
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
			}
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T found) return found;
			return null;
		}
		public Component[] GetComponents() { return components.ToArray(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>An active object by name, or by a path of names such as Car/WheelRL.</summary>
		public static GameObject Find(string name) {
			string[] names = name.Split('/');
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy || go.name != names[0]) continue;
				Transform t = go.transform;
				for (int i = 1; i < names.Length && t; i++) t = t.FindChild(names[i]);
				if (t && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that was never defined gives an empty array in this stub, where Unity throws.
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		/// <summary>Calls the method on every script of this object; the host delivers physics callbacks so.</summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour m) Engine.Call(m, methodName, value);
		}

		internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			Transform from = source.transform, to = copy.transform;
			map[source] = copy;
			map[from] = to;
			to.parent = parent;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var clone = (Component)c.Clone();
				clone.owner = copy;
				if (clone is MonoBehaviour script) script.started = false;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in from.children.ToArray()) Copy(child.gameObject, to, map);
			return copy;
		}
	}

	public class Component : Object {
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get { return localRot; } set { localRot = Quaternion.Normalize(value); } }

		/// <summary>Sets the parent and keeps the local position, rotation and scale.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				// Unity keeps the world position, rotation and scale when parent is assigned and
				// changes the local values; this stub keeps the local values, so the object jumps
				// to its new parent's frame.
				if (!(parentTransform is null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!(value is null)) value.children.Add(this);
			}
		}
		public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }
		/// <summary>
		/// Only direct children are matched here; Unity's FindChild also follows a path such as
		/// a/b.
		/// </summary>
		public Transform FindChild(string name) { return children.Find(c => c.name == name); }

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 local = localPosition + localRot * Vector3.Scale(localScale, point);
			return parentTransform is null ? local : parentTransform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 local = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
			Vector3 v = Quaternion.Inverse(localRot) * (local - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotation = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
