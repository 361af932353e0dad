using System;
using System.Drawing;
using IxlaRel.OpenGL.Shared;

namespace IxlaRel.OpenGL.UI.Controls
{
    /// <summary>
    /// An object representing a horizontal menu bar with a line of single selection menu items.
    /// </summary>
    public class FNMenuBar : FNMenu
    {
        /// <summary>
        /// A standalone list, not yet in Controls; UpdateRightControls copies its contents into
        /// Controls whenever it changes.
        /// </summary>
        private FNControlList rightControls = new FNControlList(null);

        /// <summary>
        /// Initialize instances of FNMenuBar.
        /// </summary>
        /// <param name="canvas">The canvas that the menu belongs to.</param>
        /// <param name="name">The menu name.</param>
        /// <param name="items">The menu items.</param>
        public FNMenuBar(FNCanvas canvas, string name, FNMenuItemList items = null)
            : base(canvas, name, FNMenu.DefaultBarBackgroundColor, items)
        {
            // handle taps on the menu items
            itemTappedHandler = HandleItemTapped;

            // add the menu items
            itemsControlsList = Controls;
            // itemsControlsList must be set before AddItems, or the items would not be added.
            AddItems();

            // keep the item colors up to date
            this.items.ListChanged += UpdateItemColors;
            // Called once directly, because ListChanged fires only on later changes.
            UpdateItemColors(this, EventArgs.Empty);

            // track changes to the right controls
            rightControls.ListChanged += UpdateRightControls;

            // set the default height
            Height = FNMenu.DefaultHeight;
        }

        /// <summary>
        /// Refresh the list of menu items in the menu bar.
        /// </summary>
        /// <param name="force">True if refreshing is to be forced even if not needed.</param>
        public override void Refresh(bool force = false)
        {
            if (needsRefresh || force)
            {
                // A null handler means the bar is disposed, so layout is skipped.
                if (itemTappedHandler != null)
                {
                    // add the left menu items
                    int x = FNMenu.DefaultPadding / 2;
                    foreach (var item in items)
                    {
                        if (item.Visible)
                        {
                            // size the item to the minimum width needed (menu bar items never have icons or chevrons)
                            item.ShowIcon = false;
                            item.ShowChevron = false;
                            // Width is the title width plus one full padding; the bar itself
                            // starts half a padding in from the left.
                            item.Width = item.TitleLabel.Font.StringSize(item.Title).Width + FNMenu.DefaultPadding;

                            // set the location of the item
                            item.Location = new Point(x, (Height - item.Height) / 2);

                            // nudge to right for next item
                            x += item.Width;
                        }
                    }

                    // add the right controls
                    x = Width - FNMenu.DefaultPadding / 2;
                    // Right controls are laid out right to left, so the first one in the list sits
                    // at the far right.
                    foreach (var control in rightControls)
                    {
                        if (control.Visible)
                        {
                            // nudge to left for next control
                            x -= control.Width;

                            // set the location of the control
                            control.Location = new Point(x, (Height - control.Height) / 2);

                            // nudge to left for next control
                            x -= FNMenu.DefaultPadding;
                        }
                    }

                    base.Refresh(force);
                }
            }
        }

        /// <summary>
        /// Release any resources held.
        /// </summary>
        /// <param name="disposing">True if explicitly disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The same unsubscription also runs in the base Dispose; removing a handler that
                // is no longer attached is harmless for a C# event.
                if (canvasResizedHandler != null)
                    canvas.Resized -= canvasResizedHandler;
            }

            if (this.items != null)
            {
                this.items.ListChanged -= HandleListChanged;
                this.items.ListChanged -= UpdateItemColors;
            }
            this.items = null;
            this.canvasResizedHandler = null;
            this.itemTappedHandler = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handle touch inputs.
        /// </summary>
        /// <param name="input">The touch input to handle.</param>
        public override void HandleTouchInput(FNTouchInput input)
        {
            base.HandleTouchInput(input);

            // is this a down in the bar making other submenus close
            if (input.Action == FNInputAction.Down)
            {
                // Any press in the bar closes the open submenu, even when the press was on its own
                // item.
                if (subMenu != null)
                {
                    subMenu.RemoveItems();
                    canvas.HideModal(subMenu);
                    this.subMenu = null;
                }
            }
        }

