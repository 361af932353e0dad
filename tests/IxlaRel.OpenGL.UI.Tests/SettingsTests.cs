/*
 * Checks the settings rows built on FNItem. It covers the layout of titles, middle and right
 * controls and groups, and how text, number, switch, multi-switch, radio and slider rows take
 * taps, keys, typed text and soft-keyboard commits. It also checks when each row raises
 * ValueChanged. Row gives a row a width of 600, adds it to the canvas root and draws a frame, so
 * every layout assertion sees computed frames. Geometry is compared with FNItem and FNGroup
 * defaults rather than fixed numbers.
 */
using System.Drawing;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using IxlaRel.OpenGL.UI.Controls;
using IxlaRel.OpenGL.UI.Settings;
using Xunit;

namespace IxlaRel.OpenGL.UI.Tests
{
	public class SettingsTests
	{
		static T Row<T>(FNCanvas canvas, T item) where T : FNControl
		{
			item.Width = 600;
			canvas.RootControl.Add(item);
			canvas.DrawFrame();
			return item;
		}

		[Fact]
		public void TitleGroupIsACentredBoldHeaderAndGroupsStackTheirRowsUnderTheTitle()
		{
			var canvas = Ui.Canvas(out _);
			// A title group is a single title-height row whose bold centred label is inset by the
			// padding on both sides.
			var header = Row(canvas, new FNTitleGroup(canvas, "header", "Settings"));
			Assert.Equal(FNGroup.DefaultTitleHeight, header.Height);
			Assert.Equal(FNTextAlignment.Center, header.TitleLabel.Alignment);
			Assert.True(header.TitleLabel.Font.Bold);
			Assert.Equal(600 - 2 * FNItem.DefaultPadding, header.TitleLabel.Width);

			// Rows stack under the group title at full width, each row at its own minimum height,
			// and the group ends at the last row's bottom.
			var group = new FNGroup(canvas, "group", "General", true);
			var first = new FNItem(canvas, "first", "First");
			var second = new FNItem(canvas, "second", "Second") { MinimumHeight = 60 };
			group.Add(first);
			group.Add(second);
			Row(canvas, group);
			Assert.Equal(new Rectangle(0, FNGroup.DefaultTitleHeight, 600, FNItem.DefaultMinimumHeight), first.Frame);
			Assert.Equal(new Rectangle(0, first.Bottom, 600, 60), second.Frame);
			Assert.Equal(second.Bottom, group.Height);
		}

		[Fact]
		public void ItemLaysOutTitleMiddleTextAndRightControl()
		{
			var canvas = Ui.Canvas(out _);
			var middle = new FNControl(canvas, "middle") { Size = new Size(10, 20) };
			var right = new FNControl(canvas, "right") { Size = new Size(50, 70) };
			// The row takes the height of its tallest part, the 70-high right control, and centres
			// the title vertically at the left padding.
			var item = Row(canvas, new FNItem(canvas, "item", "Title") { MiddleControl = middle, RightControl = right, Text = "value", MinimumTextWidth = 80 });

			int p = FNItem.DefaultPadding, s = FNItem.DefaultSpacing;
			Assert.Equal(70, item.Height);
			Assert.Equal(new Point(p, (70 - item.TitleLabel.Height) / 2), item.TitleLabel.Location);
			Assert.Equal(new Rectangle(600 - p - 50, 0, 50, 70), right.Frame);
			// The text slot of MinimumTextWidth 80 sits one spacing left of the right control. The
			// middle control fills from one spacing after the title to one spacing before that
			// slot, at y (70 - 20) / 2 = 25.
			int textX = right.X - s - 80;
			Assert.Equal(new Rectangle(item.TitleLabel.Right + s, 25, textX - s - item.TitleLabel.Right - s, 20), middle.Frame);

			// Setting MiddleX moves only the middle control's left edge; its right edge stays
			// against the text slot.
			item.MiddleX = 200;
			canvas.DrawFrame();
			Assert.Equal(200, middle.X);
			Assert.Equal(textX - s, middle.Right);
		}

		[Fact]
		public void TextRowTakesTypedTextUpToMaxLength()
		{
			var canvas = Ui.Canvas(out _);
			var item = Row(canvas, new FNTextInputItem(canvas, "name", "Name", 5));
			int changes = 0;
			item.ValueChanged += (s, e) => changes++;

			Ui.Tap(item.TextInput);
			Assert.Same(item.TextInput, canvas.SoftInput.TextInput);
			// With MaxLength 5, "hello world" keeps "hello", and ValueChanged fires once for each
			// of the five accepted characters.
			Ui.Type(canvas, "hello world");
			Assert.Equal("hello", item.Value);
			Assert.Equal(5, changes);

			// A read-only row ignores Del, and a null value reads back as the empty string.
			item.ReadOnly = true;
			Ui.Key(canvas, Keycode.Del);
			Assert.Equal("hello", item.Value);
			item.Value = null;
			Assert.Equal("", item.Value);
		}

