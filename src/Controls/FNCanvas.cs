using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// The Android view that the controls live on. It turns Android touch, wheel, hover and key
	/// events into control input, and refreshes and draws the control tree each frame.
	/// </summary>
	public class FNCanvas : View
	{
		/// <summary>
		/// Display density: pixels per density-independent pixel.
		/// </summary>
		public static float Density = 1;

		FNControl focusControl;
		FNControl pressedControl;
		readonly List<FNControl> modals = new List<FNControl>();

		public FNCanvas(Context context) : base(context)
		{
			SoftInput = new FNSoftInput(this);
			RootControl = new FNControl(this, "root");
		}

		public static int Scale(int value)
		{
			return (int)Math.Round(value * Density);
		}

		public Activity Activity { get { return Context as Activity; } }

		public FNControl RootControl { get; }

		public FNSoftInput SoftInput { get; }

		public event EventHandler Resized;

		public bool IsDirty { get; set; }

		public bool IsTouchScreen { get { return Context.PackageManager.HasSystemFeature(PackageManager.FeatureTouchscreen); } }

		public bool AutomationEnabled { get; set; }

		/// <summary>
		/// True while an animation runs.
		/// </summary>
		public bool Animating { get; set; }

		public Matrix4x4 ModelViewMatrix { get; set; } = Matrix4x4.Identity;

		public FNControl FocusControl
		{
			get { return focusControl; }
			set
			{
				if (value != focusControl)
				{
					var previous = focusControl;
					focusControl = value;
					previous?.FireFocusChanged();
					value?.FireFocusChanged();
				}
			}
		}

		/// <summary>
		/// The location of a control in canvas coordinates.
		/// </summary>
		public Point CanvasLocation(FNControl control)
		{
			var location = Point.Empty;
			for (; control != null; control = control.Parent)
				location.Offset(control.Location);
			return location;
		}

		public FNFont GetFont(float size, bool bold = false, bool underline = false, bool italic = false, bool scaled = true)
		{
			if (size == 0)
				size = FNFont.DefaultFontSize;
			return new FNFont(scaled ? size * Density : size, bold, underline, italic);
		}

		/// <summary>
		/// Shows a control on top of everything in the root control.
		/// </summary>
		public void ShowModal(FNControl control)
		{
			HideModal(control);
			modals.RemoveAll(modal => modal.Parent != RootControl);
			modals.Add(control);
			RootControl.Add(control);
		}

		/// <summary>
		/// Hides a modal control and the modal controls shown after it.
		/// </summary>
		public void HideModal(FNControl control)
		{
			int index = modals.IndexOf(control);
			if (index < 0)
				return;
			for (int i = modals.Count - 1; i >= index; i--)
			{
				RootControl.Remove(modals[i]);
				modals.RemoveAt(i);
			}
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			RootControl.Size = new Size(w, h);
			Resized?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// A press goes to the topmost control under it, which then gets the moves and the release.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			var location = new Point((int)e.GetX(), (int)e.GetY());
			FNInputAction action;
			switch (e.Action)
			{
				case MotionEventActions.Down:
					action = FNInputAction.Down;
					pressedControl = ControlAt(location);
					break;
				case MotionEventActions.Move:
					action = FNInputAction.Move;
					break;
				case MotionEventActions.Up:
					action = FNInputAction.Up;
					break;
				default:
					return false;
			}
			var control = pressedControl;
			if (action == FNInputAction.Up)
				pressedControl = null;
			control?.HandleTouchInput(new FNTouchInput(action, location, e.EventTime));
			return true;
		}

		/// <summary>
		/// A wheel notch goes to the control under the pointer and up its parents until handled; a
		/// hover goes to the control under the pointer.
		/// </summary>
		public override bool OnGenericMotionEvent(MotionEvent e)
		{
			var location = new Point((int)e.GetX(), (int)e.GetY());
			FNMouseInput input;
			if (e.Action == MotionEventActions.Scroll)
				input = new FNMouseInput(FNInputAction.Wheel, location, (int)(e.GetAxisValue(Axis.Vscroll) * 120));
			else if (e.Action == MotionEventActions.HoverMove)
				input = new FNMouseInput(FNInputAction.Hover, location, 0);
			else
				return false;
			for (var control = ControlAt(location); control != null && !input.Handled; control = control.Parent)
				control.HandleMouseInput(input);
			return input.Handled;
		}

		/// <summary>
		/// A key goes to the focused control and up its parents until handled.
		/// </summary>
		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			var modifiers = FNModifierKeys.None;
			if ((e.MetaState & MetaKeyStates.ShiftOn) != 0)
				modifiers |= FNModifierKeys.Shift;
			if ((e.MetaState & MetaKeyStates.CtrlOn) != 0)
				modifiers |= FNModifierKeys.Control;
			if ((e.MetaState & MetaKeyStates.AltOn) != 0)
				modifiers |= FNModifierKeys.Alt;
			var key = KeyCodeOf(keyCode);
			return SendKeyInput(new FNKeyInput(key, modifiers, key == FNKeyCode.None ? (char)e.UnicodeChar : '\0'));
		}

		bool SendKeyInput(FNKeyInput input)
		{
			for (var control = focusControl; control != null && !input.Handled; control = control.Parent)
				control.HandleKeyInput(input);
			return input.Handled;
		}

		/// <summary>
		/// The canvas is a text editor while a text input has the soft keyboard.
		/// </summary>
		public override bool OnCheckIsTextEditor()
		{
			return SoftInput.Visible;
		}

		/// <summary>
		/// Gives the keyboard the input type of the text input's keyboard type, and a connection
		/// that types the committed text into the focused control.
		/// </summary>
		public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
		{
			switch ((SoftInput.TextInput as FNTextInput)?.KeyboardType)
			{
				case FNTextInputKeyboardType.Email:
					outAttrs.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
					break;
				case FNTextInputKeyboardType.Number:
					outAttrs.InputType = InputTypes.ClassNumber;
					break;
				default:
					outAttrs.InputType = InputTypes.ClassText;
					break;
			}
			return new TextInputConnection(this);
		}

		class TextInputConnection : BaseInputConnection
		{
			readonly FNCanvas canvas;

			public TextInputConnection(FNCanvas canvas) : base(canvas, false)
			{
				this.canvas = canvas;
			}

			public override bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition)
			{
				foreach (char c in text.ToString())
					canvas.SendKeyInput(new FNKeyInput(FNKeyCode.None, FNModifierKeys.None, c));
				return true;
			}
		}

		static FNKeyCode KeyCodeOf(Keycode keyCode)
		{
			switch (keyCode)
			{
				case Keycode.DpadUp: return FNKeyCode.Up;
				case Keycode.DpadDown: return FNKeyCode.Down;
				case Keycode.DpadLeft: return FNKeyCode.Left;
				case Keycode.DpadRight: return FNKeyCode.Right;
				case Keycode.Enter: return FNKeyCode.Enter;
				case Keycode.Escape: return FNKeyCode.Escape;
				case Keycode.PageUp: return FNKeyCode.PageUp;
				case Keycode.PageDown: return FNKeyCode.PageDown;
				case Keycode.MoveHome: return FNKeyCode.Home;
				case Keycode.MoveEnd: return FNKeyCode.End;
				case Keycode.Del: return FNKeyCode.Backspace;
				default: return FNKeyCode.None;
			}
		}

		/// <summary>
		/// Refreshes the control tree and draws it, as the GL host does each frame; the returned
		/// state holds the controls drawn.
		/// </summary>
		public FNDrawState DrawFrame()
		{
			RootControl.Refresh();
			var drawState = new FNDrawState(new List<FNControl>(), Point.Empty, new Rectangle(Point.Empty, RootControl.Size));
			RootControl.DrawControl(RootControl, drawState);
			IsDirty = false;
			return drawState;
		}

		/// <summary>
		/// The topmost visible, enabled, touch-enabled control under a point, or null.
		/// </summary>
		public FNControl ControlAt(Point location)
		{
			return ControlAt(RootControl, location, Point.Empty);
		}

		static FNControl ControlAt(FNControl control, Point location, Point origin)
		{
			if (!control.Visible || !control.Enabled || control.PassThrough)
				return null;
			origin.Offset(control.Location);
			if (!new Rectangle(origin, control.Size).Contains(location))
				return null;
			var children = control.Controls.ToArray();
			for (int i = children.Length - 1; i >= 0; i--)
			{
				var found = ControlAt(children[i], location, origin);
				if (found != null)
					return found;
			}
			return control.TouchEnabled ? control : null;
		}
	}
}
