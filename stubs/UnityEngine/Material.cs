// Stand-in for UnityEngine.Material: records its main texture and the colours set on it by property name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Texture mainTexture { get; set; }
		public void SetColor(string name, Color color) { _colors[name] = color; }
	}
}
