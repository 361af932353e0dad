/*
 * Scroll bar built on the slider control, passing the same thumb bitmaps for every image slot,
 * with the fill hidden and focus disabled. On touch screens it hides its track, ignores touches
 * and listens to the scroll area's shared pan recognizer. There it draws itself only while panning
 * moves it, and hides again one second after movement stops.
 */
using System;
using System.Drawing;

using IxlaRel.OpenGL.Graphics;
using IxlaRel.OpenGL.Res;

namespace IxlaRel.OpenGL.UI.Controls
{
	public class FNScrollBar : FNSlider
	{
		public static int DefaultPadding = FNCanvas.Scale(2);

		public static FNBitmap DefaultHorizontalThumb = FNRes.Image.SmallHorizontalSliderFill;
		public static FNBitmap DefaultHorizontalThumbDisabled = FNRes.Image.SmallHorizontalSliderFill;
		public static FNBitmap DefaultVerticalThumb = FNRes.Image.SmallVerticalSliderFill;
		public static FNBitmap DefaultVerticalThumbDisabled = FNRes.Image.SmallVerticalSliderFill;

		protected FNScrollBarVisibility visibility;

		public const double HIDE_TIME_SECS = 1.0;

		private FNTimer hideTimer;
		private bool showIndicator;
		private float previousPosition;

		public FNScrollBar(FNCanvas canvas, string name, FNPanGestureRecognizer recognizer, bool horizontal = true,
				FNScrollBarVisibility visibility = FNScrollBarVisibility.IfNecessary) :
			base(canvas, name, horizontal ? DefaultHorizontalThumb : DefaultVerticalThumb,
					horizontal ? DefaultHorizontalThumbDisabled : DefaultVerticalThumbDisabled,
					horizontal ? DefaultHorizontalThumb : DefaultVerticalThumb,
					horizontal ? DefaultHorizontalThumbDisabled : DefaultVerticalThumbDisabled,
					horizontal ? DefaultHorizontalThumb : DefaultVerticalThumb,
					horizontal ? DefaultHorizontalThumbDisabled : DefaultVerticalThumbDisabled,
					horizontal, horizontal ? 0 : 1, horizontal ? 1 : 0)
		{
			this.visibility = visibility;

			ThumbImageControl.Insets = new FNRectangleInsets(ThumbImageControl.Image.Size);

			FillImageControl.Visible = false;
			CanFocus = false;

			if (canvas.IsTouchScreen)
			{
				TrackImageControl.Visible = false;
				// On touch screens the bar can't be dragged directly; it only shows the position
				// while the shared recognizer pans.
				TouchEnabled = false;
				recognizer.Recognized += HandlePan;
			}

			if (Canvas.AutomationEnabled)
				VirtualView = new Automation.FNSliderVirtualView(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && hideTimer != null)
			{
				hideTimer.Stop();
				hideTimer = null;
			}
			base.Dispose(disposing);
		}

		public FNScrollBarVisibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		public int HorizontalHeight
		{
			// Thickness is the larger of the track and thumb bitmap heights plus padding on both
			// sides: 6 and 8 with padding 2 give 12; VerticalWidth does the same with widths.
			get { return Math.Max(this.trackBitmap.Height, this.thumbBitmap.Height) + DefaultPadding * 2; }
		}

		public int VerticalWidth
		{
			get { return Math.Max(this.trackBitmap.Width,  this.thumbBitmap.Width)  + DefaultPadding * 2; }
		}

		public override void DrawControls(FNDrawState drawState)
		{
			if (!canvas.IsTouchScreen || showIndicator)
				base.DrawControls(drawState);
		}

		public void HandlePan(Object sender, EventArgs e)
		{
			// Shows the thumb while the pan reports movement or Position has changed in its first
			// three decimals since the last event; otherwise it starts a one-second hide timer,
			// unless one is already running.
			if (((FNPanGestureRecognizer)sender).State == FNGestureState.Moved || (int)(previousPosition * 1000) != (int)(Position * 1000))
			{
				showIndicator = true;
				if (hideTimer != null)
				{
					hideTimer.Stop();
					hideTimer = null;
				}
			}
			else if (hideTimer == null)
			{
				hideTimer = new FNTimer(HIDE_TIME_SECS, HandleHideTimer, false);
				hideTimer.Start();
			}
			previousPosition = Position;
		}

		public void HandleHideTimer(Object sender, EventArgs e)
		{
			// Clearing the flag and scheduling a refresh makes the next draw skip the bar on touch
			// screens.
			showIndicator = false;
			SetNeedsRefresh();
			hideTimer = null;
		}
	}
}
