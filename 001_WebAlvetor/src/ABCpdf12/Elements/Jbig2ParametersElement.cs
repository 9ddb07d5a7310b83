/*
 * Wraps JBIG2 decode parameters on top of ParameterElement and exposes only the globals stream.
 * The stream wrapper is built on first read, cached until ClearCache, and validated as a child in
 * Validate, which also reports it when it is not an indirect object.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class Jbig2ParametersElement : ParameterElement
	{
		#region Public Constructors

		public Jbig2ParametersElement()
		{
		}

		public Jbig2ParametersElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public Jbig2ParametersElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public Jbig2ParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Exposed Elements

		/// <summary>
		/// Cached globals stream wrapper; null until first read or after ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryJBIG2Globals;
		public StreamElement EntryJBIG2Globals
		{
			get
			{
				if (mEntryJBIG2Globals == null)
					mEntryJBIG2Globals = GetElement<StreamElement>(am.bkj(1513009048), true, null);
				return mEntryJBIG2Globals;
			}
			set
			{
				// Caches SetElement's result rather than value itself.
				mEntryJBIG2Globals = SetElement<StreamElement>(am.bkj(1513009048), true, null, value);
			}
		}

		#endregion

		#region Element

		public override object Clone()
		{
			return Element.Clone<Jbig2ParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Only keys the base reports as Unknown reach this class's single key; any other key stays
		/// Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			if (entry == am.bkj(1513009048))
				version = PDFVersion.PDF10;
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;
				{
					validation.Start(am.bkj(1513009048));
					var STM0 = EntryJBIG2Globals;
					if (STM0 != null)
					{
						// A stream with no Ref is reported as not indirect. ValidationContext is
						// non-null here because it was set just above, and the stream is validated
						// either way.
						if (STM0.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						STM0.Validate(validation);
					}
				}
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
		/// Clears cached state
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryJBIG2Globals = null;
		}
		#endregion
	}
}
