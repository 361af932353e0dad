using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	/// <summary>
	/// A group of settings rows: the rows added to it stack under its title, each as wide as the
	/// group, and the group is as tall as its title and rows.
	/// </summary>
	public class FNGroup : FNControl
	{
		public static int DefaultTitleHeight = FNCanvas.Scale(36);

		readonly FNLabel titleLabel;
		readonly bool showTitle;

		public FNGroup(FNCanvas canvas, string name, string title, bool showTitle) : base(canvas, name)
		{
			this.showTitle = showTitle;
			titleLabel = new FNLabel(canvas, name + "Title", title) { AutoSize = FNTextAutoSize.None, Visible = showTitle };
			Add(titleLabel);
		}

		public FNLabel TitleLabel { get { return titleLabel; } }

		/// <summary>
		/// Whether a group with no rows keeps a row's height of space under its title.
		/// </summary>
		public bool ShowEmptyItemArea { get; set; } = true;

		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				int top = showTitle ? DefaultTitleHeight : 0;
				titleLabel.Frame = new Rectangle(FNItem.DefaultPadding, 0, Width - FNItem.DefaultPadding * 2, top);
				int y = top;
				foreach (var control in controls.ToArray())
				{
					if (control != titleLabel && control.Visible)
					{
						control.Refresh(force);
						control.Frame = new Rectangle(0, y, Width, control.Height);
						y += control.Height;
					}
				}
				if (y == top && ShowEmptyItemArea)
					y += FNItem.DefaultMinimumHeight;
				Height = y;
				base.Refresh(force);
			}
		}
	}
}
