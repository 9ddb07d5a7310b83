/*
 * Presents an indirect-by-default dictionary with a required URL string, numeric L and F entries,
 * string CT and H entries, a P entry and a nested S element. P is the one entry whose wrapper type
 * is chosen at run time. Its getter builds a plain Element when the stored atom resolves to a
 * string and a StreamElement otherwise. Its setter picks the storage path from the value's atom or
 * class. Validate reports a missing URL, then reads each entry and recurses into P and S.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Versioning;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Interactive;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class WebCaptureCommandElement : Element
	{
		#region Instantiation / Destruction
		/// <summary>
		/// Defaults to indirect, like the watermark annotation.
		/// </summary>
		public WebCaptureCommandElement() : base() { Indirect = true; }
		public WebCaptureCommandElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidAtom);
		}
		public WebCaptureCommandElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidIndirectObject);
		}
		public WebCaptureCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Extensibility
		public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
		public override object Clone() => Clone<WebCaptureCommandElement>(this, Indirect);
		/// <summary>
		/// URL is the one entry this type adds to the required list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { Names.URL });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			switch (entry)
			{
				case Names.L: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.F: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.P: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.CT: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.URL: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.H: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.S: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
			}

			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Only URL can produce a missing-entry report here; the other entries are read,
				// and P and S also validate themselves.
				validation.Start(Names.URL); { var value = EntryURL; if (value == null) validation.ReportMissingRequiredEntry(); }
				validation.Start(Names.L); { var value = EntryL; }
				validation.Start(Names.F); { var value = EntryF; }
				validation.Start(Names.P); { var value = EntryP; if (value != null && value.Atom is StringAtom) { var s = ((StringAtom)value.Atom).Text; } value?.Validate(validation); }
				validation.Start(Names.CT); { var value = EntryCT; }
				validation.Start(Names.H); { var value = EntryH; }
				validation.Start(Names.S); { var value = EntryS; value?.Validate(validation); }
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

		#region Typed Entries
		public string EntryURL
		{ get { return GetString(Names.URL); } set { SetString(Names.URL, value); } }
		public int? EntryL
		{ get { return GetNum(Names.L); } set { SetNum(Names.L, value); } }
		public int? EntryF
		{ get { return GetNum(Names.F); } set { SetNum(Names.F, value); } }
		/// <summary>
		/// Holds either a plain Element over a string atom or a StreamElement, depending on what
		/// the stored atom resolves to.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Elements.Element mEntryP;
		public Elements.Element EntryP
		{ get { if (mEntryP == null)
			{
					// The type test uses the resolved atom, while a plain Element is built from
					// the raw atom as stored. If resolution gives null the field stays null and
					// the next read tries again.
					var atom = DictAtom[Names.P]; var resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						if (resolved is StringAtom) mEntryP = new Element(atom, Host);
						else mEntryP = GetElement<StreamElement>(Names.P, true);
					}
				}
				return mEntryP; }
			set
			{
				// Branch order matters. A string-backed value is stored through AutodetectFactory
				// with false, a StreamElement with true and no factory, and any other element
				// through AutodetectFactory with true. Null is passed with false.
				if (value != null && value.Atom is StringAtom) mEntryP = SetElement<Element>(Names.P, false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement) mEntryP = SetElement<Elements.StreamElement>(Names.P, true, null, value as StreamElement);
				else if (value != null) mEntryP = SetElement<Element>(Names.P, true, ElementFactories.AutodetectFactory, value);
				else mEntryP = SetElement<Element>(Names.P, false, null, (Element)null);
			} }
		public string EntryCT
		{ get { return GetString(Names.CT); } set { SetString(Names.CT, value); } }
		public string EntryH
		{ get { return GetString(Names.H); } set { SetString(Names.H, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebCaptureCommandSettingsElement mEntryS;
		/// <summary>
		/// Cached S child, filled on first read and replaced by the setter's return value.
		/// </summary>
		public WebCaptureCommandSettingsElement EntryS
		{ get { if (mEntryS == null) mEntryS = GetElement<WebCaptureCommandSettingsElement>(Names.S, false); return mEntryS; } set { this.mEntryS = SetElement<WebCaptureCommandSettingsElement>(Names.S, false, null, value); } }
		#endregion

		#region Cache
		/// <summary>
		/// Dropping mEntryP makes the next read decide again between string and stream.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryP = null;
			mEntryS = null;
		}
		#endregion
	}
}
