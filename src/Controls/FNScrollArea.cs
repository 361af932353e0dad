/*
 * Provides a scrollable viewport: child controls live in an inner content control whose location
 * is shifted by the negated scroll offset, while two scroll bars hold the scroll position as a 0–1
 * fraction of the scrollable range. Pan gestures, the mouse wheel, movement keys and the rwView
 * commands change a bar's Position and then fire its position event. That event's handler moves
 * the content control and raises PositionChanged. Refresh decides which bars show, sizes their
 * thumbs, clamps the offset and keeps the rwView commands in step with the vertical bar. The pan
 * recognizer is shared with both bars, which use it on touch screens to show and hide their
 * thumbs.
 */
using System;
using System.Drawing;

using IxlaRel.OpenGL.Res;
using IxlaRel.OpenGL.UI.Automation;
using IxlaRel.OpenGL.UI.RealWearSupport;

namespace IxlaRel.OpenGL.UI.Controls
{
	public class FNScrollArea : FNControl
	{
		public static Color DefaultBackgroundColor = Color.Transparent;

		/// <summary>
		/// Holds every control added through Add or Insert; its Location is the negated
		/// ContentOffset and its Size is ContentSize, so scrolling only ever moves this one
		/// control.
		/// </summary>
		protected FNControl contentArea;
		protected FNScrollBar hScrollBar;
		protected FNScrollBar vScrollBar;
		/// <summary>
		/// Lower limits for thumb length, read from the thumb image control when the bars are
		/// built; Refresh never sizes a thumb below them.
		/// </summary>
		protected int minHThumbWidth;
		protected int minVThumbHeight;
		protected FNPanGestureRecognizer panRecognizer;
		/// <summary>
		/// When false, HandleKeyInput skips its scrolling keys and passes keys straight to the base
		/// class.
		/// </summary>
		protected bool handleMovementKeys = true;

		protected Size sizeBeforeSoftInput = Size.Empty;
		protected Point contentOffsetBeforeSoftInput = Point.Empty;
		/// <summary>
		/// Created when the vertical bar becomes visible and removed when it hides, so each command
		/// is registered at most once at a time.
		/// </summary>
		private RwButton rwScrollUp;
		private RwButton rwScrollDown;

		public FNScrollArea(FNCanvas canvas, string name, Rectangle frame, Color backgroundColor) :
			base(canvas, name, frame, 0, backgroundColor)
		{

			InputTypes = FNInputType.Key | FNInputType.Tab;

			contentArea = new FNControl(canvas, "contentArea");
			contentArea.InputTypes = FNInputType.Key | FNInputType.Tab;
			// Controls.Add is used here because this class's Add override forwards to the content
			// control itself.
			Controls.Add(contentArea);

			// One pan recognizer drives both the scrolling in HandlePan and, on touch screens, the
			// bars' show and hide logic.
			panRecognizer = new FNPanGestureRecognizer(this, HandlePan, 1, true);

			hScrollBar = new FNScrollBar(canvas, "hScrollBar", panRecognizer, true);
			hScrollBar.PositionChanging += HandleHorizontalScrollBarPositionChanging;
			// The changing and changed events share one handler, so the content follows a thumb
			// drag live and also settles on the final value.
			hScrollBar.PositionChanged += HandleHorizontalScrollBarPositionChanging;
			hScrollBar.Visible = false;
			minHThumbWidth = hScrollBar.ThumbImageControl.Height;
			Controls.Add(hScrollBar);

			vScrollBar = new FNScrollBar(canvas, "vScrollBar", panRecognizer, false);
			vScrollBar.PositionChanging += HandleVerticalScrollBarPositionChanging;
			vScrollBar.PositionChanged += HandleVerticalScrollBarPositionChanging;
			vScrollBar.Visible = false;
			minVThumbHeight = vScrollBar.ThumbImageControl.Width;
			Controls.Add(vScrollBar);

			// Dispose removes this handler again.
			canvas.SoftInput.TextInputControlChanged += HandleSoftInputChanged;

			CleanupAutomationObjects();
			if (Canvas.AutomationEnabled)
				VirtualView = new FNScrollAreaVirtualView(this);
		}

		public FNScrollArea(FNCanvas canvas, string name, Rectangle frame) :
			this(canvas, name, frame, DefaultBackgroundColor)
		{
		}

