/*
 * Wraps a dictionary object of the document model as an element whose entries are read and written
 * through typed properties, each tied to one dictionary key by the base class helpers.
 * Element-valued entries are looked up once and cached in protected fields until ClearCache drops
 * them, while string and name entries are read from the dictionary on every access. Validate walks
 * the same keys in a fixed order, opening a validation scope per key and recursing into child
 * elements. GetEntryVersion maps those keys to a PDFVersion value.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Only dictionary atoms are accepted, because the Assign override rejects anything else, so
	/// the constructors that bind to existing data throw on non-dictionary input.
	/// </summary>
	public class FDFElement : Element
	{
		/// <summary>
		/// Creates an unbound element; every other constructor chains here before binding or
		/// creating data.
		/// </summary>
		public FDFElement()
			: base()
		{}

		public FDFElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the base binding fails or when the bound atom is not a
			// dictionary, and the constructor turns that into an ArgumentException instead of
			// leaving a half-bound element.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}

		public FDFElement(IndirectObject obj)
			: this()
		{
			// Binds to a whole indirect object; a false result from Assign becomes an
			// ArgumentException just as in the atom-and-host constructor.
			if (!Assign(obj))
			{
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates new data rather than binding existing data; relation is used only for its Host,
		/// so a null relation throws a NullReferenceException before anything is created.
		/// </summary>
		public FDFElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only the two explicit options change Indirect; CreationOptions.Default keeps the
			// value left by the base constructor, and the flag is settled before Create is called.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base binding runs first and the type check second, so a non-dictionary atom
			// yields false even when the base binding itself succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			// Hands this element's Indirect flag to the generic clone helper along with the
			// concrete type.
			return Element.Clone<FDFElement>(this, this.Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Keys known to the base class take precedence; this class checks its own keys only
			// when the base returns PDFVersion.None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			// There are eleven keys here, one for each entry property below; for example the key
			// used by EntryPages yields PDF13 and the one used by EntryTarget yields PDF14, while
			// an unknown key falls through and returns None.
			if (entry == am.bkj(1512980394)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512997238)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011008)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011037)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991566)) version = PDFVersion.PDF13;
			else if (entry == am.bkj(1512964595)) version = PDFVersion.PDF13;
			else if (entry == am.bkj(1512964983)) version = PDFVersion.PDF13;
			else if (entry == am.bkj(1513011145)) version = PDFVersion.PDF14;
			else if (entry == am.bkj(1513011724)) version = PDFVersion.PDF14;
			else if (entry == am.bkj(1513010990)) version = PDFVersion.PDF14;
			else if (entry == am.bkj(1512993034)) version = PDFVersion.PDF14;
			return version;
		}

		public override void Validate(Validation validation)
		{
			// An exception thrown while reading or validating any entry is reported against this
			// element instead of propagating, and the finally block clears ValidationContext and
			// calls Finish even when Start returned false and the method returned early.
			try
			{
				// pre-validation audit step
				if (!validation.Start(this)) return;

				// validate against base class
				base.Validate(validation);

				// ValidationContext is set for the whole walk so entry-level checks, such as the
				// indirect-object check on the differences stream, can report through it.
				ValidationContext = validation;
				// Each Start call names the key about to be checked, so reports made afterwards
				// are attributed to that entry; the order matches the key list in GetEntryVersion.
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement eltF = this.EntryF;
				if (eltF != null) eltF.Validate(validation);
				validation.Start(am.bkj(1512997238));
				System.Collections.Generic.IList<string> listID = this.EntryID;
				if (listID != null)
				{
					// check number of entries
					int __listID_Count = listID.Count;
					// The identifier array must hold exactly two strings; with three, the report
					// gives expected 2 and actual 3, and checking carries on with the next key.
					if (__listID_Count != 2) validation.ReportIncorrectNumberOfEntries(2, __listID_Count);

					// check entries
					try
					{
						// The array's own ValidationContext is set only while its entries are read
						// and is reset in finally so it never outlives this pass, even on an
						// exception.
						mEntryID.ValidationContext = ValidationContext;
						for (int index = 0; index < __listID_Count; index++)
						{
							string str = listID[index];
						}
					}
					finally { mEntryID.ValidationContext = null; } // reset explicit context
				}
				validation.Start(am.bkj(1513011008));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<FDFFieldElement> eltFields = this.EntryFields;
				if (eltFields != null)
				{
					// check entries
					int __eltFields_Count = eltFields.Count;
					try
					{
						mEntryFields.ValidationContext = ValidationContext;
						for (int index = 0; index < __eltFields_Count; index++)
						{
							FDFFieldElement elt = eltFields[index];
							// Null slots are skipped; each non-null field validates itself
							// recursively with the same validation object, so its reports nest
							// under this entry.
							if (elt != null) elt.Validate(validation);
						}
					}
					finally { mEntryFields.ValidationContext = null; } // reset explicit context
				}
				validation.Start(am.bkj(1513011037));
				string status = this.EntryStatus;
				validation.Start(am.bkj(1512991566));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<FDFPageElement> listPages = this.EntryPages;
				if (listPages != null)
				{
					// check entries
					int __listPages_Count = listPages.Count;
					try
					{
						mEntryPages.ValidationContext = ValidationContext;
						for (int index = 0; index < __listPages_Count; index++)
						{
							FDFPageElement elt = listPages[index];
							if (elt != null) elt.Validate(validation);
						}
					}
					finally { mEntryPages.ValidationContext = null; } // reset explicit context
				}
				validation.Start(am.bkj(1512964595));
				string encoding = this.EntryEncoding;
				// Encoding is optional: a null value passes, and any non-null name outside the six
				// accepted values is reported together with the offending value.
				if (!(encoding == am.bkj(1513011005) || encoding == am.bkj(1513010950) || encoding == am.bkj(1513010962) || encoding == am.bkj(1513010412) || encoding == am.bkj(1513010426) || encoding == am.bkj(1513010416)) && encoding != null)
				{
					validation.ReportIncorrectEntryValue(encoding);
				}
				validation.Start(am.bkj(1512964983));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<AnnotationElement> listAnnots = this.EntryAnnots;
				if (listAnnots != null)
				{
					// check entries
					int __listAnnots_Count = listAnnots.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int index = 0; index < __listAnnots_Count; index++)
						{
							AnnotationElement elt = listAnnots[index];
							if (elt != null) elt.Validate(validation);
						}
					}
					finally { mEntryAnnots.ValidationContext = null; } // reset explicit context
				}
				validation.Start(am.bkj(1513011145));
				WebAlvetor.ABCpdf14.Elements.StreamElement stmDifferences = this.EntryDifferences;
				if (stmDifferences != null)
				{
					// The differences stream must be an indirect object: a stream with no Ref is
					// reported, but its contents are still validated afterwards.
					if (stmDifferences.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					stmDifferences.Validate(validation);
				}
				validation.Start(am.bkj(1513011724));
				string target = this.EntryTarget;
				validation.Start(am.bkj(1513010990));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<FileSpecificationElement> listEmbeddedFDFs = this.EntryEmbeddedFDFs;
				if (listEmbeddedFDFs != null)
				{
					// check entries
					int __listEmbeddedFDFs_Count = listEmbeddedFDFs.Count;
					try
					{
						mEntryEmbeddedFDFs.ValidationContext = ValidationContext;
						for (int index = 0; index < __listEmbeddedFDFs_Count; index++)
						{
							FileSpecificationElement elt = listEmbeddedFDFs[index];
							if (elt != null) elt.Validate(validation);
						}
					}
					finally { mEntryEmbeddedFDFs.ValidationContext = null; } // reset explicit context
				}
				validation.Start(am.bkj(1512993034));
				FDFJavaScriptElement eltJavaScript = this.EntryJavaScript;
				if (eltJavaScript != null) eltJavaScript.Validate(validation);
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#region Fields

		/// <summary>
		/// Cached wrappers for the element-valued entries; getters fill them lazily, setters
		/// replace them, and ClearCache nulls them so the next read rebuilds from the dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFFieldElement> mEntryFields;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFPageElement> mEntryPages;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryDifferences;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FDFJavaScriptElement mEntryJavaScript;

		#endregion

		#region Entries

		public FileSpecificationElement EntryF
		{
			get
			{
				// If the entry is absent and GetElement returns null, the field stays null and the
				// lookup runs again on the next read.
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				// The cache takes whatever SetElement returns rather than value itself, so it
				// follows what was actually written to the dictionary.
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>(am.bkj(1512997238), false, AtomicTypes.Strings);
				return mEntryID;
			}
			set
			{
				// The current cached array is passed in alongside the new list, and the helper's
				// result becomes the new cache.
				mEntryID = SetAtomicArrayElement<string>(am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value);
			}
		}

		public ArrayElement<FDFFieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null) mEntryFields = GetArrayElement<FDFFieldElement>(am.bkj(1513011008), false, false, false, null);
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FDFFieldElement>(am.bkj(1513011008), false, false, false, null, value);
			}
		}

		public string EntryStatus
		{
			get
			{
				// Plain string entries are not cached; each get reads the dictionary again, so
				// ClearCache has nothing to reset for them.
				return GetString(am.bkj(1513011037));
			}
			set
			{
				SetString(am.bkj(1513011037), value);
			}
		}

		public ArrayElement<FDFPageElement> EntryPages
		{
			get
			{
				if (mEntryPages == null) mEntryPages = GetArrayElement<FDFPageElement>(am.bkj(1512991566), false, false, false, null);
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetArrayElement<FDFPageElement>(am.bkj(1512991566), false, false, false, null, value);
			}
		}

		public string EntryEncoding
		{
			get
			{
				// Read as a name rather than a string, which is the form Validate compares against
				// its accepted values.
				return GetName(am.bkj(1512964595));
			}
			set
			{
				SetName(am.bkj(1512964595), value);
			}
		}

		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null) mEntryAnnots = GetArrayElement<AnnotationElement>(am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryAnnots;
			}
			set
			{
				mEntryAnnots = SetArrayElement<AnnotationElement>(am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public StreamElement EntryDifferences
		{
			get
			{
				// The second argument is true here and in the setter, unlike the other element
				// entries in this class, which pass false.
				if (mEntryDifferences == null) mEntryDifferences = GetElement<StreamElement>(am.bkj(1513011145), true, null);
				return mEntryDifferences;
			}
			set
			{
				mEntryDifferences = SetElement<StreamElement>(am.bkj(1513011145), true, null, value);
			}
		}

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

		public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs
		{
			get
			{
				if (mEntryEmbeddedFDFs == null) mEntryEmbeddedFDFs = GetArrayElement<FileSpecificationElement>(am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryEmbeddedFDFs;
			}
			set
			{
				mEntryEmbeddedFDFs = SetArrayElement<FileSpecificationElement>(am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public FDFJavaScriptElement EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null) mEntryJavaScript = GetElement<FDFJavaScriptElement>(am.bkj(1512993034), false, null);
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement<FDFJavaScriptElement>(am.bkj(1512993034), false, null, value);
			}
		}

		#endregion

		/// <summary>
		/// Clears the base cache first, then every cached entry field; a new cached entry added to
		/// this class must be nulled here too or it would survive a cache clear.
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

		private static class ElementFactories
		{
			public static Element.Factory AutodetectFactory;

			public static Element.Factory FileSpecificationFactory;
		}
	}
}
