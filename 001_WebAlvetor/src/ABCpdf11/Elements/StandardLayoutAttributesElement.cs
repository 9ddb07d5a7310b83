using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// This wraps a layout attribute dictionary of a tagged structure element. Each property reads
	/// and writes one dictionary entry. Array, box and mixed-type entries are cached in the
	/// protected fields until ClearCache runs.
	/// </summary>
	public class StandardLayoutAttributesElement : StandardStructureAttributesElement
	{
		#region Protected Fields

		/// <summary>
		/// These fields hold the cached wrappers built by the property getters. Null means not read
		/// yet or absent, and the getters fill them lazily.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackgroundColor = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double?> mEntryBorderColor = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryBorderStyle = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double?> mEntryBorderThickness = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPadding = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColor = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryWidth = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryHeight = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryTBorderStyle = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryTPadding = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryLineHeight = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTextDecorationColor = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColumnGap = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryColumnWidths = null;

		#endregion
		#region Public Constructors

		public StandardLayoutAttributesElement()
		{
		}
		/// <summary>
		/// This wraps an existing atom held by host. If Assign rejects it, the object is never left
		/// half-built, because construction throws ArgumentException.
		/// </summary>
		public StandardLayoutAttributesElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>
		/// This wraps an existing indirect object. If it cannot be assigned, construction throws
		/// ArgumentException.
		/// </summary>
		public StandardLayoutAttributesElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// This creates a new dictionary in the same document as relation, so relation must not be
		/// null. Default leaves the Indirect setting as it is; only Indirect or Direct changes it.
		/// </summary>
		public StandardLayoutAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create runs after Indirect is set, so the chosen form applies to the new object.
			Create(relation.Host);
		}

		#endregion
		#region Public Methods

		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<StandardLayoutAttributesElement>(this, Indirect);
		}

		#endregion
		#region Protected Methods

		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base class adds its entries first, so the required list builds up down the class
			// chain.
			base.GetRequiredEntries(entries);
			// This class adds no required entry; BBox is optional.
		}

		#endregion

		#region Public Properties & Indexers - Table 340 - Layout Attributes For Standard Structure

		/// <summary>
		/// This returns the lowest PDF version that supports the given entry name.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion r = base.GetEntryVersion(entry);
			// Any entry the base class already knows keeps that answer.
			// Only entries the base reports as None are looked up in the table below.
			if (r != PDFVersion.None) return r;
			// A null entry name keeps the base result rather than being compared against every
			// name.
			if (entry == null) return r;
			if (entry == am.bkj(1513017511)/*Placement*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017463)/*WritingMode*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017841)/*BackgroundColor*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017413)/*BorderColor*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017387)/*BorderStyle*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017819)/*BorderThickness*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017773)/*Padding*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017527)/*EndIndent*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512993983)/*Color*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017791)/*SpaceAfter*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017401)/*SpaceBefore*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017359)/*StartIndent*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017740)/*TextIndent*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017479)/*TextAlign*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512977165)/*BBox*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512975010)/*Width*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512975038)/*Height*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017757)/*BlockAlign*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017373)/*InlineAlign*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017715)/*TBorderStyle*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017615)/*TPadding*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017630)/*BaselineShift*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017698)/*LineHeight*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513019106)/*TextDecorationColor*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513019080)/*TextDecorationThickness*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513019050)/*TextDecorationType*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017495)/*RubyAlign*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017670)/*RubyPosition*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513019059)/*GlyphOrientationVertical*/) return PDFVersion.PDF15;
			if (entry == am.bkj(1513017685)/*TextPosition*/) return PDFVersion.PDF20;
			if (entry == am.bkj(1513017827)/*ColumnCount*/) return PDFVersion.PDF16;
			if (entry == am.bkj(1513017447)/*ColumnGap*/) return PDFVersion.PDF16;
			if (entry == am.bkj(1513017656)/*ColumnWidths*/) return PDFVersion.PDF16;
			// Any name not listed here keeps the base answer, None. An entry
			// added to the properties below therefore needs a line here.
			return r;
		}

		/// <summary>
		/// Validate checks each entry in turn. The allowed name sets and array counts come from the
		/// comparisons below.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation at once. The finally block still runs, so
				// Finish is called and the context is reset even on this early return.
				if (!validation.Start(this)) return;

				base.Validate(validation);
				// The context is set only after base validation. This is so that reads of the
				// entries below report problems under this element's own context.
				ValidationContext = validation;

				validation.Start(am.bkj(1513017511));
				string placement = EntryPlacement;
				// An absent Placement is valid. A present one must match one of the listed names.
				if (placement != null
					&& placement != am.bkj(1513019026)
					&& placement != am.bkj(1512994196)
					&& placement != am.bkj(1513010328)
					&& placement != am.bkj(1513012988)
					&& placement != am.bkj(1513012936))
				{
					validation.ReportIncorrectEntryValue(placement);
				}

				validation.Start(am.bkj(1513017463));
				string writingMode = EntryWritingMode;
				// An absent WritingMode is valid; only a present name outside the set is reported.
				if (writingMode != null
					&& writingMode != am.bkj(1513018990)
					&& writingMode != am.bkj(1513018981)
					&& writingMode != am.bkj(1513018992))
				{
					validation.ReportIncorrectEntryValue(writingMode);
				}

				validation.Start(am.bkj(1513017841));
				// The pattern match reads the property, which fills the cached field if it was
				// null. The field used on the next line is therefore the same non-null wrapper.
				if (EntryBackgroundColor is {} EntryBackgroundColors)
				{
					int n = EntryBackgroundColors.Count;
					// A wrong count is reported, but every item present is still range-checked.
					// For example, 4 items gives one count error plus up to four range errors.
					if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						// The array wrapper gets the shared context only while its items are read,
						// so problems found while reading items are reported under this entry. The
						// finally block always detaches it, so later reads outside validation do
						// not report.
						mEntryBackgroundColor.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { double EntryBackgroundColori = EntryBackgroundColors[i];
							if (EntryBackgroundColori < 0) validation.ReportIncorrectEntryValue(EntryBackgroundColori.ToString());
							if (EntryBackgroundColori > 1) validation.ReportIncorrectEntryValue(EntryBackgroundColori.ToString());
						}
					}
					finally
					{
						mEntryBackgroundColor.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017413));
				if (EntryBorderColor is {} EntryBorderColors)
				{
					int n = EntryBorderColors.Count;
					if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						mEntryBorderColor.ValidationContext = ValidationContext;
						// Items in this array are nullable. A null item is skipped, so only
						// present numbers must lie in 0 to 1.
						for (int i = 0; i < n; i++) { double? EntryBorderColori = EntryBorderColors[i];
							if (EntryBorderColori.HasValue)
							{
								if (EntryBorderColori < 0) validation.ReportIncorrectEntryValue(EntryBorderColori.ToString());
								if (EntryBorderColori > 1) validation.ReportIncorrectEntryValue(EntryBorderColori.ToString());
							}
						}
					}
					finally
					{
						mEntryBorderColor.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017387));
				if (EntryBorderStyle is {} EntryBorderStyles)
				{
					int n = EntryBorderStyles.Count;
					// Four items are expected here, where the colour arrays expect three.
					if (n != 4) validation.ReportIncorrectNumberOfEntries(4, n);
					try
					{
						mEntryBorderStyle.ValidationContext = ValidationContext;
						// Null items are skipped. Every other item must be one of the allowed
						// style names, and each bad item is reported separately.
						for (int i = 0; i < n; i++) { string EntryBorderStylei = EntryBorderStyles[i];
							if (EntryBorderStylei != null
								&& EntryBorderStylei != am.bkj(1512991603)
								&& EntryBorderStylei != am.bkj(1513018959)
								&& EntryBorderStylei != am.bkj(1513018968)
								&& EntryBorderStylei != am.bkj(1513018965)
								&& EntryBorderStylei != am.bkj(1513018918)
								&& EntryBorderStylei != am.bkj(1513018931)
								&& EntryBorderStylei != am.bkj(1513018892)
								&& EntryBorderStylei != am.bkj(1513019671)
								&& EntryBorderStylei != am.bkj(1513018905)
								&& EntryBorderStylei != am.bkj(1513018901))
							{
								validation.ReportIncorrectEntryValue(EntryBorderStylei);
							}
						}
					}
					finally
					{
						mEntryBorderStyle.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017819));
				if (EntryBorderThickness is {} EntryBorderThicknesss)
				{
					int n = EntryBorderThicknesss.Count;
					if (n != 4) validation.ReportIncorrectNumberOfEntries(4, n);
					try
					{
						mEntryBorderThickness.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { double? EntryBorderThicknessi = EntryBorderThicknesss[i];
							if (EntryBorderThicknessi.HasValue)
							{
								// Present thickness values only need to be non-negative; there is
								// no upper bound.
								if (EntryBorderThicknessi < 0) validation.ReportIncorrectEntryValue(EntryBorderThicknessi.ToString());
							}
						}
					}
					finally
					{
						mEntryBorderThickness.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017773));
				if (EntryPadding is {} EntryPaddings)
				{
					// No count or range rule is applied to this array. Its items are still read,
					// so an item that cannot be read as a number can report through the context.
					int n = EntryPaddings.Count;
					try
					{
						mEntryPadding.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { double EntryPaddingi = EntryPaddings[i];
						}
					}
					finally
					{
						mEntryPadding.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512993983));
				if (EntryColor is {} EntryColors)
				{
					int n = EntryColors.Count;
					if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						mEntryColor.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { double EntryColori = EntryColors[i];
							if (EntryColori < 0) validation.ReportIncorrectEntryValue(EntryColori.ToString());
							if (EntryColori > 1) validation.ReportIncorrectEntryValue(EntryColori.ToString());
						}
					}
					finally
					{
						mEntryColor.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017401));
				{ var r = EntrySpaceBefore; }

				validation.Start(am.bkj(1513017791));
				{ var r = EntrySpaceAfter; }

				validation.Start(am.bkj(1513017359));
				{ var r = EntryStartIndent; }

				validation.Start(am.bkj(1513017527));
				{ var r = EntryEndIndent; }

				validation.Start(am.bkj(1513017740));
				{ var r = EntryTextIndent; }

				validation.Start(am.bkj(1513017479));
				string textAlign = EntryTextAlign;
				if (textAlign != null
					&& textAlign != am.bkj(1513012988)
					&& textAlign != am.bkj(1513020902)
					&& textAlign != am.bkj(1513012936)
					&& textAlign != am.bkj(1513019361))
				{
					validation.ReportIncorrectEntryValue(textAlign);
				}

				validation.Start(am.bkj(1512977165));
				RectangleElement EntryBBox = this.EntryBBox;
				// An absent box is skipped. A present one validates itself through
				// RectangleElement.
				if (EntryBBox != null)
				{
					EntryBBox.Validate(validation);
				}

				validation.Start(am.bkj(1512975010));
				Element EntryWidth = this.EntryWidth;
				// Width may hold a number or a name. A number is read without a range check. A
				// name must match the single allowed name, and any other name is reported.
				if (EntryWidth is {Atom: NumAtom a1})
				{
					double r = a1.Real;
				}
				if (EntryWidth is {Atom: NameAtom n1})
				{
					if (n1.Text != null && n1.Text != am.bkj(1513019379))
					{
						validation.ReportIncorrectEntryValue(n1.Text);
					}
				}

				validation.Start(am.bkj(1512975038));
				Element EntryHeight = this.EntryHeight;
				if (EntryHeight is {Atom: NumAtom a2})
				{
					double r = a2.Real;
				}
				if (EntryHeight is {Atom: NameAtom n2})
				{
					if (n2.Text != null && n2.Text != am.bkj(1513019379))
					{
						validation.ReportIncorrectEntryValue(n2.Text);
					}
				}

				validation.Start(am.bkj(1513017757));
				string blockAlign = EntryBlockAlign;
				// BlockAlign and InlineAlign use different allowed sets, so each is checked
				// against its own list.
				if (blockAlign != null
					&& blockAlign != am.bkj(1513010328)
					&& blockAlign != am.bkj(1513019342)
					&& blockAlign != am.bkj(1513010325)
					&& blockAlign != am.bkj(1513019361))
				{
					validation.ReportIncorrectEntryValue(blockAlign);
				}

				validation.Start(am.bkj(1513017373));
				string inlineAlign = EntryInlineAlign;
				if (inlineAlign != null
					&& inlineAlign != am.bkj(1513012988)
					&& inlineAlign != am.bkj(1513020902)
					&& inlineAlign != am.bkj(1513012936))
				{
					validation.ReportIncorrectEntryValue(inlineAlign);
				}

				validation.Start(am.bkj(1513017715));
				if (EntryTBorderStyle is {} EntryTBorderStyles)
				{
					// No count rule is applied to this array, unlike the other border-style array,
					// which expects four items. Each item is still checked against the same set of
					// allowed names.
					int n = EntryTBorderStyles.Count;
					try
					{
						mEntryTBorderStyle.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { string EntryTBorderStylei = EntryTBorderStyles[i];
							if (EntryTBorderStylei != null
								&& EntryTBorderStylei != am.bkj(1512991603)
								&& EntryTBorderStylei != am.bkj(1513018959)
								&& EntryTBorderStylei != am.bkj(1513018968)
								&& EntryTBorderStylei != am.bkj(1513018965)
								&& EntryTBorderStylei != am.bkj(1513018918)
								&& EntryTBorderStylei != am.bkj(1513018931)
								&& EntryTBorderStylei != am.bkj(1513018892)
								&& EntryTBorderStylei != am.bkj(1513019671)
								&& EntryTBorderStylei != am.bkj(1513018905)
								&& EntryTBorderStylei != am.bkj(1513018901))
							{
								validation.ReportIncorrectEntryValue(EntryTBorderStylei);
							}
						}
					}
					finally
					{
						mEntryTBorderStyle.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017615));
				if (EntryTPadding is {} EntryTPaddings)
				{
					int n = EntryTPaddings.Count;
					try
					{
						mEntryTPadding.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { int EntryTPaddingi = EntryTPaddings[i];
							// Each present value must be at least 0. Negative values are
							// reported.
							if (EntryTPaddingi < 0) validation.ReportIncorrectEntryValue(EntryTPaddingi.ToString());
						}
					}
					finally
					{
						mEntryTPadding.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017630));
				{ var r = EntryBaselineShift; }

				validation.Start(am.bkj(1513017698));
				Element EntryLineHeight = this.EntryLineHeight;
				if (EntryLineHeight is {Atom: NumAtom a3})
				{
					double r = a3.Real;
				}
				// A line-height name may be either of two allowed names. Width and Height accept
				// only one.
				if (EntryLineHeight is {Atom: NameAtom n3})
				{
					if (n3.Text != null
						&& n3.Text != am.bkj(1512994702)
						&& n3.Text != am.bkj(1513019379))
					{
						validation.ReportIncorrectEntryValue(n3.Text);
					}
				}

				validation.Start(am.bkj(1513019106));
				if (EntryTextDecorationColor is {} EntryTextDecorationColors)
				{
					int n = EntryTextDecorationColors.Count;
					if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						mEntryTextDecorationColor.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { double EntryTextDecorationColori = EntryTextDecorationColors[i];
							if (EntryTextDecorationColori < 0) validation.ReportIncorrectEntryValue(EntryTextDecorationColori.ToString());
							if (EntryTextDecorationColori > 1) validation.ReportIncorrectEntryValue(EntryTextDecorationColori.ToString());
						}
					}
					finally
					{
						mEntryTextDecorationColor.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513019080));
				{ var r = EntryTextDecorationThickness; if (r < 0) validation.ReportIncorrectEntryValue(r.ToString()); }

				validation.Start(am.bkj(1513019050));
				string textDecorationType = EntryTextDecorationType;
				if (textDecorationType != null
					&& textDecorationType != am.bkj(1512991603)
					&& textDecorationType != am.bkj(1513009382)
					&& textDecorationType != am.bkj(1513019355)
					&& textDecorationType != am.bkj(1513019306))
				{
					validation.ReportIncorrectEntryValue(textDecorationType);
				}

				validation.Start(am.bkj(1513017495));
				string rubyAlign = EntryRubyAlign;
				// RubyAlign accepts the TextAlign names plus one more.
				if (rubyAlign != null
					&& rubyAlign != am.bkj(1513012988)
					&& rubyAlign != am.bkj(1513020902)
					&& rubyAlign != am.bkj(1513012936)
					&& rubyAlign != am.bkj(1513019361)
					&& rubyAlign != am.bkj(1513019320))
				{
					validation.ReportIncorrectEntryValue(rubyAlign);
				}

				validation.Start(am.bkj(1513017670));
				string rubyPosition = EntryRubyPosition;
				if (rubyPosition != null
					&& rubyPosition != am.bkj(1513010328)
					&& rubyPosition != am.bkj(1513010325)
					&& rubyPosition != am.bkj(1513019273)
					&& rubyPosition != am.bkj(1512994196))
				{
					validation.ReportIncorrectEntryValue(rubyPosition);
				}

				validation.Start(am.bkj(1513019059));
				string glyphOrientationVertical = EntryGlyphOrientationVertical;
				if (glyphOrientationVertical != null
					&& glyphOrientationVertical != am.bkj(1513019291)
					&& glyphOrientationVertical != am.bkj(1513019379)
					&& glyphOrientationVertical != am.bkj(1513019287))
				{
					validation.ReportIncorrectEntryValue(glyphOrientationVertical);
				}

				validation.Start(am.bkj(1513017685));
				string textPosition = EntryTextPosition;
				// Only one name is accepted here, and any other name is reported.
				if (textPosition != null && textPosition != am.bkj(1513019244))
				{
					validation.ReportIncorrectEntryValue(textPosition);
				}

				validation.Start(am.bkj(1513017827));
				{ var r = EntryColumnCount; }

				validation.Start(am.bkj(1513017447));
				if (EntryColumnGap is {} EntryColumnGaps)
				{
					int n = EntryColumnGaps.Count;
					try
					{
						mEntryColumnGap.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { double EntryColumnGapi = EntryColumnGaps[i];
						}
					}
					finally
					{
						mEntryColumnGap.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513017656));
				if (EntryColumnWidths is {} EntryColumnWidthss)
				{
					int n = EntryColumnWidthss.Count;
					try
					{
						mEntryColumnWidths.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++) { double EntryColumnWidthsi = EntryColumnWidthss[i];
						}
					}
					finally
					{
						mEntryColumnWidths.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				// An exception from any single entry check is reported against this element
				// instead of being thrown. The entries after the failing one are then not checked
				// in this run.
				validation.ReportException(this, exception);
			}
			finally
			{
				// The shared ValidationContext is cleared even when a check throws. Without this,
				// later reads through this element would still report into a validation run that
				// has already finished.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Layout is the value of the Placement entry. This describes how content is 
		/// piled up relations to other content along a given direction -e.g. perpendicular 
		/// to the Start and End handedness of the writing direction. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryPlacement
		{
			get { return GetName(am.bkj(1513017511));  }
			set { SetName(am.bkj(1513017511), value);  }
		}
		/// <summary>
		/// The WritingMode entry is the overall writing direction for text content in this 
		/// element and sub-elements (e.g. text that is not wrapped in nested tags which 
		/// set direction). 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryWritingMode
		{
			get { return GetName(am.bkj(1513017463));  }
			set { SetName(am.bkj(1513017463), value);  }
		}
		/// <summary>
		/// Background color. This is an array of 3 numbers in the range from 0.0 to 1.0. 
		/// The components are, in order, red, green and blue. For example, [ 1.0 1.0 1.0 ] 
		/// would be white. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double> EntryBackgroundColor
		{
			get
			{
				// The second argument is false here, but true for the border-style, thickness,
				// padding and column arrays. The colour arrays and BBox are read with false.
				if (mEntryBackgroundColor == null) mEntryBackgroundColor = GetAtomicArrayElement<double>(am.bkj(1513017841), false, AtomicTypes.Numbers);
				return mEntryBackgroundColor;
			}
			set
			{
				// The setter returns the wrapper it stores, so the cache always matches what was
				// written. Passing the old wrapper lets the helper reuse or replace it.
				mEntryBackgroundColor = SetAtomicArrayElement<double>(am.bkj(1513017841), AtomicTypes.Numbers, mEntryBackgroundColor, value);
			}
		}
		/// <summary>
		/// Border color. This is an array of four sets of 3 numbers in the range from 
		/// 0.0 to 1.0. The four sets of 3 numbers are for each border side - before, after, 
		/// start and end. The sets of 3 numbers - e.g. red, green and blue, state the corresponding 
		/// border color. If there is no border color for a border side, i.e. no border, 
		/// its null. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double?> EntryBorderColor
		{
			get
			{
				if (mEntryBorderColor == null) mEntryBorderColor = GetAtomicArrayElement<double?>(am.bkj(1513017413), false, AtomicTypes.Numbers);
				return mEntryBorderColor;
			}
			set
			{
				mEntryBorderColor = SetAtomicArrayElement<double?>(am.bkj(1513017413), AtomicTypes.Numbers, mEntryBorderColor, value);
			}
		}
		/// <summary>
		/// Border style. This specifies the line style drawn for the four sides of the 
		/// Layout rectangle. It is an array of four name entries where each name represents 
		/// one of the sides in the order before, after, start and end. The default style 
		/// for the sides is None. Possible values are: [ ] An empty array. No borders. 
		/// None No border: no border or padding is drawn for the side. Hidden No border 
		/// or padding is drawn for the side. (The border-collapse attribute must be used 
		/// when it is necessary to allocate half the border width before the before element.) 
		/// Dotted the border is a series of dots. Dashed the border is a series of short 
		/// line segments. Solid the border is a single line. Double the border is two 
		/// solid lines. Groove the border looks as if it were carved in the ame. Ridge 
		/// the border looks as if it were coming out of the canvas. Inset the border makes 
		/// the element look as if it were embedded in the canvas. Outset the border makes 
		/// the element look as it it were coming out of the canvas. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<string> EntryBorderStyle
		{
			get
			{
				// Border-style arrays are read as names. Each item can then be compared against
				// the allowed-name set in Validate.
				if (mEntryBorderStyle == null) mEntryBorderStyle = GetAtomicArrayElement<string>(am.bkj(1513017387), true, AtomicTypes.Names);
				return mEntryBorderStyle;
			}
			set
			{
				mEntryBorderStyle = SetAtomicArrayElement<string>(am.bkj(1513017387), AtomicTypes.Names, mEntryBorderStyle, value);
			}
		}
		/// <summary>
		/// Border thickness. It is an array of four numbers where each number represents 
		/// the width of the border for an element's side e.g. before, after, start and 
		/// end etc. Specifying numbers for a side implicitly specifies that the side has 
		/// a border. Any border side for which BorderStyle has the value None will not 
		/// have a border. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double?> EntryBorderThickness
		{
			get
			{
				if (mEntryBorderThickness == null) mEntryBorderThickness = GetAtomicArrayElement<double?>(am.bkj(1513017819), true, AtomicTypes.Numbers);
				return mEntryBorderThickness;
			}
			set
			{
				mEntryBorderThickness = SetAtomicArrayElement<double?>(am.bkj(1513017819), AtomicTypes.Numbers, mEntryBorderThickness, value);
			}
		}
		/// <summary>
		/// Border padding. This is the space (in points) between the content edge (origin 
		/// shifted using Baseline if applicable) and the border edge. BlockAlign, however, 
		/// applies between the layout edge and the border edge. If a side has no border then 
		/// its inner width is the content length (in dimension being referred) plus the padding 
		/// (on that side). If a side has a border then its inner width includes the border 
		/// width. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double> EntryPadding
		{
			get
			{
				if (mEntryPadding == null) mEntryPadding = GetAtomicArrayElement<double>(am.bkj(1513017773), true, AtomicTypes.Numbers);
				return mEntryPadding;
			}
			set
			{
				mEntryPadding = SetAtomicArrayElement<double>(am.bkj(1513017773), AtomicTypes.Numbers, mEntryPadding, value);
			}
		}
		/// <summary>
		/// Color. This is the color of any content within the element - unless overridden 
		/// by the color attribute of another element. This is an array of 3 numbers in 
		/// the range from 0.0 to 1.0. The components are, in order, red, green and blue. 
		/// For example, [ 1.0 1.0 1.0 ] would be white. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double> EntryColor
		{
			get
			{
				if (mEntryColor == null) mEntryColor = GetAtomicArrayElement<double>(am.bkj(1512993983), false, AtomicTypes.Numbers);
				return mEntryColor;
			}
			set
			{
				mEntryColor = SetAtomicArrayElement<double>(am.bkj(1512993983), AtomicTypes.Numbers, mEntryColor, value);
			}
		}
		/// <summary>
		/// SpaceBefore is the amount of extra space (in points) that, when the Placement 
		/// value is Before or After, if added to the before-edge allocation - i.e. the 
		/// edge which is perpendicular to Placement on the Start end of the direction of 
		/// handedness, allows the element to align its before edge with a reference area. 
		/// <br/>Optional entry.
		/// </summary>
		public double? EntrySpaceBefore
		{
			get { return GetReal(am.bkj(1513017401));  }
			set { SetReal(am.bkj(1513017401), value);  }
		}
		/// <summary>
		/// SpaceAfter is the amount of extra space (in points) that, when the Placement 
		/// value is Before or After, if added to the after-edge allocation - i.e. the edge 
		/// which is perpendicular to Placement on the End end of the direction of handedness, 
		/// allows the element to align its after edge within a reference area. 
		/// <br/>Optional entry.
		/// </summary>
		public double? EntrySpaceAfter
		{
			get { return GetReal(am.bkj(1513017791));  }
			set { SetReal(am.bkj(1513017791), value);  }
		}
		/// <summary>
		/// StartIndent is the amount of space (in points) between the start-edge allocation 
		/// of the element - i.e. the edge which is perpendicular to the flow direction on 
		/// the Start end, and the start-edge allocation of the content area of this element. 
		/// If the SpaceBefore, SpaceAfter or TextAlign attributes require alignment of the 
		/// element within an area allocation, indenting is done relative to that aligned 
		/// position. 
		/// <br/>Optional entry.
		/// </summary>
		public double? EntryStartIndent
		{
			get { return GetReal(am.bkj(1513017359));  }
			set { SetReal(am.bkj(1513017359), value);  }
		}
		/// <summary>
		/// EndIndent is the amount of space (in points) between the end-edge allocation 
		/// of the element - i.e. the edge which is perpendicular to the flow direction on 
		/// the End end, and the end-edge allocation of the content area of this element. 
		/// If the SpaceBefore, SpaceAfter or TextAlign attributes require alignment of the 
		/// element within an area allocation, indenting is done relative to that aligned 
		/// position. 
		/// <br/>Optional entry.
		/// </summary>
		public double? EntryEndIndent
		{
			get { return GetReal(am.bkj(1513017527));  }
			set { SetReal(am.bkj(1513017527), value);  }
		}
		/// <summary>
		/// TextIndent is the extra amount of space (in points) to indent the first 
		/// line of content of this element (e.g. first line of a block of text), relative 
		/// to the start-edge content allocation provided by StartIndent. The value may 
		/// be negative resulting in a hanging indent. 
		/// <br/>Optional entry.
		/// </summary>
		public double? EntryTextIndent
		{
			get { return GetReal(am.bkj(1513017740));  }
			set { SetReal(am.bkj(1513017740), value);  }
		}
		/// <summary>
		/// The TextAlign entry is the relationship between a line of content in the element 
		/// and the delimiting allocation content area e.g. how a line of text in a text 
		/// block is aligned in the block. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryTextAlign
		{
			get { return GetName(am.bkj(1513017479));  }
			set { SetName(am.bkj(1513017479), value);  }
		}
		/// <summary>
		/// BBox is an array of 4 numbers giving the boundaries of the layout allocation rectangle 
		/// (left, bottom, right, top). The rectangle is the bounding rectangle of the element. 
		/// The layout allocation rectangle is divided into element content, padding, borders 
		/// and margins depending on other layout attributes. 
		/// <br/>Optional entry.
		/// </summary>
		public RectangleElement EntryBBox
		{
			get
			{
				// The box is cached after the first read. Changes made to the dictionary from
				// elsewhere are not seen until ClearCache runs.
				if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(am.bkj(1512977165), false, null);
				return mEntryBBox;
			}
			set
			{
				// Setting the box replaces the cached RectangleElement with the one the helper
				// returns.
				mEntryBBox = SetElement<RectangleElement>(am.bkj(1512977165), false, null, value);
			}
		}
		/// <summary>
		/// Width is either a number representing the desired width (in points) of the item 
		/// or the name Auto. Auto means that the preferred width of the element is its natural 
		/// N-dimensional extent. For glyphs and graphics this corresponds to the largest 
		/// horizontal extent. 
		/// <br/>Optional entry.
		/// </summary>
		public Element EntryWidth
		{
			get
			{
				if (mEntryWidth == null)
				{
					// The raw atom is kept in the new Element, not the resolved one. This way a
					// reference stays a reference when written back. The resolved atom is used
					// only to decide the type.
					Atoms.Atom aRecall = DictAtom[am.bkj(1512975010)];
					Atoms.Atom aResolved = Host.Resolve(aRecall);
					// A missing entry, or one that is neither a number nor a name, leaves the
					// cache null. Such an entry is read again from the dictionary on every get.
					if (aResolved != null)
					{
						if (aResolved is NumAtom)
						{
							mEntryWidth = new Element(aRecall, Host);
						}
						else if (aResolved is NameAtom)
						{
							mEntryWidth = new Element(aRecall, Host);
						}
					}
				}
				return mEntryWidth;
			}
			set
			{
				// Number, name and other non-null values are all stored the same way, through the
				// autodetect factory. Only null takes the last path, which clears the entry.
				if (value is {Atom: NumAtom})
				{
					mEntryWidth = SetElement<Element>(am.bkj(1512975010), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is {Atom: NameAtom})
				{
					mEntryWidth = SetElement<Element>(am.bkj(1512975010), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value != null)
				{
					mEntryWidth = SetElement<Element>(am.bkj(1512975010), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				// A null value removes the Width entry and clears the cached Element.
				mEntryWidth = SetElement<Element>(am.bkj(1512975010), false, null, null);
			}
		}
		/// <summary>
		/// Height is either a number representing the desired height (in points) of the item 
		/// or the name Auto. Auto means that the preferred height of the element is its natural 
		/// N-dimensional extent. 
		/// <br/>Optional entry.
		/// </summary>
		public Element EntryHeight
		{
			get
			{
				if (mEntryHeight == null)
				{
					// This follows the same rules as EntryWidth: the raw atom is kept, and
					// anything other than a number or a name is not cached.
					Atoms.Atom aRecall = DictAtom[am.bkj(1512975038)];
					Atoms.Atom aResolved = Host.Resolve(aRecall);
					if (aResolved != null)
					{
						if (aResolved is NumAtom)
						{
							mEntryHeight = new Element(aRecall, Host);
						}
						else if (aResolved is NameAtom)
						{
							mEntryHeight = new Element(aRecall, Host);
						}
					}
				}
				return mEntryHeight;
			}
			set
			{
				if (value is {Atom: NumAtom})
				{
					mEntryHeight = SetElement<Element>(am.bkj(1512975038), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is {Atom: NameAtom})
				{
					mEntryHeight = SetElement<Element>(am.bkj(1512975038), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value != null)
				{
					mEntryHeight = SetElement<Element>(am.bkj(1512975038), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				// A null value removes the Height entry.
				mEntryHeight = SetElement<Element>(am.bkj(1512975038), false, null, null);
			}
		}
		/// <summary>
		/// BlockAlign is the relationship between an item's extent in the stacking direction 
		/// and its parents allocation in the same direction. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryBlockAlign
		{
			get { return GetName(am.bkj(1513017757));  }
			set { SetName(am.bkj(1513017757), value);  }
		}
		/// <summary>
		/// InlineAlign is the relationship between an item's extent in the direction of 
		/// inline progression e.g. start to end, and its parents allocation. Inline means 
		/// the inline-start to inline-end of the writing direction. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryInlineAlign
		{
			get { return GetName(am.bkj(1513017373));  }
			set { SetName(am.bkj(1513017373), value);  }
		}
		/// <summary>
		/// T stands for transform. TBorderStyle is the same as BorderStyle but considers 
		/// side values to be specified according to sides of the transformed rectangle instead 
		/// of sides of the layout rectangle. This attribute only applies to glyph elements. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<string> EntryTBorderStyle
		{
			get
			{
				if (mEntryTBorderStyle == null) mEntryTBorderStyle = GetAtomicArrayElement<string>(am.bkj(1513017715), true, AtomicTypes.Names);
				return mEntryTBorderStyle;
			}
			set
			{
				mEntryTBorderStyle = SetAtomicArrayElement<string>(am.bkj(1513017715), AtomicTypes.Names, mEntryTBorderStyle, value);
			}
		}
		/// <summary>
		/// Padding of the character indices to the four sides of the border of the glyph. 
		/// The Writing system order is begin, end, before and after - character index means 
		/// the sides of the transformed rectangle. Before applicable attributes are applied 
		/// this attribute only applies to glyph elements. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<int> EntryTPadding
		{
			get
			{
				// TPadding items are typed as int, unlike Padding, which uses double. The lower
				// bound check in Validate works on these integers.
				if (mEntryTPadding == null) mEntryTPadding = GetAtomicArrayElement<int>(am.bkj(1513017615), true, AtomicTypes.Numbers);
				return mEntryTPadding;
			}
			set
			{
				mEntryTPadding = SetAtomicArrayElement<int>(am.bkj(1513017615), AtomicTypes.Numbers, mEntryTPadding, value);
			}
		}
		/// <summary>
		/// Baseline is an amount in points up from the baseline used by Warichu elements 
		/// and others with vertically oriented line content areas. 
		/// <br/>Optional entry.
		/// </summary>
		public double? EntryBaselineShift
		{
			get { return GetReal(am.bkj(1513017630));  }
			set { SetReal(am.bkj(1513017630), value);  }
		}
		/// <summary>
		/// The LineHeight entry is a positive number representing the distance (in points) 
		/// between two lines of text, or one of the names Normal or Auto. Normal means 1.0 
		/// times the default line height for the content and Auto means 1.2 times the point 
		/// size. 
		/// <br/>Optional entry.
		/// </summary>
		public Element EntryLineHeight
		{
			get
			{
				if (mEntryLineHeight == null)
				{
					// This follows the same rules as EntryWidth and EntryHeight. A value that is
					// neither a number nor a name reads as null.
					Atoms.Atom aRecall = DictAtom[am.bkj(1513017698)];
					Atoms.Atom aResolved = Host.Resolve(aRecall);
					if (aResolved != null)
					{
						if (aResolved is NumAtom)
						{
							mEntryLineHeight = new Element(aRecall, Host);
						}
						else if (aResolved is NameAtom)
						{
							mEntryLineHeight = new Element(aRecall, Host);
						}
					}
				}
				return mEntryLineHeight;
			}
			set
			{
				if (value is {Atom: NumAtom})
				{
					mEntryLineHeight = SetElement<Element>(am.bkj(1513017698), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is {Atom: NameAtom})
				{
					mEntryLineHeight = SetElement<Element>(am.bkj(1513017698), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value != null)
				{
					mEntryLineHeight = SetElement<Element>(am.bkj(1513017698), false, Element.ElementFactories.AutodetectFactory, value);
					return;
				}
				// A null value removes the LineHeight entry.
				mEntryLineHeight = SetElement<Element>(am.bkj(1513017698), false, null, null);
			}
		}
		/// <summary>
		/// TextDecorationColor is an array of 3 numbers in the range from 0.0 to 1.0. The 
		/// components are, in order, red, green and blue. For example, [ 1.0 1.0 1.0 ] 
		/// would be white. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double> EntryTextDecorationColor
		{
			get
			{
				if (mEntryTextDecorationColor == null) mEntryTextDecorationColor = GetAtomicArrayElement<double>(am.bkj(1513019106), false, AtomicTypes.Numbers);
				return mEntryTextDecorationColor;
			}
			set
			{
				mEntryTextDecorationColor = SetAtomicArrayElement<double>(am.bkj(1513019106), AtomicTypes.Numbers, mEntryTextDecorationColor, value);
			}
		}
		/// <summary>
		/// TextDecorationThickness is an amount in points indicating the thickness of the 
		/// line used by the strike through, overline or underline. 
		/// <br/>Optional entry.
		/// </summary>
		public double? EntryTextDecorationThickness
		{
			get { return GetReal(am.bkj(1513019080));  }
			set { SetReal(am.bkj(1513019080), value);  }
		}
		/// <summary>
		/// TextDecorationType indicates which kind of line decoration, such as strikethrough, 
		/// overline or underline, is applied to the text. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryTextDecorationType
		{
			get { return GetName(am.bkj(1513019050));  }
			set { SetName(am.bkj(1513019050), value);  }
		}
		/// <summary>
		/// RubyAlign is the relationship between a line of ruby text in a ruby element and 
		/// the delimiting allocation content area. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryRubyAlign
		{
			get { return GetName(am.bkj(1513017495));  }
			set { SetName(am.bkj(1513017495), value);  }
		}
		/// <summary>
		/// RubyPosition is the position of the ruby element text to indicate whether it 
		/// is displayed before, after, on top of or over the base text. RubyPosition is 
		/// ignored for an inline element. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryRubyPosition
		{
			get { return GetName(am.bkj(1513017670));  }
			set { SetName(am.bkj(1513017670), value);  }
		}
		/// <summary>
		/// GlyphOrientationVertical whether characters are displayed with their natural 
		/// orientation or rotated such that they appear with their ascent line on the left 
		/// or right. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryGlyphOrientationVertical
		{
			get { return GetName(am.bkj(1513019059));  }
			set { SetName(am.bkj(1513019059), value);  }
		}
		/// <summary>
		/// TextPosition is the position of the text relative to the surrounding text. 
		/// <br/>Optional entry.
		/// </summary>
		public string EntryTextPosition
		{
			get { return GetName(am.bkj(1513017685));  }
			set { SetName(am.bkj(1513017685), value);  }
		}
		/// <summary>
		/// ColumnCount the number of colums. When a 
		/// <see cref="T:WebAlvetor.ABCpdf11.Elements.StandardStructureElement" /> 
		/// represents a layout allocation for a collection of items arranged in columns, 
		/// the ColumnCount entry states how many columns there are. If the number is more 
		/// than one, the attribute is inherited by the allocations of each column. 
		/// <br/>Optional entry.
		/// </summary>
		public int? EntryColumnCount
		{
			// ColumnCount is read as an integer. Validate only reads it and applies no range rule.
			get { return GetNum(am.bkj(1513017827));  }
			set { SetNum(am.bkj(1513017827), value);  }
		}
		/// <summary>
		/// ColumnGap is the width in points of the column gap in a multi-column layout. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double> EntryColumnGap
		{
			get
			{
				// Both column arrays are read with the same flags as the padding arrays. Validate
				// applies no count or range rule to them.
				if (mEntryColumnGap == null) mEntryColumnGap = GetAtomicArrayElement<double>(am.bkj(1513017447), true, AtomicTypes.Numbers);
				return mEntryColumnGap;
			}
			set
			{
				mEntryColumnGap = SetAtomicArrayElement<double>(am.bkj(1513017447), AtomicTypes.Numbers, mEntryColumnGap, value);
			}
		}
		/// <summary>
		/// ColumnWidths is an array where each number represents the width of columns starting 
		/// with the first column. If the array contains fewer values than there are columns 
		/// its final value is repeated for each column that lacks a value. Each value is 
		/// in points. This attribute is inherited by the allocations of each column if the 
		/// ColumnCount is more than one. 
		/// <br/>Optional entry.
		/// </summary>
		public IList<double> EntryColumnWidths
		{
			get
			{
				if (mEntryColumnWidths == null) mEntryColumnWidths = GetAtomicArrayElement<double>(am.bkj(1513017656), true, AtomicTypes.Numbers);
				return mEntryColumnWidths;
			}
			set
			{
				mEntryColumnWidths = SetAtomicArrayElement<double>(am.bkj(1513017656), AtomicTypes.Numbers, mEntryColumnWidths, value);
			}
		}

		#endregion

		/// <summary>
		/// Only the cached wrappers are dropped here, not the dictionary entries. Each property
		/// getter rebuilds its wrapper from the dictionary on the next read. Any new cached field
		/// must also be nulled here, or its getter will keep returning a wrapper made before the
		/// cache was cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryBackgroundColor = null;
			mEntryBorderColor = null;
			mEntryBorderStyle = null;
			mEntryBorderThickness = null;
			mEntryPadding = null;
			mEntryColor = null;
			mEntryBBox = null;
			mEntryWidth = null;
			mEntryHeight = null;
			mEntryTBorderStyle = null;
			mEntryTPadding = null;
			mEntryLineHeight = null;
			mEntryTextDecorationColor = null;
			mEntryColumnGap = null;
			mEntryColumnWidths = null;
		}
	}
}
