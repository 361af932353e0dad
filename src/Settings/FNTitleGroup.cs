/*
 * Heading group that hides its empty item area and gives its title label centred black text in a
 * bold title font, at the given size when it is non-zero and at the default title size otherwise,
 * within the default group title height.
 */
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNTitleGroup : FNGroup
	{
		public static Color DefaultTextColor	= Color.Black;

		// Constructors and destructor.
		public FNTitleGroup(FNCanvas canvas, string name, string title, float fontSize = 0) : base(canvas, name, title, true)
		{
			// Override some characteristics: font, text color, and alignment.
			ShowEmptyItemArea = false;
			TitleLabel.Font = canvas.GetFont(fontSize != 0 ? fontSize : FNFont.DefaultTitleFontSize, true, false, false, true);
			TitleLabel.TextColor = DefaultTextColor;
			TitleLabel.Alignment = FNTextAlignment.Center;
			Height = FNGroup.DefaultTitleHeight;
		}
	}
}
