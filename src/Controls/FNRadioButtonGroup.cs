using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// Makes buttons one radio group: the selected button has the selected colour and Value is its
	/// index. A tap that selects another button raises SelectionChanged; setting Value raises nothing.
	/// </summary>
	public class FNRadioButtonGroup
	{
		public static Color DefaultSelectedColor = Color.FromArgb(0x51, 0x8c, 0xea);

		readonly FNButton[] buttons;
		int value;

		public FNRadioButtonGroup(FNButton[] buttons)
		{
			this.buttons = buttons;
			for (int i = 0; i < buttons.Length; i++)
			{
				int index = i;
				buttons[i].Tapped += (sender, e) =>
				{
					if (index != value)
					{
						Value = index;
						SelectionChanged?.Invoke(this, EventArgs.Empty);
					}
				};
			}
			Value = 0;
		}

		public int Value
		{
			get { return value; }
			set
			{
				this.value = value;
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].BackgroundColor = i == value ? DefaultSelectedColor : FNButton.DefaultBackgroundColor;
			}
		}

		public event EventHandler SelectionChanged;
	}
}
