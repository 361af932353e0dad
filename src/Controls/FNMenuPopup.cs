using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	public enum FNMenuSide
	{
		Bottom,
		Right
	};

	/// <summary>
	/// The way a popup extends from its anchor.
	/// </summary>
	public enum FNMenuDirection
	{
		Right
	};

	/// <summary>
	/// A popup menu showing the items of its parent item in a column. A tap (or Enter) on an item
	/// with items of its own opens that item's popup beside it; on any other item it closes the
	/// popups. Up and Down move the selection over the visible, enabled items; Escape closes it.
	/// </summary>
	public class FNMenuPopup : FNMenu
	{
		public FNMenuPopup(FNCanvas canvas, string name, FNMenuItem parentItem)
			: base(canvas, name, DefaultPopupBackgroundColor, parentItem.Items)
		{
			ParentItem = parentItem;
			CanFocus = true;
			itemTappedHandler = HandleItemTapped;
			itemsControlsList = Controls;
			AddItems();
		}

		public FNMenuItem ParentItem { get; }

		/// <summary>
		/// Whether the items keep room for icons.
		/// </summary>
		public bool ShowIcons { get; set; }

		/// <summary>
		/// Lays the visible items out in a column as wide as the widest and takes the size they need.
		/// </summary>
		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				int width = 0, height = 0;
				foreach (var item in items)
				{
					item.ShowIcon = ShowIcons;
					item.ShowChevron = item.Items.Count > 0;
					item.TextColor = DefaultPopupTextColor;
					int itemWidth = item.TitleLabel.Font.StringSize(item.Title).Width + DefaultPadding + (ShowIcons ? DefaultHeight : 0) + (item.ShowChevron ? DefaultPadding : 0);
					width = Math.Max(width, itemWidth);
				}
				foreach (var item in items)
				{
					if (item.Visible)
					{
						item.Frame = new Rectangle(0, height, width, DefaultHeight);
						height += DefaultHeight;
					}
				}
				Size = new Size(width, height);
				base.Refresh(force);
			}
		}

		/// <summary>
		/// Places the popup at the given side of the anchor, extending to the right, shows it above
		/// everything and gives it the keyboard focus. No animation runs.
		/// </summary>
		public void Show(FNControl anchor, FNMenuSide side, FNMenuDirection direction, bool animated)
		{
			var location = canvas.CanvasLocation(anchor);
			if (side == FNMenuSide.Bottom)
				location.Y += anchor.Height;
			else
				location.X += anchor.Width;
			Location = location;
			canvas.ShowModal(this);
			HasFocus = true;
		}

		public override void HandleKeyInput(FNKeyInput input)
		{
			if (input.Modifiers == FNModifierKeys.None)
			{
				switch (input.Key)
				{
					case FNKeyCode.Up:
					case FNKeyCode.Down:
						MoveSelection(input.Key == FNKeyCode.Down ? 1 : -1);
						input.Handled = true;
						break;
					case FNKeyCode.Enter:
						if (SelectedIndex != -1)
							items[SelectedIndex].Tap();
						input.Handled = true;
						break;
					case FNKeyCode.Escape:
						Close();
						input.Handled = true;
						break;
				}
			}
			if (!input.Handled)
				base.HandleKeyInput(input);
		}

		/// <summary>
		/// Selects the next visible, enabled item in the direction, wrapping around.
		/// </summary>
		void MoveSelection(int step)
		{
			int count = items.Count;
			int start = SelectedIndex != -1 ? SelectedIndex : (step > 0 ? -1 : count);
			for (int i = 1; i <= count; i++)
			{
				int index = ((start + step * i) % count + count) % count;
				if (items[index].Visible && items[index].Enabled)
				{
					SelectedIndex = index;
					return;
				}
			}
		}

		/// <summary>
		/// Closes this popup and those opened from it; the popup of a menu bar closes the bar's menu.
		/// </summary>
		public void Close()
		{
			var parentMenu = ParentItem.Menu;
			if (parentMenu is FNMenuBar bar)
				bar.Close();
			else
			{
				canvas.HideModal(this);
				if (parentMenu != null)
				{
					parentMenu.SubMenu = null;
					parentMenu.HasFocus = true;
				}
			}
		}

		void HandleItemTapped(object sender, EventArgs e)
		{
			var item = (FNMenuItem)sender;
			if (item.Items.Count > 0)
			{
				RemoveSubMenus();
				SelectedIndex = items.IndexOf(item);
				subMenu = new FNMenuPopup(canvas, SUBMENU_NAME, item);
				subMenu.Show(item, FNMenuSide.Right, FNMenuDirection.Right, false);
			}
			else
			{
				var popup = this;
				while (popup.ParentItem.Menu is FNMenuPopup parentPopup)
					popup = parentPopup;
				popup.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// the items belong to the parent item, so they leave before the controls are disposed
			if (disposing)
				RemoveItems();
			base.Dispose(disposing);
		}
	}
}
