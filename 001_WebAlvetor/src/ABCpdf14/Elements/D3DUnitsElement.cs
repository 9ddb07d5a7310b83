using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Wraps a units dictionary for 3D artwork. Assign only accepts a dictionary atom.
	/// </summary>
	public class D3DUnitsElement : Element {
		#region ctors
		/// <summary>
		/// Unlike the 3D stream element, nothing here sets Indirect, so it keeps whatever default
		/// the base class gives.
		/// </summary>
		public D3DUnitsElement() {
		}
		/// <summary>
		/// Construct an element from a atom/host.
		/// </summary>
		/// <param name="atom">The atom that defines the element.</param>
		/// <param name="host">The host that owns the element.</param>
		public D3DUnitsElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am._("System.ArgumentException_InvalidAtom"));
		}
		/// <summary>
		/// Construct an element from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object that defines the base info for this element</param>
		public D3DUnitsElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am._("System.ArgumentException_InvalidIndirectObject"));
		}
		/// <summary>
		/// Create an empty, indirect element, that shares the host of relation.
		/// </summary>
		/// <param name="relation">The element that this element will share a host with.</param>
		/// <param name="options">Options originally intended to control the direct/indirect nature of the object, but no longer used. Defaults to CreationOptions.Default.</param>
		public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the explicit Indirect and Direct options change the flag; Default leaves it
			// unchanged.
			if(options==CreationOptions.Indirect) Indirect = true;
			if(options==CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region methods
		public override bool Assign(Atom atom, IndirectObject host) {
			if(!base.Assign(atom,host)) return false;
			// The check is on the atom type, so any dictionary is accepted whatever keys it holds.
			return Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<D3DUnitsElement>(this,Indirect);
		}
		/// <summary>
		/// Every entry here reports PDF17Extension3 unless the base class already gives a version.
		/// Other keys return zero.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res = base.GetEntryVersion(entry);
			if(res!=0) return res;
			switch(entry) {
			case "TSm":
				res = PDFVersion.PDF17Extension3;
				break;
			case "TSn":
				res = PDFVersion.PDF17Extension3;
				break;
			case "TU":
				res = PDFVersion.PDF17Extension3;
				break;
			case "USm":
				res = PDFVersion.PDF17Extension3;
				break;
			case "USn":
				res = PDFVersion.PDF17Extension3;
				break;
			case "UU":
				res = PDFVersion.PDF17Extension3;
				break;
			case "DSm":
				res = PDFVersion.PDF17Extension3;
				break;
			case "DSn":
				res = PDFVersion.PDF17Extension3;
				break;
			case "DU":
				res = PDFVersion.PDF17Extension3;
				break;
			}
			return res;
		}
		/// <summary>
		/// Entries are read inside their own scopes so that conversion problems raised by the
		/// getters are reported against the right key. No values or ranges are checked beyond that.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				//entry TSm
				validation.Start("TSm");
				double? vTSm = EntryTSm;

				//entry TSn
				validation.Start("TSn");
				double? vTSn = EntryTSn;

				//entry TU
				validation.Start("TU");
				String vTU = EntryTU;

				//entry USm
				validation.Start("USm");
				double? vUSm = EntryUSm;

				//entry USn
				validation.Start("USn");
				double? vUSn = EntryUSn;

				//entry UU
				validation.Start("UU");
				String vUU = EntryUU;

				//entry DSm
				validation.Start("DSm");
				double? vDSm = EntryDSm;

				//entry DSn
				validation.Start("DSn");
				double? vDSn = EntryDSn;

				//entry DU
				validation.Start("DU");
				String vDU = EntryDU;

			} catch(Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region properties
		///<summary>Scaling factor between this unit and 3D artwork.</summary>
		public double? EntryTSm { get { return GetReal("TSm"); } set { SetReal("TSm",value); } }
		///<summary>Scaling factor between this unit and 3D artwork.</summary>
		public double? EntryTSn { get { return GetReal("TSn"); } set { SetReal("TSn",value); } }
		///<summary>Translation unit.</summary>
		public String EntryTU { get { return GetString("TU"); } set { SetString("TU",value); } }
		///<summary>Scaling factor between this unit and 3D artwork.</summary>
		public double? EntryUSm { get { return GetReal("USm"); } set { SetReal("USm",value); } }
		///<summary>Scaling factor between this unit and 3D artwork.</summary>
		public double? EntryUSn { get { return GetReal("USn"); } set { SetReal("USn",value); } }
		///<summary>Rotation unit.</summary>
		public String EntryUU { get { return GetString("UU"); } set { SetString("UU",value); } }
		///<summary>Scaling factor between this unit and 3D artwork.</summary>
		public double? EntryDSm { get { return GetReal("DSm"); } set { SetReal("DSm",value); } }
		///<summary>Scaling factor between this unit and 3D artwork.</summary>
		public double? EntryDSn { get { return GetReal("DSn"); } set { SetReal("DSn",value); } }
		///<summary>Distance unit.</summary>
		public String EntryDU { get { return GetString("DU"); } set { SetString("DU",value); } }
		/// <summary>
		/// This type caches no entries, so only the base cache needs clearing.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
