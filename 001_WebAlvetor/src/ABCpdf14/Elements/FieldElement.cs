using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;


using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a form field.
	/// </summary>
	public class FieldElement : Element
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldElement"/> class.
		/// </summary>
		public FieldElement()
		{
			// New fields are indirect objects by default; the relation constructor can override
			// this.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldElement"/> class.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public FieldElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary, because Assign also requires a DictAtom.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldElement"/> class.
		/// </summary>
		/// <param name="obj">The obj.</param>
		public FieldElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldElement"/> class.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="options">The options.</param>
		public FieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default options leave the indirect setting from the parameterless constructor
			// unchanged.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Assignment

		/// <summary>
		/// Assigns existing specified atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns></returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Succeeds only when the base accepts the atom and it is a dictionary.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Returns a clone of the element.
		/// </summary>
		/// <returns></returns>
		public override object Clone() { return Clone<FieldElement>(this, Indirect); }
		#endregion

		#region Validation
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// FT, Parent, Kids and DA are added to the base list of required entries.
			entries.AddRange(new string[] { am.bkj(1513010832) /*entry FT*/, am.bkj(1512976456) /*entry Parent*/, am.bkj(1512965796) /*entry Kids*/ , am.bkj(1513010233) /*entry DA*/ });
		}

		/// <summary>
		/// Gets the first PDF specification in which given entry was specified.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>first PDF version in which given entry was specified, or <see cref="PDFVersion.None">Unknown</see> if given entry was not specified in any PDF specification</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			var widgetAnnotation = WidgetAnnotationElement;
			// Entries the widget annotation knows are answered from it before the field's own
			// list, because a field and its widget can share one dictionary.
			if (widgetAnnotation != null) { result = widgetAnnotation.GetEntryVersion(entry); if (result != PDFVersion.None) return result; }
			if (entry == am.bkj(1513010832) /*entry FT*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512976456) /*entry Parent*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512965796) /*entry Kids*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991442) /*entry T*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513011918) /*entry TU*/) return PDFVersion.PDF13;
			if (entry == am.bkj(1512998731) /*entry TM*/) return PDFVersion.PDF13;
			if (entry == am.bkj(1512992682) /*entry Ff*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991402) /*entry V*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512998212) /*entry DV*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512990803) /*entry AA*/) return PDFVersion.PDF12;
			if (entry == am.bkj(1513010233) /*entry DA*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513010179) /*entry Q*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513011559) /*entry DS*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513010384) /*entry RV*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1512980459) /*entry Opt*/) return PDFVersion.PDF14;
			if (entry == am.bkj(1513010230) /*entry MaxLen*/) return PDFVersion.PDF10;
			return result;
		}
		/// <summary>
		/// Validates this element against the specified validation.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation) { try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation and cleared in the finally block, so
				// later lazy reads during this pass can see the active validation.
				ValidationContext = validation;
				{var loc2 = WidgetAnnotationElement;if (loc2 != null) loc2.Validate(validation);}//validate base element
				
				//Required
				validation.Start(am.bkj(1513010832) /*entry.FT*/);var locFT = EntryFT;
				// Only the four field types Btn, Tx, Ch and Sig are accepted; a missing FT is not
				// reported here even though FT is listed as required.
				if (locFT != am.bkj(1513010790) /*name Btn*/ && locFT != am.bkj(1513010793) /*name Tx*/ && locFT != am.bkj(1513010812) /*name Ch*/ && locFT != am.bkj(1513009901) /*name Sig*/ && locFT != null) validation.ReportIncorrectEntryValue(locFT);
				validation.Start(am.bkj(1512976456) /*entry.Parent*/);var locParent =EntryParent;if (locParent != null) locParent.Validate(validation);//required direct dictionary
				
				// The kids array gets the validation context only while its items are checked and
				// always has it cleared afterwards, even if a child throws.
				validation.Start(am.bkj(1512965796) /*entry.Kids*/);var locKids = EntryKids;if ((locKids) != null) {int l = locKids.Count;try{ mEntryKids.ValidationContext = ValidationContext;for (int i = 0; i < l; i++) { var locKid = locKids[i]; Debug.Assert(locKid != null);if (locKid != null) locKid.Validate(validation); } }finally{mEntryKids.ValidationContext = null;}}//required indirect array of direct Field or direct Widget dictionaries
				//Optional
				validation.Start(am.bkj(1512991442) /*entry.T*/);var locT = EntryT;//optional text string
				
				validation.Start(am.bkj(1513011918) /*entry.TU*/);var locTU = EntryTU;//optional text string
				
				validation.Start(am.bkj(1512998731) /*entry.TM*/);var locTM = EntryTM;//optional text string
				
				validation.Start(am.bkj(1512992682) /*entry.Ff*/);var locFf = EntryFf;//optional integer
				
				validation.Start(am.bkj(1512991402) /*entry.V*/);var locV = EntryV;//optional any depending on type
				// The switch has only a default case, so values are not restricted here; the loop
				// over an array value reads every item but reports nothing for it.
				switch (locV != null ? (locV.Atom is Atoms.NameAtom)!=false ? ((Atoms.NameAtom)locV.Atom).Text : "" : ""){//assert
					default: break; }var locV_AsAtomicArray = (locV != null && locV.GetType().IsGenericType && locV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>)) ? (System.Collections.Generic.IList<string>)locV : null;if (locV_AsAtomicArray != null) {int l2 = locV_AsAtomicArray.Count;try{ {if (locV_AsAtomicArray != null) for (int i2 = 0; i2 < l2; i2++) { var item =locV_AsAtomicArray[i2]; }; } }finally{}}if (locV != null) locV.Validate(validation);//any
				validation.Start(am.bkj(1512998212) /*entry.DV*/);var locDV = EntryDV;switch (locDV != null ? (locDV.Atom is Atoms.NameAtom)!=false ? ((Atoms.NameAtom)locDV.Atom).Text : "" : ""){//assert
					default: break; }var locDV_AsAtomicArray = (locDV != null && locDV.GetType().IsGenericType && locDV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>)) ? (System.Collections.Generic.IList<string>)locDV : null;if (locDV_AsAtomicArray != null) {int l2 = locDV_AsAtomicArray.Count;try{ {if (locDV_AsAtomicArray != null) for (int i2 = 0; i2 < l2; i2++) { var item =locDV_AsAtomicArray[i2]; }; } }finally{}}if (locDV != null) locDV.Validate(validation);//optional any same type as:V
				
				validation.Start(am.bkj(1512990803) /*entry.AA*/);var locAA =EntryAA;if (locAA != null) locAA.Validate(validation);//optional direct dictionary
				
				validation.Start(am.bkj(1513010233) /*entry.DA*/);var locDA = EntryDA;//optional text string
				
				validation.Start(am.bkj(1513010179) /*entry.Q*/);var locQ = EntryQ;//optional integer
				// Alignment codes are accepted only from 0 to 2; a missing Q compares false on
				// both tests, so it is never reported.
				switch (locQ) {default: if (locQ < 0) validation.ReportIncorrectEntryValue(locQ.ToString());
							 if (locQ > 2) validation.ReportIncorrectEntryValue(locQ.ToString()); break; }
				validation.Start(am.bkj(1513011559) /*entry.DS*/);var locDS = EntryDS;//optional text string
				
				validation.Start(am.bkj(1513010384) /*entry.RV*/);var locRV = EntryRV;switch (locRV != null ? (locRV.Atom is Atoms.StringAtom)!=false ? ((Atoms.StringAtom)locRV.Atom).Text : "" : ""){//assert
					default: break; }if (locRV != null) locRV.Validate(validation);//optional any text string or text stream
				
				validation.Start(am.bkj(1512980459) /*entry.Opt*/);var locOpt = EntryOpt;if ((locOpt) != null) {int l = locOpt.Count;try{ mEntryOpt.ValidationContext = ValidationContext;for (int i = 0; i < l; i++) { var locOpts = locOpt[i]; Debug.Assert(locOpts != null);if (locOpts != null) locOpts.Validate(validation); } }finally{mEntryOpt.ValidationContext = null;}}//optional indirect array of Elements
				validation.Start(am.bkj(1513010230) /*entry.MaxLen*/);var locMaxLen = EntryMaxLen;//optional integer
				
			}catch (Exception e){ validation.ReportException(this, e); } finally { ValidationContext = null; validation.Finish(this); } }
		#endregion

		#region Entries
		/// <summary>
		/// Gets the widget annotation element.
		/// </summary>
		/// <value>
		/// The widget annotation element.
		/// </value>
		public WidgetAnnotationElement WidgetAnnotationElement { get { return GetWidgetElement(); } }
		
		/// <summary>
		/// Gets or sets the required entry representing the type of field.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryFT { get { return GetName(am.bkj(1513010832) /*entry FT*/); } set {SetName(am.bkj(1513010832) /*entry FT*/, value);} }
		/// <summary>
		/// Gets or sets the required entry representing the parent of this field.
		/// </summary>
		/// <value>Type: <see cref="FieldElement"/>.</value>
		public FieldElement EntryParent { get { return mEntryParent ?? (mEntryParent = GetElement<FieldElement>(am.bkj(1512976456) /*entry Parent*/, false, ElementFactories.FieldElementFromAtom)); } set { mEntryParent = SetElement(am.bkj(1512976456) /*entry Parent*/, false, ElementFactories.FieldElementFromAtom, value); } } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FieldElement mEntryParent;
		/// <summary>
		/// Gets or sets the required entry representing child elements.
		/// </summary>
		/// <value>Type: <see cref="ArrayElement`1">ArrayElement</see>&lt;<see cref="FieldElement"/>&gt;.</value>
		public ArrayElement<FieldElement> EntryKids { get { return mEntryKids ?? (mEntryKids = GetArrayElement<FieldElement>(am.bkj(1512965796) /*entry Kids*/, true, false, false, ElementFactories.FieldElementFromAtom)); } set { mEntryKids = SetArrayElement(am.bkj(1512965796) /*entry Kids*/, true, false, false, ElementFactories.FieldElementFromAtom, value); } } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FieldElement> mEntryKids;
		/// <summary>
		/// Gets or sets the optional entry representing the field partial name.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryT { get { return GetString(am.bkj(1512991442) /*entry T*/); } set {SetString(am.bkj(1512991442) /*entry T*/, value);} }
		/// <summary>
		/// Gets or sets the optional entry that specifies an alternate field name to be used in place of the actual field name wherever the field must be identified in the user interface.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryTU { get { return GetString(am.bkj(1513011918) /*entry TU*/); } set {SetString(am.bkj(1513011918) /*entry TU*/, value);} }
		/// <summary>
		/// Gets or sets the optional entry that specifies the mapping name to be used when exporting interactive form field data from the document.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryTM { get { return GetString(am.bkj(1512998731) /*entry TM*/); } set {SetString(am.bkj(1512998731) /*entry TM*/, value);} }
		/// <summary>
		/// Gets or sets the entry containing flag bits for field behavior.
		/// </summary>
		/// <value>Type: <see cref="Nullable{T}"/> of <see cref="int"/>.</value>
		public int? EntryFf { get { return GetNum(am.bkj(1512992682) /*entry Ff*/); } set {SetNum(am.bkj(1512992682) /*entry Ff*/, value);} }
		/// <summary>
		/// Gets or sets the optional entry representing the field value.
		/// </summary>
		/// <value>Type: <see cref="Element"/>.</value>
		public Element EntryV { get {
				// The value entry is typed by what the resolved atom holds: a name stays a plain
				// element, an array or string becomes a string list, a null atom leaves the cache
				// empty, a dictionary with ByteRange, Contents or Cert becomes a signature, and
				// any other object is read as a stream.
				if (mEntryV == null) {
					// The atom is resolved through the host so that an indirect reference is
					// classified by the object it points to, not by the reference itself.
					var atom = DictAtom[am.bkj(1512991402) /*entry V*/];var host = Host.Resolve(atom);
					if (host != null) {
						if (host is Atoms.NameAtom) mEntryV = new Element(atom, Host);
						else if (host is Atoms.ArrayAtom || host is Atoms.StringAtom) mEntryV = GetAtomicArrayElement<string>(am.bkj(1512991402) /*entry V*/, true, AtomicTypes.Strings);
						else if (host is Atoms.NullAtom) mEntryV = null;
						else if (host is Atoms.DictAtom && ((((Atoms.DictAtom)host)[am.bkj(1512994790) /*key ByteRange*/] != null) || (((Atoms.DictAtom)host)[am.bkj(1513011110) /*key Contents*/] != null) || (((Atoms.DictAtom)host)[am.bkj(1513010317) /*key Cert*/] != null)))
							mEntryV = GetElement<SignatureElement>(am.bkj(1512991402) /*entry V*/, false, null);
						else mEntryV = GetElement<StreamElement>(am.bkj(1512991402) /*entry V*/, false, null);
					}
				}
				return mEntryV;
			} set {
				var axEntryV = value as Element;
				// Setter branch order matters: the name and null checks look at the atom, so they
				// run before the type tests for signature and stream elements; a plain element
				// holding a dictionary falls to the autodetect factory, which throws unless that
				// dictionary has an FT key.
				if (axEntryV != null && axEntryV.Atom is Atoms.NameAtom) mEntryV = SetElement(am.bkj(1512991402) /*entry V*/, false, ElementFactories.AutodetectFactory, value);
				else if ((axEntryV as AtomicArrayElement<string>) != null) mEntryV = SetAtomicArrayElement<string>(am.bkj(1512991402) /*entry V*/, AtomicTypes.Strings, axEntryV as AtomicArrayElement<string>, axEntryV as System.Collections.Generic.IList<string>);
				else if (axEntryV != null && axEntryV.Atom is Atoms.NullAtom) mEntryV = SetElement(am.bkj(1512991402) /*entry V*/, false, null, value);
				else if ((axEntryV as SignatureElement) != null) mEntryV = SetElement(am.bkj(1512991402) /*entry V*/, false, null, axEntryV as SignatureElement);
				else if ((axEntryV as StreamElement) != null) mEntryV = SetElement(am.bkj(1512991402) /*entry V*/, false, null, axEntryV as StreamElement);
				else if (axEntryV != null) mEntryV = SetElement(am.bkj(1512991402) /*entry V*/, false, ElementFactories.AutodetectFactory, value);
				else mEntryV = SetElement(am.bkj(1512991402) /*entry V*/, false, null, (Element)null);
			} } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryV;
		/// <summary>
		/// Gets or sets the optional entry, inheritable, representing the default field value.
		/// </summary>
		/// <value>Type: <see cref="Element"/>.</value>
		public Element EntryDV { get {
				// Same classification as the value entry, so a default value is read with the same
				// type as the value it defaults.
				if (mEntryDV == null) {
					var atom = DictAtom[am.bkj(1512998212) /*entry DV*/];var host = Host.Resolve(atom);
					if (host != null) {
						if (host is Atoms.NameAtom) mEntryDV = new Element(atom, Host);
						else if (host is Atoms.ArrayAtom || host is Atoms.StringAtom) mEntryDV = GetAtomicArrayElement<string>(am.bkj(1512998212) /*entry DV*/, true, AtomicTypes.Strings);
						else if (host is Atoms.NullAtom) mEntryDV = null;
						else if (host is Atoms.DictAtom && ((((Atoms.DictAtom)host)[am.bkj(1512994790) /*key ByteRange*/] != null) || (((Atoms.DictAtom)host)[am.bkj(1513011110) /*key Contents*/] != null) || (((Atoms.DictAtom)host)[am.bkj(1513010317) /*key Cert*/] != null)))
							mEntryDV = GetElement<SignatureElement>(am.bkj(1512998212) /*entry DV*/, false, null);
						else mEntryDV = GetElement<StreamElement>(am.bkj(1512998212) /*entry DV*/, false, null);
					}
				}
				return mEntryDV;
			} set {
				var axEntryDV = value as Element;
				if (axEntryDV != null && axEntryDV.Atom is Atoms.NameAtom) mEntryDV = SetElement(am.bkj(1512998212) /*entry DV*/, false, ElementFactories.AutodetectFactory, value);
				else if ((axEntryDV as AtomicArrayElement<string>) != null) mEntryDV = SetAtomicArrayElement<string>(am.bkj(1512998212) /*entry DV*/, AtomicTypes.Strings, axEntryDV as AtomicArrayElement<string>, axEntryDV as System.Collections.Generic.IList<string>);
				else if (axEntryDV != null && axEntryDV.Atom is Atoms.NullAtom) mEntryDV = SetElement(am.bkj(1512998212) /*entry DV*/, false, null, value);
				else if ((axEntryDV as SignatureElement) != null) mEntryDV = SetElement(am.bkj(1512998212) /*entry DV*/, false, null, axEntryDV as SignatureElement);
				else if ((axEntryDV as StreamElement) != null) mEntryDV = SetElement(am.bkj(1512998212) /*entry DV*/, false, null, axEntryDV as StreamElement);
				else if (axEntryDV != null) mEntryDV = SetElement(am.bkj(1512998212) /*entry DV*/, false, ElementFactories.AutodetectFactory, value);
				else mEntryDV = SetElement(am.bkj(1512998212) /*entry DV*/, false, null, (Element)null);
			} } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryDV;
		/// <summary>
		/// Gets or sets the optional entry containing a set of events that completion should trigger.
		/// </summary>
		/// <value>Type: <see cref="FormFieldAdditionalActionsElement"/>.</value>
		public FormFieldAdditionalActionsElement EntryAA { get { if (mEntryAA == null) { mEntryAA = GetElement<FormFieldAdditionalActionsElement>(am.bkj(1512990803) /*entry AA*/, false, null); } if (mEntryAA != null) { if (WidgetAnnotationElement != null || Owner != null) mEntryAA.SomeEntriesOK = new HashSet<string> { am.bkj(1512994373) /*key E*/, am.bkj(1512994397) /*key X*/, am.bkj(1512994389) /*key D*/, am.bkj(1512994349) /*key U*/, am.bkj(1512994451) /*key Fo*/, am.bkj(1512994408) /*key Bl*/, am.bkj(1512994401) /*key PO*/, am.bkj(1512994430) /*key PC*/, am.bkj(1512994423) /*key PV*/, am.bkj(1512994380) /*key PI*/ }; } return mEntryAA; } set { mEntryAA = SetElement(am.bkj(1512990803) /*entry AA*/, false, null, value); } } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FormFieldAdditionalActionsElement mEntryAA;
		/// <summary>
		/// Gets or sets the optional entry representing the default appearance string that shall be used in formatting text.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryDA { get { return GetString(am.bkj(1513010233) /*entry DA*/); } set {SetString(am.bkj(1513010233) /*entry DA*/, value);} }
		/// <summary>
		/// Gets or sets the optional entry, inheritable, representing a code that specifies the form of quadded (justified) text that shall be presented.
		/// </summary>
		/// <value>Type: <see cref="Nullable{T}"/> of <see cref="int"/>.</value>
		public int? EntryQ { get { return GetNum(am.bkj(1513010179) /*entry Q*/); } set {SetNum(am.bkj(1513010179) /*entry Q*/, value);} }
		/// <summary>
		/// Gets or sets the optional, PDF 1.5 entry for text fields representing the style string used in formatting the text.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryDS { get { return GetString(am.bkj(1513011559) /*entry DS*/); } set {SetString(am.bkj(1513011559) /*entry DS*/, value);} }
		/// <summary>
		/// Gets or sets the optional, PDF 1.5 entry that can be a text string or rich text string stream containing the value for a rich text field.
		/// </summary>
		/// <value>Type: <see cref="Element"/>.</value>
		public Element EntryRV { get {
				if (mEntryRV == null) {
					var atom = DictAtom[am.bkj(1513010384) /*entry RV*/];var host = Host.Resolve(atom);
					if (host != null) {
						// Rich text is kept as a plain element when it resolves to a string;
						// anything else is read as a text stream.
						if (host is Atoms.StringAtom) mEntryRV = new Element(atom, Host);
						else mEntryRV = GetElement<TextStreamElement>(am.bkj(1513010384) /*entry RV*/, true, null);
					}
				}
				return mEntryRV;
			} set {
				var axEntryRV = value as Element;
				// A string is stored as a direct entry, while a text stream or other element is
				// stored with the indirect flag set.
				if (axEntryRV != null && axEntryRV.Atom is Atoms.StringAtom) mEntryRV = SetElement(am.bkj(1513010384) /*entry RV*/, false, ElementFactories.AutodetectFactory, value);
				else if ((axEntryRV as TextStreamElement) != null) mEntryRV = SetElement(am.bkj(1513010384) /*entry RV*/, true, null, axEntryRV as TextStreamElement);
				else if (axEntryRV != null) mEntryRV = SetElement(am.bkj(1513010384) /*entry RV*/, true, ElementFactories.AutodetectFactory, value);
				else mEntryRV = SetElement(am.bkj(1513010384) /*entry RV*/, false, null, (Element)null);
			} } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryRV;
		/// <summary>
		/// Gets or sets the optional entry required for a choice field.
		/// </summary>
		/// <value>Type: <see cref="ArrayElement`1">ArrayElement</see>&lt;<see cref="Element"/>&gt;.</value>
		public ArrayElement<Element> EntryOpt { get { return mEntryOpt ?? (mEntryOpt = GetArrayElement<Element>(am.bkj(1512980459) /*entry Opt*/, false, false, false, null)); } set { mEntryOpt = SetArrayElement(am.bkj(1512980459) /*entry Opt*/, false, false, false, null, value); } } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryOpt;
		/// <summary>
		/// Gets or sets the optional entry specifying the maximum length of the field's text, in characters.
		/// </summary>
		/// <value>Type: <see cref="Nullable{T}"/> of <see cref="int"/>.</value>
		public int? EntryMaxLen { get { return GetNum(am.bkj(1513010230) /*entry MaxLen*/); } set {SetNum(am.bkj(1513010230) /*entry MaxLen*/, value);} }
		#endregion

		#region ElementFactories

		private static class ElementFactories
		{
			/// <summary>
			/// Builds child and parent fields from atoms; the FieldElement constructor throws if
			/// the atom is not a dictionary.
			/// </summary>
			public static Factory FieldElementFromAtom = new Factory(delegate(Atoms.Atom atom, Objects.IndirectObject host, Object reference) { return new FieldElement(atom, host); });
			/// <summary>
			/// Throws when the atom is not a dictionary or has no FT entry, so only field
			/// dictionaries can be set through this factory.
			/// </summary>
			public static Factory AutodetectFactory = new Factory(delegate(Atoms.Atom atom, Objects.IndirectObject host, Object reference) { var dict = atom as Atoms.DictAtom; if (dict == null || dict[am.bkj(1513010832) /*entry FT*/] == null) throw new ArgumentException(am.bkj(1512991404));return new Element(atom, host); });
		}
		#endregion

		#region Caching
		/// <summary>
		/// Clears cache.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry object is dropped so the next read rebuilds it from the current
			// dictionary.
			base.ClearCache();
			mEntryParent = null;
			mEntryKids = null;
			mEntryV = null;
			mEntryDV = null;
			mEntryAA = null;
			mEntryRV = null;
			mEntryOpt = null;
		}
		#endregion
	}

	/// <summary>
	/// Signature transform parameters that choose which form fields are locked: Action picks all,
	/// listed or unlisted fields, and Fields names them.
	/// </summary>
	public class FieldMDPTransformParametersElement : TransformParametersElement
	{
		#region Constructors
		public FieldMDPTransformParametersElement() { }
		public FieldMDPTransformParametersElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public FieldMDPTransformParametersElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public FieldMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false;Create(relation.Host); }
		#endregion
		#region Cloning

		/// <summary>
		/// Returns a clone of the element.
		/// </summary>
		/// <returns></returns>
		public override object Clone() {return Clone<FieldMDPTransformParametersElement>(this, Indirect);}
		#endregion

		#region Validation
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512993224) /*entry Action*/, am.bkj(1513011008) /*entry Fields*/ });
		}

		/// <summary>
		/// Gets the first PDF specification in which given entry was specified.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>first PDF version in which given entry was specified, or <see cref="PDFVersion.None">Unknown</see> if given entry was not specified in any PDF specification</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkj(1512978064) /*entry Type*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512993224) /*entry Action*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513011008) /*entry Fields*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991402) /*entry V*/) return PDFVersion.PDF10;
			return result;
		}
		/// <summary>
		/// Validates this element against the specified validation.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation) { try { 
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064) /*entry.Type*/);var locType = EntryType;
				// Type may be missing; if present it must be TransformParams.
				if (locType != am.bkj(1513011633) /*name TransformParams*/ && locType != null) validation.ReportIncorrectEntryValue(locType);
				// A missing Action is reported as a missing required entry; a present one must be
				// Allow, Include or Exclude.
				validation.Start(am.bkj(1512993224) /*entry.Action*/);var locAction =EntryAction;if (locAction == null) validation.ReportMissingRequiredEntry();
				if (locAction != am.bkj(1513010203) /*name Allow*/ && locAction != am.bkj(1513010193) /*name Include*/ && locAction != am.bkj(1513010659) /*name Exclude*/ && locAction != null) validation.ReportIncorrectEntryValue(locAction);
				// Field names are only counted and asserted non-null; whether Fields is present
				// for Include or Exclude is not checked here.
				validation.Start(am.bkj(1513011008) /*entry.Fields*/);var locFields = EntryFields;if ((locFields) != null) {int l = locFields.Count;try{ mEntryFields.ValidationContext = ValidationContext;for (int i = 0; i < l; i++) { var locField = locFields[i];  Debug.Assert(locField != null); }}finally{mEntryFields.ValidationContext = null;}}//optional array of text strings, required if Action is Include or Exclude
				validation.Start(am.bkj(1512991402) /*entry.V*/);var locV =EntryV;
				// V, when present, must be one of the two accepted version names.
				if (locV != am.bkj(1513011611) /*name 1.2*/ && locV != am.bkj(1512979699) /*name P*/ && locV != null) validation.ReportIncorrectEntryValue(locV);
				
			}catch (Exception e){ validation.ReportException(this, e); } finally { ValidationContext = null; validation.Finish(this); } }
		#endregion
	
		#region Entries
		/// <summary>
		/// Gets or sets the required entry representing the action that shall be taken for the fields specified in the <see cref="EntryFields" /> entry.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryAction { get { return GetName(am.bkj(1512993224) /*entry Action*/); } set {SetName(am.bkj(1512993224) /*entry Action*/, value);} }
		/// <summary>
		/// Gets or sets the optional entry that specifies the set of fields to which the action specified by the <see cref="EntryAction" /> entry shall apply.
		/// </summary>
		/// <value>Type: <see cref="IList{T}">IList</see>&lt;<see cref="string"/>&gt;.</value>
		public System.Collections.Generic.IList<string> EntryFields { get { return mEntryFields ?? (mEntryFields = GetAtomicArrayElement<string>(am.bkj(1513011008) /*entry Fields*/, false, AtomicTypes.Strings)); } set { mEntryFields = SetAtomicArrayElement(am.bkj(1513011008) /*entry Fields*/, AtomicTypes.Strings, mEntryFields, value); } } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryFields;
		/// <summary>
		/// Gets or sets the entry representing the transform parameters version.
		/// </summary>
		/// <value>Type: <see cref="string"/>.</value>
		public string EntryV { get { return GetName(am.bkj(1512991402) /*entry V*/); } set {SetName(am.bkj(1512991402) /*entry V*/, value);} }
		#endregion

		#region Caching
		/// <summary>
		/// Clears cache.
		/// </summary>
		public override void ClearCache()
		{
			// Only the Fields list is cached; the other entries are read directly from the
			// dictionary each time.
			base.ClearCache();
			mEntryFields = null;
		}
		#endregion
	}
}