        /// <summary>
        /// Handle key inputs.
        /// </summary>
        /// <param name="input">The key input to handle.</param>
        public override void HandleKeyInput(FNKeyInput input)
        {
            // handle arrow keys if there are no modifiers
            if (input.Modifiers == FNModifierKeys.None)
            {
                switch (input.Key)
                {
                    case FNKeyCode.Up:
                        break;
                    case FNKeyCode.Left:
                        // With one item or none, Left and Right do nothing, but the key is still
                        // consumed. With no selection, Left lands on the last item.
                        if (items.Count > 1)
                            SelectedIndex = (Math.Max(SelectedIndex, 0) + items.Count - 1) % items.Count;
                        input.Handled = true;
                        break;
                    case FNKeyCode.Right:
                        if (items.Count > 1)
                            SelectedIndex = (SelectedIndex + 1) % items.Count;
                        input.Handled = true;
                        break;
                    case FNKeyCode.Down:
                    case FNKeyCode.Enter:
                        var index = SelectedIndex;
                        // Down and Enter open the selected item's submenu and focus its first
                        // enabled entry.
                        if (index != -1)
                            ShowSubMenu(items[index], true);
                        input.Handled = true;
                        break;
                    case FNKeyCode.Escape:
                        canvas.FocusControl = null;
                        foreach (var item in items)
                            item.Selected = false;
                        input.Handled = true;
                        break;
                }
            }

            // if key not handled, pass it to the base class
            if (!input.Handled)
                base.HandleKeyInput(input);
        }

        /// <summary>
        /// Handle when an item is hovered over.
        /// </summary>
        /// <param name="item">The item that was hovered over.</param>
        public override void ItemHovered(FNMenuItem item)
        {
            // Hovering switches submenus only while one is already open, so hovering alone never
            // opens a menu.
            if (subMenu != null)
                ShowSubMenu(item);
        }

        /// <summary>
        /// Set the menu item colors.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected void UpdateItemColors(object sender, EventArgs e)
        {
            foreach (var item in items)
                item.TextColor = FNMenu.DefaultBarTextColor;
        }

        /// <summary>
        /// Update the list of controls to include all the right controls.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected void UpdateRightControls(object sender, EventArgs e)
        {
            // first remove all the right controls because we don't know when or how many were added before
            for (int i = this.controls.Count - 1; i >= 0; i--)
            {
                if (!(this.controls[i] is FNMenuItem))
                    this.controls.RemoveAt(i);
            }

            // add all the right controls again
            foreach (var control in rightControls)
                this.controls.Add(control);
            SetNeedsRefresh();
        }

        /// <summary>
        /// Handle when a menu item is tapped.
        /// </summary>
        /// <param name="sender">The tapped object.</param>
        /// <param name="e">The event data.</param>
        void HandleItemTapped(object sender, EventArgs e)
        {
            // ignore if we're animating something
            if (canvas.Animating)
                return;

            var item = sender as FNMenuItem;

            // if there already is a submenu for the item just tapped, then just close it
            if ((subMenu != null) && (subMenu.ParentItem == item))
            {
                subMenu.RemoveItems();
                canvas.HideModal(subMenu);
                this.subMenu = null;
            }

            // else pop up the new submenu
            else
                ShowSubMenu(item);
        }

        /// <summary>
        /// Show any submenu associated with a menu item.
        /// </summary>
        /// <param name="item">The menu item for which to show a submenu.</param>
        void ShowSubMenu(FNMenuItem item)
        {
            // An item with no children closes any open submenu instead of showing an empty one.
            if (item.Items.Count > 0)
                ShowSubMenu(item, false);
            else
            {
                if ((canvas != null) && (subMenu != null))
                {
                    subMenu.RemoveItems();
                    canvas.HideModal(subMenu);
                }
                subMenu = null;
            }
        }

        void ShowSubMenu(FNMenuItem item, bool selectFirstItem)
        {
            // make the specified item the selected one
            SelectedIndex = items.IndexOf(item);

            // update the selection state of all the popup items, and check if there are icons
            var showIcons = false;
            foreach (var popupItem in item.Items)
            {
                if (popupItem.Visible)
                {
                    // Every popup item is compared with the bar item, which is never among its own
                    // children, so this clears all child selections.
                    popupItem.Selected = (popupItem == item);
                    showIcons |= popupItem.ShowIcon;
                }
            }

            // if there isn't a submenu or if the submenu is for a different item
            if ((subMenu == null) || (subMenu.ParentItem != item))
            {
                // remove the current submenu if there is one
                if (subMenu != null)
                    canvas.HideModal(subMenu);

                // create the new submenu and show it
                subMenu = new FNMenuPopup(canvas, SUBMENU_NAME, item);
                subMenu.ShowIcons = showIcons;
                subMenu.Show(item, FNMenuSide.Bottom, FNMenuDirection.Right, false);

                // if requested, select the first enabled item
                if (selectFirstItem)
                {
                    foreach (var popupItem in item.Items)
                    {
                        if (popupItem.Visible && popupItem.Enabled)
                        {
                            popupItem.Selected = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the menu controls that go on the right side of the menu bar.
        /// </summary>
        public FNControlList RightControls { get { return rightControls; } }

        /// <summary>
        /// Close the menu bar.
        /// </summary>
        public void Close()
        {
            // close the popup menu if there is one
            if (subMenu != null)
            {
                canvas.HideModal(subMenu);
                canvas.FocusControl = null;
                this.subMenu = null;
            }
        }
    }
}
