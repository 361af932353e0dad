/*
 * Settings row with a vertical multi-switch as its right control. Value and Index both select the
 * switch's current entry by its position in Titles, and the switch's IndexChanged is forwarded as
 * the item's value-changed event. TapSwitch lets outside code, such as the voice wrapper, tap the
 * switch.
 */
using System;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNVerticalMultiSwitchItem : FNItem
	{
		// Controls.
		protected FNVerticalMultiSwitch swich;
		
		// Constructors and destructor.
		public FNVerticalMultiSwitchItem(FNCanvas canvas, string name, string title, string[] titles, int maxWidth = 0) : base(canvas, name, title)
		{
			swich = new FNVerticalMultiSwitch(canvas, name + "Vmulti", titles, maxWidth);
			swich.IndexChanged += HandleIndexChanged;
			RightControl = swich;
		}
		
		public FNVerticalMultiSwitchItem(FNCanvas canvas, string name, string title, string[] titles) : this(canvas, name, title, titles, 0)
		{}
		
		// Public properties.
		public virtual int Value
		{
			get { return swich.Index; }
			set
			{
				if (value != swich.Index)
				{
					// This setter fires nothing itself; any item event comes through
					// HandleIndexChanged if the switch raises IndexChanged.
					swich.Index = value;
				}
			}
		}
		
		public virtual string[] Titles
		{
			get
			{
				return swich.Titles;
			}
			
			set
			{
				swich.Titles = value;
				// Replacing the titles requests a refresh, so the layout is redone for the new
				// entries.
				SetNeedsRefresh();
			}
		}
		
		public virtual int Index
		{
			get { return Value; }
			set { Value = value; }
		}
		
		// Public methods.
		public void TapSwitch()
		{
			swich.Tap();
		}
		
		// Event handlers.
		private void HandleIndexChanged(object sender, EventArgs e)
		{
			FireValueChanged();
		}
	}
}
