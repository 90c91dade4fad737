// Stand-in for UnityEngine.UnityException (Unity engine): the exception type the engine's services throw.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
	}
}
