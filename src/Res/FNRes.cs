using IxlaRel.OpenGL.Graphics;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.Res
{
	/// <summary>
	/// The library's resources: the spoken commands, and its images (the art is missing, so they
	/// are blank placeholders of a plain size).
	/// </summary>
	public static class FNRes
	{
		public static class Str
		{
			public const string ScrollDown = "Scroll Down";
			public const string ScrollUp = "Scroll Up";
			public const string ShowTooltips = "Show Tooltips";
			public const string HideTooltips = "Hide Tooltips";
		}

		public static class Image
		{
			public static readonly FNBitmap SmallHorizontalSliderFill = new FNBitmap(FNCanvas.Scale(16), FNCanvas.Scale(6));
			public static readonly FNBitmap SmallVerticalSliderFill = new FNBitmap(FNCanvas.Scale(6), FNCanvas.Scale(16));
		}
	}
}
