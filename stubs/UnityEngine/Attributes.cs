// Stand-ins for Unity's serialization attributes SerializeField and HideInInspector, and UnityException.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public class UnityException : Exception { }
}
