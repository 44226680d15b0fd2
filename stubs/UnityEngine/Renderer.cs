// Stand-ins for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer: record their materials (a blank one until set).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] _materials;

		public Material[] materials
		{
			get
			{
				if (_materials == null || _materials.Length == 0) _materials = new Material[] { new Material() };
				return _materials;
			}
			set { _materials = value; }
		}
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds { get; set; }
	}
}
