/*
 * Voice wrapper for a bare text input. Text passes straight through to the input in both
 * directions, and the position is the input's canvas location moved 7 right and 1 up.
 */
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    // Class for mapping an FNTextInput to a RealWear voice-recognized command
    public class RwFnTextInputWrapper : RwFnControlWrapper
    {
        FNTextInput fnTextInput;
        
        public RwFnTextInputWrapper(FNTextInput fnTextInput) : base(fnTextInput, null)
        {
            this.fnTextInput = fnTextInput;
        }
        
        public override string Text
        {
            get
            {
                return fnTextInput.Text;
            }
            
            set
            {
                fnTextInput.Text = value;
            }
        }
        
		public override Point Position
		{
			get
			{
				// Without a canvas, the raw offset (7, -1) is returned, whereas the base wrapper
				// would return (0, 0).
				Point point = new Point(7, -1);
				if (fnTextInput.Canvas != null)
				{
					point.Offset(fnTextInput.Canvas.CanvasLocation(fnTextInput));
				}
				return point;
			}
		}
	}
}
