/*
 * Wraps a PDF dictionary of layout attributes as typed properties, building on the
 * structure-attribute support it inherits. Each property reads or writes one dictionary key, and
 * every key comes from the shared resource-string table. Array and element entries are wrapped in
 * objects that are created on first read, kept in protected fields, and dropped again by
 * ClearCache. GetEntryVersion maps each key to the PDF version that introduced it. Validate reads
 * every entry through its property, which fills those caches. While it checks a cached array's
 * items, it lends the element's ValidationContext to that array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// A layout attribute dictionary. The base class handles its own keys first, both in
    /// GetRequiredEntries and in GetEntryVersion and Validate. This class then adds checks for the
    /// layout keys exposed by the properties below.
    /// </summary>
    public
	 class StandardLayoutAttributesElement : StandardStructureAttributesElement{
		#region Member Variables
		/// <summary>
		/// Cached wrapper for EntryBackgroundColor. It stays null until the getter first runs, is
		/// replaced by the setter and is reset by ClearCache. Validate uses this field directly
		/// right after reading the property, so that read must come first.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryBackgroundColor;
		/// <summary>
		/// Items are double? so that null array items can be held. Validate skips those items when
		/// it checks the range.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double?> mEntryBorderColor;
		/// <summary>
		/// Name items. Validate compares each non-null item against a fixed set of ten allowed
		/// names.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<string> mEntryBorderStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double?> mEntryBorderThickness;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryPadding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryColor;
		/// <summary>
		/// Cached rectangle for EntryBBox. Validate hands it to the rectangle's own Validate.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected RectangleElement mEntryBBox;
		/// <summary>
		/// Holds an Element rather than a typed value, because the entry may be either a number or
		/// a name. The getter only fills it when the resolved atom is a NumAtom or a NameAtom.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<string> mEntryTBorderStyle;
		/// <summary>
		/// Unlike the other padding array, these items are int, and Validate requires each one to
		/// be 0 or more.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<int> mEntryTPadding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryLineHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryTextDecorationColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryColumnGap;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryColumnWidths;
        #endregion
        #region Constructors, Destructor, and Cloning
        /// <summary>
		/// Constructs an StandardLayoutAttributesElement.
		/// </summary>
		public StandardLayoutAttributesElement(){ }
		/// <summary>
		/// Constructs an StandardLayoutAttributesElement that corresponds to a specific atom in a document.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">An indirect object.</param>
		public StandardLayoutAttributesElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom,host)){ throw new ArgumentException(MultiCoreStatics.GetResourceString(1512992882)); }}
		/// <summary>
		/// Constructs an StandardLayoutAttributesElement that corresponds to a specific indirect object in a document.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		public StandardLayoutAttributesElement(IndirectObject obj) : this() { if(!Assign(obj)){ throw new ArgumentException(MultiCoreStatics.GetResourceString(1512992830)); }}
		/// <summary>
		/// Constructs an StandardLayoutAttributesElement corresponding to the host of a specific element.
		/// </summary>
		/// <param name="relation">An element.</param>
		/// <param name="options">Specifies how the element should be constructed.</param>
		public StandardLayoutAttributesElement(Element relation, CreationOptions options=CreationOptions.Default) : this() { if(options==CreationOptions.Indirect){Indirect=true;} if(options==CreationOptions.Direct){Indirect=false;} Create(relation.Host);}
		/// <summary>
		/// Returns a copy of the element and its relatives.
		/// </summary>
		/// <returns>A new cloned element.</returns>
		public override object Clone(){ return Clone<StandardLayoutAttributesElement>(this,Indirect); }
		#endregion
		#region Methods
		/// <summary>
		/// Only the base class's required keys are added here.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability","CA1502:AvoidExcessiveComplexity",Justification="Required here")]
        internal override void GetRequiredEntries(List<string> entries){ 
			// Fills the caller's list in place. The base class appends its keys first, so the list
			// that is returned holds at least those.
			base.GetRequiredEntries(entries);
			// The base class's required keys are kept. The key that EntryBBox reads is optional,
			// so it is not added.
		}
		/// <summary>
		/// Returns the PDF version where an entry became valid.
		/// </summary>
		/// <param name="entry">An entry of interest.</param>
		/// <returns>The PDF version corresponding to the entry.</returns>
		[SuppressMessage("Microsoft.Maintainability","CA1502:AvoidExcessiveComplexity",Justification="Required here")]
        public override PDFVersion GetEntryVersion(string entry){ 
			// The base class is asked first. PDFVersion.ABC is the value that continues to this
			// class's own keys, so any other answer means the base class has already classed the
			// key and its answer is returned.
			PDFVersion pdf=base.GetEntryVersion(entry);
			if(pdf!=PDFVersion.ABC){ return pdf; }
			// The keys are compared in order, and the first match returns. Each comparison fetches
			// its key from the resource table on every call. A key that appears twice would only
			// ever reach its first branch.
			if(entry==MultiCoreStatics.GetResourceString(1513017511)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017463)){ return PDFVersion.PDF10; }
			// The keys read by EntryBackgroundColor, EntryBorderColor, EntryBorderStyle,
			// EntryBorderThickness, EntryPadding and EntryColor all map to PDF15 in this run of
			// checks.
			if(entry==MultiCoreStatics.GetResourceString(1513017841)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017413)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017387)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017819)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017773)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1512993983)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017401)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017791)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017359)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017527)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017740)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017479)){ return PDFVersion.PDF10; }
			// This is the same key used by EntryBBox.
			if(entry==MultiCoreStatics.GetResourceString(1512977165)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1512975010)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1512975038)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017757)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017373)){ return PDFVersion.PDF10; }
			// The keys used by EntryTBorderStyle and EntryTPadding map to PDF15, while the keys of
			// the two plain-valued properties after them map to PDF10.
			if(entry==MultiCoreStatics.GetResourceString(1513017715)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017615)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017630)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017698)){ return PDFVersion.PDF10; }
			// The keys used by EntryTextDecorationColor and EntryTextDecorationThickness map to
			// PDF15, and the key used by EntryTextDecorationType maps to PDF10.
			if(entry==MultiCoreStatics.GetResourceString(1513019106)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513019080)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513019050)){ return PDFVersion.PDF10; }
			if(entry==MultiCoreStatics.GetResourceString(1513017495)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513017670)){ return PDFVersion.PDF15; }
			if(entry==MultiCoreStatics.GetResourceString(1513019059)){ return PDFVersion.PDF15; }
			// The key read by EntryTextPosition is the only key in this method that maps to PDF20.
			if(entry==MultiCoreStatics.GetResourceString(1513017685)){ return PDFVersion.PDF20; }
			// These three keys are the ones read by EntryColumnCount, EntryColumnGap and
			// EntryColumnWidths, and each maps to PDF16.
			if(entry==MultiCoreStatics.GetResourceString(1513017827)){ return PDFVersion.PDF16; }
			if(entry==MultiCoreStatics.GetResourceString(1513017447)){ return PDFVersion.PDF16; }
			if(entry==MultiCoreStatics.GetResourceString(1513017656)){ return PDFVersion.PDF16; }
			// A key that neither the base class nor this class knows returns the base class's
			// answer unchanged.
			return pdf;
		}
		/// <summary>
		/// Provides validation for an element.
		/// </summary>
		/// <param name="validation">Current validation state.</param>
		[SuppressMessage("Microsoft.Maintainability","CA1502:AvoidExcessiveComplexity",Justification="Required here")]
        public override void Validate(Validation validation){
			// Every check runs inside one try. An exception from any property read stops the
			// remaining checks, and it is reported rather than thrown to the caller.
			try{
				// Returning here still runs the finally block, so Finish(this) and the reset of
				// ValidationContext happen even when Start declines.
				if(!validation.Start(this)){ return; }
				// The base class's entries are checked before this element's ValidationContext is
				// set. The context is set here so that the array wrappers below can be given it.
				base.Validate(validation); ValidationContext = validation;
				// Each entry is checked under its own Start(key). For a name entry, null means the
				// key is absent and nothing is reported. Any other value must be one of the listed
				// names, and EntryPlacement accepts five.
				validation.Start(MultiCoreStatics.GetResourceString(1513017511));
				{ string entry=EntryPlacement;
				if(entry!=MultiCoreStatics.GetResourceString(1513019026)
					&& entry!=MultiCoreStatics.GetResourceString(1512994196)
					&& entry!=MultiCoreStatics.GetResourceString(1513010328)
					&& entry!=MultiCoreStatics.GetResourceString(1513012988)
					&& entry!=MultiCoreStatics.GetResourceString(1513012936)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// EntryWritingMode accepts three names, and null is allowed.
				validation.Start(MultiCoreStatics.GetResourceString(1513017463));
				{ string entry=EntryWritingMode;
				if(entry!=MultiCoreStatics.GetResourceString(1513018990)
					&& entry!=MultiCoreStatics.GetResourceString(1513018981)
					&& entry!=MultiCoreStatics.GetResourceString(1513018992)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// When the array is present it must hold 3 items, each between 0 and 1 inclusive.
				// A wrong count does not stop the item checks. For [0.2, 1.5],
				// ReportIncorrectNumberOfEntries(3,2) is raised and then 1.5 is reported.
				validation.Start(MultiCoreStatics.GetResourceString(1513017841));
				{ var collection=EntryBackgroundColor;
				if(collection!=null){ var count=collection.Count;
				if(count!=3){ validation.ReportIncorrectNumberOfEntries(3,count); }
				try{
				// The field cannot be null here, because the getter that produced the collection
				// returned this same field. The finally block clears the borrowed context even
				// when an item check throws.
				mEntryBackgroundColor.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				{ if(value<0){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				{ if(value>1){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				}
				}
				}finally{ mEntryBackgroundColor.ValidationContext=null;
				}
				}}
				// This uses the same count of 3 and the same 0 to 1 range as the background color.
				// A null item still counts toward the 3 but skips the range tests.
				validation.Start(MultiCoreStatics.GetResourceString(1513017413));
				{ var collection=EntryBorderColor;
				if(collection!=null){ var count=collection.Count;
				if(count!=3){ validation.ReportIncorrectNumberOfEntries(3,count); }
				try{
				mEntryBorderColor.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				// For a double?, the lifted comparisons would already be false for null. This
				// guard makes skipping null items explicit.
				if(value!=null){
				{ if(value<0){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				{ if(value>1){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				}
				}
				}
				}finally{ mEntryBorderColor.ValidationContext=null;
				}
				}}
				// When the array is present it must hold 4 items. Each non-null item must be one
				// of ten names, and null items pass.
				validation.Start(MultiCoreStatics.GetResourceString(1513017387));
				{ var collection=EntryBorderStyle;
				if(collection!=null){ var count=collection.Count;
				if(count!=4){ validation.ReportIncorrectNumberOfEntries(4,count); }
				try{
				mEntryBorderStyle.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				if(value!=null){
				if(value!=MultiCoreStatics.GetResourceString(1512991603)
					&& value!=MultiCoreStatics.GetResourceString(1513018959)
					&& value!=MultiCoreStatics.GetResourceString(1513018968)
					&& value!=MultiCoreStatics.GetResourceString(1513018965)
					&& value!=MultiCoreStatics.GetResourceString(1513018918)
					&& value!=MultiCoreStatics.GetResourceString(1513018931)
					&& value!=MultiCoreStatics.GetResourceString(1513018892)
					&& value!=MultiCoreStatics.GetResourceString(1513019671)
					&& value!=MultiCoreStatics.GetResourceString(1513018905)
					&& value!=MultiCoreStatics.GetResourceString(1513018901)){ validation.ReportIncorrectEntryValue(value); }
				}
				}
				}
				}finally{ mEntryBorderStyle.ValidationContext=null;
				}
				}}
				// When the array is present it must hold 4 items. Non-null items must not be
				// negative, and there is no upper bound.
				validation.Start(MultiCoreStatics.GetResourceString(1513017819));
				{ var collection=EntryBorderThickness;
				if(collection!=null){ var count=collection.Count;
				if(count!=4){ validation.ReportIncorrectNumberOfEntries(4,count); }
				try{
				mEntryBorderThickness.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				if(value!=null){
				{ if(value<0){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				}
				}
				}
				}finally{ mEntryBorderThickness.ValidationContext=null;
				}
				}}
				// No count or value rule applies to EntryPadding. Its items are only read while
				// the context is set.
				validation.Start(MultiCoreStatics.GetResourceString(1513017773));
				{ var collection=EntryPadding;
				if(collection!=null){ var count=collection.Count;
				try{
				mEntryPadding.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				}
				}
				}finally{ mEntryPadding.ValidationContext=null;
				}
				}}
				// This uses the same count of 3 and 0 to 1 item range as EntryBackgroundColor.
				validation.Start(MultiCoreStatics.GetResourceString(1512993983));
				{ var collection=EntryColor;
				if(collection!=null){ var count=collection.Count;
				if(count!=3){ validation.ReportIncorrectNumberOfEntries(3,count); }
				try{
				mEntryColor.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				{ if(value<0){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				{ if(value>1){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				}
				}
				}finally{ mEntryColor.ValidationContext=null;
				}
				}}
				validation.Start(MultiCoreStatics.GetResourceString(1513017401));
				{ var value=EntrySpaceBefore;
				}
				validation.Start(MultiCoreStatics.GetResourceString(1513017791));
				{ var value=EntrySpaceAfter;
				}
				validation.Start(MultiCoreStatics.GetResourceString(1513017359));
				{ var value=EntryStartIndent;
				}
				validation.Start(MultiCoreStatics.GetResourceString(1513017527));
				{ var value=EntryEndIndent;
				}
				validation.Start(MultiCoreStatics.GetResourceString(1513017740));
				{ var value=EntryTextIndent;
				}
				// EntryTextAlign accepts four names. Two of them also appear in the EntryPlacement
				// list.
				validation.Start(MultiCoreStatics.GetResourceString(1513017479));
				{ var entry=EntryTextAlign;
				if(entry!=MultiCoreStatics.GetResourceString(1513012988)
					&& entry!=MultiCoreStatics.GetResourceString(1513020902)
					&& entry!=MultiCoreStatics.GetResourceString(1513012936)
					&& entry!=MultiCoreStatics.GetResourceString(1513019361)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// Checking of the rectangle is delegated to RectangleElement.Validate, using the
				// same validation object. It only runs when the entry resolves to a rectangle.
				validation.Start(MultiCoreStatics.GetResourceString(1512977165));
				{ var value=EntryBBox;
				if(value!=null){ value.Validate(validation); }}
				// A numeric width passes unchecked. A name must equal the single allowed name. An
				// element whose atom is neither a NumAtom nor a NameAtom is not checked here.
				validation.Start(MultiCoreStatics.GetResourceString(1512975010));
				{ var value=EntryWidth;
				if(value!=null && value.Atom is NumAtom){ var numeric=((NumAtom)value.Atom).Real;
				}
				if(value!=null && value.Atom is NameAtom){ var entry=((NameAtom)value.Atom).Text;
				if(entry!=MultiCoreStatics.GetResourceString(1513019379)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				}
				// EntryHeight follows the same rule as EntryWidth: any number, or the single
				// allowed name.
				validation.Start(MultiCoreStatics.GetResourceString(1512975038));
				{ var value=EntryHeight;
				if(value!=null && value.Atom is NumAtom){ var numeric=((NumAtom)value.Atom).Real;
				}
				if(value!=null && value.Atom is NameAtom){ var entry=((NameAtom)value.Atom).Text;
				if(entry!=MultiCoreStatics.GetResourceString(1513019379)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				}
				// EntryBlockAlign accepts four names. One of them is shared with EntryTextAlign.
				validation.Start(MultiCoreStatics.GetResourceString(1513017757));
				{ var entry=EntryBlockAlign;
				if(entry!=MultiCoreStatics.GetResourceString(1513010328)
					&& entry!=MultiCoreStatics.GetResourceString(1513019342)
					&& entry!=MultiCoreStatics.GetResourceString(1513010325)
					&& entry!=MultiCoreStatics.GetResourceString(1513019361)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// EntryInlineAlign accepts three names, and each of them is also accepted by
				// EntryTextAlign.
				validation.Start(MultiCoreStatics.GetResourceString(1513017373));
				{ var entry=EntryInlineAlign;
				if(entry!=MultiCoreStatics.GetResourceString(1513012988)
					&& entry!=MultiCoreStatics.GetResourceString(1513020902)
					&& entry!=MultiCoreStatics.GetResourceString(1513012936)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// This is the same ten-name set as EntryBorderStyle, but there is no rule on the
				// item count.
				validation.Start(MultiCoreStatics.GetResourceString(1513017715));
				{ var collection=EntryTBorderStyle;
				if(collection!=null){ var count=collection.Count;
				try{
				mEntryTBorderStyle.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				if(value!=null){
				if(value!=MultiCoreStatics.GetResourceString(1512991603)
					&& value!=MultiCoreStatics.GetResourceString(1513018959)
					&& value!=MultiCoreStatics.GetResourceString(1513018968)
					&& value!=MultiCoreStatics.GetResourceString(1513018965)
					&& value!=MultiCoreStatics.GetResourceString(1513018918)
					&& value!=MultiCoreStatics.GetResourceString(1513018931)
					&& value!=MultiCoreStatics.GetResourceString(1513018892)
					&& value!=MultiCoreStatics.GetResourceString(1513019671)
					&& value!=MultiCoreStatics.GetResourceString(1513018905)
					&& value!=MultiCoreStatics.GetResourceString(1513018901)){ validation.ReportIncorrectEntryValue(value); }
				}
				}
				}
				}finally{ mEntryTBorderStyle.ValidationContext=null;
				}
				}}
				validation.Start(MultiCoreStatics.GetResourceString(1513017615));
				{ var collection=EntryTPadding;
				// There is no count rule, but every item must be at least 0. A negative item is
				// reported.
				if(collection!=null){ var count=collection.Count;
				try{
				mEntryTPadding.ValidationContext=ValidationContext;
				// Items are int, so the test is an exact integer comparison. An item of -1 is
				// reported and an item of 0 passes.
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				{ if(value<0){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				}
				}
				}finally{ mEntryTPadding.ValidationContext=null;
				}
				}}
				validation.Start(MultiCoreStatics.GetResourceString(1513017630));
				{ var value=EntryBaselineShift;
				}
				// A number passes. A name must be one of two allowed names, one of which is also
				// the single name that EntryWidth and EntryHeight allow.
				validation.Start(MultiCoreStatics.GetResourceString(1513017698));
				{ var value=EntryLineHeight;
				if(value!=null && value.Atom is NumAtom){ var numeric=((NumAtom)value.Atom).Real;
				}
				if(value!=null && value.Atom is NameAtom){ var entry=((NameAtom)value.Atom).Text;
				if(entry!=MultiCoreStatics.GetResourceString(1512994702)
					&& entry!=MultiCoreStatics.GetResourceString(1513019379)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				}
				// This uses the same count of 3 and 0 to 1 item range as the other color arrays.
				validation.Start(MultiCoreStatics.GetResourceString(1513019106));
				{ var collection=EntryTextDecorationColor;
				if(collection!=null){ var count=collection.Count;
				if(count!=3){ validation.ReportIncorrectNumberOfEntries(3,count); }
				try{
				mEntryTextDecorationColor.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				{ if(value<0){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				{ if(value>1){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				}
				}
				}finally{ mEntryTextDecorationColor.ValidationContext=null;
				}
				}}
				// The value is a double?. When the key is absent, value<0 is false, so nothing is
				// reported. A present value of -0.5 is reported.
				validation.Start(MultiCoreStatics.GetResourceString(1513019080));
				{ var value=EntryTextDecorationThickness;
				{ if(value<0){ validation.ReportIncorrectEntryValue(value.ToString()); }}
				}
				// EntryTextDecorationType accepts four names.
				validation.Start(MultiCoreStatics.GetResourceString(1513019050));
				{ var entry=EntryTextDecorationType;
				if(entry!=MultiCoreStatics.GetResourceString(1512991603)
					&& entry!=MultiCoreStatics.GetResourceString(1513009382)
					&& entry!=MultiCoreStatics.GetResourceString(1513019355)
					&& entry!=MultiCoreStatics.GetResourceString(1513019306)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// EntryRubyAlign accepts five names.
				validation.Start(MultiCoreStatics.GetResourceString(1513017495));
				{ var entry=EntryRubyAlign;
				if(entry!=MultiCoreStatics.GetResourceString(1513012988)
					&& entry!=MultiCoreStatics.GetResourceString(1513020902)
					&& entry!=MultiCoreStatics.GetResourceString(1513012936)
					&& entry!=MultiCoreStatics.GetResourceString(1513019361)
					&& entry!=MultiCoreStatics.GetResourceString(1513019320)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// EntryRubyPosition accepts four names.
				validation.Start(MultiCoreStatics.GetResourceString(1513017670));
				{ var entry=EntryRubyPosition;
				if(entry!=MultiCoreStatics.GetResourceString(1513010328)
					&& entry!=MultiCoreStatics.GetResourceString(1513010325)
					&& entry!=MultiCoreStatics.GetResourceString(1513019273)
					&& entry!=MultiCoreStatics.GetResourceString(1512994196)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// This entry is read as a name. Only two names are accepted, so a numeric value
				// comes back from GetName in whatever form that method returns.
				validation.Start(MultiCoreStatics.GetResourceString(1513019059));
				{ var entry=EntryGlyphOrientationVertical;
				if(entry!=MultiCoreStatics.GetResourceString(1513019291)
					&& entry!=MultiCoreStatics.GetResourceString(1513019379)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				// EntryTextPosition accepts three names. This is the entry that GetEntryVersion
				// maps to PDF20.
				validation.Start(MultiCoreStatics.GetResourceString(1513017685));
				{ var entry=EntryTextPosition;
				if(entry!=MultiCoreStatics.GetResourceString(1513024175)
					&& entry!=MultiCoreStatics.GetResourceString(1513024165)
					&& entry!=MultiCoreStatics.GetResourceString(1512994702)
					&& entry!=null){ validation.ReportIncorrectEntryValue(entry); }
				}
				validation.Start(MultiCoreStatics.GetResourceString(1513017827));
				{ var value=EntryColumnCount;
				}
				// EntryColumnGap and EntryColumnWidths have no count or range rule. Their items
				// are only read while the borrowed context is set.
				validation.Start(MultiCoreStatics.GetResourceString(1513017447));
				{ var collection=EntryColumnGap;
				if(collection!=null){ var count=collection.Count;
				try{
				mEntryColumnGap.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				}
				}
				}finally{ mEntryColumnGap.ValidationContext=null;
				}
				}}
				validation.Start(MultiCoreStatics.GetResourceString(1513017656));
				{ var collection=EntryColumnWidths;
				if(collection!=null){ var count=collection.Count;
				try{
				mEntryColumnWidths.ValidationContext=ValidationContext;
				for(var index=0;index<count;index++){
				{ var value=collection[index];
				}
				}
				}finally{ mEntryColumnWidths.ValidationContext=null;
				}
				}}
			}catch(Exception ex){
				// The exception is recorded against this element, and validation of other elements
				// can go on. Any entries after the failing one in this method are not checked.
				validation.ReportException(this,ex);
			}finally{
				// This always runs, whether the method finished, returned early or caught an
				// exception. The context is cleared before Finish(this) so that the element keeps
				// no reference to the validation object.
				ValidationContext=null; validation.Finish(this);
			}}
        #endregion
        #region Properties
		/// <summary>
		/// Name entries are not cached. Every get and set goes straight to the dictionary through
		/// GetName or SetName with the resource-string key.
		/// </summary>
		public string EntryPlacement{ get { return GetName(MultiCoreStatics.GetResourceString(1513017511)); } set { SetName(MultiCoreStatics.GetResourceString(1513017511),value); }}
		public string EntryWritingMode{ get { return GetName(MultiCoreStatics.GetResourceString(1513017463)); } set { SetName(MultiCoreStatics.GetResourceString(1513017463),value); }}
		/// <summary>
		/// The getter builds the array wrapper once and then reuses it. The setter passes the
		/// current wrapper and the new list to SetAtomicArrayElement, and caches whatever that
		/// method returns.
		/// </summary>
		public IList<double> EntryBackgroundColor{ get{ if(mEntryBackgroundColor==null){ mEntryBackgroundColor=GetAtomicArrayElement<double>(MultiCoreStatics.GetResourceString(1513017841),false,AtomicTypes.Numbers); } return mEntryBackgroundColor; } set{ mEntryBackgroundColor=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017841),AtomicTypes.Numbers,mEntryBackgroundColor,value); }}
		public IList<double?> EntryBorderColor{ get{ if(mEntryBorderColor==null){ mEntryBorderColor=GetAtomicArrayElement<double?>(MultiCoreStatics.GetResourceString(1513017413),false,AtomicTypes.Numbers); } return mEntryBorderColor; } set{ mEntryBorderColor=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017413),AtomicTypes.Numbers,mEntryBorderColor,value); }}
		public IList<string> EntryBorderStyle{ get{ if(mEntryBorderStyle==null){ mEntryBorderStyle=GetAtomicArrayElement<string>(MultiCoreStatics.GetResourceString(1513017387),true,AtomicTypes.Names); } return mEntryBorderStyle; } set{ mEntryBorderStyle=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017387),AtomicTypes.Names,mEntryBorderStyle,value); }}
		public IList<double?> EntryBorderThickness{ get{ if(mEntryBorderThickness==null){ mEntryBorderThickness=GetAtomicArrayElement<double?>(MultiCoreStatics.GetResourceString(1513017819),true,AtomicTypes.Numbers); } return mEntryBorderThickness; } set{ mEntryBorderThickness=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017819),AtomicTypes.Numbers,mEntryBorderThickness,value); }}
		public IList<double> EntryPadding{ get{ if(mEntryPadding==null){ mEntryPadding=GetAtomicArrayElement<double>(MultiCoreStatics.GetResourceString(1513017773),true,AtomicTypes.Numbers); } return mEntryPadding; } set{ mEntryPadding=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017773),AtomicTypes.Numbers,mEntryPadding,value); }}
		public IList<double> EntryColor{ get{ if(mEntryColor==null){ mEntryColor=GetAtomicArrayElement<double>(MultiCoreStatics.GetResourceString(1512993983),false,AtomicTypes.Numbers); } return mEntryColor; } set{ mEntryColor=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1512993983),AtomicTypes.Numbers,mEntryColor,value); }}
		/// <summary>
		/// Number entries are not cached. They are read and written as double? through GetReal and
		/// SetReal on every access.
		/// </summary>
		public double? EntrySpaceBefore{ get { return GetReal(MultiCoreStatics.GetResourceString(1513017401)); } set { SetReal(MultiCoreStatics.GetResourceString(1513017401),value); }}
		public double? EntrySpaceAfter{ get { return GetReal(MultiCoreStatics.GetResourceString(1513017791)); } set { SetReal(MultiCoreStatics.GetResourceString(1513017791),value); }}
		public double? EntryStartIndent{ get { return GetReal(MultiCoreStatics.GetResourceString(1513017359)); } set { SetReal(MultiCoreStatics.GetResourceString(1513017359),value); }}
		public double? EntryEndIndent{ get { return GetReal(MultiCoreStatics.GetResourceString(1513017527)); } set { SetReal(MultiCoreStatics.GetResourceString(1513017527),value); }}
		public double? EntryTextIndent{ get { return GetReal(MultiCoreStatics.GetResourceString(1513017740)); } set { SetReal(MultiCoreStatics.GetResourceString(1513017740),value); }}
		public string EntryTextAlign{ get { return GetName(MultiCoreStatics.GetResourceString(1513017479)); } set { SetName(MultiCoreStatics.GetResourceString(1513017479),value); }}
		/// <summary>
		/// The first read builds a RectangleElement from the key with no factory, and later reads
		/// reuse it. The setter caches the element that SetElement returns.
		/// </summary>
		public RectangleElement EntryBBox{ get{ if(mEntryBBox==null){ mEntryBBox=GetElement<RectangleElement>(MultiCoreStatics.GetResourceString(1512977165),false,(Factory)null); } return mEntryBBox; } set{ mEntryBBox=SetElement(MultiCoreStatics.GetResourceString(1512977165),false,(Factory)null,value); }}
		/// <summary>
		/// The getter looks up the raw atom under the key and resolves it through Host. It wraps
		/// the unresolved atom only when the resolved value is a NumAtom or NameAtom, so any other
		/// type returns null and is looked up again on the next read.
		/// </summary>
		public Element EntryWidth{ get{ if(mEntryWidth==null){ // Look up the value and see if we have reason to use a wrapper. 
			// In the setter, every non-null value takes the same path through
			// ElementFactories.AutodetectFactory. A null value calls SetElement with a null
			// factory and a null element, and caches whatever it returns.
			var far0=DictAtom[MultiCoreStatics.GetResourceString(1512975010)]; var far1=Host.Resolve(far0); if(far1!=null){ if (far1 is NumAtom){ mEntryWidth=new Element(far0,Host); } else if (far1 is NameAtom){ mEntryWidth=new Element(far0,Host); }} } return mEntryWidth; } set{ if(value!=null && value.Atom is NumAtom){ mEntryWidth=SetElement(MultiCoreStatics.GetResourceString(1512975010),false,ElementFactories.AutodetectFactory,value); } else if(value!=null && value.Atom is NameAtom){ mEntryWidth=SetElement(MultiCoreStatics.GetResourceString(1512975010),false,ElementFactories.AutodetectFactory,value); } else if(value!=null){ mEntryWidth=SetElement(MultiCoreStatics.GetResourceString(1512975010),false,ElementFactories.AutodetectFactory,value); } else{ mEntryWidth=SetElement(MultiCoreStatics.GetResourceString(1512975010),false,(Factory)null,(Element)null); }}}
		/// <summary>
		/// EntryHeight has the same lazy lookup and setter rules as EntryWidth, using its own key.
		/// </summary>
		public Element EntryHeight{ get{ if(mEntryHeight==null){ // Look up the value and see if we have reason to use a wrapper. 
			var far0=DictAtom[MultiCoreStatics.GetResourceString(1512975038)]; var far1=Host.Resolve(far0); if(far1!=null){ if (far1 is NumAtom){ mEntryHeight=new Element(far0,Host); } else if (far1 is NameAtom){ mEntryHeight=new Element(far0,Host); }} } return mEntryHeight; } set{ if(value!=null && value.Atom is NumAtom){ mEntryHeight=SetElement(MultiCoreStatics.GetResourceString(1512975038),false,ElementFactories.AutodetectFactory,value); } else if(value!=null && value.Atom is NameAtom){ mEntryHeight=SetElement(MultiCoreStatics.GetResourceString(1512975038),false,ElementFactories.AutodetectFactory,value); } else if(value!=null){ mEntryHeight=SetElement(MultiCoreStatics.GetResourceString(1512975038),false,ElementFactories.AutodetectFactory,value); } else{ mEntryHeight=SetElement(MultiCoreStatics.GetResourceString(1512975038),false,(Factory)null,(Element)null); }}}
		public string EntryBlockAlign{ get { return GetName(MultiCoreStatics.GetResourceString(1513017757)); } set { SetName(MultiCoreStatics.GetResourceString(1513017757),value); }}
		public string EntryInlineAlign{ get { return GetName(MultiCoreStatics.GetResourceString(1513017373)); } set { SetName(MultiCoreStatics.GetResourceString(1513017373),value); }}
		public IList<string> EntryTBorderStyle{ get{ if(mEntryTBorderStyle==null){ mEntryTBorderStyle=GetAtomicArrayElement<string>(MultiCoreStatics.GetResourceString(1513017715),true,AtomicTypes.Names); } return mEntryTBorderStyle; } set{ mEntryTBorderStyle=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017715),AtomicTypes.Names,mEntryTBorderStyle,value); }}
		/// <summary>
		/// The items are int, so a list of int is passed straight to SetAtomicArrayElement. The key
		/// is the one that GetEntryVersion maps to PDF15.
		/// </summary>
		public IList<int> EntryTPadding{ get{ if(mEntryTPadding==null){ mEntryTPadding=GetAtomicArrayElement<int>(MultiCoreStatics.GetResourceString(1513017615),true,AtomicTypes.Numbers); } return mEntryTPadding; } set{ mEntryTPadding=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017615),AtomicTypes.Numbers,mEntryTPadding,value); }}
		public double? EntryBaselineShift{ get { return GetReal(MultiCoreStatics.GetResourceString(1513017630)); } set { SetReal(MultiCoreStatics.GetResourceString(1513017630),value); }}
		/// <summary>
		/// EntryLineHeight has the same lookup and setter rules as EntryWidth. Validate then allows
		/// any number or one of two names.
		/// </summary>
		public Element EntryLineHeight{ get{ if(mEntryLineHeight==null){ // Look up the value and see if we have reason to use a wrapper. 
			var far0=DictAtom[MultiCoreStatics.GetResourceString(1513017698)]; var far1=Host.Resolve(far0); if(far1!=null){ if (far1 is NumAtom){ mEntryLineHeight=new Element(far0,Host); } else if (far1 is NameAtom){ mEntryLineHeight=new Element(far0,Host); }} } return mEntryLineHeight; } set{ if(value!=null && value.Atom is NumAtom){ mEntryLineHeight=SetElement(MultiCoreStatics.GetResourceString(1513017698),false,ElementFactories.AutodetectFactory,value); } else if(value!=null && value.Atom is NameAtom){ mEntryLineHeight=SetElement(MultiCoreStatics.GetResourceString(1513017698),false,ElementFactories.AutodetectFactory,value); } else if(value!=null){ mEntryLineHeight=SetElement(MultiCoreStatics.GetResourceString(1513017698),false,ElementFactories.AutodetectFactory,value); } else{ mEntryLineHeight=SetElement(MultiCoreStatics.GetResourceString(1513017698),false,(Factory)null,(Element)null); }}}
		public IList<double> EntryTextDecorationColor{ get{ if(mEntryTextDecorationColor==null){ mEntryTextDecorationColor=GetAtomicArrayElement<double>(MultiCoreStatics.GetResourceString(1513019106),false,AtomicTypes.Numbers); } return mEntryTextDecorationColor; } set{ mEntryTextDecorationColor=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513019106),AtomicTypes.Numbers,mEntryTextDecorationColor,value); }}
		/// <summary>
		/// Because this is nullable, Validate's negative check does nothing when the key is absent.
		/// </summary>
		public double? EntryTextDecorationThickness{ get { return GetReal(MultiCoreStatics.GetResourceString(1513019080)); } set { SetReal(MultiCoreStatics.GetResourceString(1513019080),value); }}
		public string EntryTextDecorationType{ get { return GetName(MultiCoreStatics.GetResourceString(1513019050)); } set { SetName(MultiCoreStatics.GetResourceString(1513019050),value); }}
		public string EntryRubyAlign{ get { return GetName(MultiCoreStatics.GetResourceString(1513017495)); } set { SetName(MultiCoreStatics.GetResourceString(1513017495),value); }}
		public string EntryRubyPosition{ get { return GetName(MultiCoreStatics.GetResourceString(1513017670)); } set { SetName(MultiCoreStatics.GetResourceString(1513017670),value); }}
		public string EntryGlyphOrientationVertical{ get { return GetName(MultiCoreStatics.GetResourceString(1513019059)); } set { SetName(MultiCoreStatics.GetResourceString(1513019059),value); }}
		public string EntryTextPosition{ get { return GetName(MultiCoreStatics.GetResourceString(1513017685)); } set { SetName(MultiCoreStatics.GetResourceString(1513017685),value); }}
		/// <summary>
		/// This is the only int? entry. It is read and written through GetNum and SetNum, with no
		/// caching.
		/// </summary>
		public int? EntryColumnCount{ get { return GetNum(MultiCoreStatics.GetResourceString(1513017827)); } set { SetNum(MultiCoreStatics.GetResourceString(1513017827),value); }}
		public IList<double> EntryColumnGap{ get{ if(mEntryColumnGap==null){ mEntryColumnGap=GetAtomicArrayElement<double>(MultiCoreStatics.GetResourceString(1513017447),true,AtomicTypes.Numbers); } return mEntryColumnGap; } set{ mEntryColumnGap=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017447),AtomicTypes.Numbers,mEntryColumnGap,value); }}
		public IList<double> EntryColumnWidths{ get{ if(mEntryColumnWidths==null){ mEntryColumnWidths=GetAtomicArrayElement<double>(MultiCoreStatics.GetResourceString(1513017656),true,AtomicTypes.Numbers); } return mEntryColumnWidths; } set{ mEntryColumnWidths=SetAtomicArrayElement(MultiCoreStatics.GetResourceString(1513017656),AtomicTypes.Numbers,mEntryColumnWidths,value); }}
		#endregion
        /// <summary>
        /// Clears cached data.
        /// </summary>
		public override void ClearCache(){ 
			// The base class clears its caches first. Then each of the fifteen cached wrapper
			// fields is reset, so the next property read rebuilds it from the current dictionary
			// contents. A newly cached entry needs its own reset line here, or reads would return
			// the old wrapper.
			base.ClearCache(); 
			mEntryBackgroundColor=null;
			mEntryBorderColor=null;
			mEntryBorderStyle=null;
			mEntryBorderThickness=null;
			mEntryPadding=null;
			mEntryColor=null;
			mEntryBBox=null;
			mEntryWidth=null;
			mEntryHeight=null;
			mEntryTBorderStyle=null;
			mEntryTPadding=null;
			mEntryLineHeight=null;
			mEntryTextDecorationColor=null;
			mEntryColumnGap=null;
			mEntryColumnWidths=null;
		}
	}
}
