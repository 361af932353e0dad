using IxlaRel.OpenGL.UI.Controls;
using IxlaRel.OpenGL.UI.Settings;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    /// <summary>
    /// Supports a RealWear UI view.
    /// </summary>
    public class RwView
    {
        private const string TAG = "RealWearSupport";

        /// <summary>
        /// Next ID for a new view.
        /// </summary>
        private static int nextId = 1;

        /// <summary>
        /// Owns tooltip state, the shared canvas and help and modal updates for all views.
        /// </summary>
        private RwViewManager rwViewManager;
        /// <summary>
        /// View manager.
        /// </summary>
        internal RwViewManager RwViewMgr => rwViewManager;

        private Context context;
        /// <summary>
        /// Context for this view.
        /// </summary>
        internal Context Context => context;

        private RwView rwParentView;
        private ViewGroup viewsContainer;
        /// <summary>
        /// Tracks whether rootLayout is currently attached, so add and remove happen once each.
        /// </summary>
        private bool inViewsContainer;

        private RelativeLayout rootLayout;
        /// <summary>
        /// The root layout to use for RealWear Pages.
        /// </summary>
        internal RelativeLayout RootLayout => rootLayout;

        private FNControl fnRootControl;
        private bool hidden;
        private bool obscured;

        /// <summary>
        /// Each name is combined with an id into the root layout's content description.
        /// </summary>
        private string name = "";
        /// <summary>
        /// Name of the view.
        /// </summary>
        internal string Name => name;

        private List<RwControl> rwControls = new List<RwControl>();
        private List<RwView> rwChildViews = new List<RwView>();

        private bool modal;
        /// <summary>
        /// Indicates whether the view is modal.
        /// </summary>
        internal bool Modal => modal;

        /// <summary>
        /// Help commands for the RealWear Assistant on-line help support.
        /// </summary>
        private List<string> helpInfoCommands = new List<string>();
        /// <summary>
        /// Returns the live list, not a copy; it may hold duplicates if two controls share a
        /// command.
        /// </summary>
        internal List<string> HelpInfo => helpInfoCommands;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="rwViewManager"></param>
        /// <param name="context"></param>
        /// <param name="name"></param>
        /// <param name="viewsContainer"></param>
        /// <param name="fnRootControl"></param>
        /// <param name="hidden"></param>
        /// <param name="modal"></param>
        internal RwView(RwViewManager rwViewManager, Context context, string name, ViewGroup viewsContainer, FNControl fnRootControl, bool hidden, bool modal)
        {
            this.rwViewManager = rwViewManager;
            this.context = context;
            this.name = name;
            this.viewsContainer = viewsContainer;
            this.fnRootControl = fnRootControl;
            this.hidden = hidden;
            this.modal = modal;

            // the RealWear Assistant keeps on-line help info on a per content description basis, and caches the results,
            // so make the root layout content description unique so that the HF info isn't cached from view to view
            rootLayout = new RelativeLayout(context);
            // nextId is static and only increases, so even views with the same name get distinct
            // descriptions, e.g. "rwviewmain1" and "rwviewmain2".
            rootLayout.ContentDescription = $"rwview{name}{nextId}"; nextId++;
            rootLayout.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
        }

        /// <summary>
        /// Indicates whether the view is visible and not obscured.
        /// </summary>
        public bool ShowView => Visible && !obscured;

        /// <summary>
        /// Indicates whether the view is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (!hidden)
                {
                    // With no root control the view counts as visible; otherwise the control must
                    // be both visible and enabled.
                    if (fnRootControl != null ? fnRootControl.Visible && fnRootControl.Enabled : true)
                    {
                        if (rwParentView == null)
                            return true;
                        // A parent that is hidden or obscured hides all of its descendants.
                        return rwParentView.ShowView;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Registers a FNControl with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnControl"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwButton RegisterControl(string name, FNControl fnControl, string command = null, bool hfOverlay = true, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, TextOrientation orientation = TextOrientation.Right)
        {
            // A null control is ignored and null is returned; every Register method except
            // RegisterCommand does this.
            if (fnControl == null)
                return null;
            // The generic wrapper gets no active check.
            RwButton rwButton = new RwButton(name, this, new RwFnControlWrapper(fnControl, null), command, hfOverlay, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), orientation);
            rwControls.Add(rwButton);
            return rwButton;
        }

        /// <summary>
        /// Registers a FNButton with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnButton"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwButton RegisterButton(string name, FNButton fnButton, string command = null, bool hfOverlay = true, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, TextOrientation orientation = TextOrientation.Right)
        {
            if (fnButton == null)
                return null;
            RwButton rwButton = new RwButton(name, this, new RwFnButtonWrapper(fnButton), command, hfOverlay, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), orientation);
            rwControls.Add(rwButton);
            return rwButton;
        }

        /// <summary>
        /// Registers a FNCommand with the RealWear UI. FNCommands do not provide a way to determine the background image.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnControl"></param>
        /// <param name="action"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="activeCheck"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwButton RegisterCommand(string name, FNControl fnControl, Action action, string command, bool hfOverlay = false, bool hfPersist = false, bool supportTooltips = true, Func<bool> activeCheck = null, int dx = 0, int dy = 0, TextOrientation orientation = TextOrientation.Right)
        {
            // RegisterCommand accepts a null fnControl; the control base then skips linking back
            // to it.
            RwButton rwButton = new RwButton(name, this, new RwFnCommandWrapper(fnControl, action, activeCheck), command, hfOverlay, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), orientation);
            rwControls.Add(rwButton);
            return rwButton;
        }

        /// <summary>
        /// Registers a FNTab with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnTab"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwButton RegisterTab(string name, FNTab fnTab, string command = null, bool hfOverlay = true, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, TextOrientation orientation = TextOrientation.Right)
        {
            if (fnTab == null)
                return null;
            RwButton rwButton = new RwButton(name, this, new RwFnTabWrapper(fnTab), command, hfOverlay, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), orientation);
            rwControls.Add(rwButton);
            return rwButton;
        }

        /// <summary>
        /// Registers a FNTextInput with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnTextInput"></param>
        /// <param name="command"></param>
        /// <param name="numberType"></param>
        /// <param name="passwordType"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="editdx"></param>
        /// <param name="editdy"></param>
        /// <param name="orientation"></param>
        /// <param name="refreshUiOnEdit"></param>
        /// <returns></returns>
        public RwTextInput RegisterTextInput(string name, FNTextInput fnTextInput, string command, bool numberType = false, bool passwordType = false, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, int editdx = 0, int editdy = 0, TextOrientation orientation = TextOrientation.Right, bool refreshUiOnEdit = false)
        {
            if (fnTextInput == null)
                return null;
            RwTextInput rwTextInput = new RwTextInput(name, this, new RwFnTextInputWrapper(fnTextInput), command, numberType, passwordType, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), new System.Drawing.Point(editdx, editdy), orientation, refreshUiOnEdit);
            rwControls.Add(rwTextInput);
            return rwTextInput;
        }

        /// <summary>
        /// Registers a FNItem with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnItem"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwButton RegisterItem(string name, FNItem fnItem, string command = null, bool hfOverlay = true, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, TextOrientation orientation = TextOrientation.Right)
        {
            if (fnItem == null)
                return null;
            RwButton rwButton = new RwButton(name, this, new RwFnItemWrapper(fnItem), command, hfOverlay, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), orientation);
            rwControls.Add(rwButton);
            return rwButton;
        }

        /// <summary>
        /// Registers a FNSwitchItem with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnSwitchItem"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwButton RegisterSwitchItem(string name, FNSwitchItem fnSwitchItem, string command = null, bool hfOverlay = true, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, TextOrientation orientation = TextOrientation.Right)
        {
            if (fnSwitchItem == null)
                return null;
            RwButton rwButton = new RwButton(name, this, new RwFnSwitchItemWrapper(fnSwitchItem), command, hfOverlay, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), orientation);
            rwControls.Add(rwButton);
            return rwButton;
        }

        /// <summary>
        /// Registers a FNInputItem with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnInputItem"></param>
        /// <param name="command"></param>
        /// <param name="numberType"></param>
        /// <param name="passwordType"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="editdx"></param>
        /// <param name="editdy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwTextInput RegisterTextInputItem(string name, FNInputItem fnInputItem, string command, bool numberType = false, bool passwordType = false, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, int editdx = -250, int editdy = 0, TextOrientation orientation = TextOrientation.Left)
        {
            if (fnInputItem == null)
                return null;
            // Item inputs default the edit field 250 pixels left of the button, with the label on
            // the left; refresh-on-edit is always off here.
            RwTextInput rwTextInput = new RwTextInput(name, this, new RwFnTextInputItemWrapper(fnInputItem), command, numberType, passwordType, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), new System.Drawing.Point(editdx, editdy), orientation, false);
            rwControls.Add(rwTextInput);
            return rwTextInput;
        }

        /// <summary>
        /// Registers a FNVerticalMultiSwitchItem with the RealWear UI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fnVerticalMultiSwitchItem"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public RwButton RegisterMultiSwitchItem(string name, FNVerticalMultiSwitchItem fnVerticalMultiSwitchItem, string command = null, bool hfOverlay = true, bool hfPersist = false, bool supportTooltips = true, int dx = 0, int dy = 0, TextOrientation orientation = TextOrientation.Right)
        {
            if (fnVerticalMultiSwitchItem == null)
                return null;
            RwButton rwButton = new RwButton(name, this, new RwFnVerticalMultiSwitchItemWrapper(fnVerticalMultiSwitchItem), command, hfOverlay, hfPersist, supportTooltips, new System.Drawing.Point(dx, dy), orientation);
            rwControls.Add(rwButton);
            return rwButton;
        }

        /// <summary>
        /// Removes a FNControl from the RealWear UI.
        /// </summary>
        /// <param name="fnControl"></param>
        public void RemoveControl(FNControl fnControl)
        {
            if (fnControl == null)
            {
                return;
            }
            // Iterates backwards so RemoveAt does not skip elements, and removes every control
            // bound to the same fnControl.
            for (int i = rwControls.Count - 1; i >= 0; i--)
            {
                RwControl rwControl = rwControls[i];
                if (rwControl.FnControlWrapper.FnControl == fnControl)
                {
                    // Remove detaches native views and help entries before the entry is dropped
                    // from the list.
                    rwControl.Remove();
                    rwControls.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes all controls from the RealWear UI.
        /// </summary>
        public void ClearControls()
        {
            foreach (RwControl rwControl in rwControls)
            {
                rwControl.Remove();
            }
            rwControls.Clear();
        }

        /// <summary>
        /// Sets the views container for the RealWear UI.
        /// </summary>
        /// <param name="viewsContainer"></param>
        public void SetViewsContainer(ViewGroup viewsContainer)
        {
            if (this.viewsContainer != viewsContainer)
            {
                // Detach from the old container first, then Refresh reattaches to the new one if
                // the view is shown.
                RemoveFromViewsContainer();
                this.viewsContainer = viewsContainer;
                Refresh();
            }
        }

        /// <summary>
        /// Updates the tooltips state for all controls.
        /// </summary>
        /// <param name="enabled"></param>
        internal void UpdateTooltipsState(bool enabled)
        {
            foreach (RwControl rwControl in rwControls)
            {
                rwControl.UpdateTooltipsState(enabled);
            }
        }

        /// <summary>
        /// Adds a child view to the RealWear UI.
        /// </summary>
        /// <param name="childView"></param>
        public void AddChildView(RwView childView)
        {
            // A duplicate add is ignored, so a child appears only once and its refresh is not
            // repeated.
            if (rwChildViews.Contains(childView))
            {
                return;
            }
            rwChildViews.Add(childView);
            // Setting the parent makes the child's visibility depend on this view's ShowView.
            childView.rwParentView = this;
        }

        /// <summary>
        /// Removes a child view from the RealWear UI.
        /// </summary>
        /// <param name="childView"></param>
        public void RemoveChildView(RwView childView)
        {
            // The parent link is cleared only if the child really belonged to this view.
            if (rwChildViews.Remove(childView))
            {
                childView.rwParentView = null;
            }
        }

        /// <summary>
        /// Determines if this view has the specified child view.
        /// </summary>
        /// <param name="childView"></param>
        /// <returns></returns>
        public bool HasChild(RwView childView)
        {
            return rwChildViews.Contains(childView);
        }

        /// <summary>
        /// Logs this control to the log file.
        /// </summary>
        /// <param name="margin"></param>
        public void LogView(int margin = 0)
        {
            // Child controls and views are logged below with four extra spaces of indent per
            // level.
            string str = $"[{GetType().Name}] Name: '{name}', fnRootControl: {(fnRootControl != null ? "yes" : "no")}, rwParentView: {(rwParentView != null ? rwParentView.Name : "<none>")}, modal: {modal}, hidden: {hidden}, obscured: {obscured}, ShowView: {ShowView}";
            for (int i = 0; i < margin; i++)
                str = " " + str;
            Log.Debug(TAG, str);

            foreach (RwControl rwControl in rwControls)
            {
                rwControl.LogControl(margin + 4);
            }

            foreach (RwView rwView in rwChildViews)
            {
                rwView.LogView(margin + 4);
            }
        }

        /// <summary>
        /// Adds RealWear Assistant help information to the on-line help commands list.
        /// </summary>
        /// <param name="helpInfo"></param>
        internal void AddHelpInfo(string helpInfo)
        {
            helpInfoCommands.Add(helpInfo);
            // The manager is notified only when this view is showing, since hidden views' commands
            // are not published.
            if (ShowView)
                rwViewManager.UpdateHelpInfo();
        }

        /// <summary>
        /// Removes RealWear Assistant help information from the on-line help commands list.
        /// </summary>
        /// <param name="helpInfo"></param>
        internal void RemoveHelpInfo(string helpInfo)
        {
            // Only the first matching entry is removed, balancing one Add.
            if (helpInfoCommands.Remove(helpInfo))
            {
                if (ShowView)
                    rwViewManager.UpdateHelpInfo();
            }
        }

        /// <summary>
        /// Adds the RealWear UI layout to the views container.
        /// </summary>
        private void AddToViewsContainer()
        {
            // Attach only when shown, so a hidden view's root layout never enters the container.
            if (!inViewsContainer && viewsContainer != null && ShowView)
            {
                inViewsContainer = true;
                viewsContainer.AddView(rootLayout);
            }
        }

        /// <summary>
        /// Removes the RealWear UI layout from the views container.
        /// </summary>
        private void RemoveFromViewsContainer()
        {
            if (inViewsContainer)
            {
                inViewsContainer = false;
                // The container may have been cleared, so null is tolerated.
                viewsContainer?.RemoveView(rootLayout);
            }
        }

        /// <summary>
        /// Sets whether the view is hidden.
        /// </summary>
        public void SetHidden(bool hide)
        {
            if (hide != hidden)
            {
                hidden = hide;
                Refresh();
            }
        }

        /// <summary>
        /// Sets whether the view is obscured by a modal view.
        /// </summary>
        /// <param name="obscure"></param>
        internal void SetObscured(bool obscure)
        {
            if (obscure != obscured)
            {
                obscured = obscure;
                Refresh();
            }
        }

        /// <summary>
        /// Refreshes the RealWear UI.
        /// </summary>
        public void Refresh()
        {
            bool showView = ShowView;
            // Help info is republished only when attachment actually changes.
            if (inViewsContainer != showView)
            {
                if (showView)
                {
                    AddToViewsContainer();
                }
                else
                {
                    RemoveFromViewsContainer();
                }
                rwViewManager.UpdateHelpInfo();
            }

            // Controls of a detached view are not refreshed and keep their last state until the
            // view is shown again.
            if (inViewsContainer)
            {
                foreach (RwControl rwControl in rwControls)
                {
                    rwControl.Refresh();
                }
            }

            // Children are always refreshed, because their visibility depends on this view's
            // just-updated state.
            foreach (RwView rwView in rwChildViews)
            {
                rwView.Refresh();
            }

            // A modal view's change can obscure or reveal other views, so the manager recomputes
            // modal state last.
            if (modal)
            {
                rwViewManager.UpdateModalState();
            }
        }
    }
}
