// Stand-in for UnityEngine.LayerMask (Unity engine): a bit mask of layers, converted from and to int.
namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

		public static implicit operator int(LayerMask mask) => mask.value;
	}
}
