/*
 * Input row whose field is an FNUIntInput, supplied through the CreateInput override that the base
 * constructor calls. Value reads and writes that field as an unsigned integer.
 */
using IxlaRel.OpenGL.UI.Controls;

namespace IxlaRel.OpenGL.UI.Settings
{
	public class FNUIntInputItem : FNInputItem
	{
		// Constructors and destructor.
		public FNUIntInputItem(FNCanvas canvas, string name, string title, int maxLength = 0, int x = 0, string[] units = null) : base(canvas, name, title, maxLength, x, units)
		{}
		
		public FNUIntInputItem(FNCanvas canvas, string name, string title) : base(canvas, name, title)
		{}
		
		// Custom uint input
		protected override FNTextInput CreateInput(string name)
		{
			return new FNUIntInput(canvas, name, 0);
		}

		public virtual uint Value
		{
			get
			{
				return UIntInput.Value;
			}
			set
			{
				// A refresh is requested only when the number actually changes.
				if (value != UIntInput.Value)
				{
					UIntInput.Value = value;
					SetNeedsRefresh();
				}
			}
		}
		/// <summary>
		/// The cast uses "as", so this is null whenever the input is not an FNUIntInput.
		/// </summary>
		public FNUIntInput UIntInput				{ get { return input as FNUIntInput; } }
	}
}
