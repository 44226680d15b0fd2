// Stand-ins for UnityEngine.Texture and Texture2D: blank art, or a small pixel grid made in code.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height)
		{
			_pixels = new Color[width * height];
			this.width = width;
			this.height = height;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = _pixels[(y + j) * width + x + i];
			return block;
		}
		public void SetPixels(Color[] colors) { colors.CopyTo(_pixels, 0); }
		/// <summary>
		/// This does nothing in this stub; in Unity, Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}
}
