using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	public enum FNGestureState
	{
		Possible,
		Began,
		Moved,
		Ended
	};

	/// <summary>
	/// Recognizes a pan on its control or on any control inside it: a press that moves past a small
	/// slop. Recognized is raised as the pan begins, moves and ends; with fling on, a release while
	/// moving goes on raising it (State Ended) with a slowing movement until it stops or StopFling
	/// is called.
	/// </summary>
	public class FNPanGestureRecognizer
	{
		public static int Slop = FNCanvas.Scale(8);
		public static float MinimumFlingVelocity = FNCanvas.Scale(50);
		const double FlingInterval = 1 / 60.0;
		const float FlingDeceleration = 0.9f;
		/// <summary>
		/// A release this many milliseconds after the last move comes from a finger at rest.
		/// </summary>
		const long StillTime = 100;

		readonly bool fling;
		PointF start;
		PointF velocity;
		long lastTime;
		FNTimer flingTimer;

		/// <summary>
		/// The canvas reports one pointer, so the pans recognized are one-touch pans.
		/// </summary>
		public FNPanGestureRecognizer(FNControl control, EventHandler recognized, int touches, bool fling)
		{
			this.fling = fling;
			Recognized += recognized;
			control.GestureRecognizers.Add(this);
		}

		public event EventHandler Recognized;

		public FNGestureState State { get; private set; }
		public PointF CurrentLocation { get; private set; }
		public PointF PreviousLocation { get; private set; }

		/// <summary>
		/// Sees a touch of the control or of a control inside it; returns whether the touch pans.
		/// </summary>
		internal bool HandleTouch(FNTouchInput input)
		{
			PointF location = input.Location;
			switch (input.Action)
			{
				case FNInputAction.Down:
					StopFling();
					State = FNGestureState.Possible;
					start = CurrentLocation = PreviousLocation = location;
					velocity = PointF.Empty;
					lastTime = input.Time;
					return false;

				case FNInputAction.Move:
					if (State == FNGestureState.Possible)
					{
						if (Math.Abs(location.X - start.X) < Slop && Math.Abs(location.Y - start.Y) < Slop)
							return false;
						State = FNGestureState.Began;
					}
					else if (State == FNGestureState.Began)
						State = FNGestureState.Moved;
					else if (State != FNGestureState.Moved)
						return false;
					long dt = input.Time - lastTime;
					if (dt > 0)
						velocity = new PointF((location.X - CurrentLocation.X) * 1000 / dt, (location.Y - CurrentLocation.Y) * 1000 / dt);
					lastTime = input.Time;
					MoveTo(location);
					return true;

				case FNInputAction.Up:
					if (State != FNGestureState.Began && State != FNGestureState.Moved)
						return false;
					if (input.Time - lastTime > StillTime)
						velocity = PointF.Empty;
					State = FNGestureState.Ended;
					MoveTo(location);
					if (fling && Speed >= MinimumFlingVelocity)
					{
						flingTimer = new FNTimer(FlingInterval, HandleFling, true);
						flingTimer.Start();
					}
					return true;
			}
			return false;
		}

		public void StopFling()
		{
			flingTimer?.Stop();
			flingTimer = null;
		}

		float Speed
		{
			get { return (float)Math.Sqrt(velocity.X * velocity.X + velocity.Y * velocity.Y); }
		}

		void MoveTo(PointF location)
		{
			PreviousLocation = CurrentLocation;
			CurrentLocation = location;
			Recognized?.Invoke(this, EventArgs.Empty);
		}

		void HandleFling(object sender, EventArgs e)
		{
			if (sender != flingTimer)
				return;
			velocity = new PointF(velocity.X * FlingDeceleration, velocity.Y * FlingDeceleration);
			if (Speed < MinimumFlingVelocity)
			{
				// the last report has no movement, so what follows the pan sees it end
				StopFling();
				MoveTo(CurrentLocation);
			}
			else
				MoveTo(new PointF(CurrentLocation.X + velocity.X * (float)FlingInterval, CurrentLocation.Y + velocity.Y * (float)FlingInterval));
		}
	}
}
