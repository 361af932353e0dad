using System;
using System.Drawing;
using IxlaRel.OpenGL.Shared;

namespace IxlaRel.OpenGL.UI.Controls
{
    /// <summary>
    /// An object representing a menu.
    /// </summary>
    public class FNMenu : FNControl
    {
        /// <summary>
        /// The default bar background color.
        /// </summary>
        public static Color DefaultBarBackgroundColor = Color.FromArgb(0xa7, 0xa7, 0xa7);

        /// <summary>
        /// The default popup background color.
        /// </summary>
        public static Color DefaultPopupBackgroundColor = Color.FromArgb(0xdf, 0xdf, 0xdf);

        /// <summary>
        /// The default selected background color.
        /// </summary>
        public static Color DefaultSelectedBackgroundColor = Color.FromArgb(0x51, 0x8c, 0xea);

        /// <summary>
        /// The default icon background color.
        /// </summary>
        public static Color DefaultIconBackgroundColor = Color.FromArgb(0xec, 0xec, 0xec);

        /// <summary>
        /// The default overlay color.
        /// </summary>
        public static Color DefaultOverlayColor = Color.Transparent;

        /// <summary>
        /// The default bar text color.
        /// </summary>
        public static Color DefaultBarTextColor = Color.Black;

        /// <summary>
        /// The default popup text color.
        /// </summary>
        public static Color DefaultPopupTextColor = Color.Black;

        /// <summary>
        /// The default popup selected text color.
        /// </summary>
        public static Color DefaultPopupSelectedTextColor = Color.White;

        /// <summary>
        /// The default line color.
        /// </summary>
        public static Color DefaultLineColor = Color.FromArgb(0xc3, 0xc3, 0xc3);

        /// <summary>
        /// The default border color.
        /// </summary>
        public static Color DefaultBorderColor = Color.FromArgb(0xa7, 0xa7, 0xa7);

        /// <summary>
        /// The default menu height.
        /// </summary>
        public static int DefaultHeight = FNCanvas.Scale(32);

        /// <summary>
        /// The default menu horizontal padding.
        /// </summary>
        public static int DefaultPadding = FNCanvas.Scale(14);

        /// <summary>
        /// The name to give submenu FNMenus.
        /// </summary>
        protected const string SUBMENU_NAME = "submenu";

        /// <summary>
        /// The list of menu items.
        /// </summary>
        protected FNMenuItemList items = null;

        /// <summary>
        /// A list that will either be Controls (for root menus) or subMenu.Controls (for submenus).
        /// </summary>
        protected FNControlList itemsControlsList = null;

        /// <summary>
        /// Handler for the canvas Resized event.
        /// </summary>
        protected EventHandler canvasResizedHandler = null;

        /// <summary>
        /// Handler for the item Tapped event.
        /// </summary>
        protected EventHandler itemTappedHandler = null;

        /// <summary>
        /// Get the sub-menu popup (if any) showing the items of the selected item in this root menu.
        /// </summary>
        protected FNMenuPopup subMenu = null;

        /// <summary>
        /// Initialize instances of FNMenu.
        /// </summary>
        /// <param name="canvas">The canvas that the menu belongs to.</param>
        /// <param name="name">The menu name.</param>
        /// <param name="backgroundColor">The background color.</param>
        public FNMenu(FNCanvas canvas, string name, Color backgroundColor, FNMenuItemList items = null)
            : base(canvas, name)
        {
            // save the background color
            BackgroundColor = backgroundColor;

            // save or create the list of menu items
            this.items = items ?? new FNMenuItemList();
            // Any change to the list rebuilds every item control from scratch.
            this.items.ListChanged += HandleListChanged;

            // handle the case of the canvas changing size
            canvasResizedHandler = HandleCanvasSizeChanged;
            // The menu stays subscribed to canvas resize until it is disposed with disposing set
            // to true.
            canvas.Resized += canvasResizedHandler;

            CleanupAutomationObjects();
        }

        /// <summary>
        /// Release any resources held.
        /// </summary>
        /// <param name="disposing">True if explicitly disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (canvasResizedHandler != null)
                    canvas.Resized -= canvasResizedHandler;
            }

