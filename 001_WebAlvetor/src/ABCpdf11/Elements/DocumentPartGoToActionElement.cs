using System;
using System.Collections.Generic;
#nullable enable

#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning restore 1591

	/// <summary>
	/// Represents a document part go to action element.
	/// </summary>
	public class DocumentPartGoToActionElement : ActionElement {
		#region Caches


		/// <summary>
		/// Cache for Dp; ClearCache must reset it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cache for the EntryDp entry.
		/// </summary>
		protected DocumentPartElement? mEntryDp;

		#endregion

		/// <summary>
		/// Creates a document part go to action element.
		/// </summary>
		public DocumentPartGoToActionElement() : base() {
		}

		/// <summary>
		/// Creates a document part go to action element from the supplied atom.
		/// </summary>
		/// <param name="atom">The atom to parse the document part go to action element from. This can either 
		/// be a dictionary atom or a reference atom to a dictionary atom.</param>
		/// <param name="host">The PDF document that the atom relates to. This is used to resolve references 
		/// for modification and can be null if no modification is required.</param>
		public DocumentPartGoToActionElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject? host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create a document part go to action from the supplied indirect object. If the indirect object 
		/// contains more than 1 object it will only be used if it is a dictionary.
		/// </summary>
		public DocumentPartGoToActionElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new copy of document part go to action relation, and inserts it into the relation's PDF document.
		/// </summary>
		/// <param name="relation">An related element that helps to define the destination of the copied non-root 
		/// objects. The element's <see cref="Element.Host" qualifyHint="false"/> property cannot be null.</param>
		public DocumentPartGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// Throws if relation is null, since Host is read without a check.
			Create(relation.Host);
		}

		/// <summary>
		/// Create a copy of the current element
		/// </summary>
		public override object Clone() {
			return Element.Clone<DocumentPartGoToActionElement>(this, Indirect);
		}

		/// <summary>
		/// Adds the S and Dp entries as required after those the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				am.bkj(1512988249),
				am.bkj(1513012904),
			});
		}

		/// <summary>
		/// Get the minimum PDF version that a named entry can be exported into PDF from.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			var res = base.GetEntryVersion(entry);
			if (res != 0)
				return res;

			// Both entries specific to this action require PDF 2.0.
			if (entry == am.bkj(1512988249))
				return PDFVersion.PDF20;

			if (entry == am.bkj(1513012904))
				return PDFVersion.PDF20;

			return 0;
		}

		/// <summary>
		/// Implements the Validate method specified in the <see cref="Element"/> object, applicable element 
		/// levels are published below.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512988249));
				{
					string? entry = EntryS;
					// S is required and must equal one accepted name; a missing value is reported
					// only as missing.
					if (entry == null)
						validation.ReportMissingRequiredEntry();
					if (entry != am.bkj(1512993101) && entry != null)
						validation.ReportIncorrectEntryValue(entry);
				}

				validation.Start(am.bkj(1513012904));
				{
					DocumentPartElement? element = EntryDp;
					// Dp is required and must be an indirect reference to a document part.
					if (element == null)
						validation.ReportMissingRequiredEntry();
					if (element != null) {
						if ((element.Ref == null) && (ValidationContext != null))
							ValidationContext.ReportNotIndirectObject();
						element.Validate(validation);
					}
				}
			} catch (Exception ex) {
				// Exceptions are reported against this element instead of propagating.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Data Accessors

		/// <summary>
		/// Required; indirect reference. An indirect object that defines the document part. 
		/// </summary>
		public DocumentPartElement? EntryDp {
			get {
				if (mEntryDp == null) {
					// True marks Dp as an indirect reference; a null result is not cached.
					mEntryDp = GetElement<DocumentPartElement>(am.bkj(1513012904), true, null);
				}
				return mEntryDp;
			}
			set {
				mEntryDp = SetElement<DocumentPartElement>(am.bkj(1513012904), true, null, value);
			}
		}
		#endregion

		/// <summary>
		/// Clears cached properties held in the element. This is useful when sharing elements 
		/// between PDF documents, passing from one PDF document to another. A call to the 
		/// method has the potential to impact performance, so it should be used sparingly.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Drops the cached part so the next read reloads it.
			this.mEntryDp = null;
		}
	}
}
