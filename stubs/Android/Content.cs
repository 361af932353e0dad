// Stand-in for the Android.Content, Android.App and Android.Net parts of the Android API (Mono.Android):
// only the members the library and its callers use, each doing its plain work on this machine.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";

		readonly List<Tuple<BroadcastReceiver, IntentFilter>> receivers = new List<Tuple<BroadcastReceiver, IntentFilter>>();
		readonly InputMethodManager inputMethodManager = new InputMethodManager();

		/// <summary>
		/// The view that has the input focus in this context's window.
		/// </summary>
		internal View FocusedView;

		internal readonly Android.OS.IBinder WindowToken = new Android.OS.Binder();

		public string PackageName { get; set; }

		public PackageManager PackageManager { get; } = new PackageManager();

		public object GetSystemService(string name)
		{
			return name == InputMethodService ? inputMethodManager : null;
		}

		public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			receivers.Add(Tuple.Create(receiver, filter));
			return null;
		}

		/// <summary>
		/// Delivers the intent to every receiver registered for its action.
		/// </summary>
		public void SendBroadcast(Intent intent)
		{
			foreach (var receiver in receivers.ToArray())
			{
				if (receiver.Item2.HasAction(intent.Action))
					receiver.Item1.OnReceive(this, intent);
			}
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public class IntentFilter
	{
		readonly string action;

		public IntentFilter(string action)
		{
			this.action = action;
		}

		public bool HasAction(string action) => this.action == action;
	}

	public class ComponentName
	{
		public ComponentName(string packageName, string className)
		{
			PackageName = packageName;
			ClassName = className;
		}

		public string PackageName { get; }
		public string ClassName { get; }
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";

		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri) : this(action)
		{
			Data = uri;
		}

		public string Action { get; }
		public Android.Net.Uri Data { get; }
		public string Package { get; private set; }

		public Intent PutStringArrayListExtra(string name, IList<string> value)
		{
			extras[name] = new List<string>(value);
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			extras[name] = value;
			return this;
		}

		public IList<string> GetStringArrayListExtra(string name) => extras.TryGetValue(name, out var value) ? value as IList<string> : null;

		public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;

		public Intent SetPackage(string packageName)
		{
			Package = packageName;
			return this;
		}

		/// <summary>
		/// The activity that would handle this intent, or null when nothing installed handles it.
		/// </summary>
		public ComponentName ResolveActivity(PackageManager packageManager)
		{
			if (Action == ActionView && Data != null && packageManager.ViewSchemes.Contains(Data.Scheme))
				return new ComponentName("browser", Data.Scheme);
			return null;
		}
	}
}

namespace Android.Content.PM
{
	public class PackageManager
	{
		public const string FeatureTouchscreen = "android.hardware.touchscreen";

		/// <summary>
		/// The features this device declares (none unless a caller adds them).
		/// </summary>
		public ISet<string> Features { get; } = new HashSet<string>();

		/// <summary>
		/// The URI schemes that an installed app opens with a VIEW intent: a browser handles http and https.
		/// </summary>
		public ISet<string> ViewSchemes { get; } = new HashSet<string> { "http", "https" };

		public bool HasSystemFeature(string name) => Features.Contains(name);
	}
}

namespace Android.App
{
	public class Activity : Android.Content.Context
	{
		/// <summary>
		/// The intents this activity started, oldest first.
		/// </summary>
		public List<Android.Content.Intent> StartedActivities { get; } = new List<Android.Content.Intent>();

		public View CurrentFocus => FocusedView;

		public void StartActivity(Android.Content.Intent intent)
		{
			StartedActivities.Add(intent);
		}
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string text;

		Uri(string text)
		{
			this.text = text;
			int colon = text.IndexOf(':');
			Scheme = colon > 0 ? text.Substring(0, colon).ToLowerInvariant() : null;
		}

		public static Uri Parse(string uriString) => new Uri(uriString ?? "");

		public string Scheme { get; }

		public override string ToString() => text;
	}
}
