using System;
using System.Drawing;

namespace IxlaRel.OpenGL.Shared
{
	/// <summary>
	/// A filled, optionally rounded rectangle drawn behind a control. The GL buffers it would fill
	/// belong to the renderer, which is not part of this build.
	/// </summary>
	public class FNRectangle : IDisposable
	{
		public FNRectangle(Rectangle frame, int cornerRadius, Color color)
		{
			Size = frame.Size;
			Color = color;
		}

		public Size Size { get; set; }
		public Color Color { get; set; }

		public void Refresh(bool force = false)
		{
		}

		public void Dispose()
		{
		}
	}
}
