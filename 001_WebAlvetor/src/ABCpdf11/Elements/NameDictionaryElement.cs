using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A name dictionary.
	/// See PDF Reference 1.7 section 3.6.3 for more details.
	/// Name dictionaries are used to store important information
	/// for a list of named entries.
	/// </summary>
	public class NameDictionaryElement : Element
	{
		/// <summary>
		/// A name tree mapping the name of a destination to 
		/// the corresponding destination value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryDests;
		/// <summary>
		/// (PDF 1.3) A name tree mapping the name of an anchor to an associated 
		/// appearance stream.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FormXObjectElement> mEntryAP;
		/// <summary>
		/// A name tree mapping name to JavaScript action.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryTemplates;
		/// <summary>
		/// A name tree mapping digital identification information.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<RenditionElement> mEntryRenditions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryXFAResources;

		/// <summary>
		/// Initialize the NameDictionaryElement element.
		/// </summary>
		public NameDictionaryElement()
			: base() { }
		/// <summary>
		/// Initialize the NameDictionaryElement element from an existing atom.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">The host document.</param>
		public NameDictionaryElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Initialize a direct NameDictionaryElement element from an existing object.
		/// </summary>
		/// <param name="obj">An existing object.</param>
		public NameDictionaryElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Initialize a NameDictionaryElement element from an existing element.
		/// </summary>
		/// <param name="relation">An existing element.</param>
		/// <param name="options">Indicates how the connection to the host object 
		/// is made. Options are: Default, Indirect or Direct.</param>
		public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		///  Assigns an atom to an existing NameDictionaryElement.
		/// </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Host that will own the existing NameDictionaryElement.</param>
		/// <returns>Returns true if successfull, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones an existing NameDictionaryElement.
		/// The new element has no connections with whatever host the old element was in.
		/// </summary>
		/// <returns>Cloned Element.</returns>
		public override object Clone() { return NameDictionaryElement.Clone<NameDictionaryElement>(this, Indirect); }

		/// <summary>
		/// The PDF version associated with a named entry.
		/// </summary>
		/// <param name="entry">Entry to be tested i.e. 'Length'</param>
		/// <returns>The earliest PDFVersion that defines the entry and requires it to be present.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Undefined) return ver;

			// Keys are grouped by length first so each entry is compared against at most two
			// names; a null entry returns the base result, Undefined.
			if (entry != null)
				switch (entry.Length)
				{
					case 5:
						if (entry == am.bkj(1512990932)) return PDFVersion.PDF12;
						if (entry == am.bkj(1512991566)) return PDFVersion.PDF13;
						break;
					case 10:
						if (entry == am.bkj(1512993034)) return PDFVersion.PDF13;
						if (entry == am.bkj(1513005851)) return PDFVersion.PDF15;
						break;
					case 2:
						if (entry == am.bkj(1512976453)) return PDFVersion.PDF13;
						break;
					case 9:
						if (entry == am.bkj(1513010241)) return PDFVersion.PDF13;
						break;
					case 3:
						if (entry == am.bkj(1513005288)) return PDFVersion.PDF13;
						break;
					case 4:
						if (entry == am.bkj(1513005286)) return PDFVersion.PDF13;
						break;
					case 13:
						if (entry == am.bkj(1512965840)) return PDFVersion.PDF14;
						break;
					case 22:
						// This entry is both introduced at 1.4 and deprecated in 2.0, so both
						// flags are combined.
						if (entry == am.bkj(1513005309)) return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
						break;
					case 12:
						if (entry == am.bkj(1513005278)) return PDFVersion.PDF17Extension3;
						break;

				}
			// An unrecognised name falls through with Undefined from the base class.
			return ver;
		}

		/// <summary>
		/// Every tree is optional: absent entries are skipped without reporting, unlike the
		/// required F entry of a movie.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation so the base checks run without it, and
				// cleared in finally on every path.
				ValidationContext = validation;

				validation.Start(am.bkj(1512990932));
				NameTreeNodeElement<Element> element = EntryDests;
				if (element != null) element.Validate(validation);

				validation.Start(am.bkj(1512976453));
				NameTreeNodeElement<FormXObjectElement> element2 = EntryAP;
				if (element2 != null) element2.Validate(validation);

				validation.Start(am.bkj(1512993034));
				NameTreeNodeElement<JavaScriptActionElement> element3 = EntryJavaScript;
				if (element3 != null) element3.Validate(validation);

				validation.Start(am.bkj(1512991566));
				NameTreeNodeElement<PageObjectElement> element4 = EntryPages;
				if (element4 != null) element4.Validate(validation);

				validation.Start(am.bkj(1513010241));
				NameTreeNodeElement<PageObjectElement> element5 = EntryTemplates;
				if (element5 != null) element5.Validate(validation);

				validation.Start(am.bkj(1513005288));
				NameTreeNodeElement<WebCaptureContentSetElement> element6 = EntryIDS;
				if (element6 != null) element6.Validate(validation);

				validation.Start(am.bkj(1513005286));
				NameTreeNodeElement<WebCaptureContentSetElement> element7 = EntryURLS;
				if (element7 != null) element7.Validate(validation);

				validation.Start(am.bkj(1512965840));
				NameTreeNodeElement<FileSpecificationElement> element8 = EntryEmbeddedFiles;
				if (element8 != null) element8.Validate(validation);

				validation.Start(am.bkj(1513005309));
				NameTreeNodeElement<SlideshowElement> element9 = EntryAlternatePresentations;
				if (element9 != null) element9.Validate(validation);

				validation.Start(am.bkj(1513005851));
				NameTreeNodeElement<RenditionElement> element10 = EntryRenditions;
				if (element10 != null) element10.Validate(validation);

				validation.Start(am.bkj(1513005278));
				NameTreeNodeElement<StreamElement> element11 = EntryXFAResources;
				if (element11 != null) element11.Validate(validation);


			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Dests entry.
		/// A name tree mapping the name of a destination to 
		/// the corresponding destination value.
		/// Caption: Destination names tree
		/// </summary>
		public NameTreeNodeElement<Element> EntryDests
		{
			get
			{
				if (mEntryDests == null)
				{
					mEntryDests = GetElement<NameTreeNodeElement<Element>>(am.bkj(1512990932), false, null);
					// Only the Dests tree gets a factory, so its values are built as named
					// destinations; the other trees have their factory cleared.
					if (mEntryDests != null) mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
				}
				return mEntryDests;
			}
			set
			{
				// Setting stores the tree direct, not indirect, and replaces the cached wrapper
				// with the one SetElement returns.
				mEntryDests = SetElement<NameTreeNodeElement<Element>>(am.bkj(1512990932), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the AP entry.
		/// (PDF 1.3) A name tree mapping the name of an anchor to an associated 
		/// appearance stream.
		/// Caption: Anchor appearance names tree
		/// </summary>
		public NameTreeNodeElement<FormXObjectElement> EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					mEntryAP = GetElement<NameTreeNodeElement<FormXObjectElement>>(am.bkj(1512976453), false, null);
					// The factory is cleared explicitly on each new wrapper, leaving the tree's
					// own element type to decide how values are created.
					if (mEntryAP != null) mEntryAP.ElementFactory = null;
				}
				return mEntryAP;
			}
			set
			{
				mEntryAP = SetElement<NameTreeNodeElement<FormXObjectElement>>(am.bkj(1512976453), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the JavaScript entry.
		/// A name tree mapping name to JavaScript action.
		/// Caption: JavaScript names tree
		/// </summary>
		public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null)
				{
					mEntryJavaScript = GetElement<NameTreeNodeElement<JavaScriptActionElement>>(am.bkj(1512993034), false, null);
					if (mEntryJavaScript != null) mEntryJavaScript.ElementFactory = null;
				}
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement<NameTreeNodeElement<JavaScriptActionElement>>(am.bkj(1512993034), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the Pages entry.
		/// </summary>
		public NameTreeNodeElement<PageObjectElement> EntryPages
		{
			get
			{
				if (mEntryPages == null)
				{
					mEntryPages = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1512991566), false, null);
					if (mEntryPages != null) mEntryPages.ElementFactory = null;
				}
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1512991566), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the Templates entry.
		/// </summary>
		public NameTreeNodeElement<PageObjectElement> EntryTemplates
		{
			get
			{
				if (mEntryTemplates == null)
				{
					mEntryTemplates = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1513010241), false, null);
					if (mEntryTemplates != null) mEntryTemplates.ElementFactory = null;
				}
				return mEntryTemplates;
			}
			set
			{
				mEntryTemplates = SetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1513010241), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the IDS entry.
		/// A name tree mapping digital identification information.
		/// </summary>
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS
		{
			get
			{
				if (mEntryIDS == null)
				{
					mEntryIDS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005288), false, null);
					if (mEntryIDS != null) mEntryIDS.ElementFactory = null;
				}
				return mEntryIDS;
			}
			set
			{
				mEntryIDS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005288), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the URLS entry.
		/// </summary>
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS
		{
			get
			{
				if (mEntryURLS == null)
				{
					mEntryURLS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005286), false, null);
					if (mEntryURLS != null) mEntryURLS.ElementFactory = null;
				}
				return mEntryURLS;
			}
			set
			{
				mEntryURLS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005286), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the EmbeddedFiles entry.
		/// Caption: Embedded file streams tree
		/// </summary>
		public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles
		{
			get
			{
				if (mEntryEmbeddedFiles == null)
				{
					mEntryEmbeddedFiles = GetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkj(1512965840), false, null);
					if (mEntryEmbeddedFiles != null) mEntryEmbeddedFiles.ElementFactory = null;
				}
				return mEntryEmbeddedFiles;
			}
			set
			{
				mEntryEmbeddedFiles = SetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkj(1512965840), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the AlternatePresentations entry.
		/// </summary>
		public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations
		{
			get
			{
				if (mEntryAlternatePresentations == null)
				{
					mEntryAlternatePresentations = GetElement<NameTreeNodeElement<SlideshowElement>>(am.bkj(1513005309), false, null);
					if (mEntryAlternatePresentations != null) mEntryAlternatePresentations.ElementFactory = null;
				}
				return mEntryAlternatePresentations;
			}
			set
			{
				mEntryAlternatePresentations = SetElement<NameTreeNodeElement<SlideshowElement>>(am.bkj(1513005309), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the Renditions entry.
		/// </summary>
		public NameTreeNodeElement<RenditionElement> EntryRenditions
		{
			get
			{
				if (mEntryRenditions == null)
				{
					mEntryRenditions = GetElement<NameTreeNodeElement<RenditionElement>>(am.bkj(1513005851), false, null);
					if (mEntryRenditions != null) mEntryRenditions.ElementFactory = null;
				}
				return mEntryRenditions;
			}
			set
			{
				mEntryRenditions = SetElement<NameTreeNodeElement<RenditionElement>>(am.bkj(1513005851), false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the XFAResources entry.
		/// </summary>
		public NameTreeNodeElement<StreamElement> EntryXFAResources
		{
			get
			{
				if (mEntryXFAResources == null)
				{
					mEntryXFAResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1513005278), false, null);
					if (mEntryXFAResources != null) mEntryXFAResources.ElementFactory = null;
				}
				return mEntryXFAResources;
			}
			set
			{
				mEntryXFAResources = SetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1513005278), false, null, value);
			}
		}

		/// <summary>
		/// Clears every cached tree so the next getter rereads it from the dictionary; a field
		/// added later must be cleared here too.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryDests = null;
			mEntryAP = null;
			mEntryJavaScript = null;
			mEntryPages = null;
			mEntryTemplates = null;
			mEntryIDS = null;
			mEntryURLS = null;
			mEntryEmbeddedFiles = null;
			mEntryAlternatePresentations = null;
			mEntryRenditions = null;
			mEntryXFAResources = null;
		}

	}
	/// <summary>
	/// A NameOrNumberTreeDebugView.
	/// </summary>
	public class NameOrNumberTreeDebugView<TVal>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ICollection<TVal> _collection;
		/// <summary>
		/// Null is rejected at construction so Items can read Count without a check.
		/// </summary>
		public NameOrNumberTreeDebugView(ICollection<TVal> collection)
		{
			if (collection == null) throw new ArgumentNullException(am.bkj(1513005229));
			_collection = collection;
		}

		/// <summary>
		/// RootHidden shows the array's elements directly under the tree in the debugger instead of
		/// a nested Items node.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items
		{
			get
			{
				// Items copies into a fresh array on every read, so each debugger view reflects
				// the current contents.
				TVal[] result = new TVal[_collection.Count];
				_collection.CopyTo(result, 0);
				return result;
			}
		}
	}
	 
}
