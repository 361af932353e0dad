// Stand-in for the Android.OS and Android.Util parts of the Android API (Mono.Android).
using System;
using System.Threading.Tasks;

namespace Android.OS
{
	public interface IBinder
	{
	}

	/// <summary>
	/// A token object; the stand-in gives one to each context's window.
	/// </summary>
	public class Binder : Java.Lang.Object, IBinder
	{
	}

	public class Looper
	{
		public static Looper MainLooper { get; } = new Looper();
	}

	public class Handler
	{
		public Handler(Looper looper)
		{
		}

		/// <summary>
		/// Runs the action once the delay has passed (on this machine, on a worker thread).
		/// </summary>
		public bool PostDelayed(Action action, long delayMillis)
		{
			Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => action());
			return true;
		}
	}
}

namespace Android.Util
{
	public static class Log
	{
		/// <summary>
		/// Writes the line to standard output, as logcat would show it.
		/// </summary>
		public static void Debug(string tag, string msg)
		{
			Console.Out.WriteLine($"D/{tag}: {msg}");
		}
	}
}
