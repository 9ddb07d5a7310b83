/*
 * Wraps an interactive-form dictionary as a typed element. Its field arrays, resources and XFA
 * value are cached lazily, while the flag, number and default-string accessors read the dictionary
 * on every call. Assign rejects any atom that is not a dictionary, so a bound instance always has
 * a DictAtom to read keys from. GetRequiredEntries and GetEntryVersion describe the required keys
 * and per-key PDF versions, and Validate walks the keys in order, recursing into field, resource
 * and XFA elements. The XFA entry can hold either an array or a stream, and both its getter and
 * its setter choose the wrapper type from what is stored or passed in; ClearCache resets all four
 * caches.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Forms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.FileFormats;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class InteractiveFormElement : Element
	{
		#region protected subelements

		/// <summary>
		/// Lazily filled caches for the four entries that wrap sub-elements; null means not yet
		/// read, absent, or cleared.
		/// </summary>
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement>			mEntryFields							= null;
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement>			mEntryCO								= null;
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ResourceElement						mEntryDR								= null;
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element								mEntryXFA								= null;

		#endregion
		#region constructors

		/// <summary>
		/// Unlike the annotation element, this constructor leaves Indirect unchanged.
		/// </summary>
		public InteractiveFormElement()
		{
		}

		public InteractiveFormElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		public InteractiveFormElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		public InteractiveFormElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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

		#endregion
		#region cloning
 
		public override bool Assign(Atom atom, IndirectObject host)
		{
			if (!base.Assign(atom, host))
			{
				return false;
			}
			// The base binding must succeed first, and then only a dictionary atom is accepted, so
			// the (atom, host) constructor throws for an array, string or any other atom.
			return Atom is DictAtom;
		}

		public override object Clone()
        {
			return Element.Clone<InteractiveFormElement>(this, Indirect);
        }

		#endregion
		#region version

		/// <summary>
		/// The key used by EntryFields is added to the required list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the key behind EntryFields is required, so a form dictionary without it fails
			// validation.
			entries.AddRange(new string[] { am.bkj(1513011008) });
		}
	
		public override PDFVersion GetEntryVersion(string entry)
        {
			PDFVersion retv = base.GetEntryVersion(entry);
			// Base answers take priority; an unmatched key returns the zero value.
			if (retv != 0)
            {
				return retv;
            }

			if (entry == am.bkj(1513011008))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512981529))
			{
				// PDFVersion values combine with OR: this key is available from PDF10 and is also
				// flagged as deprecated in PDF 2.0, and the XFA key below gets the same flag on
				// PDF15.
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			}
			if (entry == am.bkj(1513009082))
			{
				// The keys behind EntrySigFlags and EntryCO both need PDF13.
				return PDFVersion.PDF13;
			}
			if (entry == am.bkj(1513011843))
			{
				return PDFVersion.PDF13;
			}
			if (entry == am.bkj(1512998804))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1513010233))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1513010179))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1513009077))
			{
				return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
			}
			return retv;
        }
		#endregion
		#region validate

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				// Because Fields is required, null is reported as missing, and the array is still
				// walked whenever it exists.
				validation.Start(am.bkj(1513011008));
				{
					ArrayElement<FieldElement>	value		= EntryFields;
					if (value == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (value != null)
					{
						int vlen = value.Count;
						try
						{
							// value is the cached mEntryFields object itself, so setting the
							// context on the field reaches the array being walked; the finally
							// resets it even if a field throws.
							mEntryFields.ValidationContext = ValidationContext;
							for (int i = 0; i < vlen; i++)
							{
								FieldElement vi = value[i];
								if (vi != null)
								{
									// Each field validates itself against the same Validation, so
									// problems in nested fields are reported under this walk.
									vi.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryFields.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1512981529));
				{
					bool?					value		= EntryNeedAppearances;
				}
				validation.Start(am.bkj(1513009082));
				{
					int?					value		= EntrySigFlags;
				}
				validation.Start(am.bkj(1513011843));
				{
					// CO is optional, so a null value is not reported and only a present array is
					// walked.
					ArrayElement<FieldElement>	value		= EntryCO;
					if (value != null)
					{
						int vlen = value.Count;
						try
						{
							mEntryCO.ValidationContext = ValidationContext;
							for (int i = 0; i < vlen; i++)
							{
								FieldElement vi = value[i];
								if (vi != null)
								{
									vi.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryCO.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1512998804));
				{
					// The resource dictionary is optional and is validated only when present.
					ResourceElement			value		= EntryDR;
					if (value != null)
					{
						value.Validate(validation);
					}
				}
				validation.Start(am.bkj(1513010233));
				{
					string					value		= EntryDA;
				}
				validation.Start(am.bkj(1513010179));
				{
					int?					value		= EntryQ;
				}
				validation.Start(am.bkj(1513009077));
				{
					Element					value		= EntryXFA;
					if (value != null)
					{
						// Checks for any ArrayElement<T> by generic definition; the cast to
						// IList<Element> can still yield null, in which case no items are walked
						// here.
						if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
						{
							IList<Element> L			= value as IList<Element>;
							if (L != null)
							{
								int Llen				= L.Count;
								for (int Li = 0; Li < Llen; Li++)
								{
									Element Le			= L[Li];
									if (Le != null)
									{
										Le.Validate(validation);
									}
								}
							}
						}
					}
					// The XFA element itself is then validated, whether it was read as an array or
					// as a stream.
					if (value != null)
					{
						value.Validate(validation);
					}
				}
			}
			catch (Exception x)
			{
				// Exceptions from nested fields or resources are reported against this form rather
				// than thrown.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}		
		}
		#endregion
		#region value property accessors

		/// <summary>
		/// Accesses the value of the Fields entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Required: This entry is required.
		/// </para>
		/// </remarks>
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null)
				{
					// Items are built through FieldElementFromAtom, so each array entry is
					// returned as a FieldElement.
					mEntryFields									= GetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom);
				}
				return mEntryFields;
			}
			set
			{
				mEntryFields										= SetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		/// <summary>
		/// Accesses the value of the NeedAppearances entry.
		/// Optional: This entry is optional.
		/// </summary>
		public bool? EntryNeedAppearances
		{
			get
			{
				return GetBool(am.bkj(1512981529));
			}
			set
			{
				SetBool(am.bkj(1512981529), value);
			}
		}
		/// <summary>
		/// Accesses the value of the SigFlags entry.
		/// Optional: This entry is optional.
		/// </summary>
		public int? EntrySigFlags
		{
			// Numbers and flags are not cached, so ClearCache has nothing to reset for them.
			get
			{
				return GetNum(am.bkj(1513009082));
			}
			set
			{
				SetNum(am.bkj(1513009082), value);
			}
		}
		/// <summary>
		/// Accesses the value of the CO entry.
		/// Optional: This entry is optional.
		/// </summary>
		public ArrayElement<FieldElement> EntryCO
		{
			get
			{
				if (mEntryCO == null)
				{
					mEntryCO										= GetArrayElement<FieldElement>(am.bkj(1513011843), true, false, false, ElementFactories.FieldElementFromAtom);
				}
				return mEntryCO;
			}
			set
			{
				mEntryCO											= SetArrayElement<FieldElement>(am.bkj(1513011843), true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		/// <summary>
		/// Accesses the value of the DR entry.
		/// Optional: This entry is optional.
		/// </summary>
		public ResourceElement EntryDR
		{
			get
			{
				if (mEntryDR == null)
				{
					mEntryDR										= GetElement<ResourceElement>(am.bkj(1512998804), false, null);
				}
				return mEntryDR;
			}
			set
			{
				mEntryDR											= SetElement<ResourceElement>(am.bkj(1512998804), false, null, value);
			}
		}
		/// <summary>
		/// Accesses the value of the DA entry.
		/// Optional: This entry is optional.
		/// </summary>
		public string EntryDA
		{
			get
			{
				return GetString(am.bkj(1513010233));
			}
			set
			{
				SetString(am.bkj(1513010233), value);
			}
		}
		/// <summary>
		/// Accesses the value of the Q entry.
		/// Optional: This entry is optional.
		/// </summary>
		public int? EntryQ
		{
			get
			{
				return GetNum(am.bkj(1513010179));
			}
			set
			{
				SetNum(am.bkj(1513010179), value);
			}
		}
		/// <summary>
		/// Accesses the value of the XFA entry.
		/// Optional: This entry is optional.
		/// </summary>
		public Element EntryXFA
		{
			get
			{
				if (mEntryXFA == null)
				{
					// The raw atom is resolved through Host before its type is tested: an array
					// atom gives an ArrayElement<Element>, and anything else is read as a
					// StreamElement.
					Atom atom										= DictAtom[am.bkj(1513009077)];
					Atom res										= Host.Resolve(atom);
					// When nothing resolves, the cache stays null and the lookup repeats on the
					// next read.
					if (res != null)
					{
						if (res is ArrayAtom)
						{
							mEntryXFA								= GetArrayElement<Element>(am.bkj(1513009077), false, false, false, ElementFactories.AutodetectFactory);
						}
						else
						{
							mEntryXFA								= GetElement<StreamElement>(am.bkj(1513009077), true, null);
						}
					}
				}
				return mEntryXFA;
			}
			set
			{
				// Branches on the runtime type of value: null clears the entry, an
				// ArrayElement<Element> and a StreamElement use their typed setters, and any other
				// element falls back to the autodetect factory.
				if (value == null)
				{
					mEntryXFA										= SetElement<Element>(am.bkj(1513009077), false, null, null);
				}
				else if (value is ArrayElement<Element>)
				{
					mEntryXFA										= SetArrayElement<Element>(am.bkj(1513009077), true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				}
				else if (value is StreamElement)
				{
					mEntryXFA										= SetElement<StreamElement>(am.bkj(1513009077), true, null, value as StreamElement);
				}
				else
				{
					mEntryXFA										= SetElement<Element>(am.bkj(1513009077), true, ElementFactories.AutodetectFactory, value);
				}
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting the four caches makes the getters rebuild them from the dictionary; the
			// XFA getter then chooses between array and stream again.
			mEntryFields											= null;
			mEntryCO												= null;
			mEntryDR												= null;
			mEntryXFA												= null;
		}
	}
}
