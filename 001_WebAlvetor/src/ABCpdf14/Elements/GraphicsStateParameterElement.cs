namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// A Graphics State Parameter Dictionary (see '8.4.5 Graphics State Parameter Dictionaries' in the PDF Reference) is a PDF element identified by "/Type /ExtGState", or is an element with entries that duplicate graphics state operations. 
	/// Entries for features such as line width, dash pattern, stroke and fill colour, blend mode, transfer function, fill alpha, and so on, can be represented.
	/// </summary>

	public class GraphicsStateParameterElement : Element {

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryD;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryFont;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FunctionElement mEntryBG;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryBG2;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FunctionElement mEntryUCR;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryUCR2;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTR;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTR2;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryHT;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryBM;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntrySMask;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryHTO;

		/// <summary>
		/// Creates an unassigned instance of a GraphicsStateParameterElement element. </summary>

		public GraphicsStateParameterElement() { }

		/// <summary>
		/// Creates an instance of a GraphicsStateParameterElement element from an existing Atom and IndirectObject. </summary>

		public GraphicsStateParameterElement(Atom atom, IndirectObject host) : this() {
			// Assign fails unless the atom is a dictionary, and a failure becomes an
			// ArgumentException, so a constructed instance always wraps a dictionary.
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(af._0bb);
			}
		}

		/// <summary>
		/// Creates an instance of a GraphicsStateParameterElement element from an existing indirect object. </summary>

		public GraphicsStateParameterElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(af._0bc);
			}
		}

		/// <summary>
		/// Creates an instance of a GraphicsStateParameterElement element from an existing element, inheriting its host. </summary>

		public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { 
			// Default leaves the Indirect setting unchanged. Only the two explicit options
			// override it before the element is created in the relation's host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom and host to this Element. </summary>
		/// <param name="atom">A PDF Atom.</param>
		/// <param name="host">An  Indirect Object.</param>
		/// <returns><b>true</b> if the Atom is a DictAtom, <b>false</b> otherwise.</returns>

		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom; }

		/// <summary>
		/// Clones this element as a new unassigned element. </summary>

		public override object Clone() { return Clone<GraphicsStateParameterElement>(this, Indirect); }

		/// <summary>
		/// Specifies the PDF version in which this entry is supported. </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The PDF version.</returns>
		/// <remarks>
		/// This method provides version information only for the specified entry, and only for those entries that are restricted to a minimum version. For full PDF version information for any element, including dynamically sized elements, use the <b>GetVersion</b> method.
		/// </remarks>

		public override PDFVersion GetEntryVersion(string entry) {
			// Versions known to the base class take precedence, so this switch is only reached for
			// keys the base class leaves as None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry) {
				case af._052: return PDFVersion.PDF10;
				case af._05f: return PDFVersion.PDF13;
				case af._05e: return PDFVersion.PDF13;
				case af._05d: return PDFVersion.PDF13;
				case af._060: return PDFVersion.PDF13;
				case af._079: return PDFVersion.PDF13;
				case af._07e: return PDFVersion.PDF13;
				case af._07d: return PDFVersion.PDF10;
				case af._063: return PDFVersion.PDF13;
				case af._07c: return PDFVersion.PDF13;
				case af._066: return PDFVersion.PDF13;
				case af._05b: return PDFVersion.PDF13;
				case af._061: return PDFVersion.PDF10;
				case af._05c: return PDFVersion.PDF10;
				case af._076: return PDFVersion.PDF13;
				// The transfer keys carry a deprecation flag alongside their minimum version. The
				// flags are OR-combined, so callers must test bits rather than compare for
				// equality.
				case af._077: return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case af._078: return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
				case af._06b: return PDFVersion.PDF13;
				case af._06c: return PDFVersion.PDF10;
				case af._06d: return PDFVersion.PDF13;
				case af._062: return PDFVersion.PDF10;
				// The blend mode key's minimum version depends on what is stored: an array value
				// is reported as deprecated from PDF 2.0, while a single name is not. The stored
				// value is resolved through the host, so an indirect reference to an array counts
				// as an array. When there is no dictionary, the plain PDF 1.4 answer is returned.
				case af._065: return ((DictAtom != null ? Host.Resolve(DictAtom[af._065]) : null) is WebAlvetor.ABCpdf14.Atoms.ArrayAtom) ? PDFVersion.PDF14 | PDFVersion.PDF20Deprecated : PDFVersion.PDF14;
				case af._064: return PDFVersion.PDF14;
				case af._07a: return PDFVersion.PDF14;
				case af._07b: return PDFVersion.PDF14;
				case af._07f: return PDFVersion.PDF14;
				case af._080: return PDFVersion.PDF14;
				case af._09e: return PDFVersion.PDF20;
				case af._0a0: return PDFVersion.PDF20;
			}
			// Keys not listed here have no version restriction from this class. None means
			// unrestricted, not unsupported.
			return PDFVersion.None;
		}

		/// <summary>
		/// Validates this element, inherited from the <link GraphicsStateParameterElement>Element</link> base class.</summary>

		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be validated again, for example
				// when it has already been visited in a cyclic object graph. Returning early here
				// still runs the finally block, so Finish is always paired with Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation so that child arrays below can borrow
				// it. It is cleared in the outer finally, even when an entry throws.
				ValidationContext = validation;

				validation.Start(af._052);
				{
					string value = (string)(EntryType);
					// A missing Type entry is allowed. Only a present value other than the
					// expected name is reported.
					if (value != af._051 && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(af._05f);
				{
					// Reading each typed property goes through the getter's conversion of the
					// stored atom. The value itself is not range-checked here, but any exception
					// from that conversion is reported through ReportException.
					double? value = (double?)(EntryLW);
				}

				validation.Start(af._05e);
				{
					int? value = (int?)(EntryLC);
				}

				validation.Start(af._05d);
				{
					int? value = (int?)(EntryLJ);
				}

				validation.Start(af._060);
				{
					double? value = (double?)(EntryML);
				}

				validation.Start(af._079);
				{
					ArrayElement<Element> value = EntryD;
					if (value != null) {
						int __0 = value.Count;
						// The array is reached through the property, which fills mEntryD, so the
						// field is non-null here. Its context is set only while the children are
						// validated and is cleared in finally, so a failing child cannot leave a
						// stale context behind.
						mEntryD.ValidationContext = ValidationContext;
						try {
							for (int __1 = 0; __1 < __0; __1++) {
								Element child = value[__1];
								if (child != null) child.Validate(validation);
							}
						}
						finally {
							mEntryD.ValidationContext = null;
						}
					}
				}

				validation.Start(af._07e);
				{
					string value = (string)(EntryRI);
					// The rendering intent must be one of four names. Null, meaning absent, is
					// accepted.
					if (value != af._069 && value != af._067 && value != af._06e && value != af._070 && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(af._07d);
				{
					bool? value = (bool?)(EntryOP);
				}

				validation.Start(af._063);
				{
					bool? value = (bool?)(Entry_op);
				}

				validation.Start(af._07c);
				{
					int? value = (int?)(EntryOPM);
				}

				validation.Start(af._066);
				{
					ArrayElement<Element> value = EntryFont;
					if (value != null) {
						int __0 = value.Count;
						mEntryFont.ValidationContext = ValidationContext;
						try {
							for (int __1 = 0; __1 < __0; __1++) {
								Element child = value[__1];
								if (child != null) child.Validate(validation);
							}
						}
						finally {
							mEntryFont.ValidationContext = null;
						}
					}
				}

				validation.Start(af._061);
				{
					FunctionElement value = EntryBG;
					if (value != null) value.Validate(validation);
				}

				validation.Start(af._05b);
				{
					Element value = EntryBG2;
					// This entry may be a name or a function. Only the name form is checked
					// against the single allowed name; any present value is then validated as an
					// element.
					if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) {
						string names = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)(value.Atom)).Text;
						if (names != af._06f && names != null) validation.ReportIncorrectEntryValue(names);
					}
					if (value != null && value != null) value.Validate(validation);
				}

				validation.Start(af._05c);
				{
					FunctionElement value = EntryUCR;
					if (value != null) value.Validate(validation);
				}

				validation.Start(af._076);
				{
					Element value = EntryUCR2;
					if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) {
						string names = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)(value.Atom)).Text;
						if (names != af._06f && names != null) validation.ReportIncorrectEntryValue(names);
					}
					if (value != null && value != null) value.Validate(validation);
				}

				validation.Start(af._077);
				{
					Element value = EntryTR;
					if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) {
						string names = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)(value.Atom)).Text;
						// For the transfer key, the name form has one allowed name, and the array
						// form has its functions validated one by one.
						if (names != af._06a && names != null) validation.ReportIncorrectEntryValue(names);
					}
					// ArrayElement is generic, so the array form is detected by comparing the open
					// generic type definition. A plain type test against a single closed type
					// would not cover every instantiation.
					if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.ABCpdf14.Elements.ArrayElement<>)) {

						// The cast goes through object to reach IList<FunctionElement>. It relies
						// on the getter and setter storing arrays for this key as
						// ArrayElement<FunctionElement>.
						IList<FunctionElement> children = (IList<FunctionElement>)(object)value;
						if (children != null) {
							int __0 = children.Count;
							for (int __1 = 0; __1 < __0; __1++) {
								FunctionElement child = children[__1];
								if (child != null) child.Validate(validation);
							}
						}
					}
					else if (value is FunctionElement) value.Validate(validation);
				}

				validation.Start(af._078);
				{
					Element value = EntryTR2;
					if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) {
						string names = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)(value.Atom)).Text;
						// The second transfer key accepts one more name than the first one, the
						// same name that the other "restore default" keys accept.
						if (names != af._06a && names != af._06f && names != null) validation.ReportIncorrectEntryValue(names);
					}
					if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.ABCpdf14.Elements.ArrayElement<>)) {

						IList<FunctionElement> children = (IList<FunctionElement>)(object)value;
						if (children != null) {
							int __0 = children.Count;
							for (int __1 = 0; __1 < __0; __1++) {
								FunctionElement child = children[__1];
								if (child != null) child.Validate(validation);
							}
						}
					}
					else if (value is FunctionElement) value.Validate(validation);
				}

				validation.Start(af._06c);
				{
					Element value = EntryHT;
					if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) {
						string names = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)(value.Atom)).Text;
						if (names != af._06f && names != null) validation.ReportIncorrectEntryValue(names);
					}
					if (value != null && value != null) value.Validate(validation);
				}

				validation.Start(af._06b);
				{
					double? value = (double?)(EntryFL);
				}

				validation.Start(af._06d);
				{
					double? value = (double?)(EntrySM);
				}

				validation.Start(af._062);
				{
					bool? value = (bool?)(EntrySA);
				}

				validation.Start(af._065);
				{
					IList<string> value = EntryBM;
					if (value != null) {
						int __0 = value.Count;
						// Blend modes are held as a list of names. Every entry must be one of the
						// listed names, and each unknown, non-null name is reported separately, so
						// an array with two bad names produces two reports.
						mEntryBM.ValidationContext = ValidationContext;
						try {
							for (int __1 = 0; __1 < __0; __1++) {
								string names = value[__1];
								switch (names) {
									case af._054: break;
									case af._053: break;
									case af._055: break;
									case af._056: break;
									case af._05a: break;
									case af._057: break;
									case af._059: break;
									case af._058: break;
									case af._068: break;
									case af._06g: break;
									case af._06h: break;
									case af._06i: break;
									case af._074: break;
									case af._075: break;
									case af._073: break;
									case af._071: break;
									case af._06e: break;
									default: if (names != null) validation.ReportIncorrectEntryValue(names);break;
								}
							}
						}
						finally {
							mEntryBM.ValidationContext = null;
						}
					}
				}

				validation.Start(af._064);
				{
					Element value = EntrySMask;
					if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) {
						string names = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)(value.Atom)).Text;
					}
					if (value != null && value != null) value.Validate(validation);
				}

				validation.Start(af._07a);
				{
					double? value = (double?)(EntryCA);
				}

				validation.Start(af._07b);
				{
					double? value = (double?)(Entry_ca);
				}

				validation.Start(af._07f);
				{
					bool? value = (bool?)(EntryAIS);
				}

				validation.Start(af._080);
				{
					bool? value = (bool?)(EntryTK);
				}

				validation.Start(af._09e);
				{
					string value = (string)(EntryUseBlackPtComp);
					// The black point compensation option must be one of three names. An absent
					// value is allowed.
					if (value != af._0a3 && value != af._0a4 && value != af._06f && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start(af._0a0);
				{
					IList<double> value = EntryHTO;
					if (value != null) {
						int __0 = value.Count;
						// This entry must have exactly two numbers. A wrong count is reported, but
						// the numbers that are present are still walked.
						if (__0 != 2) validation.ReportIncorrectNumberOfEntries(2, __0);
						mEntryHTO.ValidationContext = ValidationContext;
						try {
							for (int __1 = 0; __1 < __0; __1++) {
								double? number = value[__1];
							}
						}
						finally {
							mEntryHTO.ValidationContext = null;
						}
					}
				}

			}
			catch (System.Exception exception) { validation.ReportException(this, exception); }
			finally { ValidationContext = null; validation.Finish(this); }
		}


