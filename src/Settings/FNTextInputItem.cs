/*
 * Text row built on FNInputItem. It adds constructor overloads for wrap mode, keyboard type and
 * maximum length, and a string Value tied to the input's text.
 */
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNTextInputItem : FNInputItem
	{
		// Constructors and destructor.
		public FNTextInputItem(FNCanvas canvas, string name, string title, int maxLength = 0, int x = 0) : base(canvas, name, title, maxLength, x)
		{}
		
		public FNTextInputItem(FNCanvas canvas, string name, string title, FNWrapType wrap, FNTextInputKeyboardType keyboardType) : base(canvas, name, title, wrap)
		{
			input.KeyboardType = keyboardType;
		}
		
		public FNTextInputItem(FNCanvas canvas, string name, string title, FNWrapType wrap) : base(canvas, name, title, wrap)
		{}
		public FNTextInputItem(FNCanvas canvas, string name, string title) : base(canvas, name, title)
		{}
		
		public FNTextInputItem(FNCanvas canvas, string name, string title, FNTextInputKeyboardType keyboardType) : base(canvas, name, title)
		{
			input.KeyboardType = keyboardType;
		}
		
		public FNTextInputItem(FNCanvas canvas, string name, string title, int maxLength, FNWrapType wrap, FNTextInputKeyboardType keyboardType) : base(canvas, name, title, wrap)
		{
			input.KeyboardType = keyboardType;
			// MaxLength is set here because the base wrap constructor runs with a maxLength of 0.
			input.MaxLength = maxLength;
		}
		
		public virtual string Value
		{
			get
			{
				return input.Text;
			}
			set
			{
				// Null is stored as an empty string, and a refresh is requested only if the text
				// actually changes. For example, assigning null to an empty field does nothing.
				string output = value == null ? "" : value;
				if (output != input.Text)
				{
					input.Text = output;
					SetNeedsRefresh();
				}
			}
		}
		/// <summary>
		/// Returns the same object as the base Input property.
		/// </summary>
		public FNTextInput TextInput				{ get { return input; } }
	}
}
