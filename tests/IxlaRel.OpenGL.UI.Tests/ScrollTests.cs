/*
 * Checks FNScrollArea, FNScrollBar and FNSlider under simulated pans, wheel notches, keys, thumb
 * drags and flings from the Ui helpers. Each expected offset is rebuilt the same way: a float
 * position times the scroll range, truncated to int. Area places a 300x200 scroll area at (10, 10)
 * on the canvas root before setting its content size. Bar visibility, thumb sizes and the visible
 * size are read only after a DrawFrame. Touch-screen canvases hide the bars at rest, and other
 * canvases draw them at once.
 */
using System;
using System.Drawing;
using System.Threading;
using Android.Views;
using IxlaRel.OpenGL.UI.Controls;
using Xunit;

namespace IxlaRel.OpenGL.UI.Tests
{
	public class ScrollTests
	{
		/// <summary>
		/// The area joins the root before ContentSize is set; callers draw a frame before reading
		/// bar state.
		/// </summary>
		static FNScrollArea Area(FNCanvas canvas, Size content)
		{
			var area = new FNScrollArea(canvas, "area", new Rectangle(10, 10, 300, 200));
			canvas.RootControl.Add(area);
			area.ContentSize = content;
			return area;
		}

		[Fact]
		public void ScrollAreaMovesItsContentByPanWheelKeysScrollToAndOffset()
		{
			var canvas = Ui.Canvas(out _);
			var area = Area(canvas, new Size(900, 1000));
			var button = new FNButton(canvas, "button", "Press") { Location = new Point(20, 20) };
			var below = new FNControl(canvas, "below") { Frame = new Rectangle(0, 700, 100, 40) };
			area.Add(button);
			area.Add(below);
			int taps = 0;
			button.Tapped += (s, e) => taps++;
			canvas.DrawFrame();

			var hBar = area.HorizontalScrollBar;
			var vBar = area.VerticalScrollBar;
			// With both bars shown, 10 pixels come off each side, so 300x200 leaves 290x190
			// visible.
			var visible = area.VisibleContentSize;
			Assert.True(hBar.Visible && vBar.Visible);
			Assert.Equal(new Size(290, 190), visible);
			// Thumb length is the bar's length times the visible share of the content.
			Assert.Equal(visible.Width * hBar.Width / 900, hBar.ThumbImageControl.Width);
			Assert.Equal(visible.Height * vBar.Height / 1000, vBar.ThumbImageControl.Height);
			// The vertical scroll range is 1000 - 190 = 810.
			int range = 1000 - visible.Height;

			// a drag on a child pans the area and does not tap the child
			Ui.Drag(canvas, Ui.CenterOf(button), 0, -50);
			// Dragging up 50 moves the position by 50/810 of the range.
			float position = 0 - -50f / range;
			Assert.Equal(new Point(0, (int)(position * range)), area.ContentOffset);
			Assert.Equal(0, taps);

			// a notch toward the user scrolls down a tenth of the area's height
			Ui.Wheel(canvas, new Point(100, 100), -1);
			// One notch adds 200/10 = 20 pixels' worth, 20/810 of the range; the area's full
			// height 200 is used, not the visible 190.
			position -= -1 * (200 / 10.0f / range);
			Assert.Equal((int)(position * range), area.ContentOffset.Y);

			canvas.FocusControl = area;
			Ui.Key(canvas, Keycode.DpadDown);
			// DpadDown adds 5% of the range and PageDown 10%. MoveEnd reaches the end of both
			// axes, (610, 810), and MoveHome returns to the origin.
			position += .05f;
			Assert.Equal((int)(position * range), area.ContentOffset.Y);
			Ui.Key(canvas, Keycode.PageDown);
			position += .1f;
			Assert.Equal((int)(position * range), area.ContentOffset.Y);
			Ui.Key(canvas, Keycode.MoveEnd);
			Assert.Equal(new Point(900 - 290, range), area.ContentOffset);
			Ui.Key(canvas, Keycode.MoveHome);
			Assert.Equal(Point.Empty, area.ContentOffset);

			// ScrollTo lines the bottom of "below" (700 + 40 = 740) up with the bottom of the 190
			// visible pixels, giving 550.
			area.ScrollTo(below);
			Assert.Equal(new Point(0, 740 - 190), area.ContentOffset);
			// The content area moves opposite to the offset.
			area.ContentOffset = new Point(100, 300);
			Assert.Equal(new Point(-100, -300), area.ContentArea.Location);

			// shrinking the content clamps the offset; content that fits hides the bars
			area.ContentSize = new Size(900, 400);
			canvas.DrawFrame();
			// With 400 of content, the vertical end is 400 - 190 = 210, so y drops from 300 to 210
			// while x stays 100.
			Assert.Equal(new Point(100, 400 - 190), area.ContentOffset);
			area.ContentSize = new Size(200, 100);
			canvas.DrawFrame();
			Assert.False(hBar.Visible || vBar.Visible);
			Assert.Equal(Point.Empty, area.ContentOffset);
		}

