using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a form data format element.
	/// </summary>
	public class FDFElement : Element
	{
		/// <summary>
		/// Create new dictionary element.
		/// </summary>
		public FDFElement() : base()
		{
		}
		/// <summary>
		/// Create new element from an atom and its host object.
		/// </summary>
		/// <param name="atom">Dictionary, stream, or indirect atom for source.</param>
		/// <param name="host">Host object.</param>
		/// <exception cref="T:System.ArgumentException">Thrown when <paramref name="atom" /> cannot be interpreted as a valid <see cref="T:WebAlvetor.ABCpdf11.Elements.FDFElement" />.</exception>
		public FDFElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>
		/// Create new element from an indirect object.
		/// </summary>
		/// <param name="obj">Source.</param>
		/// <exception cref="T:System.ArgumentException">Thrown when <paramref name="obj" /> cannot be interpreted as a valid <see cref="T:WebAlvetor.ABCpdf11.Elements.FDFElement" />.</exception>
		public FDFElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// Wrap an indirect object with a new form data format element.
		/// </summary>
		/// <param name="relation">Relation to create object within.</param>
		/// <param name="options">Options for how to create object.</param>
		public FDFElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Any option other than Indirect or Direct leaves the default indirect setting in
			// place before the object is created in the relation's host.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// Assign an element from an atom and its host object.
		/// </summary>
		/// <param name="atom">Source atom.</param>
		/// <param name="host">Host object.</param>
		/// <returns>True if the atom could be assigned to this element.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment succeeds only when the base accepts the atom and it resolves to a
			// dictionary; a stream or other atom type makes the atom-based constructor throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Create a copy of the element.
		/// </summary>
		/// <returns>Cloned element.</returns>
		public override object Clone()
		{
			return Clone<FDFElement>(this, Indirect);
		}
		/// <summary>
		/// Retrieve the minimum PDF version supporting a given entry. Returns -1 if the 
		/// the version depends on the value of the entry.
		/// </summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>Minimum version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class wins; this class only resolves entries the
			// base left at zero, and any other entry falls through with that zero unchanged.
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			// A null entry skips the name tests and returns whatever the base produced.
			if (entry != null)
			{
				if (entry == am.bkj(1512980394) || entry == am.bkj(1512997238) || entry == am.bkj(1513011008) || entry == am.bkj(1513011037))
				{
					entryVersion = PDFVersion.PDF10;
				}
				else if (entry == am.bkj(1512991566) || entry == am.bkj(1512964595) || entry == am.bkj(1512964983))
				{
					entryVersion = PDFVersion.PDF13;
				}
				else if (entry == am.bkj(1513011145) || entry == am.bkj(1513011724) || entry == am.bkj(1513010990) || entry == am.bkj(1512993034))
				{
					entryVersion = PDFVersion.PDF14;
				}
			}
			return entryVersion;
		}
		/// <summary>
		/// Validate the PDF Data.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this element is not to be validated again, which
				// also stops recursion through shared or cyclic references.
				if (!validation.Start(this))
				{
					return;
				}
				// The base checks run before this element's own context is set, so they see the
				// context as it was on entry.
				base.Validate(validation);
				// Array accessors and child checks report through this context; it is reset in the
				// finally block so that reads outside a validation run report nothing.
				ValidationContext = validation;
				// Each Start call names the entry being checked, so that later reports are
				// attributed to that entry.
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement entryF = EntryF;
				if (entryF != null)
				{
					entryF.Validate(validation);
				}
				validation.Start(am.bkj(1512997238));
				IList<string> entryID = EntryID;
				if (entryID != null)
				{
					int count = entryID.Count;
					// The identifier array is expected to hold exactly two strings; other counts
					// are reported but the items present are still checked.
					if (count != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, count);
					}
					try
					{
						mEntryID.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							// Each item is read only for its side effect: with the array's
							// validation context set, a conversion problem in an item is reported
							// rather than silently dropped.
							_ = entryID[i];
						}
					}
					finally
					{
						// The context is cleared in a finally block so that a later, unrelated
						// read of this cached array never reports into a finished validation run.
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011008));
				ArrayElement<FDFFieldElement> entryFields = EntryFields;
				if (entryFields != null)
				{
					int count2 = entryFields.Count;
					try
					{
						mEntryFields.ValidationContext = ValidationContext;
						for (int j = 0; j < count2; j++)
						{
							FDFFieldElement fDFFieldElement = entryFields[j];
							// Null items are skipped here rather than reported; only items that
							// resolve to a field element are validated.
							if (fDFFieldElement != null)
							{
								fDFFieldElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011037));
				// Like the identifier strings, the status and target entries are read only to
				// surface read errors; their values are not checked.
				_ = EntryStatus;
				validation.Start(am.bkj(1512991566));
				ArrayElement<FDFPageElement> entryPages = EntryPages;
				if (entryPages != null)
				{
					int count3 = entryPages.Count;
					try
					{
						mEntryPages.ValidationContext = ValidationContext;
						for (int k = 0; k < count3; k++)
						{
							FDFPageElement fDFPageElement = entryPages[k];
							if (fDFPageElement != null)
							{
								fDFPageElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryPages.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512964595));
				string entryEncoding = EntryEncoding;
				// A null encoding means the entry is absent and is accepted; any value outside the
				// listed names is reported as incorrect.
				if (!(entryEncoding == am.bkj(1513011005)) && !(entryEncoding == am.bkj(1513010950)) && !(entryEncoding == am.bkj(1513010962)) && !(entryEncoding == am.bkj(1513010412)) && !(entryEncoding == am.bkj(1513010426)) && !(entryEncoding == am.bkj(1513010416)) && entryEncoding != null)
				{
					validation.ReportIncorrectEntryValue(entryEncoding);
				}
				validation.Start(am.bkj(1512964983));
				ArrayElement<AnnotationElement> entryAnnots = EntryAnnots;
				if (entryAnnots != null)
				{
					int count4 = entryAnnots.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int l = 0; l < count4; l++)
						{
							AnnotationElement annotationElement = entryAnnots[l];
							if (annotationElement != null)
							{
								annotationElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAnnots.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011145));
				StreamElement entryDifferences = EntryDifferences;
				if (entryDifferences != null)
				{
					// This entry must be an indirect object; a direct stream here has no Ref and
					// is reported, but validation of its contents still goes ahead.
					if (entryDifferences.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryDifferences.Validate(validation);
				}
				validation.Start(am.bkj(1513011724));
				_ = EntryTarget;
				validation.Start(am.bkj(1513010990));
				ArrayElement<FileSpecificationElement> entryEmbeddedFDFs = EntryEmbeddedFDFs;
				if (entryEmbeddedFDFs != null)
				{
					int count5 = entryEmbeddedFDFs.Count;
					try
					{
						mEntryEmbeddedFDFs.ValidationContext = ValidationContext;
						for (int m = 0; m < count5; m++)
						{
							FileSpecificationElement fileSpecificationElement = entryEmbeddedFDFs[m];
							if (fileSpecificationElement != null)
							{
								fileSpecificationElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryEmbeddedFDFs.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512993034));
				FDFJavaScriptElement entryJavaScript = EntryJavaScript;
				if (entryJavaScript != null)
				{
					entryJavaScript.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Any exception thrown while validating is recorded against this element rather
				// than propagated, so one bad entry does not abort the caller's whole validation.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Finish is always paired with a successful Start, including on the exception
				// path.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// Get or set the F element.
		/// </summary>
		/// <value>A file specification element.</value>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
				{
					// Child elements are cached on first read; ClearCache drops them so the next
					// read resolves them again from the underlying dictionary.
					mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				// The setter replaces the cache with whatever SetElement returns, keeping the
				// field in step with the dictionary.
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		/// <summary>
		/// Get or set the ID element.
		/// </summary>
		/// <value>A list.</value>
		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
				{
					mEntryID = GetAtomicArrayElement<string>(am.bkj(1512997238), false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set
			{
				// The current cached array is passed in so the setter can reuse or replace it.
				mEntryID = SetAtomicArrayElement(am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFFieldElement> mEntryFields;
		/// <summary>
		/// Get or set the Fields element.
		/// </summary>
		/// <value>An array of th fDF field elements.</value>
		public ArrayElement<FDFFieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null)
				{
					mEntryFields = GetArrayElement<FDFFieldElement>(am.bkj(1513011008), false, false, false, null);
				}
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement(am.bkj(1513011008), false, false, false, null, value);
			}
		}
		/// <summary>
		/// Get or set the Status element.
		/// </summary>
		/// <value>A string value.</value>
		public string EntryStatus
		{
			get
			{
				return GetString(am.bkj(1513011037));
			}
			set
			{
				SetString(am.bkj(1513011037), value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFPageElement> mEntryPages;
		/// <summary>
		/// Get or set the Pages element.
		/// </summary>
		/// <value>An array of th fDF page elements.</value>
		public ArrayElement<FDFPageElement> EntryPages
		{
			get
			{
				if (mEntryPages == null)
				{
					mEntryPages = GetArrayElement<FDFPageElement>(am.bkj(1512991566), false, false, false, null);
				}
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetArrayElement(am.bkj(1512991566), false, false, false, null, value);
			}
		}
		/// <summary>
		/// Get or set the Encoding element.
		/// </summary>
		/// <value>A name value.</value>
		public string EntryEncoding
		{
			get
			{
				return GetName(am.bkj(1512964595));
			}
			set
			{
				SetName(am.bkj(1512964595), value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;
		/// <summary>
		/// Get or set the Annots element.
		/// </summary>
		/// <value>An array of annotation elements.</value>
		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null)
				{
					mEntryAnnots = GetArrayElement<AnnotationElement>(am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryAnnots;
			}
			set
			{
				mEntryAnnots = SetArrayElement(am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryDifferences;
		/// <summary>
		/// Get or set the Differences element.
		/// </summary>
		/// <value>A stream element.</value>
		public StreamElement EntryDifferences
		{
			get
			{
				if (mEntryDifferences == null)
				{
					// The true flag differs from the other element entries and matches the
					// indirect-reference check made during validation.
					mEntryDifferences = GetElement<StreamElement>(am.bkj(1513011145), true, null);
				}
				return mEntryDifferences;
			}
			set
			{
				mEntryDifferences = SetElement<StreamElement>(am.bkj(1513011145), true, null, value);
			}
		}
		/// <summary>
		/// Get or set the Target element.
		/// </summary>
		/// <value>A string value.</value>
		public string EntryTarget
		{
			get
			{
				return GetString(am.bkj(1513011724));
			}
			set
			{
				SetString(am.bkj(1513011724), value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs;
		/// <summary>
		/// Get or set the EmbeddedFDFs element.
		/// </summary>
		/// <value>An array of file specification elements.</value>
		public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs
		{
			get
			{
				if (mEntryEmbeddedFDFs == null)
				{
					mEntryEmbeddedFDFs = GetArrayElement<FileSpecificationElement>(am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryEmbeddedFDFs;
			}
			set
			{
				mEntryEmbeddedFDFs = SetArrayElement(am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FDFJavaScriptElement mEntryJavaScript;
		/// <summary>
		/// Get or set the JavaScript element.
		/// </summary>
		/// <value>A fDF java script element.</value>
		public FDFJavaScriptElement EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null)
				{
					mEntryJavaScript = GetElement<FDFJavaScriptElement>(am.bkj(1512993034), false, null);
				}
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement<FDFJavaScriptElement>(am.bkj(1512993034), false, null, value);
			}
		}

		/// <summary>
		/// Only the fields that cache child elements are cleared; plain string and name entries are
		/// read through on every access and hold no cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryID = null;
			mEntryFields = null;
			mEntryPages = null;
			mEntryAnnots = null;
			mEntryDifferences = null;
			mEntryEmbeddedFDFs = null;
			mEntryJavaScript = null;
		}
	}
}
