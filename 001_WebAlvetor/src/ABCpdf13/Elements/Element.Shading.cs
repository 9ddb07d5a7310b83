using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	///<summary>Type 1 shading dictionary wrapper.</summary>
	public partial class Type1ShadingElement: ShadingElement {
#region object model

		///<summary>Caches the return value for <see cref='EntryDomain'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;

		///<summary>Caches the return value for <see cref='EntryMatrix'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;

		///<summary>Caches the return value for <see cref='EntryFunction'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
#endregion
#region Construction

		/// <summary>Default constructor.</summary>
		public Type1ShadingElement() { }

		/// <summary>Construct a new, bound element from an existing atom.</summary>
		/// <param name="atom">The existing atom.</param>
		/// <param name="host">The host object, typically the Host document.</param>
		/// <exception cref='ArgumentException'/>
		public Type1ShadingElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) ) {
				throw new ArgumentException( am.bkj(1512992882) );
			}
		}

		/// <summary>Construct a new, bound element from an existing object.</summary>
		/// <param name="obj">The existing object.</param>
		/// <exception cref='ArgumentException'/>
		public Type1ShadingElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) {
				throw new ArgumentException( am.bkj(1512992830) );
			}
		}

		/// <summary>Construct a new element using fresh resources from the target host.</summary>
		/// <param name="relation">Specifies the host to which the new element is allocated.</param>
		/// <param name="options">Options.</param>
		public Type1ShadingElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() { 
			// Only the explicit Indirect or Direct option changes the flag; Default keeps the
			// constructor's setting.
			if (options==CreationOptions.Indirect) { Indirect=true; } if (options==CreationOptions.Direct) { Indirect=false; }
			Create(relation.Host);
		}

		///<summary>Creates a clone of the element.</summary>
		/// <returns>The clone.</returns>
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
#endregion
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// ShadingType and Function are required; Domain and Matrix are optional and are
			// checked only when present.
			entries.AddRange(new [] { am.bkj(1513009554),am.bkj(1513017025) });
		}
		///<summary>For internal use. Determines the minimum supported PDF version of an entry.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion pdfVersion=base.GetEntryVersion(entry);
			// The base version wins when non-zero, so this switch covers only the type 1 shading
			// keys.
			if (pdfVersion!=0) return pdfVersion;
			switch (entry) {
			case "ShadingType":
			case "Domain":
			case "Matrix":
			case "Function":
				pdfVersion=PDFVersion.PDF10; break;
			}
			return pdfVersion;
		}
		///<summary>Validates the element and its descendants against the PDF specification.</summary>
		/// <param name='validation'>Provides the validation context and collects any errors.</param>
		public override void Validate(Validation validation) {
			try {
				// A declined Start skips all checks, and the finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate( validation );
				ValidationContext = validation;
				int validateIdx;

				validation.Start(am.bkj(1513009554));
				int? entry_ShadingType=EntryShadingType;
				if (entry_ShadingType==null) validation.ReportMissingRequiredEntry();
				// ShadingType must be exactly 1; a missing value gets only the missing-entry
				// report.
				if (entry_ShadingType!=null&&entry_ShadingType.GetValueOrDefault()!=1) {
					validation.ReportIncorrectEntryValue(entry_ShadingType.ToString());
				}

				validation.Start(am.bkj(1513007200));
				IList<double> validateArray0=EntryDomain;
				// Domain is optional, so a missing array produces no report.
				if (validateArray0!=null) {
					int validateCount0=validateArray0.Count;
					// Domain must have four numbers; for example, a Domain of [0 1 0 1] has a
					// count of 4 and passes.
					if (validateCount0!=4) validation.ReportIncorrectNumberOfEntries(4,validateCount0);
					try {
						// The array context is set for the read loop so a bad element reports into
						// this validation; finally clears it.
						mEntryDomain.ValidationContext=ValidationContext;
						for (validateIdx=0;validateIdx<validateCount0;validateIdx++) {
							_=validateArray0[validateIdx];
						}
					} finally {mEntryDomain.ValidationContext=null;}
				}

				validation.Start(am.bkj(1512977176));
				IList<double> validateArray1=EntryMatrix;
				if (validateArray1!=null) {
					int validateCount1=validateArray1.Count;
					// Matrix must have six numbers; any other count is reported, and each element
					// is still read.
					if (validateCount1!=6) validation.ReportIncorrectNumberOfEntries(6,validateCount1);
					try {
						mEntryMatrix.ValidationContext=ValidationContext;
						for (validateIdx=0;validateIdx<validateCount1;validateIdx++) {
							_=validateArray1[validateIdx];
						}
					} finally {mEntryMatrix.ValidationContext=null;}
				}

				validation.Start(am.bkj(1513017025));
				// Function is read as an array of functions, so a lone function is presented the
				// same way as an array of k functions.
				ArrayElement<FunctionElement> validateArray2=EntryFunction;
				// Only absence is reported; the number of functions is not compared with the color
				// space here.
				if (validateArray2==null) validation.ReportMissingRequiredEntry();
				if (validateArray2!=null) {
					int validateCount2=validateArray2.Count;
					try {
						mEntryFunction.ValidationContext=ValidationContext;
						for (validateIdx=0;validateIdx<validateCount2;validateIdx++) {
							FunctionElement validateObject2=validateArray2[validateIdx];
							// Null slots are skipped; each present function is validated with this
							// validation context.
							if(validateObject2!=null) validateObject2.Validate(validation);
						}
					} finally {mEntryFunction.ValidationContext=null;}
				}
			} catch (Exception ex) {
				// An exception from any entry is recorded against the shading instead of reaching
				// the caller.
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
#region Object Model Properties

#region EntryDomain
		/// <summary>Gets or sets the value of the <i>Domain</i> entry.
		/// <pre>(Optional) An array of four numbers that specifies the rectangular domain
		/// of coordinates over which the color function(s) are defined.</pre></summary>
		public IList<double> EntryDomain {
			get {
				if (mEntryDomain==null) {
					mEntryDomain=GetAtomicArrayElement<double>(am.bkj(1513007200), false, AtomicTypes.Numbers);
				}
				return mEntryDomain;
			}
			set {mEntryDomain=SetAtomicArrayElement(am.bkj(1513007200), AtomicTypes.Numbers, mEntryDomain, value);}
		}
#endregion
#region EntryMatrix
		/// <summary>Gets or sets the value of the <i>Matrix</i> entry.
		/// <pre>(Optional) An array of the six numbers specifying a transformation matrix</pre></summary>
		public IList<double> EntryMatrix {
			get {
				if (mEntryMatrix==null) {
					mEntryMatrix=GetAtomicArrayElement<double>(am.bkj(1512977176), false, AtomicTypes.Numbers);
				}
				return mEntryMatrix;
			}
			set {mEntryMatrix=SetAtomicArrayElement(am.bkj(1512977176), AtomicTypes.Numbers, mEntryMatrix, value);}
		}
#endregion
#region EntryFunction
		/// <summary>Gets or sets the value of the <i>Function</i> entry.
		/// <pre>(Required) A single 2-input function or an array of k 2-input functions
		/// (where k is the number of color components in the shading dictionarys color space),
		/// used to map values from the domain into corresponding color values.</pre></summary>
		public ArrayElement<FunctionElement> EntryFunction {
			get {
				if (mEntryFunction==null) {
					// The array is built through the autodetect factory so that each slot gets the
					// matching function type; the cache lasts until ClearCache.
					mEntryFunction=GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			// The returned wrapper replaces the cache, so the next read returns the element that
			// was just set.
			set {mEntryFunction=SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);}
		}
#endregion

#endregion
		///<summary>Clears the internal caches.</summary>
		public override void ClearCache() {
			// All three caches are dropped so the next read rebuilds them from the dictionary.
			base.ClearCache();
			mEntryDomain = null;
			mEntryMatrix = null;
			mEntryFunction = null;
		}
	}
}
