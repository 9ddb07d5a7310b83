/*
 * Wraps a PDF dictionary holding a required real number, EntryV, and an optional array of
 * WebCaptureCommandElement items that is cached in a field. Validate first reports a missing
 * EntryV. It then validates each command in the array, with the array's ValidationContext set only
 * for that loop. Construction, binding, cloning and cache clearing follow the same rules as the
 * other element classes in these files.
 */
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements {
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
	public class WebCaptureInformationElement : Element {
		#region Public Constructors
		public WebCaptureInformationElement() {}
		public WebCaptureInformationElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public WebCaptureInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public WebCaptureInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()  {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion Public Constructors
		#region Public Overridden Methods
		/// <summary>
		/// Binding fails unless the atom is a DictAtom, and the atom and object constructors turn
		/// that failure into an ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		public override Object Clone() {
			return Clone<WebCaptureInformationElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
		// Only EntryV's key is required; EntryC may be absent.
		entries.AddRange(new String[] {am.bkj(1512991402)}); }
		/// <summary>
		/// The base answer wins when it is not None. Otherwise EntryV's and EntryC's keys give
		/// PDF10, and any other key gives None.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != PDFVersion.None)
				return version;
			if (entry == am.bkj(1512991402)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994742)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) )
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512991402));
				var entryV = EntryV;
				// EntryV is a nullable Double, so absence shows as HasValue being false; a present
				// value of 0.0 counts as present.
				if (!entryV.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512994742));
				var entryC = EntryC;
				// EntryC is optional, so a null array is skipped without a report. When it is
				// present, each non-null command is validated while this element's context is set
				// on the array, and the context is cleared again in finally.
				if (entryC != null) {
						var count = entryC.Count;
						try {
							mEntryC.ValidationContext = ValidationContext;
							for (var i=0;i<count;++i) {
								var elEntryC = entryC[i];
								if (elEntryC != null)
									elEntryC.Validate(validation);
							}
						}
						finally {
							mEntryC.ValidationContext = null;
						}
				}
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
		public Double? EntryV {
			get { return GetReal(am.bkj(1512991402)); }
			set{ SetReal(am.bkj(1512991402), value);}
		}
		public ArrayElement<WebCaptureCommandElement> EntryC {
			get {
				if (mEntryC == null)
					mEntryC = GetArrayElement<WebCaptureCommandElement>(am.bkj(1512994742), true);
				return mEntryC;
			}
			set {
				mEntryC = SetArrayElement(am.bkj(1512994742), true, false, false, null, value);
			}
		}
		#endregion Public Properties
		#region Public Override Methods
		/// <summary>
		/// Drops the cached command array so the next EntryC read re-fetches it.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryC = null;
		}
		#endregion Public Override Methods
		#region Protected Internal Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<WebCaptureCommandElement> mEntryC;
		#endregion Protected Internal Fields
		#region Internal Properties
		#endregion
	}
}
