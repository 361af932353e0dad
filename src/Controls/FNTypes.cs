/*
 * Declares option enums for text controls. Alignment and auto-size are bit flags meant to be
 * combined, while wrapping, zoom, input and keyboard types each hold a single choice.
 */
using System;

namespace IxlaRel.OpenGL.UI.Controls
{
	[Flags]
	public enum FNTextAlignment
	{
		Left =				0x01,
		Center =			0x02,
		Right =				0x04,
		Top =				0x10,
		Middle =			0x20,
		Bottom =			0x40,

		/// <summary>
		/// Horizontal and Vertical are masks: ANDing an alignment with Horizontal keeps only its
		/// left, center or right bit. For example, MiddleRight (0x24) &amp; Horizontal gives Right
		/// (0x04).
		/// </summary>
		Horizontal =		0x0F,
		Vertical =			0xF0,

		TopLeft =			Left | Top,
		MiddleLeft =		Left | Middle,
		BottomLeft =		Left | Bottom,
		TopCenter =			Center | Top,
		MiddleCenter =		Center | Middle,
		BottomCenter =		Center | Bottom,
		TopRight =			Right | Top,
		MiddleRight =		Right | Middle,
		BottomRight =		Right | Bottom,
	};

	[Flags]
	public enum FNTextAutoSize
	{
		None = 			0x00,
		Width =			0x01,
		Height =		0x02,
		WidthHeight =	0x03
	};

	public enum FNWrapType
	{
		None,
		Ellipsis,
		Character,
		Word
	};

	public enum FNZoomType
	{
		None,
		Fit,
		Fill
	};

	public enum FNTextInputType
	{
		Text,
		SignedInt,
		UnsignedInt
	};

	public enum FNTextInputKeyboardType
	{
		Default,
		Email,
		Number
	};

	public delegate void InputEventHandler(object sender, InputEventArgs e);
}

namespace IxlaRel.OpenGL.UI.RealWearSupport
{
	public enum TextOrientation
	{
		Top,
		Right,
		Bottom,
		Left
	};
}
