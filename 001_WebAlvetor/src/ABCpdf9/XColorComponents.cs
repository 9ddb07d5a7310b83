/*
 * A list of doubles that mirrors an XColor's native components and writes each insert, replace,
 * remove or clear back into that color, then notifies it without asking it to rebuild the list.
 * mColor being null acts as a switch that turns this write-back off, both while Refresh reloads
 * the list from the color and while a change notification runs.
 */
#region Using directives

using System.Collections.ObjectModel;

#endregion

namespace WebAlvetor.ABCpdf9 {
	internal sealed class XColorComponents: Collection<double> {
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )] private XColor mColor;
		public XColorComponents(XColor color) {
			mColor = color;
			// The list starts filled with the color's current components.
			Refresh();
		}

		protected override void InsertItem(int index, double value) {
			base.InsertItem(index, value);
			if (mColor != null) {
				mColor.SetComponentCount(Count);
				// Inserting shifts later items, so every component from the index onward is
				// rewritten after the count grows.
				for (int i = index; i < Count; ++i) mColor.SetComponent(i, this[i]);
				OnColorChanged();
			}
		}

		protected override void SetItem(int index, double value) {
			base.SetItem(index, value);
			if (mColor != null) {
				mColor.SetComponent(index, value);
				OnColorChanged();
			}
		}

		protected override void RemoveItem(int index) {
			base.RemoveItem(index);
			if (mColor != null) {
				mColor.SetComponentCount(Count);
				for (int i = index; i < Count; ++i) mColor.SetComponent(i, this[i]);
				OnColorChanged();
			}
		}

		protected override void ClearItems() {
			base.ClearItems();
			if (mColor != null) {
				mColor.SetComponentCount(0);
				OnColorChanged();
			}
		}
    private void OnColorChanged()
		{
			if (mColor == null) return;
			XColor oldColor = mColor;
			try {
				// With mColor null, list edits made by change handlers are not written back.
				mColor = null;
				oldColor.OnChanged(false);
			} finally {
				mColor = oldColor;
			}
		}
    public void Refresh()
    {
      XColor original = mColor;
      try {
        // Clearing mColor stops Clear and Add from writing back while the list is refilled from
        // the native values.
        mColor = null;
        Clear();
        int n = original.GetComponentCount();
        for (int i = 0; i < n; ++i) Add(original.GetComponent(i));
      } finally {
        mColor = original;
      }
    }
    public void Resize(int count)
    {
      // The native count is set first and the list is then reloaded, so new slots take whatever
      // values the native color gives them.
      mColor.SetComponentCount(count);
      Refresh();
    }
	}
}
