/*
 * Wraps a web capture command dictionary: a required URL string, numeric L and F entries, strings
 * CT and H, a settings dictionary S, and a P entry that may be either a string or a stream. New
 * instances default to indirect objects. P and S are resolved lazily into cached fields that
 * ClearCache empties. Validation checks that URL is present, reads each simple entry under its
 * key, and recurses into P and S when they exist.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Elements;
using WebAlvetor.ABCpdf11.Graphics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.FontFile;
using WebAlvetor.ABCpdf11.Fonts;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class WebCaptureCommandElement : Element
	{
		#region Declarations
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebCaptureCommandSettingsElement mEntryS;
		#endregion

		#region Constructors
		public WebCaptureCommandElement() : base()
		{
			// All constructors chain here, so CreationOptions.Default keeps the object indirect.
			Indirect = true;
		}
		public WebCaptureCommandElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.sNoAssign);
		}
		public WebCaptureCommandElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.sNoAssign);
		}
        public WebCaptureCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Object Overrides
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<WebCaptureCommandElement>(this, Indirect);
		}
		#endregion

		#region Parsing
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { "URL" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.Unspecified)
				return retVal;
			switch (entry)
			{
				case "L":
				case "F":
				case "P":
				case "URL":
				case "CT":
				case "H":
				case "S":
					retVal = PDFVersion.PDF10;
					break;
			}
			return retVal;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("URL");
				string EntryURL = this.EntryURL;
				// A missing URL is reported, but the other entries are still checked.
				if (EntryURL == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("L");
				_ = EntryL;
				validation.Start("F");
				_ = EntryF;
				validation.Start("P");
				Element EntryPA = EntryP;
				// For a string P the text is read and not used further; the element is then
				// validated whatever its kind.
				if (EntryPA != null && EntryPA.Atom is StringAtom)
				{
					string EntryPB = ((StringAtom)EntryPA.Atom).Text;
				}
				if (EntryPA != null)
				{
					EntryPA.Validate(validation);
				}
				validation.Start("CT");
				_ = EntryCT;
				validation.Start("H");
				_ = EntryH;
				validation.Start("S");
				WebCaptureCommandSettingsElement EntrySA = EntryS;
				if (EntrySA != null)
				{
					EntrySA.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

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
		public Element EntryP
		{
			get
			{
				if (mEntryP == null)
				{
					// The raw dictionary value is kept for the Element wrapper; Resolve is used
					// only to decide whether the value is a string.
					Atom atom = DictAtom["P"];
					var atom2 = Host.Resolve(atom);
					// When nothing resolves, the field stays null, so each later read queries the
					// dictionary again.
					if (atom2 != null)
					{
						if (atom2 is StringAtom)
							mEntryP = new Element(atom, Host);
						else
							mEntryP = GetElement<StreamElement>("P", true, null);
					}
				}
				return mEntryP;
			}
			set
			{
				// Branch order matters: an element holding a string atom is matched first, then a
				// StreamElement, then any other non-null element through the autodetect factory; a
				// null value falls to the last branch and clears P.
				if (value != null && value.Atom is StringAtom)
					mEntryP = SetElement("P", false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement)
					mEntryP = SetElement("P", true, null, value as StreamElement);
				else if (value != null)
					mEntryP = SetElement("P", true, ElementFactories.AutodetectFactory, value);
				else
					mEntryP = SetElement<Element>("P", false, null, null);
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
		public WebCaptureCommandSettingsElement EntryS
		{
			get { return mEntryS ?? (mEntryS = GetElement<WebCaptureCommandSettingsElement>("S", false, null)); }
			set { mEntryS = SetElement("S", false, null, value); }
		}
		#endregion

		#region Parent Objects
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing both cached elements makes the next read of P or S go back to the
			// dictionary.
			mEntryP = null;
			mEntryS = null;
		}
		#endregion
	}
}