		public FNScrollArea(FNCanvas canvas, string name) :
			this(canvas, name, Rectangle.Empty)
		{
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing keeps the canvas event from holding a reference to this area and
			// calling it after disposal.
			if (canvas != null)
				canvas.SoftInput.TextInputControlChanged -= HandleSoftInputChanged;
			base.Dispose(disposing);
		}

		public override void Refresh(bool force = false)
		{
			// All work runs only when a refresh is pending or forced and the bars exist;
			// base.Refresh is reached only through this path.
			if (needsRefresh | force)
			{
				if (hScrollBar != null)
				{
					// With IfNecessary a bar shows only when content on its axis is larger than
					// the area, e.g. content height 900 in a 400-high area.
					hScrollBar.Visible = (hScrollBar.Visibility == FNScrollBarVisibility.Always ||
							(hScrollBar.Visibility == FNScrollBarVisibility.IfNecessary && contentArea.Width > Width && contentArea.Width > 0));
					vScrollBar.Visible = (vScrollBar.Visibility == FNScrollBarVisibility.Always ||
							(vScrollBar.Visibility == FNScrollBarVisibility.IfNecessary && contentArea.Height > Height && contentArea.Height > 0));

					if (hScrollBar.Visible)
					{
						hScrollBar.Refresh(force);
						// The horizontal bar lies along the bottom edge and is shortened by the
						// vertical bar's width so the two don't overlap in the corner.
						hScrollBar.Frame = new Rectangle(0, Height - hScrollBar.Height, Width - (vScrollBar.Visible ? vScrollBar.Width : 0), hScrollBar.Height);
						// The thumb is proportional to the visible fraction: visible 300, bar 300,
						// content 900 gives 100, unless minHThumbWidth is larger. Content with no
						// width yet gives the whole bar.
						int width = Math.Max(minHThumbWidth, contentArea.Width > 0 ? (VisibleContentSize.Width * hScrollBar.Width) / contentArea.Width : hScrollBar.Width);
						if (width != hScrollBar.ThumbImageControl.Width)
						{
							hScrollBar.ThumbImageControl.Width = width;
							// After a thumb size change the position is recomputed from the
							// current offset over the scrollable range: offset 300, content 900,
							// visible 300 gives 0.5.
							hScrollBar.Position = (float)ContentOffset.X / (contentArea.Width - VisibleContentSize.Width);
						}
						Controls.BringToFront(hScrollBar);
					}

					if (vScrollBar.Visible)
					{
						vScrollBar.Refresh(force);
						vScrollBar.Frame = new Rectangle(Width - vScrollBar.Width, 0, vScrollBar.Width, Height - (hScrollBar.Visible ? hScrollBar.Height : 0));
						// Same proportional thumb rule as the horizontal bar, on the vertical
						// axis, with minVThumbHeight as the floor.
						int height = Math.Max(minVThumbHeight, contentArea.Height > 0 ? (VisibleContentSize.Height * vScrollBar.Height) / contentArea.Height : vScrollBar.Height);
						if (height != vScrollBar.ThumbImageControl.Height)
						{
							vScrollBar.ThumbImageControl.Height = height;
							vScrollBar.Position = (float)ContentOffset.Y / (contentArea.Height - VisibleContentSize.Height);
						}
						// Keeps the bar above the content control in the child order.
						Controls.BringToFront(vScrollBar);
					}

					// Clamping runs after bar visibility is decided, because VisibleContentSize
					// depends on which bars show.
					CalulateContentOffset();
					if (rwView != null)
					{
						if (vScrollBar.Visible && rwScrollDown == null)
						{
							rwScrollDown = rwView.RegisterCommand("ScrollDown", this, () =>
							{
								// Each command moves by 90% of the visible height as a fraction of
								// content height: visible 400, content 1000 gives 0.36.
								vScrollBar.Position += (float)VisibleContentSize.Height * 9 / contentArea.Height / 10;
								vScrollBar.FirePositionChanged();
								// RwButton's constructor refreshes only the button itself, so the
								// view is refreshed here.
								rwView.Refresh();
							}, FNRes.Str.ScrollDown, dx: Width + 10, dy: 40, orientation: TextOrientation.Right);

							rwScrollUp = rwView.RegisterCommand("ScrollUp", this, () =>
							{
								vScrollBar.Position -= (float)VisibleContentSize.Height * 9 / contentArea.Height / 10;
								vScrollBar.FirePositionChanged();
								rwView.Refresh();
							}, FNRes.Str.ScrollUp, dx: Width + 10, dy: 0, orientation: TextOrientation.Right);


						}
						else if(!vScrollBar.Visible && rwScrollDown != null)
						{
							// When the vertical bar hides, both commands are removed and cleared
							// so they can be registered again if it reappears.
							rwScrollDown.Remove();
							rwScrollDown = null;
							rwScrollUp.Remove();
							rwScrollUp = null;
						}
						rwView.Refresh();
					}
					base.Refresh(force);
				}
			}
		}

