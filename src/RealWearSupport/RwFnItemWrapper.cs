/*
 * Voice wrapper for a settings item. The item's title is the spoken text, and the reported
 * position is just past the right edge of the item's title label, 4 pixels up.
 */
using System.Drawing;
using IxlaRel.OpenGL.UI.Settings;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    // Class for mapping an FNItem to a RealWear voice-recognized command
    public class RwFnItemWrapper : RwFnControlWrapper
    {
        FNItem fnItem;
        
        public RwFnItemWrapper(FNItem fnItem) : base(fnItem, null)
        {
            this.fnItem = fnItem;
        }
        
        public override string Text
        {
            get
            {
                return fnItem.Title;
            }
        }
        
		public override Point Position
		{
			get
			{
				// The x offset equals the title label's width, so adding the label's canvas
				// location lands on its right edge. For example, a label at (20, 40) that is 100
				// wide gives (120, 36).
				Point point = new Point(fnItem.TitleLabel.Width, -4);
				if (fnItem.Canvas != null)
				{
					point.Offset(fnItem.Canvas.CanvasLocation(fnItem.TitleLabel));
				}
				return point;
			}
		}
	}
}
