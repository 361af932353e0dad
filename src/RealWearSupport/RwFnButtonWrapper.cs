/*
 * Adapts a button for voice control. The spoken text is the button's title with underscores turned
 * into spaces, taps go through the base wrapper to the button, and the reported position is 8
 * pixels right of the button's canvas location.
 */
using System;
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    // Class for mapping an FNButton to a RealWear voice-recognized command
    public class RwFnButtonWrapper : RwFnControlWrapper
    {
        FNButton fnButton;
        
        public RwFnButtonWrapper(FNButton fnButton) : base(fnButton, null)
        {
            this.fnButton = fnButton;
        }
        
        public override string Text
        {
            get
            {
                return fnButton.Title.Replace("_", " ");
            }
        }
        
		public override Point Position
		{
			get
			{
				// This offset is added to the canvas location; when the button has no canvas, the
				// bare offset (8, 0) is returned.
				Point point = new Point(8, 0);
				if (fnButton.Canvas != null)
				{
					point.Offset(fnButton.Canvas.CanvasLocation(fnButton));
				}
				return point;
			}
		}
	}
}
