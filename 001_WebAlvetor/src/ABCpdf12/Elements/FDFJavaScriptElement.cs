/*
 * Wraps an FDF JavaScript dictionary, whose Before, After and AfterPermsReady entries each hold
 * either a string or a text stream and whose Doc entry is an array. Each property resolves its
 * entry lazily, picks a wrapper by the resolved atom type, and caches it until ClearCache or the
 * setter replaces it. Validate visits the four entries in order under the Validation object, and
 * GetEntryVersion maps each key to the lowest PDF version that has it.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Implements the FDF JavaScript dictionary.
	/// </summary>
	public class FDFJavaScriptElement : Element
	{
		#region protected variables

		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryBefore;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryAfter;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryAfterPermsReady;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryDoc;
		#endregion

		#region internal static variables

		private static class CachedFactories
		{
			public static Element.Factory FirstFactory;
		}
		#endregion

		#region constructors and initialization

		/// <summary>
		/// Constructs an empty instance.
		/// Use this constructor if you want to create a new dictionary from scratch.
		/// </summary>
		public FDFJavaScriptElement() : base() { }

		/// <summary>
		/// Constructs from atom and host.
		/// </summary>
		/// <param name="atom">Dict atom backing this element; cannot be 'Null'.</param>
		/// <param name="host">The containing object; cannot be 'Null'.</param>
		public FDFJavaScriptElement(Atom atom, IndirectObject host) : this()
		{
			// The constructor throws if the base assignment fails or if the atom is not a
			// dictionary, so no wrapper exists without a backing dictionary.
			if (!Assign(atom, host)) throw new System.ArgumentException("Cannot construct Element from Atom");
		}
		/// <summary>
		/// Constructs from an indirect object that has a dictionary atom.
		/// </summary>
		/// <param name="obj">An indirect object with a dictionary atom; cannot be 'Null'.</param>
		public FDFJavaScriptElement(IndirectObject obj) : this()
		{
			// A failed assignment throws ArgumentException instead of returning an unusable
			// wrapper.
			if (!Assign(obj)) throw new System.ArgumentException("Cannot construct Element from IndirectObject");
		}
		/// <summary>
		/// Constructs an instance and assigns it to a relation.
		/// </summary>
		/// <param name="relation">The sibling or parent element used to identify the host object.</param>
		/// <param name="options">Whether the element remains direct or is made indirect.</param>
		public FDFJavaScriptElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options touch the flag, and Default keeps the
			// base setting. A null relation throws NullReferenceException at relation.Host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <exclude />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Because of the short-circuit, the dictionary check runs only after the base has
			// accepted and stored the atom.
			return (base.Assign(atom, host) && this.Atom is DictAtom);
		}
		#endregion

		#region public functions

		/// <summary>
		/// Produces a clone of the element.
		/// The clone will be indirect if the original element was indirect.
		/// </summary>
		/// <returns>The new element.</returns>
		public override object Clone()
		{
			return Element.Clone(this, this.Indirect);
		}
		#endregion

		#region internal functions
		/// <exclude />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins. Otherwise the four keys are matched by plain comparison, with
			// AfterPermsReady the only one above PDF10, and anything else, including null, is
			// Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			if(entry == "AfterPermsReady") return PDFVersion.PDF16;
			if(entry == "Doc") return PDFVersion.PDF10;
			if(entry == "After") return PDFVersion.PDF10;
			if(entry == "Before") return PDFVersion.PDF10;
			return PDFVersion.Unknown;
		}
		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// A declined element still reaches the finally block, so Finish runs for every
				// element passed to Start.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation and cleared in finally, so it is
				// non-null only while this element's entries are checked.
				ValidationContext = validation;
				validation.Start("Before");
				Element EntryBeforeNd = this.EntryBefore;
				if (EntryBeforeNd != null && EntryBeforeNd.Atom is StringAtom) 
				{
					string EntryBeforesNms = ((StringAtom)EntryBeforeNd.Atom).Text;
				}
				// A string entry or text stream is checked through its own wrapper. A missing
				// entry is skipped without a report, since this class requires no key.
				if (EntryBeforeNd != null) EntryBeforeNd.Validate(validation);
				validation.Start("After");
				Element EntryAfterNd = this.EntryAfter;
				if (EntryAfterNd != null && EntryAfterNd.Atom is StringAtom) 
				{
					string EntryAftersNms = ((StringAtom)EntryAfterNd.Atom).Text;
				}
				if (EntryAfterNd != null) EntryAfterNd.Validate(validation);
				validation.Start("AfterPermsReady");
				Element EntryAfterPermsReadyNd = this.EntryAfterPermsReady;
				if (EntryAfterPermsReadyNd != null && EntryAfterPermsReadyNd.Atom is StringAtom) 
				{
					string EntryAfterPermsReadysNms = ((StringAtom)EntryAfterPermsReadyNd.Atom).Text;
				}
				if (EntryAfterPermsReadyNd != null) EntryAfterPermsReadyNd.Validate(validation);
				validation.Start("Doc");
				ArrayElement<Element> EntryDocr = this.EntryDoc;
				if (EntryDocr != null)
				{
					int EntryDocr_count = EntryDocr.Count;
					try
					{
						// The getter has just stored this array in mEntryDoc, so the field is
						// non-null. The context is removed in finally even if an item throws.
						mEntryDoc.ValidationContext = base.ValidationContext;
						for(int i=0;i<EntryDocr_count;i++)
						{
							Element Doci = EntryDocr[i];
							// Null slots in Doc are skipped rather than reported.
							if (Doci != null) Doci.Validate(validation);
						}
					}
					finally
					{
						mEntryDoc.ValidationContext = null;
					}
				}
				return;
			}
			catch(System.Exception e_)
			{
				// Any exception is handed to the Validation object rather than rethrown, ending
				// this element's walk but not the caller's.
				validation.ReportException(this, e_);
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region public variables

		/// <exclude />
		public Element EntryBefore
		{
			get 
			{
				if(mEntryBefore == null) 
				{
					// A string is wrapped from the unresolved atom, and any other resolved value
					// is read as a TextStreamElement. A missing entry leaves the field null, so
					// later gets look it up again.
					Atom atom = this.DictAtom["Before"];
					Atom value = Host.Resolve(atom);
					if (value != null)
					{
						if (value is StringAtom) mEntryBefore = new Element(atom, Host);
						else mEntryBefore = GetElement<TextStreamElement>("Before", true);
					}
				}
				return mEntryBefore;
			}
			set { 
				// The checks run in order: string-backed values pass false to SetElement, text
				// streams and other values pass true, and a null value reaches only the last
				// branch.
				if(value != null && value.Atom is StringAtom) mEntryBefore = SetElement<Element>("Before", false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement) mEntryBefore = SetElement<TextStreamElement>("Before", true, null, value as TextStreamElement);
				else if (value != null) mEntryBefore = SetElement<Element>("Before", true, ElementFactories.AutodetectFactory, value);
				else mEntryBefore = SetElement<Element>("Before", false, null, null);
			}
		}

		/// <exclude />
		public Element EntryAfter
		{
			get 
			{
				if(mEntryAfter == null) 
				{
					// The same string-or-text-stream rule as Before applies here.
					Atom atom = this.DictAtom["After"];
					Atom value = Host.Resolve(atom);
					if (value != null)
					{
						if (value is StringAtom) mEntryAfter = new Element(atom, Host);
						else mEntryAfter = GetElement<TextStreamElement>("After", true);
					}
				}
				return mEntryAfter;
			}
			set { 
				if(value != null && value.Atom is StringAtom) mEntryAfter = SetElement<Element>("After", false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement) mEntryAfter = SetElement<TextStreamElement>("After", true, null, value as TextStreamElement);
				else if (value != null) mEntryAfter = SetElement<Element>("After", true, ElementFactories.AutodetectFactory, value);
				else mEntryAfter = SetElement<Element>("After", false, null, null);
			}
		}

		/// <exclude />
		public Element EntryAfterPermsReady
		{
			get 
			{
				if(mEntryAfterPermsReady == null) 
				{
					// The same string-or-text-stream rule as Before applies here.
					Atom atom = this.DictAtom["AfterPermsReady"];
					Atom value = Host.Resolve(atom);
					if (value != null)
					{
						if (value is StringAtom) mEntryAfterPermsReady = new Element(atom, Host);
						else mEntryAfterPermsReady = GetElement<TextStreamElement>("AfterPermsReady", true);
					}
				}
				return mEntryAfterPermsReady;
			}
			set { 
				if(value != null && value.Atom is StringAtom) mEntryAfterPermsReady = SetElement<Element>("AfterPermsReady", false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement) mEntryAfterPermsReady = SetElement<TextStreamElement>("AfterPermsReady", true, null, value as TextStreamElement);
				else if (value != null) mEntryAfterPermsReady = SetElement<Element>("AfterPermsReady", true, ElementFactories.AutodetectFactory, value);
				else mEntryAfterPermsReady = SetElement<Element>("AfterPermsReady", false, null, null);
			}
		}

		/// <exclude />
		public ArrayElement<Element> EntryDoc
		{
			get 
			{
				// Doc is read with a null factory, unlike the Opt array of the field dictionary,
				// so its items are built however GetArrayElement handles a missing factory.
				if(mEntryDoc == null) mEntryDoc = GetArrayElement<Element>("Doc", false, false, false, null);
				return mEntryDoc;
			}
			set { mEntryDoc = SetArrayElement<Element>("Doc", false, false, false, null, value); }
		}
		#endregion

		#region internal functions

		/// <exclude />
		public override void ClearCache()
		{
			// Resetting all four cache fields after the base makes each property rebuild its
			// wrapper from the dictionary on the next get.
			base.ClearCache();
			mEntryBefore = null;
			mEntryAfter = null;
			mEntryAfterPermsReady = null;
			mEntryDoc = null;
		}
		#endregion
	}
}
