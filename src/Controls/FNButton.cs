using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// A titled button sized to its title; a tap raises Tapped.
	/// </summary>
	public class FNButton : FNControl
	{
		public static Color DefaultBackgroundColor = Color.FromArgb(0xdf, 0xdf, 0xdf);
		public static int DefaultHeight = FNCanvas.Scale(32);
		public static int DefaultPadding = FNCanvas.Scale(10);

		readonly FNLabel titleLabel;

		public FNButton(FNCanvas canvas, string name, string title) : base(canvas, name)
		{
			titleLabel = new FNLabel(canvas, name + "Title", title);
			Add(titleLabel);
			BackgroundColor = DefaultBackgroundColor;
			Size = new Size(titleLabel.Width + DefaultPadding * 2, Math.Max(DefaultHeight, titleLabel.Height));
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				titleLabel.Center = new Point(Width / 2, Height / 2);
				base.Refresh(force);
			}
		}
	}

	/// <summary>
	/// A tab of a tab bar; a tap raises Tapped.
	/// </summary>
	public class FNTab : FNButton
	{
		public FNTab(FNCanvas canvas, string name, string title) : base(canvas, name, title)
		{
		}
	}
}