#region // Element Entries

		/// <summary>
		/// Gets or sets the value of the <b>Type</b> (optional) entry in the Graphics State Parameter Dictionary. If present, must be «ExtGState». 
		/// </summary>
		/// <value>
		/// A string value.
		/// </value>

		public string EntryType {

			get { return GetName(af._052); }
			set { SetName(af._052, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>LW</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the line width. Corresponds to the 'w' operator.
		/// </summary>
		/// <value>
		/// A double value.
		/// </value>

		public double? EntryLW {
			get { return GetReal(af._05f); }
			set { SetReal(af._05f, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>LC</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the line cap style. Corresponds to the 'J' operator.
		/// </summary>
		/// <value>
		/// An integer value.
		/// </value>

		public int? EntryLC {
			get { return GetNum(af._05e); }
			set { SetNum(af._05e, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>LJ</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the line join style. Corresponds to the 'j' operator.
		/// </summary>
		/// <value>
		/// An integer value.
		/// </value>

		public int? EntryLJ {
			get { return GetNum(af._05d); }
			set { SetNum(af._05d, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>ML</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the miter limit. Corresponds to the 'M' operator.
		/// </summary>
		/// <value>
		/// A double value.
		/// </value>

		public double? EntryML {
			get { return GetReal(af._060); }
			set { SetReal(af._060, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>D</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the dash pattern. Corresponds to the 'd' operator. 
		/// </summary>
		/// <value>
		/// An ArrayElement&lt;Element&gt; value.
		/// </value>

		public ArrayElement<Element> EntryD { 
			// The getter caches the wrapper in mEntryD, so later reads return the same instance
			// until ClearCache or the setter replaces it.
			get { return mEntryD ?? (mEntryD = GetArrayElement<Element>(af._079, false, false, false, ElementFactories.AutodetectFactory)); }
			set { mEntryD = SetArrayElement<Element>(af._079, false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>RI</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the colour-rendering intent. Corresponds to the 'ri' operator.
		/// </summary>
		/// <value>
		/// A string value.
		/// </value>

		public string EntryRI {
			get { return GetName(af._07e); }
			set { SetName(af._07e, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>OP</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies whether the stroke or fill operation is an overprint.
		/// </summary>
		/// <value>
		/// A bool value.
		/// </value>

		public bool? EntryOP {
			get { return GetBool(af._07d); }
			set { SetBool(af._07d, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>op</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies whether the non-stroke operation is an overprint.
		/// </summary>
		/// <value>
		/// A bool value.
		/// </value>

		public bool? Entry_op {
			get { return GetBool(af._063); }
			set { SetBool(af._063, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>OPM</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the overprint mode.
		/// </summary>
		/// <value>
		/// An integer value.
		/// </value>

		public int? EntryOPM {
			get { return GetNum(af._07c); }
			set { SetNum(af._07c, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>Font</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the font. Corresponds to the 'Tf' operator, and has the same format, but importantly, the font size is not specified here.
		/// </summary>
		/// <value>
		/// An ArrayElement&lt;Element&gt; value.
		/// </value>

		public ArrayElement<Element> EntryFont { 
			// The Font array is fetched with a different first flag than the dash array. Keep the
			// flags matched to the setter, or reads and writes would treat the entry
			// inconsistently.
			get { return mEntryFont ?? (mEntryFont = GetArrayElement<Element>(af._066, true, false, false, ElementFactories.AutodetectFactory)); }
			set { mEntryFont = SetArrayElement<Element>(af._066, true, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>BG</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the black-generation function.
		/// </summary>
		/// <value>
		/// A FunctionElement value.
		/// </value>

		public FunctionElement EntryBG { 
			get { return mEntryBG ?? (mEntryBG = GetElement<FunctionElement>(af._061, false, ElementFactories.AutodetectFactory)); }
			set { mEntryBG = SetElement<FunctionElement>(af._061, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>BG2</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the black-generation function, or restores the group or soft mask dictionary's initial (default) black-generation function.
		/// </summary>
		/// <value>
		/// A Element value.
		/// </value>

		public Element EntryBG2 { 
			get {
				if (mEntryBG2 == null) {
					// The raw atom is kept for the name case, so the wrapper points at the stored
					// reference, while the resolved atom is used only to decide the type. When the
					// entry is absent, nothing is cached and the next read looks up the entry
					// again.
					Atom atom = DictAtom[af._05b];
					Atom raw = Host.Resolve(atom);
					if (raw != null) { 
						// A name value is wrapped as a plain Element. Any other resolved value is
						// read as a function.
						if (raw is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryBG2 = new Element(atom, Host);
						else mEntryBG2 = GetElement<FunctionElement>(af._05b, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryBG2;
			}
			set { 
				// The name form is checked first, because a name value must not be stored through
				// the typed FunctionElement path. A null value removes the entry and resets the
				// cache.
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryBG2 = SetElement<Element>(af._05b, false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement) mEntryBG2 = SetElement<FunctionElement>(af._05b, false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null) mEntryBG2 = SetElement<Element>(af._05b, false, ElementFactories.AutodetectFactory, value);
				else mEntryBG2 = SetElement<Element>(af._05b, false, null, null); 
			}
		}

		/// <summary>
		/// Gets or sets the value of the <b>UCR</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the undercolour-removal function.
		/// </summary>
		/// <value>
		/// A FunctionElement value.
		/// </value>

		public FunctionElement EntryUCR { 
			get { return mEntryUCR ?? (mEntryUCR = GetElement<FunctionElement>(af._05c, false, ElementFactories.AutodetectFactory)); }
			set { mEntryUCR = SetElement<FunctionElement>(af._05c, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>UCR2</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the undercolour-removal function, or restores the group or soft mask dictionary's initial (default) undercolour-removal function.
		/// </summary>
		/// <value>
		/// A Element value.
		/// </value>

		public Element EntryUCR2 { 
			get {
				if (mEntryUCR2 == null) {
					Atom atom = DictAtom[af._076];
					Atom raw = Host.Resolve(atom);
					if (raw != null) { 
						if (raw is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryUCR2 = new Element(atom, Host);
						else mEntryUCR2 = GetElement<FunctionElement>(af._076, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryUCR2;
			}
			set { 
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryUCR2 = SetElement<Element>(af._076, false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement) mEntryUCR2 = SetElement<FunctionElement>(af._076, false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null) mEntryUCR2 = SetElement<Element>(af._076, false, ElementFactories.AutodetectFactory, value);
				else mEntryUCR2 = SetElement<Element>(af._076, false, null, null); 
			}
		}

		/// <summary>
		/// Gets or sets the value of the <b>TR</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the transfer function. A single function (other than an array) shall apply to all process colour components; an array of functions, one per process colour component, shall be used otherwise.
		/// </summary>
		/// <value>
		/// A Element value.
		/// </value>

		public Element EntryTR { 
			get {
				if (mEntryTR == null) {
					Atom atom = DictAtom[af._077];
					Atom raw = Host.Resolve(atom);
					if (raw != null) { 
						// For the transfer key, a resolved value that is neither a name nor an
						// array is read as a single function object.
						if (raw is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryTR = new Element(atom, Host);
						else if (raw is WebAlvetor.ABCpdf14.Atoms.ArrayAtom) mEntryTR = GetArrayElement<FunctionElement>(af._077, false, true, false, ElementFactories.AutodetectFactory);
						else mEntryTR = GetElement<FunctionElement>(af._077, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTR;
			}
			set { 
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryTR = SetElement<Element>(af._077, false, ElementFactories.AutodetectFactory, value);
				else if (value is ArrayElement<FunctionElement>) mEntryTR = SetArrayElement<FunctionElement>(af._077, false, true, false, ElementFactories.AutodetectFactory, value as ArrayElement<FunctionElement>);
				else if (value != null) mEntryTR = SetElement<Element>(af._077, false, ElementFactories.AutodetectFactory, value);
				else mEntryTR = SetElement<Element>(af._077, false, null, null); 
			}
		}

		/// <summary>
		/// Gets or sets the value of the <b>TR2</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the transfer function, or restores the group or soft mask dictionary's initial (default) transfer function. A single function (other than an array) shall apply to all process colour components; an array of functions, one per process colour component, shall be used otherwise.
		/// </summary>
		/// <value>
		/// A Element value.
		/// </value>

		public Element EntryTR2 { 
			get {
				if (mEntryTR2 == null) {
					Atom atom = DictAtom[af._078];
					Atom raw = Host.Resolve(atom);
					if (raw != null) { 
						if (raw is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryTR2 = new Element(atom, Host);
						else if (raw is WebAlvetor.ABCpdf14.Atoms.ArrayAtom) mEntryTR2 = GetArrayElement<FunctionElement>(af._078, false, true, false, ElementFactories.AutodetectFactory);
						else mEntryTR2 = GetElement<FunctionElement>(af._078, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTR2;
			}
			set { 
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryTR2 = SetElement<Element>(af._078, false, ElementFactories.AutodetectFactory, value);
				else if (value is ArrayElement<FunctionElement>) mEntryTR2 = SetArrayElement<FunctionElement>(af._078, false, true, false, ElementFactories.AutodetectFactory, value as ArrayElement<FunctionElement>);
				else if (value != null) mEntryTR2 = SetElement<Element>(af._078, false, ElementFactories.AutodetectFactory, value);
				else mEntryTR2 = SetElement<Element>(af._078, false, null, null); 
			}
		}

		/// <summary>
		/// Gets or sets the value of the <b>HT</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the halftones to be used in the graphics state.
		/// </summary>
		/// <value>
		/// A Element value.
		/// </value>

		public Element EntryHT { 
			get {
				if (mEntryHT == null) {
					Atom atom = DictAtom[af._06c];
					Atom raw = Host.Resolve(atom);
					if (raw != null) { 
						// A name value is kept as a plain Element. Anything else is read as a
						// halftone element.
						if (raw is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryHT = new Element(atom, Host);
						else mEntryHT = GetElement<HalftoneElement>(af._06c, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryHT;
			}
			set { 
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntryHT = SetElement<Element>(af._06c, false, ElementFactories.AutodetectFactory, value);
				else if (value is HalftoneElement) mEntryHT = SetElement<HalftoneElement>(af._06c, false, ElementFactories.AutodetectFactory, value as HalftoneElement);
				else if (value != null) mEntryHT = SetElement<Element>(af._06c, false, ElementFactories.AutodetectFactory, value);
				else mEntryHT = SetElement<Element>(af._06c, false, null, null); 
			}
		}

		/// <summary>
		/// Gets or sets the value of the <b>FL</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the flatness tolerance. Corresponds to the 'i' operator.
		/// </summary>
		/// <value>
		/// A double value.
		/// </value>

		public double? EntryFL {
			get { return GetReal(af._06b); }
			set { SetReal(af._06b, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>SM</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the smoothness tolerance.
		/// </summary>
		/// <value>
		/// A double value.
		/// </value>

		public double? EntrySM {
			get { return GetReal(af._06d); }
			set { SetReal(af._06d, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>SA</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the automatic stroke adjustment flag.
		/// </summary>
		/// <value>
		/// A bool value.
		/// </value>

		public bool? EntrySA {
			get { return GetBool(af._062); }
			set { SetBool(af._062, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>BM</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the current elements blend mode.
		/// </summary>
		/// <value>
		/// An IList&lt;string&gt; value.
		/// </value>

		public IList<string> EntryBM { 
			// The blend mode is read with a flag set, unlike the halftone origin list, so a single
			// stored value can be exposed through the same list interface.
			get { return mEntryBM ?? (mEntryBM = GetAtomicArrayElement<string>(af._065, true, AtomicTypes.Names)); }
			// The current cached array is passed in, so the setter can reuse or replace it. Its
			// result becomes the new cache.
			set { mEntryBM = SetAtomicArrayElement<string>(af._065, AtomicTypes.Names, mEntryBM, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>SMask</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the soft mask.
		/// </summary>
		/// <value>
		/// A Element value.
		/// </value>

		public Element EntrySMask { 
			get {
				if (mEntrySMask == null) {
					Atom atom = DictAtom[af._064];
					Atom raw = Host.Resolve(atom);
					if (raw != null) { 
						if (raw is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntrySMask = new Element(atom, Host);
						else mEntrySMask = GetElement<SoftMaskElement>(af._064, false, null);
					}
				}
				return mEntrySMask;
			}
			set { 
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom) mEntrySMask = SetElement<Element>(af._064, false, ElementFactories.AutodetectFactory, value);
				else if (value is SoftMaskElement) mEntrySMask = SetElement<SoftMaskElement>(af._064, false, null, value as SoftMaskElement);
				else if (value != null) mEntrySMask = SetElement<Element>(af._064, false, ElementFactories.AutodetectFactory, value);
				else mEntrySMask = SetElement<Element>(af._064, false, null, null); 
			}
		}

		/// <summary>
		/// Gets or sets the value of the <b>CA</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the constant alpha for stroking operations.
		/// </summary>
		/// <value>
		/// A double value.
		/// </value>

		public double? EntryCA {
			get { return GetReal(af._07a); }
			set { SetReal(af._07a, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>ca</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the constant alpha for non stroking operations.
		/// </summary>
		/// <value>
		/// A double value.
		/// </value>

		public double? Entry_ca {
			get { return GetReal(af._07b); }
			set { SetReal(af._07b, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>AIS</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the alpha source: whether the constant alpha or the soft mask is to be interpreted as shape.
		/// </summary>
		/// <value>
		/// A bool value.
		/// </value>

		public bool? EntryAIS {
			get { return GetBool(af._07f); }
			set { SetBool(af._07f, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>TK</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the text knockout flag.
		/// </summary>
		/// <value>
		/// A bool value.
		/// </value>

		public bool? EntryTK {
			get { return GetBool(af._080); }
			set { SetBool(af._080, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>UseBlackPtComp</b> (optional) entry in the Graphics State Parameter Dictionary. Specifies the current black point compensation option.
		/// </summary>
		/// <value>
		/// A string value.
		/// </value>

		public string EntryUseBlackPtComp {
			get { return GetName(af._09e); }
			set { SetName(af._09e, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <b>HTO</b> (optional) entry in the Graphics State Parameter Dictionary. Consists of two halftone origin values (alignment offsets) of the current halftone, which will override the halftone origins in the page and (optionally) the Halftone Dictionary, if present.
		/// </summary>
		/// <value>
		/// An IList&lt;double&gt; value.
		/// </value>

		public IList<double> EntryHTO { 
			get { return mEntryHTO ?? (mEntryHTO = GetAtomicArrayElement<double>(af._0a0, false, AtomicTypes.Numbers)); }
			set { mEntryHTO = SetAtomicArrayElement<double>(af._0a0, AtomicTypes.Numbers, mEntryHTO, value); }
		}

#endregion

		/// <summary>
		/// Clears the element cache. This causes attributes to requeried when they are next accessed.
		/// </summary>

		public override void ClearCache() {

			// Base caches are cleared first. Then every lazily filled entry field is reset, so the
			// next property read goes back to the dictionary. Any new cached field must be added
			// to this list, or it will keep returning stale data.
			base.ClearCache();

			// element caches
			mEntryD = null;
			mEntryFont = null;
			mEntryBG = null;
			mEntryBG2 = null;
			mEntryUCR = null;
			mEntryUCR2 = null;
			mEntryTR = null;
			mEntryTR2 = null;
			mEntryHT = null;
			mEntryBM = null;
			mEntrySMask = null;
			mEntryHTO = null;
		}

		private static class FactoryHolder { 
			public static WebAlvetor.ABCpdf14.Elements.Element.Factory Factory;
		}
	}
}
