/*
 * Wraps a PDF annotation dictionary with typed get and set access to its entries, reports the PDF
 * version each entry needs, and validates the entries. Element-valued entries are wrapped on first
 * get and held in protected fields; setters replace the held wrapper, and ClearCache drops all of
 * them so the next get reads the dictionary again. Validate walks the entries in a fixed order,
 * calling validation.Start with each entry name before reading it and recursing into child
 * elements. GetEntryVersion asks the base class first and uses its own table only when the base
 * returns None. For "AP", GetEntryVersion relies on GetAppearanceVersion, which inspects AP,
 * Subtype and Rect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Name, string and number entries are read from the dictionary on every get; only the
	/// element-valued entries below are held between calls.
	/// </summary>
	public class AnnotationElement : Element
	{
		/// <summary>
		/// Held wrappers for element-valued entries; a null field means the entry has not been read
		/// since construction or the last ClearCache, so the getter fetches it again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryBorder;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		/// <summary>
		/// Every other constructor chains here, so an annotation starts out indirect unless
		/// CreationOptions.Direct is passed.
		/// </summary>
		public AnnotationElement()
		{
			this.Indirect = true;
		}
		/// <summary>
		/// Throws when Assign rejects the pair, which includes any atom that is not a dictionary.
		/// </summary>
		public AnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!this.Assign(atom, host))
			{
				throw new ArgumentException("Atom and host mismatch.");
			}
		}
		public AnnotationElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!this.Assign(obj))
			{
				throw new ArgumentException("Host must be a dict.");
			}
		}
		/// <summary>
		/// With CreationOptions.Default neither branch runs and Indirect stays true from the
		/// chained constructor; the new dictionary is created in relation's host, not attached to
		/// relation itself.
		/// </summary>
		public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			base.Create(relation.Host);
		}
		/// <summary>
		/// Succeeds only when the base accepts the pair and the atom is a DictAtom, so every
		/// accessor below can rely on a dictionary.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && base.Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<AnnotationElement>(this, this.Indirect);
		}
		/// <summary>
		/// Appends to the names collected by the base class rather than replacing them.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				"Subtype",
				"Rect",
				"P",
				"AS",
				"StructParent",
				"Page"
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion;
			// A base result other than None means the base class already knows the entry, so it
			// wins over this table; only None falls through to the annotation-specific entries.
			if ((entryVersion = base.GetEntryVersion(entry)) != PDFVersion.None)
			{
				return entryVersion;
			}
			// Entries not listed here fall through to the final return, which yields the base
			// result None.
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "Subtype":
					return PDFVersion.PDF10;
				case "Rect":
					return PDFVersion.PDF10;
				case "Contents":
					return PDFVersion.PDF10;
				case "P":
					return PDFVersion.PDF13;
				case "NM":
					return PDFVersion.PDF14;
				case "M":
					return PDFVersion.PDF11;
				case "F":
					return PDFVersion.PDF11;
				case "AP":
					return this.GetAppearanceVersion(PDFVersion.PDF12);
				case "AS":
					return PDFVersion.PDF12;
				case "Border":
					return PDFVersion.PDF10;
				case "C":
					return PDFVersion.PDF11;
				case "StructParent":
					return PDFVersion.PDF13;
				case "OC":
					return PDFVersion.PDF15;
				case "Page":
					return PDFVersion.PDF10;
				case "AF":
					return PDFVersion.PDF20;
				case "ca":
					return PDFVersion.PDF20;
				case "CA":
					return PDFVersion.PDF20;
				case "BM":
					return PDFVersion.PDF20;
				case "Lang":
					return PDFVersion.PDF20;
			}
			return entryVersion;
		}
		/// <summary>
		/// Folds each name into version through the string overload; a null list returns version
		/// unchanged. Example: ["Closed", "ROpenArrow"] starting from PDF10 gives PDF10 | PDF15 |
		/// PDF16.
		/// </summary>
		protected internal static PDFVersion GetLineEndingVersion(IList<string> vs, PDFVersion version)
		{
			if (vs != null)
			{
				foreach (string v in vs)
				{
					version = AnnotationElement.GetLineEndingVersion(v, version);
				}
			}
			return version;
		}
		/// <summary>
		/// Closed, Circle and Diamond add the PDF15 flag, ROpenArrow adds PDF16, and any other
		/// name, including null, leaves version as passed in.
		/// </summary>
		protected internal static PDFVersion GetLineEndingVersion(string v, PDFVersion version)
		{
			if (!(v == "Closed") && !(v == "Circle") && !(v == "Diamond"))
			{
				if (!(v == "ROpenArrow"))
				{
					return version;
				}
				version |= PDFVersion.PDF16;
			}
			else
			{
				version |= PDFVersion.PDF15;
			}
			return version;
		}
		/// <summary>
		/// When validation.Start(this) returns false the body is skipped, but the finally block
		/// still clears ValidationContext and calls Finish.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					// Set before the per-entry checks so that reports such as
					// ReportNotIndirectObject, and the child arrays given this context, use this
					// validation run.
					this.ValidationContext = validation;
					validation.Start("Type");
					string a = this.EntryType;
					// Type is optional here: only a present value other than "Annot" is reported.
					if (!(a == "Annot") && a != null)
					{
						validation.ReportIncorrectEntryValue(a);
					}
					validation.Start("Subtype");
					// Subtype and Rect are the only entries reported as missing.
					if (this.EntrySubtype == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					validation.Start("Rect");
					RectangleElement entryRect = this.EntryRect;
					if (entryRect == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (entryRect != null)
					{
						entryRect.Validate(validation);
					}
					validation.Start("Contents");
					// Entries read without any value check still go through their getters, so a
					// getter that throws ends the walk in the catch below.
					string entryContents = this.EntryContents;
					validation.Start("P");
					PageObjectElement entryP = this.EntryP;
					if (entryP != null)
					{
						// A null Ref means P is held directly in the dictionary rather than as an
						// indirect object, which is reported before P itself is validated.
						if (entryP.Ref == null && this.ValidationContext != null)
						{
							this.ValidationContext.ReportNotIndirectObject();
						}
						entryP.Validate(validation);
					}
					validation.Start("NM");
					string entryNM = this.EntryNM;
					validation.Start("M");
					string entryM = this.EntryM;
					validation.Start("F");
					int? entryF = this.EntryF;
					validation.Start("AP");
					AppearanceElement entryAP = this.EntryAP;
					if (entryAP != null)
					{
						entryAP.Validate(validation);
					}
					validation.Start("AS");
					string entryAS = this.EntryAS;
					validation.Start("Border");
					ArrayElement<Element> entryBorder = this.EntryBorder;
					if (entryBorder != null)
					{
						int count = entryBorder.Count;
						try
						{
							// The border array borrows this element's context only for the loop;
							// the finally clears it even if a child's Validate throws.
							this.mEntryBorder.ValidationContext = this.ValidationContext;
							for (int i = 0; i < count; i++)
							{
								Element element = entryBorder[i];
								if (element != null)
								{
									element.Validate(validation);
								}
							}
						}
						finally
						{
							this.mEntryBorder.ValidationContext = null;
						}
					}
					validation.Start("C");
					IList<double> entryC = this.EntryC;
					if (entryC != null)
					{
						int count2 = entryC.Count;
						try
						{
							this.mEntryC.ValidationContext = this.ValidationContext;
							for (int j = 0; j < count2; j++)
							{
								// Each colour component must lie in 0 to 1; for example 1.5 fails
								// the second test and is reported as "1.5". No value can fail both
								// tests.
								double num = entryC[j];
								if (num < 0.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
								if (num > 1.0)
								{
									validation.ReportIncorrectEntryValue(num.ToString());
								}
							}
						}
						finally
						{
							this.mEntryC.ValidationContext = null;
						}
					}
					validation.Start("StructParent");
					int? entryStructParent = this.EntryStructParent;
					validation.Start("OC");
					Element entryOC = this.EntryOC;
					if (entryOC != null)
					{
						if (entryOC != null)
						{
							entryOC.Validate(validation);
						}
					}
					validation.Start("Page");
					int? entryPage = this.EntryPage;
					validation.Start("AF");
					ArrayElement<FileSpecificationElement> entryAF = this.EntryAF;
					if (entryAF != null)
					{
						int count3 = entryAF.Count;
						try
						{
							this.mEntryAF.ValidationContext = this.ValidationContext;
							for (int k = 0; k < count3; k++)
							{
								FileSpecificationElement fileSpecificationElement = entryAF[k];
								if (fileSpecificationElement != null)
								{
									fileSpecificationElement.Validate(validation);
								}
							}
						}
						finally
						{
							this.mEntryAF.ValidationContext = null;
						}
					}
					validation.Start("ca");
					double? entry_ca = this.Entry_ca;
					validation.Start("CA");
					double? entryCA = this.EntryCA;
					validation.Start("BM");
					string entryBM = this.EntryBM;
					if (entryBM != null)
					{
						// BM must be one of the twelve blend mode names listed; any other name is
						// reported with its text.
						if (!(entryBM == "Multiply") && !(entryBM == "Normal") && !(entryBM == "Screen") && !(entryBM == "Overlay") && !(entryBM == "Darken") && !(entryBM == "Lighten") && !(entryBM == "ColorDodge") && !(entryBM == "ColorBurn") && !(entryBM == "HardLight") && !(entryBM == "SoftLight") && !(entryBM == "Difference") && !(entryBM == "Exclusion"))
						{
							validation.ReportIncorrectEntryValue(entryBM);
						}
					}
					validation.Start("Lang");
					string entryLang = this.EntryLang;
				}
			}
			catch (Exception exception)
			{
				// Any exception from a getter or child validation is reported against this
				// annotation instead of propagating to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Returns a unchanged when AP is present or the subtype is Popup, Link or Projection;
		/// otherwise the Rect test below decides.
		/// </summary>
		private PDFVersion GetAppearanceVersion(PDFVersion a)
		{
			if (this.EntryAP != null)
			{
				return a;
			}
			string entrySubtype = this.EntrySubtype;
			if (entrySubtype == "Popup" || entrySubtype == "Link" || entrySubtype == "Projection")
			{
				return a;
			}
			RectangleElement entryRect = this.EntryRect;
			// Corners are compared by their encoded number form. Example: Rect [0 0 100 50]
			// differs in both x and y, giving a | PDF20Deprecated; a zero-width Rect [10 0 10 50]
			// returns a unchanged, as does a missing Rect.
			if (entryRect != null && NumAtom.Encode(entryRect.Elements[0]) != NumAtom.Encode(entryRect.Elements[2]) && NumAtom.Encode(entryRect.Elements[1]) != NumAtom.Encode(entryRect.Elements[3]))
			{
				// A visible annotation with no appearance stream and a subtype other than Popup,
				// Link or Projection is marked as deprecated under PDF 2.0 on top of the base version.
				return a | PDFVersion.PDF20Deprecated;
			}
			return a;
		}
		public string EntryType
		{
			get
			{
				return base.GetName("Type");
			}
			set
			{
				base.SetName("Type", value);
			}
		}
		public string EntrySubtype
		{
			get
			{
				return base.GetName("Subtype");
			}
			set
			{
				base.SetName("Subtype", value);
			}
		}
		/// <summary>
		/// The getter holds the first wrapper it fetches; the setter stores whatever SetElement
		/// returns, so the held field follows the dictionary.
		/// </summary>
		public RectangleElement EntryRect
		{
			get
			{
				if (this.mEntryRect == null)
				{
					this.mEntryRect = base.GetElement<RectangleElement>("Rect", false, null);
				}
				return this.mEntryRect;
			}
			set
			{
				this.mEntryRect = base.SetElement<RectangleElement>("Rect", false, null, value);
			}
		}
		public string EntryContents
		{
			get
			{
				return base.GetString("Contents");
			}
			set
			{
				base.SetString("Contents", value);
			}
		}
		public PageObjectElement EntryP
		{
			get
			{
				if (this.mEntryP == null)
				{
					this.mEntryP = base.GetElement<PageObjectElement>("P", true, null);
				}
				return this.mEntryP;
			}
			set
			{
				this.mEntryP = base.SetElement<PageObjectElement>("P", true, null, value);
			}
		}
		public string EntryNM
		{
			get
			{
				return base.GetString("NM");
			}
			set
			{
				base.SetString("NM", value);
			}
		}
		public string EntryM
		{
			get
			{
				return base.GetString("M");
			}
			set
			{
				base.SetString("M", value);
			}
		}
		public int? EntryF
		{
			get
			{
				return base.GetNum("F");
			}
			set
			{
				base.SetNum("F", value);
			}
		}
		public AppearanceElement EntryAP
		{
			get
			{
				if (this.mEntryAP == null)
				{
					this.mEntryAP = base.GetElement<AppearanceElement>("AP", false, null);
				}
				return this.mEntryAP;
			}
			set
			{
				this.mEntryAP = base.SetElement<AppearanceElement>("AP", false, null, value);
			}
		}
		public string EntryAS
		{
			get
			{
				return base.GetName("AS");
			}
			set
			{
				base.SetName("AS", value);
			}
		}
		public ArrayElement<Element> EntryBorder
		{
			get
			{
				if (this.mEntryBorder == null)
				{
					this.mEntryBorder = base.GetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory);
				}
				return this.mEntryBorder;
			}
			set
			{
				this.mEntryBorder = base.SetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// The setter passes the currently held array to SetAtomicArrayElement along with the new
		/// values, and keeps the returned array.
		/// </summary>
		public IList<double> EntryC
		{
			get
			{
				if (this.mEntryC == null)
				{
					this.mEntryC = base.GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
				}
				return this.mEntryC;
			}
			set
			{
				this.mEntryC = base.SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, this.mEntryC, value);
			}
		}
		public int? EntryStructParent
		{
			get
			{
				return base.GetNum("StructParent");
			}
			set
			{
				base.SetNum("StructParent", value);
			}
		}
		/// <summary>
		/// The OC atom is resolved through the host first, so an indirect reference is followed
		/// before the Type test. A dictionary whose Type is the name OCMD becomes a membership
		/// element; anything else that resolves becomes a group element. A missing entry leaves the
		/// field null, so the next get resolves it again.
		/// </summary>
		public Element EntryOC
		{
			get
			{
				if (this.mEntryOC == null)
				{
					Atom atom = base.DictAtom["OC"];
					Atom atom2 = base.Host.Resolve(atom);
					if (atom2 != null)
					{
						if (atom2 is DictAtom && ((DictAtom)atom2)["Type"] is NameAtom && ((NameAtom)((DictAtom)atom2)["Type"]).Text == "OCMD")
						{
							this.mEntryOC = base.GetElement<OptionalContentMembershipElement>("OC", false, null);
						}
						else
						{
							this.mEntryOC = base.GetElement<OptionalContentGroupElement>("OC", false, null);
						}
					}
				}
				return this.mEntryOC;
			}
			// Picks the typed SetElement call from the runtime type of value; other non-null
			// elements go through the autodetect factory, and null reaches the last call with no
			// factory and a null value.
			set
			{
				if (value is OptionalContentGroupElement)
				{
					this.mEntryOC = base.SetElement<OptionalContentGroupElement>("OC", false, null, value as OptionalContentGroupElement);
					return;
				}
				if (value is OptionalContentMembershipElement)
				{
					this.mEntryOC = base.SetElement<OptionalContentMembershipElement>("OC", false, null, value as OptionalContentMembershipElement);
					return;
				}
				if (value != null)
				{
					this.mEntryOC = base.SetElement<Element>("OC", false, ElementFactories.AutodetectFactory, value);
					return;
				}
				this.mEntryOC = base.SetElement<Element>("OC", false, null, null);
			}
		}
		public int? EntryPage
		{
			get
			{
				return base.GetNum("Page");
			}
			set
			{
				base.SetNum("Page", value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (this.mEntryAF == null)
				{
					this.mEntryAF = base.GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return this.mEntryAF;
			}
			set
			{
				this.mEntryAF = base.SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public double? Entry_ca
		{
			get
			{
				return base.GetReal("ca");
			}
			set
			{
				base.SetReal("ca", value);
			}
		}
		public double? EntryCA
		{
			get
			{
				return base.GetReal("CA");
			}
			set
			{
				base.SetReal("CA", value);
			}
		}
		public string EntryBM
		{
			get
			{
				return base.GetName("BM");
			}
			set
			{
				base.SetName("BM", value);
			}
		}
		public string EntryLang
		{
			get
			{
				return base.GetString("Lang");
			}
			set
			{
				base.SetString("Lang", value);
			}
		}
		/// <summary>
		/// Clears the base cache, then every held wrapper, so each element-valued getter rebuilds
		/// its wrapper from the dictionary on next access.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryRect = null;
			this.mEntryP = null;
			this.mEntryAP = null;
			this.mEntryBorder = null;
			this.mEntryC = null;
			this.mEntryOC = null;
			this.mEntryAF = null;
		}
	}
}