		public override void DrawControls(FNDrawState drawState)
		{
			DrawControl(hScrollBar, drawState);
			DrawControl(vScrollBar, drawState);

			// The scissor is shrunk by the visible bars before the base draws, so content is
			// clipped to VisibleContentSize and not drawn under the bars.
			drawState.Scissor.Width -= (vScrollBar.Visible ? vScrollBar.Width : 0);
			drawState.Scissor.Height -= (hScrollBar.Visible ? hScrollBar.Height : 0);

			base.DrawControls(drawState);
		}

		public override void Add(FNControl control)
		{
			// Children go into the content control so they move with scrolling; Insert and Remove
			// forward the same way.
			contentArea.Add(control);
		}

		public override void Insert(int index, FNControl control)
		{
			contentArea.Insert(index, control);
		}

		public override bool Remove(FNControl control)
		{
            return contentArea.Remove(control);
        }
        #region Event Handlers

        public void HandlePan(Object sender, EventArgs e)
		{
			if (vScrollBar.Visible)
			{
				// The pixel movement since the last event becomes a fraction of the scrollable
				// range and is subtracted, so dragging down scrolls toward the top: a 60 px drag
				// with content 1000 and visible 400 lowers Position by 0.1.
				float dy = panRecognizer.CurrentLocation.Y - panRecognizer.PreviousLocation.Y;
				vScrollBar.Position -= dy / (contentArea.Height - VisibleContentSize.Height);
				vScrollBar.FirePositionChanged();
			}
			if (hScrollBar.Visible)
			{
				float dx = panRecognizer.CurrentLocation.X - panRecognizer.PreviousLocation.X;
				hScrollBar.Position -= dx / (contentArea.Width - VisibleContentSize.Width);
				hScrollBar.FirePositionChanged();
			}
            rwControl?.Refresh();
            rwView?.Refresh();
        }
		#region Input Handling

		/// <summary>
		/// Handle mouse input.
		/// </summary>
		/// <param name="input">Contains information about the mouse action.</param>
		public override void HandleMouseInput(FNMouseInput input)
		{
			base.HandleMouseInput(input);

			if (input.Action == FNInputAction.Wheel && vScrollBar.Visible)
			{
				// One wheel notch reports 120, so delta counts notches, positive for wheel up.
				float delta = input.Delta / 120.0f;
				float pageJump = Height / 10.0f;
				float maxScroll = contentArea.Height - VisibleContentSize.Height;
				// If one notch, a tenth of the area's height, exceeds the scrollable range, the
				// bar jumps straight to an end: down goes to 1, up to 0.
				if (pageJump > maxScroll)
				{
					vScrollBar.Position = delta < 0 ? 1 : 0;
				}
				else
				{
					// Otherwise the jump becomes a fraction of the range: height 400 and range 600
					// give about 0.067 per notch.
					pageJump /= maxScroll;
					vScrollBar.Position -= delta * pageJump;
				}
				vScrollBar.FirePositionChanged();
				input.Handled = true;
			}
		}

