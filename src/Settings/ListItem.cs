/*
 * Declares the accessory kinds and the normal, good or bad states used by settings list items.
 */
namespace IxlaRel.OpenGL.UI.Settings
{
	public enum FNAccessoryType
	{
		None,
		Check,
		Chevron,
		Delete,
		Edit,
		Settings,
		Add,
		Copy,
		Custom
	};

	public enum FNItemState
	{
		Normal,
		Good,
		Bad
	}
}
