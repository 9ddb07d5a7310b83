/*
 * Wraps a JavaScript action dictionary whose script entry can be held either as a string or as a
 * text stream, adding a lazily cached EntryJS on top of ActionElement. GetRequiredEntries marks
 * the action-type key and the script key as required, and GetEntryVersion maps both to PDF10.
 * Validate checks the action type against one fixed value before validating the script element.
 * ClearCache drops the cached script so the next read rebuilds it with the same string-or-stream
 * choice.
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
	public class JavaScriptActionElement : ActionElement
	{
		#region protected subelements

		/// <summary>
		/// Typed as plain Element because the script may be a string-backed element or a
		/// TextStreamElement.
		/// </summary>
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element						mEntryJS								= null;

		#endregion
		#region constructors

		public JavaScriptActionElement()
		{
		}

		public JavaScriptActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		public JavaScriptActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		public JavaScriptActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
 
		public override object Clone()
        {
			return Element.Clone<JavaScriptActionElement>(this, Indirect);
        }

		#endregion
		#region version

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both the action-type key and the script key are required.
			entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1513009027) });
		}
	
		public override PDFVersion GetEntryVersion(string entry)
        {
			PDFVersion retv = base.GetEntryVersion(entry);
			if (retv != 0)
            {
				return retv;
            }

			if (entry == am.bkj(1512988249))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1513009027))
			{
				return PDFVersion.PDF10;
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

				validation.Start(am.bkj(1512988249));
				{
					string					value		= EntryS;
					if (value == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					// A present action type other than the expected value is reported; null was
					// already reported as missing, so it is not reported twice.
					if (value != am.bkj(1512993034) && value != null)
                    {
						validation.ReportIncorrectEntryValue(value);
                    }
				}
				validation.Start(am.bkj(1513009027));
				{
					Element					value		= EntryJS;
					if (value != null && value.Atom is StringAtom)
					{
						string valuestr = ((StringAtom)value.Atom).Text;
					}
					// The script element is validated whether it is string-backed or a stream.
					if (value != null)
					{
						value.Validate(validation);
					}
				}
			}
			catch (Exception x)
			{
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
		/// Accesses the value of the JS entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Required: This entry is required.
		/// </para>
		/// </remarks>
		public Element EntryJS
		{
			get
			{
				if (mEntryJS == null)
				{
					// The raw atom is resolved before its type is tested; a string gives a plain
					// Element built from atom rather than res, and any other resolved value is
					// read as a TextStreamElement.
					Atom atom										= DictAtom[am.bkj(1513009027)];
					Atom res										= Host.Resolve(atom);
					if (res != null)
					{
						if (res is StringAtom)
						{
							mEntryJS								= new Element(atom, Host);
						}
						else
						{
							mEntryJS								= GetElement<TextStreamElement>(am.bkj(1513009027), true, null);
						}
					}
				}
				return mEntryJS;
			}
			set
			{
				// A string-backed value is tested first, so it takes the generic path regardless
				// of its declared type; a TextStreamElement uses the typed setter, any other
				// element uses the autodetect factory, and null clears the entry.
				if (value != null && value.Atom is StringAtom)
				{
					mEntryJS										= SetElement<Element>(am.bkj(1513009027), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is TextStreamElement)
				{
					mEntryJS										= SetElement<TextStreamElement>(am.bkj(1513009027), true, null, value as TextStreamElement);
				}
				else if (value != null)
				{
					mEntryJS										= SetElement<Element>(am.bkj(1513009027), true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryJS										= SetElement<Element>(am.bkj(1513009027), false, null, null);
				}
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cache makes the next EntryJS read resolve the atom again and choose
			// between string and stream afresh.
			mEntryJS												= null;
		}
	}
}
