/*
 * Binds one framework control wrapper to transparent Android views that a subclass creates and
 * registers with AddAndroidControl before calling Refresh. Refresh follows the wrapper's Active
 * flag and Position: it places each view at the wrapper position plus that view's offset, adds the
 * views to the owning RwView's root layout and registers the command as help info on first show,
 * and undoes both on hide. Touches on these views are shifted into canvas coordinates and passed
 * to the view manager's canvas, and clicks go to HandleOnClick. Each view's content description is
 * a '|'-joined set of the hf_ flags below.
 */
using IxlaRel.OpenGL.UI.Controls;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Class = Java.Lang.Class;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    /// <summary>
    /// Supports RealWear UI controls.
    /// </summary>
    public abstract class RwControl : Java.Lang.Object, View.IOnClickListener, View.IOnTouchListener
    {
        protected const string TAG = "RealWearSupport";
        /// <summary>
        /// Flags that SetContentDescription joins with '|' into a view's content description.
        /// </summary>
        protected const string HF_NO_OVERLAY = "hf_no_overlay";
        protected const string HF_NO_NUMBER = "hf_no_number";
        protected const string HF_PERSISTS = "hf_persists";
        protected const string HF_SHOW_TEXT = "hf_show_text";
        protected const string HF_ORIENTATION_LEFT = "hf_orientation:left";
        protected const string HF_ORIENTATION_TOP = "hf_orientation:top";
        protected const string HF_ORIENTATION_BOTTOM = "hf_orientation:bottom";

        /// <summary>
        /// True while the views are in the root layout and the command counts as registered help
        /// info; the tooltip and command setters test it so that additions and removals stay
        /// paired.
        /// </summary>
        private bool shown;
        /// <summary>
        /// Set by Remove and never cleared, so every later Refresh keeps the control hidden.
        /// </summary>
        private bool removed;
        /// <summary>
        /// Each Android view paired with its offset from the wrapper position; OnTouch and Refresh
        /// both read these offsets.
        /// </summary>
        private List<System.Tuple<View, System.Drawing.Point>> aControls = new List<System.Tuple<View, System.Drawing.Point>>();
        /// <summary>
        /// Last position applied to layout params; Refresh rebuilds the params only when the
        /// wrapper position differs from it.
        /// </summary>
        private System.Drawing.Point fnControlPos = new System.Drawing.Point(-1, -1);
        private TextOrientation orientation = TextOrientation.Right;

        protected string name;
        protected RwView rwView;
        protected RwFnControlWrapper fnControlWrapper;
        protected string command;
        private bool hfOverlay;
        private bool hfPersist;
        private bool supportTooltips;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="rwView"></param>
        /// <param name="fnControlWrapper"></param>
        /// <param name="command"></param>
        /// <param name="hfOverlay"></param>
        /// <param name="hfPersist"></param>
        /// <param name="supportTooltips"></param>
        /// <param name="orientation"></param>
        public RwControl(string name, RwView rwView, RwFnControlWrapper fnControlWrapper, string command, bool hfOverlay, bool hfPersist, bool supportTooltips, TextOrientation orientation)
        {
            this.name = name;
            this.rwView = rwView;
            this.fnControlWrapper = fnControlWrapper;
            this.command = command;
            this.hfOverlay = hfOverlay;
            this.hfPersist = hfPersist;
            this.supportTooltips = supportTooltips;
            this.orientation = orientation;

            // Wrappers for commands can carry a null framework control, so the back-reference is
            // set only when one exists.
            if (this.fnControlWrapper.FnControl != null)
            {
                this.fnControlWrapper.FnControl.RwControl = this;
            }
        }

        /// <summary>
        /// Control wrapper for this RealWear control.
        /// </summary>
        public RwFnControlWrapper FnControlWrapper => fnControlWrapper;

        /// <summary>
        /// Property to control whether to support tooltips.
        /// </summary>
        public bool SupportTooltips
        {
            get => supportTooltips;
            set
            {
                if (supportTooltips != value)
                {
                    // Help info exists only while shown with a command and tooltip support, so the
                    // entry is removed under the old flag and re-added under the new one to keep
                    // the view's help list balanced.
                    if (command != null && shown && supportTooltips)
                        rwView.RemoveHelpInfo(command);
                    supportTooltips = value;
                    UpdateTooltipsState(rwView.RwViewMgr.TooltipsState);
                    if (command != null && shown && supportTooltips)
                        rwView.AddHelpInfo(command);
                }
            }
        }

        /// <summary>
        /// Updates the tooltips state for this control.
        /// </summary>
        /// <param name="enabled"></param>
        internal void UpdateTooltipsState(bool enabled)
        {
            HandleUpdateTooltipsState(enabled);
        }

        /// <summary>
        /// Change this controls HF command;
        /// </summary>
        /// <param name="command"></param>
        public void SetCommand(string command)
        {
            // Same remove-then-add pattern as SupportTooltips; only the first Button in the list
            // gets the new text, which in RwTextInput is the hidden button and not the EditText.
            if (command != this.command)
            {
                if (this.command != null && shown && supportTooltips)
                    rwView.RemoveHelpInfo(this.command);
                this.command = command;
                foreach (System.Tuple<View, System.Drawing.Point> tuple in aControls)
                {
                    if (tuple.Item1 is Button b)
                    {
                        b.Text = this.command;
                        break;
                    }
                }
                if (this.command != null && shown && supportTooltips)
                    rwView.AddHelpInfo(this.command);
            }
        }

        /// <summary>
        /// Adds an Android control associated with this control.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="offset"></param>
        protected void AddAndroidControl(View control, System.Drawing.Point offset)
        {
            aControls.Add(new System.Tuple<View, System.Drawing.Point>(control, offset));
        }

        /// <summary>
        /// Removes the control from the RealWear UI.
        /// </summary>
        public void Remove()
        {
            // Marked removed even when not shown, so a later Refresh cannot add the views back.
            removed = true;
            if (shown)
            {
                shown = false;

                if (command != null && supportTooltips)
                    rwView.RemoveHelpInfo(command);

                foreach (System.Tuple<View, System.Drawing.Point> tuple in aControls)
                {
                    rwView.RootLayout.RemoveView(tuple.Item1);
                }
            }
        }

        /// <summary>
        /// Set the content description for the view.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="tooltipsEnabled"></param>
        protected void SetContentDescription(View v, bool tooltipsEnabled)
        {
            // Example: tooltips on and supported, command "Save", hfOverlay true, hfPersist false,
            // orientation Left gives "hf_show_text|hf_persists|hf_orientation:left".
            LinkedList<string> args = new LinkedList<string>();
            if (tooltipsEnabled && supportTooltips)
            {
                if (command != null)
                    args.AddLast(HF_SHOW_TEXT);
                if (!hfOverlay)
                    args.AddLast(HF_NO_NUMBER);
            }
            else if (!hfOverlay)
            {
                if (hfPersist)
                    args.AddLast(HF_NO_NUMBER);
                else args.AddLast(HF_NO_OVERLAY);
            }
            // Persist is also added whenever tooltips are enabled globally, even if this control
            // does not support them.
            if (hfPersist || tooltipsEnabled)
                args.AddLast(HF_PERSISTS);
            switch (orientation)
            {
                case TextOrientation.Left: args.AddLast(HF_ORIENTATION_LEFT); break;
                case TextOrientation.Top: args.AddLast(HF_ORIENTATION_TOP); break;
                case TextOrientation.Bottom: args.AddLast(HF_ORIENTATION_BOTTOM); break;
                default: break;
            }
            // Empty when no flag applies, e.g. tooltips off, hfOverlay true, hfPersist false,
            // orientation Right.
            v.ContentDescription = args.Count > 0 ? string.Join("|", args) : "";
        }

        /// <summary>
        /// Handles the OnClick event on one of the RealWear Android controls.
        /// </summary>
        /// <param name="v"></param>
        public virtual void HandleOnClick(View v)
        {
        }

        /// <summary>
        /// Handles the Refresh message for a RealWear Android control.
        /// </summary>
        public virtual void HandleRefresh()
        {
        }

        /// <summary>
        /// Returns details for logging.
        /// </summary>
        /// <returns></returns>
        public virtual string GetDetails()
        {
            return "";
        }

        /// <summary>
        /// Handles a change in the tooltips state, setting or clearing RealWear Assistant help Information.
        /// </summary>
        /// <param name="enabled"></param>
		public virtual void HandleUpdateTooltipsState(bool enabled)
        {
        }

        /// <summary>
        /// Logs this control to the log file.
        /// </summary>
        /// <param name="margin"></param>
        public void LogControl(int margin = 0)
        {
            string details = GetDetails();
            string str = $"[{Class.FromType(GetType()).SimpleName}] Name: '{name}', shown: {shown}, fnpos: {fnControlWrapper.Position}, pos: {fnControlPos}" + (details != "" ? $", details: {details}" : "");
            for (int i = 0; i < margin; i++)
                str = " " + str;
            Android.Util.Log.Debug(TAG, str);
        }

        /// <summary>
        /// Called to refresh the RealWear Android controls.
        /// </summary>
        public void Refresh()
        {
            // Shown only if Remove was never called and the wrapper reports itself active.
            bool show = !removed && fnControlWrapper.Active;
            if (show)
            {
                System.Drawing.Point pos = fnControlWrapper.Position;
                if (pos != fnControlPos)
                {
                    fnControlPos = pos;
                    foreach (System.Tuple<View, System.Drawing.Point> tuple in aControls)
                    {
                        // Fresh wrap-content params for each view, so no two views share one
                        // params object.
                        RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                        // Margins are wrapper position plus view offset; e.g. position (100,40)
                        // with offset (-250,0) gives left -150 and top 40.
                        layoutParams.LeftMargin = (pos != System.Drawing.Point.Empty ? pos.X : 0) + tuple.Item2.X;
                        layoutParams.TopMargin = (pos != System.Drawing.Point.Empty ? pos.Y : 0) + tuple.Item2.Y;
                        tuple.Item1.LayoutParameters = layoutParams;
                    }
                }
                // Runs on every Refresh while active, before the views are first added, so the
                // text is current when they appear.
                HandleRefresh();
            }
            // Views are added only after their layout params are set, so they enter the layout at
            // the right place.
            if (show && !shown)
            {
                shown = true;
                foreach (System.Tuple<View, System.Drawing.Point> tuple in aControls)
                {
                    rwView.RootLayout.AddView(tuple.Item1);
                }
                if (command != null && supportTooltips)
                    rwView.AddHelpInfo(command);
            }
            else if (!show && shown)
            {
                shown = false;
                foreach (System.Tuple<View, System.Drawing.Point> tuple in aControls)
                {
                    rwView.RootLayout.RemoveView(tuple.Item1);
                }
                // Help info is removed under the same condition that added it, so the entries stay
                // paired.
                if (command != null && supportTooltips)
                    rwView.RemoveHelpInfo(command);
            }
        }

        /// <summary>
        /// OnClick handler for the RealWear Android controls.
        /// </summary>
        /// <param name="v"></param>
        public void OnClick(View v)
        {
            HandleOnClick(v);
        }

        /// <summary>
        /// OnTouch handler for the RealWear Android controls.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="e"></param>
        public bool OnTouch(View v, MotionEvent e)
        {
            // Point is a value type, so this copy can be shifted without moving the wrapper; it
            // becomes the view's origin in canvas coordinates.
            System.Drawing.Point offset = fnControlWrapper.Position;
            foreach (System.Tuple<View, System.Drawing.Point> tuple in aControls)
            {
                if (tuple.Item1 == v)
                {
                    // Adds the offset of the view that was touched; if the view is not in the
                    // list, only the wrapper position is used.
                    offset.Offset(tuple.Item2);
                    break;
                }
            }
            // Example: wrapper at (100,40), view offset (10,0), touch at (5,7) inside the view
            // gives (115,47).
            offset.Offset((int)e.GetX(), (int)e.GetY());
            // Rewrites the event's own coordinates in place before it is passed on, so the canvas
            // receives canvas coordinates.
            e.SetLocation(offset.X, offset.Y);

            rwView.RwViewMgr.canvas.OnTouchEvent(e);

            // Returning true consumes the event, so the Android view's own touch handling,
            // including click detection from touches, does not run.
            return true;
        }
    }
}
