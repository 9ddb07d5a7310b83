/*
 * Exposes the layout attributes of a structure attribute object as typed properties, reports the
 * PDF version in which each of those entries first appeared, and checks their values during
 * validation. Scalar entries (names, reals and one integer) are read and written through the base
 * helpers each time they are accessed. Array, rectangle and number-or-name entries are wrapped in
 * element objects, which are cached in the protected fields on first read, replaced by the setters
 * and dropped by ClearCache. Validate visits the entries in a fixed order. Before checking an
 * entry it calls validation.Start with that entry's key, so any report that follows is tied to
 * that entry. Array entries get the shared ValidationContext only while they are being checked.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Drawing;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Adds the layout entries on top of those handled by StandardStructureAttributesElement; each
	/// override calls the base version first, so base entries keep their own handling.
	/// </summary>
	public class StandardLayoutAttributesElement:StandardStructureAttributesElement {
		#region Constructor
		// 
		// Creates an empty StandardLayoutAttributesElement.
		// 
		public StandardLayoutAttributesElement() {}
		// 
		// Creates a StandardLayoutAttributesElement from an existing atom and host.
		// 
		// The atom to create from.
		// The host to create the object from.
		public StandardLayoutAttributesElement(Atom atom,IndirectObject host):this() {
			// Assign reports failure by returning false rather than throwing, so the constructor
			// turns that into an ArgumentException and never leaves a half-built object.
			if (!Assign(atom,host))
				throw new ArgumentException("Unable to create class from supplied atom and host.");
		}
		// 
		// Creates a StandardLayoutAttributesElement from an indirect object.
		// 
		// The indirect object to create from.
		public StandardLayoutAttributesElement(IndirectObject obj):this() {
			if (!Assign(obj))
				throw new ArgumentException("Unable to create class from supplied indirect object.");
		}
		// 
		// Creates a StandardLayoutAttributesElement from an existing element.
		// 
		// The existing element to create from.
		// Whether to create a direct or indirect element.
		public StandardLayoutAttributesElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			// With CreationOptions.Default, neither branch runs and Indirect keeps whatever value
			// the parameterless constructor left; only the two explicit options override it.
			if (options==CreationOptions.Indirect)
				Indirect=true;
			if (options==CreationOptions.Direct)
				Indirect=false;
			// Only relation.Host is used, so the new element lives in the same document as
			// relation; a null relation throws a NullReferenceException here.
			Create(relation.Host);
		}
		#endregion
		#region DuplicateMethods
		/// <summary>
		/// Passes the current Indirect flag to the static Clone, so the result has the same direct
		/// or indirect form as this element.
		/// </summary>
		public override object Clone() { return StandardLayoutAttributesElement.Clone(this,Indirect); }
		#endregion
		/// <summary>
		/// BBox is optional, so only the base class entries are required.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
		}
		// 
		// Gets the version of PDF in which the supplied entry was introduced.
		// 
		// The entry to test.
		// A PDFVersion enumeration.
		public override PDFVersion GetEntryVersion(string entry) { 
			// The base class is asked first, so any key it knows keeps the base answer; only keys
			// it reports as None fall through to the layout checks below.
			PDFVersion retVal=base.GetEntryVersion(entry);
			if (retVal!=PDFVersion.None)
				return retVal;
			// Each test is an ordinal string equality on the key, so a key that differs only in
			// case matches nothing here and the method returns None.
			if (entry==am.bkj(1513017511))
				return PDFVersion.PDF10; //Placement
			if (entry==am.bkj(1513017463))
				return PDFVersion.PDF10; //WritingMode
			if (entry==am.bkj(1513017841))
				return PDFVersion.PDF15; //BackgroundColor
			if (entry==am.bkj(1513017413))
				return PDFVersion.PDF15; //BorderColor
			if (entry==am.bkj(1513017387))
				return PDFVersion.PDF15; //BorderStyle
			if (entry==am.bkj(1513017819))
				return PDFVersion.PDF15; //BorderThickness
			if (entry==am.bkj(1513017773))
				return PDFVersion.PDF15; //Padding
			if (entry==am.bkj(1512993983))
				return PDFVersion.PDF15; //Color
			if (entry==am.bkj(1513017401))
				return PDFVersion.PDF10; //SpaceBefore
			if (entry==am.bkj(1513017791))
				return PDFVersion.PDF10; //SpaceAfter
			if (entry==am.bkj(1513017359))
				return PDFVersion.PDF10; //StartIndent
			if (entry==am.bkj(1513017527))
				return PDFVersion.PDF10; //EndIndent
			if (entry==am.bkj(1513017740))
				return PDFVersion.PDF10; //TextIndent
			if (entry==am.bkj(1513017479))
				return PDFVersion.PDF10; //TextAlign
			if (entry==am.bkj(1512977165))
				return PDFVersion.PDF10; //BBox
			if (entry==am.bkj(1512975010))
				return PDFVersion.PDF10; //Width
			if (entry==am.bkj(1512975038))
				return PDFVersion.PDF10; //Height
			if (entry==am.bkj(1513017757))
				return PDFVersion.PDF10; //BlockAlign
			if (entry==am.bkj(1513017373))
				return PDFVersion.PDF10; //InlineAlign
			if (entry==am.bkj(1513017715))
				return PDFVersion.PDF15; //TBorderStyle
			if (entry==am.bkj(1513017615))
				return PDFVersion.PDF15; //TPadding
			if (entry==am.bkj(1513017630))
				return PDFVersion.PDF10; //BaselineShift
			if (entry==am.bkj(1513017698))
				return PDFVersion.PDF10; //LineHeight
			if (entry==am.bkj(1513019106))
				return PDFVersion.PDF15; //TextDecorationColor
			if (entry==am.bkj(1513019080))
				return PDFVersion.PDF15; //TextDecorationThickness
			if (entry==am.bkj(1513019050))
				return PDFVersion.PDF10; //TextDecorationType
			if (entry==am.bkj(1513017495))
				return PDFVersion.PDF15; //RubyAlign
			if (entry==am.bkj(1513017670))
				return PDFVersion.PDF15; //RubyPosition
			if (entry==am.bkj(1513019059))
				return PDFVersion.PDF15; //GlyphOrientationVertical
			// This is the only entry in the chain that maps to PDF20; the three column entries
			// below are the only PDF16 ones.
			if (entry==am.bkj(1513017685))
				return PDFVersion.PDF20; //TextPosition
			if (entry==am.bkj(1513017827))
				return PDFVersion.PDF16; //ColumnCount
			if (entry==am.bkj(1513017447))
				return PDFVersion.PDF16; //ColumnGap
			if (entry==am.bkj(1513017656))
				return PDFVersion.PDF16; //ColumnWidths
			// Reaching here means neither the base nor any test above matched, so retVal still
			// holds PDFVersion.None, which is what the caller gets for an unknown key.
			return retVal;
		}
		public override void Validate(Validation validation) { 
			#pragma warning disable
			// The whole check runs inside one try: an exception from any entry is reported, and
			// the finally still clears the context and calls Finish.
			try {
				// When Start declines this element, the method returns at once, but the finally
				// block still runs, so Finish is called even on this early exit.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// ValidationContext is set for the rest of the method; the array checks below copy
				// it onto their own element and reset it afterwards.
				var _=ValidationContext=validation;

				// Each Start call names the entry that the following Report calls refer to, so it
				// must come before that entry's checks.
				validation.Start(am.bkj(1513017511));
				var placement=EntryPlacement;
				// A null result means the entry is absent and passes; any other name must equal
				// one of the five listed values or it is reported.
				if (placement!=am.bkj(1513019026) && placement!=am.bkj(1512994196) && placement!=am.bkj(1513010328) && placement!=am.bkj(1513012988) && placement!=am.bkj(1513012936) && placement!=null)
					validation.ReportIncorrectEntryValue(placement);

				validation.Start(am.bkj(1513017463));
				var writingMode=EntryWritingMode;
				if (writingMode!=am.bkj(1513018990) && writingMode!=am.bkj(1513018981) && writingMode!=am.bkj(1513018992) && writingMode!=null)
					validation.ReportIncorrectEntryValue(writingMode);

				validation.Start(am.bkj(1513017841));
				var backgroundColor=EntryBackgroundColor;
				// A wrong count is reported, but every item that is present is still
				// range-checked. For example, [0.2, 1.5] reports the count (3, 2) and then reports
				// 1.5 as above 1.0.
				if (backgroundColor!=null) {
					var c=backgroundColor.Count;
					if (c!=3)
						validation.ReportIncorrectNumberOfEntries(3,c);
					try {
						// The array element takes the context only for the length of the loop; the
						// finally resets it to null even when reading an item throws.
						mEntryBackgroundColor.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=backgroundColor[i];
							if (e<0.0)
								validation.ReportIncorrectEntryValue(e.ToString());
							if (e>1.0)
								validation.ReportIncorrectEntryValue(e.ToString());
						}
					} finally {
						mEntryBackgroundColor.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017413));
				var borderColor=EntryBorderColor;
				if (borderColor!=null) {
					var c=borderColor.Count;
					if (c!=3)
						validation.ReportIncorrectNumberOfEntries(3,c);
					try {
						mEntryBorderColor.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=borderColor[i];
							// BorderColor is typed as double?, so an item that is null is skipped
							// instead of being compared with 0.0 and 1.0.
							if (e!=null) {
								if (e<0.0)
									validation.ReportIncorrectEntryValue(e.ToString());
								if (e>1.0)
									validation.ReportIncorrectEntryValue(e.ToString());
							}
						}
					} finally {
						mEntryBorderColor.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017387));
				var borderStyle=EntryBorderStyle;
				if (borderStyle!=null) {
					var c=borderStyle.Count;
					// BorderStyle and BorderThickness expect four items, while the colour arrays
					// expect three.
					if (c!=4)
						validation.ReportIncorrectNumberOfEntries(4,c);
					try {
						mEntryBorderStyle.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=borderStyle[i];
							// A null item is skipped; any other item must equal one of the ten
							// names listed, and each item that fails is reported separately.
							if (e!=null && 
								e!=am.bkj(1512991603) && 
								e!=am.bkj(1513018959) && 
								e!=am.bkj(1513018968) && 
								e!=am.bkj(1513018965) && 
								e!=am.bkj(1513018918) && 
								e!=am.bkj(1513018931) && 
								e!=am.bkj(1513018892) && 
								e!=am.bkj(1513019671) && 
								e!=am.bkj(1513018905) && 
								e!=am.bkj(1513018901)
							) validation.ReportIncorrectEntryValue(e);
						}
					} finally {
						mEntryBorderStyle.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017819));
				var borderThickness=EntryBorderThickness;
				if (borderThickness!=null) {
					var c=borderThickness.Count;
					if (c!=4)
						validation.ReportIncorrectNumberOfEntries(4,c);
					try {
						mEntryBorderThickness.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=borderThickness[i];
							// Thickness items have only a lower bound: 0.0 and 5.0 both pass,
							// while -1.0 is reported.
							if (e!=null) {
								if (e<0.0)
									validation.ReportIncorrectEntryValue(e.ToString());
							}
						}
					} finally {
						mEntryBorderThickness.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017773));
				var padding=EntryPadding;
				if (padding!=null) {
					var c=padding.Count;
					try {
						mEntryPadding.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=padding[i];
						}
					} finally {
						mEntryPadding.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512993983));
				var color=EntryColor;
				if (color!=null) {
					var c=color.Count;
					if (c!=3)
						validation.ReportIncorrectNumberOfEntries(3,c);
					try {
						mEntryColor.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=color[i];
							if (e<0.0)
								validation.ReportIncorrectEntryValue(e.ToString());
							if (e>1.0)
								validation.ReportIncorrectEntryValue(e.ToString());
						}
					} finally {
						mEntryColor.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017401));
				var spaceBefore=EntrySpaceBefore;

				validation.Start(am.bkj(1513017791));
				var spaceAfter=EntrySpaceAfter;

				validation.Start(am.bkj(1513017359));
				var startIndent=EntryStartIndent;

				validation.Start(am.bkj(1513017527));
				var endIndent=EntryEndIndent;

				validation.Start(am.bkj(1513017740));
				var textIndent=EntryTextIndent;

				validation.Start(am.bkj(1513017479));
				var textAlign=EntryTextAlign;
				// TextAlign accepts four names or absence; InlineAlign and RubyAlign below reuse
				// the first three of these names, and RubyAlign adds one more.
				if (	textAlign!=am.bkj(1513012988) && 
						textAlign!=am.bkj(1513020902) && 
						textAlign!=am.bkj(1513012936) && 
						textAlign!=am.bkj(1513019361) && 
						textAlign!=null
				)
					validation.ReportIncorrectEntryValue(textAlign);

				validation.Start(am.bkj(1512977165));
				var bBox=EntryBBox;
				// The rectangle validates itself through the same validation object, so its
				// reports appear under the key passed to Start just above.
				if (bBox!=null)
					bBox.Validate(validation);

				validation.Start(am.bkj(1512975010));
				var width=EntryWidth;
				if (width!=null) {
					if (width.Atom is NumAtom) {
						var num=((NumAtom)width.Atom).Real;
					}
					// Only a name-valued Width is given a value check, and just one name is
					// allowed; atoms of other types get no check in this method.
					if (width.Atom is NameAtom) {
						var name=((NameAtom)width.Atom).Text;
						if (	name!=am.bkj(1513019379) && 
								name!=null
						)
							validation.ReportIncorrectEntryValue(name);
					}
				}

				validation.Start(am.bkj(1512975038));
				var height=EntryHeight;
				if (height!=null) {
					if (height.Atom is NumAtom) {
						var num=((NumAtom)height.Atom).Real;
					}
					if (height.Atom is NameAtom) {
						var name=((NameAtom)height.Atom).Text;
						if (	name!=am.bkj(1513019379) && 
								name!=null
						)
							validation.ReportIncorrectEntryValue(name);
					}
				}

				validation.Start(am.bkj(1513017757));
				var blockAlign=EntryBlockAlign;
				// BlockAlign has its own set of four allowed names, one of which it shares with
				// Placement.
				if (	blockAlign!=am.bkj(1513010328) && 
						blockAlign!=am.bkj(1513019342) && 
						blockAlign!=am.bkj(1513010325) && 
						blockAlign!=am.bkj(1513019361) && 
						blockAlign!=null
				)
					validation.ReportIncorrectEntryValue(blockAlign);

				validation.Start(am.bkj(1513017373));
				var inlineAlign=EntryInlineAlign;
				// InlineAlign is TextAlign's set without its fourth name, so a value accepted for
				// TextAlign can be reported here.
				if (	inlineAlign!=am.bkj(1513012988) && 
						inlineAlign!=am.bkj(1513020902) && 
						inlineAlign!=am.bkj(1513012936) && 
						inlineAlign!=null
				)
					validation.ReportIncorrectEntryValue(inlineAlign);

				validation.Start(am.bkj(1513017715));
				var tBorderStyle=EntryTBorderStyle;
				// The same ten names as BorderStyle are allowed, but no item count is enforced for
				// TPadding or TBorderStyle.
				if (tBorderStyle!=null) {
					var c=tBorderStyle.Count;
					try {
						mEntryTBorderStyle.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=tBorderStyle[i];
							if (e!=null && 
								e!=am.bkj(1512991603) && 
								e!=am.bkj(1513018959) && 
								e!=am.bkj(1513018968) && 
								e!=am.bkj(1513018965) && 
								e!=am.bkj(1513018918) && 
								e!=am.bkj(1513018931) && 
								e!=am.bkj(1513018892) && 
								e!=am.bkj(1513019671) && 
								e!=am.bkj(1513018905) && 
								e!=am.bkj(1513018901)
							) validation.ReportIncorrectEntryValue(e);
						}
					} finally {
						mEntryTBorderStyle.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017615));
				var tPadding=EntryTPadding;
				if (tPadding!=null) {
					var c=tPadding.Count;
					try {
						mEntryTPadding.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=tPadding[i];
							// TPadding items are integers and must be at least 0, so only a
							// negative item is reported.
							if (e<0) 
								validation.ReportIncorrectEntryValue(e.ToString());
						}
					} finally {
						mEntryTPadding.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017630));
				var baselineShift=EntryBaselineShift;

				validation.Start(am.bkj(1513017698));
				var lineHeight=EntryLineHeight;
				if (lineHeight!=null) {
					if (lineHeight.Atom is NumAtom) {
						var num=((NumAtom)lineHeight.Atom).Real;
					}
					if (lineHeight.Atom is NameAtom) {
						var name=((NameAtom)lineHeight.Atom).Text;
						// A name-valued LineHeight may be either of two names; the second is the
						// same single name that Width and Height allow.
						if (	name!=am.bkj(1512994702) && 
								name!=am.bkj(1513019379) && 
								name!=null
						)
							validation.ReportIncorrectEntryValue(name);
					}
				}

				validation.Start(am.bkj(1513019106));
				var textDecorationColor=EntryTextDecorationColor;
				if (textDecorationColor!=null) {
					var c=textDecorationColor.Count;
					// The three-item count and the 0.0 to 1.0 range rule are the same as for
					// BackgroundColor and Color.
					if (c!=3)
						validation.ReportIncorrectNumberOfEntries(3,c);
					try {
						mEntryTextDecorationColor.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=textDecorationColor[i];
							if (e<0.0)
								validation.ReportIncorrectEntryValue(e.ToString());
							if (e>1.0)
								validation.ReportIncorrectEntryValue(e.ToString());
						}
					} finally {
						mEntryTextDecorationColor.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513019080));
				var textDecorationThickness=EntryTextDecorationThickness;
				// The value is a double?, so when the entry is absent null < 0.0 is false and
				// nothing is reported; only a present negative value, such as -0.5, is reported.
				if (textDecorationThickness<0.0)
					validation.ReportIncorrectEntryValue(textDecorationThickness.ToString());

				validation.Start(am.bkj(1513019050));
				var textDecorationType=EntryTextDecorationType;
				// TextDecorationType accepts four names or absence.
				if (	textDecorationType!=am.bkj(1512991603) && 
						textDecorationType!=am.bkj(1513009382) && 
						textDecorationType!=am.bkj(1513019355) && 
						textDecorationType!=am.bkj(1513019306) && 
						textDecorationType!=null
				)
					validation.ReportIncorrectEntryValue(textDecorationType);

				validation.Start(am.bkj(1513017495));
				var rubyAlign=EntryRubyAlign;
				// RubyAlign accepts five names: TextAlign's four plus one more.
				if (	rubyAlign!=am.bkj(1513012988) && 
						rubyAlign!=am.bkj(1513020902) && 
						rubyAlign!=am.bkj(1513012936) && 
						rubyAlign!=am.bkj(1513019361) && 
						rubyAlign!=am.bkj(1513019320) && 
						rubyAlign!=null
				)
					validation.ReportIncorrectEntryValue(rubyAlign);

				validation.Start(am.bkj(1513017670));
				var rubyPosition=EntryRubyPosition;
				// RubyPosition accepts four names or absence.
				if (	rubyPosition!=am.bkj(1513010328) && 
						rubyPosition!=am.bkj(1513010325) && 
						rubyPosition!=am.bkj(1513019273) && 
						rubyPosition!=am.bkj(1512994196) && 
						rubyPosition!=null
				)
					validation.ReportIncorrectEntryValue(rubyPosition);

				validation.Start(am.bkj(1513019059));
				var glyphOrientationVertical=EntryGlyphOrientationVertical;
				// GlyphOrientationVertical accepts two names or absence.
				if (	glyphOrientationVertical!=am.bkj(1513019291) && 
						glyphOrientationVertical!=am.bkj(1513019379) && 
						glyphOrientationVertical!=null
				)
					validation.ReportIncorrectEntryValue(glyphOrientationVertical);

				validation.Start(am.bkj(1513017685));
				var textPosition=EntryTextPosition;
				// TextPosition accepts three names or absence.
				if (	textPosition!=am.bkj(1513024175) && 
						textPosition!=am.bkj(1513024165) && 
						textPosition!=am.bkj(1512994702) && 
						textPosition!=null
				)
					validation.ReportIncorrectEntryValue(textPosition);

				validation.Start(am.bkj(1513017827));
				var columnCount=EntryColumnCount;

				validation.Start(am.bkj(1513017447));
				var columnGap=EntryColumnGap;
				if (columnGap!=null) {
					var c=columnGap.Count;
					try {
						mEntryColumnGap.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=columnGap[i];
						}
					} finally {
						mEntryColumnGap.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1513017656));
				var columnWidths=EntryColumnWidths;
				if (columnWidths!=null) {
					var c=columnWidths.Count;
					try {
						mEntryColumnWidths.ValidationContext=ValidationContext;
						for (var i=0;i<c;++i) {
							var e=columnWidths[i];
						}
					} finally {
						mEntryColumnWidths.ValidationContext=null;
					}
				}

			} catch (Exception e) {
				// The exception is recorded against this element instead of escaping, so any
				// checks after the one that failed are skipped for this run.
				validation.ReportException(this,e);
			} finally {
				// Clearing the context and calling Finish here pairs with the successful Start
				// above, whatever path the try took.
				var _=ValidationContext=null;
				validation.Finish(this);
			}
			#pragma warning restore
		}
		#region Elements
		/// <summary>
		/// Cache for the wrapped array. It is null until the getter first reads it, the setter
		/// replaces it, and ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackgroundColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double?> mEntryBorderColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryBorderStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double?> mEntryBorderThickness;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPadding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		/// <summary>
		/// Width, Height and LineHeight are cached as plain Element because the stored atom may be
		/// either a number or a name.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryTBorderStyle;
		/// <summary>
		/// TPadding is the only array with int items, and Validate applies a lower bound of zero to
		/// them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryTPadding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryLineHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTextDecorationColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColumnGap;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColumnWidths;
		#endregion
		#region Properties
		/// <summary>
		/// Name-valued entries are not cached: each get and set goes straight to the underlying
		/// helper, so ClearCache has nothing to reset for them.
		/// </summary>
		public string EntryPlacement {
			get { return GetName(am.bkj(1513017511)); }
			set { SetName(am.bkj(1513017511),value); }
		}
		public string EntryWritingMode {
			get { return GetName(am.bkj(1513017463)); }
			set { SetName(am.bkj(1513017463),value); }
		}
		public IList<double> EntryBackgroundColor {
			get {
				// The wrapper is built only when the cache is empty; later reads return the same
				// object, so edits made through it stay visible until ClearCache runs.
				if (mEntryBackgroundColor==null)
					mEntryBackgroundColor=GetAtomicArrayElement<double>(am.bkj(1513017841),false,AtomicTypes.Numbers);
				return mEntryBackgroundColor;
			}
			// The setter stores the element that SetAtomicArrayElement returns, so the next get
			// returns it without reading the entry again.
			set { mEntryBackgroundColor=SetAtomicArrayElement(am.bkj(1513017841),AtomicTypes.Numbers,mEntryBackgroundColor,value); }
		}
		public IList<double?> EntryBorderColor {
			get {
				if (mEntryBorderColor==null)
					mEntryBorderColor=GetAtomicArrayElement<double?>(am.bkj(1513017413),false,AtomicTypes.Numbers);
				return mEntryBorderColor;
			}
			set { mEntryBorderColor=SetAtomicArrayElement(am.bkj(1513017413),AtomicTypes.Numbers,mEntryBorderColor,value); }
		}
		public IList<string> EntryBorderStyle {
			get {
				if (mEntryBorderStyle==null)
					mEntryBorderStyle=GetAtomicArrayElement<string>(am.bkj(1513017387),true,AtomicTypes.Names);
				return mEntryBorderStyle;
			}
			set { mEntryBorderStyle=SetAtomicArrayElement(am.bkj(1513017387),AtomicTypes.Names,mEntryBorderStyle,value); }
		}
		public IList<double?> EntryBorderThickness {
			get {
				if (mEntryBorderThickness==null)
					mEntryBorderThickness=GetAtomicArrayElement<double?>(am.bkj(1513017819),true,AtomicTypes.Numbers);
				return mEntryBorderThickness;
			}
			set { mEntryBorderThickness=SetAtomicArrayElement(am.bkj(1513017819),AtomicTypes.Numbers,mEntryBorderThickness,value); }
		}
		public IList<double> EntryPadding {
			get {
				if (mEntryPadding==null)
					mEntryPadding=GetAtomicArrayElement<double>(am.bkj(1513017773),true,AtomicTypes.Numbers);
				return mEntryPadding;
			}
			set { mEntryPadding=SetAtomicArrayElement(am.bkj(1513017773),AtomicTypes.Numbers,mEntryPadding,value); }
		}
		public IList<double> EntryColor {
			get {
				if (mEntryColor==null)
					mEntryColor=GetAtomicArrayElement<double>(am.bkj(1512993983),false,AtomicTypes.Numbers);
				return mEntryColor;
			}
			set { mEntryColor=SetAtomicArrayElement(am.bkj(1512993983),AtomicTypes.Numbers,mEntryColor,value); }
		}
		/// <summary>
		/// Real-valued entries return null when the entry is absent and are read again on every
		/// access.
		/// </summary>
		public double? EntrySpaceBefore {
			get { return GetReal(am.bkj(1513017401)); }
			set { SetReal(am.bkj(1513017401),value); }
		}
		public double? EntrySpaceAfter {
			get { return GetReal(am.bkj(1513017791)); }
			set { SetReal(am.bkj(1513017791),value); }
		}
		public double? EntryStartIndent {
			get { return GetReal(am.bkj(1513017359)); }
			set { SetReal(am.bkj(1513017359),value); }
		}
		public double? EntryEndIndent {
			get { return GetReal(am.bkj(1513017527)); }
			set { SetReal(am.bkj(1513017527),value); }
		}
		public double? EntryTextIndent {
			get { return GetReal(am.bkj(1513017740)); }
			set { SetReal(am.bkj(1513017740),value); }
		}
		public string EntryTextAlign {
			get { return GetName(am.bkj(1513017479)); }
			set { SetName(am.bkj(1513017479),value); }
		}
		public RectangleElement EntryBBox {
			get {
				if (mEntryBBox==null)
					mEntryBBox=GetElement<RectangleElement>(am.bkj(1512977165),false,null);
				return mEntryBBox;
			}
			set { mEntryBBox=SetElement(am.bkj(1512977165),false,null,value); }
		}
		public Element EntryWidth {
			get {
				if (mEntryWidth==null) {
					// The raw atom is read first and then resolved through Host, so an indirect
					// reference is judged by its target, while the Element keeps the unresolved
					// atom a.
					var a=DictAtom[am.bkj(1512975010)];
					var ra=Host.Resolve(a);
					// Only a resolved number or name is wrapped. Any other type, or a missing
					// entry, leaves the cache null, so the getter returns null and looks again on
					// the next call.
					if (ra!=null) {
						if (ra is NumAtom)
							mEntryWidth=new Element(a,Host);
						else if (ra is NameAtom)
							mEntryWidth=new Element(a,Host);
					}
				}
				return mEntryWidth;
			}
			set {
				// Every non-null value is stored through AutodetectFactory. A null value goes to
				// the final branch, which passes null to SetElement and caches whatever it
				// returns.
				if (value!=null && value.Atom is NumAtom)
					mEntryWidth=SetElement(am.bkj(1512975010),false,ElementFactories.AutodetectFactory,value);
				else if (value!=null && value.Atom is NameAtom)
					mEntryWidth=SetElement(am.bkj(1512975010),false,ElementFactories.AutodetectFactory,value);
				else if (value!=null)
					mEntryWidth=SetElement(am.bkj(1512975010),false,ElementFactories.AutodetectFactory,value);
				else
					mEntryWidth=SetElement<Element>(am.bkj(1512975010),false,null,null);
			}
		}
		public Element EntryHeight {
			get {
				// Height follows the same resolve-then-wrap rule as Width, with the same
				// empty-cache behaviour for values of other types.
				if (mEntryHeight==null) {
					var a=DictAtom[am.bkj(1512975038)];
					var ra=Host.Resolve(a);
					if (ra!=null) {
						if (ra is NumAtom)
							mEntryHeight=new Element(a,Host);
						else if (ra is NameAtom)
							mEntryHeight=new Element(a,Host);
					}
				}
				return mEntryHeight;
			}
			set {
				// As with Width, a null value is the only case that differs from the others in
				// this setter.
				if (value!=null && value.Atom is NumAtom)
					mEntryHeight=SetElement(am.bkj(1512975038),false,ElementFactories.AutodetectFactory,value);
				else if (value!=null && value.Atom is NameAtom)
					mEntryHeight=SetElement(am.bkj(1512975038),false,ElementFactories.AutodetectFactory,value);
				else if (value!=null)
					mEntryHeight=SetElement(am.bkj(1512975038),false,ElementFactories.AutodetectFactory,value);
				else
					mEntryHeight=SetElement<Element>(am.bkj(1512975038),false,null,null);
			}
		}
		public string EntryBlockAlign {
			get { return GetName(am.bkj(1513017757)); }
			set { SetName(am.bkj(1513017757),value); }
		}
		public string EntryInlineAlign {
			get { return GetName(am.bkj(1513017373)); }
			set { SetName(am.bkj(1513017373),value); }
		}
		public IList<string> EntryTBorderStyle {
			get {
				if (mEntryTBorderStyle==null)
					mEntryTBorderStyle=GetAtomicArrayElement<string>(am.bkj(1513017715),true,AtomicTypes.Names);
				return mEntryTBorderStyle;
			}
			set { mEntryTBorderStyle=SetAtomicArrayElement(am.bkj(1513017715),AtomicTypes.Names,mEntryTBorderStyle,value); }
		}
		public IList<int> EntryTPadding {
			get {
				if (mEntryTPadding==null)
					mEntryTPadding=GetAtomicArrayElement<int>(am.bkj(1513017615),true,AtomicTypes.Numbers);
				return mEntryTPadding;
			}
			set { mEntryTPadding=SetAtomicArrayElement(am.bkj(1513017615),AtomicTypes.Numbers,mEntryTPadding,value); }
		}
		public double? EntryBaselineShift {
			get { return GetReal(am.bkj(1513017630)); }
			set { SetReal(am.bkj(1513017630),value); }
		}
		public Element EntryLineHeight {
			get {
				// LineHeight uses the same number-or-name pattern as Width and Height, so an entry
				// of another type reads as null.
				if (mEntryLineHeight==null) {
					var a=DictAtom[am.bkj(1513017698)];
					var ra=Host.Resolve(a);
					if (ra!=null) {
						if (ra is NumAtom)
							mEntryLineHeight=new Element(a,Host);
						else if (ra is NameAtom)
							mEntryLineHeight=new Element(a,Host);
					}
				}
				return mEntryLineHeight;
			}
			set {
				// Any non-null LineHeight value is stored through AutodetectFactory, and the
				// returned element is cached.
				if (value!=null && value.Atom is NumAtom)
					mEntryLineHeight=SetElement(am.bkj(1513017698),false,ElementFactories.AutodetectFactory,value);
				else if (value!=null && value.Atom is NameAtom)
					mEntryLineHeight=SetElement(am.bkj(1513017698),false,ElementFactories.AutodetectFactory,value);
				else if (value!=null)
					mEntryLineHeight=SetElement(am.bkj(1513017698),false,ElementFactories.AutodetectFactory,value);
				else
					mEntryLineHeight=SetElement<Element>(am.bkj(1513017698),false,null,null);
			}
		}
		public IList<double> EntryTextDecorationColor {
			get {
				if (mEntryTextDecorationColor==null)
					mEntryTextDecorationColor=GetAtomicArrayElement<double>(am.bkj(1513019106),false,AtomicTypes.Numbers);
				return mEntryTextDecorationColor;
			}
			set { mEntryTextDecorationColor=SetAtomicArrayElement(am.bkj(1513019106),AtomicTypes.Numbers,mEntryTextDecorationColor,value); }
		}
		public double? EntryTextDecorationThickness {
			get { return GetReal(am.bkj(1513019080)); }
			set { SetReal(am.bkj(1513019080),value); }
		}
		public string EntryTextDecorationType {
			get { return GetName(am.bkj(1513019050)); }
			set { SetName(am.bkj(1513019050),value); }
		}
		public string EntryRubyAlign {
			get { return GetName(am.bkj(1513017495)); }
			set { SetName(am.bkj(1513017495),value); }
		}
		public string EntryRubyPosition {
			get { return GetName(am.bkj(1513017670)); }
			set { SetName(am.bkj(1513017670),value); }
		}
		public string EntryGlyphOrientationVertical {
			get { return GetName(am.bkj(1513019059)); }
			set { SetName(am.bkj(1513019059),value); }
		}
		public string EntryTextPosition {
			get { return GetName(am.bkj(1513017685)); }
			set { SetName(am.bkj(1513017685),value); }
		}
		/// <summary>
		/// ColumnCount is the only integer scalar; GetNum returns null when the entry is absent.
		/// </summary>
		public int? EntryColumnCount {
			get { return GetNum(am.bkj(1513017827)); }
			set { SetNum(am.bkj(1513017827),value); }
		}
		public IList<double> EntryColumnGap {
			get {
				if (mEntryColumnGap==null)
					mEntryColumnGap=GetAtomicArrayElement<double>(am.bkj(1513017447),true,AtomicTypes.Numbers);
				return mEntryColumnGap;
			}
			set { mEntryColumnGap=SetAtomicArrayElement(am.bkj(1513017447),AtomicTypes.Numbers,mEntryColumnGap,value); }
		}
		public IList<double> EntryColumnWidths {
			get {
				if (mEntryColumnWidths==null)
					mEntryColumnWidths=GetAtomicArrayElement<double>(am.bkj(1513017656),true,AtomicTypes.Numbers);
				return mEntryColumnWidths;
			}
			set { mEntryColumnWidths=SetAtomicArrayElement(am.bkj(1513017656),AtomicTypes.Numbers,mEntryColumnWidths,value); }
		}
		#endregion
		/// <summary>
		/// The base cache is cleared first, then every cached wrapper is dropped, so the next read
		/// of each property rebuilds it from the current entries of the object.
		/// </summary>
		public override void ClearCache() {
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