            // A caller's list outlives the menu, so the menu stops listening to it.
            if (this.items != null)
                this.items.ListChanged -= HandleListChanged;
            this.items = null;
            this.subMenu = null;
            this.itemsControlsList = null;
            this.canvasResizedHandler = null;
            this.itemTappedHandler = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Get the menu items.
        /// </summary>
        public FNMenuItemList Items { get { return this.items; } }

        /// <summary>
        /// Get or set the index of the selected item.  Set to -1 to deselect all items.
        /// </summary>
        public int SelectedIndex
        {
            // Returns the first selected item, or -1 when none is selected or the list is gone.
            get
            {
                if (items != null)
                {
                    for (var i = 0; i < this.items.Count; i++)
                    {
                        if (this.items[i].Selected)
                            return i;
                    }
                }
                return -1;
            }

            set
            {
                // -1 deselects every item; other out-of-range values leave the selection
                // unchanged. Setting a value throws if items is null.
                if ((value >= -1) && (value < items.Count))
                {
                    for (var i = 0; i < this.items.Count; i++)
                        this.items[i].Selected = (i == value);
                }
            }
        }

        /// <summary>
        /// Get the sub-menu popup (if any) showing the items of the selected item in this root menu.
        /// </summary>
        public FNMenuPopup SubMenu
        {
            get { return subMenu; }
            set { subMenu = value; }
        }

        /// <summary>
        /// Handle when the canvas changes size
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected void HandleCanvasSizeChanged(object sender, EventArgs e)
        {
            SetNeedsRefresh();
        }

        /// <summary>
        /// Handle when something changes in the list of menu items.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected void HandleListChanged(object sender, EventArgs e)
        {
            // Items are removed before being added again, so an item never gets the tapped handler
            // twice.
            RemoveItems();
            AddItems();
            SetNeedsRefresh();
        }

        /// <summary>
        /// Add the list of menu items as controls.
        /// </summary>
        protected void AddItems()
        {
            // Submenus and bars set itemsControlsList themselves; until they do, items are not
            // added as controls.
            if (this.itemsControlsList != null)
            {
                foreach (var item in items)
                {
                    itemsControlsList.Add(item);
                    item.Menu = this;
                    // If itemTappedHandler is still null here, no handler is attached.
                    item.Tapped += itemTappedHandler;
                }
            }
        }

        /// <summary>
        /// Remove the list of menu items as controls.
        /// </summary>
        public void RemoveItems()
        {
            if (this.itemsControlsList != null)
            {
                // Iterating backwards lets items be removed by index without skipping any. Only
                // menu items are removed, so other controls stay.
                for (var i = this.itemsControlsList.Count - 1; i >= 0; i--)
                {
                    if (this.itemsControlsList[i] is FNMenuItem)
                    {
                        var item = (FNMenuItem) (this.itemsControlsList[i]);
                        this.itemsControlsList.Remove(item);
                        item.Menu = null;
                        item.Tapped -= itemTappedHandler;
                    }
                }
            }
        }

        /// <summary>
        /// Remove all the submenus associated with this menu.
        /// </summary>
        protected void RemoveSubMenus()
        {
            if (canvas != null)
            {
                var menuIndex = canvas.RootControl.Controls.IndexOf(this);
                if (menuIndex != -1)
                {
                    // Popups are assumed to be stacked above this menu in the root controls, so
                    // only entries after its own index are checked.
                    for (var i = canvas.RootControl.Controls.Count - 1; i >= menuIndex + 1; i--)
                    {
                        var menu = (canvas.RootControl.Controls[i] as FNMenuPopup);
                        if (menu != null)
                        {
                            canvas.RootControl.Controls.RemoveAt(i);
                            // Items are deselected before disposal so that no stale highlight
                            // remains if the items are shown again.
                            foreach (var item in menu.Items)
                                item.Selected = false;
                            menu.Dispose();
                            SetNeedsRefresh();
                        }
                    }
                }
            }
            this.subMenu = null;
        }

        /// <summary>
        /// Handle when an item is hovered over.
        /// </summary>
        /// <param name="item">The item that was hovered over.</param>
        public virtual void ItemHovered(FNMenuItem item)
        {
        }
    }
}
