/*
 * Wraps a web capture command dictionary: a required URL, numeric L and F entries, the strings CT
 * and H, a P entry that may be a string or a stream, and an optional settings sub-element S. P and
 * S are cached in fields after they are first read, and ClearCache releases them. Validate reports
 * a missing URL and validates P and S when they are present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Interface;
using WebAlvetor.ABCpdf12;

#pragma warning disable 1591 // disable warnings on XML comments not being present

namespace WebAlvetor.ABCpdf12.Elements
{
    [AtomType(PDFTypes.WebCaptureCommand)] 
    public class WebCaptureCommandElement : Element
	{
		/// <summary>
		/// Defaults to an indirect object. The relation constructor can switch this off with
		/// CreationOptions.Direct.
		/// </summary>
		public WebCaptureCommandElement() : base()
		{ Indirect = true; }

		public WebCaptureCommandElement(Atom atom, IndirectObject host) : this()
		{
		    if (Assign(atom, host) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_a1uX7_vMKn8_O7x1P()));
		}

		public WebCaptureCommandElement(IndirectObject obj) : this()
		{
		    if (Assign(obj) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_OYu6k_B0n4f_GYF90()));
		}

		public WebCaptureCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override Object Clone()
		{
			return Clone<WebCaptureCommandElement>(this, Indirect);
		}

		/// <summary>
		/// URL is the only key this class adds to the base required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new []{"URL"});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			switch (entry)
			{
				case "URL":
				case "L":
				case "F":
				case "P":
				case "CT":
				case "H":
				case "S":
					return PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;
				
				validation.Start("URL");
				// Only the presence of URL is checked; its text is not inspected.
				if (EntryURL == null)
					validation.ReportMissingRequiredEntry();
				
				validation.Start("L");
                _ = EntryL;
				
				validation.Start("F");
                _ = EntryF;
								
				validation.Start("P");
                Element P = EntryP;
                // Text is read only when the element's own atom is a string atom. The element is
                // validated either way.
                if (P != null && P.Atom is StringAtom)
                    _ = ((StringAtom)P.Atom).Text;
                if (P != null)
                    P.Validate(validation);
                
				validation.Start("CT");
                _ = EntryCT;
				
				validation.Start("H");
                _ = EntryH;
				
				validation.Start("S");
                WebCaptureCommandSettingsElement S = EntryS;
                if (S != null)
                    S.Validate(validation);
				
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

		//========================================================================
		#region Entries

		public string EntryURL
		{
			get { return GetString("URL"); }
			set { SetString("URL", value); }
		}

		public int? EntryL
		{
			get { return GetNum("L"); }
			set { SetNum("L", value); }
		}

		public int? EntryF
		{
			get { return GetNum("F"); }
			set { SetNum("F", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP = null;
		public Element EntryP
		{
			// Resolves P through the host to decide its shape. A string result is wrapped as a
			// plain Element built on the original, unresolved atom, and anything else is read as a
			// StreamElement. When the key is absent or resolves to null, nothing is cached and the
			// next read repeats the lookup.
			get
            {
                if (mEntryP == null)
                {
                    Atom atomP = DictAtom["P"];
                    Atom atomResolved = Host.Resolve(atomP);
                    if (atomResolved != null)
                    {
                        if (atomResolved is StringAtom)
                            mEntryP = new Element(atomP, Host);
                        else
                            mEntryP = GetElement<StreamElement>("P", true, null);
                    }
                }
                return mEntryP;
			}
			// Picks the write path by the value's shape. A string atom is stored with the
			// autodetect factory and false, a StreamElement with true and no factory, any other
			// element with true and the autodetect factory, and null goes through the plain null
			// path.
			set
			{
				if (value != null && value.Atom is StringAtom)
					mEntryP = SetElement<Element>("P", false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement)
					mEntryP = SetElement<StreamElement>("P", true, null, value as StreamElement);
				else if (value != null)
					mEntryP = SetElement<Element>("P", true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryP = SetElement<Element>("P", false, null, (Element)null);
			}
		}

		public string EntryCT
		{
			get { return GetString("CT"); }
			set { SetString("CT", value); }
		}

		public string EntryH
		{
			get { return GetString("H"); }
			set { SetString("H", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebCaptureCommandSettingsElement mEntryS = null;
		public WebCaptureCommandSettingsElement EntryS
		{
			// Cached on first read, like the other sub-element entries.
			get { return mEntryS ??= GetElement<WebCaptureCommandSettingsElement>("S"); }
			set { mEntryS = SetElement<WebCaptureCommandSettingsElement>("S", false, null, value); }
		}
		
		#endregion
		//========================================================================

		public override void ClearCache()
		{
			// Drops the cached P and S so they are rebuilt from the dictionary on the next read.
			base.ClearCache();
			mEntryP = null;
			mEntryS = null;
		}
	}
}
