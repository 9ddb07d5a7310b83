/*
 * Wraps a PDF dictionary of validation material: a Type name, a dictionary of
 * SignatureValidationRelatedInformationElement values, and three arrays of stream elements. Each
 * entry is a lazily cached property backed by one dictionary key through the base Element helpers.
 * Construction either wraps an existing atom or object, which must be a dictionary, or creates a
 * new object in another element's host. Validate checks Type, then validates each dictionary value
 * and each array item in turn. ValidationContext is lent to each array only while that array is
 * walked. ClearCache discards all four cached collections so they are read again.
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
	///		Represents a <c>Document Security Store</c> element.
	///	</para>
	///</summary>
	public class DocumentSecurityStoreElement : Element {
		#region statics
		#endregion
		#region object
		public DocumentSecurityStoreElement() {
			// Chained by every other constructor, so Indirect defaults to true.
			Indirect=true;
		}
		public DocumentSecurityStoreElement(Atom atom,IndirectObject host) : this() {
			// Assign fails, and this throws, when the base assignment fails or the atom is not a
			// DictAtom.
			if (!Assign(atom,host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public DocumentSecurityStoreElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// Only CreationOptions.Indirect or Direct change Indirect. Default keeps true. relation
		/// provides the host for Create and must not be null.
		/// </summary>
		public DocumentSecurityStoreElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect=true;
			}
			if (options==CreationOptions.Direct) {
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<DocumentSecurityStoreElement>(this,Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v;
			v=base.GetEntryVersion(entry);
			// The base class's version takes precedence. Each of the five listed keys then yields
			// PDF20, and anything else returns None.
			if (v!=PDFVersion.None) {
				return v;
			}
			if (entry==am.bkj(1512978064)) {
				v=PDFVersion.PDF20;
			}
			else if (entry==am.bkj(1513012846)) {
				v=PDFVersion.PDF20;
			}
			else if (entry==am.bkj(1513012836)) {
				v=PDFVersion.PDF20;
			}
			else if (entry==am.bkj(1513012848)) {
				v=PDFVersion.PDF20;
			}
			else if (entry==am.bkj(1513012812)) {
				v=PDFVersion.PDF20;
			}
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				// An early return still reaches the finally, so Finish(this) always pairs with a
				// successful or refused Start(this).
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// Needed by the arrays below, which receive this context while their items are
				// validated.
				ValidationContext=validation;
				validation.Start(am.bkj(1512978064));
				string cType=EntryType;
				// Absent Type is accepted. Only a present, different name is reported as
				// incorrect.
				if (cType!=am.bkj(1512990760) && cType!=null) {
					validation.ReportIncorrectEntryValue(cType);
				}
				validation.Start(am.bkj(1513012846));
				DictElement<SignatureValidationRelatedInformationElement> dVRI=EntryVRI;
				if (dVRI!=null) {
					// Entries with null values are skipped. Each non-null value validates itself
					// against the same Validation object.
					foreach(KeyValuePair<string,SignatureValidationRelatedInformationElement> kvPair in dVRI) {
						if (kvPair.Value!=null) {
							kvPair.Value.Validate(validation);
						}
					}
				}
				validation.Start(am.bkj(1513012836));
				ArrayElement<StreamElement> aCerts=EntryCerts;
				if (aCerts!=null) {
					// The count is taken once before the loop, and null items are skipped rather
					// than reported.
					int nCount=aCerts.Count;
					try {
						// mEntryCerts is the field the EntryCerts getter just filled, so it is
						// non-null here. The finally clears the context even if an item throws.
						mEntryCerts.ValidationContext=ValidationContext;
						for (int i=0;i<nCount;i++) {
							StreamElement sCertsi=aCerts[i];
							if (sCertsi!=null) {
								sCertsi.Validate(validation);
							}
						}
					} finally {
						mEntryCerts.ValidationContext=null;
					}
				}
				validation.Start(am.bkj(1513012848));
				ArrayElement<StreamElement> aOCSPs=EntryOCSPs;
				if (aOCSPs!=null) {
					// Same pattern as the previous array: the count is fixed, null items are
					// skipped, and the context is lent only for the loop.
					int nCount=aOCSPs.Count;
					try {
						mEntryOCSPs.ValidationContext=ValidationContext;
						for (int i=0;i<nCount;i++) {
							StreamElement sOCSPsi=aOCSPs[i];
							if (sOCSPsi!=null) {
								sOCSPsi.Validate(validation);
							}
						}
					} finally {
						mEntryOCSPs.ValidationContext=null;
					}
				}
				validation.Start(am.bkj(1513012812));
				ArrayElement<StreamElement> aCRLs=EntryCRLs;
				if (aCRLs!=null) {
					// Third array, validated identically. Any exception from any step lands in the
					// catch below, which skips the remaining entries.
					int nCount=aCRLs.Count;
					try {
						mEntryCRLs.ValidationContext=ValidationContext;
						for (int i=0;i<nCount;i++) {
							StreamElement sCRLsi=aCRLs[i];
							if (sCRLsi!=null) {
								sCRLsi.Validate(validation);
							}
						}
					} finally {
						mEntryCRLs.ValidationContext=null;
					}
				}
			} catch (Exception x) {
				// Exceptions become reports on this element instead of escaping Validate.
				validation.ReportException(this,x);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#endregion
		#region fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<SignatureValidationRelatedInformationElement> mEntryVRI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCerts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSPs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRLs;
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
		///		Returns the value of the <c>VRI</c> entry.
		///	</para>
		///</summary>
		public DictElement<SignatureValidationRelatedInformationElement> EntryVRI {
			get {
				// Cached after the first lookup. A missing entry stays null and is looked up again
				// on the next get.
				if (mEntryVRI==null) {
					mEntryVRI=GetDictElement<SignatureValidationRelatedInformationElement>(am.bkj(1513012846),false,null);
				}
				return mEntryVRI;
			}
			set {
				// The field takes whatever SetDictElement returns, so the cache follows the stored
				// value rather than the argument.
				mEntryVRI=SetDictElement<SignatureValidationRelatedInformationElement>(am.bkj(1513012846),false,null,value);
			}
		}
		///<summary>
		///	<para>
		///		Returns the value of the <c>Certs</c> entry.
		///	</para>
		///</summary>
		public ArrayElement<StreamElement> EntryCerts {
			get {
				if (mEntryCerts==null) {
					// All three arrays use identical flags and differ only in key, so they load
					// the same way.
					mEntryCerts=GetArrayElement<StreamElement>(am.bkj(1513012836),false,false,false,null);
				}
				return mEntryCerts;
			}
			set {
				// The cache is replaced by SetArrayElement's result, keeping it in step with the
				// dictionary.
				mEntryCerts=SetArrayElement<StreamElement>(am.bkj(1513012836),false,false,false,null,value);
			}
		}
		///<summary>
		///	<para>
		///		Returns the value of the <c>OCSPs</c> entry.
		///	</para>
		///</summary>
		public ArrayElement<StreamElement> EntryOCSPs {
			get {
				if (mEntryOCSPs==null) {
					mEntryOCSPs=GetArrayElement<StreamElement>(am.bkj(1513012848),false,false,false,null);
				}
				return mEntryOCSPs;
			}
			set {
				mEntryOCSPs=SetArrayElement<StreamElement>(am.bkj(1513012848),false,false,false,null,value);
			}
		}
		///<summary>
		///	<para>
		///		Returns the value of the <c>CRLs</c> entry.
		///	</para>
		///</summary>
		public ArrayElement<StreamElement> EntryCRLs {
			get {
				if (mEntryCRLs==null) {
					mEntryCRLs=GetArrayElement<StreamElement>(am.bkj(1513012812),false,false,false,null);
				}
				return mEntryCRLs;
			}
			set {
				mEntryCRLs=SetArrayElement<StreamElement>(am.bkj(1513012812),false,false,false,null,value);
			}
		}
		#endregion
		#region internal
		public override void ClearCache() {
			// Clearing all four caches makes every collection property re-read its key on the next
			// access.
			base.ClearCache();
			mEntryVRI=null;
			mEntryCerts=null;
			mEntryOCSPs=null;
			mEntryCRLs=null;
		}
		#endregion
	}
}
