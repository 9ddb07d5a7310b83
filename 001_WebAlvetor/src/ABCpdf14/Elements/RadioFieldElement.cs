/*
 * Wraps a radio button field dictionary and relies on the field wrapper for all entries and
 * checks.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	///		Radio button field dictionary.
	/// </summary>
	public class RadioFieldElement : FieldElement {
		/// <summary>
		/// All other constructors chain here, so Indirect is already true when Assign or Create
		/// runs. The relation constructor can still reset it with the Direct option.
		/// </summary>
		public RadioFieldElement() {
			Indirect = true;
		}

		public RadioFieldElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}

		public RadioFieldElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}

		public RadioFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == (CreationOptions.Indirect)) Indirect = true;
			if (options == (CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		#region Methods
		/// <summary>
		/// Clone passes this type and the current Indirect value to the generic helper.
		/// </summary>
		override public Object Clone() {
			return Clone<RadioFieldElement>(this, Indirect);
		}
		#endregion

		#region Caching
		override public void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