		[Fact]
		public void TextInputDropsTheFocusAndKeyboardOnEnterWhenAsked()
		{
			var canvas = Ui.Canvas(out _);
			var input = new FNTextInput(canvas, "input", "ab");
			canvas.RootControl.Add(input);
			input.HasFocus = true;
			// Del removes the last character of "ab". Enter keeps the focus until loseFocusOnEnter
			// is set, then drops both the focus and the soft keyboard.
			Ui.Key(canvas, Keycode.Del);
			Ui.Key(canvas, Keycode.Enter);
			Assert.True(input.HasFocus);
			input.loseFocusOnEnter = true;
			Ui.Key(canvas, Keycode.Enter);
			Assert.False(input.HasFocus);
			Assert.False(canvas.SoftInput.Visible);
			Assert.Equal("a", input.Text);
		}

		[Fact]
		public void NumberRowTakesDigitsOnlyAndPicksItsUnits()
		{
			var canvas = Ui.Canvas(out _);
			var item = Row(canvas, new FNUIntInputItem(canvas, "count", "Count", 0, 0, new[] { "mm", "cm" }));
			// Del clears the single 0, then the letter in "12a3" is dropped and the digits give
			// 123.
			item.Value = 0;
			Ui.Tap(item.Input);
			Ui.Key(canvas, Keycode.Del);
			Ui.Type(canvas, "12a3");
			Assert.Equal(123u, item.Value);

			Assert.Equal("mm", item.Units);
			item.Units = "cm";
			Assert.Equal("cm", item.Units);
			// Tapping the units control steps from cm to the next unit, which wraps around to mm.
			Ui.Tap(item.RightControl);
			Assert.Equal("mm", item.Units);
		}

		[Fact]
		public void TextRowsOpenTheSoftKeyboardOfTheirTypeAndTakeWhatItCommits()
		{
			var canvas = Ui.Canvas(out var activity, touchScreen: true);
			var keyboard = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
			// On a touch screen, each row opens the system keyboard with an input type that
			// matches its kind and takes the committed text; the number row keeps only the digits
			// of "4x2".
			var email = Row(canvas, new FNTextInputItem(canvas, "email", "Email", FNTextInputKeyboardType.Email));
			Ui.Tap(email.TextInput);
			Assert.True(keyboard.IsActive(canvas));
			Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationEmailAddress, keyboard.EditorInfo.InputType);
			keyboard.Connection.CommitText("ann@example.org", 1);
			Assert.Equal("ann@example.org", email.Value);

			var count = Row(canvas, new FNUIntInputItem(canvas, "count", "Count", 0, 0, new[] { "mm" }));
			Ui.Tap(count.Input);
			Assert.Equal(InputTypes.ClassNumber, keyboard.EditorInfo.InputType);
			keyboard.Connection.CommitText("4x2", 1);
			Assert.Equal(42u, count.Value);

			var level = Row(canvas, new FNSliderInputItem(canvas, "level", "Level"));
			Ui.Tap(level.TextInput);
			Assert.NotNull(keyboard.Connection);
			// Enter in the slider row's box closes the input connection.
			Ui.Key(canvas, Keycode.Enter);
			Assert.Null(keyboard.Connection);
		}

		[Fact]
		public void SwitchRowTogglesOnATap()
		{
			var canvas = Ui.Canvas(out _);
			var item = Row(canvas, new FNSwitchItem(canvas, "wifi", "Wi-Fi"));
			int changes = 0;
			item.ValueChanged += (s, e) => changes++;

			// A tap flips the switch and raises one change, and setting On to the state it already
			// has raises none. Setting Value to false raises a second change.
			Ui.Tap(item.RightControl);
			Assert.True(item.Value);
			Assert.Equal(1, changes);
			item.On = true;
			Assert.Equal(1, changes);
			item.Value = false;
			Assert.Equal(2, changes);
		}

