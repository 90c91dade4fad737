// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Unity engine, Java bridge on Android): there is
// no Java side here; calls and static reads return the type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args) => default(T);

		public T GetStatic<T>(string fieldName) => default(T);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
