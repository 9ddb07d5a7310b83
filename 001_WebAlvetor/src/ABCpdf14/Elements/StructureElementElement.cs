/*
 * Wraps a PDF dictionary atom and exposes each of its entries as a typed property that reads or
 * writes one key through base-class helpers such as GetName, GetString, GetNum, GetElement and
 * GetArrayElement. Properties that return element objects cache the result in an m-prefixed field
 * on first read and replace it on every set. ClearCache drops all eight caches, so the next read
 * rebuilds them from the dictionary. Validate walks the keys in a fixed order, calling
 * validation.Start with each key before checking it. It recurses into child elements while
 * exposing the shared Validation through ValidationContext. GetEntryVersion and GetRequiredEntries
 * supply per-key metadata to the base class.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The debugger's one-line summary shows the EntryS value in quotes, and DebugView replaces the
	/// default expanded view.
	/// </summary>
	[System.Diagnostics.DebuggerDisplayAttribute("StructElem \"{EntryS}\"")]
	[System.Diagnostics.DebuggerTypeProxyAttribute(typeof(StructureElementElement.DebugView))]
	public  class StructureElementElement : Element
	{
		/// <summary>
		/// The eight fields below back the element-valued properties. Each stays null until its
		/// getter first resolves the key or its setter stores a value, and ClearCache resets all of
		/// them to null.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryK;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StructureElementElement> mEntryRef;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;
		public StructureElementElement()
		{
			// Every other constructor chains here, so instances start with Indirect set to true
			// unless the relation constructor overrides it.
			Indirect = true;
			return ;
		}

		public StructureElementElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			// Assign fails when the base assignment fails or when the atom is not a DictAtom, and
			// either case becomes an ArgumentException.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(am.bkj(1512992882));
			}
			return ;
		}

		public StructureElementElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(am.bkj(1512992830));
			}
			return ;
		}

		public StructureElementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect at the true set by this(), Indirect keeps it true, and
			// Direct turns it off before Create runs.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new dictionary is created in the same host as relation; beyond its Host,
			// relation is not used, and a null relation throws NullReferenceException here.
			Create(relation.Host);
			return ;
		}

		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// The && short-circuits, so Atom is only type-checked after base.Assign has succeeded
			// and set it.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}

		public override object Clone()
		{
			// The clone keeps this instance's Indirect setting.
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<StructureElementElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the keys behind EntryS and EntryP; these are the same two keys that Validate
			// reports through ReportMissingRequiredEntry when absent.
			entries.AddRange(new string[]{am.bkj(1512988249), am.bkj(1512964928)});
			return ;
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// A nonzero result from the base class wins, so a key the base class knows is never
			// remapped here.
			result = base.GetEntryVersion(entry);
			if (result != 0)
			{
				return result;
			}
			// Unknown keys fall through every branch and return the zero from the base call. For
			// example, the key of EntryLang gives PDF14, the key of EntryE gives PDF15, and the
			// keys of EntryRef, EntryAF, EntryNS, EntryPhoneticAlphabet and EntryPhoneme give
			// PDF20.
			if (entry == am.bkj(1512978064))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512988249))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512964928))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512997238))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513005823))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512981740))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512987307))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994742))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512987189))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512991442))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994795))
			{
				result = PDFVersion.PDF14;
			}
			else if (entry == am.bkj(1513005711))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994373))
			{
				result = PDFVersion.PDF15;
			}
			else if (entry == am.bkj(1513018655))
			{
				result = PDFVersion.PDF14;
			}
			else if (entry == am.bkj(1513007969))
			{
				result = PDFVersion.PDF20;
			}
			else if (entry == am.bkj(1512994759))
			{
				result = PDFVersion.PDF20;
			}
			else if (entry == am.bkj(1512991429))
			{
				result = PDFVersion.PDF20;
			}
			else if (entry == am.bkj(1513016044))
			{
				result = PDFVersion.PDF20;
			}
			else if (entry == am.bkj(1513016055))
			{
				result = PDFVersion.PDF20;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			ArrayElement<Element> entryk;
			Element element;
			int count1;
			int i;
			ArrayElement<Element> entrya;
			Element element2;
			int count2;
			int j;
			Element entryc;
			IList<Element> entryc2;
			Element element3;
			int count3;
			int k;
			int? entryr;
			ArrayElement<StructureElementElement> entryRef;
			StructureElementElement item;
			int count4;
			int l;
			ArrayElement<FileSpecificationElement> entryAF;
			FileSpecificationElement item2;
			int count5;
			int m;
			try
			{
				// When Start rejects this element, the early return still runs the finally block,
				// so Finish(this) is called and ValidationContext is cleared.
				if (!validation.Start(this))
				{
					return ;
				}
				base.Validate(validation);
				// Set so that ReportNotIndirectObject calls and the array contexts below can reach
				// the current Validation; the outer finally clears it.
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = this.EntryType;
				// An absent EntryType (null) is accepted, and any other value except the one
				// expected name is reported.
				if (!(entryType == am.bkj(1513012319)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1512988249));
				if (this.EntryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512964928));
				Element entryp = this.EntryP;
				if (entryp == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryp != null && entryp != null)
				{
					// A null Ref means the parent is stored directly instead of as an indirect
					// object. That is reported, but the parent is still validated.
					if (entryp.Ref == null && this.ValidationContext != null)
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					entryp.Validate(validation);
				}
				validation.Start(am.bkj(1512997238));
				string entryID = this.EntryID;
				validation.Start(am.bkj(1513005823));
				PageObjectElement entryPg = this.EntryPg;
				if (entryPg != null)
				{
					if (entryPg.Ref == null && this.ValidationContext != null)
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					entryPg.Validate(validation);
				}
				validation.Start(am.bkj(1512981740));
				entryk = this.EntryK;
				if (entryk != null)
				{
					count1 = entryk.Count;
					try
					{
						// The array gets the context only for the duration of this loop. The
						// finally block clears it even when a child's Validate throws, and null
						// items are skipped.
						this.mEntryK.ValidationContext = this.ValidationContext;
						for (i = 0; i < count1; i++)
						{
							element = entryk[i];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryK.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512987307));
				entrya = this.EntryA;
				if (entrya != null)
				{
					count2 = entrya.Count;
					try
					{
						this.mEntryA.ValidationContext = this.ValidationContext;
						for (j = 0; j < count2; j++)
						{
							element2 = entrya[j];
							if (element2 != null)
							{
								element2.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryA.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994742));
				entryc = this.EntryC;
				// EntryC may come back as a plain Element around a name or as an ArrayElement.
				// Only the array form is recognised by its generic type definition and then walked
				// item by item.
				if (entryc != null && (entryc.Atom as WebAlvetor.ABCpdf14.Atoms.NameAtom) != null)
				{
					string text = (entryc.Atom as WebAlvetor.ABCpdf14.Atoms.NameAtom).Text;
				}
				if (entryc != null && entryc.GetType().IsGenericType && entryc.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					entryc2 = (entryc as IList<Element>);
					if (entryc2 != null)
					{
						count3 = entryc2.Count;
						for (k = 0; k < count3; k++)
						{
							element3 = entryc2[k];
							if (element3 != null)
							{
								element3.Validate(validation);
							}
						}
					}
				}
				validation.Start(am.bkj(1512987189));
				entryr = this.EntryR;
				// A lifted comparison with null is false, so an absent entry passes; a stored -1
				// is reported as the text "-1".
				if (entryr < 0)
				{
					validation.ReportIncorrectEntryValue(entryr.ToString());
				}
				validation.Start(am.bkj(1512991442));
				string entryt = this.EntryT;
				validation.Start(am.bkj(1512994795));
				string entryLang = this.EntryLang;
				validation.Start(am.bkj(1513005711));
				string entryAlt = this.EntryAlt;
				validation.Start(am.bkj(1512994373));
				string entryE = this.EntryE;
				validation.Start(am.bkj(1513018655));
				string entryActualText = this.EntryActualText;
				validation.Start(am.bkj(1513007969));
				entryRef = this.EntryRef;
				if (entryRef != null)
				{
					count4 = entryRef.Count;
					try
					{
						// Each item is itself a StructureElementElement, so this loop runs the
						// full Validate on the referenced elements.
						this.mEntryRef.ValidationContext = this.ValidationContext;
						for (l = 0; l < count4; l++)
						{
							item = entryRef[l];
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryRef.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994759));
				entryAF = this.EntryAF;
				if (entryAF != null)
				{
					count5 = entryAF.Count;
					try
					{
						this.mEntryAF.ValidationContext = this.ValidationContext;
						for (m = 0; m < count5; m++)
						{
							item2 = entryAF[m];
							if (item2 != null)
							{
								item2.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryAF.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512991429));
				NamespaceElement entryNS = this.EntryNS;
				if (entryNS != null)
				{
					if (entryNS.Ref == null && this.ValidationContext != null)
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					entryNS.Validate(validation);
				}
				validation.Start(am.bkj(1513016044));
				string entryPhoneticAlphabet = this.EntryPhoneticAlphabet;
				validation.Start(am.bkj(1513016055));
				string entryPhoneme = this.EntryPhoneme;
				return ;
			}
			catch (System.Exception ex)
			{
				// Any exception from the checks is reported against this element instead of
				// propagating, and validation of the caller continues.
				validation.ReportException(this, ex);
				return ;
			}
			finally
			{
				// Runs on every exit path, including the early return, so the context never
				// outlives this call.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}

		public string EntryS
		{
			get
			{
				return GetName(am.bkj(1512988249));
			}
			set
			{
				SetName(am.bkj(1512988249), value);
			}
		}

		public Element EntryP
		{
			get
			{
				// Only a null cache triggers a lookup. An absent key leaves the cache null, so
				// every later read repeats the lookup.
				if (this.mEntryP == null)
				{
					WebAlvetor.ABCpdf14.Atoms.Atom atom = this.DictAtom[am.bkj(1512964928)];
					// Resolving follows an indirect reference so the target dictionary's own Type
					// entry can be inspected before the element type is chosen.
					WebAlvetor.ABCpdf14.Atoms.Atom atom2 = this.Host.Resolve(atom);
					if (atom2 != null)
					{
						// A resolved dictionary whose Type name equals the one constant is wrapped
						// as a StructureTreeRootElement. Any other resolved target, including a
						// non-dictionary, is wrapped as a StructureElementElement.
						if (atom2 is WebAlvetor.ABCpdf14.Atoms.DictAtom && (atom2 as WebAlvetor.ABCpdf14.Atoms.DictAtom)[am.bkj(1512978064)] is WebAlvetor.ABCpdf14.Atoms.NameAtom && ((atom2 as WebAlvetor.ABCpdf14.Atoms.DictAtom)[am.bkj(1512978064)] as WebAlvetor.ABCpdf14.Atoms.NameAtom).Text == am.bkj(1512990780))
						{
							this.mEntryP = base.GetElement<StructureTreeRootElement>(am.bkj(1512964928), true, null);
						}
						else
						{
							this.mEntryP = base.GetElement<StructureElementElement>(am.bkj(1512964928), true, null);
						}
					}
				}
				return this.mEntryP;
			}
			set
			{
				// The runtime type picks the SetElement overload. Any other non-null element goes
				// through AutodetectFactory, and null is passed on with the second argument false
				// and no factory.
				if (value is StructureElementElement)
				{
					this.mEntryP = base.SetElement<StructureElementElement>(am.bkj(1512964928), true, null, value as StructureElementElement);
				}
				else
				{
					if (value is StructureTreeRootElement)
					{
						this.mEntryP = base.SetElement<StructureTreeRootElement>(am.bkj(1512964928), true, null, value as StructureTreeRootElement);
					}
					else
					{
						if (value != null)
						{
							this.mEntryP = base.SetElement<Element>(am.bkj(1512964928), true, new Factory(ElementFactories.AutodetectFactory), value);
						}
						else
						{
							this.mEntryP = base.SetElement<Element>(am.bkj(1512964928), false, null, null);
						}
					}
				}
			}
		}

		public string EntryID
		{
			get
			{
				return GetString(am.bkj(1512997238));
			}
			set
			{
				SetString(am.bkj(1512997238), value);
			}
		}

		public PageObjectElement EntryPg
		{
			get
			{
				if (this.mEntryPg == null)
				{
					// The page is loaded once and then served from the cache until ClearCache or
					// the setter replaces it.
					this.mEntryPg = base.GetElement<PageObjectElement>(am.bkj(1513005823), true, null);
				}
				return this.mEntryPg;
			}
			set
			{
				this.mEntryPg = base.SetElement<PageObjectElement>(am.bkj(1513005823), true, null, value);
			}
		}

		public ArrayElement<Element> EntryK
		{
			get
			{
				if (this.mEntryK == null)
				{
					// StructureElementKidFactory decides the element type of each item. The
					// boolean arguments match those used by EntryA, and the setter must pass the
					// same values as the getter.
					this.mEntryK = base.GetArrayElement<Element>(am.bkj(1512981740), false, true, false, new Factory(ElementFactories.StructureElementKidFactory));
				}
				return this.mEntryK;
			}
			set
			{
				this.mEntryK = base.SetArrayElement<Element>(am.bkj(1512981740), false, true, false, new Factory(ElementFactories.StructureElementKidFactory), value);
			}
		}

		public ArrayElement<Element> EntryA
		{
			get
			{
				if (this.mEntryA == null)
				{
					this.mEntryA = base.GetArrayElement<Element>(am.bkj(1512987307), false, true, false, new Factory(ElementFactories.AttributesElementFactory));
				}
				return this.mEntryA;
			}
			set
			{
				this.mEntryA = base.SetArrayElement<Element>(am.bkj(1512987307), false, true, false, new Factory(ElementFactories.AttributesElementFactory), value);
			}
		}

		public Element EntryC
		{
			get
			{
				if (this.mEntryC == null)
				{
					WebAlvetor.ABCpdf14.Atoms.Atom atom = this.DictAtom[am.bkj(1512994742)];
					WebAlvetor.ABCpdf14.Atoms.Atom atom2 = this.Host.Resolve(atom);
					// Resolving lets a reference to a name or an array be recognised. Any other
					// atom type leaves the cache null and makes the getter return null.
					if (atom2 != null)
					{
						if (atom2 is WebAlvetor.ABCpdf14.Atoms.NameAtom)
						{
							// The wrapper is built from the unresolved atom, not from the resolved
							// one, together with this element's host.
							this.mEntryC = new Element(atom, this.Host);
						}
						else
						{
							if (atom2 is WebAlvetor.ABCpdf14.Atoms.ArrayAtom)
							{
								this.mEntryC = base.GetArrayElement<Element>(am.bkj(1512994742), false, false, false, new Factory(ElementFactories.AutodetectFactory));
							}
						}
					}
				}
				return this.mEntryC;
			}
			set
			{
				// A value wrapping a NameAtom is stored as a single element. Any other non-null
				// value goes through the as cast, which yields null for anything that is not an
				// ArrayElement<Element>.
				if (value != null && (value.Atom as WebAlvetor.ABCpdf14.Atoms.NameAtom) != null)
				{
					this.mEntryC = base.SetElement<Element>(am.bkj(1512994742), false, new Factory(ElementFactories.AutodetectFactory), value);
				}
				else
				{
					if (value != null)
					{
						this.mEntryC = base.SetArrayElement<Element>(am.bkj(1512994742), false, false, false, new Factory(ElementFactories.AutodetectFactory), value as ArrayElement<Element>);
					}
					else
					{
						this.mEntryC = base.SetElement<Element>(am.bkj(1512994742), false, null, null);
					}
				}
			}
		}

		public int? EntryR
		{
			get
			{
				// Null when the key is absent, which is why Validate compares it with a lifted
				// less-than.
				return GetNum(am.bkj(1512987189));
			}
			set
			{
				SetNum(am.bkj(1512987189), value);
			}
		}

		public string EntryT
		{
			get
			{
				return GetString(am.bkj(1512991442));
			}
			set
			{
				SetString(am.bkj(1512991442), value);
			}
		}

		public string EntryLang
		{
			get
			{
				return GetString(am.bkj(1512994795));
			}
			set
			{
				SetString(am.bkj(1512994795), value);
			}
		}

		public string EntryAlt
		{
			get
			{
				return GetString(am.bkj(1513005711));
			}
			set
			{
				SetString(am.bkj(1513005711), value);
			}
		}

		public string EntryE
		{
			get
			{
				return GetString(am.bkj(1512994373));
			}
			set
			{
				SetString(am.bkj(1512994373), value);
			}
		}

		public string EntryActualText
		{
			get
			{
				return GetString(am.bkj(1513018655));
			}
			set
			{
				SetString(am.bkj(1513018655), value);
			}
		}

		public ArrayElement<StructureElementElement> EntryRef
		{
			get
			{
				if (this.mEntryRef == null)
				{
					// No factory is passed because every item is typed as StructureElementElement.
					this.mEntryRef = base.GetArrayElement<StructureElementElement>(am.bkj(1513007969), true, false, false, null);
				}
				return this.mEntryRef;
			}
			set
			{
				this.mEntryRef = base.SetArrayElement<StructureElementElement>(am.bkj(1513007969), true, false, false, null, value);
			}
		}

		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (this.mEntryAF == null)
				{
					this.mEntryAF = base.GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, new Factory(ElementFactories.FileSpecificationFactory));
				}
				return this.mEntryAF;
			}
			set
			{
				this.mEntryAF = base.SetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, new Factory(ElementFactories.FileSpecificationFactory), value);
			}
		}

		public NamespaceElement EntryNS
		{
			get
			{
				if (this.mEntryNS == null)
				{
					this.mEntryNS = base.GetElement<NamespaceElement>(am.bkj(1512991429), true, null);
				}
				return this.mEntryNS;
			}
			set
			{
				this.mEntryNS = base.SetElement<NamespaceElement>(am.bkj(1512991429), true, null, value);
			}
		}

		public string EntryPhoneticAlphabet
		{
			get
			{
				return GetName(am.bkj(1513016044));
			}
			set
			{
				SetName(am.bkj(1513016044), value);
			}
		}

		public string EntryPhoneme
		{
			get
			{
				return GetString(am.bkj(1513016055));
			}
			set
			{
				SetString(am.bkj(1513016055), value);
			}
		}

		public override void ClearCache()
		{
			// Base caches are cleared first. The name, string and number properties read the
			// dictionary on every access, so only the eight element fields need resetting.
			base.ClearCache();
			this.mEntryP = null;
			this.mEntryPg = null;
			this.mEntryK = null;
			this.mEntryA = null;
			this.mEntryC = null;
			this.mEntryRef = null;
			this.mEntryAF = null;
			this.mEntryNS = null;
			return ;
		}

		private sealed class DebugView
		{
			/// <summary>
			/// Holds the element that the debugger passes in when it builds the proxy for an
			/// inspected StructureElementElement.
			/// </summary>
			private WebAlvetor.ABCpdf14.Elements.StructureElementElement mElement;
			
			public DebugView(StructureElementElement element)
			{
				mElement = element;
			}
		}
	}
}
