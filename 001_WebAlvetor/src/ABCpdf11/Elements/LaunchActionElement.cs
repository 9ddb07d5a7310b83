using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// PDF Launch Action Element
	/// </summary>
	public class LaunchActionElement : ActionElement {
#pragma warning disable 1591
		#region 'Entries'
		#region 'Fields'
		/// <summary>
		/// Cached entry wrappers are hidden from the debugger, presumably so inspecting the object
		/// does not populate them; ClearCache resets all four.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryWin;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryMac;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryUnix;
		#endregion
		#region 'Defines'
		#endregion
		#endregion
		#region 'Constructors'
		public LaunchActionElement() {
		}
		public LaunchActionElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			if (Assign(atom, host) == false) throw new ArgumentException(am.bkj(1512992882));
		}
		public LaunchActionElement(Objects.IndirectObject obj)
			: this() {
			if (Assign(obj) == false) throw new ArgumentException(am.bkj(1512992830));
		}
		public LaunchActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region 'Clone'
		public override object Clone() {
			return Clone<LaunchActionElement>(this, Indirect);
		}
		#endregion
		#region 'Entries'
		#region 'Requirements'
		/// <summary>
		/// Adds two keys to the base requirements; these are the same keys that Validate checks for
		/// a value and that GetEntryVersion reports as PDF 1.0.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512980394) });
		}
		#endregion
		#region 'Properties'
		#region 'F'
		/// <summary>
		/// PDF entry F; - 
		/// PDF1.0; Indirect
		/// </summary>
		/// <remarks>
		/// This value returns the file specification element.
		/// </remarks>
		public FileSpecificationElement EntryF {
			get {
				// The first read caches the wrapper; later reads return the cached one until
				// ClearCache runs or the setter replaces it.
				return mEntryF ?? (mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory));
			}
			set {
				// The setter stores what SetElement returns, so the cache always holds the element
				// actually written, not necessarily the value passed in.
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		#endregion
		#region 'Win'
		/// <summary>
		/// PDF entry Win; - 
		/// PDF1.0; Direct ObsolescentPDF2.0
		/// </summary>
		/// <remarks>
		/// This value returns the element.
		/// </remarks>
		public Element EntryWin {
			get {
				// Win, Mac and Unix are untyped Element wrappers, so their content is not checked
				// beyond what Element itself does.
				return mEntryWin ?? (mEntryWin = GetElement<Element>(am.bkj(1513009007), false, null));
			}
			set {
				mEntryWin = SetElement<Element>(am.bkj(1513009007), false, null, value);
			}
		}
		#endregion
		#region 'Mac'
		/// <summary>
		/// PDF entry Mac; - 
		/// PDF1.0; Indirect ObsolescentPDF2.0
		/// </summary>
		/// <remarks>
		/// This value returns the element or null if the 
		/// entry is not present.
		/// </remarks>
		public Element EntryMac {
			get {
				return mEntryMac ?? (mEntryMac = GetElement<Element>(am.bkj(1512980408), false, null));
			}
			set {
				mEntryMac = SetElement<Element>(am.bkj(1512980408), false, null, value);
			}
		}
		#endregion
		#region 'Unix'
		/// <summary>
		/// PDF entry Unix; - 
		/// PDF1.0; Indirect ObsolescentPDF2.0
		/// </summary>
		/// <remarks>
		/// This value returns the element or null if the 
		/// entry is not present.
		/// </remarks>
		public Element EntryUnix {
			get {
				return mEntryUnix ?? (mEntryUnix = GetElement<Element>(am.bkj(1512980406), false, null));
			}
			set {
				mEntryUnix = SetElement<Element>(am.bkj(1512980406), false, null, value);
			}
		}
		#endregion
		#region 'NewWindow'
		/// <summary>
		/// PDF entry NewWindow; - 
		/// PDF1.2; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the bool element or null if the 
		/// entry is not present.
		/// </remarks>
		public bool? EntryNewWindow {
			get {
				// NewWindow is not cached: each read goes to the dictionary through GetBool, so
				// ClearCache has nothing to reset for it.
				return GetBool(am.bkj(1513011178));
			}
			set {
				SetBool(am.bkj(1513011178), value);
			}
		}
		#endregion
		#endregion
		#endregion
		#region 'Version'
		/// <summary>
		/// Gets the required PDF version.
		/// </summary>
		/// <param name="entry">Required entry name.</param>
		/// <returns>Required PDF version.</returns>
		/// <remarks>
		/// PDF files are versioned using a major.minor scheme that <i>usually</i> 
		/// associates new features with the version in which the minor 
		/// number increments. Within ABCpdf PDF versions are bitflags, 
		/// which are defined in PDFVersion.
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take priority; keys not matched below leave ver at zero, so callers
			// get zero for unknown entries.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;
			if (entry == am.bkj(1512988249)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512980394)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513009007)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1512980408)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1512980406)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1513011178)) ver = PDFVersion.PDF12;
			return ver;
		}
		#endregion
		#region 'Validate'
		public override void Validate(Validation validation) {
			try {
				// A false Start skips all checks but still reaches Finish through the finally
				// block.
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512988249));
				string EntryS = this.EntryS;
				if (EntryS == null) validation.ReportMissingRequiredEntry();
				// A missing type entry is reported as missing; any other value than the one
				// expected is reported as incorrect, and never both.
				if (EntryS != am.bkj(1512993127) && EntryS != null) validation.ReportIncorrectEntryValue(EntryS);
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement EntryF = this.EntryF;
				// F is absent-tolerant here: a null file specification is not reported, only a
				// present one is validated.
				if (EntryF != null) EntryF.Validate(validation);
				validation.Start(am.bkj(1513009007));
				Element EntryWin = this.EntryWin;
				if (EntryWin != null) EntryWin.Validate(validation);
				validation.Start(am.bkj(1512980408));
				Element EntryMac = this.EntryMac;
				// Mac and Unix are only marked as seen, not validated, so their reference is
				// recorded without checking their content.
				if (EntryMac != null && ValidationContext != null) ValidationContext.Seen(EntryMac.Ref);
				validation.Start(am.bkj(1512980406));
				Element EntryUnix = this.EntryUnix;
				if (EntryUnix != null && ValidationContext != null) ValidationContext.Seen(EntryUnix.Ref);
				validation.Start(am.bkj(1513011178));
				// Reading NewWindow inside the try lets a malformed value surface as an exception
				// reported against this element.
				bool? EntryNewWindow = this.EntryNewWindow;
			} catch (Exception error) {
				validation.ReportException(this, error);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region 'ClearCache'
		/// <summary>
		/// Every cached field must be nulled here, or reads after the underlying dictionary changes
		/// would return stale wrappers.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryF = null;
			mEntryWin = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
		#endregion
#pragma warning restore 1591
	}
}
