using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// A line of text. With AutoSize it sizes itself to its text on the axes asked whenever the
	/// text, the font or AutoSize change. Labels take no touches of their own.
	/// </summary>
	public class FNLabel : FNControl
	{
		string text;
		FNFont font;
		FNTextAutoSize autoSize = FNTextAutoSize.WidthHeight;

		public FNLabel(FNCanvas canvas, string name, string text = "") : base(canvas, name)
		{
			TouchEnabled = false;
			font = canvas.GetFont(0);
			Text = text;
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value ?? "";
				UpdateSize();
			}
		}

		public FNFont Font
		{
			get { return font; }
			set
			{
				font = value;
				UpdateSize();
			}
		}

		public Color TextColor { get; set; } = Color.Black;

		public FNTextAlignment Alignment { get; set; } = FNTextAlignment.MiddleLeft;

		public FNTextAutoSize AutoSize
		{
			get { return autoSize; }
			set
			{
				autoSize = value;
				UpdateSize();
			}
		}

		void UpdateSize()
		{
			var size = font.StringSize(text);
			SetNeedsRefresh();
			Size = new Size((autoSize & FNTextAutoSize.Width) != 0 ? size.Width : Width, (autoSize & FNTextAutoSize.Height) != 0 ? size.Height : Height);
		}
	}
}
