using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Automation
{
	/// <summary>
	/// The accessibility view of a slider, made while the canvas has automation enabled.
	/// </summary>
	public class FNSliderVirtualView
	{
		public FNSliderVirtualView(FNSlider slider)
		{
			Slider = slider;
		}

		public FNSlider Slider { get; }
	}

	/// <summary>
	/// The accessibility view of a scroll area, made while the canvas has automation enabled.
	/// </summary>
	public class FNScrollAreaVirtualView
	{
		public FNScrollAreaVirtualView(FNScrollArea scrollArea)
		{
			ScrollArea = scrollArea;
		}

		public FNScrollArea ScrollArea { get; }
	}
}