		[Fact]
		public void OnATouchScreenTheBarIsDrawnWhilePanningAndHiddenASecondAfter()
		{
			var canvas = Ui.Canvas(out _, touchScreen: true);
			var area = Area(canvas, new Size(300, 1000));
			var bar = area.VerticalScrollBar;
			Assert.DoesNotContain(bar, canvas.DrawFrame().Drawn);

			// Times are in milliseconds: a 50-pixel move after 100 ms, then the release at 1000
			// ms.
			Ui.Touch(canvas, MotionEventActions.Down, new Point(100, 150), 0);
			Ui.Touch(canvas, MotionEventActions.Move, new Point(100, 100), 100);
			Assert.Contains(bar.ThumbImageControl, canvas.DrawFrame().Drawn);
			// the hide timer starts inside the release; a timer may fire a few ms before its time
			var released = System.Diagnostics.Stopwatch.StartNew();
			Ui.Touch(canvas, MotionEventActions.Up, new Point(100, 100), 1000);
			Assert.Contains(bar, canvas.DrawFrame().Drawn);

			Assert.True(Ui.Eventually(() => !canvas.DrawFrame().Drawn.Contains(bar)));
			Assert.True(released.Elapsed.TotalSeconds >= FNScrollBar.HIDE_TIME_SECS - 0.05);
			// Hiding only stops the drawing; the bar's Visible flag stays true.
			Assert.True(bar.Visible);
		}

		[Fact]
		public void WithoutATouchScreenDraggingTheThumbScrolls()
		{
			var canvas = Ui.Canvas(out _);
			var area = Area(canvas, new Size(300, 1000));
			var bar = area.VerticalScrollBar;
			Assert.Contains(bar, canvas.DrawFrame().Drawn);
			var thumb = bar.ThumbImageControl;
			int barY = canvas.CanvasLocation(bar).Y;

			var from = Ui.CenterOf(thumb);
			Ui.Drag(canvas, from, 0, 100);

			// Reduces to clamp(f, 0, 1), where f is the thumb's new top edge relative to the bar
			// divided by the thumb's free travel. The offset is that share of the 800 range, and
			// since the travel is shorter than the range, a 100-pixel drag scrolls more than 100.
			float position = 1 + Math.Clamp(1 - (float)(from.Y + 100 - barY - thumb.Height / 2) / (bar.Height - thumb.Height), 0, 1) * (0 - 1);
			Assert.Equal(position, bar.Position);
			Assert.Equal((int)(position * (1000 - 200)), area.ContentOffset.Y);
			Assert.True(area.ContentOffset.Y > 100);
		}

		[Fact]
		public void SliderKeepsItsPositionInRangeAlsoWhenMinIsAboveMax()
		{
			var canvas = Ui.Canvas(out _);
			// MinPosition 1 lies above MaxPosition 0, yet setting 5 or -5 still clamps into [0,
			// 1].
			var vertical = new FNSlider(canvas, "vertical", false, 1, 0, 0, 0.25f);
			var horizontal = new FNSlider(canvas, "horizontal", true, 0, 10, 0, 2);
			canvas.RootControl.Add(vertical);
			canvas.RootControl.Add(horizontal);
			horizontal.Location = new Point(100, 0);

			vertical.Position = 5;
			Assert.Equal(1, vertical.Position);
			vertical.Position = -5;
			Assert.Equal(0, vertical.Position);
			canvas.DrawFrame();
			// a vertical slider runs from MinPosition at the bottom, so 1 above 0 puts 0 at the top
			Assert.Equal(0, vertical.ThumbImageControl.Y);
			vertical.Position = 1;
			canvas.DrawFrame();
			Assert.Equal(vertical.Height - vertical.ThumbImageControl.Height, vertical.ThumbImageControl.Y);

			// Up steps toward MaxPosition, here down toward 0
			canvas.FocusControl = vertical;
			Ui.Key(canvas, Keycode.DpadUp);
			// One 0.25 step down from 1.
			Assert.Equal(0.75f, vertical.Position);

			// From 0 to 10 in steps of 2, the touch-down and a move 400 past the end raise
			// PositionChanging twice and clamp the position to 10. PositionChanged waits for the
			// release, and DpadLeft then steps down to 8.
			int changing = 0, changed = 0;
			horizontal.PositionChanging += (s, e) => changing++;
			horizontal.PositionChanged += (s, e) => changed++;
			var left = canvas.CanvasLocation(horizontal);
			Ui.Touch(canvas, MotionEventActions.Down, new Point(left.X, left.Y + 2));
			Ui.Touch(canvas, MotionEventActions.Move, new Point(left.X + 400, left.Y + 2));
			Assert.Equal((2, 0, 10f), (changing, changed, horizontal.Position));
			Ui.Touch(canvas, MotionEventActions.Up, new Point(left.X + 400, left.Y + 2));
			Assert.Equal(1, changed);
			canvas.FocusControl = horizontal;
			Ui.Key(canvas, Keycode.DpadLeft);
			Assert.Equal(8, horizontal.Position);
		}

