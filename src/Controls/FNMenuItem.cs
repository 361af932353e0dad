using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// A row of a menu: its title, highlighted while selected, and the items of its own submenu.
	/// Hovering over it tells its menu; a tap raises Tapped.
	/// </summary>
	public class FNMenuItem : FNControl
	{
		readonly FNLabel titleLabel;
		bool selected;

		public FNMenuItem(FNCanvas canvas, string name, string title) : base(canvas, name)
		{
			titleLabel = new FNLabel(canvas, name + "Title", title);
			Add(titleLabel);
			Size = new Size(titleLabel.Width + FNMenu.DefaultPadding, FNMenu.DefaultHeight);
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		public FNLabel TitleLabel { get { return titleLabel; } }

		public Color TextColor
		{
			get { return titleLabel.TextColor; }
			set { titleLabel.TextColor = value; }
		}

		public bool Selected
		{
			get { return selected; }
			set
			{
				selected = value;
				BackgroundColor = value ? FNMenu.DefaultSelectedBackgroundColor : Color.Transparent;
				SetNeedsRefresh();
			}
		}

		/// <summary>
		/// The menu the item is shown in.
		/// </summary>
		public FNMenu Menu { get; set; }

		/// <summary>
		/// The items of the item's submenu.
		/// </summary>
		public FNMenuItemList Items { get; } = new FNMenuItemList();

		/// <summary>
		/// Whether a square the row's height is kept for an icon before the title.
		/// </summary>
		public bool ShowIcon { get; set; }

		/// <summary>
		/// Whether room is kept after the title for the chevron of a submenu.
		/// </summary>
		public bool ShowChevron { get; set; }

		public override void HandleMouseInput(FNMouseInput input)
		{
			if (input.Action == FNInputAction.Hover)
			{
				Menu?.ItemHovered(this);
				input.Handled = true;
			}
		}

		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				titleLabel.Location = new Point((ShowIcon ? Height : 0) + FNMenu.DefaultPadding / 2, (Height - titleLabel.Height) / 2);
				base.Refresh(force);
			}
		}
	}

	/// <summary>
	/// A list of menu items that tells of every change.
	/// </summary>
	public class FNMenuItemList : Collection<FNMenuItem>
	{
		public event EventHandler ListChanged;

		protected override void InsertItem(int index, FNMenuItem item)
		{
			base.InsertItem(index, item);
			ListChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			ListChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
