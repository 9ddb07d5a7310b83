/*
 * Wraps a dictionary holding the EntryVRI dictionary and three arrays of stream elements, exposing
 * each as a lazily cached typed property. Getters read an entry once through the base helpers and
 * keep the result in a protected field. Setters store whatever the base Set helper returns, and
 * ClearCache empties all four fields. Validate checks the type name, then walks every EntryVRI
 * value and every item of EntryCerts, EntryOCSPs and EntryCRLs in that order, validating each
 * non-null child recursively. Exceptions during validation are reported rather than thrown, and
 * GetEntryVersion marks the type key and the four collection keys as PDF 2.0 when the base class
 * has no answer.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// There is no GetRequiredEntries override, so Validate never reports any of these entries as
	/// missing; absent collections are simply skipped.
	/// </summary>
	public class DocumentSecurityStoreElement : Element
	{
		#region Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<SignatureValidationRelatedInformationElement> mEntryVRI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCerts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSPs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRLs;
		#endregion
		#region Public API
		public DocumentSecurityStoreElement()
			: base()
		{
			// Defaults to indirect; only the relation constructor with CreationOptions.Direct
			// switches this off.
			Indirect = true;
		}

		public DocumentSecurityStoreElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Throws when the base class rejects the atom or it is not a DictAtom, so an
				// instance built this way wraps a dictionary.
				throw new ArgumentException(StringTable.Get(1512992882));
			}
		}

		public DocumentSecurityStoreElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(1512992830));
			}
		}

		public DocumentSecurityStoreElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			else if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// relation is dereferenced for its Host, so a null relation throws
			// NullReferenceException before anything is created.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		public override object Clone()
		{
			// The copy keeps the current Indirect setting.
			return Element.Clone(this, Indirect);
		}

		#region GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			// A non-default base answer is returned unchanged; keys not listed below fall through
			// as default.
			if (ret != default)
			{
				return ret;
			}
			if (entry == StringTable.Get(1512978064)) ret = PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513012846)) ret = PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513012836)) ret = PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513012848)) ret = PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513012812)) ret = PDFVersion.PDF20;
			return ret;
		}
		#endregion
		#region Validate
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally block, so Finish and the
				// ValidationContext reset happen on every exit.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryValue0 = EntryType;
				// Null (entry absent) passes; any other name than the expected one is reported,
				// and the remaining entries are still checked.
				if (entryValue0 != StringTable.Get(1512990760) && (entryValue0 != null)) validation.ReportIncorrectEntryValue(entryValue0);
				validation.Start(StringTable.Get(1513012846));
				DictElement<SignatureValidationRelatedInformationElement> dictEntry0 = EntryVRI;
				if (dictEntry0 != null)
				{
					// Only the values are validated; keys are not checked and null values are
					// skipped.
					foreach (var pair0 in dictEntry0)
					{
						SignatureValidationRelatedInformationElement value0 = pair0.Value;
						if (value0 != null)
							value0.Validate(validation);
					}
				}
				validation.Start(StringTable.Get(1513012836));
				ArrayElement<StreamElement> arrayEntry0 = EntryCerts;
				if (arrayEntry0 != null)
				{
					int count0 = arrayEntry0.Count;
					try
					{
						// The array borrows this element's context only while its items are read;
						// the finally resets it even when an exception leaves the loop and reaches
						// the outer catch.
						mEntryCerts.ValidationContext = ValidationContext;
						for (int index = 0; index < count0; index++)
						{
							StreamElement element0;
							element0 = arrayEntry0[index];
							// Null items are skipped rather than reported.
							if (element0 != null)
								element0.Validate(validation);
						}
					}
					finally { mEntryCerts.ValidationContext = null; }
				}
				validation.Start(StringTable.Get(1513012848));
				ArrayElement<StreamElement> arrayEntry1 = EntryOCSPs;
				if (arrayEntry1 != null)
				{
					int count1 = arrayEntry1.Count;
					try
					{
						// Same borrowing pattern as EntryCerts, applied to the EntryOCSPs array.
						mEntryOCSPs.ValidationContext = ValidationContext;
						for (int index = 0; index < count1; index++)
						{
							StreamElement element1;
							element1 = arrayEntry1[index];
							if (element1 != null)
								element1.Validate(validation);
						}
					}
					finally { mEntryOCSPs.ValidationContext = null; }
				}
				validation.Start(StringTable.Get(1513012812));
				ArrayElement<StreamElement> arrayEntry2 = EntryCRLs;
				if (arrayEntry2 != null)
				{
					int count2 = arrayEntry2.Count;
					try
					{
						// Same borrowing pattern again, for the EntryCRLs array, which is checked
						// last.
						mEntryCRLs.ValidationContext = ValidationContext;
						for (int index = 0; index < count2; index++)
						{
							StreamElement element2;
							element2 = arrayEntry2[index];
							if (element2 != null)
								element2.Validate(validation);
						}
					}
					finally { mEntryCRLs.ValidationContext = null; }
				}
			}
			catch (Exception e)
			{
				// Exceptions from any entry stop the remaining checks and are reported against
				// this element instead of propagating.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		public string EntryType
		{
			get { return GetName(StringTable.Get(1512978064)); }
			set { SetName(StringTable.Get(1512978064),  value); }
		}

		public DictElement<SignatureValidationRelatedInformationElement> EntryVRI
		{
			get
			{
				if (mEntryVRI == null)
				{
					// Fetched on first access and reused until ClearCache or the setter replaces
					// it.
					mEntryVRI = GetDictElement<SignatureValidationRelatedInformationElement>(StringTable.Get(1513012846), false, null);
				}
				return mEntryVRI;
			}
			set
			{
				mEntryVRI = SetDictElement(StringTable.Get(1513012846), false, null, value);
			}
		}

		public ArrayElement<StreamElement> EntryCerts
		{
			get
			{
				if (mEntryCerts == null)
				{
					mEntryCerts = GetArrayElement<StreamElement>(StringTable.Get(1513012836), false, false, false, null);
				}
				return mEntryCerts;
			}
			set
			{
				// The element returned by SetArrayElement, not value itself, becomes the cache.
				mEntryCerts = SetArrayElement(StringTable.Get(1513012836), false, false, false, null, value);
			}
		}

		public ArrayElement<StreamElement> EntryOCSPs
		{
			get
			{
				if (mEntryOCSPs == null)
				{
					mEntryOCSPs = GetArrayElement<StreamElement>(StringTable.Get(1513012848), false, false, false, null);
				}
				return mEntryOCSPs;
			}
			set
			{
				mEntryOCSPs = SetArrayElement(StringTable.Get(1513012848), false, false, false, null, value);
			}
		}

		public ArrayElement<StreamElement> EntryCRLs
		{
			get
			{
				if (mEntryCRLs == null)
				{
					mEntryCRLs = GetArrayElement<StreamElement>(StringTable.Get(1513012812), false, false, false, null);
				}
				return mEntryCRLs;
			}
			set
			{
				mEntryCRLs = SetArrayElement(StringTable.Get(1513012812), false, false, false, null, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing all four fields makes the next property reads go back to the dictionary.
			mEntryVRI = null;
			mEntryCerts = null;
			mEntryOCSPs = null;
			mEntryCRLs = null;
		}
		#endregion
	}
}
