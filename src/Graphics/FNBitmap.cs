using System.Drawing;

namespace IxlaRel.OpenGL.Graphics
{
	/// <summary>
	/// A bitmap of a given size; its pixels are the renderer's.
	/// </summary>
	public class FNBitmap
	{
		public FNBitmap(int width, int height)
		{
			Size = new Size(width, height);
		}

		public Size Size { get; }
		public int Width { get { return Size.Width; } }
		public int Height { get { return Size.Height; } }
	}

	/// <summary>
	/// The part of a bitmap that stays unstretched when the bitmap is stretched to a control's size.
	/// </summary>
	public class FNRectangleInsets
	{
		public FNRectangleInsets(Size size)
		{
			Size = size;
		}

		public Size Size { get; }
	}
}
