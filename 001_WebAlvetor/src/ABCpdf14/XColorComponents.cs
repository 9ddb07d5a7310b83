/*
 * Keeps a list of doubles in step with the components of an XColor. Each insert, set, remove or
 * clear changes the list, writes the result to the color and then raises the color's OnChanged.
 * Refresh works the other way and reloads the list from the color.
 */
namespace WebAlvetor.ABCpdf14 {
using System.Collections.ObjectModel;
using System.Diagnostics;

// ----------------------------------------------------------------------
internal sealed class XColorComponents : Collection<double> {
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private XColor	owner;

	// ------------------------------------------------------------------
	public XColorComponents(XColor color) {
		owner = color;
		// Loads the color's current components, so the list starts out matching it.
		Refresh();
	}

	// ------------------------------------------------------------------
	protected override void InsertItem(int index, double value) {
		base.InsertItem(index, value);
		if (owner != null) {
			owner.SetComponentCount(Count);
			// Items after the index have shifted, so each one is rewritten. For example, inserting
			// x at 1 into [a,b,c] sets the count to 4 and rewrites slots 1 to 3 as x, b and c.
			for (int j = index; j < Count; j++) {
				owner.SetComponent(j, base[j]);
			}
			Fire();
		}
	}

	// ------------------------------------------------------------------
	protected override void SetItem(int index, double value) {
		base.SetItem(index, value);
		if (owner != null) {
			owner.SetComponent(index, value);
			Fire();
		}
	}

	// ------------------------------------------------------------------
	protected override void RemoveItem(int index) {
		base.RemoveItem(index);
		if (owner != null) {
			owner.SetComponentCount(Count);
			for (int j = index; j < Count; j++) {
				owner.SetComponent(j, base[j]);
			}
			Fire();
		}
	}

	// ------------------------------------------------------------------
	protected override void ClearItems() {
		base.ClearItems();
		if (owner != null) {
			owner.SetComponentCount(0);
			Fire();
		}
	}

	// ------------------------------------------------------------------
	private void Fire() {
		if (owner != null) {
			XColor temp = owner;
			try {
				// The owner is cleared during OnChanged so that, if the callback reloads this
				// list, those changes are not pushed back to the color or fired again.
				owner = null;
				temp.OnChanged(false);
			} finally {
				owner = temp;
			}
		}
	}

	// ------------------------------------------------------------------
	public void Refresh() {
		XColor temp = owner;
		try {
			// With the owner cleared, Clear and Add below only change the list and neither write
			// to the color nor fire.
			owner = null;
			Clear();
			int j = temp.GetComponentCount();
			for (int i = 0; i < j; i++) {
				Add(temp.GetComponent(i));
			}
		} finally {
			owner = temp;
		}
	}

	// ------------------------------------------------------------------
	public void Resize(int count) {
		// The color sets the new values, and the list is then rebuilt from it.
		owner.SetComponentCount(count);
		Refresh();
	}
}
}
