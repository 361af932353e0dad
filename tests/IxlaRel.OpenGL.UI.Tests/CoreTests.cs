/*
 * Exercises the core of the canvas through its public members: link taps opening URLs, label
 * sizing with zoomed margins, which control a touch or key reaches, which controls a frame draws,
 * modal stacking and reparenting. Each test builds its own canvas and controls. The Android side
 * comes from the stubs, so a started activity or a resolved scheme is what those stubs record.
 */
using System.Drawing;
using Android.Content;
using Android.Views;
using IxlaRel.OpenGL.UI.Controls;
using Xunit;

namespace IxlaRel.OpenGL.UI.Tests
{
	public class CoreTests
	{
		[Fact]
		public void LinkTapOpensItsUrlOnlyWhenSomethingHandlesTheScheme()
		{
			// Only the https link with no handler of its own starts an activity: mailto is not
			// among the stub's VIEW schemes, and a link given a handler runs the handler instead
			// of opening its URL.
			var canvas = Ui.Canvas(out var activity);
			int ownTaps = 0;
			var link = new FNLink(canvas, "link", "Docs", "https://example.com/docs");
			var unhandled = new FNLink(canvas, "mail", "Mail", "mailto:someone@example.com") { Location = new Point(0, 100) };
			var own = new FNLink(canvas, "own", "Own", "https://example.com", (s, e) => ownTaps++) { Location = new Point(0, 200) };
			canvas.RootControl.Add(link);
			canvas.RootControl.Add(unhandled);
			canvas.RootControl.Add(own);

			Ui.Tap(link);
			Ui.Tap(unhandled);
			Ui.Tap(own);

			var intent = Assert.Single(activity.StartedActivities);
			Assert.Equal(Intent.ActionView, intent.Action);
			Assert.Equal("https://example.com/docs", intent.Data.ToString());
			Assert.Equal(1, ownTaps);
		}

		[Fact]
		public void LabelWithMarginsIsTheTextSizePlusTheZoomedMargins()
		{
			var canvas = Ui.Canvas(out _);
			// At zoom 1.5 the margins add (4 + 6) * 1.5 = 15 to the width and (2 + 2) * 1.5 = 6 to
			// the height of the text size.
			var label = new FNLabelAdjustableBackground(canvas, "label", 1.5f, marginTop: 2, marginBottom: 2, marginLeft: 4, marginRight: 6, text: "Hello");
			canvas.RootControl.Add(label);
			var font = canvas.GetFont(0);
			Assert.Equal(font.StringSize("Hello") + new Size(15, 6), label.Size);

			label.Text = "Hello there";
			Assert.Equal(font.StringSize("Hello there") + new Size(15, 6), label.Size);
			label.Zoom = 2;
			// The left margin of 4 + 100 is held to the range 0 to 10, and the top margin of 2 - 5
			// is held at 0, so at zoom 2 the extra size is (10 + 6) * 2 by (0 + 2) * 2.
			label.AddToMargin(100, FNLabelAdjustableBackground.Margin.Left, 0, 10);
			label.AddToMargin(-5, FNLabelAdjustableBackground.Margin.Top);
			Assert.Equal(font.StringSize("Hello there") + new Size((10 + 6) * 2, (0 + 2) * 2), label.Size);

			canvas.DrawFrame();
			// The first child starts at the zoomed margins: left 10 * 2 = 20, top 0.
			Assert.Equal(new Point(20, 0), label.Controls[0].Location);
		}

		[Fact]
		public void TouchGoesToTheTopmostControlThatTakesTouches()
		{
			var canvas = Ui.Canvas(out _);
			var tapped = new System.Collections.Generic.List<string>();
			var back = new FNControl(canvas, "back") { Frame = new Rectangle(0, 0, 100, 100) };
			back.Tapped += (s, e) => tapped.Add("back");
			// The hidden, disabled and pass-through controls and the label added after them all
			// cover (20, 20), yet the touch must pass each of them and land on back.
			foreach (var control in new[] { new FNControl(canvas, "hidden") { Visible = false }, new FNControl(canvas, "disabled") { Enabled = false }, new FNControl(canvas, "through") { PassThrough = true } })
			{
				control.Frame = new Rectangle(10, 10, 50, 50);
				control.Tapped += (s, e) => tapped.Add(control.Name);
				back.Add(control);
			}
			back.Add(new FNLabel(canvas, "label", "text") { Location = new Point(10, 10) });
			canvas.RootControl.Add(back);

			Ui.Tap(canvas, new Point(20, 20));
			// the pressed control keeps the release: one outside it taps nothing
			Ui.Touch(canvas, MotionEventActions.Down, new Point(20, 20));
			Ui.Touch(canvas, MotionEventActions.Up, new Point(300, 300));
			Assert.Equal(new[] { "back" }, tapped);
		}

