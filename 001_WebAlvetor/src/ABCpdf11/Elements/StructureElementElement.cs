/*
 * Wraps a PDF structure element dictionary, giving typed and lazily cached access to its entries
 * and checking them against the rules this class encodes. The Entry properties read and write
 * through the base Element helpers (GetName, GetString, GetElement, GetArrayElement and their Set
 * counterparts). The object-valued properties keep their wrapper in a protected field until
 * ClearCache drops it. Validate walks the entries in a fixed order, calling validation.Start
 * before each one so that reports are attributed to that entry, and it recurses into child
 * elements. GetRequiredEntries and GetEntryVersion extend the base class answers with S and P as
 * required entries and with a minimum PDF version for each known entry.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class StructureElementElement : Element
	{
		/// <summary>
		/// New instances default to indirect objects. The other constructors chain here first, so
		/// options or Assign can only change that afterwards.
		/// </summary>
		public StructureElementElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Wraps an existing atom inside host. Assign also rejects atoms that are not dictionaries,
		/// and any failed Assign surfaces as an ArgumentException.
		/// </summary>
		public StructureElementElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("licence");
		}

		public StructureElementElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("licence");
		}

		/// <summary>
		/// Creates a new dictionary in the same host as relation. With CreationOptions.Default, the
		/// Indirect value of true set by the default constructor is kept, and only the explicit
		/// Indirect or Direct options override it.
		/// </summary>
		public StructureElementElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// Short-circuit order matters here: the Atom type is checked only after the base
			// assignment has succeeded and set Atom.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}

		/// <summary>
		/// The copy keeps the current Indirect setting.
		/// </summary>
		public override object Clone() => Element.Clone<StructureElementElement>(this, Indirect);

		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first, then S and P are appended, so the caller's list keeps any
			// entries it already held.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"S",
				"P",
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A base-class answer wins, and the switch only fills in when the base returns
			// Unspecified. For example, "Lang" gives PDF14 and "Ref" gives PDF20. A null entry is
			// matched as the empty string, falls to default and stays Unspecified.
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != PDFVersion.Unspecified) return res;
			switch (entry ?? "")
			{
				case "Type": res = PDFVersion.PDF10; break;
				case "S": res = PDFVersion.PDF10; break;
				case "P": res = PDFVersion.PDF10; break;
				case "ID": res = PDFVersion.PDF10; break;
				case "Pg": res = PDFVersion.PDF10; break;
				case "K": res = PDFVersion.PDF10; break;
				case "A": res = PDFVersion.PDF10; break;
				case "C": res = PDFVersion.PDF10; break;
				case "R": res = PDFVersion.PDF10; break;
				case "T": res = PDFVersion.PDF10; break;
				case "Lang": res = PDFVersion.PDF14; break;
				case "Alt": res = PDFVersion.PDF10; break;
				case "E": res = PDFVersion.PDF15; break;
				case "ActualText": res = PDFVersion.PDF14; break;
				case "Ref": res = PDFVersion.PDF20; break;
				case "AF": res = PDFVersion.PDF20; break;
				case "NS": res = PDFVersion.PDF20; break;
				case "PhoneticAlphabet": res = PDFVersion.PDF20; break;
				case "Phoneme": res = PDFVersion.PDF20; break;
				default: break;
			}
			return res;
		}
		/// <summary>
		/// Any exception thrown while checking is caught and passed to validation.ReportException
		/// rather than propagating to the caller.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the method returns at once, but the finally
				// block still clears ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Stored so that the ReportNotIndirectObject calls below, and the child arrays
				// handed this context, report into this element's validation run.
				ValidationContext = validation;
				validation.Start("Type");
				string type = EntryType;
				// A missing Type (null) is accepted. Only a present value other than StructElem is
				// reported.
				if (type != "StructElem" && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start("S");
				if (EntryS == null) validation.ReportMissingRequiredEntry();
				validation.Start("P");
				// P is required. When present, it must be an indirect reference (Ref not null),
				// and it is then validated recursively as whichever wrapper EntryP built.
				var p = EntryP; if (p == null) validation.ReportMissingRequiredEntry();
				if (p != null)
				{
					if (p.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					p.Validate(validation);
				}
				validation.Start("ID");
				var id = EntryID;
				validation.Start("Pg");
				var pg = EntryPg; if (pg != null)
				{
					if (pg.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					pg.Validate(validation);
				}
				validation.Start("K");
				var k = EntryK; if (k != null)
				{
					// The array's context is set only for the duration of the loop and is reset in
					// finally even if a child's Validate throws. Null items are skipped. The A,
					// Ref and AF loops below follow the same pattern.
					var n = k.Count;
					try
					{
						mEntryK.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							var v = k[i]; if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally { mEntryK.ValidationContext = null; }
				}
				validation.Start("A");
				var a = EntryA; if (a != null)
				{
					var n = a.Count;
					try
					{
						mEntryA.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							var v = a[i]; if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally { mEntryA.ValidationContext = null; }
				}
				validation.Start("C");
				var c = EntryC; if (c != null && c.Atom is WebAlvetor.ABCpdf11.Atoms.NameAtom)
				{
					var cVal = (c.Atom as WebAlvetor.ABCpdf11.Atoms.NameAtom).Text;
				}
				// C can hold a single name or an array. Only the array form, detected by its
				// runtime type being a constructed ArrayElement<>, has items to validate.
				if (c != null && c.GetType().IsGenericType && c.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					IList<Element> array = c as IList<Element>; if (array != null)
					{
						for (int i = 0, n = array.Count; i < n; ++i)
						{
							var v = array[i]; if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
				}
				validation.Start("R");
				// R is optional. Only a present negative value is reported: for example, -1 is
				// reported as "-1", while 0 passes.
				var r = EntryR; if (r != null && r < 0)
				{
					validation.ReportIncorrectEntryValue(r.ToString());
				}
				validation.Start("T");
				var t = EntryT;
				validation.Start("Lang");
				var lang = EntryLang;
				validation.Start("Alt");
				var alt = EntryAlt;
				validation.Start("E");
				var e = EntryE;
				validation.Start("ActualText");
				var actualText = EntryActualText;
				validation.Start("Ref");
				var _ref = EntryRef; if (_ref != null)
				{
					var n = _ref.Count;
					try
					{
						mEntryRef.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							var v = _ref[i]; if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally { mEntryRef.ValidationContext = null; }
				}
				validation.Start("AF");
				var af = EntryAF; if (af != null)
				{
					var n = af.Count;
					try
					{
						mEntryAF.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; ++i)
						{
							var v = af[i]; if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally { mEntryAF.ValidationContext = null; }
				}
				validation.Start("NS");
				var ns = EntryNS; if (ns != null)
				{
					// NS must be an indirect reference, like P and Pg.
					if (ns.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					ns.Validate(validation);
				}
				validation.Start("PhoneticAlphabet");
				var phoneticAlphabet = EntryPhoneticAlphabet;
				validation.Start("Phoneme");
				var phoneme = EntryPhoneme;
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				// Cleared in every case so that the context does not outlive this call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entries

		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		public string EntryS // StructureType
		{
			get { return GetName("S"); }
			set { SetName("S", value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryP;
		/// <summary>
		/// P is resolved through Host, so an indirect reference is followed to its target. If the
		/// target is a dictionary whose Type is the name StructTreeRoot, it is wrapped as
		/// StructureTreeRootElement. Anything else is wrapped as StructureElementElement. When
		/// nothing resolves, the field stays null and the lookup is repeated on the next read.
		/// </summary>
		public Element EntryP // Element
		{
			get
			{
				if (mEntryP == null)
				{
					var a = DictAtom["P"];
					var a2 = Host.Resolve(a);
					if (a2 != null)
					{
						if (!(a2 is WebAlvetor.ABCpdf11.Atoms.DictAtom) ||
							!((a2 as WebAlvetor.ABCpdf11.Atoms.DictAtom)["Type"] is WebAlvetor.ABCpdf11.Atoms.NameAtom) ||
							!(((a2 as WebAlvetor.ABCpdf11.Atoms.DictAtom)["Type"] as WebAlvetor.ABCpdf11.Atoms.NameAtom).Text == "StructTreeRoot"))
						{
							mEntryP = GetElement<StructureElementElement>("P", true);
						}
						else
						{
							mEntryP = GetElement<StructureTreeRootElement>("P", true);
						}
					}
				}
				return mEntryP;
			}
			set
			{

				// The setter picks the wrapper type from the runtime type of value. Any other
				// non-null Element goes through the autodetect factory, and null is passed with
				// the flag false.
				if (value is StructureElementElement) mEntryP = SetElement<StructureElementElement>("P", true, null, value as StructureElementElement);
				else if (value is StructureTreeRootElement) mEntryP = SetElement<StructureTreeRootElement>("P", true, null, value as StructureTreeRootElement);
				else if (value != null) mEntryP = SetElement<Element>("P", true, ElementFactories.AutodetectFactory, value);
				else mEntryP = SetElement<Element>("P", false, null, null);
			}
		}
		public string EntryID
		{
			get { return GetString("ID"); }
			set { SetString("ID", value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		public PageObjectElement EntryPg //PageObject
		{
			get
			{
				// Cached after the first successful read until ClearCache resets it.
				if (mEntryPg == null) mEntryPg = GetElement<PageObjectElement>("Pg", true);
				return mEntryPg;
			}
			set { mEntryPg = SetElement<PageObjectElement>("Pg", true, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf11.Elements.ArrayElement<Element> mEntryK;
		public WebAlvetor.ABCpdf11.Elements.ArrayElement<Element> EntryK
		{
			get
			{
				// Each K item is wrapped by StructureElementKidFactory, so the element type of
				// each kid is chosen by that factory.
				if (mEntryK == null) mEntryK = GetArrayElement<Element>("K", false, true, false, ElementFactories.StructureElementKidFactory);
				return mEntryK;
			}
			set { mEntryK = SetArrayElement<Element>("K", false, true, false, ElementFactories.StructureElementKidFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf11.Elements.ArrayElement<Element> mEntryA;
		public WebAlvetor.ABCpdf11.Elements.ArrayElement<Element> EntryA
		{
			get
			{
				// Each A item is wrapped by AttributesElementFactory.
				if (mEntryA == null) mEntryA = GetArrayElement<Element>("A", false, true, false, ElementFactories.AttributesElementFactory);
				return mEntryA;
			}
			set { mEntryA = SetArrayElement<Element>("A", false, true, false, ElementFactories.AttributesElementFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		public Element EntryC // Name, NameArray
		{
			get
			{
				if (mEntryC == null)
				{
					var a = DictAtom["C"];
					var a2 = Host.Resolve(a);
					if (a2 != null)
					{
						// A name is wrapped directly in a plain Element over the unresolved atom,
						// and an array becomes an ArrayElement through the autodetect factory. Any
						// other resolved type leaves EntryC null.
						if (a2 is WebAlvetor.ABCpdf11.Atoms.NameAtom) mEntryC = new Element(a, Host);
						else if (a2 is WebAlvetor.ABCpdf11.Atoms.ArrayAtom) mEntryC = GetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryC;
			}
			set
			{
				// A value whose atom is a name is stored as a single element. Any other non-null
				// value is cast to ArrayElement<Element> and stored as an array.
				if (value != null && value.Atom is WebAlvetor.ABCpdf11.Atoms.NameAtom) mEntryC = SetElement<Element>("C", false, ElementFactories.AutodetectFactory, value);
				else if (value != null) mEntryC = SetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else mEntryC = SetElement<Element>("C", false, null, null);
			}
		}
		public int? EntryR
		{
			get { return GetNum("R"); }
			set { SetNum("R", value); }
		}
		public string EntryT
		{
			get { return GetString("T"); }
			set { SetString("T", value); }
		}
		public string EntryLang
		{
			get { return GetString("Lang"); }
			set { SetString("Lang", value); }
		}
		public string EntryAlt
		{
			get { return GetString("Alt"); }
			set { SetString("Alt", value); }
		}
		public string EntryE
		{
			get { return GetString("E"); }
			set { SetString("E", value); }
		}
		public string EntryActualText
		{
			get { return GetString("ActualText"); }
			set { SetString("ActualText", value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf11.Elements.ArrayElement<StructureElementElement> mEntryRef;
		public WebAlvetor.ABCpdf11.Elements.ArrayElement<StructureElementElement> EntryRef //StructureElement
		{
			get
			{
				// Ref items are typed as StructureElementElement, and no factory is passed.
				if (mEntryRef == null) mEntryRef = GetArrayElement<StructureElementElement>("Ref", true, false, false, null);
				return mEntryRef;
			}
			set { mEntryRef = SetArrayElement<StructureElementElement>("Ref", true, false, false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf11.Elements.ArrayElement<FileSpecificationElement> mEntryAF;
		public WebAlvetor.ABCpdf11.Elements.ArrayElement<FileSpecificationElement> EntryAF //FileSpecification
		{
			get
			{
				// Each AF item is wrapped by FileSpecificationFactory.
				if (mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;
		public NamespaceElement EntryNS //Namespace
		{
			get
			{
				if (mEntryNS == null) mEntryNS = GetElement<NamespaceElement>("NS", true);
				return mEntryNS;
			}
			set { mEntryNS = SetElement<NamespaceElement>("NS", true, null, value); }
		}
		public string EntryPhoneticAlphabet
		{
			get { return GetName("PhoneticAlphabet"); }
			set { SetName("PhoneticAlphabet", value); }
		}
		public string EntryPhoneme
		{
			get { return GetString("Phoneme"); }
			set { SetString("Phoneme", value); }
		}
		#endregion
		/// <summary>
		/// Drops every cached wrapper, so the next read of P, Pg, K, A, C, Ref, AF or NS rebuilds
		/// it from the current dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryP = null;
			mEntryPg = null;
			mEntryK = null;
			mEntryA = null;
			mEntryC = null;
			mEntryRef = null;
			mEntryAF = null;
			mEntryNS = null;
		}
	}
}
