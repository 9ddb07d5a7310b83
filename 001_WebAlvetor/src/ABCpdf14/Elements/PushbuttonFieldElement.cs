/*
 * Wraps a push button field dictionary, adding nothing to the field wrapper except its own type
 * for Clone.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	///		Push button field dictionary.
	/// </summary>
	public class PushbuttonFieldElement : FieldElement {
		/// <summary>
		/// Every constructor chains here, so the field is marked indirect before Assign or Create
		/// runs. Only the Direct option on the relation constructor turns that off.
		/// </summary>
		public PushbuttonFieldElement() {
			Indirect = true;
		}

		public PushbuttonFieldElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}

		public PushbuttonFieldElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}

		public PushbuttonFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == (CreationOptions.Indirect)) Indirect = true;
			if (options == (CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		#region Methods
		/// <summary>
		/// Clone goes through the generic helper, passing this type and the current Indirect value.
		/// </summary>
		override public Object Clone() {
			return Clone<PushbuttonFieldElement>(this, Indirect);
		}
		#endregion

		#region Caching
		override public void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
