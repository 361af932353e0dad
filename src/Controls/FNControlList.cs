using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace IxlaRel.OpenGL.UI.Controls
{
	/// <summary>
	/// The child controls of an owner (or a standalone list when the owner is null). Adding to an
	/// owned list moves the control there from its previous parent.
	/// </summary>
	public class FNControlList : Collection<FNControl>
	{
		readonly FNControl owner;

		public FNControlList(FNControl owner)
		{
			this.owner = owner;
		}

		public event EventHandler ListChanged;

		protected override void InsertItem(int index, FNControl item)
		{
			if (owner != null)
			{
				item.Parent?.Controls.Remove(item);
				index = Math.Min(index, Count);
				item.Parent = owner;
			}
			base.InsertItem(index, item);
			Changed();
		}

		protected override void RemoveItem(int index)
		{
			if (owner != null)
				this[index].Parent = null;
			base.RemoveItem(index);
			Changed();
		}

		/// <summary>
		/// Moves the control to the end of the list, where it is drawn last and touched first.
		/// </summary>
		public void BringToFront(FNControl control)
		{
			if (Items.Remove(control))
			{
				Items.Add(control);
				owner?.SetNeedsRefresh();
			}
		}

		public FNControl[] ToArray() => Items.ToArray();

		void Changed()
		{
			owner?.SetNeedsRefresh();
			ListChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
