using System;
using System.Collections.Generic;
using System.Drawing;
using IxlaRel.OpenGL.Shared;
using IxlaRel.OpenGL.UI.RealWearSupport;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// The base of every control: a frame inside its parent, child controls, input handling and
	/// drawing. Changing the frame or the visibility marks the control for refresh.
	/// </summary>
	public class FNControl : IDisposable
	{
		protected FNCanvas canvas;
		protected bool needsRefresh = true;
		protected FNControlList controls;
		protected FNRectangle background;
		protected RwView rwView;
		protected RwControl rwControl;

		string name;
		Rectangle frame;
		bool visible = true;
		float zoom = 1;

		public FNControl(FNCanvas canvas, string name)
		{
			this.canvas = canvas;
			this.name = name;
			controls = new FNControlList(this);
		}

		public FNControl(FNCanvas canvas, string name, Rectangle frame, int cornerRadius, Color backgroundColor) : this(canvas, name)
		{
			background = new FNRectangle(new Rectangle(Point.Empty, frame.Size), cornerRadius, backgroundColor);
			Frame = frame;
		}

		public FNCanvas Canvas { get { return canvas; } }

		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}

		public Rectangle Frame
		{
			get { return frame; }
			set
			{
				if (value != frame)
				{
					frame = value;
					if (background != null)
						background.Size = value.Size;
					SetNeedsRefresh();
				}
			}
		}

		public Point Location
		{
			get { return frame.Location; }
			set { Frame = new Rectangle(value, frame.Size); }
		}

		public Size Size
		{
			get { return frame.Size; }
			set { Frame = new Rectangle(frame.Location, value); }
		}

		public int X { get { return frame.X; } set { Location = new Point(value, frame.Y); } }
		public int Y { get { return frame.Y; } set { Location = new Point(frame.X, value); } }
		public int Width { get { return frame.Width; } set { Size = new Size(value, frame.Height); } }
		public int Height { get { return frame.Height; } set { Size = new Size(frame.Width, value); } }
		public int Right { get { return frame.Right; } }
		public int Bottom { get { return frame.Bottom; } }

		public Point Center
		{
			get { return new Point(frame.X + frame.Width / 2, frame.Y + frame.Height / 2); }
			set { Location = new Point(value.X - frame.Width / 2, value.Y - frame.Height / 2); }
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (value != visible)
				{
					visible = value;
					SetNeedsRefresh();
				}
			}
		}

		public bool Enabled { get; set; } = true;

		public FNControl Parent { get; internal set; }

		public FNControlList Controls { get { return controls; } }

		public virtual float Zoom
		{
			get { return zoom; }
			set
			{
				zoom = value;
				SetNeedsRefresh();
			}
		}

		public virtual Color BackgroundColor
		{
			get { return background != null ? background.Color : Color.Transparent; }
			set
			{
				if (background == null)
					background = new FNRectangle(new Rectangle(Point.Empty, Size), 0, value);
				else
					background.Color = value;
			}
		}

		/// <summary>
		/// Whether the canvas gives touches to this control; labels and images leave them to what
		/// is below.
		/// </summary>
		public bool TouchEnabled { get; set; } = true;

		/// <summary>
		/// Touches go through this control and its children to what is below.
		/// </summary>
		public bool PassThrough { get; set; }

		public bool CanFocus { get; set; }

		public virtual bool HasFocus
		{
			get { return canvas != null && canvas.FocusControl == this; }
			set
			{
				if (value && CanFocus)
					canvas.FocusControl = this;
				else if (!value && HasFocus)
					canvas.FocusControl = null;
			}
		}

		public event EventHandler FocusChanged;

		internal void FireFocusChanged()
		{
			FocusChanged?.Invoke(this, EventArgs.Empty);
		}

		public FNInputType InputTypes { get; set; }

		/// <summary>
		/// The accessibility view of this control, made only while the canvas has automation enabled.
		/// </summary>
		public object VirtualView { get; set; }

		public void CleanupAutomationObjects()
		{
			(VirtualView as IDisposable)?.Dispose();
			VirtualView = null;
		}

		/// <summary>
		/// The RealWear view that shows this control.
		/// </summary>
		public RwView RwView
		{
			get { return rwView; }
			set
			{
				rwView = value;
				SetNeedsRefresh();
			}
		}

		/// <summary>
		/// The RealWear control that wraps this control.
		/// </summary>
		public RwControl RwControl
		{
			get { return rwControl; }
			set { rwControl = value; }
		}

		internal List<FNPanGestureRecognizer> GestureRecognizers { get; } = new List<FNPanGestureRecognizer>();

		public event EventHandler Tapped;

		public virtual void Tap()
		{
			Tapped?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Add(FNControl control)
		{
			controls.Add(control);
		}

		public virtual void Insert(int index, FNControl control)
		{
			controls.Insert(index, control);
		}

		public virtual bool Remove(FNControl control)
		{
			return controls.Remove(control);
		}

		/// <summary>
		/// Whether the control is a descendant of this one.
		/// </summary>
		public bool Contains(FNControl control)
		{
			for (var parent = control?.Parent; parent != null; parent = parent.Parent)
			{
				if (parent == this)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Marks this control and its parents for refresh, and the canvas for drawing.
		/// </summary>
		public void SetNeedsRefresh()
		{
			for (var control = this; control != null; control = control.Parent)
				control.needsRefresh = true;
			if (canvas != null)
				canvas.IsDirty = true;
		}

		/// <summary>
		/// Refreshes the children; subclasses lay themselves out first.
		/// </summary>
		public virtual void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				foreach (var control in controls.ToArray())
					control.Refresh(force);
				needsRefresh = false;
			}
		}

		/// <summary>
		/// Handle touch input; the location is in canvas coordinates. The gesture recognizers of this
		/// control and of the controls it is inside see the touch; a press and release inside the
		/// control that did not pan taps it.
		/// </summary>
		public virtual void HandleTouchInput(FNTouchInput input)
		{
			bool panned = false;
			for (var control = this; control != null; control = control.Parent)
			{
				foreach (var recognizer in control.GestureRecognizers.ToArray())
					panned |= recognizer.HandleTouch(input);
			}
			if (!panned && input.Action == FNInputAction.Up && canvas != null && new Rectangle(canvas.CanvasLocation(this), Size).Contains(input.Location))
				Tap();
		}

		public virtual void HandleKeyInput(FNKeyInput input)
		{
		}

		public virtual void HandleMouseInput(FNMouseInput input)
		{
		}

		/// <summary>
		/// Draws this control's background and then its children, each clipped to the scissor.
		/// </summary>
		public virtual void DrawControls(FNDrawState drawState)
		{
			drawState.Drawn.Add(this);
			foreach (var control in controls.ToArray())
				DrawControl(control, drawState);
		}

		public void DrawControl(FNControl control, FNDrawState drawState)
		{
			if (control == null || !control.Visible)
				return;
			var origin = new Point(drawState.Origin.X + control.X, drawState.Origin.Y + control.Y);
			var scissor = Rectangle.Intersect(drawState.Scissor, new Rectangle(origin, control.Size));
			if (scissor.Width <= 0 || scissor.Height <= 0)
				return;
			var state = new FNDrawState(drawState.Drawn, origin, scissor);
			control.DrawControls(state);
			control.DrawOver(state);
		}

		public virtual void DrawOver(FNDrawState drawState)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (var control in controls.ToArray())
					control.Dispose();
				background?.Dispose();
			}
			CleanupAutomationObjects();
			canvas = null;
		}
	}
}
