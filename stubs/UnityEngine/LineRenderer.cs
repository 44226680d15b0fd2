// Stand-in for UnityEngine.LineRenderer: records its points.
namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];

		public int positionCount
		{
			get { return _positions.Length; }
			set { System.Array.Resize(ref _positions, value); }
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
	}
}
