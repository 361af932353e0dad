/*
 * Builds labels that take their font from the canvas and a chosen auto-size mode; the shorter
 * overload hands the longer one width-and-height sizing, with neither underline nor italic.
 */
namespace IxlaRel.OpenGL.UI.Controls
{
	public static class FNUtils
	{
		/// <summary>
		/// Create a label that sizes itself to its text.
		/// </summary>
		public static FNLabel CreateLabel(FNCanvas canvas, string name, string text, bool bold)
		{
			return CreateLabel(canvas, name, text, FNTextAutoSize.WidthHeight, bold, false, false);
		}

		public static FNLabel CreateLabel(FNCanvas canvas, string name, string text, FNTextAutoSize autoSize, bool bold, bool underline, bool italic)
		{
			var label = new FNLabel(canvas, name, text);
			label.Font = canvas.GetFont(0, bold, underline, italic);
			label.AutoSize = autoSize;
			return label;
		}
	}
}
