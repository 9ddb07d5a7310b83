/*
 * Wraps an ink-annotation dictionary as a typed element on top of MarkupAnnotationElement. Three
 * cached sub-element fields are filled lazily by the property getters from dictionary keys, and
 * ClearCache drops them so the next read goes back to the dictionary. GetRequiredEntries and
 * GetEntryVersion report which keys must be present and the PDF version each key needs, asking the
 * base class first. Validate walks the same keys in a fixed order: it reports missing required
 * values and recurses into child elements, pointing each array wrapper's ValidationContext at the
 * shared Validation object while its items are checked.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Forms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.FileFormats;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class InkAnnotationElement : MarkupAnnotationElement
    {
		#region protected subelements

		/// <summary>
		/// Cached wrappers for the array and border-style entries. Null means the entry has not
		/// been read yet, was absent, or was cleared by ClearCache, and the getters reload it on
		/// the next access.
		/// </summary>
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element>			mEntryInkList							= null;
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderStyleElement			mEntryBS								= null;
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element>			mEntryPath								= null;

		#endregion
		#region constructors

		public InkAnnotationElement()
		{
			// Every constructor chains here, so a new instance starts out indirect; only the
			// relation constructor given CreationOptions.Direct turns this off.
			Indirect = true;
		}

		public InkAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom cannot be bound, so a failed binding never yields an instance.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		public InkAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		public InkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps the
			// indirect setting from this().
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new dictionary is created in relation's host, so relation must not be null.
			Create(relation.Host);
		}

		#endregion
		#region cloning
 
		public override object Clone()
        {
			// Passes the current Indirect flag, so the copy keeps the same direct or indirect
			// form.
			return Element.Clone<InkAnnotationElement>(this, Indirect);
		}

		#endregion
		#region version

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the two keys Validate reports as missing when absent: the one checked against a
			// fixed subtype value and the one EntryInkList reads.
			entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1513009117) });
		}
	
		public override PDFVersion GetEntryVersion(string entry)
        {
			PDFVersion retv = base.GetEntryVersion(entry);
			// A nonzero base answer wins, so keys already known to MarkupAnnotationElement never
			// reach the checks below; a key matched nowhere returns that zero value.
			if (retv != 0)
            {
				return retv;
            }

			if (entry == am.bkj(1512964490))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1513009117))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512992600))
			{
				return PDFVersion.PDF10;
			}
			// The key behind EntryIT needs PDF16 and the key behind EntryPath needs PDF20; the
			// other three keys need PDF10.
			if (entry == am.bkj(1512991598))
			{
				return PDFVersion.PDF16;
			}
			if (entry == am.bkj(1513009071))
			{
				return PDFVersion.PDF20;
			}
			return retv;
        }
		#endregion
		#region validate

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start(this) returns false the method ends early, but the finally block
				// still clears the context and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// Set after base.Validate so the child array wrappers below can be handed this
				// same context.
				ValidationContext = validation;

				validation.Start(am.bkj(1512964490));
				{
					string value		= EntrySubtype;
					if (value == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					// A present value other than the expected subtype is reported as incorrect; a
					// null was already reported as missing above, so it is not reported twice.
					if (value != am.bkj(1513009304) && value != null)
                    {
						validation.ReportIncorrectEntryValue(value);
                    }
				}
				validation.Start(am.bkj(1513009117));
				{
					ArrayElement<Element>	value		= EntryInkList;
					if (value == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (value != null)
					{
						int vlen = value.Count;
						try
						{
							// value came from the EntryInkList getter, so it is the same object as
							// mEntryInkList and is non-null here; the finally resets its context
							// even if a child throws.
							mEntryInkList.ValidationContext = ValidationContext;
							for (int i = 0; i < vlen; i++)
							{
								Element vi = value[i];
								// Null items are skipped without a report.
								if (vi != null)
								{
									vi.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryInkList.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1512992600));
				{
					BorderStyleElement		value		= EntryBS;
					if (value != null)
					{
						value.Validate(validation);
					}
				}
				validation.Start(am.bkj(1512991598));
				{
					string					value		= EntryIT;
				}
				validation.Start(am.bkj(1513009071));
				{
					ArrayElement<Element>	value		= EntryPath;
					if (value != null)
					{
						int vlen = value.Count;
						try
						{
							mEntryPath.ValidationContext = ValidationContext;
							for (int i = 0; i < vlen; i++)
							{
								Element vi = value[i];
								if (vi != null)
								{
									vi.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryPath.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception x)
			{
				// An exception from any child is reported against this element rather than
				// propagating to the caller.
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
		/// Accesses the value of the InkList entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Required: This entry is required.
		/// </para>
		/// </remarks>
		public ArrayElement<Element> EntryInkList
		{
			get
			{
				// A missing key leaves the field null, so the lookup repeats on every access until
				// the entry exists.
				if (mEntryInkList == null)
				{
					mEntryInkList									= GetArrayElement<Element>(am.bkj(1513009117), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryInkList;
			}
			set
			{
				// Keeps whatever SetArrayElement returns as the cache, so the next get does not
				// reread the dictionary.
				mEntryInkList										= SetArrayElement<Element>(am.bkj(1513009117), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Accesses the value of the BS entry.
		/// Optional: This entry is optional.
		/// </summary>
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
				{
					mEntryBS										= GetElement<BorderStyleElement>(am.bkj(1512992600), false, null);
				}
				return mEntryBS;
			}
			set
			{
				mEntryBS											= SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value);
			}
		}
		/// <summary>
		/// Accesses the value of the IT entry.
		/// Optional: This entry is optional.
		/// </summary>
		public string EntryIT
		{
			get
			{
				return GetName(am.bkj(1512991598));
			}
			set
			{
				SetName(am.bkj(1512991598), value);
			}
		}
		/// <summary>
		/// Accesses the value of the Path entry.
		/// Optional: This entry is optional.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Min Version: PDF 2.0
		/// </para>
		/// </remarks>
		public ArrayElement<Element> EntryPath
		{
			get
			{
				if (mEntryPath == null)
				{
					mEntryPath										= GetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryPath;
			}
			set
			{
				mEntryPath											= SetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			// EntryIT is not cached because it reads the name on each access, so only these three
			// fields need resetting.
			mEntryInkList											= null;
			mEntryBS												= null;
			mEntryPath												= null;
		}
	}
}
