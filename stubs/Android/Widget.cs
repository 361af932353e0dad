// Stand-in for the Android.Widget, Android.Text and Android.Graphics parts of the Android API
// (Mono.Android): only the members the library and its callers use.
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	/// <summary>
	/// Adds nothing to ViewGroup here, and children are never measured or positioned; Android's
	/// RelativeLayout lays its children out by their layout rules.
	/// </summary>
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}
	}

	public class TextView : View
	{
		string text = "";
		readonly List<ITextWatcher> watchers = new List<ITextWatcher>();

		public TextView(Context context) : base(context)
		{
		}

		public enum BufferType
		{
			Normal
		}

		public string Text
		{
			get { return text; }
			set { SetText(value, BufferType.Normal); }
		}

		public int CurrentTextColor { get; private set; }
		public ImeAction ImeOptions { get; set; }
		public InputTypes InputType { get; set; } = InputTypes.ClassText;
		public bool IsCursorVisible { get; private set; } = true;

		/// <summary>
		/// Replaces the text and tells each watcher, as typing or dictation into the view does.
		/// </summary>
		public void SetText(string value, BufferType type)
		{
			string old = text;
			text = value ?? "";
			var sequence = new SpannableStringBuilder(text);
			foreach (var watcher in watchers.ToArray())
				watcher.BeforeTextChanged(new SpannableStringBuilder(old), 0, old.Length, text.Length);
			foreach (var watcher in watchers.ToArray())
				watcher.OnTextChanged(sequence, 0, old.Length, text.Length);
			foreach (var watcher in watchers.ToArray())
				watcher.AfterTextChanged(sequence);
		}

		public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color.ToArgb();

		public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);

		public void SetCursorVisible(bool visible) => IsCursorVisible = visible;
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}
}

namespace Android.Text
{
	public interface ITextWatcher
	{
		void AfterTextChanged(IEditable s);
		void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
		void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
	}

	public interface IEditable : Java.Lang.ICharSequence
	{
	}

	/// <summary>
	/// Holds a fixed string and offers only ToString; the Android class is an editable buffer that
	/// keeps spans.
	/// </summary>
	public class SpannableStringBuilder : Java.Lang.Object, IEditable
	{
		readonly string text;

		public SpannableStringBuilder(string text)
		{
			this.text = text;
		}

		public override string ToString() => text;
	}

	[System.Flags]
	public enum InputTypes
	{
		ClassText = 0x1,
		ClassNumber = 0x2,
		NumberVariationPassword = 0x10,
		TextVariationEmailAddress = 0x20,
		TextVariationPassword = 0x80
	}
}

namespace Android.Text.Method
{
	// RwTextInput imports this namespace and calls nothing in it; a namespace needs a type to exist.
	internal static class NamespaceMarker
	{
	}
}

namespace Android.Graphics
{
	public readonly struct Color
	{
		readonly int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public static Color Transparent => new Color(0);

		public int ToArgb() => argb;
	}
}
