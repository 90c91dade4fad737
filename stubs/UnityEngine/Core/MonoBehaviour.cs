// Stand-in for UnityEngine.MonoBehaviour and ScriptableObject (Unity engine): the base of game scripts, with
// coroutines and Invoke/InvokeRepeating run by the frame loop in Engine; CreateInstance makes a ScriptableObject
// by type or class name and sends it Awake and OnEnable.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.invokeForRoutine(this, methodName);
			return routine == null ? null : Engine.startCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.stopCoroutines(this, methodName); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void StopAllCoroutines() { Engine.stopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.addInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.addInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.cancelInvoke(this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			System.Type t = Engine.findType(className);
			if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t)) {
				Debug.LogWarning("Instance of " + className + " couldn't be created because there is no script with that name.");
				return null;
			}
			return CreateInstance(t);
		}
		public static ScriptableObject CreateInstance(System.Type type)
		{
			ScriptableObject so = (ScriptableObject)System.Activator.CreateInstance(type, true);
			so.name = "";
			Engine.invokeMessage(so, "Awake", null);
			Engine.invokeMessage(so, "OnEnable", null);
			return so;
		}
	}
}
