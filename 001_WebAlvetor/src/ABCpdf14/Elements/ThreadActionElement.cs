/*
 * Wraps a PDF action dictionary whose action type must be one fixed value. It has an optional file
 * specification and two keys, EntryD and EntryB, that can each hold either a plain value or a
 * typed element. Getters resolve the stored atom through Host, choose a wrapper by the resolved
 * kind, and cache it in fields until ClearCache. Setters choose the SetElement call by the kind of
 * the value passed in. Validate checks the keys in order and validates each nested element with
 * the same Validation object.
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
	/// Represents a PDF ThreadAction element.
	/// </summary>
	public class ThreadActionElement : ActionElement
	{
		#region cache data
		/// <summary>
		/// Caches for EntryF, EntryD and EntryB. Each is filled on first read and reset by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		protected Element mEntryB;
		#endregion

		/// <summary>
		/// Indirect is not set here, so it keeps the value ActionElement gives it unless the
		/// relation constructor's options set it.
		/// </summary>
		public ThreadActionElement() : base()
		{
		}	
		
		public ThreadActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public ThreadActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public ThreadActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<ThreadActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The keys read by EntryS and EntryD are always required.
			entries.AddRange(new string[] { StringTable.Decode(1512988249), StringTable.Decode(1512994389) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) return retVal;
			if (entry == StringTable.Decode(1512988249))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512980394))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512994389))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512982751))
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
				validation.Start(StringTable.Decode(1512988249));
				string tmpEntryS = EntryS;
				if (tmpEntryS == null) validation.ReportMissingRequiredEntry();
				// Exactly one action type value is accepted. A null value is reported once as
				// missing, not again as incorrect.
				if (tmpEntryS != StringTable.Decode(1512993136) && tmpEntryS != null)
					validation.ReportIncorrectEntryValue(tmpEntryS);
				validation.Start(StringTable.Decode(1512980394));
				FileSpecificationElement tmpEntryF = EntryF;
				if (tmpEntryF != null) {
					tmpEntryF.Validate(validation);
				}
				validation.Start(StringTable.Decode(1512994389));
				Element tmpEntryD = EntryD;
				// EntryD can be a number, a string or an element. The type tests read the matching
				// atom value before the element itself is validated.
				if (tmpEntryD != null && tmpEntryD.Atom is NumAtom) {
					int tmpEntryD_Num = ((NumAtom)tmpEntryD.Atom).Num;
				}
				if (tmpEntryD != null && tmpEntryD.Atom is StringAtom) {
					string tmpEntryD_Text = ((StringAtom)tmpEntryD.Atom).Text;
				}
				if (tmpEntryD != null) {
					tmpEntryD.Validate(validation);
				}
				validation.Start(StringTable.Decode(1512982751));
				Element tmpEntryB = EntryB;
				if (tmpEntryB != null && tmpEntryB.Atom is NumAtom) {
					int tmpEntryB_Num = ((NumAtom)tmpEntryB.Atom).Num;
				}
				if (tmpEntryB != null) {
					tmpEntryB.Validate(validation);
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

		public FileSpecificationElement EntryF
		{
			get
			{
				mEntryF ??= GetElement<FileSpecificationElement>(StringTable.Decode(1512980394), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(StringTable.Decode(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public Element EntryD
		{
			get
			{
				if (mEntryD == null) {
					// The resolved target decides the kind, but the raw atom is the one wrapped. A
					// number or string reached through a reference is therefore wrapped as the
					// stored atom, not the resolved one.
					Atom atom = DictAtom[StringTable.Decode(1512994389)];
					Atom dict = Host.Resolve(atom);
					if (dict != null) {
						if (dict is NumAtom) {
							mEntryD = new Element(atom, Host);
						}
						else if (dict is StringAtom) {
							mEntryD = new Element(atom, Host);
						}
						else {
							// Any other resolved kind is read as a typed ThreadElement. When the
							// key is absent the cache stays null, and the lookup repeats on the
							// next read.
							mEntryD = GetElement<ThreadElement>(StringTable.Decode(1512994389), true, null);
						}
					}
				}
				return mEntryD;
			}
			set
			{
				// Numbers and strings are stored through the autodetect factory with the flag
				// false. A ThreadElement uses the same arguments as the typed read in the getter.
				// Any other non-null element goes through autodetect with the flag true.
				if (value != null && value.Atom is NumAtom) {
					mEntryD = SetElement<Element>(StringTable.Decode(1512994389), false, ElementFactories.AutodetectFactory, value as Element);
				}
				else if (value != null && value.Atom is StringAtom) {
					mEntryD = SetElement<Element>(StringTable.Decode(1512994389), false, ElementFactories.AutodetectFactory, value as Element);
				}
				else if (value is ThreadElement) {
					mEntryD = SetElement<ThreadElement>(StringTable.Decode(1512994389), true, null, value as ThreadElement);
				}
				else if (value != null) {
					mEntryD = SetElement<Element>(StringTable.Decode(1512994389), true, ElementFactories.AutodetectFactory, value);
				}
				else {
					// Only a null value reaches this branch, and the cache takes whatever
					// SetElement returns for null.
					mEntryD = SetElement<Element>(StringTable.Decode(1512994389), false, null, null);
				}
			}
		}

		public Element EntryB
		{
			get
			{
				if (mEntryB == null) {
					Atom atom = DictAtom[StringTable.Decode(1512982751)];
					Atom dict = Host.Resolve(atom);
					if (dict != null) {
						if (dict is NumAtom) {
							mEntryB = new Element(atom, Host);
						}
						else {
							// EntryB has no string case, so any resolved value that is not a
							// number is read as a BeadElement.
							mEntryB = GetElement<BeadElement>(StringTable.Decode(1512982751), true, null);
						}
					}
				}
				return mEntryB;
			}
			set
			{
				if (value != null && value.Atom is NumAtom) {
					mEntryB = SetElement<Element>(StringTable.Decode(1512982751), false, ElementFactories.AutodetectFactory, value as Element);
				}
				else if (value is BeadElement) {
					mEntryB = SetElement<BeadElement>(StringTable.Decode(1512982751), true, null, value as BeadElement);
				}
				else if (value != null) {
					mEntryB = SetElement<Element>(StringTable.Decode(1512982751), true, ElementFactories.AutodetectFactory, value);
				}
				else {
					mEntryB = SetElement<Element>(StringTable.Decode(1512982751), false, null, null);
				}
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting all three caches makes the next reads rebuild their wrappers from the
			// dictionary.
			mEntryF = null;
			mEntryD = null;
			mEntryB = null;
		}
	}
}
