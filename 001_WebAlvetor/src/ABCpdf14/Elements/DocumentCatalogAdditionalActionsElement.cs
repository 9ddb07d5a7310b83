using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Additional actions of the document catalog.</summary>
	public class DocumentCatalogAdditionalActionsElement : Element {
		/// <summary>Create a new, blank element.</summary>
		/// <remarks>Blank elements enable you to describe indirect objects. Use it to create a top-level
		/// container and then call Create for any child elements.
		/// This is useful when creating indirect objects, but is not desirable when creating direct objects
		/// as the object will not be associated with a host of indirect objects.</remarks>
		public DocumentCatalogAdditionalActionsElement() { }

		/// <summary>Create an element of a specific type that points to an atom.</summary>
		/// <remarks>This is, in part, an internal function. ABCpdf uses it during parsing.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="atom">Initial content.</param>
		/// <param name="host">The host of indirect objects.</param>
		public DocumentCatalogAdditionalActionsElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an element of a specific type that points to an IndirectObject.</summary>
		/// <remarks>Associates the element with a parent IndirectObject and
		/// encapsulates the atom of that IndirectObject.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="obj">Indirect object to use.</param>
		public DocumentCatalogAdditionalActionsElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create an element that is logically related to the specified element.</summary>
		/// <remarks>Use this to create a new element that can be used as part of an existing structure.
		/// The new element will be in an indirect object if the related element has an indirect host, and
		/// will be in "free space" otherwise.</remarks>
		/// <param name="relation">Item to which the new element is being added.</param>
		/// <param name="options">Forces object type, if set to something other than Default.</param>
		public DocumentCatalogAdditionalActionsElement(Element relation,CreationOptions options=CreationOptions.Default) : this() { 
			if (options==CreationOptions.Indirect) Indirect=true;
			else if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>This thin wrapper sets an Element to refer to a new nominal atom.</summary>
		/// <remarks>
		/// The primary purpose is to check added items.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) { return base.Assign(atom,host) && Atom is DictAtom; }

		/// <summary>Clones the entire element, resulting in a completely independent copy, detached from any
		/// underlying objects.</summary>
		/// <remarks>You can build detached elements into PDF objects by passing them to Element.Create. Clone
		/// is useful when you have an element that you wish to embed in more than one place.</remarks>
		/// <returns>Deep copy of the element.</returns>
		public override object Clone() { return Clone<DocumentCatalogAdditionalActionsElement>(this,Indirect); }

		/// <summary>
		/// All five action entries need PDF 1.4 unless the base class already gives a version.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res=base.GetEntryVersion(entry);
			if (res!=0) return res;
			if (entry==am.bkj(1513011601)) return PDFVersion.PDF14;
			if (entry==am.bkj(1513011566)) return PDFVersion.PDF14;
			if (entry==am.bkj(1513011559)) return PDFVersion.PDF14;
			if (entry==am.bkj(1513011580)) return PDFVersion.PDF14;
			if (entry==am.bkj(1512966652)) return PDFVersion.PDF14;
			return res;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				// Each Start names the entry that later reports apply to, so it must run before
				// that entry is read and checked.
				validation.Start(am.bkj(1513011601));
				// Each action entry is optional; only present actions are validated, and an absent
				// one raises no report.
				JavaScriptActionElement entryWC=EntryWC;
				if (entryWC!=null) entryWC.Validate(validation);
				validation.Start(am.bkj(1513011566));
				JavaScriptActionElement entryWS=EntryWS;
				if (entryWS!=null) entryWS.Validate(validation);
				validation.Start(am.bkj(1513011559));
				JavaScriptActionElement entryDS=EntryDS;
				if (entryDS!=null) entryDS.Validate(validation);
				validation.Start(am.bkj(1513011580));
				JavaScriptActionElement entryWP=EntryWP;
				if (entryWP!=null) entryWP.Validate(validation);
				validation.Start(am.bkj(1512966652));
				JavaScriptActionElement entryDP=EntryDP;
				if (entryDP!=null) entryDP.Validate(validation);
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets/sets the WC entry.</summary>
		public JavaScriptActionElement EntryWC {
			get {
				// Cached on first read; a null result is not cached, so an absent entry is looked
				// up again on each read.
				if (mEntryWC==null) mEntryWC=GetElement<JavaScriptActionElement>(am.bkj(1513011601),false,null);
				return mEntryWC;
			}
			// The setter writes the entry and keeps the returned element as the cache, so a later
			// get does not rebuild it.
			set { mEntryWC=SetElement<JavaScriptActionElement>(am.bkj(1513011601),false,null,value); }
		}
		/// <summary>Gets/sets the WS entry.</summary>
		public JavaScriptActionElement EntryWS {
			get {
				if (mEntryWS==null) mEntryWS=GetElement<JavaScriptActionElement>(am.bkj(1513011566),false,null);
				return mEntryWS;
			}
			set { mEntryWS=SetElement<JavaScriptActionElement>(am.bkj(1513011566),false,null,value); }
		}
		/// <summary>Gets/sets the DS entry.</summary>
		public JavaScriptActionElement EntryDS {
			get {
				if (mEntryDS==null) mEntryDS=GetElement<JavaScriptActionElement>(am.bkj(1513011559),false,null);
				return mEntryDS;
			}
			set { mEntryDS=SetElement<JavaScriptActionElement>(am.bkj(1513011559),false,null,value); }
		}
		/// <summary>Gets/sets the WP entry.</summary>
		public JavaScriptActionElement EntryWP {
			get {
				if (mEntryWP==null) mEntryWP=GetElement<JavaScriptActionElement>(am.bkj(1513011580),false,null);
				return mEntryWP;
			}
			set { mEntryWP=SetElement<JavaScriptActionElement>(am.bkj(1513011580),false,null,value); }
		}
		/// <summary>Gets/sets the DP entry.</summary>
		public JavaScriptActionElement EntryDP {
			get {
				if (mEntryDP==null) mEntryDP=GetElement<JavaScriptActionElement>(am.bkj(1512966652),false,null);
				return mEntryDP;
			}
			set { mEntryDP=SetElement<JavaScriptActionElement>(am.bkj(1512966652),false,null,value); }
		}

		/// <summary>Clears all cached results related to this element and all its children.</summary>
		public override void ClearCache() {
			// Dropping the cached children makes the next read rebuild them from the dictionary,
			// which matters after the underlying atom has changed.
			base.ClearCache();
			mEntryWC=null;
			mEntryWS=null;
			mEntryDS=null;
			mEntryWP=null;
			mEntryDP=null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDP;
	}
}
