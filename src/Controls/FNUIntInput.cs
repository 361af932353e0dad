namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// A text input for a whole number of 0 or more: typing adds digits only.
	/// </summary>
	public class FNUIntInput : FNTextInput
	{
		public FNUIntInput(FNCanvas canvas, string name, uint value) : base(canvas, name, value.ToString())
		{
			KeyboardType = FNTextInputKeyboardType.Number;
		}

		/// <summary>
		/// The number shown; 0 when the text is empty or too large.
		/// </summary>
		public uint Value
		{
			get
			{
				uint.TryParse(Text, out uint value);
				return value;
			}
			set { Text = value.ToString(); }
		}

		public override void HandleKeyInput(FNKeyInput input)
		{
			if (input.Char != '\0' && !char.IsAsciiDigit(input.Char))
				input.Handled = true;
			else
				base.HandleKeyInput(input);
		}
	}
}
