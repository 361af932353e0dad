using System;
using System.Drawing;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// An on/off switch showing the text of its state. A tap flips it and raises ValueChanged;
	/// setting On raises nothing.
	/// </summary>
	public class FNSwitch : FNControl
	{
		public static string DefaultOnText = "On";
		public static string DefaultOffText = "Off";
		public static Color DefaultOnColor = Color.FromArgb(0x51, 0x8c, 0xea);
		public static Color DefaultOffColor = Color.FromArgb(0xc3, 0xc3, 0xc3);

		readonly string onText;
		readonly string offText;
		readonly FNLabel label;
		bool on;

		public FNSwitch(FNCanvas canvas, string name, string onText, string offText, int fixedWidth) : base(canvas, name)
		{
			this.onText = onText;
			this.offText = offText;
			label = new FNLabel(canvas, name + "Label", offText);
			Add(label);
			BackgroundColor = DefaultOffColor;
			int width = Math.Max(label.Font.StringSize(onText).Width, label.Font.StringSize(offText).Width) + FNButton.DefaultPadding * 2;
			Size = new Size(fixedWidth > 0 ? fixedWidth : width, FNButton.DefaultHeight);
		}

		public FNSwitch(FNCanvas canvas, string name, int fixedWidth) : this(canvas, name, DefaultOnText, DefaultOffText, fixedWidth)
		{
		}

		public bool On
		{
			get { return on; }
			set
			{
				on = value;
				label.Text = on ? onText : offText;
				BackgroundColor = on ? DefaultOnColor : DefaultOffColor;
			}
		}

		public event EventHandler ValueChanged;

		public override void Tap()
		{
			On = !on;
			ValueChanged?.Invoke(this, EventArgs.Empty);
			base.Tap();
		}

		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				label.Center = new Point(Width / 2, Height / 2);
				base.Refresh(force);
			}
		}
	}

	/// <summary>
	/// A switch with one position per title, the titles stacked with the selected one highlighted.
	/// A tap steps to the next title, wrapping, and raises IndexChanged; setting Index raises nothing.
	/// </summary>
	public class FNVerticalMultiSwitch : FNControl
	{
		public static Color DefaultSelectedTextColor = Color.Black;
		public static Color DefaultTextColor = Color.Gray;

		readonly int maxWidth;
		string[] titles;
		int index;

		public FNVerticalMultiSwitch(FNCanvas canvas, string name, string[] titles, int maxWidth = 0) : base(canvas, name)
		{
			this.maxWidth = maxWidth;
			Titles = titles;
		}

		/// <summary>
		/// Setting the titles makes one label each and sizes the switch to them (no wider than a
		/// maximum width above 0).
		/// </summary>
		public string[] Titles
		{
			get { return titles; }
			set
			{
				titles = value;
				foreach (var control in controls.ToArray())
					Remove(control);
				int width = 0, y = 0;
				for (int i = 0; i < titles.Length; i++)
				{
					var label = new FNLabel(canvas, Name + "Title" + i, titles[i]) { Location = new Point(FNButton.DefaultPadding, y) };
					Add(label);
					width = Math.Max(width, label.Width + FNButton.DefaultPadding * 2);
					y += label.Height;
				}
				Size = new Size(maxWidth > 0 ? Math.Min(width, maxWidth) : width, y);
				if (index >= titles.Length)
					index = 0;
				SetNeedsRefresh();
			}
		}

		public int Index
		{
			get { return index; }
			set
			{
				index = value;
				SetNeedsRefresh();
			}
		}

		public event EventHandler IndexChanged;

		public override void Tap()
		{
			Index = (index + 1) % titles.Length;
			IndexChanged?.Invoke(this, EventArgs.Empty);
			base.Tap();
		}

		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				for (int i = 0; i < controls.Count; i++)
					((FNLabel)controls[i]).TextColor = i == index ? DefaultSelectedTextColor : DefaultTextColor;
				base.Refresh(force);
			}
		}
	}
}
