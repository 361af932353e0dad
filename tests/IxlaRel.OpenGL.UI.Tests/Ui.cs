using System;
using System.Drawing;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.Views;
using IxlaRel.OpenGL.UI.Controls;

// The canvas, its timers and the console log are shared, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace IxlaRel.OpenGL.UI.Tests
{
	/// <summary>
	/// Joins a canvas to a stand-in activity and drives it with Android events, as a user would.
	/// </summary>
	static class Ui
	{
		public static FNCanvas Canvas(out Activity activity, bool touchScreen = false, int width = 800, int height = 600)
		{
			activity = new Activity { PackageName = "com.example.tests" };
			if (touchScreen)
				activity.PackageManager.Features.Add(PackageManager.FeatureTouchscreen);
			var canvas = new FNCanvas(activity);
			canvas.Layout(0, 0, width, height);
			return canvas;
		}

		public static void Touch(FNCanvas canvas, MotionEventActions action, Point at, long time = 0)
		{
			canvas.OnTouchEvent(MotionEvent.Obtain(0, time, action, at.X, at.Y, 0));
		}

		public static Point CenterOf(FNControl control)
		{
			var location = control.Canvas.CanvasLocation(control);
			return new Point(location.X + control.Width / 2, location.Y + control.Height / 2);
		}

		public static void Tap(FNCanvas canvas, Point at)
		{
			Touch(canvas, MotionEventActions.Down, at);
			Touch(canvas, MotionEventActions.Up, at);
		}

		/// <summary>
		/// Draws a frame first, as the host does, so the control is tapped where it is shown.
		/// </summary>
		public static void Tap(FNControl control)
		{
			control.Canvas.DrawFrame();
			Tap(control.Canvas, CenterOf(control));
		}

		/// <summary>
		/// Presses, moves by (dx, dy) and releases after a pause, so nothing flings.
		/// </summary>
		public static void Drag(FNCanvas canvas, Point from, int dx, int dy)
		{
			var to = new Point(from.X + dx, from.Y + dy);
			Touch(canvas, MotionEventActions.Down, from, 0);
			Touch(canvas, MotionEventActions.Move, to, 100);
			Touch(canvas, MotionEventActions.Up, to, 1000);
		}

		public static void Wheel(FNCanvas canvas, Point at, float notches)
		{
			var e = MotionEvent.Obtain(0, 0, MotionEventActions.Scroll, at.X, at.Y, 0);
			e.SetAxisValue(Axis.Vscroll, notches);
			canvas.OnGenericMotionEvent(e);
		}

		/// <summary>
		/// Waits until the condition holds (timers run on worker threads, which a busy machine
		/// starts late); false when it still fails after five seconds.
		/// </summary>
		public static bool Eventually(Func<bool> condition)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!condition())
			{
				if (clock.Elapsed > TimeSpan.FromSeconds(5))
					return false;
				Thread.Sleep(20);
			}
			return true;
		}

		public static void Key(FNCanvas canvas, Keycode key, MetaKeyStates meta = MetaKeyStates.None)
		{
			canvas.OnKeyDown(key, new KeyEvent(KeyEventActions.Down, key, meta));
		}

		/// <summary>
		/// Types lower-case letters, digits, spaces and dots.
		/// </summary>
		public static void Type(FNCanvas canvas, string text)
		{
			foreach (char c in text)
				Key(canvas, char.IsDigit(c) ? Keycode.Num0 + (c - '0') : c == ' ' ? Keycode.Space : c == '.' ? Keycode.Period : Keycode.A + (c - 'a'));
		}
	}
}
