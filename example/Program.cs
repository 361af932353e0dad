/*
 * Builds a control tree on an FNCanvas, attaches a RealWear view manager to a layout container,
 * then feeds synthetic touches, keys and spoken phrases and prints control values after each step.
 * A simulated tap takes the control's canvas position, which CanvasLocation gets by summing each
 * ancestor's Location, and sends a press and a release to the canvas. The canvas gives the press
 * to the topmost touch-enabled control under the point and gives the release to that same control.
 * Keys go to the focused control first and then up its parents. The static canvas and container
 * fields are set in Main before any helper uses them.
 */
using System;
using System.Drawing;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using IxlaRel.OpenGL.UI.Controls;
using IxlaRel.OpenGL.UI.RealWearSupport;
using IxlaRel.OpenGL.UI.Settings;
using WearHF;

/// <summary>
/// Does an app's part: lays out a screen with the library on a (stand-in) activity, joins it to
/// RealWear voice control, and drives it as a user would, printing what each step changed.
/// </summary>
static class Program
{
	/// <summary>
	/// Every input helper below reads this field, so it must be assigned before the first Touch,
	/// Tap or Key call.
	/// </summary>
	static FNCanvas canvas;
	static RelativeLayout container;

	static void Main()
	{
		var activity = new Activity { PackageName = "com.example.settings" };
		canvas = new FNCanvas(activity);
		canvas.Layout(0, 0, 800, 600);
		var overlay = new HelpOverlay(activity);

		// a menu bar
		var file = new FNMenuItem(canvas, "file", "File");
		var view = new FNMenuItem(canvas, "view", "View");
		foreach (var title in new[] { "Open File", "Save" })
		{
			var item = new FNMenuItem(canvas, title, title);
			item.Tapped += (s, e) => Console.WriteLine($"menu: {title} chosen");
			file.Items.Add(item);
		}
		view.Items.Add(new FNMenuItem(canvas, "zoom", "Zoom"));
		var bar = new FNMenuBar(canvas, "bar") { Width = 800 };
		bar.Items.Add(file);
		bar.Items.Add(view);
		canvas.RootControl.Add(bar);

		// a scroll area holding a settings group
		var name = new FNTextInputItem(canvas, "name", "Name", 20);
		var distance = new FNUIntInputItem(canvas, "distance", "Distance", 0, 0, new[] { "m", "km" });
		var wifi = new FNSwitchItem(canvas, "wifi", "Wi-Fi");
		var speed = new FNVerticalMultiSwitchItem(canvas, "speed", "Speed", new[] { "Slow", "Normal", "Fast" });
		var manual = new FNButton(canvas, "manual", "Manual");
		var mode = new FNRadioButtonGroupItem(canvas, "mode", "Mode", new[] { new FNButton(canvas, "auto", "Auto"), manual });
		var volume = new FNSliderItem(canvas, "volume", "Volume", 0, false, 0, 10);
		var level = new FNSliderInputItem(canvas, "level", "Level", minPosition: 0, maxPosition: 100);
		var group = new FNGroup(canvas, "group", "Settings", true) { Width = 580 };
		group.Add(new FNTitleGroup(canvas, "device", "Device"));
		foreach (var item in new FNItem[] { name, distance, wifi, speed, mode, volume, level })
			group.Add(item);
		var area = new FNScrollArea(canvas, "settings", new Rectangle(0, bar.Height, 600, 300));
		area.Add(group);
		canvas.RootControl.Add(area);

		// a link and a label with margins
		var link = new FNLink(canvas, "link", "Help online", "https://example.com/help") { Location = new Point(620, 60) };
		var status = new FNLabelAdjustableBackground(canvas, "status", 1.5f, 2, 2, 4, 6, "Ready") { Location = new Point(620, 100) };
		canvas.RootControl.Add(link);
		canvas.RootControl.Add(status);
		canvas.DrawFrame();
		// The group's size is read only after the first frame's Refresh pass, and the second frame
		// draws the area with the new content size.
		area.ContentSize = group.Size;
		canvas.DrawFrame();

		// RealWear voice control for the settings
		container = new RelativeLayout(activity);
		var manager = new RwViewManager(activity, canvas);
		manager.SetViewsContainer(container);
		manager.EnableHelpInfo(true);
		var screen = manager.CreateView("settings", area);
		screen.RegisterTextInputItem("name", name, "Enter Name");
		screen.RegisterSwitchItem("wifi", wifi);
		screen.RegisterMultiSwitchItem("speed", speed);
		screen.RegisterButton("manual", manual, "Select Manual");
		canvas.DrawFrame();

		Console.WriteLine("-- touch and keys");
		Tap(file);
		Tap(file.Items[1]);
		Tap(link);
		Console.WriteLine($"link opened: {activity.StartedActivities.Last().Data}");
		Tap(name.TextInput);
		Type("ada");
		Console.WriteLine($"name: {name.Value}");
		Tap(distance.Input);
		Key(Keycode.Del);
		Type("12a5");
		Tap(distance.RightControl);
		Console.WriteLine($"distance: {distance.Value} {distance.Units}");
		Tap(wifi.RightControl);
		Console.WriteLine($"wi-fi: {wifi.Value}");
		Tap(manual);
		Console.WriteLine($"mode: {mode.Value}");
		area.ScrollTo(level);
		canvas.DrawFrame();
		Console.WriteLine($"settings scrolled to {area.ContentOffset.Y}");
		var slider = volume.Slider;
		var left = canvas.CanvasLocation(slider);
		// Presses at 70% of the slider's width and half its height. For a slider 200 wide at x 50,
		// that is x 190. Multiplying before dividing keeps the integer result close, so a width of
		// 205 gives 143.
		Touch(MotionEventActions.Down, left.X + slider.Width * 7 / 10, left.Y + slider.Height / 2);
		Touch(MotionEventActions.Up, left.X + slider.Width * 7 / 10, left.Y + slider.Height / 2);
		Console.WriteLine($"volume: {volume.Text}");
		Tap(level.TextInput);
		// Each Del becomes a Backspace sent to the focused control, which empties the box one
		// character at a time.
		while (level.TextInput.Text.Length > 0)
			Key(Keycode.Del);
		Type("250");
		Key(Keycode.Enter);
		Console.WriteLine($"level: slider {level.Value}, box {level.TextInput.Text}");
		bar.SelectedIndex = -1;
		// Arrow keys and Enter go to the control with focus first, so focus is moved to the bar
		// before they are sent.
		canvas.FocusControl = bar;
		Key(Keycode.DpadRight);
		Key(Keycode.DpadDown);
		Key(Keycode.Enter);
		status.Text = "Saved";
		Console.WriteLine($"status label: {status.Size}");

		canvas.FocusControl = area;
		Key(Keycode.MoveHome);
		screen.Refresh();

		Console.WriteLine("-- voice");
		Console.WriteLine($"help overlay: {string.Join(" | ", overlay.Commands)}");
		foreach (var words in new[] { "Wi-Fi", "Speed", "Enter Name", "Scroll Down" })
			Console.WriteLine($"said '{words}': {(Speech.Speak(container, words) ? "done" : "not offered")}");
		Console.WriteLine($"wi-fi: {wifi.Value}, speed: {speed.Titles[speed.Value]}, settings scrolled to {area.ContentOffset.Y}");
		((EditText)activity.CurrentFocus).Text = "Grace";
		Console.WriteLine($"name dictated: {name.Value}");
		Speech.Speak(container, "Show Tooltips");
		Console.WriteLine($"tooltips: {manager.TooltipsState}, help overlay: {string.Join(" | ", overlay.Commands)}");
	}

