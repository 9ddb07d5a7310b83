/*
 * Wraps a dictionary element with five entries: one nullable number, three strings and a nested
 * MacOSFileInformationElement. Each entry is read and written through the base Element's Get/Set
 * helpers under its own key. Only the nested element is cached, in mEntryMac, after its first
 * read, and ClearCache drops it. Validate walks the five keys in a fixed order and calls
 * validation.Start before reading each one. GetEntryVersion maps each key to the PDFVersion flags
 * it reports.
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
	public class EmbeddedFileParameterElement: Element
	{
		#region self

		/// <summary>
		/// Cache for EntryMac. Null means either not read yet or absent from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MacOSFileInformationElement mEntryMac = null;

		public EmbeddedFileParameterElement()
		{
		}

		public EmbeddedFileParameterElement(Atom atom, IndirectObject host): this()
		{
			// Throws when Assign returns false, which includes any atom that is not a DictAtom
			// (see the override below).
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public EmbeddedFileParameterElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public EmbeddedFileParameterElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Default leaves Indirect as the parameterless constructor set it. Only Indirect and
			// Direct override it, and this happens before Create runs against relation.Host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The type check runs only after the base assignment succeeds, so it tests the atom
			// that was just assigned.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<EmbeddedFileParameterElement>(this, Indirect);
		}


		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A nonzero base result wins. Only keys the base leaves at zero fall through to this
			// type's table, and a key matching none of them returns zero.
			if (ver != 0) return ver;

			if (entry == am.bkj(1512991803))//elementEntries.Size
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991744))//elementEntries.CreationDate
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991798))//elementEntries.ModDate
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512980408))//elementEntries.Mac
				ver = PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1513010805))//elementEntries.CheckSum
				ver = PDFVersion.PDF10;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only while entries are read. The finally block clears it and
				// still calls Finish, even when Start returned false and the method returned
				// early.
				ValidationContext = validation;
				validation.Start(am.bkj(1512991803));
				// The getter values are not examined further. Each read simply runs under the
				// entry most recently passed to validation.Start.
				int? oEntrySize = EntrySize;
				validation.Start(am.bkj(1512991744));
				string oEntryCreationDate = EntryCreationDate;
				validation.Start(am.bkj(1512991798));
				string oEntryModDate = EntryModDate;
				validation.Start(am.bkj(1512980408));
				MacOSFileInformationElement oEntryMac = EntryMac;
				// The nested element validates itself recursively with the same validation object.
				if (oEntryMac != null) oEntryMac.Validate(validation);
				validation.Start(am.bkj(1513010805));
				string oEntryCheckSum = EntryCheckSum;
			}
			catch (Exception e)
			{
				// An exception from any getter is reported against this element rather than
				// propagated, so the remaining entries are skipped.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public int? EntrySize
		{
			get
			{
				return GetNum(am.bkj(1512991803));//elementEntries.Size
			}
			set
			{
				SetNum(am.bkj(1512991803), value);//elementEntries.Size
			}
		}

		public string EntryCreationDate
		{
			get
			{
				return GetString(am.bkj(1512991744));//elementEntries.CreationDate
			}
			set
			{
				SetString(am.bkj(1512991744), value);//elementEntries.CreationDate
			}
		}

		public string EntryModDate
		{
			get
			{
				return GetString(am.bkj(1512991798));//elementEntries.ModDate
			}
			set
			{
				SetString(am.bkj(1512991798), value);//elementEntries.ModDate
			}
		}

		public MacOSFileInformationElement EntryMac
		{
			get
			{
				// A missing entry leaves the cache null, so every later get retries the lookup.
				if (mEntryMac == null)
					mEntryMac = GetElement<MacOSFileInformationElement>(am.bkj(1512980408), false, null);//elementEntries.Mac
				return mEntryMac;
			}
			set
			{
				// The field takes whatever SetElement returns, so the cache follows what was
				// actually stored.
				mEntryMac = SetElement<MacOSFileInformationElement>(am.bkj(1512980408), false, null, value);//elementEntries.Mac
			}
		}

		public string EntryCheckSum
		{
			get
			{
				return GetString(am.bkj(1513010805));//elementEntries.CheckSum
			}
			set
			{
				SetString(am.bkj(1513010805), value);//elementEntries.CheckSum
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// The number and string entries are read fresh from the dictionary on every access, so
			// only the nested element needs resetting.
			mEntryMac = null;
		}
		#endregion self
	}

}
