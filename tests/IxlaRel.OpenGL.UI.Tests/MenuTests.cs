/*
 * Drives a menu bar through taps, hovers and keys, and checks the popups that open as children of
 * the root control. The bar has two top items, File with Open and Save and View with Zoom, plus a
 * 40 by 20 control on its right. xUnit makes a new instance for each test, so each test starts
 * from the bar just built and laid out by the frame drawn in the constructor. The counters record
 * how often Open and Save were tapped.
 */
using System.Drawing;
using System.Linq;
using Android.Views;
using IxlaRel.OpenGL.UI.Controls;
using Xunit;

namespace IxlaRel.OpenGL.UI.Tests
{
	public class MenuTests
	{
		readonly FNCanvas canvas = Ui.Canvas(out _);
		readonly FNMenuBar bar;
		readonly FNMenuItem file, view, open, save;
		readonly FNControl right;
		int saves, opens;

		public MenuTests()
		{
			file = new FNMenuItem(canvas, "file", "File");
			view = new FNMenuItem(canvas, "view", "View");
			open = new FNMenuItem(canvas, "open", "Open File");
			save = new FNMenuItem(canvas, "save", "Save");
			open.Tapped += (s, e) => opens++;
			save.Tapped += (s, e) => saves++;
			file.Items.Add(open);
			file.Items.Add(save);
			view.Items.Add(new FNMenuItem(canvas, "zoom", "Zoom"));
			var items = new FNMenuItemList();
			items.Add(file);
			items.Add(view);
			bar = new FNMenuBar(canvas, "bar", items) { Width = 800 };
			right = new FNControl(canvas, "right") { Size = new Size(40, 20) };
			bar.RightControls.Add(right);
			canvas.RootControl.Add(bar);
			canvas.DrawFrame();
		}

		/// <summary>
		/// Open popups in the root's child order, which puts an outer popup before the one it
		/// opens.
		/// </summary>
		FNMenuPopup[] Popups => canvas.RootControl.Controls.OfType<FNMenuPopup>().ToArray();

		void Hover(FNControl control)
		{
			// A frame is drawn first so the control's position is current before the hover lands
			// on it.
			canvas.DrawFrame();
			var at = Ui.CenterOf(control);
			canvas.OnGenericMotionEvent(MotionEvent.Obtain(0, 0, MotionEventActions.HoverMove, at.X, at.Y, 0));
		}

		[Fact]
		public void MenuBarOpensSwitchesAndClosesSubmenus()
		{
			int padding = FNMenu.DefaultPadding;
			// Items start half a padding in and sit edge to edge. The right control keeps half a
			// padding from the 800-wide bar's right edge and is centred in the bar's height.
			Assert.Equal(new Point(padding / 2, 0), file.Location);
			Assert.Equal(file.Right, view.X);
			Assert.Equal(new Point(800 - padding / 2 - 40, (bar.Height - 20) / 2), right.Location);

			Ui.Tap(file);
			var popup = Assert.Single(Popups);
			Assert.Equal(new[] { open, save }, popup.Controls.OfType<FNMenuItem>());
			Assert.Equal(new Point(file.X, bar.Height), popup.Location);
			canvas.DrawFrame();
			Assert.True(open.Y < save.Y);
			Ui.Tap(file);
			Assert.Empty(Popups);

			Ui.Tap(file);
			// A tap on the bar away from its items closes the open submenu.
			Ui.Tap(canvas, new Point(400, 5));
			Assert.Empty(Popups);

			// hovering switches an open submenu only
			Hover(view);
			Assert.Empty(Popups);
			Ui.Tap(file);
			Hover(view);
			Assert.Same(view, Assert.Single(Popups).ParentItem);
			Assert.Equal(new[] { false, true }, bar.Items.Select(item => item.Selected));
			Assert.Equal(1, bar.SelectedIndex);

			bar.Close();
			Assert.Empty(Popups);
			// After Close the bar has no submenu open, so hovering opens none.
			Hover(file);
			Assert.Empty(Popups);
		}

