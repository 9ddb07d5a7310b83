/*
 * Wraps a PDF dictionary atom as a typed element that exposes eleven name-tree entries, each as a
 * NameTreeNodeElement with its own value type. Construction either binds to an existing atom or
 * indirect object, throwing ArgumentException when the atom is not a DictAtom, or creates a new
 * object in the host of a related element. Each property getter fetches its entry through
 * GetElement on first read and keeps it in a protected field until ClearCache resets all of them.
 * Setters write through SetElement and cache whatever it returns. Validate visits every entry in a
 * fixed order, and GetEntryVersion reports the PDF version each entry key belongs to.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
#pragma warning disable 1591

	public class NameDictionaryElement : Element
	{

		private static class FactoryCache
		{
			/// <summary>
			/// Being static, this single factory slot is shared by every NameDictionaryElement
			/// rather than held per instance.
			/// </summary>
			public static Element.Factory Instance;
		}

		// member variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryDests = null;
		/// <summary>
		/// Every cached field starts null and is filled on the first read of its property. A null
		/// field means either "not yet read" or "entry absent", so a missing entry is looked up
		/// again through GetElement on each read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FormXObjectElement> mEntryAP = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryPages = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryTemplates = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<RenditionElement> mEntryRenditions = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryXFAResources = null;

		// construction

		public NameDictionaryElement()
		{
		}

		/// <summary>
		/// Binds to an atom inside the given host through the Assign override below. Binding fails,
		/// and the constructor throws ArgumentException, if the base assignment is rejected or the
		/// atom is not a dictionary.
		/// </summary>
		public NameDictionaryElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Binds to an existing indirect object. A failed Assign surfaces as an ArgumentException,
		/// so a constructed instance is always bound.
		/// </summary>
		public NameDictionaryElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates a fresh dictionary in the same host as relation. Only Indirect and Direct change
		/// the Indirect flag; Default leaves it at whatever the base class starts with. A null
		/// relation fails when relation.Host is read.
		/// </summary>
		public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// Indirect is set before Create runs, so the chosen option is already in place when
			// the object is created.
			Create(relation.Host);
		}

		// tests

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both checks must pass. When the base accepts the atom but it is not a DictAtom, this
			// returns false even though the base assignment has already run.
			if (base.Assign(atom, host) && Atom is DictAtom)
			{
				return true;
			}
			return false;
		}

		// copying

		public override object Clone()
		{
			// Passes the current Indirect flag, so the copy keeps the same direct or indirect form
			// as the source.
			return Clone<NameDictionaryElement>(this, Indirect);
		}

		// Returns the PDF version of the specified entry
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins. Zero means the base does not recognise the
			// entry, so the local table is consulted.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// Each key maps to a single version, except the key read by
			// EntryAlternatePresentations, which combines PDF14 with the PDF20Deprecated flag by
			// bitwise OR. Any unmatched key falls through and returns 0.
			if (entry == am.bkj(1512990932)) version = PDFVersion.PDF12;//Dests
			else if (entry == am.bkj(1512976453)) version = PDFVersion.PDF13;//AP
			else if (entry == am.bkj(1512993034)) version = PDFVersion.PDF13;//JavaScript
			else if (entry == am.bkj(1512991566)) version = PDFVersion.PDF13;//Pages
			else if (entry == am.bkj(1513010241)) version = PDFVersion.PDF13;//Templates
			else if (entry == am.bkj(1513005288)) version = PDFVersion.PDF13;//IDS
			else if (entry == am.bkj(1513005286)) version = PDFVersion.PDF13;//URLS
			else if (entry == am.bkj(1512965840)) version = PDFVersion.PDF14;//EmbeddedFiles
			else if (entry == am.bkj(1513005309)) version = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;//AlternatePresentations
			else if (entry == am.bkj(1513005851)) version = PDFVersion.PDF15;//Renditions
			else if (entry == am.bkj(1513005278)) version = PDFVersion.PDF17Extension3;//XFAResources

			return version;
		}

		// validation

		public override void Validate(Validation validation)
		{
			// Any exception thrown while validating is reported to the validation object rather
			// than propagated. The finally block always runs Finish for this element.
			try
			{
				// A false result from Start returns early. Because the return sits inside the try,
				// the finally block still clears ValidationContext and calls Finish.
				if (validation.Start(this) == false)
				{
					return;
				}

				//verify base object
				base.Validate(validation);

				//verify this context
				ValidationContext = validation;

				//start EntryDests context
				validation.Start(am.bkj(1512990932));
				// The pattern repeats for every entry: open a context named by the entry key, then
				// validate the subtree only if it exists. An absent entry still gets its context
				// opened, with nothing validated inside it.
				NameTreeNodeElement<Element> element = EntryDests;
				if (element != null) element.Validate(validation);

				//start EntryAP context
				validation.Start(am.bkj(1512976453));
				NameTreeNodeElement<FormXObjectElement> element1 = EntryAP;
				if (element1 != null) element1.Validate(validation);

				//start EntryJavaScript context
				validation.Start(am.bkj(1512993034));
				NameTreeNodeElement<JavaScriptActionElement> element2 = EntryJavaScript;
				if (element2 != null) element2.Validate(validation);

				//start EntryPages context
				validation.Start(am.bkj(1512991566));
				NameTreeNodeElement<PageObjectElement> element3 = EntryPages;
				if (element3 != null) element3.Validate(validation);

				//start EntryTemplates context
				validation.Start(am.bkj(1513010241));
				NameTreeNodeElement<PageObjectElement> element4 = EntryTemplates;
				if (element4 != null) element4.Validate(validation);

				//start EntryIDS context
				validation.Start(am.bkj(1513005288));
				NameTreeNodeElement<WebCaptureContentSetElement> element5 = EntryIDS;
				if (element5 != null) element5.Validate(validation);

				//start EntryURLS context
				validation.Start(am.bkj(1513005286));
				NameTreeNodeElement<WebCaptureContentSetElement> element6 = EntryURLS;
				if (element6 != null) element6.Validate(validation);

				//start EntryEmbeddedFiles context
				validation.Start(am.bkj(1512965840));
				NameTreeNodeElement<FileSpecificationElement> element7 = EntryEmbeddedFiles;
				if (element7 != null) element7.Validate(validation);

				//start EntryAlternatePresentations context
				validation.Start(am.bkj(1513005309));
				NameTreeNodeElement<SlideshowElement> element8 = EntryAlternatePresentations;
				if (element8 != null) element8.Validate(validation);

				//start EntryRenditions context
				validation.Start(am.bkj(1513005851));
				NameTreeNodeElement<RenditionElement> element9 = EntryRenditions;
				if (element9 != null) element9.Validate(validation);

				//start EntryXFAResources context
				validation.Start(am.bkj(1513005278));
				NameTreeNodeElement<StreamElement> element10 = EntryXFAResources;
				if (element10 != null) element10.Validate(validation);

			}
			catch (Exception x)
			{
				// An exception in one entry aborts the remaining entries. The validation after the
				// failing point is skipped, not resumed.
				validation.ReportException(this, x);
			}
			finally
			{
				// Cleared before Finish, so the context is never left pointing at a finished
				// validation, even after an exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// properties

		#region public NameTreeNodeElement<Element> EntryDests
		public NameTreeNodeElement<Element> EntryDests
		{
			get
			{
				// Fetches lazily. The false and null arguments are passed unchanged to GetElement,
				// as in every other getter in this class.
				if (mEntryDests == null)
				{
					mEntryDests = GetElement<NameTreeNodeElement<Element>>(am.bkj(1512990932), false, null);
					if (mEntryDests != null)
					{
						// Only the EntryDests tree gets a factory (NamedDestinationFactory),
						// because its values use the general Element type. Every other getter sets
						// ElementFactory to null.
						mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
					}
				}
				return mEntryDests;
			}
			set
			{
				// The field is set to what SetElement returns rather than to value, so the cache
				// follows whatever SetElement produces.
				mEntryDests = SetElement<NameTreeNodeElement<Element>>(am.bkj(1512990932), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<FormXObjectElement> EntryAP
		public NameTreeNodeElement<FormXObjectElement> EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					mEntryAP = GetElement<NameTreeNodeElement<FormXObjectElement>>(am.bkj(1512976453), false, null);
					if (mEntryAP != null)
					{
						// Clears any factory on the fetched tree, so its values are resolved by
						// the typed NameTreeNodeElement alone.
						mEntryAP.ElementFactory = null;
					}
				}
				return mEntryAP;
			}
			set
			{
				mEntryAP = SetElement<NameTreeNodeElement<FormXObjectElement>>(am.bkj(1512976453), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript
		public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null)
				{
					mEntryJavaScript = GetElement<NameTreeNodeElement<JavaScriptActionElement>>(am.bkj(1512993034), false, null);
					if (mEntryJavaScript != null)
					{
						mEntryJavaScript.ElementFactory = null;
					}
				}
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement<NameTreeNodeElement<JavaScriptActionElement>>(am.bkj(1512993034), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<PageObjectElement> EntryPages
		public NameTreeNodeElement<PageObjectElement> EntryPages
		{
			get
			{
				if (mEntryPages == null)
				{
					mEntryPages = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1512991566), false, null);
					if (mEntryPages != null)
					{
						mEntryPages.ElementFactory = null;
					}
				}
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1512991566), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<PageObjectElement> EntryTemplates
		public NameTreeNodeElement<PageObjectElement> EntryTemplates
		{
			get
			{
				if (mEntryTemplates == null)
				{
					mEntryTemplates = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1513010241), false, null);
					if (mEntryTemplates != null)
					{
						mEntryTemplates.ElementFactory = null;
					}
				}
				return mEntryTemplates;
			}
			set
			{
				mEntryTemplates = SetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1513010241), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS
		{
			get
			{
				if (mEntryIDS == null)
				{
					mEntryIDS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005288), false, null);
					if (mEntryIDS != null)
					{
						mEntryIDS.ElementFactory = null;
					}
				}
				return mEntryIDS;
			}
			set
			{
				mEntryIDS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005288), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS
		{
			get
			{
				if (mEntryURLS == null)
				{
					mEntryURLS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005286), false, null);
					if (mEntryURLS != null)
					{
						mEntryURLS.ElementFactory = null;
					}
				}
				return mEntryURLS;
			}
			set
			{
				mEntryURLS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005286), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles
		public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles
		{
			get
			{
				if (mEntryEmbeddedFiles == null)
				{
					mEntryEmbeddedFiles = GetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkj(1512965840), false, null);
					if (mEntryEmbeddedFiles != null)
					{
						mEntryEmbeddedFiles.ElementFactory = null;
					}
				}
				return mEntryEmbeddedFiles;
			}
			set
			{
				mEntryEmbeddedFiles = SetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkj(1512965840), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations
		public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations
		{
			get
			{
				if (mEntryAlternatePresentations == null)
				{
					mEntryAlternatePresentations = GetElement<NameTreeNodeElement<SlideshowElement>>(am.bkj(1513005309), false, null);
					if (mEntryAlternatePresentations != null)
					{
						mEntryAlternatePresentations.ElementFactory = null;
					}
				}
				return mEntryAlternatePresentations;
			}
			set
			{
				mEntryAlternatePresentations = SetElement<NameTreeNodeElement<SlideshowElement>>(am.bkj(1513005309), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<RenditionElement> EntryRenditions
		public NameTreeNodeElement<RenditionElement> EntryRenditions
		{
			get
			{
				if (mEntryRenditions == null)
				{
					mEntryRenditions = GetElement<NameTreeNodeElement<RenditionElement>>(am.bkj(1513005851), false, null);
					if (mEntryRenditions != null)
					{
						mEntryRenditions.ElementFactory = null;
					}
				}
				return mEntryRenditions;
			}
			set
			{
				mEntryRenditions = SetElement<NameTreeNodeElement<RenditionElement>>(am.bkj(1513005851), false, null, value);
			}
		}
		#endregion

		#region public NameTreeNodeElement<StreamElement> EntryXFAResources
		public NameTreeNodeElement<StreamElement> EntryXFAResources
		{
			get
			{
				if (mEntryXFAResources == null)
				{
					mEntryXFAResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1513005278), false, null);
					if (mEntryXFAResources != null)
					{
						mEntryXFAResources.ElementFactory = null;
					}
				}
				return mEntryXFAResources;
			}
			set
			{
				mEntryXFAResources = SetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1513005278), false, null, value);
			}
		}
		#endregion

		// overrides

		#region public override void ClearCache()
		public override void ClearCache()
		{
			// Runs the base cache clear first, then drops all eleven cached trees. The next
			// property read then rebuilds each tree from the underlying dictionary, picking up any
			// changes made to the atom directly.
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
		#endregion

	}

#pragma warning restore 1591
}