		[Fact]
		public void KeysGoToTheFocusedControlAndUpItsParentsUntilHandled()
		{
			var canvas = Ui.Canvas(out _);
			var parent = new KeyControl(canvas, "parent", FNKeyCode.Escape);
			var child = new KeyControl(canvas, "child", FNKeyCode.Enter);
			parent.Add(child);
			canvas.RootControl.Add(parent);
			int focusChanges = 0;
			child.FocusChanged += (s, e) => focusChanges++;

			// Focus is refused while CanFocus is false, so this first assignment leaves
			// FocusControl null.
			child.HasFocus = true;
			Assert.Null(canvas.FocusControl);
			child.CanFocus = true;
			child.HasFocus = true;
			Ui.Key(canvas, Keycode.Enter);
			Ui.Key(canvas, Keycode.Escape);
			Ui.Key(canvas, Keycode.A);

			// Enter stops at the child. Escape goes on to the parent, which handles it. The letter
			// A is handled by neither and reaches both, with key None and character a since no
			// shift is held.
			Assert.Equal("Enter,Escape,None:a", string.Join(",", child.Keys));
			Assert.Equal("Escape,None:a", string.Join(",", parent.Keys));
			canvas.FocusControl = parent;
			// One change when the child gained focus and one when it lost focus to the parent.
			Assert.Equal(2, focusChanges);
			Assert.False(child.HasFocus);
		}

		[Fact]
		public void FrameRefreshesMarkedControlsAndDrawsOnlyWhatIsShownInsideItsParent()
		{
			var canvas = Ui.Canvas(out _);
			var parent = new FNControl(canvas, "parent") { Frame = new Rectangle(0, 0, 100, 100) };
			var inside = new FNControl(canvas, "inside") { Frame = new Rectangle(10, 10, 20, 20) };
			var outside = new FNControl(canvas, "outside") { Frame = new Rectangle(150, 10, 20, 20) };
			var hidden = new FNControl(canvas, "hidden") { Frame = new Rectangle(10, 10, 20, 20), Visible = false };
			parent.Add(inside);
			parent.Add(outside);
			parent.Add(hidden);
			canvas.RootControl.Add(parent);

			var drawn = canvas.DrawFrame().Drawn;
			// outside lies beyond the parent's 100-pixel width and hidden is not visible, so
			// neither is drawn.
			Assert.Equal(new[] { canvas.RootControl, parent, inside }, drawn);
			Assert.False(canvas.IsDirty);

			// Moving a control marks the canvas dirty until the next frame is drawn.
			inside.X = 40;
			Assert.True(canvas.IsDirty);
			canvas.DrawFrame();
			Assert.False(canvas.IsDirty);
		}

		[Fact]
		public void HidingAModalControlHidesTheOnesShownAfterIt()
		{
			var canvas = Ui.Canvas(out _);
			var first = new FNControl(canvas, "first");
			var second = new FNControl(canvas, "second");
			var third = new FNControl(canvas, "third");
			canvas.ShowModal(first);
			canvas.ShowModal(second);
			canvas.ShowModal(third);
			// Hiding second also hides third, which was shown after it, and leaves first in place.
			canvas.HideModal(second);
			Assert.Equal(new[] { first }, canvas.RootControl.Controls);
			Assert.Null(third.Parent);
		}

		[Fact]
		public void AddingAControlToAnotherParentMovesIt()
		{
			var canvas = Ui.Canvas(out _);
			var a = new FNControl(canvas, "a");
			var b = new FNControl(canvas, "b");
			var child = new FNControl(canvas, "child");
			a.Add(child);
			b.Add(child);
			Assert.Empty(a.Controls);
			Assert.Same(b, child.Parent);
			Assert.True(b.Contains(child));
			Assert.False(a.Contains(child));
		}

		class KeyControl : FNControl
		{
			readonly FNKeyCode handles;
			public readonly System.Collections.Generic.List<string> Keys = new System.Collections.Generic.List<string>();

			public KeyControl(FNCanvas canvas, string name, FNKeyCode handles) : base(canvas, name)
			{
				this.handles = handles;
			}

			public override void HandleKeyInput(FNKeyInput input)
			{
				// Records each key as it arrives and handles only the one given, so every other
				// key goes on to the parent.
				Keys.Add(input.Char != '\0' ? input.Key + ":" + input.Char : input.Key.ToString());
				input.Handled = input.Key == handles;
			}
		}
	}
}
