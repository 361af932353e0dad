/*
 * Settings row with an on/off switch as its right control. Value and On both read and write the
 * switch's state, and the switch's own change event is forwarded as the item's value-changed
 * event.
 */
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNSwitchItem : FNItem
	{
		// Controls.
		protected FNSwitch swich;
		
		// Constructors and destructor.
		public FNSwitchItem(FNCanvas canvas, string name, string title, string onText, string offText, int fixedWidth = 0) : base(canvas, name, title)
		{
			// The switch name comes from the Name property set by the base constructor; this
			// overload appends "Swich" and the other appends "swich".
			swich = new FNSwitch(canvas, Name + "Swich", onText, offText, fixedWidth);
			swich.ValueChanged += HandleValueChanged;
			RightControl = swich;
		}
		
		public FNSwitchItem(FNCanvas canvas, string name, string title, string onText, string offText) : this(canvas, name, title, onText, offText, 0)
		{}
		
		public FNSwitchItem(FNCanvas canvas, string name, string title, int fixedWidth = 0) : base(canvas, name, title)
		{
			swich = new FNSwitch(canvas, Name + "swich", fixedWidth);
			swich.ValueChanged += HandleValueChanged;
			RightControl = swich;
		}
		
		public FNSwitchItem(FNCanvas canvas, string name, string title) : this(canvas, name, title, 0)
		{}
    
		// Public properties.
		public virtual bool Value
		{
			get { return swich.On; }
			set
			{
				// Only an actual change is written and announced; assigning the current state does
				// nothing.
				if (value != swich.On)
				{
					swich.On = value;
					FireValueChanged();
				}
			}
		}
		
		/// <summary>
		/// On is an alias for Value, so any override of Value also governs On.
		/// </summary>
		public virtual bool On
		{
			get { return Value; }
			set { Value = value; }
		}
	
		// Event handlers.
		private void HandleValueChanged(object sender, System.EventArgs e)
		{
			FireValueChanged();
		}
	}
}
