using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>Special case element, class represents PDF structure element Layout Attribute Standard Type (PDF 32000 14.8.5.6.1)</summary>
	public class StandardLayoutAttributesElement : StandardStructureAttributesElement
	{
		///<summary>Constructs new instance</summary>
		///<remarks>The element is initially empty and not associated with any host</remarks>
		public StandardLayoutAttributesElement() : base()
		{
		}
		///<summary>Constructs new instance from PDF structure</summary>
		///<param name="atom">PDF atom holding the element</param>
		///<param name="host">The host for creating child elements for this element</param>
		public StandardLayoutAttributesElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom cannot back this element, and construction then
			// fails instead of leaving a half-bound instance.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException("atom");
			}
		}
		///<summary>Constructs new instance from indirect object.</summary>
		///<param name="obj">The object to construct from</param>
		public StandardLayoutAttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException("obj");
			}
		}
		///<summary>Constructs new instance.</summary>
		///<param name="relation">The relation to use for host</param>
		///<param name="options">The options</param>
		public StandardLayoutAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves Indirect as the base constructor set it. Only the
			// explicit Indirect and Direct options override it.
			if (options==CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options==CreationOptions.Direct)
			{
				Indirect = false;
			}
			// Create must run after Indirect is settled, because the new object is created in the
			// relation's host using that setting.
			Create(relation.Host);
		}
		/// <summary>Deep copy</summary>
		public override object Clone()
		{
			// The copy keeps this element's Indirect setting, so a direct attribute dictionary is
			// cloned as direct and an indirect one as indirect.
			return Element.Clone<StandardLayoutAttributesElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries)
		{
			// Only the inherited required entries are listed; BBox is optional.
			base.GetRequiredEntries(entries);
		}
		///<summary>Gets PDF version required for element's entry</summary>
		///<param name="entry">The entry to query</param>
		///<returns>The required PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry version known to the base class takes precedence. The table below is
			// consulted only when the base returns PDFVersion.Default.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version!= PDFVersion.Default)
			{
			    return version;
			}
			// Names not listed fall through to PDFVersion.Default, which callers see as "no
			// particular version required".
			switch (entry)
			{
				case "Placement":
				case "EndIndent":
				case "TextAlign":
				case "SpaceBefore":
				case "StartIndent":
				case "WritingMode":
				case "InlineAlign":
				case "Width":
				case "BlockAlign":
				case "LineHeight":
				case "SpaceAfter":
				case "TextIndent":
				case "BBox":
				case "Height":
				case "BaselineShift":
				case "TextDecorationType":
					return PDFVersion.PDF10;

				case "RubyAlign":
				case "BorderColor":
				case "BorderStyle":
				case "BackgroundColor":
				case "BorderThickness":
				case "Color":
				case "TBorderStyle":
				case "RubyPosition":
				case "Padding":
				case "TPadding":
				case "TextDecorationColor":
				case "TextDecorationThickness":
				case "GlyphOrientationVertical":
					return PDFVersion.PDF15;

				case "ColumnGap":
				case "ColumnCount":
				case "ColumnWidths":
					return PDFVersion.PDF16;

				case "TextPosition":
					return PDFVersion.PDF20;

				default:
					break;
			}
			return PDFVersion.Default;
		}
		///<summary>Validates element</summary>
		///<param name="validation">Stores validation result</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the early return still runs the finally block,
				// so ValidationContext is cleared and Finish is called exactly once.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is held only for the duration of this validation and is reset to
				// null in the outer finally, even when an exception escapes an entry check.
				ValidationContext = validation;

				//Placement entry
				validation.Start("Placement");

				// A null name means the entry is absent. It is accepted in every name check below,
				// so an optional entry never produces a report just by being missing.
				string s = EntryPlacement;
				if (s != "Block" && s != "Inline" && s != "Before" && s != "Start" && s != "End" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//WritingMode entry
				validation.Start("WritingMode");
				s = EntryWritingMode;
				if (s != "LrTb" && s != "RlTb" && s != "TbRl" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//BackgroundColor entry
				validation.Start("BackgroundColor");
				var color = EntryBackgroundColor;
				if (color != null)
				{
					var count = color.Count;
					// A wrong component count is reported, but the loop still range-checks
					// whatever components exist. For example, [0.5 2] gives one count report and
					// one value report for 2.
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						// The array gets the shared context so problems found while reading its
						// members land in the same validation. The finally block detaches it even
						// if reading a member throws.
						mEntryBackgroundColor.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var c = color[i];
							// Colour components must lie in 0 to 1 inclusive. For example, -0.1
							// and 1.2 are each reported, while 0 and 1 pass.
							if (c < 0)
							{
								validation.ReportIncorrectEntryValue(c.ToString());
							}
							if (c > 1)
							{
								validation.ReportIncorrectEntryValue(c.ToString());
							}
						}
					}
					finally
					{
						mEntryBackgroundColor.ValidationContext = null;
					}
				}

				//BorderColor
				validation.Start("BorderColor");
				var borderColor = EntryBorderColor;
				if (borderColor != null)
				{
					var count = borderColor.Count;
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						mEntryBorderColor.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var c = borderColor[i];
							// BorderColor members are nullable. A missing member is skipped rather
							// than reported, and only present values are range-checked.
							if (c!=null)
							{
							    if (c < 0)
							    {
							    	validation.ReportIncorrectEntryValue(c.ToString());
							    }
							    if (c > 1)
							    {
							    	validation.ReportIncorrectEntryValue(c.ToString());
							    }
							}
						}
					}
					finally
					{
						mEntryBorderColor.ValidationContext = null;
					}
				}

				//BorderStyle
				validation.Start("BorderStyle");
				var bs = EntryBorderStyle;
				if (bs != null)
				{
					var count = bs.Count;
					// BorderStyle and BorderThickness expect four members. A shorter or longer
					// array is reported, but its members are still checked.
					if (count != 4)
					{
						validation.ReportIncorrectNumberOfEntries(4, count);
					}
					try
					{
						mEntryBorderStyle.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							s = bs[i];
							switch (s)
							{
								//supported values
								case "None":
								case "Hidden":
								case "Dotted":
								case "Dashed":
								case "Solid":
								case "Double":
								case "Groove":
								case "Ridge":
								case "Inset":
								case "Outset":
									break;
								default:
									// A null member of a style array is tolerated. Only a present
									// name outside the listed set is reported.
									if (s != null)
									{
										validation.ReportIncorrectEntryValue(s);
									}
									break;
							}
						}
					}
					finally
					{
						mEntryBorderStyle.ValidationContext = null;
					}
				}

				//BorderThickness entry
				validation.Start("BorderThickness");
				var thickness = EntryBorderThickness;
				if (thickness != null)
				{
					var count = thickness.Count;
					if (count != 4)
					{
						validation.ReportIncorrectNumberOfEntries(4, count);
					}
					try
					{
						mEntryBorderThickness.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var v = thickness[i];
							if (v != null)
							{
								// Thickness may be zero. Only negative values are reported, so [0
								// 1 0 1] passes and [-1 1 1 1] gives one report.
								if (v < 0)
								{
									validation.ReportIncorrectEntryValue(v.ToString());
								}
							}
						}
					}
					finally
					{
						mEntryBorderThickness.ValidationContext = null;
					}
				}

				//Padding entry
				validation.Start("Padding");
				var padding = EntryPadding;
				if (padding != null)
				{
					var count = padding.Count;
					try
					{
						mEntryPadding.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var p = padding[i];
						}
					}
					finally
					{
						mEntryPadding.ValidationContext = null;
					}
				}

				//Color entry
				validation.Start("Color");
				var c1 = EntryColor;
				if (c1 != null)
				{
					var count = c1.Count;
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						mEntryColor.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var c = c1[i];
							if (c < 0)
							{
								validation.ReportIncorrectEntryValue(c.ToString());
							}
							if (c > 1)
							{
								validation.ReportIncorrectEntryValue(c.ToString());
							}
						}
					}
					finally
					{
						mEntryColor.ValidationContext = null;
					}
				}

				//SpaceBefore entry
				validation.Start("SpaceBefore");
				var sb = EntrySpaceBefore;

				//SpaceAfter entry
				validation.Start("SpaceAfter");
				var id = EntrySpaceAfter;

				//StartIndent entry
				validation.Start("StartIndent");
				var si = EntryStartIndent;

				//EndIndent entry
				validation.Start("EndIndent");
				var ei = EntryEndIndent;

				//TextIndent entry
				validation.Start("TextIndent");
				id = EntryTextIndent;

				//TextAlign entry
				validation.Start("TextAlign");
				s = EntryTextAlign;
				if (s != "Start" && s != "Center" && s != "End" && s != "Justify" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//BBox entry
				validation.Start("BBox");
				RectangleElement el;
				el = EntryBBox;
				if (el != null)
				{
					el.Validate(validation);
				}

				//Width entry
				validation.Start("Width");
				var element = EntryWidth;
				// A numeric Width is read but not range-checked here. Only a name value is tested,
				// and it must be "Auto".
				if (element != null && element.Atom is NumAtom)
				{
					var width = (double) ((NumAtom)element.Atom).Real;
				}
				if (element != null && element.Atom is NameAtom)
				{
					s = ((NameAtom) element.Atom).Text;
					if (s != "Auto" && s != null)
					{
						validation.ReportIncorrectEntryValue(s);
					}
				}

				//Height entry
				validation.Start("Height");
				element = EntryHeight;
				if (element != null && element.Atom is NumAtom)
				{
					var height = (double) ((NumAtom)element.Atom).Real;
				}
				if (element != null && element.Atom is NameAtom)
				{
					s = ((NameAtom) element.Atom).Text;
					if (s != "Auto" && s != null)
					{
						validation.ReportIncorrectEntryValue(s);
					}
				}

				//BlockAlign entry
				validation.Start("BlockAlign");
				s = EntryBlockAlign;
				if (s != "Before" && s != "Middle" && s != "After" && s != "Justify" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//InlineAlign
				validation.Start("InlineAlign");
				s = EntryInlineAlign;
				if (s != "Start" && s != "Center" && s != "End" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//TBorderStyle
				validation.Start("TBorderStyle");
				// TBorderStyle uses the same allowed names as BorderStyle, but no member count is
				// enforced.
				var ts = EntryTBorderStyle;
				if (ts != null)
				{
					var count = ts.Count;
					try
					{
						mEntryTBorderStyle.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							s = ts[i];
							switch (s)
							{
								//supported values
								case "None":
								case "Hidden":
								case "Dotted":
								case "Dashed":
								case "Solid":
								case "Double":
								case "Groove":
								case "Ridge":
								case "Inset":
								case "Outset":
									break;
								default:
									if (s != null)
									{
										validation.ReportIncorrectEntryValue(s);
									}
									break;
							}
						}
					}
					finally
					{
						mEntryTBorderStyle.ValidationContext = null;
					}
				}

				//TPadding
				validation.Start("TPadding");
				var pad = EntryTPadding;
				if (pad != null)
				{
					int count = pad.Count;
					try
					{
						mEntryTPadding.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							int v = pad[i];
							// TPadding members are read as integers, and any value below 0 is
							// reported; 0 passes.
							if (v<0)
							{
								validation.ReportIncorrectEntryValue(v.ToString());
							}
						}
					}
					finally
					{
						mEntryTPadding.ValidationContext = null;
					}
				}

				//BaselineShift entry
				validation.Start("BaselineShift");
				var baselineShift = EntryBaselineShift;

				//LineHeight entry
				validation.Start("LineHeight");
				element = EntryLineHeight;
				if (element != null && element.Atom is NumAtom)
				{
					var lh = (double) ((NumAtom)element.Atom).Real;
				}
				if (element != null && element.Atom is NameAtom)
				{
					s = ((NameAtom) element.Atom).Text;
					// LineHeight accepts a number, "Normal" or "Auto". Any other name is reported.
					if (s != "Normal" && s != "Auto" && s != null)
					{
						validation.ReportIncorrectEntryValue(s);
					}
				}

				//TextDecorationColor entry
				validation.Start("TextDecorationColor");
				var cm = EntryTextDecorationColor;
				if (cm != null)
				{
					var count = cm.Count;
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						mEntryTextDecorationColor.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var v = cm[i];
							if (v < 0)
							{
								validation.ReportIncorrectEntryValue(v.ToString());
							}
							if (v > 1)
							{
								validation.ReportIncorrectEntryValue(v.ToString());
							}
						}
					}
					finally
					{
						mEntryTextDecorationColor.ValidationContext = null;
					}
				}

				//TextDecorationThickness entry
				validation.Start("TextDecorationThickness");
				var td = EntryTextDecorationThickness;
				// When the entry is absent, td is null and the lifted comparison is false, so a
				// missing thickness is not reported. Zero passes.
				if (td < 0)
				{
					validation.ReportIncorrectEntryValue(td.ToString());
				}

				//TextDecorationType entry
				validation.Start("TextDecorationType");
				s = EntryTextDecorationType;
				if (s != "None" && s != "Underline" && s != "Overline" && s != "LineThrough" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//RubyAlign entry
				validation.Start("RubyAlign");
				s = EntryRubyAlign;
				if (s != "Start" && s != "Center" && s != "End" && s != "Justify" && s != "Distribute" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//RubyPosition entry
				validation.Start("RubyPosition");
				s = EntryRubyPosition;
				if (s != "Before" && s != "After" && s != "Warichu" && s != "Inline" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//GlyphOrientationVertical entry
				validation.Start("GlyphOrientationVertical");
				s = EntryGlyphOrientationVertical;
				if (s != "Auto" && s != "None" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//TextPosition entry
				validation.Start("TextPosition");
				// TextPosition allows only the three listed names. Its version is checked
				// separately in GetEntryVersion.
				s = EntryTextPosition;
				if (s != "Normal" && s != "Subscript" && s != "Superscript" && s != null)
				{
					validation.ReportIncorrectEntryValue(s);
				}

				//ColumnCount entry
				validation.Start("ColumnCount");
				var i1 = EntryColumnCount;

				//ColumnGap entry
				validation.Start("ColumnGap");
				var ad = EntryColumnGap;
				if (ad != null)
				{
					var count = ad.Count;
					try
					{
						mEntryColumnGap.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var v = ad[i];
						}
					}
					finally
					{
						mEntryColumnGap.ValidationContext = null;
					}
				}

				//ColumnWidths entry
				validation.Start("ColumnWidths");
				var cw = EntryColumnWidths;
				if (cw != null)
				{
					var count = cw.Count;
					try
					{
						mEntryColumnWidths.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var v = cw[i];
						}
					}
					finally
					{
						mEntryColumnWidths.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from an entry check is recorded against this element instead of
				// propagating. Entries after the failing one are then not checked in this pass.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish, so nothing that Finish triggers sees a
				// stale context from this element.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		///<summary>Gets or sets "Placement" entry - a PDF name representing Standard Structure Type "Placement". The default value is "Inline". Valid values "Block", "Inline", "Before", "Start", "End".</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryPlacement
		{
			get
			{
				return GetName("Placement");
			}
			set
			{
				SetName("Placement", value);
			}
		}
		///<summary>Gets or sets "WritingMode" entry - a PDF name representing Standard Structure Type "WritingMode". The default value is "LrTb". Valid values "LrTb", "RlTb", "TbRl".</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryWritingMode
		{
			get
			{
				return GetName("WritingMode");
			}
			set
			{
				SetName("WritingMode", value);
			}
		}
		///<summary>Gets or sets "BackgroundColor" entry - a PDF array of numbers representing Standard Structure Type "BackgroundColor".</summary>
		///<remarks>This entry is optional</remarks>
		public IList<double> EntryBackgroundColor
		{
			get
			{
			    if (mEntryBackgroundColor == null)
			    {
				    // The wrapper is created on first read and cached. Later reads return the same
				    // instance until the setter replaces it or ClearCache drops it.
				    mEntryBackgroundColor = GetAtomicArrayElement<double>("BackgroundColor", false, AtomicTypes.Numbers);
			    }
			    return mEntryBackgroundColor;
			}
			set
			{
				// The setter stores the wrapper returned for the new value, so the cache always
				// matches what was just written to the dictionary.
				mEntryBackgroundColor = SetAtomicArrayElement<double>("BackgroundColor", AtomicTypes.Numbers, mEntryBackgroundColor, value);
			}
		}
		///<summary>Gets or sets "BorderColor" entry - a PDF array of numbers representing Standard Structure Type "BorderColor".</summary>
		///<remarks>This entry is optional. Individual array members are optional.</remarks>
		public IList<double?> EntryBorderColor
		{
			get
			{
			    if (mEntryBorderColor == null)
			    {
				    // BorderColor is read as nullable doubles so that individual missing members
				    // can be represented.
				    mEntryBorderColor = GetAtomicArrayElement<double?>("BorderColor", false, AtomicTypes.Numbers);
			    }
			    return mEntryBorderColor;
			}
			set
			{
				mEntryBorderColor = SetAtomicArrayElement<double?>("BorderColor", AtomicTypes.Numbers, mEntryBorderColor, value);
			}
		}
		///<summary>Gets or sets "BorderStyle" entry - a PDF array of names representing Standard Structure Type "BorderStyle". Valid values "None", "Hidden", "Dotted", "Dashed", "Solid", "Double", "Groove", "Ridge", "Inset", "Outset".</summary>
		///<remarks>This entry is optional. Individual array members are optional.</remarks>
		public IList<string> EntryBorderStyle
		{
			get
			{
			    if (mEntryBorderStyle == null)
			    {
				    mEntryBorderStyle = GetAtomicArrayElement<string>("BorderStyle", true, AtomicTypes.Names);
			    }
			    return mEntryBorderStyle;
			}
			set
			{
				mEntryBorderStyle = SetAtomicArrayElement<string>("BorderStyle", AtomicTypes.Names, mEntryBorderStyle, value);
			}
		}
		///<summary>Gets or sets "BorderThickness" entry - a PDF array of numbers representing Standard Structure Type "BorderThickness".</summary>
		///<remarks>This entry is optional. Individual array members are optional.</remarks>
		public IList<double?> EntryBorderThickness
		{
			get
			{
			    if (mEntryBorderThickness == null)
			    {
				    mEntryBorderThickness = GetAtomicArrayElement<double?>("BorderThickness", true, AtomicTypes.Numbers);
			    }
			    return mEntryBorderThickness;
			}
			set
			{
				mEntryBorderThickness = SetAtomicArrayElement<double?>("BorderThickness", AtomicTypes.Numbers, mEntryBorderThickness, value);
			}
		}
		///<summary>Gets or sets "Padding" entry - a PDF array of numbers representing Standard Structure Type "Padding".</summary>
		///<remarks>This entry is optional.</remarks>
		public IList<double> EntryPadding
		{
			get
			{
			    if (mEntryPadding == null)
			    {
				    mEntryPadding = GetAtomicArrayElement<double>("Padding", true, AtomicTypes.Numbers);
			    }
			    return mEntryPadding;
			}
			set
			{
				mEntryPadding = SetAtomicArrayElement<double>("Padding", AtomicTypes.Numbers, mEntryPadding, value);
			}
		}
		///<summary>Gets or sets "Color" entry - a PDF array of numbers representing Standard Structure Type "Color".</summary>
		///<remarks>This entry is optional</remarks>
		public IList<double> EntryColor
		{
			get
			{
			    if (mEntryColor == null)
			    {
				    mEntryColor = GetAtomicArrayElement<double>("Color", false, AtomicTypes.Numbers);
			    }
			    return mEntryColor;
			}
			set
			{
				mEntryColor = SetAtomicArrayElement<double>("Color", AtomicTypes.Numbers, mEntryColor, value);
			}
		}
		///<summary>Gets or sets "SpaceBefore" entry - a PDF number representing Standard Structure Type "SpaceBefore". The default value is "0".</summary>
		///<remarks>This entry is optional</remarks>
		public double? EntrySpaceBefore
		{
			get
			{
				return GetReal("SpaceBefore");
			}
			set
			{
				SetReal("SpaceBefore", value);
			}
		}
		///<summary>Gets or sets "SpaceAfter" entry - a PDF number representing Standard Structure Type "SpaceAfter". The default value is "0".</summary>
		///<remarks>This entry is optional</remarks>
		public double? EntrySpaceAfter
		{
			get
			{
				return GetReal("SpaceAfter");
			}
			set
			{
				SetReal("SpaceAfter", value);
			}
		}
		///<summary>Gets or sets "StartIndent" entry - a PDF number representing Standard Structure Type "StartIndent". The default value is "0".</summary>
		///<remarks>This entry is optional</remarks>
		public double? EntryStartIndent
		{
			get
			{
				return GetReal("StartIndent");
			}
			set
			{
				SetReal("StartIndent", value);
			}
		}
		///<summary>Gets or sets "EndIndent" entry - a PDF number representing Standard Structure Type "EndIndent". The default value is "0".</summary>
		///<remarks>This entry is optional</remarks>
		public double? EntryEndIndent
		{
			get
			{
				return GetReal("EndIndent");
			}
			set
			{
				SetReal("EndIndent", value);
			}
		}
		///<summary>Gets or sets "TextIndent" entry - a PDF number representing Standard Structure Type "TextIndent". The default value is "0".</summary>
		///<remarks>This entry is optional</remarks>
		public double? EntryTextIndent
		{
			get
			{
				return GetReal("TextIndent");
			}
			set
			{
				SetReal("TextIndent", value);
			}
		}
		///<summary>Gets or sets "TextAlign" entry - a PDF name representing Standard Structure Type "TextAlign". The default value is "Start". Valid values "Start", "Center", "End", "Justify"</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryTextAlign
		{
			get
			{
				return GetName("TextAlign");
			}
			set
			{
				SetName("TextAlign", value);
			}
		}
		///<summary>Gets or sets a rectangle element holding "BBox" entry - a PDF rectangle representing Standard Structure Type "BBox".</summary>
		///<remarks>This entry is optional</remarks>
		public RectangleElement EntryBBox
		{
			get
			{
			    if (mEntryBBox == null)
			    {
				    // The rectangle wrapper is cached like the arrays. ClearCache must reset it
				    // when the dictionary changes underneath.
				    mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
			    }
			    return mEntryBBox;
			}
			set
			{
				mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value);
			}
		}
		///<summary>Gets or sets "Width" entry - a PDF number or a name representing Standard Structure Type "Width". The default value is "Auto". Valid values: number; "Auto" (if set)</summary>
		///<remarks>This entry is optional</remarks>
		public Element EntryWidth
		{
			get
			{
				if (mEntryWidth == null)
				{
				    // The raw entry is kept for the Element, so an indirect reference stays a
				    // reference, while the resolved atom is used only to decide the type.
				    Atom atom = DictAtom["Width"];
				    Atom realAtom = Host.Resolve(atom);
				    // Only a number or a name produces an Element. Any other type, or a missing
				    // entry, leaves the cache null, so the getter returns null and looks the entry
				    // up again on the next read.
				    if (realAtom != null)
				    {
				        if (realAtom is NumAtom)
				        {
				            mEntryWidth = new Element(atom, Host);
				        }
				        else if (realAtom is NameAtom)
				        {
				            mEntryWidth = new Element(atom, Host);
				        }
				    }
				}
				return mEntryWidth;
			}
			set
			{
			    // Every non-null value is written through the autodetect factory regardless of its
			    // atom type. The type tests here do not restrict what can be stored.
			    if (value!=null && value.Atom is NumAtom)
			    {
			        mEntryWidth = SetElement<Element>("Width", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else if (value!=null && value.Atom is NameAtom)
			    {
			        mEntryWidth = SetElement<Element>("Width", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else if (value!=null)
			    {
			        mEntryWidth = SetElement<Element>("Width", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else
			    {
			        // Passing null removes the Width entry and clears the cached element.
			        mEntryWidth = SetElement<Element>("Width", false, null, (Element)null);
			    }
			}
		}
		///<summary>Gets or sets "Height" entry - a PDF number or a name representing Standard Structure Type "Height". The default value is "Auto". Valid values: number; "Auto" (if set)</summary>
		///<remarks>This entry is optional</remarks>
		public Element EntryHeight
		{
			get
			{
				if (mEntryHeight == null)
				{
				    Atom atom = DictAtom["Height"];
				    // Height follows the same rule as Width: the type is tested on the resolved
				    // atom, while the Element wraps the unresolved one.
				    Atom realAtom = Host.Resolve(atom);
				    if (realAtom != null)
				    {
				        if (realAtom is NumAtom)
				        {
				            mEntryHeight = new Element(atom, Host);
				        }
				        else if (realAtom is NameAtom)
				        {
				            mEntryHeight = new Element(atom, Host);
				        }
				    }
				}
				return mEntryHeight;
			}
			set
			{
			    if (value!=null && value.Atom is NumAtom)
			    {
			        mEntryHeight = SetElement<Element>("Height", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else if (value!=null && value.Atom is NameAtom)
			    {
			        mEntryHeight = SetElement<Element>("Height", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else if (value!=null)
			    {
			        mEntryHeight = SetElement<Element>("Height", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else
			    {
			        mEntryHeight = SetElement<Element>("Height", false, null, (Element)null);
			    }
			}
		}
		///<summary>Gets or sets "BlockAlign" entry - a PDF name representing Standard Structure Type "BlockAlign". The default value is "Before". Valid values "Before", "Middle", "After", "Justify"</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryBlockAlign
		{
			get
			{
				return GetName("BlockAlign");
			}
			set
			{
				SetName("BlockAlign", value);
			}
		}
		///<summary>Gets or sets "InlineAlign" entry - a PDF name representing Standard Structure Type "InlineAlign". The default value is "Start". Valid values "Start", "Center", "End"</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryInlineAlign
		{
			get
			{
				return GetName("InlineAlign");
			}
			set
			{
				SetName("InlineAlign", value);
			}
		}
		///<summary>Gets or sets "TBorderStyle" entry - a PDF array of names representing Standard Structure Type "TBorderStyle".</summary>
		///<remarks>This entry is optional. Individual array members are optional.</remarks>
		public IList<string> EntryTBorderStyle
		{
			get
			{
			    if (mEntryTBorderStyle == null)
			    {
				    mEntryTBorderStyle = GetAtomicArrayElement<string>("TBorderStyle", true, AtomicTypes.Names);
			    }
			    return mEntryTBorderStyle;
			}
			set
			{
				mEntryTBorderStyle = SetAtomicArrayElement<string>("TBorderStyle", AtomicTypes.Names, mEntryTBorderStyle, value);
			}
		}
		///<summary>Gets or sets "TPadding" entry - a PDF array of numbers representing Standard Structure Type "TPadding".</summary>
		///<remarks>This entry is optional.</remarks>
		public IList<int> EntryTPadding
		{
			get
			{
			    if (mEntryTPadding == null)
			    {
				    // TPadding members are exposed as integers, unlike the other padding and
				    // spacing arrays, which use doubles.
				    mEntryTPadding = GetAtomicArrayElement<int>("TPadding", true, AtomicTypes.Numbers);
			    }
			    return mEntryTPadding;
			}
			set
			{
				mEntryTPadding = SetAtomicArrayElement<int>("TPadding", AtomicTypes.Numbers, mEntryTPadding, value);
			}
		}
		///<summary>Gets or sets "BaselineShift" entry - a PDF number representing Standard Structure Type "BaselineShift". The default value is "0".</summary>
		///<remarks>This entry is optional</remarks>
		public double? EntryBaselineShift
		{
			get
			{
				return GetReal("BaselineShift");
			}
			set
			{
				SetReal("BaselineShift", value);
			}
		}
		///<summary>Gets or sets "LineHeight" entry - a PDF number or a name representing Standard Structure Type "LineHeight". The default value is "Normal". Valid values: number; "Normal"; "Auto" (if set)</summary>
		///<remarks>This entry is optional</remarks>
		public Element EntryLineHeight
		{
			get
			{
				if (mEntryLineHeight == null)
				{
				    Atom atom = DictAtom["LineHeight"];
				    // LineHeight is read the same way as Width and Height. A missing entry or one
				    // of another type yields null and is not cached.
				    Atom realAtom = Host.Resolve(atom);
				    if (realAtom != null)
				    {
				        if (realAtom is NumAtom)
				        {
				            mEntryLineHeight = new Element(atom, Host);
				        }
				        else if (realAtom is NameAtom)
				        {
				            mEntryLineHeight = new Element(atom, Host);
				        }
				    }
				}
				return mEntryLineHeight;
			}
			set
			{
			    if (value!=null && value.Atom is NumAtom)
			    {
			        mEntryLineHeight = SetElement<Element>("LineHeight", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else if (value!=null && value.Atom is NameAtom)
			    {
			        mEntryLineHeight = SetElement<Element>("LineHeight", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else if (value!=null)
			    {
			        mEntryLineHeight = SetElement<Element>("LineHeight", false, ElementFactories.AutodetectFactory, (Element)value);
			    }
			    else
			    {
			        // Passing null removes the LineHeight entry and clears the cached element.
			        mEntryLineHeight = SetElement<Element>("LineHeight", false, null, (Element)null);
			    }
			}
		}
		///<summary>Gets or sets "TextDecorationColor" entry - a PDF array of numbers representing Standard Structure Type "TextDecorationColor".</summary>
		///<remarks>This entry is optional</remarks>
		public IList<double> EntryTextDecorationColor
		{
			get
			{
			    if (mEntryTextDecorationColor == null)
			    {
				    mEntryTextDecorationColor = GetAtomicArrayElement<double>("TextDecorationColor", false, AtomicTypes.Numbers);
			    }
			    return mEntryTextDecorationColor;
			}
			set
			{
				mEntryTextDecorationColor = SetAtomicArrayElement<double>("TextDecorationColor", AtomicTypes.Numbers, mEntryTextDecorationColor, value);
			}
		}
		///<summary>Gets or sets "TextDecorationThickness" entry - a PDF number representing Standard Structure Type "TextDecorationThickness". The default value is "1".</summary>
		///<remarks>This entry is optional</remarks>
		public double? EntryTextDecorationThickness
		{
			get
			{
				return GetReal("TextDecorationThickness");
			}
			set
			{
				SetReal("TextDecorationThickness", value);
			}
		}
		///<summary>Gets or sets "TextDecorationType" entry - a PDF name representing Standard Structure Type "TextDecorationType". The default value is "None". Valid values "None", "Underline", "Overline", "LineThrough"</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryTextDecorationType
		{
			get
			{
				return GetName("TextDecorationType");
			}
			set
			{
				SetName("TextDecorationType", value);
			}
		}
		///<summary>Gets or sets "RubyAlign" entry - a PDF name representing Standard Structure Type "RubyAlign". The default value is "Distribute". Valid values "Start", "Center", "End", "Justify", "Distribute"</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryRubyAlign
		{
			get
			{
				return GetName("RubyAlign");
			}
			set
			{
				SetName("RubyAlign", value);
			}
		}
		///<summary>Gets or sets "RubyPosition" entry - a PDF name representing Standard Structure Type "RubyPosition". The default value is "Before". Valid values "Before", "After", "Warichu", "Inline"</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryRubyPosition
		{
			get
			{
				return GetName("RubyPosition");
			}
			set
			{
				SetName("RubyPosition", value);
			}
		}
		///<summary>Gets or sets "GlyphOrientationVertical" entry - a PDF name representing Standard Structure Type "GlyphOrientationVertical". The default value is "Auto".</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryGlyphOrientationVertical
		{
			get
			{
				return GetName("GlyphOrientationVertical");
			}
			set
			{
				SetName("GlyphOrientationVertical", value);
			}
		}
		///<summary>Gets or sets "TextPosition" entry - a PDF name representing Standard Structure Type "TextPosition". The default value is "Normal". Valid values "Normal", "Superscript", "Subscript"</summary>
		///<remarks>This entry is optional</remarks>
		public string EntryTextPosition
		{
			get
			{
				return GetName("TextPosition");
			}
			set
			{
				SetName("TextPosition", value);
			}
		}
		///<summary>Gets or sets "ColumnCount" entry - a PDF number representing Standard Structure Type "ColumnCount".</summary>
		///<remarks>This entry is optional</remarks>
		public int? EntryColumnCount
		{
			get
			{
				// ColumnCount is read as an integer. It is null when the entry is absent.
				return GetNum("ColumnCount");
			}
			set
			{
				SetNum("ColumnCount", value);
			}
		}
		///<summary>Gets or sets "ColumnGap" entry - a PDF array of numbers representing Standard Structure Type "ColumnGap".</summary>
		///<remarks>This entry is optional</remarks>
		public IList<double> EntryColumnGap
		{
			get
			{
			    if (mEntryColumnGap == null)
			    {
				    // ColumnGap is exposed as a list of doubles, so a single number and an array
				    // of numbers are both read through the same wrapper.
				    mEntryColumnGap = GetAtomicArrayElement<double>("ColumnGap", true, AtomicTypes.Numbers);
			    }
			    return mEntryColumnGap;
			}
			set
			{
				mEntryColumnGap = SetAtomicArrayElement<double>("ColumnGap", AtomicTypes.Numbers, mEntryColumnGap, value);
			}
		}
		///<summary>Gets or sets "ColumnWidths" entry - a PDF array of numbers representing Standard Structure Type "ColumnWidths".</summary>
		///<remarks>This entry is optional</remarks>
		public IList<double> EntryColumnWidths
		{
			get
			{
			    if (mEntryColumnWidths == null)
			    {
				    mEntryColumnWidths = GetAtomicArrayElement<double>("ColumnWidths", true, AtomicTypes.Numbers);
			    }
			    return mEntryColumnWidths;
			}
			set
			{
				mEntryColumnWidths = SetAtomicArrayElement<double>("ColumnWidths", AtomicTypes.Numbers, mEntryColumnWidths, value);
			}
		}
		/// <summary>
		/// Drops every cached wrapper so the next getter rereads the dictionary. Name and number
		/// entries read straight from the dictionary on each access, so they hold no cache here.
		/// </summary>
		public override void ClearCache()
		{
			// The base cache is cleared first, then the wrappers owned by this class.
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
		/// <summary>
		/// The fields below are lazily filled caches owned by the matching Entry properties. Null
		/// means "not yet read" or "entry absent".
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryBackgroundColor;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double?> mEntryBorderColor;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryBorderStyle;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double?> mEntryBorderThickness;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryPadding;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryColor;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected RectangleElement mEntryBBox;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryWidth;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryHeight;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryTBorderStyle;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryTPadding;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryLineHeight;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTextDecorationColor;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryColumnGap;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryColumnWidths;
	}
}
