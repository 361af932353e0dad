/*
 * Lays out one settings row built from four children: the title and value labels made in the
 * constructor, and the optional middle and right controls swapped in through Replace. The setters
 * only store a value and mark the row for refresh. Refresh then sets the row height from the
 * tallest child and places the parts from the right edge leftward, so the middle control gets
 * whatever width is left.
 */
using System;
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	/// <summary>
	/// One settings row: the title on the left, the middle control at MiddleX (after the title when
	/// 0) stretched up to the value text, the value text, and the right control at the right edge,
	/// all centred vertically in a row at least MinimumHeight tall.
	/// </summary>
	public class FNItem : FNControl
	{
		public static int DefaultMinimumHeight = FNCanvas.Scale(44);
		public static Color DefaultTextColor = Color.Black;
		public static int DefaultPadding = FNCanvas.Scale(10);
		public static int DefaultSpacing = FNCanvas.Scale(6);

		readonly FNLabel titleLabel;
		readonly FNLabel textLabel;
		FNControl middleControl;
		FNControl rightControl;
		int middleX;
		int minimumTextWidth;
		/// <summary>
		/// Copied from DefaultMinimumHeight when the item is made, so changing the static later
		/// affects only items made afterwards.
		/// </summary>
		int minimumHeight = DefaultMinimumHeight;

		public FNItem(FNCanvas canvas, string name, string title) : base(canvas, name)
		{
			titleLabel = new FNLabel(canvas, name + "Title", title) { TextColor = DefaultTextColor };
			Add(titleLabel);
			textLabel = new FNLabel(canvas, name + "Text") { TextColor = DefaultTextColor };
			Add(textLabel);
			Height = minimumHeight;
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		public FNLabel TitleLabel { get { return titleLabel; } }

		/// <summary>
		/// The value text shown after the middle control.
		/// </summary>
		public string Text
		{
			get { return textLabel.Text; }
			set { textLabel.Text = value; }
		}

		public FNControl MiddleControl
		{
			get { return middleControl; }
			// Replace removes the old control from the children and adds the new one; setting null
			// just clears the slot.
			set { middleControl = Replace(middleControl, value); }
		}

		public FNControl RightControl
		{
			get { return rightControl; }
			set { rightControl = Replace(rightControl, value); }
		}

		public int MiddleX
		{
			get { return middleX; }
			set
			{
				middleX = value;
				SetNeedsRefresh();
			}
		}

		public int MinimumTextWidth
		{
			get { return minimumTextWidth; }
			set
			{
				minimumTextWidth = value;
				SetNeedsRefresh();
			}
		}

		public int MinimumHeight
		{
			get { return minimumHeight; }
			set
			{
				minimumHeight = value;
				SetNeedsRefresh();
			}
		}

		public event EventHandler ValueChanged;

		public void FireValueChanged()
		{
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}

		FNControl Replace(FNControl old, FNControl control)
		{
			if (old != null)
				Remove(old);
			if (control != null)
				Add(control);
			return control;
		}

		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				// The height counts every child, labels included: with minimum 44 and a 60-tall
				// right control the row is 60, and each part is centred at (60 - its height) / 2.
				int height = minimumHeight;
				foreach (var control in controls)
					height = Math.Max(height, control.Height);
				Height = height;
				titleLabel.Location = new Point(DefaultPadding, (height - titleLabel.Height) / 2);
				int right = Width - DefaultPadding;
				if (rightControl != null)
				{
					rightControl.Location = new Point(right - rightControl.Width, (height - rightControl.Height) / 2);
					right = rightControl.X - DefaultSpacing;
				}
				// An empty value takes no room. Otherwise MinimumTextWidth reserves space: in a
				// row 400 wide with padding 10, a 50-wide right control sits at 340 and right
				// becomes 334; a 30-wide text with minimum 80 goes to 254, and right becomes 248.
				if (textLabel.Text.Length > 0)
				{
					int textWidth = Math.Max(textLabel.Width, minimumTextWidth);
					textLabel.Location = new Point(right - textWidth, (height - textLabel.Height) / 2);
					right -= textWidth + DefaultSpacing;
				}
				if (middleControl != null)
				{
					// A MiddleX of 0 or below places the control after the title; its width stops
					// at the value text and is clamped to 0 when the two overlap.
					int x = middleX > 0 ? middleX : titleLabel.Right + DefaultSpacing;
					middleControl.Frame = new Rectangle(x, (height - middleControl.Height) / 2, Math.Max(0, right - x), middleControl.Height);
				}
				base.Refresh(force);
			}
		}
	}
}
