/*
 * Wraps a JBIG2 filter-parameter dictionary with one optional stream entry, which its getter
 * caches in a field and ClearCache clears. GetEntryVersion reports PDF10 for that key when the
 * base class has no answer. Validate requires the stream, when present, to be an indirect object
 * and then validates the stream itself.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Forms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.FileFormats;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class Jbig2ParametersElement : ParameterElement
	{
		#region protected subelements

		/// <summary>
		/// Cached globals stream; null until first read, absent, or cleared.
		/// </summary>
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryJBIG2Globals = null;

		#endregion
		#region constructors

		public Jbig2ParametersElement()
		{
		}

		public Jbig2ParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		public Jbig2ParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		public Jbig2ParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<Jbig2ParametersElement>(this, Indirect);
        }

		#endregion
		#region version

		public override PDFVersion GetEntryVersion(string entry)
        {
			PDFVersion retv = base.GetEntryVersion(entry);
			if (retv != 0)
            {
				return retv;
            }

			if (entry == am.bkj(1513009048))
			{
				// Assigns rather than returns, which has the same effect because retv is returned
				// next; an unmatched key keeps the zero value.
				retv = PDFVersion.PDF10;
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

				validation.Start(am.bkj(1513009048));
				{
					StreamElement			value		= EntryJBIG2Globals;
					if (value != null)
					{
						// A stream without a Ref is reported as not indirect through the context
						// set just above; the stream is validated whether or not it is indirect.
						if (value.Ref == null && ValidationContext != null)
						{
							ValidationContext.ReportNotIndirectObject();
						}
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
		/// Accesses the value of the JBIG2Globals entry.
		/// Optional: This entry is optional.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Requirement: This element must be an indirect object.
		/// </para>
		/// </remarks>
		public StreamElement EntryJBIG2Globals
		{
			get
			{
				if (mEntryJBIG2Globals == null)
				{
					// A missing entry leaves the cache null, so the read is repeated on each
					// access until the stream exists.
					mEntryJBIG2Globals = GetElement<StreamElement>(am.bkj(1513009048), true, null);
				}
				return mEntryJBIG2Globals;
			}
			set
			{
				// Stores the wrapper returned by SetElement, so the cache tracks the value just
				// written.
				mEntryJBIG2Globals = SetElement<StreamElement>(am.bkj(1513009048), true, null, value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			// Forces the next EntryJBIG2Globals read to fetch the stream from the dictionary
			// again.
			mEntryJBIG2Globals = null;
		}
	}
}
