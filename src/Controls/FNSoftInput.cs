using System;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// The soft keyboard: shown for the text input control that has the focus.
	/// </summary>
	public class FNSoftInput
	{
		FNControl textInput;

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
					TextInputControlChanged?.Invoke(this, new SoftInputEventArgs(value));
				}
			}
		}
	}
}
