/*
 * Settings row that holds a text input as its middle control and, when unit titles are passed, a
 * vertical multi-switch as its right control. The input's value-changed event is forwarded as the
 * item's own. Refresh keeps the input's height equal to the item's, and setting Name renames the
 * input to match. Subclasses choose the input type by overriding CreateInput; the constructor
 * calls it before any of its other setup, so an override runs before the subclass constructor
 * body.
 */
using System;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNInputItem : FNItem
	{
		// Controls.
		protected FNTextInput input;
		/// <summary>
		/// This stays null when no units are given, and RightControl is then set to null.
		/// </summary>
		protected FNVerticalMultiSwitch unitsSwitch;
		
		// Constructors and destructor.
		public FNInputItem(FNCanvas canvas, string name, string title, int maxLength = 0, int x = 0, string[] units = null) : base(canvas, name, title)
		{
			// Create the input.
			input = CreateInput(name + "Input");
			input.Font = canvas.GetFont(FNFont.DefaultFontSize);
			input.Height = DefaultMinimumHeight;
			input.TextColor = FNItem.DefaultTextColor;
			input.MaxLength = maxLength;
			// Edits made in the input reach the item's listeners through this subscription.
			input.ValueChanged += HandleValueChanged;
			MiddleControl = input;

			// Create the units multi-switch, if any.
			if (units != null)
			{
				unitsSwitch = new FNVerticalMultiSwitch(canvas, name + "MultiSwitch", units);
			}
			
			// Set up the layout.
			RightControl = unitsSwitch;
			MiddleX = x;
		}
		
		public FNInputItem(FNCanvas canvas, string name, string title, FNWrapType wrap) : this(canvas, name, title, 0, 0, null)
		{
			input.Wrap = wrap;
		}
		
		public FNInputItem(FNCanvas canvas, string name, string title) : this(canvas, name, title, 0, 0, null)
		{
		}
		
		// Public methods.
		public override void Refresh(bool force = false)
		{
			// Work happens only when a refresh is pending or forced and an input exists. The input
			// takes the item's current height before the base refresh runs.
			if ((needsRefresh || force) && input != null)
			{
				input.Height = Height;
				
				base.Refresh(force);
			}
		}
		
		protected virtual FNTextInput CreateInput(string name)
		{
			return new FNTextInput(canvas, name);
		}
		
		public FNTextInput Input					{ get { return input; } }
		
		public bool ReadOnly
		{
			get
			{
				return input.ReadOnly;
			}
			
			set
			{
				input.ReadOnly = value;
			}
		}

		public FNWrapType Wrap
		{
			get
			{
				return input.Wrap;
			}
			
			set
			{
				input.Wrap = value;
			}
		}
		
		// Event handlers.
		private void HandleValueChanged(object sender, EventArgs e)
		{
			FireValueChanged();
		}
		
		public override string Name
		{
			get
			{
				return base.Name;
			}
			
			set
			{
				base.Name = value;
				// Keeps the input named after the item with an "Input" suffix, the same rule the
				// constructor uses.
				input.Name = value + "Input";
			}
		}
		
		public string Units
		{
			get
			{
				// Without a units switch this returns an empty string; otherwise it returns the
				// title at the switch's current index.
				if (unitsSwitch == null)
				{
					return "";
				}
				return unitsSwitch.Titles[unitsSwitch.Index];
			}
			
			set
			{
				if (unitsSwitch != null)
				{
					// Selects the first title equal to the value. An unknown value, or a missing
					// switch, leaves the selection unchanged.
					for (int i = 0; i < unitsSwitch.Titles.Length; ++i)
					{
						if (unitsSwitch.Titles[i] == value)
						{
							unitsSwitch.Index = i;
							break;
						}
					}
				}
			}
		}
	}
}
