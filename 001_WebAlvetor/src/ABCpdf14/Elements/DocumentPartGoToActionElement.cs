using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>DocumentPartGoToActionElement represents a Go To Document Part Action.</summary>
	public class DocumentPartGoToActionElement : ActionElement {
		/// <summary>Create a new, blank element.</summary>
		/// <remarks>Blank elements enable you to describe indirect objects. Use it to create a top-level
		/// container and then call Create for any child elements.
		/// This is useful when creating indirect objects, but is not desirable when creating direct objects
		/// as the object will not be associated with a host of indirect objects.</remarks>
		public DocumentPartGoToActionElement() { }

		/// <summary>Create an element of a specific type that points to an atom.</summary>
		/// <remarks>This is, in part, an internal function. ABCpdf uses it during parsing.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="atom">Initial content.</param>
		/// <param name="host">The host of indirect objects.</param>
		public DocumentPartGoToActionElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an element of a specific type that points to an IndirectObject.</summary>
		/// <remarks>Associates the element with a parent IndirectObject and
		/// encapsulates the atom of that IndirectObject.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="obj">Indirect object to use.</param>
		public DocumentPartGoToActionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create an element that is logically related to the specified element.</summary>
		/// <remarks>Use this to create a new element that can be used as part of an existing structure.
		/// The new element will be in an indirect object if the related element has an indirect host, and
		/// will be in "free space" otherwise.</remarks>
		/// <param name="relation">Item to which the new element is being added.</param>
		/// <param name="options">Forces object type, if set to something other than Default.</param>
		public DocumentPartGoToActionElement(Element relation,CreationOptions options=CreationOptions.Default) : this() { 
			if (options==CreationOptions.Indirect) Indirect=true;
			else if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>Clones the entire element, resulting in a completely independent copy, detached from any
		/// underlying objects.</summary>
		/// <remarks>You can build detached elements into PDF objects by passing them to Element.Create. Clone
		/// is useful when you have an element that you wish to embed in more than one place.</remarks>
		/// <returns>Deep copy of the element.</returns>
		public override object Clone() { return Clone<DocumentPartGoToActionElement>(this,Indirect); }

		/// <summary>
		/// Both S and DP must be present in this action.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkj(1512988249),am.bkj(1513012904)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res=base.GetEntryVersion(entry);
			if (res!=0) return res;
			// Both entries of this action need PDF 2.0 unless the base class gives a version.
			if (entry==am.bkj(1512988249)) return PDFVersion.PDF20;
			if (entry==am.bkj(1513012904)) return PDFVersion.PDF20;
			return res;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkj(1512988249));
				string entryS=EntryS;
				// A missing S is reported as missing, and a present S other than the permitted
				// name is reported as incorrect; the two reports never both fire.
				if (entryS==null) validation.ReportMissingRequiredEntry();
				if (entryS!=am.bkj(1512993101) && entryS!=null) validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1513012904));
				DocumentPartElement entryDp=EntryDp;
				// DP is required and must be an indirect reference to a document part, which is
				// then validated in turn.
				if (entryDp==null) validation.ReportMissingRequiredEntry();
				if (entryDp!=null) {
					if (entryDp.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					entryDp.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets/sets the DP entry.</summary>
		public DocumentPartElement EntryDp {
			get {
				// Cached on first read like the other entries; ClearCache resets it so the next
				// read looks up the dictionary again.
				if (mEntryDp==null) mEntryDp=GetElement<DocumentPartElement>(am.bkj(1513012904),true,null);
				return mEntryDp;
			}
			set { mEntryDp=SetElement<DocumentPartElement>(am.bkj(1513012904),true,null,value); }
		}

		/// <summary>Clears all cached results related to this element and all its children.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryDp=null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDp;
	}
}
