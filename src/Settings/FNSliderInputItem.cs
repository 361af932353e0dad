/*
 * Settings row that pairs a slider, its middle control, with an editable number box, its right
 * control. The box is a private SliderTextInput: a bordered text input with an optional side
 * label. Moving the slider rewrites the box through SetText and fires the item's value-changed
 * event. Each focus change of the box parses its text as an integer, clamps it to the slider
 * range, moves the slider and rewrites the text. SetLabels adds min and max captions under the
 * slider, and Refresh places them after the base layout.
 */
using System;
using System.Drawing;
using IxlaRel.OpenGL.UI.Controls;
using Math = System.Math;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNSliderInputItem : FNItem
	{
		/// <summary>
		/// Used when the constructor receives a non-positive minimumTextWidth; the result is also
		/// passed to the box as its minimum width.
		/// </summary>
		public static int DefaultMinimumTextWidth				= FNCanvas.Scale(50);
		/// <summary>
		/// Minimum row height once SetLabels adds captions, never less than
		/// FNItem.DefaultMinimumHeight.
		/// </summary>
		public static int DefaultMinimumHeightWithLabels		= FNCanvas.Scale(60);

		// Class for a bordered text input with an optional label beside it.
		private class SliderTextInput : FNControl
		{
			public static int DefaultBorderWidth				= 1;

			// Borders and focus.
			private FNBorder border;
			private FNControl borderControl;
			
			// Controls.
			private FNTextInput textInput;
			private FNLabel textLabel;
			
			// Properties.
			private int minimumWidth;
			
			// Constructors.
			public SliderTextInput(FNCanvas canvas, string name, string text, int textInputWidth, EventHandler focusChanged
				, string labelText = "", int minimumWidth = 0) : base(canvas, name)
			{
				this.minimumWidth = minimumWidth;

				textInput = new FNTextInput(canvas, "borderTextInput", text);
				textInput.VerticalScrollBarVisibility = FNScrollBarVisibility.Never;
				textInput.loseFocusOnEnter = true;
				textInput.Wrap = FNWrapType.None;
				textInput.Width = textInputWidth;
				textInput.TextColor = Color.Black;
				// The owner's callback is attached to the inner input's focus change, so the owner
				// is told when editing starts or ends.
				textInput.FocusChanged += focusChanged;
				Add(textInput);
				
				textLabel = FNUtils.CreateLabel(canvas, "textLabel", labelText, FNTextAutoSize.WidthHeight, false, false, false);
				textLabel.TextColor = Color.Black;
				Add(textLabel);

				// Set up the border control, to draw the border.
				borderControl = new FNControl(canvas, "borderControl");
				borderControl.PassThrough = true;
				Add(borderControl);
				border = new FNBorder(borderControl, DefaultBorderWidth, Color.FromArgb(147, 150, 153));
				border.SetWidth(2 * DefaultBorderWidth, 2 * DefaultBorderWidth, DefaultBorderWidth, DefaultBorderWidth);
				// The paddings are assigned first, because the border box is sized from them.
				LeftPadding = border.LeftWidth;
				TopPadding = border.TopWidth;
				// The border box is the left padding, plus the left and right border widths, plus
				// the input width. For example, padding 2, borders 2 and 2, and input 40 give 46.
				// The input is later placed at padding plus left border inside it.
				borderControl.Width = LeftPadding + border.LeftWidth + border.RightWidth + textInput.Width;
				borderControl.Height = TopPadding + border.TopWidth + border.BottomWidth + textInput.Height;
				
				CanFocus = true;
				// The initial frame is just the input's size; Refresh later sets Width and Height
				// from the border box and the label.
				Frame = new Rectangle(Point.Empty, new Size(textInput.Width, textInput.Height));
			}
			
			// Public properties.
			public override bool HasFocus
			{
				get
				{
					// Focus is reported when either the inner input or the wrapper itself holds
					// it.
					if (textInput.HasFocus)
					{
						return true;
					}
					return base.HasFocus;
				}
				
				set
				{
					// Focus is offered to the input first, and the wrapper takes focus itself only
					// if the input did not accept it. Clearing removes focus from the input when
					// it has it, otherwise from the wrapper.
					if (value)
					{
						textInput.HasFocus = true;
						if (!textInput.HasFocus)
						{
							base.HasFocus = true;
						}
					}
					else if (textInput.HasFocus)
					{
						textInput.HasFocus = false;
					}
					else
					{
						base.HasFocus = false;
					}
				}
			}
			
			// Public methods.
			public override void HandleTouchInput(FNTouchInput input)
			{
				// Touches received by the wrapper are handed unchanged to the inner input.
				textInput.HandleTouchInput(input);
			}
			
				public override void Refresh(bool force = false)
			{
				if (needsRefresh || force)
				{
					base.Refresh(force);
				
					Width = borderControl.Width;
					if (!String.IsNullOrEmpty(textLabel.Text))
					{
						textLabel.Refresh(force);
						// The label adds a quarter of the default padding plus its own width, and
						// the minimum width is applied after that. For example, box 46, padding 20
						// and label 30 give 46 + 5 + 30 = 81, raised to 100 if minimumWidth is
						// 100.
						Width = Width + (FNItem.DefaultPadding / 4) + textLabel.Width;
					}
					Width = minimumWidth > Width ? minimumWidth : Width;
					Height = borderControl.Height;
					
					int x = LeftPadding + border.LeftWidth;
					int y = TopPadding + border.TopWidth;
					textInput.Location = new Point(x, y);

					x = borderControl.Right + FNItem.DefaultPadding / 4;
					// The label is centred vertically on the input; an input 30 high and a label
					// 20 high put the label 5 below the input's top.
					textLabel.Location = new Point(x, y + (textInput.Height - textLabel.Height) / 2);
				}
			}

			// Left padding value
			protected int leftPadding;
			public int LeftPadding
			{
				get
				{
					return leftPadding;
				}
				
				set
				{
					leftPadding = value;
					// This only requests a refresh; borderControl keeps the size computed in the
					// constructor.
					SetNeedsRefresh();
				}
			}

			// Top padding value
			protected int topPadding;
			public int TopPadding
			{
				get
				{
					return topPadding;
				}
				
				set
				{
					topPadding = value;
					SetNeedsRefresh();
				}
			}
			
			public void SetPadding(int padding)
			{
				// Both backing fields are written directly, so a single refresh request covers
				// both.
				leftPadding = padding;
				topPadding = padding;
				SetNeedsRefresh();
			}
			
			public void SetPadding(int leftPadding, int topPadding)
			{
				this.leftPadding = leftPadding;
				this.topPadding = topPadding;
				SetNeedsRefresh();
			}

			public FNTextInput TextInput				{ get { return textInput; } }
			public FNLabel TextLabel					{ get { return textLabel; } }

			/// <summary>
			/// The border is drawn after the base content, so it lies over the input's edges.
			/// </summary>
			public override void DrawOver(FNDrawState drawState)
			{
				// Do the base drawing.
				base.DrawOver(drawState);
				
				// Draw the border.
				border.Draw(canvas.ModelViewMatrix);
			}
		}
		public delegate string GetPositionStringDelegate(float position);
		/// <summary>
		/// Optional formatter for the displayed position. When it is null, the position is shown
		/// with two decimals ("n2"), for example 0.5 as 0.50 under an English culture.
		/// </summary>
		public GetPositionStringDelegate GetPositionString						= null;

		// Padding.
		protected int leftPadding;
		protected int topPadding;

		// Controls.
		protected FNLabel minLabel;
		protected FNLabel maxLabel;
		private FNSlider slider;
		private SliderTextInput sliderTextInput;

		// Constructors and destructor.
		public FNSliderInputItem(FNCanvas canvas, string name, string title,
										int minimumTextWidth = 0,
										bool showChanges = false,
										float minPosition = 0.0f,
										float maxPosition = 1.0f,
										float position = 0f,
										float increment = 1f,
										string labelText = ""
										) : base(canvas, name, title)
		{
			// Create the minimum label text width
			MinimumTextWidth = minimumTextWidth > 0 ? minimumTextWidth : DefaultMinimumTextWidth;
			
			// Create the slider directly so we can add the labels.
			slider = new FNSlider(canvas, name, true, minPosition, maxPosition, position, increment);
			slider.FocusLine.Color = Color.Black;
			slider.PositionChanged += HandlePositionChanged;
			// With showChanges, the box also updates on PositionChanging as well as on
			// PositionChanged.
			if (showChanges)
			{
				slider.PositionChanging += HandlePositionChanged;
			}
			MiddleControl = slider;

			// Create the text input
			// Set up the layout.
			sliderTextInput = new SliderTextInput(canvas, "textInput", null, FNCanvas.Scale(40), HandleTextInputChanged, labelText, MinimumTextWidth);
			RightControl = sliderTextInput;
			InputTypes = FNInputType.Tab;
			// Runs last because it needs both the slider and the box to exist, and it fills the
			// box with the starting position.
			SetText();
		}
		
		// open control functions
		public override void Refresh(bool force = false)
		{
			if (needsRefresh || force)
			{
				base.Refresh(force);

				// Position the labels, if any.
				if (minLabel != null)
				{
					// The slider is moved up by half a caption line plus spacing to make room
					// below it. The captions then sit DefaultSpacing under the slider, with min
					// flush left and max flush right with the slider ends.
					Slider.Y -= (minLabel.Font.Height + DefaultSpacing) / 2;
					minLabel.Location = new Point(Slider.X, Slider.Bottom + DefaultSpacing);
					maxLabel.Location = new Point(Slider.Right - maxLabel.Width, Slider.Bottom + DefaultSpacing);
				}
			}	
		}	

		// Public properties.
		public float Value
		{
			get
			{
				return Slider.Position;
			}
			
			set
			{
				// SetText is called explicitly, so the box matches the new value whether or not
				// the slider raises a position event.
				Slider.Position = value;
				SetText();
			}
		}
		
		/// <summary>
		/// The slider is read back from MiddleControl with a cast, so putting any other control
		/// type in MiddleControl makes this getter throw.
		/// </summary>
		public FNSlider Slider						{ get { return (FNSlider)MiddleControl; } }
		public FNTextInput TextInput				{ get { return sliderTextInput.TextInput; } }
		
		// Public methods.
		public void SetLabels(string minText, string maxText)
		{
			// The first call creates and adds both captions, raises the minimum height and
			// requests layout. Later calls only replace the caption texts.
			if (minLabel == null)
			{
				minLabel = FNUtils.CreateLabel(canvas, "minLabel", minText, false);
				minLabel.TextColor = DefaultTextColor;
				Add(minLabel);
				maxLabel = FNUtils.CreateLabel(canvas, "maxLabel", maxText, false);
				maxLabel.TextColor = DefaultTextColor;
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
			TextInput.Text = GetPositionString != null ? GetPositionString(Slider.Position) : Slider.Position.ToString("n2");
		}
		
		// Event handlers.
		private void HandlePositionChanged(object sender, EventArgs e)
		{
			SetText();
			FireValueChanged();
		}

		private void HandleTextInputChanged(object sender, EventArgs e)
		{
			int output;
			// Only whole numbers parse, so the default "n2" text such as 2.00 fails here and is
			// simply rewritten. A parsed value is clamped to the range: with a range of 0 to 10,
			// 15 becomes 10 and -3 becomes 0.
			if (int.TryParse(TextInput.Text, out output))
			{
				if (output < slider.MinPosition)
					output = (int)slider.MinPosition;
				else if (output > slider.MaxPosition)
					output = (int)slider.MaxPosition;
					
				// The slider position is assigned only when it differs from the entered number.
				if (Slider.Position != output)
				{
					Slider.Position = output;
				}
				
				SetText();
			}
			else
			{
				// Text that does not parse is replaced with the current slider position.
				SetText();
			}
		}
	}
}
