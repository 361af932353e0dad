/*
 * Exercises the RealWear voice layer, in which an RwViewManager mirrors registered FN controls as
 * Android buttons inside a RelativeLayout container, and checks the result through spoken phrases,
 * the container's layouts and the HelpOverlay. The constructor builds a fresh canvas, overlay,
 * manager and container for each test, and hands the container to the manager before any view
 * exists. Every view is created over the 800x600 "screen" control on the canvas root, and controls
 * reach it through Add, which draws a frame before returning. Speak and Layouts both read the same
 * container, so they see whatever the last Refresh, removal or hide left there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using IxlaRel.OpenGL.UI.Controls;
using IxlaRel.OpenGL.UI.RealWearSupport;
using IxlaRel.OpenGL.UI.Settings;
using WearHF;
using Xunit;

namespace IxlaRel.OpenGL.UI.Tests
{
	public class RealWearTests
	{
		readonly Activity activity;
		readonly FNCanvas canvas;
		readonly RwViewManager manager;
		/// <summary>
		/// Holds one RelativeLayout per shown view; Layouts reads their content descriptions back.
		/// </summary>
		readonly RelativeLayout container;
		/// <summary>
		/// Records the command lists, update count, rescans and source package that the tests read.
		/// </summary>
		readonly HelpOverlay overlay;
		readonly FNControl screen;

		public RealWearTests()
		{
			canvas = Ui.Canvas(out activity);
			overlay = new HelpOverlay(activity);
			manager = new RwViewManager(activity, canvas);
			container = new RelativeLayout(activity);
			manager.SetViewsContainer(container);
			// Root of the views in most tests; disabling it in one test removes every layout.
			screen = new FNControl(canvas, "screen") { Size = new Size(800, 600) };
			canvas.RootControl.Add(screen);
		}

		/// <summary>
		/// Places the control at (x, y), gives FNItem rows a width of 500, adds it to the screen
		/// and draws a frame before returning it.
		/// </summary>
		T Add<T>(T control, int x = 0, int y = 0) where T : FNControl
		{
			control.Location = new Point(x, y);
			if (control is FNItem)
				control.Width = 500;
			screen.Add(control);
			canvas.DrawFrame();
			return control;
		}

		/// <summary>
		/// Content descriptions of the container's RelativeLayout children in child order; children
		/// of any other type are skipped.
		/// </summary>
		string[] Layouts => Enumerable.Range(0, container.ChildCount).Select(container.GetChildAt).OfType<RelativeLayout>().Select(layout => layout.ContentDescription).ToArray();

		/// <summary>
		/// A false result means no offered button answered the phrase.
		/// </summary>
		bool Speak(string words) => Speech.Speak(container, words);

		[Fact]
		public void ViewsEnterTheContainerWhileShownAndAModalViewObscuresTheOthers()
		{
			// A view whose root control is hidden gets no layout after Refresh, while a shown one
			// gets a layout described as "rwview" plus its name.
			var main = manager.CreateView("main", screen);
			var hidden = manager.CreateView("dialog", new FNControl(canvas, "dialog") { Visible = false });
			main.Refresh();
			hidden.Refresh();
			Assert.Single(Layouts, d => d.StartsWith("rwviewmain"));
			Assert.DoesNotContain(Layouts, d => d.StartsWith("rwviewdialog"));

			// Once the modal view refreshes, it obscures main: main stops showing while the modal
			// and its child show, in that order. Trailing digits are trimmed from the descriptions
			// before comparing.
			var modal = manager.CreateView("modal", null, modal: true);
			var child = manager.CreateView("child", null);
			modal.AddChildView(child);
			modal.Refresh();
			Assert.False(main.ShowView);
			Assert.True(child.ShowView);
			Assert.Equal(new[] { "rwviewmodal", "rwviewchild" }, Layouts.Select(d => d.TrimEnd("0123456789".ToCharArray())));

			// Removing the modal brings main back and takes its child with it; hiding main then
			// leaves the container with no layout.
			manager.RemoveView(modal);
			Assert.True(main.ShowView);
			Assert.False(child.ShowView);
			main.SetHidden(true);
			Assert.Empty(Layouts);

			// Console output is captured for the two hierarchy dumps and restored in finally, so a
			// failure still leaves later tests writing to the real console.
			var log = new StringWriter();
			var console = Console.Out;
			Console.SetOut(log);
			try
			{
				main.RegisterCommand("go", null, null, "Go");
				main.SetHidden(false);
				manager.LogRwViewHierarchy();
				manager.LogAndroidViewHierarchy();
			}
			finally
			{
				Console.SetOut(console);
			}
			// Each expected line carries the D/RealWearSupport prefix; the command's RwButton is
			// indented under its view, and its Android button sits one level deeper than the
			// tooltips button.
			Assert.Contains("D/RealWearSupport: [RwView] Name: 'main', fnRootControl: yes, rwParentView: <none>, modal: False, hidden: False, obscured: False, ShowView: True", log.ToString());
			Assert.Contains("D/RealWearSupport:     [RwButton] Name: 'RwButton[go]', shown: True", log.ToString());
			Assert.Contains("D/RealWearSupport:     [Button] Text: 'Show Tooltips', ContentDescription: 'hf_no_overlay'", log.ToString());
			Assert.Contains("D/RealWearSupport:         [Button] Text: 'Go', ContentDescription: 'hf_no_overlay'", log.ToString());
		}

		[Fact]
		public void SpeakingACommandTapsTogglesStepsOrRunsItsControl()
		{
			// Each control kind reacts to its phrase in its own way: button, tab and item raise
			// Tapped, the switch flips, the multi-switch steps to its next title and the command
			// runs its action.
			int ok = 0, home = 0, about = 0, go = 0;
			// The title Save_All is expected to match the spoken "save all".
			var button = Add(new FNButton(canvas, "ok", "Save_All"));
			button.Tapped += (s, e) => ok++;
			var tab = Add(new FNTab(canvas, "home", "Home"), 0, 40);
			tab.Tapped += (s, e) => home++;
			var item = Add(new FNItem(canvas, "about", "About"), 0, 80);
			item.Tapped += (s, e) => about++;
			var wifi = Add(new FNSwitchItem(canvas, "wifi", "Wi-Fi"), 0, 130);
			var speed = Add(new FNVerticalMultiSwitchItem(canvas, "speed", "Speed", new[] { "Slow", "Fast" }), 0, 180);
			var view = manager.CreateView("main", screen);
			view.RegisterButton("ok", button);
			view.RegisterTab("home", tab);
			view.RegisterItem("about", item);
			view.RegisterSwitchItem("wifi", wifi);
			view.RegisterMultiSwitchItem("speed", speed);
			view.RegisterCommand("go", null, () => go++, "Go Now");
			view.Refresh();

			foreach (var words in new[] { "save all", "Home", "About", "Wi-Fi", "Speed", "Go Now" })
				Assert.True(Speak(words), words);
			// One call each; the switch has gone to on and the two-title multi-switch to index 1.
			Assert.Equal((1, 1, 1, 1), (ok, home, about, go));
			Assert.True(wifi.Value);
			Assert.Equal(1, speed.Value);

			// A phrase stops working once its control is hidden and the view refreshed; removal
			// and clearing take effect without a Refresh.
			tab.Visible = false;
			view.Refresh();
			Assert.False(Speak("Home"));
			view.RemoveControl(item);
			Assert.False(Speak("About"));
			view.ClearControls();
			Assert.False(Speak("Go Now"));
		}

		[Fact]
		public void OnlyControlsShownInsideTheirScrollAreaAreOffered()
		{
			// The area shows the top 200 of 1000 pixels of content, so "Far" at y 500 starts
			// outside it and gets no button.
			var area = Add(new FNScrollArea(canvas, "list", new Rectangle(0, 0, 300, 200)));
			area.ContentSize = new Size(300, 1000);
			var top = new FNButton(canvas, "top", "Top");
			var far = new FNButton(canvas, "far", "Far") { Location = new Point(0, 500) };
			area.Add(top);
			area.Add(far);
			canvas.DrawFrame();
			var view = manager.CreateView("main", screen);
			view.RegisterButton("top", top);
			view.RegisterButton("far", far);
			// A command whose activeCheck returns false is not offered.
			view.RegisterCommand("never", null, null, "Never", activeCheck: () => false);
			view.Refresh();
			Assert.NotNull(Speech.FindButton(container, "Top"));
			Assert.Null(Speech.FindButton(container, "Far"));
			Assert.Null(Speech.FindButton(container, "Never"));

			// An offset of 400 moves the shown part to start at 400: Top leaves it and Far enters
			// it.
			area.ContentOffset = new Point(0, 400);
			view.Refresh();
			Assert.Null(Speech.FindButton(container, "Top"));
			Assert.NotNull(Speech.FindButton(container, "Far"));
			// A disabled root control removes the view's layout altogether.
			screen.Enabled = false;
			view.Refresh();
			Assert.Empty(Layouts);
		}

		[Fact]
		public void SpeakingATextInputCommandOpensTheKeyboardOnAHiddenFieldThatFillsTheInput()
		{
			// Speaking an input's phrase focuses an EditText with the system keyboard active, and
			// text set on that field is copied into the FN control.
			var input = Add(new FNTextInput(canvas, "name"));
			var age = Add(new FNUIntInputItem(canvas, "age", "Age"), 0, 100);
			var view = manager.CreateView("main", screen);
			view.RegisterTextInput("name", input, "Enter Name", refreshUiOnEdit: true);
			view.RegisterTextInputItem("age", age, "Enter Age", numberType: true, passwordType: true);
			view.Refresh();
			var keyboard = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);

			Assert.True(Speak("Enter Name"));
			var field = (EditText)activity.CurrentFocus;
			Assert.True(keyboard.IsActive(field));
			Assert.Equal("hf_no_overlay", field.ContentDescription);
			field.SetText("Ada", TextView.BufferType.Normal);
			Assert.Equal("Ada", input.Text);

			Assert.True(Speak("Enter Age"));
			field = (EditText)activity.CurrentFocus;
			// The numberType and passwordType flags of the age registration become the field's
			// input type.
			Assert.Equal(InputTypes.ClassNumber | InputTypes.NumberVariationPassword, field.InputType);
			field.Text = "42";
			// The number row converts the field's "42" to the uint 42.
			Assert.Equal(42u, age.Value);

			// the edit of the first field asked WearHF to rescan the screen half a second later
			Assert.True(Ui.Eventually(() => overlay.Rescans == 1));
		}

		[Fact]
		public void HelpOverlayListsTheShownCommandsSortedAndTooltipsToggle()
		{
			// With help enabled and no commands, the overlay lists only the tooltips toggle.
			var view = manager.CreateView("main", screen);
			manager.EnableHelpInfo(true);
			Assert.Equal(new[] { "Show Tooltips" }, overlay.Commands);
			// All but Open File are allowed in the overlay, and only Open File is oriented left.
			foreach (var command in new[] { "Zoom In", "Open File", "Show Map", "Showcase", "Hide Map", "Show Grid", "Scroll Up" })
				view.RegisterCommand(command, null, null, command, hfOverlay: command != "Open File", orientation: command == "Open File" ? TextOrientation.Left : TextOrientation.Right);
			view.Refresh();
			// The toggle stays first, Show Map and Show Grid are joined into one entry, and
			// Showcase is kept apart from them.
			Assert.Equal(new[] { "Show Tooltips", "Show Map, Show Grid", "Hide Map", "Scroll Up", "Open File", "Zoom In", "Showcase" }, overlay.Commands);
			Assert.Equal("com.example.tests", overlay.SourcePackage);
			// With tooltips off, the command kept out of the overlay carries hf_no_overlay plus
			// its orientation, while an overlay command with the right orientation carries an
			// empty description.
			Assert.Equal("hf_no_overlay|hf_orientation:left", Speech.FindButton(container, "Open File").ContentDescription);
			Assert.Equal("", Speech.FindButton(container, "Zoom In").ContentDescription);

			// Turning tooltips on relabels the toggle and rewrites the descriptions: both commands
			// get hf_show_text and hf_persists, and the excluded one also gets hf_no_number and
			// keeps its left orientation.
			Assert.True(Speak("Show Tooltips"));
			Assert.True(manager.TooltipsState);
			Assert.Equal("Hide Tooltips", manager.ToolTipsButton.Text);
			Assert.Equal("Hide Tooltips", overlay.Commands[0]);
			Assert.Equal("hf_show_text|hf_no_number|hf_persists|hf_orientation:left", Speech.FindButton(container, "Open File").ContentDescription);
			Assert.Equal("hf_show_text|hf_persists", Speech.FindButton(container, "Zoom In").ContentDescription);

			// Renaming a command through SetCommand puts the new phrase last in the overlay and
			// offers it as a button.
			var zoom = view.RegisterCommand("zoom", null, null, "Zoom In");
			zoom.SetCommand("Zoom Out");
			Assert.Equal("Zoom Out", overlay.Commands.Last());
			Assert.NotNull(Speech.FindButton(container, "Zoom Out"));

			// Disabling help empties the overlay; with OverrideState set, enabling it again sends
			// no overlay update.
			manager.EnableHelpInfo(false);
			Assert.Empty(overlay.Commands);
			int updates = overlay.Updates;
			manager.OverrideState = true;
			manager.EnableHelpInfo(true);
			Assert.Equal(updates, overlay.Updates);
		}

		[Fact]
		public void TouchesOnTheHiddenButtonsReachTheControlBelow()
		{
			int taps = 0;
			var button = Add(new FNButton(canvas, "ok", "OK"), 100, 50);
			button.Tapped += (s, e) => taps++;
			var view = manager.CreateView("main", screen);
			view.RegisterButton("ok", button);
			view.Refresh();

			// A touch at (2, 3) on the hidden button and one at (110, 60) on the tooltips button
			// both reach OK, placed at (100, 50). The second touch leaves tooltips off.
			var hidden = Speech.FindButton(container, "OK");
			hidden.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 2, 3, 0));
			hidden.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 2, 3, 0));
			Assert.Equal(1, taps);

			manager.ToolTipsButton.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 110, 60, 0));
			manager.ToolTipsButton.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 110, 60, 0));
			Assert.Equal(2, taps);
			Assert.False(manager.TooltipsState);
		}

		[Fact]
		public void AScrollAreaThatIsAViewsRootScrollsByVoiceWhileItsBarShows()
		{
			var area = Add(new FNScrollArea(canvas, "list", new Rectangle(0, 0, 300, 200)));
			area.ContentSize = new Size(300, 1000);
			// The view is rooted at the scroll area itself, so the area answers Scroll Down and
			// Scroll Up.
			manager.CreateView("list", area);
			canvas.DrawFrame();

			Assert.True(Speak("Scroll Down"));
			// (float)200 * 9 / 1000 / 10 is 0.18, and 0.18 times the range 1000 - 200 truncates to
			// an offset of 144.
			float position = (float)200 * 9 / 1000 / 10;
			Assert.Equal((int)(position * 800), area.ContentOffset.Y);
			Assert.True(Speak("Scroll Up"));
			Assert.Equal(0, area.ContentOffset.Y);

			// At 150 of content inside a 200-high area the bar is hidden, and both phrases fail.
			area.ContentSize = new Size(300, 150);
			canvas.DrawFrame();
			Assert.False(Speak("Scroll Down"));
			Assert.False(Speak("Scroll Up"));
		}
	}
}