		[Fact]
		public void MenuBarKeysMoveTheSelectionAndOpenTheSelectedSubmenu()
		{
			canvas.FocusControl = bar;
			Ui.Key(canvas, Keycode.DpadLeft);
			Assert.Equal(1, bar.SelectedIndex);
			// Moving right past the last of the two items wraps back to 0.
			Ui.Key(canvas, Keycode.DpadRight);
			Assert.Equal(0, bar.SelectedIndex);

			// Down opens the selected submenu, selects its first item and gives the popup the
			// focus. Two more downs over its two items wrap back to index 0.
			Ui.Key(canvas, Keycode.DpadDown);
			var popup = Assert.Single(Popups);
			Assert.True(open.Selected);
			Assert.Same(popup, canvas.FocusControl);
			Ui.Key(canvas, Keycode.DpadDown);
			Ui.Key(canvas, Keycode.DpadDown);
			Assert.Equal(0, popup.SelectedIndex);
			Ui.Key(canvas, Keycode.Escape);
			Assert.Empty(Popups);

			canvas.FocusControl = bar;
			// Escape on the bar clears its selection and drops the focus.
			Ui.Key(canvas, Keycode.Escape);
			Assert.Equal(-1, bar.SelectedIndex);
			Assert.Null(canvas.FocusControl);
		}

		[Fact]
		public void ChoosingASubmenuItemRunsItAndClosesTheMenus()
		{
			Ui.Tap(file);
			Ui.Tap(save);
			Assert.Equal(1, saves);
			Assert.Empty(Popups);

			canvas.FocusControl = bar;
			bar.SelectedIndex = 0;
			// Down opens File's popup with Open selected, and Enter runs Open.
			Ui.Key(canvas, Keycode.DpadDown);
			Ui.Key(canvas, Keycode.Enter);
			Assert.Equal((1, 1), (opens, saves));
			Assert.Empty(Popups);
		}

		[Fact]
		public void AnItemAddedToAnOpenPopupIsLaidOutBelowTheLast()
		{
			Ui.Tap(file);
			canvas.DrawFrame();
			var popup = Assert.Single(Popups);
			int height = popup.Height;
			var find = new FNMenuItem(canvas, "find", "Find");
			file.Items.Add(find);
			canvas.DrawFrame();
			// The new item goes directly under Save and the popup grows by its height; Open still
			// answers taps afterwards.
			Assert.Equal(save.Bottom, find.Y);
			Assert.Equal(height + find.Height, popup.Height);
			Ui.Tap(open);
			Assert.Equal((1, 0), (opens, saves));
		}

		[Fact]
		public void AnItemWithItemsOpensItsOwnPopupBesideIt()
		{
			var recent = new FNMenuItem(canvas, "recent", "Recent");
			var first = new FNMenuItem(canvas, "first", "first.txt");
			int firsts = 0;
			first.Tapped += (s, e) => firsts++;
			recent.Items.Add(first);
			file.Items.Add(recent);

			Ui.Tap(file);
			Ui.Tap(recent);
			Assert.Equal(2, Popups.Length);
			// The nested popup opens at the outer popup's right edge, level with recent, whose Y
			// is relative to the outer popup. Escape closes only the nested popup.
			Assert.Equal(new Point(Popups[0].Right, Popups[0].Y + recent.Y), Popups[1].Location);
			Ui.Key(canvas, Keycode.Escape);
			Assert.Single(Popups);

			Ui.Tap(recent);
			Ui.Tap(first);
			// Tapping a leaf in the nested popup runs it and closes every popup.
			Assert.Equal(1, firsts);
			Assert.Empty(Popups);
		}

		[Fact]
		public void ChangingTheItemsRebuildsTheBarAndSelectedIndexSelectsOneOrNone()
		{
			var help = new FNMenuItem(canvas, "help", "Help");
			bar.Items.Add(help);
			canvas.DrawFrame();
			// By the next frame an added item is a child of the bar, placed after View and drawn
			// in the bar's text colour.
			Assert.Same(bar, help.Parent);
			Assert.Equal(view.Right, help.X);
			Assert.Equal(FNMenu.DefaultBarTextColor, help.TextColor);

			bar.SelectedIndex = 1;
			// SelectedIndex selects exactly its item, and -1 selects none.
			Assert.Equal(new[] { false, true, false }, bar.Items.Select(item => item.Selected));
			bar.SelectedIndex = -1;
			Assert.DoesNotContain(bar.Items, item => item.Selected);

			bar.Items.Remove(help);
			Assert.Null(help.Parent);
		}
	}
}
