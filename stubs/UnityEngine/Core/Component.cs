// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): a part attached to a GameObject,
// with lookup of its siblings and children, messages, and (for behaviours) the enabled flag.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;
		internal bool awoken, started;

		internal override string getName() { return gameObjectField != null ? gameObjectField.name : base.getName(); }
		internal override void setName(string value) { if (gameObjectField != null) gameObjectField.name = value; else base.setName(value); }

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField?.transformField; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set {
				if (enabledField == value) return;
				enabledField = value;
				Engine.enabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return enabledField && !destroyed && gameObjectField != null && gameObjectField.activeInHierarchy; } }
	}
}
