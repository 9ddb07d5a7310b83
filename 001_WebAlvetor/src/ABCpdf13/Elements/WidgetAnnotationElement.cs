/*
 * Three element classes wrap PDF dictionaries, or a stream for XObjectElement, and expose named
 * entries as typed properties. Each class also reports which PDF version introduced an entry and
 * checks its contents against a Validation object. Every entry name comes from ABC.Strings.Find
 * with a numeric index into AnnotationElement's string table, so a property, its version mapping
 * and its validation step that use the same index refer to the same entry. Properties that return
 * child elements cache the wrapper in a protected field on first read, and ClearCache drops those
 * caches so the next read rebuilds them from the underlying atom. Each Validate brackets its work
 * between validation.Start(this) and validation.Finish(this), sets ValidationContext for the
 * duration, and passes any exception to ReportException instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A widget annotation, with optional access to a field element merged into the same object.
	/// Its version lookup and validation both fall through to that field when one is present.
	/// </summary>
	public class WidgetAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// This field and the five mEntry fields below it cache the wrappers built by the matching
		/// Entry properties. Null means the entry has not been read yet, was absent when last read,
		/// or has been cleared by ClearCache.
		/// </summary>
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
		protected PaperMetaDataGenerationParametersElement mEntryPMD = null;

		/// <summary>
		/// The widget defaults to indirect, so the constructors chained through this() start from
		/// Indirect = true.
		/// </summary>
		public WidgetAnnotationElement()
		{
			Indirect = true;
		}
		/// <summary>
		/// If Assign rejects the atom and host pair, the constructor throws ArgumentException
		/// rather than leaving a half-built element.
		/// </summary>
		public WidgetAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Unable to assign from atom and host.");
		}
		public WidgetAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Unable to assign from IndirectObject.");
		}
		
		/// <summary>
		/// CreationOptions.Default leaves Indirect at the true set by this(); only Indirect or
		/// Direct change it. Create uses relation.Host, so the new element belongs to the same host
		/// as relation, and a null relation throws NullReferenceException.
		/// </summary>
		public WidgetAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		/// <summary>
		/// Delegates to the generic Clone helper and passes the current Indirect flag, so the copy
		/// keeps the same direct or indirect form.
		/// </summary>
		public override object Clone()
		{
			return Clone<WidgetAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Appends the entry at index 14 to the base class's list. Validate checks this same entry
		/// through EntrySubtype and reports it when it is missing.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { ABC.Strings.Find(AnnotationElement.Strings_Root,         AnnotationElement.Strings_Length,         14) });
		}

		/// <summary>
		/// The lookup tries three sources in order: the base class, then the field element, then
		/// the local table below. The first result that is not Unavailable wins. For example, an
		/// entry the base class already knows returns the base class's version without reaching the
		/// local checks. An entry that none of the three sources knows returns Unavailable.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unavailable) return version;

			// perhaps innerElement is a FieldElement
			FieldElement fieldElement = FieldElement;
			// FieldElement is recomputed on each read, so the field is looked up once here and the
			// local variable is reused.
			if (fieldElement != null)
			{
				version = fieldElement.GetEntryVersion(entry);
				if (version != PDFVersion.Unavailable) return version;
			}

			// there's no base field class for both FieldElement and WidgetAnnotationElement
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 14) ||
				entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 28))
				return PDFVersion.PDF10;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 16))
				return PDFVersion.PDF11;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 17) ||
				entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 19))
				return PDFVersion.PDF12;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 15))
				return PDFVersion.PDF10;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 18))
				return PDFVersion.PDF10;
			// The entry at index 45, the one EntryPMD reads, is the only one here mapped to
			// PDF17Extension3. Every other local entry maps to PDF10, PDF11 or PDF12.
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 45))
				return PDFVersion.PDF17Extension3;

			return version;
		}

		/// <summary>
		/// Validation order matters here: first the base entries, then the field, then each widget
		/// entry in turn. Each validation.Start(name) call sets the entry that the reports
		/// following it are attributed to.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines, the early return still passes through the finally block, so
				// Finish(this) is called and ValidationContext is cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set here so that nested checks, such as the Parent indirect
				// test below, can report through it. The finally block resets it to null.
				ValidationContext = validation;

				// validate the field, if it's there
				FieldElement fieldElement = FieldElement;
				if (fieldElement != null)
					fieldElement.Validate(validation);

				// check type
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,        AnnotationElement.Strings_Length,        14));
				string subtype = EntrySubtype;
				// A null subtype is reported as missing. Any value other than the name at index 23
				// is reported as incorrect.
				if (subtype == null)
					validation.ReportMissingRequiredEntry();
				else if (subtype != ABC.Strings.Find(AnnotationElement.Strings_Root,       AnnotationElement.Strings_Length,       23))
					validation.ReportIncorrectEntryValue(subtype);

				// we may be entitled to a widget h
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,               AnnotationElement.Strings_Length,               28));
				string h = EntryH;
				// H may be absent (null) or one of five names. Any other value is reported as
				// incorrect, while absence is accepted.
				if (h != ABC.Strings.Find(AnnotationElement.Strings_Root,            AnnotationElement.Strings_Length,            29) &&
					h != ABC.Strings.Find(AnnotationElement.Strings_Root,            AnnotationElement.Strings_Length,            30) &&
					h != ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 11) &&
					h != ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 5) &&
					h != ABC.Strings.Find(AnnotationElement.Strings_Root,            AnnotationElement.Strings_Length,            21) &&
					h != null)
					validation.ReportIncorrectEntryValue(h);

				// we may have this entry
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,        AnnotationElement.Strings_Length,        15));
				AppearanceCharacteristicsElement mk = EntryMK;
				if (mk != null)
					mk.Validate(validation);

				// we may have this entry
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,    AnnotationElement.Strings_Length,    16));
				ActionElement a = EntryA;
				if (a != null)
					a.Validate(validation);

				// we may have this entry
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     17));
				AnnotationAdditionalActionsElement aa = EntryAA;
				if (aa != null)
					aa.Validate(validation);

				// we may have this entry
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,    AnnotationElement.Strings_Length,    19));
				BorderStyleElement bs = EntryBS;
				if (bs != null)
					bs.Validate(validation);

				// we may have this entry
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,         AnnotationElement.Strings_Length,         18));
				FieldElement parent = EntryParent;
				if (parent != null)
				{
					// A Parent with no Ref is a direct dictionary, so it is reported as not
					// indirect. It is still validated afterwards, so its other problems are
					// reported too.
					if (parent.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					parent.Validate(validation);
				}

				// we may have this entry
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,   AnnotationElement.Strings_Length,   45));
				PaperMetaDataGenerationParametersElement pmd = EntryPMD;
				if (pmd != null)
					pmd.Validate(validation);
			}
			catch (Exception x)
			{
				// Exceptions are reported and not rethrown, so one broken entry ends this
				// element's checks without stopping validation of the rest of the document.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null; validation.Finish(this);
			}
		}

		/// <summary>
		/// Not cached: every read calls GetFieldElement again.
		/// </summary>
		public FieldElement FieldElement
		{
			get
			{
				return GetFieldElement();
			}
		}

		// OPTIONAL, POSSIBLY INHERITABLE 8.6.2
		//The annotation’s highlighting mode, the visual effect to be used	 when the mouse button is pressed or held down inside its	 active area (see 12.5.6.5, "Link Annotations").
		//N	Normal (no highlighting)
		//I	Invert the contents of the annotation rectangle.
		//O	Invert the	 annotation’s border.
		//P	Display the annotation’s down appearance, if any. If no	 down appearance is defined, offset the contents of the annotation rectangle to appear as if it were being pushed below the surface of the page.
		//T	(Toggle) Same as P (which is preferred).
		//Default value: I.
		public string EntryH
		{
			get
			{
				return GetName(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 28));
			}
			set
			{
				SetName(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 28), value);
			}
		}

		// OPTIONAL
		//An appearance characteristics dictionary that might be	 used by a widget annotation in constructing its visual	 appearance.
		public AppearanceCharacteristicsElement EntryMK
		{
			get
			{
				// Lazy read: the wrapper is built from the entry at index 15 only while the cache
				// is null. If the entry is absent, the cache stays null and the next read tries
				// again.
				if (mEntryMK==null)
					mEntryMK  = GetElement<AppearanceCharacteristicsElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 15), false, null);
				return mEntryMK;
			}
			set
			{
				mEntryMK = SetElement<AppearanceCharacteristicsElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 15), false, null, value);
			}
		}

		// OPTIONAL; PDF 1.1:
		//An action to be performed when the annotation is activated (see 12.6, "Actions").
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA==null)
					mEntryA  = GetElement<ActionElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 16), false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 16), false, ElementFactories.AutodetectFactory, value);
			}
		}

		// OPTIONAL; PDF 1.2
		//An additional-actions dictionary defining the annotation’s  behaviour in response to various trigger events (see 12.6.3,  "Trigger Events").
		public AnnotationAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA==null)
					mEntryAA  = GetElement<AnnotationAdditionalActionsElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 17), false, null);
				AnnotationAdditionalActionsElement aa = mEntryAA;
				// When the widget has a field element or an Owner, SomeEntriesOK is set to four
				// entry names on the returned wrapper. A new set is built on each read, so reading
				// this property again resets that set.
				if (aa != null && (FieldElement != null || Owner != null)) aa.SomeEntriesOK = new HashSet<string>(new string[]{ ABC.Strings.Find(AnnotationElement.Strings_Root,          AnnotationElement.Strings_Length,          39),
					ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 7),
					ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 42),
					ABC.Strings.Find(AnnotationElement.Strings_Root,      AnnotationElement.Strings_Length,      26) });
				return aa;
			}
			set
			{
				// The setter stores whatever SetElement returns, so the cache matches the value
				// written to the entry.
				mEntryAA = SetElement<AnnotationAdditionalActionsElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 17), false, null, value);
			}
		}

		// OPTIONAL
		//A border style dictionary (see Table 8.16) specifying the  width and dash pattern that shall be used in drawing the widget  annotation.
		//NOTE
		//This entry may also be used for fields (see 12.7, "Interactive Forms").
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS==null)
					mEntryBS  = GetElement<BorderStyleElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 19), false, null);
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 19), false, null, value);
			}
		}

		// OPTIONAL, INDIRECT
		//The field of which this widget annotation is part.
		//NOTE
		//This entry is used only if the widget annotation is one of  several that share the same behaviour, as described in 12.7.3.3,  "Terminal Fields".
		public FieldElement EntryParent
		{
			get
			{
				if (mEntryParent==null)
					mEntryParent  = GetElement<FieldElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 18), true, ElementFactories.FieldElementFromAtom);
				return mEntryParent;
			}
			set
			{
				mEntryParent = SetElement<FieldElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 18), true, ElementFactories.FieldElementFromAtom, value);
			}
		}

		// OPTIONAL; PDF 1.7
		//A dictionary specifying the metadata generation parameters for
		//this annotation.
		public PaperMetaDataGenerationParametersElement EntryPMD
		{
			get
			{
				if (mEntryPMD==null)
					mEntryPMD  = GetElement<PaperMetaDataGenerationParametersElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 45), false, null);
				return mEntryPMD;
			}
			set
			{
				mEntryPMD = SetElement<PaperMetaDataGenerationParametersElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 45), false, null, value);
			}
		}

		/// <summary>
		/// Call this after the underlying atom has changed by other routes, so the next property
		/// reads rebuild their wrappers instead of returning stale ones.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryBS = null;
			mEntryParent = null;
			mEntryPMD = null;
		}

		static class Factories
		{
			public static Factory MK;
			public static Factory A;
		}
	}

	/// <summary>
	/// Wraps a dictionary element whose entry at index 7 is required. Unlike the other two classes,
	/// its constructor leaves Indirect at the base default.
	/// </summary>
	public class WindowsLaunchParameterElement : Element
	{
		public WindowsLaunchParameterElement()
		{
		}
		public WindowsLaunchParameterElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Unable to assign from atom and host.");
		}
		public WindowsLaunchParameterElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Unable to assign from IndirectObject.");
		}
		
		public WindowsLaunchParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}
		/// <summary>
		/// Base assignment must succeed and the atom must be a DictAtom. Any other atom type makes
		/// the constructors throw ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			if (!base.Assign(atom, host)) return false;
			return Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<WindowsLaunchParameterElement>(this, Indirect);
		}

		/// <summary>
		/// Adds the entry at index 7, read by EntryF, as the single required entry.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{ ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     7) });
		}

		/// <summary>
		/// Checks the base class first, then maps the four local entries to PDF10. Any other entry
		/// returns Unavailable.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unavailable) return version;

			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 7))
				return PDFVersion.PDF10;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 13))
				return PDFVersion.PDF10;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 11))
				return PDFVersion.PDF10;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 5))
				return PDFVersion.PDF10;

			return version;
		}

		/// <summary>
		/// EntryF must be present. D, O and P are read inside the try block, so an exception thrown
		/// while reading any of them is passed to ReportException.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// check required entries
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     7));
				if (EntryF == null)
					validation.ReportMissingRequiredEntry();

				// validate possibles
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,           AnnotationElement.Strings_Length,           13));
				string d = EntryD;
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     11));
				string o = EntryO;
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     5));
				string p = EntryP;
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// REQUIRED
		//The file’s name.
		public string EntryF
		{
			get
			{
				return GetString(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     7));
			}
			set
			{
				SetString(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     7), value);
			}
		}

		public string EntryD
		{
			get
			{
				return GetString(ABC.Strings.Find(AnnotationElement.Strings_Root,           AnnotationElement.Strings_Length,           13));
			}
			set
			{
				SetString(ABC.Strings.Find(AnnotationElement.Strings_Root,           AnnotationElement.Strings_Length,           13), value);
			}
		}

		public string EntryO
		{
			get
			{
				return GetString(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     11));
			}
			set
			{
				SetString(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     11), value);
			}
		}

		public string EntryP
		{
			get
			{
				return GetString(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     5));
			}
			set
			{
				SetString(ABC.Strings.Find(AnnotationElement.Strings_Root,     AnnotationElement.Strings_Length,     5), value);
			}
		}

		/// <summary>
		/// No cached wrappers exist at this level, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}

	/// <summary>
	/// An element that must be backed by a stream object, with an optional array of file
	/// specifications cached in mEntryAF.
	/// </summary>
	public class XObjectElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF = null;

		/// <summary>
		/// Defaults to indirect, which the chained constructors keep unless CreationOptions.Direct
		/// is passed.
		/// </summary>
		public XObjectElement()
		{
			Indirect = true;
		}
		public XObjectElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Unable to assign from atom and host.");
		}
		public XObjectElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Unable to assign from IndirectObject.");
		}
		
		public XObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}
		/// <summary>
		/// Creates a new, empty StreamObject in the host's Soup and assigns it, so a created
		/// XObject is always stream-backed.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// This checks Object, not Atom, so assignment succeeds only when the element resolves to a
		/// StreamObject.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			if (!base.Assign(atom, host)) return false;
			return Object is StreamObject;
		}
		public override object Clone()
		{
			return Clone<XObjectElement>(this, Indirect);
		}

		/// <summary>
		/// The lookup tries the base class first, then the stream element, then the entries at
		/// index 2 (PDF10) and index 12 (PDF20).
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unavailable) return version;

			// perhaps innerElement is stream
			StreamElement streamElement = StreamElement;
			if (streamElement != null)
			{
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.Unavailable) return version;
			}

			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 2))
				return PDFVersion.PDF10;
			if (entry == ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 12))
				return PDFVersion.PDF20;

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// validate the stream
				StreamElement streamElement = StreamElement;
				if (streamElement != null) streamElement.Validate(validation);

				// stream required
				if (streamElement == null)
					validation.ReportMissingRequiredEntry();

				// validate type
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,      AnnotationElement.Strings_Length,      2));
				// Type may be absent, or equal to the name at index 3. Any other value is reported
				// as incorrect.
				string t = EntryType;
				if (t != ABC.Strings.Find(AnnotationElement.Strings_Root,          AnnotationElement.Strings_Length,          3) && t != null)
					validation.ReportIncorrectEntryValue(t);

				// validate listed associated files
				validation.Start(ABC.Strings.Find(AnnotationElement.Strings_Root,       AnnotationElement.Strings_Length,       12));
				ArrayElement<FileSpecificationElement> list = EntryAF;
				if (list != null)
				{
					// The count is read once before the loop, and null items are skipped rather
					// than reported.
					int i, c = list.Count;
					FileSpecificationElement e;
					try
					{
						// EntryAF's getter fills mEntryAF, so this sets the context on the same
						// wrapper as list. The finally block clears it even if validating an item
						// throws.
						mEntryAF.ValidationContext = ValidationContext;
						for (i = 0; i < c; i++)
						{
							e = list[i];
							if (e != null) e.Validate(validation);
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;				validation.Finish(this);
			}
		}

		/// <summary>
		/// Not cached: each read calls GetStreamElement.
		/// </summary>
		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(ABC.Strings.Find(AnnotationElement.Strings_Root,      AnnotationElement.Strings_Length,      2));
			}
			set
			{
				SetName(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 2), value);
			}
		}

		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF==null)
					mEntryAF  = GetArrayElement<FileSpecificationElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 12), false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set
			{
				mEntryAF = SetArrayElement<FileSpecificationElement>(ABC.Strings.Find(AnnotationElement.Strings_Root, AnnotationElement.Strings_Length, 12), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		/// Drops the cached array wrapper so the next EntryAF read rebuilds it from the entry.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryAF = null;
		}

		static class Factories
		{
			public static Factory AF;
		}
	}
}
