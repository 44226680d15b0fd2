// Stands in for UnityEngine.AndroidJavaObject (calls into a Java class on Android). There is no Java here:
// the object remembers its class and each call is recorded in Calls as "Class.method(args)".
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static List<string> Calls = new List<string>();

		private string _className;

		public AndroidJavaObject(string className)
		{
			_className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Calls.Add($"{_className}.{methodName}({string.Join(", ", args)})");
		}
	}
}
