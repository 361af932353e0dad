using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// A font's metrics. The glyphs are the renderer's, so text is measured with plain metrics: a
	/// line is 1.25 times the size high and each character half the size wide (bold 0.55).
	/// </summary>
	public class FNFont
	{
		public static float DefaultFontSize = 16;
		public static float DefaultTitleFontSize = 20;

		public FNFont(float size, bool bold = false, bool underline = false, bool italic = false)
		{
			Size = size;
			Bold = bold;
			Underline = underline;
			Italic = italic;
		}

		public float Size { get; }
		public bool Bold { get; }
		public bool Underline { get; }
		public bool Italic { get; }

		public int Height { get { return (int)Math.Ceiling(Size * 1.25f); } }

		public Size StringSize(string text)
		{
			return new Size((int)Math.Ceiling((text ?? "").Length * Size * (Bold ? 0.55f : 0.5f)), Height);
		}
	}
}
