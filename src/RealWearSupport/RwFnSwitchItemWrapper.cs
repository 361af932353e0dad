/*
 * Lets a voice command toggle an on/off setting. Tap flips the item's On value rather than tapping
 * the control. The position is 6 pixels past the right edge of the item's right-hand control.
 */
using System.Drawing;
using IxlaRel.OpenGL.UI.Settings;

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
    // Class for mapping an FNSwitchItem to a RealWear voice-recognized command
    public class RwFnSwitchItemWrapper : RwFnControlWrapper
    {
        FNSwitchItem fnSwitchItem;
        
        public RwFnSwitchItemWrapper(FNSwitchItem fnSwitchItem) : base(fnSwitchItem, null)
        {
            this.fnSwitchItem = fnSwitchItem;
        }
        
        public override string Text
        {
            get
            {
                return fnSwitchItem.Title;
            }
        }
        
        public override void Tap()
        {
            // Going through On reaches the item's Value setter, and every toggle is a real change,
            // so each tap makes the item fire its value-changed event.
            fnSwitchItem.On = !fnSwitchItem.On;
        }
        
		public override Point Position
		{
			get
			{
				// The location of the right control, not of the item, is added, so the point
				// follows the switch itself.
				Point point = new Point(fnSwitchItem.RightControl.Width + 6, 0);
				if (fnSwitchItem.Canvas != null)
				{
					point.Offset(fnSwitchItem.Canvas.CanvasLocation(fnSwitchItem.RightControl));
				}
				return point;
			}
		}
	}
}
