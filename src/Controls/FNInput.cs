using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	public enum FNInputAction
	{
		Down,
		Move,
		Up,
		Wheel,
		Hover
	};

	public enum FNKeyCode
	{
		/// <summary>
		/// A key that only types a character.
		/// </summary>
		None,
		Up,
		Down,
		Left,
		Right,
		Enter,
		Escape,
		PageUp,
		PageDown,
		Home,
		End,
		Backspace
	};

	[Flags]
	public enum FNModifierKeys
	{
		None =		0x00,
		Shift =		0x01,
		Control =	0x02,
		Alt =		0x04
	};

	[Flags]
	public enum FNInputType
	{
		None =		0x00,
		Key =		0x01,
		Tab =		0x02
	};

	/// <summary>
	/// A touch; Location is in canvas coordinates and Time in milliseconds.
	/// </summary>
	public class FNTouchInput
	{
		public FNTouchInput(FNInputAction action, Point location, long time)
		{
			Action = action;
			Location = location;
			Time = time;
		}

		public FNInputAction Action { get; }
		public Point Location { get; }
		public long Time { get; }
	}

	/// <summary>
	/// A wheel turn (Delta 120 a notch, positive away from the user) or a hover, in canvas coordinates.
	/// </summary>
	public class FNMouseInput
	{
		public FNMouseInput(FNInputAction action, Point location, int delta)
		{
			Action = action;
			Location = location;
			Delta = delta;
		}

		public FNInputAction Action { get; }
		public Point Location { get; }
		public int Delta { get; }
		public bool Handled { get; set; }
	}

	/// <summary>
	/// A key press; Char is the typed character of a key that types one, '\0' otherwise.
	/// </summary>
	public class FNKeyInput
	{
		public FNKeyInput(FNKeyCode key, FNModifierKeys modifiers, char character)
		{
			Key = key;
			Modifiers = modifiers;
			Char = character;
		}

		public FNKeyCode Key { get; }
		public FNModifierKeys Modifiers { get; }
		public char Char { get; }
		public bool Handled { get; set; }
	}

	public class InputEventArgs : EventArgs
	{
	}
}