		[Fact]
		public void BarVisibilityFollowsTheSetting()
		{
			var canvas = Ui.Canvas(out _);
			var area = Area(canvas, new Size(100, 1000));
			// Never hides the vertical bar although 1000 of content overflows, and Always shows
			// the horizontal bar although 100 fits, so only the horizontal bar's height comes off
			// the visible size.
			area.VerticalScrollBarVisibility = FNScrollBarVisibility.Never;
			area.HorizontalScrollBarVisibility = FNScrollBarVisibility.Always;
			canvas.DrawFrame();
			Assert.False(area.VerticalScrollBar.Visible);
			Assert.True(area.HorizontalScrollBar.Visible);
			Assert.Equal(new Size(300, 200 - area.HorizontalScrollBarHeight), area.VisibleContentSize);

			// with a modifier the arrow keys go past the area to its parent
			canvas.FocusControl = area;
			Assert.False(canvas.OnKeyDown(Keycode.DpadRight, new KeyEvent(KeyEventActions.Down, Keycode.DpadRight, MetaKeyStates.ShiftOn)));
			Assert.True(canvas.OnKeyDown(Keycode.DpadRight, new KeyEvent(KeyEventActions.Down, Keycode.DpadRight)));

			// bars always shown before the content has a size have thumbs the length of the bar
			var empty = Area(canvas, Size.Empty);
			empty.HorizontalScrollBarVisibility = empty.VerticalScrollBarVisibility = FNScrollBarVisibility.Always;
			canvas.DrawFrame();
			Assert.Equal(empty.HorizontalScrollBar.Width, empty.HorizontalScrollBar.ThumbImageControl.Width);
			Assert.Equal(empty.VerticalScrollBar.Height, empty.VerticalScrollBar.ThumbImageControl.Height);
		}

		[Fact]
		public void ReleaseWhileMovingFlingsUntilATextInputInsideTakesTheKeyboard()
		{
			var canvas = Ui.Canvas(out _);
			var area = Area(canvas, new Size(300, 5000));
			var input = new FNTextInput(canvas, "input");
			area.Add(input);
			canvas.DrawFrame();

			// Passing 50 beyond the offset at release shows the content kept moving after the Up
			// event.
			int released = Fling(canvas, area);
			Assert.True(Ui.Eventually(() => area.ContentOffset.Y > released + 50));

			Fling(canvas, area);
			// Focusing the input inside the area shows the soft keyboard. After 50 ms the offset
			// must stay put for 300 ms more.
			input.HasFocus = true;
			Assert.True(canvas.SoftInput.Visible);
			Thread.Sleep(50);
			int stopped = area.ContentOffset.Y;
			Thread.Sleep(300);
			Assert.Equal(stopped, area.ContentOffset.Y);
		}

		/// <summary>
		/// Drags up 60 pixels in 32 ms and lets go while moving; returns the offset at the release.
		/// </summary>
		static int Fling(FNCanvas canvas, FNScrollArea area)
		{
			// Moves 30 pixels every 16 ms, then releases 8 ms after the last move at the same
			// point.
			Ui.Touch(canvas, MotionEventActions.Down, new Point(150, 180), 0);
			Ui.Touch(canvas, MotionEventActions.Move, new Point(150, 150), 16);
			Ui.Touch(canvas, MotionEventActions.Move, new Point(150, 120), 32);
			Ui.Touch(canvas, MotionEventActions.Up, new Point(150, 120), 40);
			return area.ContentOffset.Y;
		}
	}
}
