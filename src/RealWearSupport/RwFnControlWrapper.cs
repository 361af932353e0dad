using System;
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
	// Class for mapping an FNControl to a RealWear voice-recognized command
	public class RwFnControlWrapper
	{
		/// <summary>
		/// Both fields may be null. In that case Active and Position fall back to defaults.
		/// </summary>
		FNControl fnControl;
		Func<bool> activeCheck;
		
		public RwFnControlWrapper(FNControl fnControl, Func<bool> activeCheck)
		{
			this.fnControl = fnControl;
			this.activeCheck = activeCheck;
		}
		
		/// <summary>
		/// The base wrapper has no spoken text, and assigning Text is ignored.
		/// </summary>
		public virtual string Text
		{
			get
			{
				return "";
			}
			
			set
			{}
		}
		
		public virtual void Tap()
		{
			fnControl?.Tap();
		}
		
		public FNControl FnControl
		{
			get
			{
				return fnControl;
			}
		}
		
		public bool Active
		{
			get
			{
				// A custom check, when supplied, replaces all of the visibility tests below.
				if (activeCheck != null)
				{
					return activeCheck();
				}
				
				if (fnControl == null)
				{
					return true;
				}
				
				// See if the control or any of its parents is not visible, disabled, or has no canvas.
				if (!fnControl.Visible || !fnControl.Enabled || fnControl.Canvas == null)
				{
					return false;
				}

				// The control counts as inactive when any ancestor is hidden, disabled or detached
				// from a canvas.
				for (FNControl parent = fnControl.Parent; parent != null; parent = parent.Parent)
				{
					if (!parent.Visible || !parent.Enabled || parent.Canvas == null)
					{
						return false;
					}
					
					// If the control is inside a scroll area, also check if the control is within the bounds of the scroll area.
					var scrollArea = parent as FNScrollArea;
					if (scrollArea != null)
					{
						int scrollAreaTop = scrollArea.Canvas.CanvasLocation(scrollArea).Y;
						int scrollAreaBottom = scrollAreaTop + scrollArea.Height;
						int fnControlTop = fnControl.Canvas.CanvasLocation(fnControl).Y;
						
						// Inside a scroll area, the control is active only while its vertical
						// midpoint lies within the area. A 40-high control at y=90 is active when
						// the area spans 100 to 300.
						if (fnControlTop + fnControl.Height / 2 < scrollAreaTop)
						{
							return false;
						}
						if (fnControlTop + fnControl.Height / 2 > scrollAreaBottom)
						{
							return false;
						}
					}
				}
				
				return true;
			}
		}
		
		public virtual Point Position
		{
			get
			{
				// Returns the origin when there is no control or no canvas.
				return fnControl != null && fnControl.Canvas != null ? fnControl.Canvas.CanvasLocation(fnControl) : new Point(0, 0);
			}
		}
	}
}