	static void Touch(MotionEventActions action, int x, int y)
	{
		// The event uses 0 for both its down time and its event time, so the FNTouchInput it
		// produces carries time 0.
		canvas.OnTouchEvent(MotionEvent.Obtain(0, 0, action, x, y, 0));
	}

	static void Tap(FNControl control)
	{
		// A point in the control's centre usually lies over its title label. ControlAt skips
		// labels because their TouchEnabled is false, so the press still goes to the button or
		// menu item. The release only taps if it lands inside the control, and DrawFrame then
		// refreshes the control tree.
		var location = canvas.CanvasLocation(control);
		Touch(MotionEventActions.Down, location.X + control.Width / 2, location.Y + control.Height / 2);
		Touch(MotionEventActions.Up, location.X + control.Width / 2, location.Y + control.Height / 2);
		canvas.DrawFrame();
	}

	static void Key(Keycode key)
	{
		// The KeyEvent carries no meta state, so the modifiers are always None. For letters and
		// digits, KeyCodeOf returns None, so the typed character comes from UnicodeChar.
		canvas.OnKeyDown(key, new KeyEvent(KeyEventActions.Down, key));
	}

	static void Type(string text)
	{
		foreach (char c in text)
			Key(char.IsDigit(c) ? Keycode.Num0 + (c - '0') : Keycode.A + (c - 'a'));
	}
}
