using System;
using System.Threading;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// Raises its handler once, or repeatedly, after the given number of seconds.
	/// </summary>
	public class FNTimer
	{
		readonly TimeSpan interval;
		readonly EventHandler handler;
		readonly bool repeats;
		Timer timer;

		public FNTimer(double seconds, EventHandler handler, bool repeats)
		{
			interval = TimeSpan.FromSeconds(seconds);
			this.handler = handler;
			this.repeats = repeats;
		}

		public void Start()
		{
			Stop();
			timer = new Timer(_ => handler(this, EventArgs.Empty), null, interval, repeats ? interval : Timeout.InfiniteTimeSpan);
		}

		public void Stop()
		{
			timer?.Dispose();
			timer = null;
		}
	}
}
