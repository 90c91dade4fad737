// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the base of game scripts, with coroutines and
// Invoke/InvokeRepeating run by the frame loop in Engine.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.invokeForRoutine(this, methodName, value);
			return routine == null ? null : Engine.startCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.stopCoroutines(this, methodName, null); }
		public void StopCoroutine(IEnumerator routine) { Engine.stopCoroutines(this, null, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void StopAllCoroutines() { Engine.stopCoroutines(this, null, null); }

		public void Invoke(string methodName, float time) { Engine.addInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.addInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.cancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.cancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.isInvoking(this, methodName); }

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
			Engine.invokeMessage(so, "Awake", null, false);
			Engine.invokeMessage(so, "OnEnable", null, false);
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
