// Stand-in for small Unity engine enums and attributes (Unity engine): values and editor metadata only.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum ThreadPriority { Low = 0, Normal = 2 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
	/// <summary>
	/// Unity also has Sphere, Cylinder, Cube, Plane and Quad; this stub has Capsule only.
	/// </summary>
	public enum PrimitiveType { Capsule = 1 }

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
