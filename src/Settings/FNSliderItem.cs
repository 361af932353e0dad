/*
 * Settings row with a slider as its middle control; the slider's formatted position is shown as
 * the item's own Text. Every PositionChanged, and every PositionChanging when showChanges is set,
 * updates Text and fires the item's value-changed event. The constructor runs the same handler
 * once, so Text is filled at creation. Captions added by SetLabels are centred under the slider
 * ends on refresh.
 */
using System;
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;
using Math = System.Math;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNSliderItem : FNItem
	{
		public static int DefaultMinimumTextWidth				= FNCanvas.Scale(50);
		public static int DefaultMinimumHeightWithLabels		= FNCanvas.Scale(80);
		
		public delegate string GetPositionStringDelegate(float position);
		public GetPositionStringDelegate GetPositionString						= null;
		
		// Controls.
		protected FNLabel minLabel;
		protected FNLabel maxLabel;
		
		// Constructors and destructor.
		public FNSliderItem(FNCanvas canvas, string name, string title, int minimumTextWidth = 0, bool showChanges = false,
												float minPosition = 0.0f, float maxPosition = 1.0f) : base(canvas, name, title)
		{
			// Create the slider directly so we can add the labels.
			name = String.IsNullOrEmpty(name) ? "slider" : name + "Slider";
			// The slider always starts at position 0 with increment 1, whatever range is passed
			// in.
			FNSlider slider = new FNSlider(canvas, name, true, minPosition, maxPosition, 0.0f, 1.0f);
			slider.PositionChanged += HandlePositionChanged;
			if (showChanges)
			{
				slider.PositionChanging += HandlePositionChanged;
			}
			MiddleControl = slider;
			
			// Create the minimum text width.
			this.MinimumTextWidth = minimumTextWidth > 0 ? minimumTextWidth : DefaultMinimumTextWidth;
			// Called directly so that Text shows the starting position; this also fires
			// value-changed once from inside the constructor.
			HandlePositionChanged(this, EventArgs.Empty);
			
			slider.FocusLine.Color = Color.Black;
		}
		
		/// <summary>
		/// Unlike the main constructor, whose showChanges defaults to false, these overloads turn
		/// showChanges on.
		/// </summary>
		public FNSliderItem(FNCanvas canvas, string name, string title, int minimumTextWidth, float minPosition, float maxPosition)
				: this(canvas, name, title, minimumTextWidth, true, minPosition, maxPosition) {}
		
		public FNSliderItem(FNCanvas canvas, string name, string title, int minimumTextWidth) : this(canvas, name, title, minimumTextWidth, true, 0.0f, 1.0f) {}
		
		// Draws or refreshes the slider.
		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				base.Refresh(force);

				// Position the labels, if any.
				if (minLabel != null)
				{
					Slider.Y -= (minLabel.Font.Height + DefaultSpacing) / 2;
					// The caption centre lies half of spacing plus the taller caption's height
					// below the slider bottom. With bottom 100, spacing 8 and heights 16 and 20, y
					// is 100 + 14 = 114.
					int y = Slider.Bottom + (DefaultSpacing + Math.Max(minLabel.Height, maxLabel.Height)) / 2;
					// Centring half a caption width in from each slider end leaves the captions
					// flush with the ends.
					minLabel.Center = new Point(Slider.X + minLabel.Width / 2, y);
					maxLabel.Center = new Point(Slider.Right - maxLabel.Width / 2, y);
				}
			}
		}
		
		// Public properties.
		public float Value
		{
			get { return Slider.Position; }
			
			set
			{
				Slider.Position = value;
				SetText();
			}
		}
		
		public FNSlider Slider						{ get { return (FNSlider)MiddleControl; } }

		// Public methods.
		public void SetLabels(string minText, string maxText)
		{
			// The first call creates the captions centre-aligned and raises the minimum height.
			// Later calls only change their text.
			if (minLabel == null)
			{
				minLabel = FNUtils.CreateLabel(canvas, "minLabel", minText, false);
				minLabel.TextColor = DefaultTextColor;
				minLabel.Alignment = FNTextAlignment.Center;
				Add(minLabel);
				maxLabel = FNUtils.CreateLabel(canvas, "maxLabel", maxText, false);
				maxLabel.TextColor = DefaultTextColor;
				maxLabel.Alignment = FNTextAlignment.Center;
				Add(maxLabel);
				MinimumHeight = Math.Max(DefaultMinimumHeightWithLabels, FNItem.DefaultMinimumHeight);
				SetNeedsRefresh();
			}
			else
			{
				minLabel.Text = minText;
				maxLabel.Text = maxText;
			}
		}
		
		// Protected methods.
		protected virtual void SetText()
		{
			// Writes the formatted position to the item's Text, whereas the slider input item
			// writes it into its text box.
			Text = GetPositionString != null ? GetPositionString(Slider.Position) : Slider.Position.ToString("n2");
		}
		
		// Event handlers.
		private void HandlePositionChanged(object sender, EventArgs e)
		{
			SetText();
			FireValueChanged();
		}
	}
}