		/// <summary>
		/// Handle keyboard input.
		/// </summary>
		/// <param name="input">Contains information about the keyboard action.</param>
		public override void HandleKeyInput(FNKeyInput input)
		{
			// Scrolling keys act only when no modifier is held; arrows step 5% of the range and
			// page keys 10%.
			if (handleMovementKeys && input.Modifiers == FNModifierKeys.None)
			{
				switch (input.Key)
				{
					case FNKeyCode.Left:
						// Arrow keys are marked handled only when their bar is visible and not
						// already at that end, so otherwise they fall through to the base class.
						if (hScrollBar.Visible && hScrollBar.Position > 0)
						{
							hScrollBar.Position -= .05f;
							hScrollBar.FirePositionChanged();
							input.Handled = true;
						}
						break;

					case FNKeyCode.Right:
						if (hScrollBar.Visible && hScrollBar.Position < 1)
						{
							hScrollBar.Position += .05f;
							hScrollBar.FirePositionChanged();
							input.Handled = true;
						}
						break;

					case FNKeyCode.Up:
						if (vScrollBar.Visible && vScrollBar.Position > 0)
						{
							vScrollBar.Position -= .05f;
							vScrollBar.FirePositionChanged();
							input.Handled = true;
						}
						break;

					case FNKeyCode.Down:
						if (vScrollBar.Visible && vScrollBar.Position < 1)
						{
							vScrollBar.Position += .05f;
							vScrollBar.FirePositionChanged();
							input.Handled = true;
						}
						break;

					case FNKeyCode.PageUp:
						if (vScrollBar.Visible)
						{
							vScrollBar.Position -= .1f;
							vScrollBar.FirePositionChanged();
						}
						// Page, Home and End keys are marked handled even when no bar is visible,
						// so they never reach the base class.
						input.Handled = true;
						break;

					case FNKeyCode.PageDown:
						if (vScrollBar.Visible)
						{
							vScrollBar.Position += .1f;
							vScrollBar.FirePositionChanged();
						}
						input.Handled = true;
						break;

					case FNKeyCode.Home:
						if (hScrollBar.Visible)
						{
							hScrollBar.Position = 0;
							hScrollBar.FirePositionChanged();
						}
						if (vScrollBar.Visible)
						{
							vScrollBar.Position = 0;
							vScrollBar.FirePositionChanged();
						}
						input.Handled = true;
						break;

					case FNKeyCode.End:
						if (hScrollBar.Visible)
						{
							hScrollBar.Position = 1;
							hScrollBar.FirePositionChanged();
						}
						if (vScrollBar.Visible)
						{
							vScrollBar.Position = 1;
							vScrollBar.FirePositionChanged();
						}
						input.Handled = true;
						break;
				}

			}
			if (!input.Handled)
				base.HandleKeyInput(input);
		}

		#endregion

		private void HandleHorizontalScrollBarPositionChanging(Object sender, EventArgs e)
		{
			// Position maps onto the scrollable range and is negated for the content X: 0.5 with
			// content 900 and visible 300 gives -300.
			int offset = -(int)(hScrollBar.Position * (contentArea.Width - VisibleContentSize.Width));
			// Skipping an unchanged offset means repeated events at one position neither mark the
			// canvas dirty nor fire PositionChanged.
			if (offset != contentArea.X)
			{
				contentArea.X = offset;
				if (canvas != null)
					canvas.IsDirty = true;
				FirePositionChanged();
			}
		}

		private void HandleVerticalScrollBarPositionChanging(Object sender, EventArgs e)
		{
			int offset = -(int)(vScrollBar.Position * (contentArea.Height - VisibleContentSize.Height));
			if (offset != contentArea.Y)
			{
				contentArea.Y = offset;
				if (canvas != null)
					canvas.IsDirty = true;
				FirePositionChanged();
			}
		}

		private void HandleSoftInputChanged(object sender, EventArgs e)
		{
			FNSoftInput.SoftInputEventArgs arg = e as FNSoftInput.SoftInputEventArgs;
			// When a text field inside this area becomes the soft input target, any running fling
			// is stopped.
			if (arg.TextInput != null && Contains(arg.TextInput))
				panRecognizer.StopFling();
		}

		#endregion

		public void FirePositionChanged()
		{
			PositionChanged?.Invoke(this, EventArgs.Empty);
		}

		public FNControl ContentArea { get { return contentArea; } }

		public Size ContentSize
		{
			get { return contentArea.Size; }

			set
			{
				if (value != contentArea.Size)
				{
					contentArea.Size = value;
					SetNeedsRefresh();
				}
			}
		}

		public void SetContentSize(Size newSize)
		{
			// Unlike the ContentSize setter, an equal size still schedules a refresh.
			if (newSize != ContentSize)
				ContentSize = newSize;
			else
				SetNeedsRefresh();
		}

		public Point ContentOffset
		{
			// Offsets are positive scroll amounts; the content control's location is their
			// negation.
			get { return new Point(-contentArea.X, -contentArea.Y); }

			set
			{
				Point newLocation = new Point(-value.X, -value.Y);
				if (newLocation != contentArea.Location)
				{
					// Each bar's Position is synced only for the axis that changed, before the
					// content control moves.
					if (newLocation.X != contentArea.X)
						hScrollBar.Position = (float)value.X / (contentArea.Width - VisibleContentSize.Width);
					if (newLocation.Y != contentArea.Y)
						vScrollBar.Position = (float)value.Y / (contentArea.Height - VisibleContentSize.Height);
					contentArea.Location = newLocation;
					SetNeedsRefresh();
				}
			}
		}

