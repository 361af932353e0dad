using System.Collections.Generic;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// The state a control is drawn with: its origin and the scissor rectangle, both in canvas
	/// coordinates. No GL call is made; Drawn records each control drawn in the frame, in order.
	/// </summary>
	public class FNDrawState
	{
		public Rectangle Scissor;
		public Point Origin;

		public FNDrawState(List<FNControl> drawn, Point origin, Rectangle scissor)
		{
			Drawn = drawn;
			Origin = origin;
			Scissor = scissor;
		}

		public List<FNControl> Drawn { get; }
	}
}