		[Fact]
		public void MultiSwitchRowStepsToTheNextTitleOnATap()
		{
			var canvas = Ui.Canvas(out _);
			var item = Row(canvas, new FNVerticalMultiSwitchItem(canvas, "speed", "Speed", new[] { "Slow", "Normal", "Fast" }));
			int changes = 0;
			item.ValueChanged += (s, e) => changes++;

			// A tap steps from 0 to 1, and two more steps wrap round to 0 past the last of three
			// titles, giving three changes. Setting Value in code raises no change.
			Ui.Tap(item.RightControl);
			Assert.Equal(1, item.Value);
			item.TapSwitch();
			item.TapSwitch();
			Assert.Equal(0, item.Index);
			Assert.Equal(3, changes);
			item.Value = 2;
			Assert.Equal(3, changes);
			item.Titles = new[] { "Off", "On" };
			Assert.Equal(new[] { "Off", "On" }, item.Titles);
		}

		[Fact]
		public void RadioRowSelectsTheTappedButton()
		{
			var canvas = Ui.Canvas(out _);
			var buttons = new[] { new FNButton(canvas, "a", "Auto"), new FNButton(canvas, "m", "Manual") };
			var item = Row(canvas, new FNRadioButtonGroupItem(canvas, "mode", "Mode", buttons));
			int changes = 0;
			item.ValueChanged += (s, e) => changes++;
			// The right control holds both buttons side by side with one padding gap between them.
			Assert.Equal(buttons[0].Width + FNItem.DefaultPadding + buttons[1].Width, item.RightControl.Width);

			// Tapping the already selected button a second time raises no further change.
			Ui.Tap(buttons[1]);
			Ui.Tap(buttons[1]);
			Assert.Equal((1, 1), (item.Value, changes));
			Assert.Equal(FNRadioButtonGroup.DefaultSelectedColor, buttons[1].BackgroundColor);
			Assert.Equal(FNButton.DefaultBackgroundColor, buttons[0].BackgroundColor);
			// Setting the group's Value in code raises no change.
			item.RadioButtonGroup.Value = 0;
			Assert.Equal(1, changes);
		}

		[Fact]
		public void SliderRowShowsTheDraggedValue()
		{
			var canvas = Ui.Canvas(out _);
			var item = Row(canvas, new FNSliderItem(canvas, "volume", "Volume", 0, false, 0, 10));
			// The text starts at the position formatted "n2", and dragging across the slider's
			// full width reaches the maximum 10.
			Assert.Equal(0f.ToString("n2"), item.Text);
			var slider = item.Slider;
			var left = canvas.CanvasLocation(slider);

			Ui.Drag(canvas, new Point(left.X, left.Y + slider.Height / 2), slider.Width, 0);
			Assert.Equal(10f.ToString("n2"), item.Text);

			// GetPositionString replaces the "n2" format; adding end labels raises the row to
			// DefaultMinimumHeightWithLabels.
			item.GetPositionString = p => $"{p:0} dB";
			item.Value = 4;
			Assert.Equal("4 dB", item.Text);
			item.SetLabels("quiet", "loud");
			canvas.DrawFrame();
			Assert.Equal(FNSliderItem.DefaultMinimumHeightWithLabels, item.Height);
		}

		[Fact]
		public void SliderInputRowKeepsSliderAndBoxInStep()
		{
			var canvas = Ui.Canvas(out _);
			var item = Row(canvas, new FNSliderInputItem(canvas, "level", "Level", minPosition: 0, maxPosition: 100, position: 30));
			var box = item.TextInput;

			// the box shows the first position, which is deleted before typing
			Assert.Equal(30f.ToString("n2"), box.Text);
			Ui.Tap(box);
			while (box.Text.Length > 0)
				Ui.Key(canvas, Keycode.Del);
			// On Enter, 250 is clamped to the maximum 100 and the box is rewritten in "n2" format.
			Ui.Type(canvas, "250");
			Ui.Key(canvas, Keycode.Enter);
			Assert.Equal(100, item.Value);
			Assert.Equal(100f.ToString("n2"), box.Text);

			Ui.Tap(box);
			// Typed letters leave text that is not a number; Enter then restores the last value
			// and drops the focus.
			Ui.Type(canvas, "abc");
			Ui.Key(canvas, Keycode.Enter);
			Assert.Equal(100f.ToString("n2"), box.Text);
			Assert.False(box.HasFocus);
		}

		[Fact]
		public void SliderInputBoxBorderHoldsThePaddingBorderAndInput()
		{
			var canvas = Ui.Canvas(out _);
			var item = Row(canvas, new FNSliderInputItem(canvas, "level", "Level"));
			var boxControl = item.RightControl;
			// The third child of the box control is taken as its border.
			var border = boxControl.Controls[2];
			var input = item.TextInput;
			// the box ends with the right border, twice the default border width of 1
			Assert.Equal(input.Right + 2, border.Width);
		}
	}
}
