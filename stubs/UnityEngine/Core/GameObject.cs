// Stand-in for UnityEngine.GameObject (Unity engine): components, tags, layers, active state, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformField;
		internal bool activeSelfField = true;
		internal bool dontDestroyOnLoad;
		internal bool isAsset;
		string tagField = "Untagged";

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool detached)
		{
			this.name = name;
			transformField = new Transform();
			attach(transformField);
			isAsset = Engine.buildingAsset;
			if (!isAsset) Engine.register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformField; } }
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, and null becomes "Untagged"; Unity rejects a tag that is
		/// not defined in the project with an error.
		/// </summary>
		public string tag { get { return tagField; } set { tagField = value ?? "Untagged"; } }

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get {
				if (destroyed || !activeSelfField) return false;
				Transform p = transformField.parentField;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfField = value;
			Engine.activeChanged(this, wasActive);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transformField.children.ToArray()) t.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		internal void attach(Component c)
		{
			c.gameObjectField = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// This returns the existing Transform, while Unity refuses a second Transform and
			// returns null with an error.
			if (type == typeof(Transform)) return transformField;
			Component c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			Engine.componentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transformField.children) {
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			collect(list, includeInactive);
			return list.ToArray();
		}
		void collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transformField.children) child.gameObject.collect(list, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && Engine.invokeMessage(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/")) {
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.sceneObjectsSnapshot()) {
					if (go.transformField.parentField != null || go.name != rootName) continue;
					if (slash < 0) { if (go.activeInHierarchy) return go; continue; }
					Transform t = go.transformField.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.sceneObjectsSnapshot())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag not defined in the project gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.sceneObjectsSnapshot())
				if (go.tagField == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		// The game makes capsules only: a mesh, its renderer and a capsule collider.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<CapsuleCollider>();
			return go;
		}
	}
}