		public event EventHandler PositionChanged;

		public void CalulateContentOffset()
		{
			// Clamps a positive offset so the view doesn't run past the content end: content 1000,
			// visible 400, offset 700 becomes 600, and content smaller than the view gives 0.
			// Offsets of 0 or below are left alone.
			Point contentOffset = ContentOffset;
			if (ContentOffset.X > 0)
				if ((ContentSize.Width - ContentOffset.X) < VisibleContentSize.Width)
					contentOffset.X = (ContentSize.Width > VisibleContentSize.Width ? ContentSize.Width - VisibleContentSize.Width : 0);
			// The vertical clamp is skipped while the soft input is visible, leaving any offset
			// past the content end in place.
			if (!canvas.SoftInput.Visible)
			{
				if (ContentOffset.Y > 0)
					if ((ContentSize.Height - ContentOffset.Y) < VisibleContentSize.Height)
						contentOffset.Y = (ContentSize.Height > VisibleContentSize.Height ? ContentSize.Height - VisibleContentSize.Height : 0);
			}
			ContentOffset = contentOffset;
		}

		public void ScrollTo(FNControl control)
		{
			if (control != null)
			{
				Point loc = control.Location;
				FNControl ctrl = control;
				// Walks up from the control adding each ancestor's position until reaching a
				// direct child of the content control, which gives the location in content
				// coordinates.
				while (ctrl.Parent != null && ctrl.Parent != contentArea)
				{
					ctrl = ctrl.Parent;
					loc = new Point(loc.X + ctrl.X, loc.Y + ctrl.Y);
				}
				// Controls that aren't inside this area's content control leave the offset
				// unchanged.
				if (ctrl.Parent == contentArea)
				{
					Point off = ContentOffset;
					// Each axis scrolls as little as needed: a control starting before the view is
					// aligned to its start, and one ending past the view is aligned to its end, or
					// to its start if larger than the view.
					if (loc.X < off.X)
					{
						off.X = loc.X;
					}
					else if (loc.X > off.X)
					{
						if (loc.X + control.Width > off.X + VisibleContentSize.Width)
							off.X = (control.Width > VisibleContentSize.Width ? loc.X : loc.X + control.Width - VisibleContentSize.Width);
					}
					if (loc.Y < off.Y)
					{
						off.Y = loc.Y;
					}
					else if (loc.Y > off.Y)
					{
						// Example: visible height 400, offset 0, control at Y 500 with height 50
						// gives an offset of 150.
						if (loc.Y + control.Height > off.Y + VisibleContentSize.Height)
							off.Y = (control.Height > VisibleContentSize.Height ? loc.Y : loc.Y + control.Height - VisibleContentSize.Height);
					}
					ContentOffset = off;
				}
			}
		}

		public Size VisibleContentSize
		{
			// Bar sizes come from the bitmap-based VerticalScrollBarWidth and
			// HorizontalScrollBarHeight, not from the bars' current frames.
			get { return new Size(Width - (vScrollBar.Visible ? VerticalScrollBarWidth : 0), Height - (hScrollBar.Visible ? HorizontalScrollBarHeight : 0)); }
		}

		public FNScrollBar HorizontalScrollBar { get { return hScrollBar; } }

		public FNScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return hScrollBar.Visibility; }
			set
			{
				if (value != hScrollBar.Visibility)
				{
					hScrollBar.Visibility = value;
					SetNeedsRefresh();
				}
			}
		}

		public int HorizontalScrollBarHeight { get { return hScrollBar.HorizontalHeight; } }

		public FNScrollBar VerticalScrollBar { get { return vScrollBar; } }

		public FNScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return vScrollBar.Visibility; }
			set
			{
				if (value != vScrollBar.Visibility)
				{
					vScrollBar.Visibility = value;
					SetNeedsRefresh();
				}
			}
		}

		public int VerticalScrollBarWidth { get { return vScrollBar.VerticalWidth; } }

		public bool HandleMovementKeys
		{
			get { return handleMovementKeys; }
			set { handleMovementKeys = value; }
		}
	}
}
