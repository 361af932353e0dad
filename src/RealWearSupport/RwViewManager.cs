using System;
using System.Collections.Generic;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using IxlaRel.OpenGL.Res;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
	/// <summary>
	/// An object that manages a group of RealWear views.
	/// </summary>
	public class RwViewManager
	{
		/// <summary>
		/// Log tag shared by every RealWear support class, so all of their output can be filtered
		/// together.
		/// </summary>
		internal const string TAG = "RealWearSupport";

		/// <summary>
		/// Broadcast action that replaces the list of spoken commands shown in the WearHF help
		/// overlay.
		/// </summary>
		const string INTENT_UPDATE_HELP_COMMANDS =	"com.realwear.wearhf.intent.action.UPDATE_HELP_COMMANDS";
		const string INTENT_EXTRA_HELP_COMMANDS =	"com.realwear.wearhf.intent.extra.HELP_COMMANDS";
		const string INTENT_EXTRA_SOURCE_PACKAGE =	"com.realwear.wearhf.intent.extra.SOURCE_PACKAGE";
		/// <summary>
		/// Broadcast action asking WearHF to rescan the UI; it is sent without a target package.
		/// </summary>
		const string INTENT_REFRESH_UI =			"com.realwear.wearhf.intent.action.REFRESH_UI";
		const string INTENT_PACKAGE =				"com.realwear.wearhf";

		Context context;
		RelativeLayout viewsContainer;
		List<RwView> rwViews = new List<RwView>();

		public FNCanvas canvas;

		HiddenButton tooltipsButton;
		bool tooltipsState;
		bool enableHelpInfo;

		bool overrideMode = false;
		FNControl overrideControl = null;
		#region Object Creation

		/// <summary>
		/// Create a RealWear view manager for the specified context.
		/// </summary>
		/// <param name="context">The Android context that views are to be added to.</param>
		/// <param name="canvas">The FNCanvas to monitor for touch and key inputs.</param>
		public RwViewManager(Context context, FNCanvas canvas)
		{
			this.context = context;
			this.canvas = canvas;

			// The tooltips button exists from construction, so it can be re-parented each time a
			// new views container is set.
			tooltipsButton = new HiddenButton(this, FNRes.Str.ShowTooltips);
			tooltipsButton.Button.Click += TooltipsButton_Click;
		}

		/// <summary>
		/// Set the container for RealWear views to be added to.
		/// </summary>
		/// <param name="viewsContainer">The RealWear views container.</param>
		public void SetViewsContainer(RelativeLayout viewsContainer)
		{
			// remove the tooltips button from the current views container
			if (this.viewsContainer != null)
				this.viewsContainer.RemoveView(tooltipsButton.Button);

			// save the new container and set its alpha so that screen grabs will be RealWear compatible
			this.viewsContainer = viewsContainer;
			// A null container detaches every view; the loop below still runs and passes null to
			// each view.
			if (this.viewsContainer != null)
			{
				// Alpha is kept just below 1 so that screen grabs stay RealWear compatible, as
				// noted above.
				this.viewsContainer.Alpha = 0.99f;

				// add the tooltips button to the new views container
				viewsContainer.AddView(tooltipsButton.Button);
			}

			// add any RealWear views to the container
			foreach (var view in rwViews)
				view.SetViewsContainer(this.viewsContainer);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Get the state of the tooltips button.
		/// </summary>
		public bool TooltipsState
		{
			get { return tooltipsState; }
		}

		/// <summary>
		/// Get the hidden tooltips button for the RealWear Head Mounted Display.
		/// </summary>
		public Button ToolTipsButton
		{
			get { return tooltipsButton?.Button; }
		}

		/// <summary>
		/// While true, UpdateHelpInfo sends nothing, so the help overlay keeps whatever list it
		/// last received.
		/// </summary>
		public bool OverrideState
		{
			get { return overrideMode; }
			set { overrideMode = value; }
		}

		public FNControl OverrideControl
		{
			get { return overrideControl; }
			set { overrideControl = value; }
		}
		#endregion

		#region Views

		/// <summary>
		/// Create a RealWear view for the specified context in the specified view group.
		/// </summary>
		/// <param name="name">The view name.</param>
		/// <param name="fnRootControl">The root control to be displayed by the RealWear view.</param>
		/// <param name="hidden">True to also hide the view, otherwise false.</param>
		/// <param name="modal">True to block interaction with other RealWear views, otherwise false.</param>
		/// <returns>The new RealWear view.</returns>
		public RwView CreateView(string name, FNControl fnRootControl, bool hidden = false, bool modal = false)
		{
			// The view is created against the current container, which may still be null if
			// SetViewsContainer has not been called yet.
			var view = new RwView(this, context, name, viewsContainer, fnRootControl, hidden, modal);
			// The root control learns its view, so a scroll area can register its voice commands.
			if (fnRootControl != null)
				fnRootControl.RwView = view;
			rwViews.Add(view);
			// A new view may be modal, or may sit above an existing modal view, so obscured states
			// are recomputed on every add.
			UpdateModalState();
			return view;
		}

		/// <summary>
		/// Remove the specified RealWear view from the views container.
		/// </summary>
		/// <param name="rwView">The RealWear view to remove.</param>
		public void RemoveView(RwView rwView)
		{
			// Removing a view that is not managed, or removing the same view twice, does nothing.
			if (!rwViews.Contains(rwView))
				return;
			// The view is hidden and detached before its controls are cleared, so no Android view
			// is left showing stale controls.
			rwView.SetHidden(true);
			rwView.SetViewsContainer(null);
			rwView.ClearControls();
			rwViews.Remove(rwView);
			// Removing the modal view can unblock the others, so obscured states are recomputed.
			UpdateModalState();
		}

		/// <summary>
		/// Log the hierarchy of RealWears views that are managed by this RwViewManager.
		/// </summary>
		public void LogRwViewHierarchy()
		{
			Log.Debug(TAG, "---- Rw Views ----");
			foreach (var view in rwViews)
				view.LogView(0);
			Log.Debug(TAG, "------------------");
		}

		/// <summary>
		/// Log the hierarchy of Android views that are managed by the views container.
		/// </summary>
		public void LogAndroidViewHierarchy()
		{
			Log.Debug(TAG, "---- Android Views ----");
			if (viewsContainer != null)
				LogAndroidView(viewsContainer);
			Log.Debug(TAG, "-----------------------");
		}

		/// <summary>
		/// Log the hierarchy of Android views.
		/// </summary>
		/// <param name="view">The Android view to log.</param>
		/// <param name="margin">The indentation margin.</param>
		static void LogAndroidView(View view, int margin = 0)
		{
			// Only TextView descendants have text; every other view logs an empty string.
			string text = (view is TextView) ? ((TextView)view).Text : "";
			string str = $"[{view.Class.SimpleName}] Text: '{text}', ContentDescription: '{view.ContentDescription}'";
			// Each nesting level indents by four more spaces.
			for (int i = 0; i < margin; i++)
				str = " " + str;
			Log.Debug(TAG, str);

			if (view is ViewGroup)
			{
				var group = (ViewGroup)view;
				for (int i = 0; i < group.ChildCount; i++)
					LogAndroidView(group.GetChildAt(i), margin + 4);
			}
		}
		#endregion

		#region Help Info

		/// <summary>
		/// Log all the help info for the application
		/// </summary>
		public void LogHelpOverlay()
		{
			Log.Debug(TAG, "---- Help Strings ----");
			foreach (var str in GetHelpInfo())
				Log.Debug(TAG, str);
			Log.Debug(TAG, "----------------------");
		}

		/// <summary>
		/// Handle when the Tooltips button is clicked.
		/// </summary>
		/// <param name="sender">The object that sent the message.</param>
		/// <param name="e">A list of arguments describing the event.</param>
		void TooltipsButton_Click(object sender, EventArgs e)
		{
			// The flag flips before the label changes, so the help list is rebuilt with the new
			// state before the button text follows it.
			UpdateTooltipsState(!tooltipsState);
			tooltipsButton.Button.SetText(tooltipsState ? FNRes.Str.HideTooltips : FNRes.Str.ShowTooltips, TextView.BufferType.Normal);
		}

		/// <summary>
		/// Update the state of tooltips in all the RealWear views and update the help info.
		/// </summary>
		/// <param name="enabled">True to enable tooltips, otherwise false.</param>
		void UpdateTooltipsState(bool enabled)
		{
			tooltipsState = enabled;
			foreach (var view in rwViews)
				view.UpdateTooltipsState(enabled);
			UpdateHelpInfo();
		}

		/// <summary>
		/// Update the help info.
		/// </summary>
		public void UpdateHelpInfo()
		{
			// In override mode no broadcast is sent, so the existing overlay contents are left
			// unchanged.
			if (!overrideMode)
			{
				// With help info disabled an empty list is still sent, which clears this app's
				// commands from the overlay.
				var helpStrings = enableHelpInfo ? GetHelpInfo() : new List<string>();

				var intent = new Intent(INTENT_UPDATE_HELP_COMMANDS);
				intent.PutStringArrayListExtra(INTENT_EXTRA_HELP_COMMANDS, helpStrings);
				intent.PutExtra(INTENT_EXTRA_SOURCE_PACKAGE, context.PackageName);
				// The broadcast is limited to the WearHF package so that only that package
				// receives the command list.
				intent.SetPackage(INTENT_PACKAGE);
				context.SendBroadcast(intent);
			}
		}

		/// <summary>
		/// Send a broadcast to WearHF jar to tell it to update help overlay
		/// </summary>
		public void RefreshWearHfUi()
		{
			// No package is set here, unlike UpdateHelpInfo, so any receiver registered for this
			// action gets the broadcast.
			var intent = new Intent(INTENT_REFRESH_UI);
			context.SendBroadcast(intent);
		}

		/// <summary>
		/// Update whether help info should be added to the help overlay.
		/// </summary>
		/// <param name="enabled">True to enable adding help info to the overlay, otherwise false.</param>
		public void EnableHelpInfo(bool enabled)
		{
			enableHelpInfo = enabled;
			UpdateHelpInfo();
		}

		/// <summary>
		/// Get all the help info for all the RealWear views, sorted into canned commands followed by
		/// custom commands.
		/// </summary>
		/// <returns>The help info.</returns>
		List<string> GetHelpInfo()
		{
			// Bucket order sets overlay order: each command goes into the first bucket whose verb
			// prefix matches it. The trailing space means "Showcase" does not match "Show ".
			var verbCommandLists = new List<Tuple<string, List<string>>>();
			verbCommandLists.Add(new Tuple<string, List<string>>("Show ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Hide ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Set ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Start ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Stop ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Telestrate ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Toggle ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Scroll ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Select ", new List<string>()));
			verbCommandLists.Add(new Tuple<string, List<string>>("Enter ", new List<string>()));

			// Second-pass buckets match on a trailing noun and apply only to commands that no verb
			// prefix claimed. For example, "Open File" lands here, but "Show File" stays under
			// "Show ".
			var nounCommandLists = new List<Tuple<string, List<string>>>();
			nounCommandLists.Add(new Tuple<string, List<string>>(" Telestration", new List<string>()));
			nounCommandLists.Add(new Tuple<string, List<string>>(" Picture", new List<string>()));
			nounCommandLists.Add(new Tuple<string, List<string>>(" File", new List<string>()));

			var unsortedList = new List<string>();

			foreach (var view in rwViews)
			{
				// Views that are not shown add no commands, so hidden views never appear in the
				// overlay.
				if (view.ShowView)
				{
					foreach (var str in view.HelpInfo)
					{
						bool foundSortedCommand = false;

						foreach (var verbCommandList in verbCommandLists)
						{
							if (str.StartsWith(verbCommandList.Item1))
							{
								verbCommandList.Item2.Add(str);
								foundSortedCommand = true;
								break;
							}
						}

						if (!foundSortedCommand)
						{
							foreach (var nounCommandList in nounCommandLists)
							{
								if (str.EndsWith(nounCommandList.Item1))
								{
									nounCommandList.Item2.Add(str);
									foundSortedCommand = true;
									break;
								}
							}

							if (!foundSortedCommand)
								unsortedList.Add(str);
						}
					}
				}
			}

			var helpStrings = new List<string>();
			// The tooltips command is always listed first and names the action a tap would take
			// next.
			helpStrings.Add(tooltipsState ? FNRes.Str.HideTooltips : FNRes.Str.ShowTooltips);

			foreach (var verbCommandList in verbCommandLists)
			{
				// Each non-empty bucket becomes a single comma-joined overlay line, such as "Show
				// Map, Show Grid", and empty buckets are skipped.
				if (verbCommandList.Item2.Count > 0)
					helpStrings.Add(String.Join(", ", verbCommandList.Item2));
			}

			foreach (var nounCommandList in nounCommandLists)
			{
				if (nounCommandList.Item2.Count > 0)
					helpStrings.Add(String.Join(", ", nounCommandList.Item2));
			}

			// Unmatched commands come last, one per line, in view order.
			helpStrings.AddRange(unsortedList);

			return helpStrings;
		}

		/// <summary>
		/// Hidden buttons are required for the RealWear head mounted display to generate touch events
		/// for our controls. The touch location is determined by the location of the hidden buttons.
		/// </summary>
		internal class HiddenButton : Java.Lang.Object, View.IOnTouchListener
		{
			RwViewManager rwViewManager;
			Button button;

			/// <summary>
			/// Create a hidden button for RealWear.
			/// </summary>
			/// <param name="rwViewManager">The RealWear view manager to add the hidden button to.</param>
			/// <param name="command">The text command for this hidden button.</param>
			public HiddenButton(RwViewManager rwViewManager, string command)
			{
				this.rwViewManager = rwViewManager;
				button = new Button(rwViewManager.context);
				button.SetText(command, TextView.BufferType.Normal);
				// Transparent text and background keep the button invisible while its text stays
				// available as a voice command.
				button.SetTextColor(Android.Graphics.Color.Transparent);
				button.SetBackgroundColor(Android.Graphics.Color.Transparent);
				// This content description keeps the button out of the WearHF overlay labels.
				button.ContentDescription = "hf_no_overlay";
				button.SetOnTouchListener(this);
			}

			public bool OnTouch(View v, MotionEvent e)
			{
				// Touches are forwarded to the canvas in the button's own coordinates and always
				// consumed, so the button gets no default click handling from touches.
				rwViewManager.canvas.OnTouchEvent(e);
				return true;
			}

			public Button Button { get { return button; } }
		}
		#endregion

		/// <summary>
		/// Update which views are obscured so that non-obscured views will block input.
		/// </summary>
		public void UpdateModalState()
		{
			// find the last topmost modal RealWear view that's visible
			RwView modalView = null;
			// Scanning runs from the end, so the most recently added visible modal view wins.
			for (var i = rwViews.Count - 1; i >= 0; --i)
			{
				if (rwViews[i].Modal && rwViews[i].Visible)
				{
					modalView = rwViews[i];
					break;
				}
			}

			// obscure any views that aren't the modal view or a subview of the modal view
			foreach (var view in rwViews)
			{
				// With no modal view, every view is un-obscured; otherwise only the modal view and
				// its children stay interactive.
				if (modalView != null && view != modalView && !modalView.HasChild(view))
					view.SetObscured(true);
				else
					view.SetObscured(false);
			}
		}
	}
}
