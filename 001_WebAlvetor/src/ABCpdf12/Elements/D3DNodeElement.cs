using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Element that represents a 3D node dictionary
	/// </summary>
	public class D3DNodeElement: Element {

		#region generated-member-statics
		
		private static class Statics
		{
			/// <summary>
			/// Set nowhere in this class.
			/// </summary>
			public static Element.Factory DataFactory;
		}
		
		#endregion generated-member-statics

		#region generated-member-fields
		
		/// <summary>
		/// Lazily filled caches for the element-valued and array entries. ClearCache resets all
		/// four.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryInstance;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RenderModeElement mEntryRM;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryM;
		
		#endregion generated-member-fields

		#region generated-constructors-initialisation_element
		
		/// <summary>
		/// Constructor for a new instance
		/// </summary>
		public D3DNodeElement() : base() {
			
		}
		
		/// <summary>
		/// Constructor for an existing entry
		/// </summary>
		public D3DNodeElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf12.am.bkj(1512992882)); // "Changing atom type"
		}

		/// <summary>
		/// Constructor for an existing entry
		/// </summary>
		public D3DNodeElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf12.am.bkj(1512992830)); // "Changing type"
		}
		/// <summary>
		/// Constructor for new element
		/// </summary>
		public D3DNodeElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region generated-assign-new
		
		/// <summary>
		/// Assign existing atom and host
		/// </summary>
		///
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		#region generated-clone-element
		
		/// <summary>
		/// Clone an element
		/// </summary>
		///
		public override object Clone() {
			return Clone<D3DNodeElement>(this, Indirect);
		}
		#endregion
		#region generated-entries-require
		
		internal override void GetRequiredEntries(List<string> entries) {
 			base.GetRequiredEntries(entries);
			// N and Instance are required, yet validation only reports a missing N; a missing
			// Instance passes.
			entries.AddRange(new string[]{WebAlvetor.ABCpdf12.am.bkj(1512993842),WebAlvetor.ABCpdf12.am.bkj(1512998352)});
		}
		#endregion
		#region generated-entry-version
		
		/// <summary>
		/// Version entry was introduced to PDF
		/// </summary>
		///
		public override PDFVersion GetEntryVersion(string entry) {
			// Type, N, O, V and M map to PDF10, so only Instance,
			// Data and RM report a later version.
			var baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.None)
				return baseVersion;
			switch (entry) {
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512978064): // Type
				return PDFVersion.PDF10;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512993842): // N
				return PDFVersion.PDF10;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998352): // Instance
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998307): // Data
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998334): // RM
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512994265): // O
				return PDFVersion.PDF10;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512991402): // V
				return PDFVersion.PDF10;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512994750): // M
				return PDFVersion.PDF10;
			default:
				return baseVersion;
			}
		}
		#endregion
		#region generated-validation
		
		/// <summary>
		/// Validate element
		/// </summary>
		///
		public override void Validate(Validation validation) {
			try {
			if (!validation.Start(this))
				return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512978064)); // Type
			var entryType = EntryType;
			// Only a Type other than 3DNODE is reported; a missing Type passes.
			if (entryType != WebAlvetor.ABCpdf12.am.bkj(1512998327) && entryType != null) // 3DNODE
				validation.ReportIncorrectEntryValue(entryType);
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512993842)); // N
			var entryN = EntryN;
			if (entryN == null)
				validation.ReportMissingRequiredEntry();
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998352)); // Instance
			var entryInstance = EntryInstance;
			if (entryInstance != null) {
				if (entryInstance.Ref == null && ValidationContext != null)
					ValidationContext.ReportNotIndirectObject();
				entryInstance.Validate(validation);
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998307)); // Data
			var entryData = EntryData;
			// A string Data value is read but not checked beyond that. Both string and stream
			// values are then validated as elements.
			if (entryData != null && entryData.Atom is StringAtom) {
				var entryDataString = ((StringAtom)entryData.Atom).Text;
			}
			if (entryData != null && entryData != null) {
				entryData.Validate(validation);
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998334)); // RM
			var entryRM = EntryRM;
			if (entryRM != null) {
				entryRM.Validate(validation);
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512994265)); // O
			var entryO = EntryO;
			// O must be within 0 to 1 when present. A null O compares false both ways and is not
			// reported.
			if (entryO < 0) {
				validation.ReportIncorrectEntryValue(entryO.ToString());
			}
			if (entryO > 1) {
				validation.ReportIncorrectEntryValue(entryO.ToString());
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512991402)); // V
			var entryV = EntryV;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512994750)); // M
			var entryM = EntryM;
			if (entryM != null) {
				var entryMCardinality = entryM.Count;
				// M must hold exactly 12 numbers. Its items are only read, with no range checks.
				if (entryMCardinality != 12) {
					validation.ReportIncorrectNumberOfEntries(12, entryMCardinality);
				}
				try {
				mEntryM.ValidationContext = ValidationContext;
				for (var iEntryM = 0; iEntryM != entryMCardinality; iEntryM++) {
					var entryMItem = entryM[iEntryM];
				}
				}
				finally {
				mEntryM.ValidationContext = null;
				}
			}
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region generated-entry-properties
		
		/// <summary>
		/// Get or set the Type entry
		/// </summary>
		public string EntryType
		{
			get {
				return GetName(WebAlvetor.ABCpdf12.am.bkj(1512978064)); // "Type"
			}
			set {
				SetName(WebAlvetor.ABCpdf12.am.bkj(1512978064), value); // "Type"
			}
		}
		/// <summary>
		/// Get or set the N entry
		/// </summary>
		public string EntryN
		{
			get {
				return GetString(WebAlvetor.ABCpdf12.am.bkj(1512993842)); // "N"
			}
			set {
				SetString(WebAlvetor.ABCpdf12.am.bkj(1512993842), value); // "N"
			}
		}
		/// <summary>
		/// Get or set the Instance entry
		/// </summary>
		public RichMediaInstanceElement EntryInstance
		{
			get {
				if (mEntryInstance == null)
					mEntryInstance = GetElement<RichMediaInstanceElement>(WebAlvetor.ABCpdf12.am.bkj(1512998352), true); // "Instance"
				return mEntryInstance;
			}
			set {
				mEntryInstance = SetElement<RichMediaInstanceElement>(WebAlvetor.ABCpdf12.am.bkj(1512998352), true, value); // "Instance"
			}
		}
		/// <summary>
		/// Get or set the Data entry
		/// </summary>
		public Element EntryData
		{
			get {
				// Data may be a string or a stream. The atom is resolved so an indirect reference
				// is classified by what it points to, but the string case wraps the unresolved
				// atom.
				if (mEntryData == null) {
					var atom = DictAtom[WebAlvetor.ABCpdf12.am.bkj(1512998307)]; // "Data"
					var resolved = Host.Resolve(atom);
					// A missing or unresolvable Data leaves the cache null, so the next read tries
					// again.
					if (resolved != null) {
						if (resolved is StringAtom) {
							mEntryData = new Element(atom, Host);
						}
						else {
							mEntryData = GetElement<StreamElement>(WebAlvetor.ABCpdf12.am.bkj(1512998307), true); // "Data"
						}
					}
				}
				return mEntryData;
			}
			set {
				// A string value is written as a direct entry (false), and a stream or any other
				// element as an indirect one (true). A null value removes the entry.
				if (value != null && value.Atom is StringAtom) {
					mEntryData = SetElement<Element>(WebAlvetor.ABCpdf12.am.bkj(1512998307), false, ElementFactories.AutodetectFactory, value); // "Data"
				}
				else if (value is StreamElement)  {
					mEntryData = SetElement<StreamElement>(WebAlvetor.ABCpdf12.am.bkj(1512998307), true, null, value as StreamElement); // "Data"
				}
				else if (value != null)  {
					mEntryData = SetElement<Element>(WebAlvetor.ABCpdf12.am.bkj(1512998307), true, ElementFactories.AutodetectFactory, value); // "Data"
				}
				else  {
					mEntryData = SetElement<Element>(WebAlvetor.ABCpdf12.am.bkj(1512998307), false, null, null); // "Data"
				}
			}
		}
		/// <summary>
		/// Get or set the RM entry
		/// </summary>
		public RenderModeElement EntryRM
		{
			get {
				if (mEntryRM == null)
					mEntryRM = GetElement<RenderModeElement>(WebAlvetor.ABCpdf12.am.bkj(1512998334), false); // "RM"
				return mEntryRM;
			}
			set {
				mEntryRM = SetElement<RenderModeElement>(WebAlvetor.ABCpdf12.am.bkj(1512998334), false, value); // "RM"
			}
		}
		/// <summary>
		/// Get or set the O entry
		/// </summary>
		public double? EntryO
		{
			get {
				return GetReal(WebAlvetor.ABCpdf12.am.bkj(1512994265)); // "O"
			}
			set {
				SetReal(WebAlvetor.ABCpdf12.am.bkj(1512994265), value); // "O"
			}
		}
		/// <summary>
		/// Get or set the V entry
		/// </summary>
		public bool? EntryV
		{
			get {
				return GetBool(WebAlvetor.ABCpdf12.am.bkj(1512991402)); // "V"
			}
			set {
				SetBool(WebAlvetor.ABCpdf12.am.bkj(1512991402), value); // "V"
			}
		}
		/// <summary>
		/// Get or set the M entry
		/// </summary>
		/// <remarks>
		/// Any entry exposed as IList<double> is implicitly converted to a 0-terminated array - the IList is copied as required.
		/// </remarks>
		public IList<double> EntryM
		{
			get {
				if (mEntryM == null)
					mEntryM = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512994750), false, AtomicTypes.Numbers); // "M"
				return mEntryM;
			}
			set {
				mEntryM = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512994750), AtomicTypes.Numbers, mEntryM, value); // "M"
			}
		}
		#endregion
		#region generated-clear-cache
		
		/// <summary>
		/// Clear indirect element cache
		/// </summary>
		public override void ClearCache() {
			// Clearing mEntryData also makes the next read resolve the string-or-stream choice
			// again.
			base.ClearCache();
			mEntryInstance = null;
			mEntryData = null;
			mEntryRM = null;
			mEntryM = null;
		}
		#endregion
	}
}
