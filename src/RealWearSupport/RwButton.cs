using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    /// <summary>
    /// RealWear Android button control.
    /// </summary>
    public class RwButton : RwControl
    {
        private Button aButton;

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
        /// <param name="offset"></param>
        /// <param name="orientation"></param>
        public RwButton(string name, RwView rwView, RwFnControlWrapper fnControlWrapper, string command, bool hfOverlay, bool hfPersist, bool supportTooltips, System.Drawing.Point offset, TextOrientation orientation) : base($"RwButton[{name}]", rwView, fnControlWrapper, command, hfOverlay, hfPersist, supportTooltips, orientation)
        {
            // Text and background are transparent so the button is invisible over the drawn
            // control but still exposes its text as a spoken command.
            aButton = new Button(rwView.Context);
            aButton.SetTextColor(Color.Transparent);
            aButton.SetBackgroundColor(Color.Transparent);
            aButton.SetOnClickListener(this);
            aButton.SetOnTouchListener(this);
            if (command != null)
            {
                aButton.SetText(command, TextView.BufferType.Normal);
            }
            AddAndroidControl(aButton, offset);
            SetContentDescription(aButton, rwView.RwViewMgr.TooltipsState);
            // The constructor finishes by refreshing, so a control registered while its wrapper is
            // active shows at once.
            Refresh();
        }

        /// <summary>
        /// Handles a change in the tooltips state, setting or clearing RealWear Assistant help Information.
        /// </summary>
        /// <param name="enabled"></param>
		public override void HandleUpdateTooltipsState(bool enabled)
        {
            SetContentDescription(aButton, enabled);
        }

        /// <summary>
        /// Handles the Refresh message for a RealWear Android control.
        /// </summary>
        public override void HandleRefresh()
        {
            // With no explicit command the spoken label follows the wrapped control's text, so it
            // is resynced on every refresh.
            if (command == null)
            {
                string text = fnControlWrapper.Text;
                // Compared first so an unchanged label does not reset the text each frame.
                if (aButton.Text != text)
                {
                    aButton.SetText(text, TextView.BufferType.Normal);
                }
            }
        }

        /// <summary>
        /// Handles the OnClick event on one of the RealWear Android controls.
        /// </summary>
        /// <param name="v"></param>
        public override void HandleOnClick(View v)
        {
            // A voice command arrives as a click and is forwarded as a tap on the wrapped control.
            fnControlWrapper.Tap();
        }

        /// <summary>
        /// Returns details for logging.
        /// </summary>
        /// <returns></returns>
        public override string GetDetails()
        {
            return $"command: {aButton.Text}";
        }
    }
}
