using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Concrete class for external object dictionaries.
	/// </summary>
	/// <remarks>
	/// This class is a wrapper for a PDF external object (section 4.9 of the PDF Reference Manual)
	/// </remarks>
	public class XObjectElement : Element {

		#region ivars

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF = null;

		#endregion

		#region constructors

		/// <summary>
		/// Creates a new object.
		/// </summary>
		public XObjectElement() {
			// New XObjects are indirect by default because an XObject is a stream, and streams
			// must be indirect objects.
			Indirect = true; // xobjects must be indirect
		}
		/// <summary>
		/// Wraps an existing object.
		/// </summary>
		/// <param name="atom">The atom used to construct the element.</param>
		/// <param name="host">
		/// The indirect object defining the collection to
		/// which the object belongs. When the main document body is the intended
		/// relation, the Doc's Object property may be more appropriate.
		/// </param>
		/// <exception cref="ArgumentException">If the atom is not a valid
		/// retainer for this type of entity.</exception>
		public XObjectElement(Atom atom, IndirectObject host): this() {
			if(!Assign(atom,host)) { throw new ArgumentException("Wrong atom type"); }
		}
		/// <summary>
		/// Wraps an existing object.
		/// </summary>
		/// <param name="obj">The actual indirect object described by the element.</param>
		/// <exception cref="ArgumentException">If the indirect object is not a valid
		/// retainer for this type of entity.</exception>
		public XObjectElement(IndirectObject obj): this() {
			if(!Assign(obj)) { throw new ArgumentException("Wrong host type"); }
		}
		/// <summary>
		/// Creates a new object. The host defines the collection
		/// to which the object belongs.
		/// </summary>
		/// <param name="relation">An object that's part of the Doc that will own this element.</param>
		/// <param name="options"></param>
		/// <exception cref="ArgumentException">If the element or the Doc...Object aren't indirect.</exception>
		public XObjectElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
			if(options==CreationOptions.Indirect) { Indirect = true; }
			if(options==CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host) {
			// The new object is always a stream; this satisfies the StreamObject check in Assign.
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom,IndirectObject host) {
			// Wrapping succeeds only if the host object is a stream, so a dictionary that is not a
			// stream is rejected.
			return base.Assign(atom,host) && Object is StreamObject;
		}
		#endregion

		/// <summary>
		/// Creates a copy of the object.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// <para>If the element is indirect, the result will
		/// be indirect also. The underlying atom will be
		/// shared, provided the element is not detached before
		/// the method is called.</para></remarks>
		public override object Clone() { return Element.Clone<XObjectElement>(this,Indirect); }

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if(version!=PDFVersion.PDF10 && version!=PDFVersion.None) { return version; }
			StreamElement se=StreamElement;
			if(se!=null) {
				// Entries of the underlying stream dictionary are also entries of the XObject, so
				// their versions are considered before this class's own table.
				PDFVersion streamVersion=se.GetEntryVersion(entry);
				if(streamVersion!=PDFVersion.PDF10 && streamVersion!=PDFVersion.None) { return streamVersion; }
				if(version==PDFVersion.None) { version=streamVersion; }
			}
			switch(entry) {
				case "Type": { return PDFVersion.PDF10; }
				case "AF": { return PDFVersion.PDF20; }
			}
			// An entry that neither the base, the stream nor this table knows stays None, so
			// derived classes reach their own tables.
			return version;
		}

		/// <summary>
		/// Verifies the integrity of the element.
		/// This method generally should be used in conjunction with
		/// the Audit method of the Doc class itself or a container.
		/// </summary>
		/// <param name="validation">
		/// <para>
		/// A class for recording validation issues. This method verifies
		/// only integrity of references, caches,
		/// types of inner elements, and array sizes. It does not perform deep
		/// validation, limiting itself to the element only.
		/// </para><para>
		/// The 'validation' parameter
		/// also determines whether the process should catch exceptions, and
		/// whether to abort if any issues are found. This permits
		/// doc/element<c>.Validation()</c> to be a safe test for whether the
		/// element is valid.
		/// </para>
		/// </param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext=validation;
				StreamElement se=StreamElement;
				if(se!=null) {
					se.Validate(validation);
				}
				// With no underlying stream element the entry is reported as missing; that case
				// does not stop validation of Type and AF.
				if(se==null) { validation.ReportMissingRequiredEntry();  }
				validation.Start("Type");
				string type=EntryType;
				if(type!="XObject" && type!=null) { validation.ReportIncorrectEntryValue(type); }
				validation.Start("AF");
				ArrayElement<FileSpecificationElement> af=EntryAF;
				if(af!=null) {
					int count=af.Count;
					try {
						// The array shares this element's validation context only while its items
						// are validated; the inner finally block resets it even if an item throws.
						mEntryAF.ValidationContext=ValidationContext;
						for(int i=0;i<count;i++) {
							FileSpecificationElement fs=af[i];
							// Null array slots are skipped rather than reported.
							if(fs!=null) {
								fs.Validate(validation);
							}
						}
					} finally {
						mEntryAF.ValidationContext=null;
					}
				}
			} catch(Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Gets the <see cref="StreamElement"/> which underlies this object.
		/// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		/// <summary>
		/// Gets or sets the Type entry.
		/// </summary>
		/// <remarks>
		/// The type of PDF object that this dictionary describes; must be XObject for an
		/// XObject.
		/// </remarks>
		public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type",value); }
		}
		/// <summary>
		/// Gets or sets the entry at AF
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF { 
			get { if(mEntryAF==null) {
				// Array items are built through the file specification factory, which decides the
				// concrete type for each entry.
				mEntryAF=GetArrayElement<FileSpecificationElement>("AF",false,false,false,ElementFactories.FileSpecificationFactory);
				} return mEntryAF;
			} 
			set { mEntryAF=SetArrayElement<FileSpecificationElement>("AF",false,false,false,ElementFactories.FileSpecificationFactory,value); }
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryAF=null;
		}
	}
}
