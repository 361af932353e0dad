// Stand-in for the Android.Views part of the Android API (Mono.Android): views, their events and the
// input method manager, with only the members the library and its callers use.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		IOnClickListener clickListener;
		IOnTouchListener touchListener;

		public View(Context context)
		{
			Context = context;
		}

		public interface IOnClickListener
		{
			void OnClick(View v);
		}

		public interface IOnTouchListener
		{
			bool OnTouch(View v, MotionEvent e);
		}

		public Context Context { get; }
		public ViewGroup Parent { get; internal set; }
		public string ContentDescription { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public float Alpha { get; set; } = 1;
		public int BackgroundColor { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public bool IsFocused => Context.FocusedView == this;
		public Android.OS.IBinder WindowToken => Context.WindowToken;

		public event EventHandler Click;

		public void SetOnClickListener(IOnClickListener listener) => clickListener = listener;

		public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;

		public void SetBackgroundColor(Android.Graphics.Color color) => BackgroundColor = color.ToArgb();

		public bool RequestFocus()
		{
			Context.FocusedView = this;
			return true;
		}

		/// <summary>
		/// Runs the click handlers, as a tap on the view or a spoken command does.
		/// </summary>
		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			clickListener?.OnClick(this);
			return Click != null || clickListener != null;
		}

		/// <summary>
		/// Gives a touch to the touch listener, then to OnTouchEvent when the listener leaves it.
		/// </summary>
		public bool DispatchTouchEvent(MotionEvent e)
		{
			if (touchListener != null && touchListener.OnTouch(this, e))
				return true;
			return OnTouchEvent(e);
		}

		/// <summary>
		/// Places the view; a change of size reaches OnSizeChanged.
		/// </summary>
		public void Layout(int l, int t, int r, int b)
		{
			int oldWidth = Width, oldHeight = Height;
			Width = r - l;
			Height = b - t;
			if (Width != oldWidth || Height != oldHeight)
				OnSizeChanged(Width, Height, oldWidth, oldHeight);
		}

		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		public virtual bool OnGenericMotionEvent(MotionEvent e) => false;

		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;

		public virtual bool OnCheckIsTextEditor() => false;

		public virtual Android.Views.InputMethods.IInputConnection OnCreateInputConnection(Android.Views.InputMethods.EditorInfo outAttrs) => null;
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public class LayoutParams
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
		}

		public int ChildCount => children.Count;

		public View GetChildAt(int index) => children[index];

		public void AddView(View child)
		{
			// as on Android, a view has one parent at a time
			if (child.Parent != null)
				throw new InvalidOperationException("The specified child already has a parent.");
			children.Add(child);
			child.Parent = this;
		}

		public void RemoveView(View child)
		{
			if (children.Remove(child))
				child.Parent = null;
		}
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		HoverMove = 7,
		Scroll = 8
	}

	public enum Axis
	{
		Vscroll = 9
	}

	public class MotionEvent
	{
		float x, y;
		readonly Dictionary<Axis, float> axes = new Dictionary<Axis, float>();

		MotionEvent(long downTime, long eventTime, MotionEventActions action, float x, float y)
		{
			DownTime = downTime;
			EventTime = eventTime;
			Action = action;
			this.x = x;
			this.y = y;
		}

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent(downTime, eventTime, action, x, y);
		}

		public long DownTime { get; }
		public long EventTime { get; }
		public MotionEventActions Action { get; }

		public float GetX() => x;

		public float GetY() => y;

		public void SetLocation(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float GetAxisValue(Axis axis) => axes.TryGetValue(axis, out var value) ? value : 0;

		/// <summary>
		/// Sets an axis of the event (on Android this goes through MotionEvent.PointerCoords).
		/// </summary>
		public void SetAxisValue(Axis axis, float value) => axes[axis] = value;
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1
	}

	[Flags]
	public enum MetaKeyStates
	{
		None = 0,
		ShiftOn = 0x1,
		AltOn = 0x2,
		CtrlOn = 0x1000
	}

	public enum Keycode
	{
		Num0 = 7, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9,
		DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22,
		A = 29, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Period = 56,
		Space = 62,
		Enter = 66,
		Del = 67,
		PageUp = 92,
		PageDown = 93,
		Escape = 111,
		MoveHome = 122,
		MoveEnd = 123
	}

	public class KeyEvent
	{
		public KeyEvent(KeyEventActions action, Keycode code, MetaKeyStates metaState = MetaKeyStates.None)
		{
			Action = action;
			KeyCode = code;
			MetaState = metaState;
		}

		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
		public MetaKeyStates MetaState { get; }

		/// <summary>
		/// The character the key types on a plain keyboard layout, 0 for a key that types none.
		/// </summary>
		public int UnicodeChar
		{
			get
			{
				if (KeyCode >= Keycode.A && KeyCode <= Keycode.Z)
					return ((MetaState & MetaKeyStates.ShiftOn) != 0 ? 'A' : 'a') + (KeyCode - Keycode.A);
				if (KeyCode >= Keycode.Num0 && KeyCode <= Keycode.Num9)
					return '0' + (KeyCode - Keycode.Num0);
				return KeyCode == Keycode.Space ? ' ' : KeyCode == Keycode.Period ? '.' : 0;
			}
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		Done = 6
	}

	public enum HideSoftInputFlags
	{
		None = 0
	}

	public class EditorInfo
	{
		public Android.Text.InputTypes InputType;
	}

	public interface IInputConnection
	{
		bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition);
	}

	public class BaseInputConnection : Java.Lang.Object, IInputConnection
	{
		public BaseInputConnection(View targetView, bool fullEditor)
		{
		}

		/// <summary>
		/// The stand-in keeps no editable text, so the base takes none; views override this.
		/// </summary>
		public virtual bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition) => false;
	}

	public static class IInputConnectionExtensions
	{
		public static bool CommitText(this IInputConnection connection, string text, int newCursorPosition)
		{
			return connection.CommitText(new Android.Text.SpannableStringBuilder(text), newCursorPosition);
		}
	}

	public class InputMethodManager
	{
		View servedView;

		/// <summary>
		/// Opens the soft keyboard for a focused view. For a text editor it asks the view for its
		/// connection, as the device does; EditorInfo and Connection hold them while it is shown.
		/// </summary>
		public bool ShowSoftInput(View view, int flags)
		{
			if (!view.IsFocused)
				return false;
			servedView = view;
			EditorInfo = null;
			Connection = null;
			if (view.OnCheckIsTextEditor())
			{
				EditorInfo = new EditorInfo();
				Connection = view.OnCreateInputConnection(EditorInfo);
			}
			return true;
		}

		/// <summary>
		/// Closes the soft keyboard when it is shown for a view of the window.
		/// </summary>
		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
		{
			if (servedView == null || servedView.WindowToken != windowToken)
				return false;
			servedView = null;
			EditorInfo = null;
			Connection = null;
			return true;
		}

		public bool IsActive(View view) => servedView == view && view.IsFocused;

		/// <summary>
		/// The stand-in's keyboard: what the served text editor filled in, and the connection it
		/// returned; null while hidden.
		/// </summary>
		public EditorInfo EditorInfo { get; private set; }

		public IInputConnection Connection { get; private set; }
	}
}
