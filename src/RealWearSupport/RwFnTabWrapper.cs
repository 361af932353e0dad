/*
 * Voice wrapper for a tab. The tab's title is the spoken text and taps go through the base
 * wrapper. The position is the tab's canvas location shifted by (10, 4), or just (10, 4) when the
 * tab has no canvas.
 */
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    // Class for mapping an FNTab to a RealWear voice-recognized command
    public class RwFnTabWrapper : RwFnControlWrapper
    {
        FNTab fnTab;
        
        public RwFnTabWrapper(FNTab fnTab) : base(fnTab, null)
        {
            this.fnTab = fnTab;
        }
        
        public override string Text
        {
            get
            {
                return fnTab.Title;
            }
        }
        
		public override Point Position
		{
			get
			{
				Point point = new Point(10, 4);
				if (fnTab.Canvas != null)
				{
					point.Offset(fnTab.Canvas.CanvasLocation(fnTab));
				}
				return point;
			}
		}
	}
}
