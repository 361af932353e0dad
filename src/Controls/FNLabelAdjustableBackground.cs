using System.Drawing;
using IxlaRel.OpenGL.Shared;

namespace IxlaRel.OpenGL.UI.Controls
{
    /// <summary>
    /// A label with margins around it; the background fills the label plus the margins, all scaled
    /// by Zoom.
    /// </summary>
    public class FNLabelAdjustableBackground : FNControl
    {
        // inner text label
        FNLabel label;

        // margins added to the label to get the size of this control
        int marginTop;
        int marginBottom;
        int marginLeft;
        int marginRight;
        /// <summary>
        /// Holds the margins already scaled by Zoom; the raw values above are kept unscaled so that
        /// later zoom changes do not compound.
        /// </summary>
        Size marginSize;

        public enum Margin { Top, Bottom, Left, Right }

        /// <summary>
        /// Create an FNLabelAdjustableBackground control.
        /// </summary>
        /// <param name="canvas">The canvas the control is added to.</param>
        /// <param name="name">The control name.</param>
        /// <param name="zoom">The zoom scale to apply to this control.</param>
        /// <param name="marginTop">The top margin</param>
        /// <param name="marginBottom">The bottom margin</param>
        /// <param name="marginLeft">The left margin</param>
        /// <param name="marginRight">The right margin</param>
        /// <param name="text">Initial text string to display in the control.</param>
        public FNLabelAdjustableBackground(FNCanvas canvas, string name, float zoom = 1.0f, int marginTop = 0, int marginBottom = 0, int marginLeft = 0, int marginRight = 0, string text = "")
            : base(canvas, name)
        {
            label = new FNLabel(canvas, name, text);
            Add(label);

            this.marginTop = marginTop;
            this.marginBottom = marginBottom;
            this.marginLeft = marginLeft;
            this.marginRight = marginRight;

            // The background starts at the label's frame and is then resized to the label plus the
            // margins.
            background = new FNRectangle(label.Frame, 0, Color.Transparent);
            // Setting Zoom runs UpdateSize, which reads background, so the background is created
            // first.
            Zoom = zoom;
            UpdateMargins();
            
            // UpdateMargins already resized through the Margins setter; this call repeats it so
            // the size holds even if no setter ran.
            UpdateSize();
        }

        /// <summary>
        /// Update the size of the label based on the size its current text and its margins.
        /// </summary>
        void UpdateSize()
        {
            // Example: a 100x20 label with margins left 4, right 6, top 2, bottom 2 at zoom 1.5
            // gives 115x26.
            background.Size = label.Size + Margins;
            Size = background.Size;
        }

        void UpdateMargins()
        {
            // Each margin pair is summed before scaling and truncating, so 3+3 at zoom 1.5 gives
            // 9, not 4+4=8.
            Margins = new Size((int) ((marginLeft + marginRight) * Zoom), (int) ((marginTop + marginBottom) * Zoom));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (label != null)
                    label.Dispose();
                if (background != null)
                    background.Dispose();
            }
            // The references are cleared even when finalizing, and Refresh skips its work once
            // they are null.
            label = null;
            background = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refresh the label before laying it out.
        /// </summary>
        /// <param name="force">
        /// Only refresh if needsRefresh is true or force is true.
        /// </param>
        public override void Refresh(bool force = false)
        {
            if (needsRefresh || force)
            {
                if ((background != null) && (label != null))
                {
                    // The label is refreshed first, because its size after refresh drives the size
                    // of the background and the control.
                    label.Refresh (force);
                    UpdateSize();

                    background.Refresh (force);

                    // The label is offset by the scaled left and top margins, so any extra space
                    // from the right and bottom margins falls after it.
                    label.Location = new Point((int) (marginLeft * Zoom), (int) (marginTop * Zoom));

                    base.Refresh (force);
                }
            }
        }

        /// <summary>
        /// Set the zoom scale to apply to the label and the margins.
        /// </summary>
        public override float Zoom
        {
            get { return base.Zoom; }
            set 
            {
                // Zero or negative zoom is ignored and the previous scale is kept.
                if (value > 0)
                {
                    base.Zoom = value;
                    UpdateMargins();
                    UpdateSize();
                }
            }
        }

        /// <summary>
        /// Get or set the control margins.
        /// </summary>
        public Size Margins
        {
            get { return marginSize; }
            set
            {
                marginSize = value;
                UpdateSize();
            }
        }

        #region Label Proxy Properties - allow an FNLabelAdjustableBackground to be just like an FNLabel

        /// <summary>
        /// Get or set the text displayed by the label.
        /// </summary>
        public string Text
        {
            get { return label.Text; }
            // A text change can change the label size, so the background is resized immediately.
            set { label.Text = value; UpdateSize(); }
        }

        /// <summary>
        /// Get or set the font used to display the text.
        /// </summary>
        public FNFont Font
        {
            get { return label.Font; }
            set { label.Font = value; UpdateSize(); }
        }

        /// <summary>
        /// Get or set the color used for the text.
        /// </summary>
        public Color TextColor
        {
            get { return label.TextColor; }
            set { label.TextColor = value; }
        }

        /// <summary>
        /// Get or set the type of auto-sizing to be performed.
        /// </summary>
        public FNTextAutoSize AutoSize
        {
            get { return label.AutoSize; }
            set { label.AutoSize = value; }
        }

        public override Color BackgroundColor
        {
            get { return background.Color; }

            set { background.Color = value; }
        }
        #endregion

        /// <summary>
        /// The margin is changed by a delta and clamped to [min, max]. For example, left 5 with
        /// value -10 and min 0 gives 0.
        /// </summary>
        public void AddToMargin(int value, Margin m, int min = 0, int max = int.MaxValue)
        {
            if (m == Margin.Right)
            {
                // The addition can overflow int before the clamp runs, so for large values the
                // result wraps rather than saturating.
                marginRight += value;
                marginRight = ConstrainMargin(marginRight, min, max);
            }
            else if (m == Margin.Left)
            {
                marginLeft += value;
                marginLeft = ConstrainMargin(marginLeft, min, max);
            }
            else if (m == Margin.Top)
            {
                marginTop += value;
                marginTop = ConstrainMargin(marginTop, min, max);
            }
            else if (m == Margin.Bottom)
            {
                marginBottom += value;
                marginBottom = ConstrainMargin(marginBottom, min, max);
            }
            UpdateMargins();
            UpdateSize();
        }

        /// <summary>
        /// If min &gt; max, the value is clamped to min for values below min and to max otherwise.
        /// </summary>
        private int ConstrainMargin(int value, int min, int max)
        {
            if (value < min)
                return min;
            else if (value > max)
                return max;
            return value;
        }
    }
}
