using System;
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	/// <summary>
	/// Settings row whose right-hand control is a horizontal strip of buttons that act as one radio
	/// group.
	/// </summary>
	public class FNRadioButtonGroupItem : FNItem
	{
		// Controls.
		private FNControl buttonsControl;
		
		// Button data (derived from buttons).
		private FNRadioButtonGroup radioButtonGroup;

		// Constructors and destructor.
		public FNRadioButtonGroupItem(FNCanvas canvas, string name, string title, FNButton[] buttons) : base(canvas, name, title)
		{
			// Determine the maximum height of the buttons.
			buttonsControl = new FNControl(canvas, name + "Buttons");
			// An empty button array leaves maxHeight at 0, and the strip width then comes out as
			// -DefaultPadding.
			int maxHeight = 0;
			foreach (FNButton button in buttons)
			{
				buttonsControl.Add(button);
				if (button.Height > maxHeight)
				{
					maxHeight = button.Height;
				}
			}
			
			// Position the buttons all vertically centered within their control.
			int x = 0;
			foreach (FNButton button in buttons)
			{
				// The offset is half the height difference. A 20-high button next to a 30-high one
				// sits at y = 5.
				button.Location = new Point(x, (maxHeight - button.Height) / 2);
				x += button.Width + DefaultPadding;
			}
			// The padding added after the last button is taken off again. For example, widths 40
			// and 60 with padding 10 give 40 + 10 + 60 = 110.
			buttonsControl.Size = new Size(x - DefaultPadding, maxHeight);
			
			// Create the radio button group with the buttons.
			radioButtonGroup = new FNRadioButtonGroup(buttons);
			// User selections raise ValueChanged through this handler. Setting Value from code
			// raises it in its own setter.
			radioButtonGroup.SelectionChanged += HandleSelectionChanged;
			
			// Set up the layout.
			RightControl = buttonsControl;
		}
		
		// Public properties.
		public virtual int Value
		{
			get
			{
				return radioButtonGroup.Value;
			}
			
			set
			{
				// Assigning the current index raises no ValueChanged event.
				if (value != radioButtonGroup.Value)
				{
					radioButtonGroup.Value = value;
					FireValueChanged();
				}
			}
		}
		
		public FNRadioButtonGroup RadioButtonGroup { get { return radioButtonGroup; } }
		
		// Event handlers.
		private void HandleSelectionChanged(object sender, EventArgs e)
		{
			FireValueChanged();
		}
	}
}
