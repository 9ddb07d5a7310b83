/*
 * Narrows the content-set element to a single allowed EntryS name and adds two uncached string
 * entries, EntryT and EntryTID. Each override calls the content-set version first, so a page set
 * is checked against the base rules and then against these. Neither new string is required, and
 * Validate only reads them.
 */
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements {
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
	public class WebCapturePageSetElement : WebCaptureContentSetElement {
		#region Public Constructors
		public WebCapturePageSetElement() {}
		public WebCapturePageSetElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public WebCapturePageSetElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public WebCapturePageSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()  {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion Public Constructors
		#region Public Overridden Methods
		public override Object Clone() {
			return Clone<WebCapturePageSetElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
		// Appends EntryS's key after the base's required keys; EntryT and EntryTID stay optional.
		entries.AddRange(new String[] {am.bkj(1512988249)}); }
		/// <summary>
		/// Returns the content-set version when it is not None. Only otherwise do EntryS, EntryT
		/// and EntryTID map to PDF10, and other keys give None.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != PDFVersion.None)
				return version;
			if (entry == am.bkj(1512988249)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512991442)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513013845)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) )
					return;
				base.Validate(validation);
				// Set after the base call because the base Validate clears ValidationContext in
				// its finally block.
				ValidationContext = validation;
				validation.Start(am.bkj(1512988249));
				var entryS = EntryS;
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				// One name is allowed here, a narrower rule than the base's two. Null is excluded
				// because it was already reported as missing just above.
				if (entryS != am.bkj(1513009214) && entryS != null)
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1512991442));
				// Reading EntryT and EntryTID inside the try means any exception they throw is
				// reported against this element by the catch below.
				var entryT = EntryT;
				validation.Start(am.bkj(1513013845));
				var entryTID = EntryTID;
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion Public Overridden Methods
		#region Public Properties
		public String EntryT {
			get { return GetString(am.bkj(1512991442)); }
			set{ SetString(am.bkj(1512991442), value);}
		}
		public String EntryTID {
			get { return GetString(am.bkj(1513013845)); }
			set{ SetString(am.bkj(1513013845), value);}
		}
		#endregion Public Properties
		#region Public Override Methods
		/// <summary>
		/// No fields are cached here, since EntryT and EntryTID read the dictionary on each get;
		/// only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion Public Override Methods
		#region Protected Internal Fields
		#endregion Protected Internal Fields
		#region Internal Properties
		#endregion
	}
}
