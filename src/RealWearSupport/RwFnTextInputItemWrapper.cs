/*
 * Voice wrapper for a labelled input row. Its Text reads and writes the embedded text input's
 * contents rather than the row's title, so dictated text goes straight into the field.
 */
using System.Drawing;
using IxlaRel.OpenGL.UI.Settings;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    // Class for mapping an FNTextInputItem to a RealWear voice-recognized command
    public class RwFnTextInputItemWrapper : RwFnControlWrapper
    {
        FNInputItem fnInputItem;
        
        public RwFnTextInputItemWrapper(FNInputItem fnInputItem) : base(fnInputItem, null)
        {
            this.fnInputItem = fnInputItem;
        }
        
        public override string Text
        {
            get
            {
                return fnInputItem.Input.Text;
            }
            
            set
            {
                fnInputItem.Input.Text = value;
            }
        }
        
		public override Point Position
		{
			get
			{
				// The point sits 6 pixels past the input's right edge and 7 down. The input's own
				// canvas location is added, so the point follows the field rather than the row.
				Point point = new Point(fnInputItem.Input.Width + 6, 7);
				if (fnInputItem.Canvas != null)
				{
					point.Offset(fnInputItem.Canvas.CanvasLocation(fnInputItem.Input));
				}
				return point;
			}
		}
	}
}
