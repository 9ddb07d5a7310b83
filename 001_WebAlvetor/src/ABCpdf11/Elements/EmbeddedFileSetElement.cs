/*
 * Wraps a dictionary that holds up to five embedded file streams under separate keys. Each stream
 * is exposed as an EmbeddedFileStreamElement property with its own lazily filled cache field.
 * Every getter and setter here passes true as the second argument of GetElement/SetElement,
 * whereas the parameter element passes false for its nested entry. Validate visits the five keys
 * in declaration order: it reports any present stream whose Ref is null, then validates that
 * stream itself. ClearCache empties all five caches so the next reads go back to the dictionary.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using am=WebAlvetor.ABCpdf11.Operations.Generic;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Elements
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not useful here")]
	public class EmbeddedFileSetElement: Element
	{
		#region self

		/// <summary>
		/// Cache for EntryF, where null means not read yet or absent. The next four fields follow
		/// the same pattern, each for its own key.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryDOS = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryMac = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUnix = null;

		public EmbeddedFileSetElement()
		{
		}

		public EmbeddedFileSetElement(Atom atom, IndirectObject host): this()
		{
			// Throws when Assign returns false, including when the atom is not a DictAtom.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public EmbeddedFileSetElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public EmbeddedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// With Default, Indirect keeps whatever the parameterless constructor left. Only the
			// explicit Indirect and Direct options change it before Create builds the object in
			// relation.Host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<EmbeddedFileSetElement>(this, Indirect);
		}


		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// Base results take precedence. A key that the base and this table both leave
			// unmatched returns zero.
			if (ver != 0) return ver;

			if (entry == am.bkj(1512980394))//elementEntries.F
				ver = PDFVersion.PDF13;
			else if (entry == am.bkj(1512980445))//elementEntries.UF
				ver = PDFVersion.PDF17;
			else if (entry == am.bkj(1512980386))//elementEntries.DOS
				ver = PDFVersion.PDF13|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1512980408))//elementEntries.Mac
				ver = PDFVersion.PDF13|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1512980406))//elementEntries.Unix
				ver = PDFVersion.PDF13|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation, so the Ref checks below can report through it.
				// The finally block clears it.
				ValidationContext = validation;
				validation.Start(am.bkj(1512980394));
				EmbeddedFileStreamElement oEntryF = EntryF;
				if (oEntryF != null)
				{
					// A stream held directly has no Ref, and that case is reported. The stream is
					// still validated, so its own problems are reported as well.
					if (oEntryF.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					oEntryF.Validate(validation);
				}
				validation.Start(am.bkj(1512980445));
				EmbeddedFileStreamElement oEntryUF = EntryUF;
				if (oEntryUF != null)
				{
					if (oEntryUF.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					oEntryUF.Validate(validation);
				}
				validation.Start(am.bkj(1512980386));
				EmbeddedFileStreamElement oEntryDOS = EntryDOS;
				if (oEntryDOS != null)
				{
					if (oEntryDOS.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					oEntryDOS.Validate(validation);
				}
				validation.Start(am.bkj(1512980408));
				EmbeddedFileStreamElement oEntryMac = EntryMac;
				if (oEntryMac != null)
				{
					if (oEntryMac.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					oEntryMac.Validate(validation);
				}
				validation.Start(am.bkj(1512980406));
				EmbeddedFileStreamElement oEntryUnix = EntryUnix;
				if (oEntryUnix != null)
				{
					if (oEntryUnix.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					oEntryUnix.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// Any exception from a getter ends the walk at that key and is reported against
				// this element instead of propagating.
				validation.ReportException(this, e);
			}
			finally
			{
				// Runs on every path, including the early return when Start rejects this element,
				// so Finish is always paired with the Start call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public EmbeddedFileStreamElement EntryF
		{
			get
			{
				// An absent key leaves the field null, so each later get repeats the lookup until
				// the entry exists.
				if (mEntryF == null)
					mEntryF = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980394), true, null);//elementEntries.F
				return mEntryF;
			}
			set
			{
				// The cache takes SetElement's return value, so setting null also clears the
				// cached stream for this key.
				mEntryF = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980394), true, null, value);//elementEntries.F
			}
		}

		public EmbeddedFileStreamElement EntryUF
		{
			get
			{
				if (mEntryUF == null)
					mEntryUF = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980445), true, null);//elementEntries.UF
				return mEntryUF;
			}
			set
			{
				mEntryUF = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980445), true, null, value);//elementEntries.UF
			}
		}

		public EmbeddedFileStreamElement EntryDOS
		{
			get
			{
				if (mEntryDOS == null)
					mEntryDOS = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980386), true, null);//elementEntries.DOS
				return mEntryDOS;
			}
			set
			{
				mEntryDOS = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980386), true, null, value);//elementEntries.DOS
			}
		}

		public EmbeddedFileStreamElement EntryMac
		{
			get
			{
				if (mEntryMac == null)
					mEntryMac = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980408), true, null);//elementEntries.Mac
				return mEntryMac;
			}
			set
			{
				mEntryMac = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980408), true, null, value);//elementEntries.Mac
			}
		}

		public EmbeddedFileStreamElement EntryUnix
		{
			get
			{
				if (mEntryUnix == null)
					mEntryUnix = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980406), true, null);//elementEntries.Unix
				return mEntryUnix;
			}
			set
			{
				mEntryUnix = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980406), true, null, value);//elementEntries.Unix
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// All five caches are reset together; any field left out would keep serving a stream
			// after the dictionary changed.
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
		#endregion self
	}

}
