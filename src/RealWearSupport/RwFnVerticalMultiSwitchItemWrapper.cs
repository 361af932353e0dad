/*
 * Voice wrapper for a multi-choice setting. The item title is the spoken text, and Tap goes to the
 * item's TapSwitch, which taps the vertical multi-switch held inside the item.
 */
using System.Drawing;
using IxlaRel.OpenGL.UI.Settings;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    // Class for mapping an FNVerticalMultiSwitchItem to a RealWear voice-recognized command
    public class RwFnVerticalMultiSwitchItemWrapper : RwFnControlWrapper
    {
        FNVerticalMultiSwitchItem fnVerticalMultiSwitchItem;
        
        public RwFnVerticalMultiSwitchItemWrapper(FNVerticalMultiSwitchItem fnVerticalMultiSwitchItem) : base(fnVerticalMultiSwitchItem, null)
        {
            this.fnVerticalMultiSwitchItem = fnVerticalMultiSwitchItem;
        }
        
        public override string Text
        {
            get
            {
                return fnVerticalMultiSwitchItem.Title;
            }
        }
        
        public override void Tap()
        {
            // The base Tap would tap the item as a whole; this override forwards the tap to the
            // switch control that holds the choices.
            fnVerticalMultiSwitchItem.TapSwitch();
        }
        
		public override Point Position
		{
			get
			{
				// As in the switch item wrapper, the point is 6 pixels past the right control's
				// right edge, measured from that control's canvas location.
				Point point = new Point(fnVerticalMultiSwitchItem.RightControl.Width + 6, 0);
				if (fnVerticalMultiSwitchItem.Canvas != null)
				{
					point.Offset(fnVerticalMultiSwitchItem.Canvas.CanvasLocation(fnVerticalMultiSwitchItem.RightControl));
				}
				return point;
			}
		}
	}
}
