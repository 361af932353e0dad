using System;
using System.Drawing;
using IxlaRel.OpenGL.Graphics;
using IxlaRel.OpenGL.Res;
using IxlaRel.OpenGL.Shared;

namespace IxlaRel.OpenGL.UI.Controls
{
	public enum FNScrollBarVisibility
	{
		Never,
		IfNecessary,
		Always
	};

	/// <summary>
	/// A thumb along a track, the track filled up to the thumb. Position runs from MinPosition to
	/// MaxPosition left to right, or bottom to top when vertical; MinPosition may be above
	/// MaxPosition. A press or drag moves the thumb there; arrow keys step by the increment.
	/// </summary>
	public class FNSlider : FNControl
	{
		static readonly int trackPadding = FNCanvas.Scale(2);
		static readonly int defaultLength = FNCanvas.Scale(150);

		protected FNBitmap thumbBitmap;
		protected FNBitmap thumbDisabledBitmap;
		protected FNBitmap trackBitmap;
		protected FNBitmap trackDisabledBitmap;
		protected FNBitmap fillBitmap;
		protected FNBitmap fillDisabledBitmap;

		readonly bool horizontal;
		readonly float minPosition;
		readonly float maxPosition;
		readonly float increment = 1;
		float position;

		public FNSlider(FNCanvas canvas, string name, bool horizontal, float minPosition, float maxPosition, float position, float increment) :
			this(canvas, name, DefaultImage(horizontal), DefaultImage(horizontal), DefaultImage(horizontal), DefaultImage(horizontal),
				DefaultImage(horizontal), DefaultImage(horizontal), horizontal, minPosition, maxPosition)
		{
			this.increment = increment;
			Position = position;
		}

		public FNSlider(FNCanvas canvas, string name, FNBitmap thumb, FNBitmap thumbDisabled, FNBitmap track, FNBitmap trackDisabled,
				FNBitmap fill, FNBitmap fillDisabled, bool horizontal, float minPosition, float maxPosition) : base(canvas, name)
		{
			thumbBitmap = thumb;
			thumbDisabledBitmap = thumbDisabled;
			trackBitmap = track;
			trackDisabledBitmap = trackDisabled;
			fillBitmap = fill;
			fillDisabledBitmap = fillDisabled;
			this.horizontal = horizontal;
			this.minPosition = minPosition;
			this.maxPosition = maxPosition;
			position = minPosition;

			TrackImageControl = new FNImage(canvas, name + "Track", track);
			Add(TrackImageControl);
			FillImageControl = new FNImage(canvas, name + "Fill", fill);
			Add(FillImageControl);
			ThumbImageControl = new FNImage(canvas, name + "Thumb", thumb);
			Add(ThumbImageControl);
			FocusLine = new FNRectangle(Rectangle.Empty, 0, Color.Blue);
			CanFocus = true;

			int thickness = (horizontal ? Math.Max(track.Height, thumb.Height) : Math.Max(track.Width, thumb.Width)) + trackPadding * 2;
			Size = horizontal ? new Size(defaultLength, thickness) : new Size(thickness, defaultLength);
		}

		static FNBitmap DefaultImage(bool horizontal)
		{
			return horizontal ? FNRes.Image.SmallHorizontalSliderFill : FNRes.Image.SmallVerticalSliderFill;
		}

		public FNImage ThumbImageControl { get; }
		public FNImage TrackImageControl { get; }
		public FNImage FillImageControl { get; }

		/// <summary>
		/// The line drawn along the slider while it has the focus.
		/// </summary>
		public FNRectangle FocusLine { get; }

		public float MinPosition { get { return minPosition; } }
		public float MaxPosition { get { return maxPosition; } }

		/// <summary>
		/// Kept between MinPosition and MaxPosition. Setting it raises no event.
		/// </summary>
		public float Position
		{
			get { return position; }
			set
			{
				value = Math.Max(Math.Min(minPosition, maxPosition), Math.Min(Math.Max(minPosition, maxPosition), value));
				if (value != position)
				{
					position = value;
					SetNeedsRefresh();
				}
			}
		}

		public event EventHandler PositionChanging;
		public event EventHandler PositionChanged;

		public void FirePositionChanged()
		{
			PositionChanged?.Invoke(this, EventArgs.Empty);
		}

		float Fraction
		{
			get { return maxPosition == minPosition ? 0 : (position - minPosition) / (maxPosition - minPosition); }
		}

		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				TrackImageControl.Image = Enabled ? trackBitmap : trackDisabledBitmap;
				FillImageControl.Image = Enabled ? fillBitmap : fillDisabledBitmap;
				ThumbImageControl.Image = Enabled ? thumbBitmap : thumbDisabledBitmap;
				var track = TrackImageControl;
				var thumb = ThumbImageControl;
				if (horizontal)
				{
					track.Frame = new Rectangle(0, (Height - track.Height) / 2, Width, track.Height);
					thumb.Location = new Point((int)(Fraction * (Width - thumb.Width)), (Height - thumb.Height) / 2);
					FillImageControl.Frame = new Rectangle(0, track.Y, thumb.X + thumb.Width / 2, track.Height);
				}
				else
				{
					track.Frame = new Rectangle((Width - track.Width) / 2, 0, track.Width, Height);
					thumb.Location = new Point((Width - thumb.Width) / 2, (int)((1 - Fraction) * (Height - thumb.Height)));
					FillImageControl.Frame = new Rectangle(track.X, thumb.Y + thumb.Height / 2, track.Width, Height - thumb.Y - thumb.Height / 2);
				}
				base.Refresh(force);
			}
		}

		/// <summary>
		/// The thumb's centre follows the touch; the slider keeps its touches, so nothing behind it pans.
		/// </summary>
		public override void HandleTouchInput(FNTouchInput input)
		{
			var location = canvas.CanvasLocation(this);
			var thumb = ThumbImageControl;
			float fraction = horizontal
				? (float)(input.Location.X - location.X - thumb.Width / 2) / (Width - thumb.Width)
				: 1 - (float)(input.Location.Y - location.Y - thumb.Height / 2) / (Height - thumb.Height);
			Position = minPosition + Math.Clamp(fraction, 0, 1) * (maxPosition - minPosition);
			if (input.Action == FNInputAction.Up)
				FirePositionChanged();
			else
				PositionChanging?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Right (or Up when vertical) steps toward MaxPosition, Left (or Down) toward MinPosition.
		/// </summary>
		public override void HandleKeyInput(FNKeyInput input)
		{
			int direction = input.Key == (horizontal ? FNKeyCode.Right : FNKeyCode.Up) ? 1 : input.Key == (horizontal ? FNKeyCode.Left : FNKeyCode.Down) ? -1 : 0;
			if (direction != 0 && input.Modifiers == FNModifierKeys.None)
			{
				Position += direction * increment * Math.Sign(maxPosition - minPosition);
				FirePositionChanged();
				input.Handled = true;
			}
		}
	}

	/// <summary>
	/// A bitmap shown at the control's size. Images take no touches of their own.
	/// </summary>
	public class FNImage : FNControl
	{
		public FNImage(FNCanvas canvas, string name, FNBitmap image) : base(canvas, name)
		{
			TouchEnabled = false;
			Image = image;
			Size = image.Size;
		}

		public FNBitmap Image { get; set; }

		public FNRectangleInsets Insets { get; set; }
	}
}
