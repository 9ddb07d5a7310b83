using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents a PDF Type0 function element
	/// </summary>
	public class Type0FunctionElement : FunctionElement {
		
		/// <summary>
		/// Cached wrappers for the Size, Encode and Decode arrays.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntrySize;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryEncode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryDecode;

		/// <summary>
		/// Creates a new element to use with CreateElement.
		/// </summary>
		public Type0FunctionElement() {
			Indirect=true;
		}
		/// <summary>
		/// Create an element based on a specified atom.
		/// </summary>
		/// <param name="atom">The atom to use to represent the element.</param>
		/// <param name="host">The indirect object containing this atom.</param>
		public Type0FunctionElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(SR.Element_Assignment_Failure);
		}
		/// <summary>
		/// Create an element based on a specified indirect object.
		/// </summary>
		/// <param name="obj">The object to use to represent the element.</param>
		public Type0FunctionElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(SR.Element_Assignment_Failure);
		}
		/// <summary>
		/// Create an element within the same document as the supplied element.
		/// </summary>
		/// <param name="relation">The element used to select the document.</param>
		/// <param name="options">The creation options.</param>
		public Type0FunctionElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			switch(options) {
				case CreationOptions.Indirect: Indirect=true; break;
				case CreationOptions.Direct: Indirect=false; break;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new element on the specified document.
		/// </summary>
		/// <param name="host">The document.</param>
		protected override void Create(IndirectObject host) {
			// A sampled function keeps its samples in stream data, so it is always created as a
			// stream object, never a plain dictionary.
			Assign(new StreamObject(host.Soup));
		}
		
		/// <summary>
		/// Assigns a new atom to this element.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The document that the atom comes from.</param>
		/// <returns>Whether the assignment succeeded.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assignment fails unless the object is a stream, so the atom-based constructors throw
			// for a bare dictionary.
			return base.Assign(atom,host) && Object is StreamObject;
		}
		
		/// <summary>
		/// Creates a deep copy of the element.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone() { return Element.Clone<Type0FunctionElement>(this,Indirect); }

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {"FunctionType", "Size", "BitsPerSample"});
		}
		
		/// <summary>
		/// Gets the PDFVersion(if any) associated with a particular entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The PDFVersion, 0 if not applicable.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			if (version!=0) return version;
			// Stream entries such as Length or Filter get their version from the stream element
			// when neither base class knows them.
			StreamElement stream=StreamElement;
			if (stream!=null) {
				version=stream.GetEntryVersion(entry);
				if (version!=0) return version;
			}
			switch(entry) {
				case "FunctionType": return PDFVersion.PDF10;
				case "Size": return PDFVersion.PDF10;
				case "BitsPerSample": return PDFVersion.PDF10;
				case "Order": return PDFVersion.PDF10;
				case "Encode": return PDFVersion.PDF10;
				case "Decode": return PDFVersion.PDF10;
			}
			return 0;
		}

		/// <summary>
		/// Validation.
		/// </summary>
		/// <param name="validation">The validation object.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
			
				//StreamElement
				StreamElement stream_element=StreamElement;
				if (stream_element!=null) stream_element.Validate(validation);
				// Without a stream there are no samples; this is reported under the current entry
				// context rather than a named one.
				if (stream_element==null) validation.ReportMissingRequiredEntry();

				//FunctionType
				validation.Start("FunctionType");
				int? function_type=EntryFunctionType;
				if (function_type==null) validation.ReportMissingRequiredEntry();
				// This class accepts only FunctionType 0; other types are reported, giving one
				// report per bad value.
				if (function_type!=null && function_type!=0) validation.ReportIncorrectEntryValue(function_type.ToString());
				
				//Size
				validation.Start("Size");
				IList<int> size=EntrySize;
				if (size==null) validation.ReportMissingRequiredEntry();
				if (size!=null) {
					int n=size.Count;
					try {
						mEntrySize.ValidationContext=ValidationContext;
						for(int i=0; i<n; i++) {
							int val=size[i];
							// Each dimension needs at least one sample; for example, Size [0 4]
							// reports "0".
							if (val<1) validation.ReportIncorrectEntryValue(val.ToString());
						}
					} finally { mEntrySize.ValidationContext=null; }
				}
				
				//BitsPerSample
				validation.Start("BitsPerSample");
				if (EntryBitsPerSample==null) validation.ReportMissingRequiredEntry();

				//Order
				validation.Start("Order");
				int? order=EntryOrder;
				// Lifted comparisons on a null Order are false, so an absent Order is not
				// reported.
				if (order<1) validation.ReportIncorrectEntryValue(order.ToString());
				// For example, Order 3 passes and Order 4 is reported.
				if (order>3) validation.ReportIncorrectEntryValue(order.ToString());

				//Encode
				validation.Start("Encode");
				IList<double> encode=EntryEncode;
				if (encode!=null) {
					int n=encode.Count;
					try {
						mEntryEncode.ValidationContext=ValidationContext;
						// Only the item types are checked through the context; the pair count
						// against Size is not checked.
						for(int i=0; i<n; i++) { double val=encode[i]; }
					} finally { mEntryEncode.ValidationContext=null; }
				}

				//Decode
				validation.Start("Decode");
				IList<double> decode=EntryDecode;
				if (decode!=null) {
					int n=decode.Count;
					try {
						mEntryDecode.ValidationContext=ValidationContext;
						for(int i=0; i<n; i++) { double val=decode[i]; }
					} finally { mEntryDecode.ValidationContext=null; }
				}

			} catch(Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				// Cleared even after an exception, so later reads of cached arrays do not report
				// into a finished validation.
				ValidationContext=null;
				validation.Finish(this);
			}
		}
	
		/// <summary>
		/// Returns the element's stream.
		/// </summary>
		/// <value>The element's stream.</value>
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		
		/// <summary>
		/// Gets or sets the number of input samples in each input dimension.
		/// </summary>
		/// <value>The number of input samples in each input dimension.</value>
		public IList<int> EntrySize {
			get { return mEntrySize ?? (mEntrySize=GetAtomicArrayElement<int>("Size",false,AtomicTypes.Numbers)); }
			set { mEntrySize=SetAtomicArrayElement<int>("Size",AtomicTypes.Numbers,mEntrySize,value); }
		}
		
		/// <summary>
		/// Gets or sets the number of bits used to represent each sample.
		/// </summary>
		/// <value>The number of bits used to represent each sample.</value>
		public int? EntryBitsPerSample {
			get { return GetNum("BitsPerSample"); }
			set { SetNum("BitsPerSample",value); }
		}
		
		/// <summary>
		/// Gets or sets the order of the polynomial between each sample.
		/// </summary>
		/// <value>The order of the polynomial between each sample.</value>
		public int? EntryOrder {
			get { return GetNum("Order"); }
			set { SetNum("Order",value); }
		}
		
		/// <summary>
		/// Gets or sets the mapping between each input range and the sample space.
		/// </summary>
		/// <value>The mapping between each input range and the sample space.</value>
		public IList<double> EntryEncode {
			get { return mEntryEncode ?? (mEntryEncode=GetAtomicArrayElement<double>("Encode",false,AtomicTypes.Numbers)); }
			set { mEntryEncode=SetAtomicArrayElement<double>("Encode",AtomicTypes.Numbers,mEntryEncode,value); }
		}
		
		/// <summary>
		/// Gets or sets the mapping between each output range and the sample space.
		/// </summary>
		/// <value>The mapping between each output range and the sample space.</value>
		public IList<double> EntryDecode {
			get { return mEntryDecode ?? (mEntryDecode=GetAtomicArrayElement<double>("Decode",false,AtomicTypes.Numbers)); }
			set { mEntryDecode=SetAtomicArrayElement<double>("Decode",AtomicTypes.Numbers,mEntryDecode,value); }
		}

		/// <summary>
		/// Clears the element's cache.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// All three cached arrays must be reset here; BitsPerSample and Order are read fresh
			// on each call and need no reset.
			mEntrySize=null;
			mEntryEncode=null;
			mEntryDecode=null;
		}
	}
}
