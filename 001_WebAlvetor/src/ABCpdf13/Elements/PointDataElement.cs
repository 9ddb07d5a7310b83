using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wrapper class for PointDataElement.
	/// <para>Per PDF 2.0 specification annex E.</para>
	/// </summary>
	public class PointDataElement : Element {
		#region protected lazy loaded entries
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryNames;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryXPTS;
		#endregion
		#region constructors/destructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public PointDataElement() : base () {}
		/// <summary>
		/// Constructor. Creates element from passed atom.
		/// </summary>
		/// <param name="atom">inner dictionary atom</param>
		/// <param name="host">host indirect object</param>
		public PointDataElement(Atom atom, IndirectObject host) : this() { 
			// Assign rejects anything that is not a dictionary, so construction fails with an
			// exception instead of producing an unusable wrapper.
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom or host type.");
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">indirect dictionary object</param>
		public PointDataElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Incorrect indirect object type."); }
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="relation">related markup element</param>
		/// <param name="options">creation options</param>
		public PointDataElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// Only the explicit Indirect or Direct options change the default form, and this must
			// happen before Create builds the dictionary.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		#endregion
		/// <summary>
		/// Attempts to assign element to the specified atom.
		/// <para>There are two possible options for assigned atom - indirect dictionary or direct dictionary if not indirect only option has been set.</para>
		/// <para>If assignment fails it may be because element type is not compatible with actual atom dictionary type.</para>
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host indirect object</param>
		/// <returns>true if assignment succeeds</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <summary>
		/// Returns a clone of the Element.
		/// </summary>
		/// <returns>clone of the Element</returns>
		public override object Clone() {
			return Clone<PointDataElement>(this,Indirect);
		}
		/// <summary>
		/// Returns a list of required entry keys.
		/// <para>If after resync required entries are missing resync is regarded as incorrect.</para>
		/// </summary>
		/// <param name="entries">collection (list) of entry keys (names)</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// All four keys are required; a resync that leaves any of them missing is treated as
			// incorrect.
			entries.AddRange(new string[] {"Type","Subtype","Names","XPTS"});
		}
		/// <summary>
		/// Retrieves PDF version when specific entry has been added.
		/// </summary>
		/// <param name="entry">entry key</param>
		/// <returns>PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=PDFVersion.NotSet) return result;
			switch (entry) {
				case "Type":
				case "Subtype":
				case "Names":
				case "XPTS":
				// Every entry of this dictionary dates from the same extension level, so all four
				// keys share one version.
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
		/// <summary>
		/// Validates <see cref="PointDataElement"/> against indicated <see cref="PDFVersion"/>.
		/// <seealso cref="Validation"/>
		/// </summary>
		/// <param name="validation">validation context</param>
		public override void Validate(Validation validation) {
			try { 
				// If Start declines this element, validation is skipped, but Finish still runs in
				// finally.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string entryType=EntryType;
				// A missing value and a wrong value are reported separately, so a null Type yields
				// only the missing-entry report and never an incorrect-value report.
				if (entryType==null) validation.ReportMissingRequiredEntry();
				if (entryType!="XPointData" && entryType!=null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("Subtype");
				string entrySubtype = EntrySubtype;
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				// Subtype must be exactly GEO; comparison is case-sensitive ordinal string
				// equality.
				if (entrySubtype != "GEO" && entrySubtype!=null) validation.ReportIncorrectEntryValue(entrySubtype);
				validation.Start("Names");
				IList<string> entryNames=EntryNames;
				if (entryNames==null) validation.ReportMissingRequiredEntry();
				if (entryNames!=null) {
					int entryNamesCount=entryNames.Count;
					try {
						// The getter above filled mEntryNames, so it is non-null here; the context
						// is attached to the array only for the loop and removed in finally even
						// if an item throws.
						mEntryNames.ValidationContext=ValidationContext;
						for (int i=0;i<entryNamesCount;i++) {
							string item=entryNames[i];
							// Each name must be WGS84, PlanarProjection or NoProjection; null
							// items are skipped rather than reported.
							if (item!="WGS84" && item!="PlanarProjection" && item!="NoProjection" && item!=null) validation.ReportIncorrectEntryValue(item);
						}
					} finally { mEntryNames.ValidationContext=null; }
				}
				validation.Start("XPTS");
				ArrayElement<Element> entryXPTS=EntryXPTS;
				if (entryXPTS==null) validation.ReportMissingRequiredEntry();
				if (entryXPTS!=null) {
					int entryXPTSCount=entryXPTS.Count;
					try {
						// mEntryXPTS was populated by the EntryXPTS getter, so setting its context
						// here cannot hit a null cache.
						mEntryXPTS.ValidationContext=ValidationContext;
						for (int i=0;i<entryXPTSCount;i++) {
							Element item=entryXPTS[i];
							// Items are validated through their own Validate, so autodetected
							// element types apply their own rules; null items are skipped.
							if (item!=null) item.Validate(validation);
						}
					} finally { mEntryXPTS.ValidationContext=null; }
				}
			} catch (Exception exc) { validation.ReportException(this,exc); 
				} finally { ValidationContext=null; validation.Finish(this); }
		}
		#region header dictionary entries
		/// <summary>
		/// Gets or sets Type key of the element.
		/// <para>(Required) The type of PDF object that this dictionary describes; shall be XPointData for a point data dictionary.</para>
		/// </summary>
		public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type",value); }
		}
		/// <summary>
		/// Gets or sets Subtype key of the element.
		/// <para>(Required) Define the type of geographic data (geodata) being stored.
		/// <para>Shall be GEO. GEO signifies that the geographic transformation is managed within this point data dictionary.</para></para>
		/// </summary>
		public string EntrySubtype {
			get { return GetName("Subtype"); }
			set { SetName("Subtype",value); }
		}
		/// <summary>
		/// Gets or sets Names key of the element.
		/// <para>(Required) An array indicating which reference frames are actually included in the XPTS array.
		/// <para>Acceptable values are WGS84, PlanarProjection, and NoProjection.</para></para>
		/// </summary>
		public IList<string> EntryNames {
			// The array wrapper is created once and cached until ClearCache; later reads return
			// the same instance.
			get { return mEntryNames??=GetAtomicArrayElement<string>("Names",false,AtomicTypes.Names); }
			// The current cached wrapper is passed to the setter so it can be reused or replaced,
			// and the result becomes the new cache.
			set { mEntryNames=SetAtomicArrayElement<string>("Names",AtomicTypes.Names,mEntryNames,value); }
		}
		/// <summary>
		/// Gets or sets XPTS key of the element.
		/// <para>(Required) An array of geographic points. Each separate array includes the various geographic points of the point data in the sequence defined in the Names entry of this dictionary, and in the
		/// WGS84CRS dictionary of this measure dictionary
		/// .</para>
		/// </summary>
		public ArrayElement<Element> EntryXPTS {
			// The autodetect factory picks the element type for each array item, so items may be
			// of differing wrapper types.
			get { return mEntryXPTS??=GetArrayElement<Element>("XPTS",false,false,false,ElementFactories.AutodetectFactory); }
			set { mEntryXPTS=SetArrayElement<Element>("XPTS",false,false,false,ElementFactories.AutodetectFactory,value); }
		}
		#endregion
		/// <summary>
		/// Clears cache.
		/// <para>Each time lazy-loaded entry is accessed value is read from underlying dictionary and new CLR object is created.</para>
		/// <para>This method clears all cached values so their state is re-read into fresh objects.</para>
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Clearing forces the arrays to be rebuilt from the dictionary on next access.
			mEntryNames=null; //Atomic array
			mEntryXPTS=null; //Element array
		}
	}
}
