// Stand-in for UnityEngine.Object (Unity engine): identity, names, Unity's "destroyed equals null" comparison,
// Instantiate as a copy of an object with its children and components, Destroy and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int instanceId = ++nextId;
		string objName = "";
		internal bool destroyed;

		public string name { get { return getName(); } set { setName(value); } }
		internal virtual string getName() { return objName; }
		internal virtual void setName(string value) { objName = value; }
		public int GetInstanceID() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

		static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (isNull(obj)) return;
			Engine.scheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.sceneObjectsSnapshot()) {
				if (!go.activeInHierarchy) continue;
				// Asking for Object itself yields only the active scene GameObjects here, while
				// Unity returns every loaded object of that type, components included.
				if (type.IsAssignableFrom(typeof(GameObject))) { list.Add(go); continue; }
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			Array typed = Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), list.Count);
			for (int i = 0; i < list.Count; i++) typed.SetValue(list[i], i);
			return (Object[])typed;
		}

		public static Object Instantiate(Object original) { return Instantiate<Object>(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate<Object>(original, false);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; Engine.activateNew(go); }
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, true); }

		static T Instantiate<T>(T original, bool activate) where T : Object
		{
			if (isNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) {
				// This is a shallow field-by-field copy, so the clone shares its arrays, lists and
				// nested objects with the original; Unity copies a ScriptableObject through its
				// serializer, which gives the clone its own copies.
				Object clone = (Object)((Object)original).MemberwiseClone();
				clone.instanceId = ++nextId;
				clone.name = original.name + "(Clone)";
				return (T)clone;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = cloneHierarchy(srcGo, null, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component src && !(src is Transform)) { copyFields(src, (Component)kv.Value, map); fillSerializedDefaults(kv.Value, 0); }
			copy.name = srcGo.name + "(Clone)";
			if (activate) Engine.activateNew(copy);
			return (T)map[original];
		}


		static GameObject cloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeSelfField = src.activeSelf;
			map[src] = go;
			Transform t = go.transform;
			map[src.transform] = t;
			if (parent != null) t.attachTo(parent);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.attach(nc);
				if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children.ToArray())
				cloneHierarchy(child.gameObject, t, map);
			return go;
		}

		static readonly Assembly stubAssembly = typeof(Object).Assembly;

		static void copyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type type = src.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				bool engineType = type.Assembly == stubAssembly;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engineType) { f.SetValue(dst, copyShallow(f.GetValue(src), map)); continue; }
					if (!isSerialized(f)) continue;
					f.SetValue(dst, copySerialized(f.GetValue(src), map, 0, f.GetValue(dst)));
				}
			}
		}

		static bool isSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			// Only public fields count here, while Unity also serializes non-public fields marked
			// [SerializeField].
			return f.IsPublic;
		}

		// Unity's serializer never leaves a serialized string, array, list or [Serializable] object of a script null:
		// a loaded or copied object has "", empty collections and default objects there.
		internal static void fillSerializedDefaults(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object) && t.Assembly != stubAssembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!isSerialized(f)) continue;
					object v = f.GetValue(target);
					if (v == null) f.SetValue(target, serializedDefault(f.FieldType, depth));
					else if (depth < 7 && isSerializableClass(v.GetType())) fillSerializedDefaults(v, depth + 1);
				}
		}

		static object serializedDefault(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (depth >= 7 || !isSerializableClass(t)) return null;
			object o = newSerializable(t);
			fillSerializedDefaults(o, depth + 1);
			return o;
		}

		static bool isSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object newSerializable(Type t)
		{
			object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) ctor.Invoke(c, null);
			return c;
		}

		static object copyShallow(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return remap(o, map);
			if (v is Array a) {
				Array c = (Array)a.Clone();
				if (c is Object[] objs) for (int i = 0; i < objs.Length; i++) objs[i] = remap(objs[i], map);
				return c;
			}
			return v;
		}

		static Object remap(Object o, Dictionary<Object, Object> map)
		{
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out Object m)) return m;
			return o;
		}

		// Unity copies serialized data: values, engine object references (remapped into the copy), arrays, lists
		// and [Serializable] classes; everything else keeps the new instance's own initial value.
		static object copySerialized(object v, Dictionary<Object, Object> map, int depth, object fallback)
		{
			if (v == null) return null;
			if (v is Object o) return remap(o, map);
			Type t = v.GetType();
			// Any struct is copied whole here, while Unity copies a custom struct only when it is
			// marked [Serializable] and otherwise leaves the clone's initial value.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (depth > 7) return fallback;
			// Jagged arrays and lists of lists are copied here as well, while Unity's serializer
			// skips such nested collections and leaves the clone's initial value.
			if (v is Array a) {
				Type et = t.GetElementType();
				Array c = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(copySerialized(a.GetValue(i), map, depth + 1, null), i);
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)v, c = (IList)Activator.CreateInstance(t);
				foreach (object e in src) c.Add(copySerialized(e, map, depth + 1, null));
				return c;
			}
			if (isSerializableClass(t)) {
				object c = newSerializable(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (isSerialized(f)) f.SetValue(c, copySerialized(f.GetValue(v), map, depth + 1, f.GetValue(c)));
				return c;
			}
			return fallback;
		}
	}
}
