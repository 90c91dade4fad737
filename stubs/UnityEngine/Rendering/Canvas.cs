// Stand-in for UnityEngine.Canvas (Unity engine, uGUI root): a placeholder component that draws nothing.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}
