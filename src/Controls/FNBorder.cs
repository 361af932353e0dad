using System.Drawing;
using System.Numerics;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// A border drawn around a control, each side with its own width. Drawing is the renderer's.
	/// </summary>
	public class FNBorder
	{
		readonly FNControl control;

		public FNBorder(FNControl control, int width, Color color)
		{
			this.control = control;
			Color = color;
			SetWidth(width, width, width, width);
		}

		public Color Color { get; set; }
		public int LeftWidth { get; private set; }
		public int RightWidth { get; private set; }
		public int TopWidth { get; private set; }
		public int BottomWidth { get; private set; }

		public void SetWidth(int left, int right, int top, int bottom)
		{
			LeftWidth = left;
			RightWidth = right;
			TopWidth = top;
			BottomWidth = bottom;
			control.SetNeedsRefresh();
		}

		public void Draw(Matrix4x4 modelViewMatrix)
		{
		}
	}
}
