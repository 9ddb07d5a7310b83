/*
 * Wraps a PDF document catalog dictionary as a typed element. Constructors either bind it to an
 * existing dictionary atom or indirect object, or create a new one in the host of a related
 * element. Object-valued entries are built on first read by the base GetElement, GetArrayElement
 * or GetDictElement helpers and cached in protected mEntry fields, while name, string and boolean
 * entries are read from the dictionary on every access. Setters write through the matching Set
 * helper and keep its return value as the new cache, and ClearCache empties every cache field.
 * Validate walks the catalog keys in a fixed order, opening each key on the shared validation
 * context before checking its value or recursing into it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements 
{
	public class CatalogElement : Element
	{
		// Creation and overrides
		// -----------------------------------------------------------------------------
		public CatalogElement()
		{
			// Every constructor chains here first, so a catalog is indirect unless the relation
			// constructor is later told to make it direct.
			Indirect = true;
		}
		public CatalogElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the base rejects the atom or the atom is not a dictionary.
			// This constructor turns that false into an ArgumentException, so callers never
			// receive an unbound catalog.
			if(!Assign(atom, host)) throw new ArgumentException(EC.InvalidCatalogAtom);
		}
		public CatalogElement(IndirectObject obj) : this()
		{
			// The indirect-object overload of Assign comes from the base class; any false result
			// from it is turned into an exception.
			if(!Assign(obj)) throw new ArgumentException(EC.InvalidCatalogObject);
		}
		public CatalogElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps the true value set
			// by the chained constructor; only an explicit Direct makes the catalog direct.
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// Only the relation's Host is used: the new dictionary is created in the same host,
			// and the relation itself is not stored.
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			if(!base.Assign(atom, host)) return false;
			// Runs after the base assignment has succeeded. An atom that the base accepts but that
			// is not a DictAtom, such as an array, still makes the whole assignment fail.
			if(Atom is DictAtom == false) return false;
			return true;
		}
		public override object Clone()
		{
			// The copy keeps this element's current Indirect setting rather than resetting it to
			// the constructor default.
			return Element.Clone<CatalogElement>(this, Indirect);
		}

		// Entry Required
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The base entries come first, then Type and Pages are appended. The list is not
			// de-duplicated here.
			entries.AddRange(new string[]{EC.Type,EC.Pages});
		}

		// Entry Versions
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version known to the base class always wins; only keys the base reports as unknown
			// reach the catalog table below.
			if(ret != PDFVersion.UnknownVersion) return ret;

			// A key that has no case below leaves ret at UnknownVersion, and that value is what
			// the caller gets back.
			switch(entry)
			{
				case EC.Type: ret = PDFVersion.PDF10; break;
				case EC.Version: ret = PDFVersion.PDF14; break;
				case EC.Extensions: ret = PDFVersion.PDF10; break;
				case EC.Pages: ret = PDFVersion.PDF10; break;
				case EC.PageLabels: ret = PDFVersion.PDF13; break;
				case EC.Names: ret = PDFVersion.PDF12; break;
				case EC.Dests: ret = PDFVersion.PDF11; break;
				case EC.ViewerPreferences: ret = PDFVersion.PDF12; break;
				case EC.PageLayout: ret = PDFVersion.PDF10; break;
				case EC.PageMode: ret = PDFVersion.PDF10; break;
				case EC.Outlines: ret = PDFVersion.PDF10; break;
				case EC.Threads: ret = PDFVersion.PDF11; break;
				case EC.OpenAction: ret = PDFVersion.PDF11; break;
				case EC.AA: ret = PDFVersion.PDF14; break;
				case EC.URI: ret = PDFVersion.PDF11; break;
				case EC.AcroForm: ret = PDFVersion.PDF12; break;
				case EC.Metadata: ret = PDFVersion.PDF14; break;
				case EC.StructTreeRoot: ret = PDFVersion.PDF13; break;
				case EC.MarkInfo: ret = PDFVersion.PDF14; break;
				case EC.Lang: ret = PDFVersion.PDF14; break;
				case EC.SpiderInfo: ret = PDFVersion.PDF13; break;
				case EC.OutputIntents: ret = PDFVersion.PDF14; break;
				case EC.PieceInfo: ret = PDFVersion.PDF14; break;
				case EC.OCProperties: ret = PDFVersion.PDF15; break;
				case EC.Perms: ret = PDFVersion.PDF15; break;
				case EC.Legal: ret = PDFVersion.PDF15; break;
				case EC.Requirements: ret = PDFVersion.PDF17; break;
				case EC.Collection: ret = PDFVersion.PDF17; break;
				// Two flags are combined with a bitwise OR. A caller comparing the result for
				// equality with PDF17 alone will not match, so the flag has to be tested instead.
				case EC.NeedsRendering: ret = PDFVersion.PDF17|PDFVersion.PDF20Deprecated; break;
				case EC.DSS: ret = PDFVersion.PDF20; break;
				case EC.AF: ret = PDFVersion.PDF20; break;
				case EC.DPartRoot: ret = PDFVersion.PDF20; break;
				case EC.FDF: ret = PDFVersion.PDF10; break;
			}

			return ret;
		}

		// Validation
		public override void Validate(Validation validation)
		{
			try
			{	
				// When Start declines, the method returns at once, but the finally block still
				// clears the context and calls Finish. Start and Finish therefore always come in
				// pairs.
				if(validation.Start(this) == false) return;
				base.Validate(validation);
				// The context is stored on the element so the typed getters and nested checks
				// below can report against it. It is reset to null in finally.
				ValidationContext = validation;

				// Each Start(key) sets the entry that the following Report calls refer to, so a
				// report must come after the Start for its own key.
				ValidationContext.Start(EC.Type);
				String type = EntryType;
				// An absent Type is reported as missing. Any other name than Catalog is reported
				// with the value actually found.
				if(type == null) ValidationContext.ReportMissingRequiredEntry();
				else if(type != EC.Catalog) ValidationContext.ReportIncorrectEntryValue(type);
				

				ValidationContext.Start(EC.Version);
				// Version is only read here; its value is not checked against anything.
				string version = EntryVersion;

				ValidationContext.Start(EC.Extensions);
				ExtensionsElement entryextensions = EntryExtensions;
				if(entryextensions != null) entryextensions.Validate(ValidationContext);

				ValidationContext.Start(EC.Pages);
				PageTreeNodeElement pages = EntryPages;
				// Pages is the only object entry that is required, and its absence is reported.
				if(pages == null) ValidationContext.ReportMissingRequiredEntry();
				if(pages != null) 
				{
					// Ref is null when the page tree is stored directly inside the catalog, and
					// that is reported because this entry must be an indirect object.
					if(pages.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					pages.Validate(ValidationContext);
				}

				ValidationContext.Start(EC.PageLabels);
				NumberTreeNodeElement<PageLabelElement> pagelabels = EntryPageLabels;
				if(pagelabels != null)pagelabels.Validate(ValidationContext);

				ValidationContext.Start(EC.Names);
				NameDictionaryElement names = EntryNames;
				if(names != null)names.Validate(ValidationContext);

				ValidationContext.Start(EC.Dests);
				DictElement<Element> dests = EntryDests;
				if(dests != null)
				{
					// Each named destination is validated on its own, and null values are skipped.
					foreach(KeyValuePair<string, Element> entry in dests)
					{
						if(entry.Value != null) entry.Value.Validate(ValidationContext);
					}
				}

				ValidationContext.Start(EC.ViewerPreferences);
				ViewerPreferencesElement viewerpreferences = EntryViewerPreferences;
				if(viewerpreferences != null) viewerpreferences.Validate(ValidationContext);

				ValidationContext.Start(EC.PageLayout);
				string pagelayout = EntryPageLayout;
				// The null case lets an absent PageLayout pass. Any name outside the six listed is
				// reported as incorrect, with its value.
				switch(pagelayout)
				{
					case EC.SinglePage:
					case EC.OneColumn:
					case EC.TwoColumnLeft:
					case EC.TwoColumnRight:
					case EC.TwoPageLeft:
					case EC.TwoPageRight:
					case null: break;
					default: ValidationContext.ReportIncorrectEntryValue(pagelayout); break;
				}

				ValidationContext.Start(EC.PageMode);
				string pagemode = EntryPageMode;
				// PageMode is checked the same way: absent passes, and any name outside these six
				// is reported.
				switch(pagemode)
				{
					case EC.UseNone:
					case EC.UseOutlines:
					case EC.UseThumbs:
					case EC.FullScreen:
					case EC.UseOC:
					case EC.UseAttachments:
					case null: break;
					default: ValidationContext.ReportIncorrectEntryValue(pagemode); break;
				}

				ValidationContext.Start(EC.Outlines);
				OutlineElement outlines = EntryOutlines;
				if(outlines!= null)
				{
					// Outlines, like Pages and Metadata, must be an indirect object when present.
					if(outlines.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					outlines.Validate(ValidationContext);
				}

				ValidationContext.Start(EC.Threads);
				ArrayElement<ThreadElement> threads = EntryThreads;
				if(threads != null)
				{
					int tcount = threads.Count;
					try
					{
						// This uses the mEntryThreads field directly, which the EntryThreads
						// getter has just filled. The array carries the context only for the
						// length of the loop, and finally clears it even if an item's Validate
						// throws.
						mEntryThreads.ValidationContext = ValidationContext;
						for(int i=0;i<tcount;i++)
						{
							ThreadElement t = threads[i];
							if(t!= null) t.Validate(ValidationContext);
						}
					}
					finally
					{
						mEntryThreads.ValidationContext = null;
					}
				}

				ValidationContext.Start(EC.OpenAction);
				Element openaction = EntryOpenAction;
				if(openaction != null) openaction.Validate(ValidationContext);

				ValidationContext.Start(EC.AA);
				DocumentCatalogAdditionalActionsElement aa = EntryAA;
				if(aa != null) aa.Validate(ValidationContext);

				ValidationContext.Start(EC.URI);
				CatalogUriElement uri = EntryURI;
				if(uri != null) uri.Validate(ValidationContext);

				ValidationContext.Start(EC.AcroForm);
				InteractiveFormElement interactiveform = EntryAcroForm;
				if(interactiveform != null) interactiveform.Validate(ValidationContext);

				ValidationContext.Start(EC.Metadata);
				MetadataStreamElement metadata = EntryMetadata;
				if(metadata != null)
				{
					// Metadata present but stored directly in the catalog is reported as not
					// indirect.
					if(metadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					metadata.Validate(ValidationContext);
				}

				ValidationContext.Start(EC.StructTreeRoot);
				StructureTreeRootElement structtreeroot = EntryStructTreeRoot;
				if(structtreeroot != null) structtreeroot.Validate(ValidationContext);

				ValidationContext.Start(EC.MarkInfo);
				MarkInformationElement markinfo = EntryMarkInfo;
				if(markinfo != null) markinfo.Validate(ValidationContext);

				ValidationContext.Start(EC.Lang);
				// Lang is read only, with no format check.
				string lang = EntryLang;

				ValidationContext.Start(EC.SpiderInfo);
				WebCaptureInformationElement spiderinfo = EntrySpiderInfo;
				if(spiderinfo != null) spiderinfo.Validate(ValidationContext);

				ValidationContext.Start(EC.OutputIntents);
				ArrayElement<OutputIntentElement> outputintents = EntryOutputIntents;
				if(outputintents != null)
				{
					int outputintentscount = outputintents.Count;
					try
					{
						// Same pattern as Threads: the cached array holds the context only while
						// its items are validated.
						mEntryOutputIntents.ValidationContext = ValidationContext;
						for(int i=0;i<outputintentscount;i++)
						{
							OutputIntentElement o = outputintents[i];
							if(o != null) o.Validate(ValidationContext);
						}
					}
					finally
					{
						mEntryOutputIntents.ValidationContext = null;
					}
				}

				ValidationContext.Start(EC.PieceInfo);
				Element pieceinfo = EntryPieceInfo;
				if(pieceinfo!= null) pieceinfo.Validate(ValidationContext);

				ValidationContext.Start(EC.OCProperties);
				OptionalContentPropertiesElement ocproperties = EntryOCProperties;
				if(ocproperties != null) ocproperties.Validate(ValidationContext);

				ValidationContext.Start(EC.Perms);
				PermissionsElement perms = EntryPerms;
				if(perms != null) perms.Validate(ValidationContext);

				ValidationContext.Start(EC.Legal);
				Element legal = EntryLegal;
				if(legal != null) legal.Validate(ValidationContext);

				ValidationContext.Start(EC.Requirements);
				ArrayElement<RequirementElement> requirements = EntryRequirements;
				if(requirements != null)
				{
					int rcount = requirements.Count;
					try
					{
						// The mEntryRequirements field is non-null here because EntryRequirements
						// returned a non-null array.
						mEntryRequirements.ValidationContext = ValidationContext;
						for(int i=0;i<rcount;i++)
						{
							RequirementElement e = requirements[i];
							if(e!= null) e.Validate(ValidationContext);
						}
					}
					finally
					{
						mEntryRequirements.ValidationContext = null;
					}
				}

				ValidationContext.Start(EC.Collection);
				CollectionElement collection = EntryCollection;
				if(collection != null) collection.Validate(ValidationContext);

				ValidationContext.Start(EC.NeedsRendering);
				// NeedsRendering is only read here; neither true, false nor absent triggers a
				// report.
				bool? needsrendering = EntryNeedsRendering;
				
				ValidationContext.Start(EC.DSS);
				DocumentSecurityStoreElement dss = EntryDSS;
				if(dss != null) dss.Validate(ValidationContext);

				ValidationContext.Start(EC.AF);
				ArrayElement<FileSpecificationElement> af = EntryAF;
				if(af != null)
				{
					int afcount = af.Count;
					try
					{
						// The AF array gets the context for its loop and has it removed in
						// finally, as the other arrays do.
						mEntryAF.ValidationContext = ValidationContext;
						for(int i=0;i<afcount;i++)
						{
							FileSpecificationElement e = af[i];
							if(e!= null) e.Validate(ValidationContext);
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}

				ValidationContext.Start(EC.DPartRoot);
				DocumentPartRootElement dpartroot = EntryDPartRoot;
				if(dpartroot != null) dpartroot.Validate(ValidationContext);

				ValidationContext.Start(EC.FDF);
				FDFElement fdf = EntryFDF;
				if(fdf != null) fdf.Validate(ValidationContext);
			}
			catch(Exception ex) {validation.ReportException(this, ex);}
			finally
			{
				// The context is cleared before Finish on every path, whether the method returned
				// early, finished normally, or an exception was caught and reported.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Mnemonics
		// -------------------------------------------------------------------------
		#region [Mnemonics]
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ExtensionsElement mEntryExtensions = null;
		/// <summary>
		/// Like every mEntry field, this caches the wrapper built on the first read of its
		/// property. Null means either not yet read or absent, so an absent entry is looked up
		/// again on each read.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryPages = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NameDictionaryElement mEntryNames = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryDests = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ViewerPreferencesElement mEntryViewerPreferences = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineElement mEntryOutlines = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<ThreadElement> mEntryThreads = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryOpenAction = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentCatalogAdditionalActionsElement mEntryAA = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CatalogUriElement mEntryURI = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected InteractiveFormElement mEntryAcroForm = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StructureTreeRootElement mEntryStructTreeRoot = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MarkInformationElement mEntryMarkInfo = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected WebCaptureInformationElement mEntrySpiderInfo = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPieceInfo = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentPropertiesElement mEntryOCProperties = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PermissionsElement mEntryPerms = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryLegal = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<RequirementElement> mEntryRequirements = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionElement mEntryCollection = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentSecurityStoreElement mEntryDSS = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentPartRootElement mEntryDPartRoot = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FDFElement mEntryFDF = null;

		/// <summary>
		/// Name entries have no cache field; every get and set goes straight to the dictionary.
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(EC.Type);
			}
			set
			{
				SetName(EC.Type, value);
			}
		}
		public string EntryVersion
		{
			get
			{
				return GetName(EC.Version);
			}
			set
			{
				SetName(EC.Version, value);
			}
		}
		public ExtensionsElement EntryExtensions
		{
			get
			{
				if(mEntryExtensions == null) mEntryExtensions = GetElement<ExtensionsElement>(EC.Extensions, false, null);
				return mEntryExtensions;
			}
			set
			{
				mEntryExtensions = SetElement<ExtensionsElement>(EC.Extensions, false, null, value);
			}
		}
		public PageTreeNodeElement EntryPages
		{
			get
			{
				// Pages passes true as the second argument, as Outlines and Threads do. The other
				// object entries pass false.
				if(mEntryPages == null) mEntryPages = GetElement<PageTreeNodeElement>(EC.Pages, true, null);
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetElement<PageTreeNodeElement>(EC.Pages, true, null, value);
			}
		}
		public NumberTreeNodeElement<PageLabelElement> EntryPageLabels
		{
			get
			{
				if(mEntryPageLabels == null)
				{
					mEntryPageLabels = GetElement<NumberTreeNodeElement<PageLabelElement>>(EC.PageLabels, false, null);
					// The factory is set to null only when the getter first wraps the tree. A tree
					// assigned through the setter is cached without this step.
					if(mEntryPageLabels != null) mEntryPageLabels.ElementFactory = null;
				}
				return mEntryPageLabels;
			}
			set
			{
				mEntryPageLabels = SetElement<NumberTreeNodeElement<PageLabelElement>>(EC.PageLabels, false, null, value);
			}
		}
		public NameDictionaryElement EntryNames
		{
			get
			{
				if(mEntryNames == null) mEntryNames = GetElement<NameDictionaryElement>(EC.Names, false, null);
				return mEntryNames;
			}
			set
			{
				mEntryNames = SetElement<NameDictionaryElement>(EC.Names, false, null, value);
			}
		}
		public DictElement<Element> EntryDests
		{
			get
			{
				// Getter and setter both use NamedDestinationFactory, so the dictionary's values
				// are built the same way whichever path filled the cache.
				if(mEntryDests == null) mEntryDests = GetDictElement<Element>(EC.Dests, false, ElementFactories.NamedDestinationFactory);
				return mEntryDests;
			}
			set
			{
				mEntryDests = SetDictElement<Element>(EC.Dests, false, ElementFactories.NamedDestinationFactory, value);
			}
		}
		public ViewerPreferencesElement EntryViewerPreferences
		{
			get
			{
				if(mEntryViewerPreferences == null) mEntryViewerPreferences = GetElement<ViewerPreferencesElement>(EC.ViewerPreferences, false, null);
				return mEntryViewerPreferences;
			}
			set
			{
				mEntryViewerPreferences = SetElement<ViewerPreferencesElement>(EC.ViewerPreferences, false, null, value);
			}
		}
		public string EntryPageLayout
		{
			get
			{
				return GetName(EC.PageLayout);
			}
			set
			{
				SetName(EC.PageLayout, value);
			}
		}
		public string EntryPageMode
		{
			get
			{
				return GetName(EC.PageMode);
			}
			set
			{
				SetName(EC.PageMode, value);
			}
		}
		public OutlineElement EntryOutlines
		{
			get
			{
				if(mEntryOutlines == null) mEntryOutlines = GetElement<OutlineElement>(EC.Outlines, true, null);
				return mEntryOutlines;
			}
			set
			{
				mEntryOutlines = SetElement<OutlineElement>(EC.Outlines, true, null, value);
			}
		}
		public ArrayElement<ThreadElement> EntryThreads
		{
			get
			{
				if(mEntryThreads == null) mEntryThreads = GetArrayElement<ThreadElement>(EC.Threads, true, false, false, null);
				return mEntryThreads;
			}
			set
			{
				mEntryThreads = SetArrayElement<ThreadElement>(EC.Threads, true, false, false, null, value);
			}
		}
		public Element EntryOpenAction
		{
			get
			{
				if(mEntryOpenAction == null)
				{
					// The raw atom is resolved through Host so that an indirect reference is
					// followed before the value's shape is inspected.
					Atom a = DictAtom[EC.OpenAction];
					Atom resolved = Host.Resolve(a);
					// If resolution gives null, nothing is cached and null is returned, so the
					// next read tries again.
					if(resolved != null)
					{
						// A resolved dictionary that has the action type key is wrapped as an
						// ActionElement. Anything else, such as an array or a dictionary without
						// that key, is wrapped as a DestinationElement.
						if(resolved is DictAtom && ((DictAtom)resolved)[EC.ActionTypeKey] != null) mEntryOpenAction = GetElement<ActionElement>(EC.OpenAction, false, ElementFactories.AutodetectFactory);
						else mEntryOpenAction = GetElement<DestinationElement>(EC.OpenAction, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryOpenAction;
			}
			set
			{
				// The runtime type of the value selects the type argument, checking ActionElement
				// before DestinationElement. Any other Element is stored as a plain Element. Null
				// is passed with no factory, and whatever SetElement returns becomes the cache.
				if(value is ActionElement) mEntryOpenAction = SetElement<ActionElement>(EC.OpenAction, false, ElementFactories.AutodetectFactory, value as ActionElement);
				else if(value is DestinationElement) mEntryOpenAction = SetElement<DestinationElement>(EC.OpenAction, false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if(value != null) mEntryOpenAction = SetElement<Element>(EC.OpenAction, false, ElementFactories.AutodetectFactory, value as Element);
				else mEntryOpenAction = SetElement<Element>(EC.OpenAction, false, null, null);
			}
		}
		public DocumentCatalogAdditionalActionsElement EntryAA
		{
			get
			{
				if(mEntryAA == null) mEntryAA = GetElement<DocumentCatalogAdditionalActionsElement>(EC.AA, false, null);
				return mEntryAA;
			}
			set
			{
				mEntryAA = SetElement<DocumentCatalogAdditionalActionsElement>(EC.AA, false, null, value);
			}
		}
		public CatalogUriElement EntryURI
		{
			get
			{
				if(mEntryURI == null) mEntryURI = GetElement<CatalogUriElement>(EC.URI, false, null);
				return mEntryURI;
			}
			set
			{
				mEntryURI = SetElement<CatalogUriElement>(EC.URI, false, null, value);
			}
		}
		public InteractiveFormElement EntryAcroForm
		{
			get
			{
				if(mEntryAcroForm == null) mEntryAcroForm = GetElement<InteractiveFormElement>(EC.AcroForm, false, null);
				return mEntryAcroForm;
			}
			set
			{
				mEntryAcroForm = SetElement<InteractiveFormElement>(EC.AcroForm, false, null, value);
			}
		}
		public StructureTreeRootElement EntryStructTreeRoot
		{
			get
			{
				if(mEntryStructTreeRoot == null) mEntryStructTreeRoot = GetElement<StructureTreeRootElement>(EC.StructTreeRoot, false, null);
				return mEntryStructTreeRoot;
			}
			set
			{
				mEntryStructTreeRoot = SetElement<StructureTreeRootElement>(EC.StructTreeRoot, false, null, value);
			}
		}
		public MarkInformationElement EntryMarkInfo
		{
			get
			{
				if(mEntryMarkInfo == null) mEntryMarkInfo = GetElement<MarkInformationElement>(EC.MarkInfo, false, null);
				return mEntryMarkInfo;
			}
			set
			{
				mEntryMarkInfo = SetElement<MarkInformationElement>(EC.MarkInfo, false, null, value);
			}
		}
		public string EntryLang
		{
			get
			{
				// Lang goes through GetString and SetString, unlike the name-valued entries.
				return GetString(EC.Lang);
			}
			set
			{
				SetString(EC.Lang, value);
			}
		}
		public WebCaptureInformationElement EntrySpiderInfo
		{
			get
			{
				if(mEntrySpiderInfo == null) mEntrySpiderInfo = GetElement<WebCaptureInformationElement>(EC.SpiderInfo, false, null);
				return mEntrySpiderInfo;
			}
			set
			{
				mEntrySpiderInfo = SetElement<WebCaptureInformationElement>(EC.SpiderInfo, false, null, value);
			}
		}
		public ArrayElement<OutputIntentElement> EntryOutputIntents
		{
			get
			{
				// OutputIntents, Requirements and AF all pass false for the three flag arguments.
				// Threads differs only in passing true first.
				if(mEntryOutputIntents == null) mEntryOutputIntents = GetArrayElement<OutputIntentElement>(EC.OutputIntents, false, false, false, null);
				return mEntryOutputIntents;
			}
			set
			{
				mEntryOutputIntents = SetArrayElement<OutputIntentElement>(EC.OutputIntents, false, false, false, null, value);
			}
		}
		public Element EntryPieceInfo
		{
			get
			{
				if(mEntryPieceInfo == null) mEntryPieceInfo = GetElement<Element>(EC.PieceInfo, false, null);
				return mEntryPieceInfo;
			}
			set
			{
				mEntryPieceInfo = SetElement<Element>(EC.PieceInfo, false, null, value);
			}
		}
		public OptionalContentPropertiesElement EntryOCProperties
		{
			get
			{
				if(mEntryOCProperties == null) mEntryOCProperties = GetElement<OptionalContentPropertiesElement>(EC.OCProperties, false, null);
				return mEntryOCProperties;
			}
			set
			{
				mEntryOCProperties = SetElement<OptionalContentPropertiesElement>(EC.OCProperties, false, null, value);
			}
		}
		public PermissionsElement EntryPerms
		{
			get
			{
				if(mEntryPerms == null) mEntryPerms = GetElement<PermissionsElement>(EC.Perms, false, null);
				return mEntryPerms;
			}
			set
			{
				mEntryPerms = SetElement<PermissionsElement>(EC.Perms, false, null, value);
			}
		}
		public Element EntryLegal
		{
			get
			{
				if(mEntryLegal == null) mEntryLegal = GetElement<Element>(EC.Legal, false, null);
				return mEntryLegal;
			}
			set
			{
				mEntryLegal = SetElement<Element>(EC.Legal, false, null, value);
			}
		}
		public ArrayElement<RequirementElement> EntryRequirements
		{
			get
			{
				if(mEntryRequirements == null) mEntryRequirements = GetArrayElement<RequirementElement>(EC.Requirements, false, false, false, null);
				return mEntryRequirements;
			}
			set
			{
				mEntryRequirements = SetArrayElement<RequirementElement>(EC.Requirements, false, false, false, null, value);
			}
		}
		public CollectionElement EntryCollection
		{
			get
			{
				if(mEntryCollection == null) mEntryCollection = GetElement<CollectionElement>(EC.Collection, false, null);
				return mEntryCollection;
			}
			set
			{
				mEntryCollection = SetElement<CollectionElement>(EC.Collection, false, null, value);
			}
		}
		public bool? EntryNeedsRendering
		{
			get
			{
				// A nullable bool, so a caller can tell an absent entry apart from an explicit
				// false.
				return GetBool(EC.NeedsRendering);
			}
			set
			{
				SetBool(EC.NeedsRendering, value);
			}
		}
		public DocumentSecurityStoreElement EntryDSS
		{
			get
			{
				if(mEntryDSS == null) mEntryDSS = GetElement<DocumentSecurityStoreElement>(EC.DSS, false, null);
				return mEntryDSS;
			}
			set
			{
				mEntryDSS = SetElement<DocumentSecurityStoreElement>(EC.DSS, false, null, value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				// Items are built by FileSpecificationFactory, and the setter uses the same
				// factory.
				if(mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>(EC.AF, false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set
			{
				mEntryAF = SetArrayElement<FileSpecificationElement>(EC.AF, false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public DocumentPartRootElement EntryDPartRoot
		{
			get
			{
				if(mEntryDPartRoot == null) mEntryDPartRoot = GetElement<DocumentPartRootElement>(EC.DPartRoot, false, null);
				return mEntryDPartRoot;
			}
			set
			{
				mEntryDPartRoot = SetElement<DocumentPartRootElement>(EC.DPartRoot, false, null, value);
			}
		}
		public FDFElement EntryFDF
		{
			get
			{
				if(mEntryFDF == null) mEntryFDF = GetElement<FDFElement>(EC.FDF, false, null);
				return mEntryFDF;
			}
			set
			{
				mEntryFDF = SetElement<FDFElement>(EC.FDF, false, null, value);
			}
		}
		#endregion

		// Cleanup
		public override void ClearCache()
		{
			// The base cache is cleared first, then every typed cache field. A field left out here
			// would keep returning its old wrapper after the dictionary underneath had changed.
			base.ClearCache();
			mEntryExtensions = null;
			mEntryPages = null;
			mEntryPageLabels = null;
			mEntryNames = null;
			mEntryDests = null;
			mEntryViewerPreferences = null;
			mEntryOutlines = null;
			mEntryThreads = null;
			mEntryOpenAction = null;
			mEntryAA = null;
			mEntryURI = null;
			mEntryAcroForm = null;
			mEntryStructTreeRoot = null;
			mEntryMarkInfo = null;
			mEntrySpiderInfo = null;
			mEntryOutputIntents = null;
			mEntryPieceInfo = null;
			mEntryOCProperties = null;
			mEntryPerms = null;
			mEntryLegal = null;
			mEntryRequirements = null;
			mEntryCollection = null;
			mEntryDSS = null;
			mEntryAF = null;
			mEntryDPartRoot = null;
			mEntryFDF = null;
		}
	}
}
