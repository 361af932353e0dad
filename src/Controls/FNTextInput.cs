using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// A text box. A tap takes the focus, and with it the soft keyboard; typed characters are added
	/// (not when ReadOnly, and no more than MaxLength when it is above 0), Backspace takes the last
	/// one away, and Enter drops the focus when loseFocusOnEnter is set. Every change of Text raises
	/// ValueChanged. Text that is longer than the box scrolls.
	/// </summary>
	public class FNTextInput : FNScrollArea
	{
		public static int DefaultPadding = FNCanvas.Scale(4);

		/// <summary>
		/// Enter drops the focus.
		/// </summary>
		public bool loseFocusOnEnter;

		readonly FNLabel label;

		public FNTextInput(FNCanvas canvas, string name) : this(canvas, name, "")
		{
		}

		public FNTextInput(FNCanvas canvas, string name, string text) :
			base(canvas, name, new Rectangle(0, 0, FNCanvas.Scale(100), FNCanvas.Scale(32)))
		{
			CanFocus = true;
			// touches on the text reach the box
			contentArea.TouchEnabled = false;
			label = new FNLabel(canvas, name + "Text", text) { Location = new Point(DefaultPadding, DefaultPadding) };
			Add(label);
			FocusChanged += HandleFocusChanged;
		}

		public string Text
		{
			get { return label.Text; }
			set
			{
				if ((value ?? "") != label.Text)
				{
					label.Text = value;
					ValueChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public FNFont Font
		{
			get { return label.Font; }
			set { label.Font = value; }
		}

		public Color TextColor
		{
			get { return label.TextColor; }
			set { label.TextColor = value; }
		}

		/// <summary>
		/// The most characters typing adds up to; 0 for no limit.
		/// </summary>
		public int MaxLength { get; set; }

		public bool ReadOnly { get; set; }

		public FNWrapType Wrap { get; set; }

		public FNTextInputKeyboardType KeyboardType { get; set; }

		public event EventHandler ValueChanged;

		public override void Tap()
		{
			HasFocus = true;
			base.Tap();
		}

		/// <summary>
		/// Lays the text out: one line that scrolls sideways, or with wrapping as many lines of the
		/// box's width as the text needs, scrolling up and down.
		/// </summary>
		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				int width = Math.Max(1, Width - DefaultPadding * 2);
				int lines = Wrap == FNWrapType.None ? 1 : Math.Max(1, (label.Width + width - 1) / width);
				ContentSize = new Size(Wrap == FNWrapType.None ? label.Width + DefaultPadding * 2 : Width, lines * label.Font.Height + DefaultPadding * 2);
			}
			base.Refresh(force);
		}

		public override void HandleKeyInput(FNKeyInput input)
		{
			if (input.Key == FNKeyCode.Enter && loseFocusOnEnter)
			{
				HasFocus = false;
				input.Handled = true;
			}
			else if (!ReadOnly && input.Key == FNKeyCode.Backspace)
			{
				if (Text.Length > 0)
					Text = Text.Substring(0, Text.Length - 1);
				input.Handled = true;
			}
			else if (!ReadOnly && input.Char != '\0')
			{
				if (MaxLength <= 0 || Text.Length < MaxLength)
					Text += input.Char;
				input.Handled = true;
			}
			if (!input.Handled)
				base.HandleKeyInput(input);
		}

		void HandleFocusChanged(object sender, EventArgs e)
		{
			if (HasFocus)
				canvas.SoftInput.TextInput = this;
			else if (canvas.SoftInput.TextInput == this)
				canvas.SoftInput.TextInput = null;
		}
	}
}
