/*
 * Wraps a web-capture source information dictionary, and Assign accepts only dictionary atoms. AU
 * can hold either a string or a URL alias dictionary, so its accessors inspect the atom and pick a
 * wrapper type. C is a cached WebCaptureCommandElement that Validate expects to be indirect. TS
 * and E are read as strings and S as an integer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class SourceInformationElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryAU;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebCaptureCommandElement mEntryC;

		public SourceInformationElement() { }
     	public SourceInformationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom not compatible with host"); }
		public SourceInformationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj not compatible"); }
		public SourceInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		/// <summary>
		/// Requires the base assignment to succeed and Atom to be a DictAtom, so the atom and
		/// object constructors throw for anything else.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Element.Clone(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { "AU" }); }
		public override PDFVersion GetEntryVersion(string entry) { PDFVersion version = base.GetEntryVersion(entry); if (version != PDFVersion.None) return version; switch (entry) { case "AU": return PDFVersion.PDF10; case "TS": return PDFVersion.PDF10; case "E": return PDFVersion.PDF10; case "S": return PDFVersion.PDF10; case "C": return PDFVersion.PDF10; default: return PDFVersion.None; } }
		public override void Validate(Validation validation) { try { if (!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				validation.Start("AU");
				Element EntryAUV = EntryAU;
				string EntryAUVS = null; if (EntryAUV != null && EntryAUV.Atom is StringAtom) EntryAUVS = ((StringAtom)(EntryAUV.Atom)).Text;
				if (EntryAUV != null && EntryAUV != null) EntryAUV.Validate(validation);
				validation.Start("TS");
				string EntryTSV = EntryTS;
				validation.Start("E");
				string EntryEV = EntryE;
				validation.Start("S");
				int? EntrySV = EntryS;
				validation.Start("C");
				WebCaptureCommandElement EntryCV = EntryC;
				// C is optional, and a null value skips the check. A present C without a Ref is
				// reported as not indirect and is still validated.
				if (EntryCV != null) { if (EntryCV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); EntryCV.Validate(validation); }
				return; } catch (Exception ex) { validation.ReportException(this, ex); return; } finally { ValidationContext = null; validation.Finish(this); } }

		/// <summary>
		/// The getter resolves AU through Host to decide its type. For a string it builds the
		/// Element from the unresolved atom a. Any other resolved value goes to GetElement as a
		/// UrlAliasElement, and a null resolution caches nothing. The setter checks value.Atom
		/// without resolving it. String atoms and other non-alias values use the autodetect
		/// factory, a UrlAliasElement is stored as that type, and null is passed straight to
		/// SetElement.
		/// </summary>
		public Element EntryAU { get { if (mEntryAU == null) { Atom a = DictAtom["AU"];	Atom r = Host.Resolve(a); if (r != null) { if (r is StringAtom) mEntryAU = new Element(a, Host); else mEntryAU = GetElement<UrlAliasElement>("AU", false); } } return mEntryAU; } set { if (value != null && value.Atom is StringAtom) mEntryAU = SetElement<Element>("AU", false, ElementFactories.AutodetectFactory, value); else if (value is UrlAliasElement) mEntryAU = SetElement<UrlAliasElement>("AU", false, null, value as UrlAliasElement); else if (value != null) mEntryAU = SetElement<Element>("AU", false, ElementFactories.AutodetectFactory, value); else mEntryAU = SetElement<Element>("AU", false, null, null); } }
		public string EntryTS { get { return GetString("TS"); } set { SetString("TS", value); } }
		public string EntryE { get { return GetString("E"); } set { SetString("E", value); } }
		public int? EntryS { get { return GetNum("S"); } set { SetNum("S", value); } }
		public WebCaptureCommandElement EntryC { get { if (mEntryC == null) mEntryC = GetElement<WebCaptureCommandElement>("C", true); return mEntryC; } set { mEntryC = SetElement<WebCaptureCommandElement>("C", true, null, value); } }
		/// <summary>
		/// Drops both cached wrappers so the AU and C getters read the dictionary again on next
		/// access.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); mEntryAU = null; mEntryC = null; }
	}
}
