using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>A node of the document part hierarchy.</summary>
	public class DocumentPartElement : Element {
		/// <summary>Create a new, blank element.</summary>
		/// <remarks>Blank elements enable you to describe indirect objects. Use it to create a top-level
		/// container and then call Create for any child elements.
		/// This is useful when creating indirect objects, but is not desirable when creating direct objects
		/// as the object will not be associated with a host of indirect objects.</remarks>
		public DocumentPartElement() {
			// Defaults to indirect; Parent, Start and End references are expected to be indirect
			// objects during validation.
			Indirect=true;
		}

		/// <summary>Create an element of a specific type that points to an atom.</summary>
		/// <remarks>This is, in part, an internal function. ABCpdf uses it during parsing.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="atom">Initial content.</param>
		/// <param name="host">The host of indirect objects.</param>
		public DocumentPartElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an element of a specific type that points to an IndirectObject.</summary>
		/// <remarks>Associates the element with a parent IndirectObject and
		/// encapsulates the atom of that IndirectObject.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="obj">Indirect object to use.</param>
		public DocumentPartElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create an element that is logically related to the specified element.</summary>
		/// <remarks>Use this to create a new element that can be used as part of an existing structure.
		/// The new element will be in an indirect object if the related element has an indirect host, and
		/// will be in "free space" otherwise.</remarks>
		/// <param name="relation">Item to which the new element is being added.</param>
		/// <param name="options">Forces object type, if set to something other than Default.</param>
		public DocumentPartElement(Element relation,CreationOptions options=CreationOptions.Default) : this() { 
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
		public override object Clone() { return Clone<DocumentPartElement>(this,Indirect); }

		/// <summary>
		/// This entry is added to the base list of entries the element must contain.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkj(1512976456)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res=base.GetEntryVersion(entry);
			if (res!=0) return res;
			if (entry==am.bkj(1512978064)) return PDFVersion.PDF20;
			if (entry==am.bkj(1512976456)) return PDFVersion.PDF20;
			if (entry==am.bkj(1513012963)) return PDFVersion.PDF20;
			if (entry==am.bkj(1513012988)) return PDFVersion.PDF20;
			if (entry==am.bkj(1513012936)) return PDFVersion.PDF20;
			if (entry==am.bkj(1513012934)) return PDFVersion.PDF20;
			if (entry==am.bkj(1512994759)) return PDFVersion.PDF20;
			return res;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkj(1512978064));
				string entryType=EntryType;
				if (entryType!=am.bkj(1513012956) && entryType!=null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512976456));
				DocumentPartElement entryParent=EntryParent;
				// Parent is required, so an absent one is reported, while a present one must also
				// be an indirect reference.
				if (entryParent==null) validation.ReportMissingRequiredEntry();
				if (entryParent!=null) {
					// The not-indirect report goes through ValidationContext, set just above, so
					// it has to stay after that assignment.
					if (entryParent.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					// Validating the parent walks up the hierarchy; repeat visits are ended by the
					// Start check at the top of Validate.
					entryParent.Validate(validation);
				}
				validation.Start(am.bkj(1513012963));
				ArrayElement<Element> entryDParts=EntryDParts;
				if (entryDParts!=null) {
					// The count is read once before the loop, and each item is validated as its
					// own element.
					int EntryDParts_Count=entryDParts.Count;
					try {
						// The array element shares this element's context during the loop, and the
						// finally block clears it even if an item throws.
						mEntryDParts.ValidationContext=ValidationContext;
						for (int i=0;i<EntryDParts_Count;i++) {
							Element item=entryDParts[i];
							// Null items are skipped without a report.
							if (item!=null) item.Validate(validation);
						}
					} finally {mEntryDParts.ValidationContext=null;}
				}
				validation.Start(am.bkj(1513012988));
				PageObjectElement entryStart=EntryStart;
				if (entryStart!=null) {
					if (entryStart.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					entryStart.Validate(validation);
				}
				validation.Start(am.bkj(1513012936));
				PageObjectElement entryEnd=EntryEnd;
				if (entryEnd!=null) {
					if (entryEnd.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					entryEnd.Validate(validation);
				}
				validation.Start(am.bkj(1513012934));
				Element entryDPM=EntryDPM;
				if (entryDPM!=null) entryDPM.Validate(validation);
				validation.Start(am.bkj(1512994759));
				ArrayElement<FileSpecificationElement> entryAF=EntryAF;
				if (entryAF!=null) {
					int EntryAF_Count=entryAF.Count;
					try {
						mEntryAF.ValidationContext=ValidationContext;
						for (int i=0;i<EntryAF_Count;i++) {
							FileSpecificationElement item=entryAF[i];
							if (item!=null) item.Validate(validation);
						}
					} finally {mEntryAF.ValidationContext=null;}
				}
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets/sets the Type entry.</summary>
		public string EntryType {
			get { return GetName(am.bkj(1512978064)); } 
			set { SetName(am.bkj(1512978064),value); } 
		}
		/// <summary>Gets/sets the Parent entry.</summary>
		public DocumentPartElement EntryParent {
			get {
				// The true argument passed for Parent, Start, End and DParts differs from the
				// false passed for DPM and AF.
				if (mEntryParent==null) mEntryParent=GetElement<DocumentPartElement>(am.bkj(1512976456),true,null);
				return mEntryParent;
			}
			set { mEntryParent=SetElement<DocumentPartElement>(am.bkj(1512976456),true,null,value); }
		}
		/// <summary>Gets/sets the DParts entry.</summary>
		public ArrayElement<Element> EntryDParts {
			get {
				// Items are built by the autodetect factory, so each part is typed from its own
				// content, not forced to one class.
				if (mEntryDParts==null) mEntryDParts=GetArrayElement<Element>(am.bkj(1513012963),true,false,false,ElementFactories.AutodetectFactory);
				return mEntryDParts;
			}
			set { mEntryDParts=SetArrayElement<Element>(am.bkj(1513012963),true,false,false,ElementFactories.AutodetectFactory,value); }
		}
		/// <summary>Gets/sets the Start entry.</summary>
		public PageObjectElement EntryStart {
			get {
				if (mEntryStart==null) mEntryStart=GetElement<PageObjectElement>(am.bkj(1513012988),true,null);
				return mEntryStart;
			}
			set { mEntryStart=SetElement<PageObjectElement>(am.bkj(1513012988),true,null,value); }
		}
		/// <summary>Gets/sets the End entry.</summary>
		public PageObjectElement EntryEnd {
			get {
				if (mEntryEnd==null) mEntryEnd=GetElement<PageObjectElement>(am.bkj(1513012936),true,null);
				return mEntryEnd;
			}
			set { mEntryEnd=SetElement<PageObjectElement>(am.bkj(1513012936),true,null,value); }
		}
		/// <summary>Gets/sets the DPM entry.</summary>
		public Element EntryDPM {
			get {
				if (mEntryDPM==null) mEntryDPM=GetElement<Element>(am.bkj(1513012934),false,null);
				return mEntryDPM;
			}
			set { mEntryDPM=SetElement<Element>(am.bkj(1513012934),false,null,value); }
		}
		/// <summary>Gets/sets the AF entry.</summary>
		public ArrayElement<FileSpecificationElement> EntryAF {
			get {
				if (mEntryAF==null) mEntryAF=GetArrayElement<FileSpecificationElement>(am.bkj(1512994759),false,false,false,ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set { mEntryAF=SetArrayElement<FileSpecificationElement>(am.bkj(1512994759),false,false,false,ElementFactories.FileSpecificationFactory,value); }
		}

		/// <summary>Clears all cached results related to this element and all its children.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryParent=null;
			mEntryDParts=null;
			mEntryStart=null;
			mEntryEnd=null;
			mEntryDPM=null;
			mEntryAF=null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDParts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryStart;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryEnd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDPM;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		private static class CachedFactories {
			public static Factory Primary;
			public static Factory Secondary;
		}
	}
}
