/*
 * Wraps a PDF thread dictionary with a required EntryF bead that must be an indirect object, an
 * optional EntryType, and an optional information dictionary in EntryI. Assign accepts only
 * dictionary atoms. The typed accessors cache their wrappers until ClearCache, and Validate
 * descends into both nested elements with the same Validation object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a PDF Thread element.
	/// </summary>
	public class ThreadElement : Element
	{
		#region cache data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		protected BeadElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		protected DocumentInformationElement mEntryI;
		#endregion

		public ThreadElement() : base()
		{
			// Threads default to indirect objects unless the relation constructor's options say
			// otherwise.
			Indirect = true;
		}	
		
		public ThreadElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public ThreadElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public ThreadElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first. An atom it accepts that is not a DictAtom still makes this
			// return false, and the atom constructor then throws.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<ThreadElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the key read by EntryF is required. EntryType and EntryI are optional.
			entries.AddRange(new string[] { StringTable.Decode(1512980394) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) return retVal;
			if (entry == StringTable.Decode(1512978064))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512980394))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512993850))
				retVal = PDFVersion.PDF10;
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Decode(1512978064));
				string tmpEntryType = EntryType;
				// EntryType can be absent, but a present value must equal the single accepted
				// constant.
				if (tmpEntryType != StringTable.Decode(1512993136) && tmpEntryType != null)
					validation.ReportIncorrectEntryValue(tmpEntryType);
				validation.Start(StringTable.Decode(1512980394));
				BeadElement tmpEntryF = EntryF;
				if (tmpEntryF == null) validation.ReportMissingRequiredEntry();
				if (tmpEntryF != null) {
					// A bead with no Ref is reported as not indirect, and it is still validated
					// afterwards.
					if (tmpEntryF.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					tmpEntryF.Validate(validation);
				}
				validation.Start(StringTable.Decode(1512993850));
				DocumentInformationElement tmpEntryI = EntryI;
				if (tmpEntryI != null) {
					tmpEntryI.Validate(validation);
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

		public string EntryType
		{
			get
			{
				return GetName(StringTable.Decode(1512978064));
			}
			set
			{
				SetName(StringTable.Decode(1512978064), value);
			}
		}

		public BeadElement EntryF
		{
			get
			{
				// The bead is fetched and stored with the flag true, while EntryI uses false in
				// both directions.
				mEntryF ??= GetElement<BeadElement>(StringTable.Decode(1512980394), true, null);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<BeadElement>(StringTable.Decode(1512980394), true, null, value);
			}
		}

		public DocumentInformationElement EntryI
		{
			get
			{
				mEntryI ??= GetElement<DocumentInformationElement>(StringTable.Decode(1512993850), false, null);
				return mEntryI;
			}
			set
			{
				mEntryI = SetElement<DocumentInformationElement>(StringTable.Decode(1512993850), false, null, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryI = null;
		}
	}
}
