using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Concrete class for widget annotation dictionaries.
	/// </summary>
	/// <remarks>
	/// Widget annotations represent the appearance of fields on a page.
	/// <para>
	/// This class is a wrapper for a PDF widget annotation dictionary (section 8.4.5 of the PDF Reference Manual).
	/// </para>
	/// </remarks>
	public class WidgetAnnotationElement : AnnotationElement {
		#region ivars
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceCharacteristicsElement mEntryMK = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationAdditionalActionsElement mEntryAA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PaperMetaDataGenerationParametersElement mEntryPMD=null;
		#endregion
		#region constructors
		/// <summary>
		/// Creates a new annotation object.
		/// </summary>
		public WidgetAnnotationElement() {
			// New widgets are indirect by default; only the relation constructor with
			// CreationOptions.Direct can override this before Create runs.
			Indirect = true;
		}
		/// <summary>
		/// Wraps an existing annotation object.
		/// </summary>
		/// <param name="atom">The atom used to construct the field.</param>
		/// <param name="host">
		/// The indirect object defining the collection to
		/// which the object belongs. When the main document body is the intended
		/// relation, the Doc's Object property may be more appropriate.
		/// </param>
		/// <exception cref="ArgumentException">If the atom is not a valid
		/// retainer for this type of entity.</exception>
		public WidgetAnnotationElement(Atom atom, IndirectObject host): this() {
			if(!Assign(atom,host)) { throw new ArgumentException("Wrong atom type"); }
		}
		/// <summary>
		/// Wraps an existing annotation object.
		/// </summary>
		/// <param name="obj">The indirect object described by the element.</param>
		/// <exception cref="ArgumentException">If the indirect object is not a valid
		/// retainer for this type of entity.</exception>
		public WidgetAnnotationElement(IndirectObject obj): this() {
			if(!Assign(obj)) { throw new ArgumentException("Wrong host type"); }
		}
		/// <summary>
		/// Creates a new annotation object. The host defines the collection
		/// to which the object belongs.
		/// </summary>
		/// <param name="relation">An object that's part of the Doc that will own this element.</param>
		/// <param name="options"></param>
		/// <exception cref="ArgumentException">If the element or the Doc...Object aren't indirect.</exception>
		public WidgetAnnotationElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
			// CreationOptions.Default leaves Indirect as the parameterless constructor set it,
			// which is true for a widget.
			if(options==CreationOptions.Indirect) { Indirect = true; }
			if(options==CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		#endregion
		/// <summary>
		/// Creates a copy of the object.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// <para>If the element is indirect, the result will
		/// be indirect also. The underlying atom will be
		/// shared, provided the element is not detached before
		/// the method is called.</para></remarks>
		public override object Clone() { return Element.Clone<WidgetAnnotationElement>(this,Indirect); }
		/// <summary>
		/// Gets a list of entries which for an element of the given type must
		/// be present unless marked with a ShouldBeIndirect or is of the indicated PDF version.
		/// </summary>
		/// <param name="entries">A list to be extended with the required entries.</param>
		/// <remarks>
		/// <para>
		/// Where a version is indicated. The sense is that the atom can be omitted altogether
		/// for an element of lower version, but that it must exist if one is creating a
		/// file at least that version.
		/// </para><para>
		/// Entries which must be indirect for some values (parents of widgets etc.)
		/// are not included.</para><para>
		/// The list is not ordered.
		/// </para></remarks>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Parent and PMD are optional and are not listed here.
			entries.AddRange(new string[]{"Subtype" });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// Version lookup order: the base class first, then the associated field, then this
			// class's own table; the first answer other than None wins.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version!=PDFVersion.None) { return version; }
			// A widget can be merged with its field dictionary, so field entries also count as
			// widget entries when deciding the version.
			FieldElement fld=FieldElement;
			if(fld!=null) {
				version=fld.GetEntryVersion(entry);
				if(version!=PDFVersion.None) { return version; }
			}
			switch(entry) {
				case "MK": { return PDFVersion.PDF10; }
				case "BS": { return PDFVersion.PDF12; }
				case "A": { return PDFVersion.PDF11; }
				case "H": { return PDFVersion.PDF10; }
				case "PMD": { return PDFVersion.PDF17Extension3; }
				case "AA": { return PDFVersion.PDF12; }
				case "Subtype": { return PDFVersion.PDF10; }
				case "Parent": { return PDFVersion.PDF10; }
			}
			return version;
		}
		/// <summary>
		/// Verifies the integrity of the element.
		/// This method generally should be used in conjunction with
		/// the Audit method of the Doc class itself or a container.
		/// </summary>
		/// <param name="validation">
		/// <para>
		/// A class for recording validation issues. This method verifies
		/// only integrity of references, caches,
		/// types of inner elements, and array sizes. It does not perform deep
		/// validation, limiting itself to the element only.
		/// </para><para>
		/// The 'validation' parameter
		/// also determines whether the process should catch exceptions, and
		/// whether to abort if any issues are found. This permits
		/// doc/element<c>.Validation()</c> to be a safe test for whether the
		/// element is valid.
		/// </para>
		/// </param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) { return; }
				base.Validate(validation);
				// ValidationContext is set only after base.Validate and is always cleared in the
				// finally block, so it is non-null only while this method runs.
				ValidationContext = validation;
				FieldElement fld=FieldElement;
				if(fld!=null) {
					// The associated field is validated as part of the widget, so problems in the
					// merged field dictionary are reported here as well.
					fld.Validate(validation);
				}
				validation.Start("Subtype");
				string subtype=EntrySubtype;
				// A missing Subtype is reported once as missing, and the next check skips null, so
				// it is never also reported as an incorrect value.
				if(subtype==null) { validation.ReportMissingRequiredEntry();  }
				if(subtype!="Widget" && subtype!=null) { validation.ReportIncorrectEntryValue(subtype); }
				validation.Start("H");
				string hValue=EntryH;
				// Any name other than I, N, O, P or T is reported; an absent H entry is accepted.
				if(hValue!="I" && hValue!="N" && hValue!="O" && hValue!="P" && hValue!="T" && hValue!=null) { validation.ReportIncorrectEntryValue(hValue); }
				validation.Start("MK");
				AppearanceCharacteristicsElement mk=EntryMK;
				if(mk!=null) {
					mk.Validate(validation);
				}
				validation.Start("A");
				ActionElement a=EntryA;
				if(a!=null) {
					a.Validate(validation);
				}
				validation.Start("AA");
				AnnotationAdditionalActionsElement aa=EntryAA;
				if(aa!=null) {
					aa.Validate(validation);
				}
				validation.Start("BS");
				BorderStyleElement bs=EntryBS;
				if(bs!=null) {
					bs.Validate(validation);
				}
				validation.Start("Parent");
				FieldElement parent=EntryParent;
				if(parent!=null) {
					// Parent must be an indirect reference; a direct Parent dictionary has no Ref
					// and is reported, but it is still validated.
					if(parent.Ref==null && ValidationContext!=null) { ValidationContext.ReportNotIndirectObject(); }
					parent.Validate(validation);
				}
				validation.Start("PMD");
				PaperMetaDataGenerationParametersElement pmd=EntryPMD;
				if(pmd!=null) {
					pmd.Validate(validation);
				}
			} catch(Exception e) {
				// Exceptions from nested validation are recorded against this element instead of
				// propagating, so Finish is always reached.
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Gets the <see cref="FieldElement"/> with which the widget is associated. <seealso cref="FieldElement"/>
		/// </summary>
		public FieldElement FieldElement { get { return GetFieldElement(); } }
		/// <summary>
		/// Gets or sets the H entry.
		/// </summary>
		/// <remarks>
		/// The annotation's highlighting mode, the visual effect to be used when the mouse button is pressed or held down
		/// inside its active area:
		/// None (N) No highlighting.
		/// Invert (I) Invert the contents of the annotation rectangle.
		/// Outline (O) Invert the annotation's border.
		/// Push (P) Display the annotation as if it were being pushed below the surface of the page.
		/// Toggle (T) same as Push (which is preferred)
		/// </remarks>
		public string EntryH {
			get { return GetName("H"); }
			set { SetName("H",value); }
		}
		/// <summary>
		/// Gets or sets the entry at MK
		/// </summary>
			/// <remarks>
			/// <para>
			/// Possible values: <see cref="AppearanceCharacteristicsElement"/>
			/// </para><para>
			/// Setting on a direct object will break association with the underlying atom.
			/// </para>
			/// </remarks>
		public AppearanceCharacteristicsElement EntryMK { 
			// The wrapper is created on first access and cached until ClearCache or the setter
			// replaces it.
			get { if(mEntryMK==null) {
				mEntryMK=GetElement<AppearanceCharacteristicsElement>("MK",false);
				} return mEntryMK;
			} 
			set { mEntryMK=SetElement<AppearanceCharacteristicsElement>("MK",false,value); }
		}
		/// <summary>
		/// Gets or sets the entry at A
		/// </summary>
		/// <remarks>
		/// <para>
		/// An action which is executed when the annotation receives the mouse-down event.
		/// </para><para>
		/// Possible values:
		///  <see cref="ActionElement"/>
		/// </para><para>
		/// Setting on a direct object will break association with the underlying atom.
		/// </para>
		/// </remarks>
		public ActionElement EntryA { 
			get { if(mEntryA==null) {
				// The autodetect factory picks the concrete action type from the dictionary, so
				// the cached element may be a subclass of ActionElement.
				mEntryA=GetElement<ActionElement>("A",false,ElementFactories.AutodetectFactory);
				} return mEntryA;
			} 
			set { mEntryA=SetElement<ActionElement>("A",false,ElementFactories.AutodetectFactory,value); }
		}
		/// <summary>
		/// Gets or sets the entry at AA
		/// </summary>
			/// <remarks>
			/// <para>
			/// Possible values: <see cref="AnnotationAdditionalActionsElement"/>
			/// </para><para>
			/// Setting on a direct object will break association with the underlying atom.
			/// </para>
			/// </remarks>
		public AnnotationAdditionalActionsElement EntryAA { 
			get { if(mEntryAA==null) {
				mEntryAA=GetElement<AnnotationAdditionalActionsElement>("AA",false);
				} if(mEntryAA!=null && (FieldElement!=null || Owner!=null))  { mEntryAA.SomeEntriesOK=new HashSet<string>(new string[] {"F","U","D","E"}); } return mEntryAA;
			} 
			set { mEntryAA=SetElement<AnnotationAdditionalActionsElement>("AA",false,value); }
		}
		/// <summary>
		/// Gets or sets the entry at BS
		/// </summary>
			/// <remarks>
			/// <para>
			/// Possible values: <see cref="BorderStyleElement"/>
			/// </para><para>
			/// Setting on a direct object will break association with the underlying atom.
			/// </para>
			/// </remarks>
		public BorderStyleElement EntryBS { 
			get { if(mEntryBS==null) {
				mEntryBS=GetElement<BorderStyleElement>("BS",false);
				} return mEntryBS;
			} 
			set { mEntryBS=SetElement<BorderStyleElement>("BS",false,value); }
		}
		/// <summary>
		/// Gets or sets the entry at Parent
		/// </summary>
			/// <remarks>
			/// <para>
			/// Possible values: <see cref="FieldElement"/>
			/// </para><para>
			/// Setting on a direct object will break association with the underlying atom.
			/// </para>
			/// </remarks>
		public FieldElement EntryParent { 
			get { if(mEntryParent==null) {
				// Parent is fetched with the indirect flag set, which matches the rule enforced in
				// Validate.
				mEntryParent=GetElement<FieldElement>("Parent",true,ElementFactories.FieldElementFromAtom);
				} return mEntryParent;
			} 
			set { mEntryParent=SetElement<FieldElement>("Parent",true,ElementFactories.FieldElementFromAtom,value); }
		}
		/// <summary>
		/// Gets or sets the entry at PMD
		/// </summary>
		/// <remarks>
		/// <para>
		/// Possible values: <see cref="PaperMetaDataGenerationParametersElement"/>
		/// </para><para>
		/// Setting on a direct object will break association with the underlying atom.
		/// </para>
		/// </remarks>
		public PaperMetaDataGenerationParametersElement EntryPMD {
			get {
				if(mEntryPMD==null) { mEntryPMD=GetElement<PaperMetaDataGenerationParametersElement>("PMD",false); }
				return mEntryPMD;
			}
			set { mEntryPMD=SetElement<PaperMetaDataGenerationParametersElement>("PMD",false,value); }
		}
		public override void ClearCache() {
			// Every cached entry wrapper must be dropped here; a stale cache would keep returning
			// elements for atoms that have since been replaced.
			base.ClearCache();
			mEntryMK= null;
			mEntryA= null;
			mEntryAA= null;
			mEntryBS= null;
			mEntryParent= null;
			mEntryPMD= null;
		}
	}
}
