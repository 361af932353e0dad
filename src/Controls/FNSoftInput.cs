using System;
using Android.Content;
using Android.Views.InputMethods;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// The soft keyboard: shown for the text input control that has the focus, through Android's
	/// input method manager, which then takes the typed text from the canvas.
	/// </summary>
	public class FNSoftInput
	{
		readonly FNCanvas canvas;
		FNControl textInput;

		public FNSoftInput(FNCanvas canvas)
		{
			this.canvas = canvas;
		}

		public class SoftInputEventArgs : EventArgs
		{
			public SoftInputEventArgs(FNControl textInput)
			{
				TextInput = textInput;
			}

			public FNControl TextInput { get; }
		}

		public event EventHandler TextInputControlChanged;

		public bool Visible { get { return textInput != null; } }

		/// <summary>
		/// The control the keyboard types into; null hides the keyboard.
		/// </summary>
		public FNControl TextInput
		{
			get { return textInput; }
			set
			{
				if (value != textInput)
				{
					textInput = value;
					var inputMethodManager = (InputMethodManager)canvas.Context.GetSystemService(Context.InputMethodService);
					if (value != null)
					{
						canvas.RequestFocus();
						inputMethodManager.ShowSoftInput(canvas, 0);
					}
					else
						inputMethodManager.HideSoftInputFromWindow(canvas.WindowToken, HideSoftInputFlags.None);
					TextInputControlChanged?.Invoke(this, new SoftInputEventArgs(value));
				}
			}
		}
	}
}
