// Stand-in for WearHF, RealWear's speech service on the device: spoken words click the shown button
// whose text they are, and the help overlay lists the commands an app broadcasts.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace WearHF
{
	public static class Speech
	{
		/// <summary>
		/// The button shown in the container, or in a layout inside it, whose text is the words
		/// (in any case); null when there is none.
		/// </summary>
		public static Button FindButton(ViewGroup container, string words)
		{
			for (int i = 0; i < container.ChildCount; i++)
			{
				var child = container.GetChildAt(i);
				if (child is Button button && string.Equals(button.Text, words, StringComparison.OrdinalIgnoreCase))
					return button;
				if (child is ViewGroup group && FindButton(group, words) is Button found)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Hears the words: clicks the matching shown button; false when nothing matched.
		/// </summary>
		public static bool Speak(ViewGroup container, string words)
		{
			var button = FindButton(container, words);
			return button != null && button.PerformClick();
		}
	}

	/// <summary>
	/// The help overlay: it shows the commands of the last UPDATE_HELP_COMMANDS broadcast, and
	/// rescans the screen on a REFRESH_UI broadcast.
	/// </summary>
	public class HelpOverlay : BroadcastReceiver
	{
		public const string ActionUpdateHelpCommands = "com.realwear.wearhf.intent.action.UPDATE_HELP_COMMANDS";
		public const string ActionRefreshUi = "com.realwear.wearhf.intent.action.REFRESH_UI";
		public const string ExtraHelpCommands = "com.realwear.wearhf.intent.extra.HELP_COMMANDS";
		public const string ExtraSourcePackage = "com.realwear.wearhf.intent.extra.SOURCE_PACKAGE";

		public HelpOverlay(Context context)
		{
			context.RegisterReceiver(this, new IntentFilter(ActionUpdateHelpCommands));
			context.RegisterReceiver(this, new IntentFilter(ActionRefreshUi));
		}

		public IList<string> Commands { get; private set; } = new List<string>();
		public string SourcePackage { get; private set; }
		public int Updates { get; private set; }
		public int Rescans { get; private set; }

		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action == ActionRefreshUi)
			{
				Rescans++;
				return;
			}
			Commands = intent.GetStringArrayListExtra(ExtraHelpCommands);
			SourcePackage = intent.GetStringExtra(ExtraSourcePackage);
			Updates++;
		}
	}
}
