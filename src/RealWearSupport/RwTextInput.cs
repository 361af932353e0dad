using IxlaRel.OpenGL.UI.Controls;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Java.Lang;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    public class RwTextInput : RwControl, ITextWatcher
    {
        private EditText aEditText;
        private Button aButton;
        private bool refreshUiOnEdit;

        /// <summary>
        /// Overlay is always on for text inputs; the base receives true regardless of caller
        /// settings.
        /// </summary>
        public RwTextInput(string name, RwView rwView, RwFnControlWrapper fnControlWrapper, string command, bool numberType, bool passwordType, bool hfPersist, bool supportTooltips, System.Drawing.Point offset, System.Drawing.Point editTextOffset, TextOrientation orientation, bool refreshUiOnEdit) : base($"RwTextInput[{name}]", rwView, fnControlWrapper, command, true, hfPersist, supportTooltips, orientation)
        {
            this.refreshUiOnEdit = refreshUiOnEdit;

            // The button is the speakable target; speaking it focuses the hidden edit field below.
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

            aEditText = new EditText(rwView.Context);
            aEditText.SetTextColor(Color.Transparent);
            aEditText.SetBackgroundColor(Color.Transparent);
            aEditText.SetCursorVisible(false);
            // The edit field itself is never given a voice overlay; only the button is announced.
            aEditText.ContentDescription = HF_NO_OVERLAY;
            aEditText.ImeOptions = ImeAction.Done;
            // Password input keeps its number or text class; without either flag the default input
            // type is left unchanged.
            if (passwordType)
                aEditText.InputType = numberType ? InputTypes.ClassNumber | InputTypes.NumberVariationPassword : InputTypes.ClassText | InputTypes.TextVariationPassword;
            else if (numberType)
                aEditText.InputType = InputTypes.ClassNumber;
            // The watcher pushes each edit back to the wrapped control.
            aEditText.AddTextChangedListener(this);
            AddAndroidControl(aEditText, editTextOffset);
            Refresh();
        }

        /// <summary>
        /// Handles the OnClick event on one of the RealWear Android controls.
        /// </summary>
        /// <param name="v"></param>
        public override void HandleOnClick(View v)
        {
            // Focus first so the soft keyboard opens for this field.
            aEditText.RequestFocus();
            InputMethodManager imm = (InputMethodManager)aEditText.Context.GetSystemService(Context.InputMethodService);
            imm.ShowSoftInput(aEditText, 0);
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
            string text = fnControlWrapper.Text;
            // Only set when different: SetText fires OnTextChanged, and an unconditional write
            // would echo every refresh back into the wrapper.
            if (aEditText.Text != text)
            {
                aEditText.SetText(text, TextView.BufferType.Normal);
            }
        }

        /// <summary>
        /// Called after the field text has changed.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
        }

        /// <summary>
        /// Called before changing the field text.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <param name="after"></param>
        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// Called when changing the field text.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="start"></param>
        /// <param name="before"></param>
        /// <param name="count"></param>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            // Every keystroke is copied straight to the wrapped control.
            fnControlWrapper.Text = s.ToString();
            // The deferred refresh lets the drawn UI react to the edit; it runs on the main looper
            // half a second later, once per change.
            if (refreshUiOnEdit)
                new Handler(Looper.MainLooper).PostDelayed(delegate { rwView.RwViewMgr.RefreshWearHfUi(); }, 500);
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
