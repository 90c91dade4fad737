// Stand-in for UnityEngine.LayerMask (Unity engine): a bit mask of layers, set from an int and stored.
namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
	}
}
