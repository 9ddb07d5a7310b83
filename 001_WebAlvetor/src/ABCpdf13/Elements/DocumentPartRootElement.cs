/*
 * Exposes a PDF dictionary element through typed, lazily cached properties, each reading or
 * writing one dictionary key through the base Element helpers. The constructors either wrap an
 * existing atom or indirect object, rejecting anything that is not a dictionary, or create a new
 * object in the host of another element. GetEntryVersion and GetRequiredEntries add this type's
 * keys to the base answers. Validate walks the entries in a fixed order and reports each problem
 * to the Validation object. It descends into the nested root-node element. ClearCache drops the
 * cached property values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Xml;
namespace WebAlvetor.ABCpdf13.Elements {
	///<summary>
	///	<para>
	///		Represents a <c>Document Part Root Node</c> element.
	///	</para>
	///</summary>
	public class DocumentPartRootElement : Element {
		#region statics
		#endregion
		#region object
		/// <summary>
		/// Every other constructor chains here, so Indirect starts as true unless
		/// CreationOptions.Direct later turns it off.
		/// </summary>
		public DocumentPartRootElement() {
			Indirect=true;
		}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the pair, for example when the atom is not
		/// a dictionary.
		/// </summary>
		public DocumentPartRootElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public DocumentPartRootElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// CreationOptions.Default leaves Indirect at true from the chained constructor. Only the
		/// host of relation is used, so relation must not be null.
		/// </summary>
		public DocumentPartRootElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom,IndirectObject host) {
			// The && short-circuits, so the dictionary check runs only after the base assignment
			// has succeeded and set Atom.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<DocumentPartRootElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Adds one key, the one that EntryDPartRootNode reads, after the base class's required
			// keys.
			entries.AddRange(new string[]{am.bkj(1513012897)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v;
			v=base.GetEntryVersion(entry);
			// A version known to the base class wins. Otherwise each of the four keys maps to
			// PDF20. Any other key falls through with v still None, so an unknown "Foo" returns
			// PDFVersion.None.
			if (v!=PDFVersion.None) {
				return v;
			}
			if (entry==am.bkj(1512978064)) {
				v=PDFVersion.PDF20;
			}
			else if (entry==am.bkj(1513012897)) {
				v=PDFVersion.PDF20;
			}
			else if (entry==am.bkj(1513012917)) {
				v=PDFVersion.PDF20;
			}
			else if (entry==am.bkj(1513012891)) {
				v=PDFVersion.PDF20;
			}
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					// Returning here still runs the outer finally, so Finish(this) is called for
					// every Start(this).
					return;
				}
				base.Validate(validation);
				// Set so that ReportNotIndirectObject and the array's context below report into
				// this validation. The outer finally clears it again.
				ValidationContext=validation;
				validation.Start(am.bkj(1512978064));
				string cType=EntryType;
				// A missing Type (null) passes, and only a present name that differs is reported.
				if (cType!=am.bkj(1512991182) && cType!=null) {
					validation.ReportIncorrectEntryValue(cType);
				}
				validation.Start(am.bkj(1513012897));
				DocumentPartElement oNode=EntryDPartRootNode;
				if (oNode==null) {
					validation.ReportMissingRequiredEntry();
				}
				if (oNode!=null) {
					// A null Ref means the root node is stored inline rather than as an indirect
					// object.
					if (oNode.Ref==null) {
						ValidationContext?.ReportNotIndirectObject();
					}
					oNode.Validate(validation);
				}
				validation.Start(am.bkj(1513012917));
				int? iRecordLevel=EntryRecordLevel;
				validation.Start(am.bkj(1513012891));
				IList<string> aNodeNameList=EntryNodeNameList;
				if (aNodeNameList!=null) {
					int nCount=aNodeNameList.Count;
					try {
						mEntryNodeNameList.ValidationContext=ValidationContext;
						for (int i=0;i<nCount;i++) {
							string sNodeNameListi=aNodeNameList[i];
						}
					} finally {
						// Resets the array's context even if reading an item throws.
						mEntryNodeNameList.ValidationContext=null;
					}
				}
			} catch (Exception x) {
				// Exceptions are reported against this element rather than propagated, and any
				// checks after the failing one are skipped.
				validation.ReportException(this,x);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#endregion
		#region fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDPartRootNode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryNodeNameList;
		#endregion
		#region interfaces
		#endregion
		#region properties
		///<summary>
		///	<para>
		///		Returns the value of the <c>Type</c> entry.
		///	</para>
		///</summary>
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064),value);
			}
		}
		///<summary>
		///	<para>
		///		Returns the value of the <c>DPartRootNode</c> entry.
		///	</para>
		///</summary>
		public DocumentPartElement EntryDPartRootNode {
			get {
				// The result is cached. An absent entry leaves the field null, so each get repeats
				// the lookup.
				if (mEntryDPartRootNode==null) {
					mEntryDPartRootNode=GetElement<DocumentPartElement>(am.bkj(1513012897),true,null);
				}
				return mEntryDPartRootNode;
			}
			set {
				mEntryDPartRootNode=SetElement<DocumentPartElement>(am.bkj(1513012897),true,null,value);
			}
		}
		///<summary>
		///	<para>
		///		Returns the value of the <c>RecordLevel</c> entry.
		///	</para>
		///</summary>
		public int? EntryRecordLevel {
			get {
				return GetNum(am.bkj(1513012917));
			}
			set {
				SetNum(am.bkj(1513012917),value);
			}
		}
		///<summary>
		///	<para>
		///		Returns the value of the <c>NodeNameList</c> entry.
		///	</para>
		///</summary>
		public IList<string> EntryNodeNameList {
			get {
				if (mEntryNodeNameList==null) {
					mEntryNodeNameList=GetAtomicArrayElement<string>(am.bkj(1513012891),false,AtomicTypes.Names);
				}
				return mEntryNodeNameList;
			}
			set {
				mEntryNodeNameList=SetAtomicArrayElement<string>(am.bkj(1513012891),AtomicTypes.Names,mEntryNodeNameList,value);
			}
		}
		#endregion
		#region internal
		public override void ClearCache() {
			base.ClearCache();
			// Nulling the caches forces the next property get to re-read the dictionary.
			mEntryDPartRootNode=null;
			mEntryNodeNameList=null;
		}
		#endregion
	}
}
