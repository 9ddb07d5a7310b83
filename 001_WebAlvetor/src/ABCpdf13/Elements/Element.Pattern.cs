using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	///<summary>Type 1 pattern stream wrapper.</summary>
	public partial class Type1PatternElement: PatternElement {
#region object model

		///<summary>Caches the return value for <see cref='EntryBBox'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;

		///<summary>Caches the return value for <see cref='EntryResources'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;

		///<summary>Caches the return value for <see cref='EntryMatrix'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
#endregion
#region Construction

		/// <summary>Default constructor.</summary>
		public Type1PatternElement() {
			// A tiling pattern is a stream, so new instances default to indirect; the Direct
			// option in the relation constructor can still override this.
			Indirect=true;
		}

		/// <summary>Construct a new, bound element from an existing atom.</summary>
		/// <param name="atom">The existing atom.</param>
		/// <param name="host">The host object, typically the Host document.</param>
		/// <exception cref='ArgumentException'/>
		public Type1PatternElement(Atom atom, IndirectObject host) : this() {
			// Assign also fails when the object behind the atom is not a stream, so binding a
			// plain dictionary throws here.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>Construct a new, bound element from an existing object.</summary>
		/// <param name="obj">The existing object.</param>
		/// <exception cref='ArgumentException'/>
		public Type1PatternElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>Construct a new element using fresh resources from the target host.</summary>
		/// <param name="relation">Specifies the host to which the new element is allocated.</param>
		/// <param name="options">Options.</param>
		public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}

		///<summary>Creates a fresh atom/object combo.</summary>
		protected override void Create(IndirectObject host) {
			// The fresh object is always a stream, matching the check made in Assign.
			Assign(new StreamObject(host.Soup));
		}

		///<summary>Assigns an atom and host to the element.</summary>
		///<param name="atom">The atom to be assigned.</param>
		///<param name="host">The host to be assigned.</param>
		///<returns>True if the assign succeeds and validates.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// A successful base assign is still rejected unless the object is a StreamObject.
			return (base.Assign(atom, host) && Object is StreamObject);
		}
		///<summary>Creates a clone of the element.</summary>
		/// <returns>The clone.</returns>
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
#endregion
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new [] { am.bkj(1513009548),am.bkj(1513015576),am.bkj(1513017064),am.bkj(1512977165),am.bkj(1513017081),am.bkj(1513017077),am.bkj(1512976504) });
		}
		///<summary>For internal use. Determines the minimum supported PDF version of an entry.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion pdfVersion=base.GetEntryVersion(entry);
			// The base version is tried first, then the stream's own keys, and only then the
			// pattern keys below.
			if (pdfVersion!=0) return pdfVersion;
			StreamElement baseStreamElement=this.StreamElement;
			if (baseStreamElement!=null) {
				// Stream keys such as length or filter entries get their versions from the stream
				// wrapper, not from this switch.
				pdfVersion=baseStreamElement.GetEntryVersion(entry);
				if (pdfVersion!=0) return pdfVersion;
			}
			switch (entry) {
			case "PatternType":
			case "PaintType":
			case "TilingType":
			case "BBox":
			case "XStep":
			case "YStep":
			case "Resources":
			case "Matrix":
				pdfVersion=PDFVersion.PDF10; break;
			}
			// Zero means the entry is unknown to the base, the stream and this type.
			return pdfVersion;
		}
		///<summary>Validates the element and its descendants against the PDF specification.</summary>
		/// <param name='validation'>Provides the validation context and collects any errors.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start declines, the checks are skipped but Finish still runs in the finally
				// block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				int validateIdx;

				StreamElement baseStreamElement=this.StreamElement;
				// The stream dictionary is checked before the pattern entries, so its errors are
				// listed first.
				if (baseStreamElement!=null) {baseStreamElement.Validate(validation);}
				if (baseStreamElement==null) {
					// A pattern that has no stream is reported as missing a required entry.
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkj(1513009548));
				int? entry_PatternType=EntryPatternType;
				if (entry_PatternType==null) validation.ReportMissingRequiredEntry();
				// PatternType must be exactly 1; a missing value was reported above and is not
				// reported again as incorrect.
				if (entry_PatternType!=null&&entry_PatternType.GetValueOrDefault()!=1) {
					validation.ReportIncorrectEntryValue(entry_PatternType.ToString());
				}

				validation.Start(am.bkj(1513015576));
				int? entry_PaintType=EntryPaintType;
				// PaintType and TilingType are only checked for presence; their values are not
				// range-checked here.
				if (entry_PaintType==null) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1513017064));
				int? entry_TilingType=EntryTilingType;
				if (entry_TilingType==null) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1512977165));
				RectangleElement validateObject0=EntryBBox;
				if (validateObject0==null) validation.ReportMissingRequiredEntry();
				if (validateObject0!=null) validateObject0.Validate(validation);

				validation.Start(am.bkj(1513017081));
				double? entry_XStep=EntryXStep;
				if (entry_XStep==null) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1513017077));
				double? entry_YStep=EntryYStep;
				if (entry_YStep==null) validation.ReportMissingRequiredEntry();
				// Zero or a negative YStep is reported; XStep gets only the presence check above.
				if (entry_YStep!=null&&entry_YStep<=0) {
					validation.ReportIncorrectEntryValue(entry_YStep.ToString());
				}

				validation.Start(am.bkj(1512976504));
				ResourceElement validateObject3=EntryResources;
				if (validateObject3==null) validation.ReportMissingRequiredEntry();
				if (validateObject3!=null) validateObject3.Validate(validation);

				validation.Start(am.bkj(1512977176));
				IList<double> validateArray4=EntryMatrix;
				// Matrix is optional, so an absent array is never reported.
				if (validateArray4!=null) {
					int validateCount4=validateArray4.Count;
					// A wrong element count is reported, but each element is still read below.
					if (validateCount4!=6) validation.ReportIncorrectNumberOfEntries(6,validateCount4);
					try {
						// The array's own context is set before the read loop so read errors go to
						// this validation, and it is cleared in finally even on a throw.
						mEntryMatrix.ValidationContext=ValidationContext;
						for (validateIdx=0;validateIdx<validateCount4;validateIdx++) {
							// Each element is read only so that a non-numeric element reports
							// through the array's context.
							_=validateArray4[validateIdx];
						}
					} finally {mEntryMatrix.ValidationContext=null;}
				}
			} catch (Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
#region Object Model Properties

#region StreamElement
		///<summary>Gets the stream of the pattern.</summary>
		public StreamElement StreamElement {
			get { return GetStreamElement(); }
		}
#endregion
#region EntryPatternType
		/// <summary>Gets or sets the value of the <i>PatternType</i> entry.
		/// <pre>(Required) (PDF 1.3) A code identifying the type of pattern that
		/// this dictionary describes; must be 1 for a tiling pattern.</pre></summary>
		public int? EntryPatternType {
			get { return GetNum(am.bkj(1513009548)); }
			set { SetNum(am.bkj(1513009548), value); }
		}
#endregion
#region EntryPaintType
		/// <summary>Gets or sets the value of the <i>PaintType</i> entry.
		/// <pre>(Required) A code determining how the color of the pattern cell is to be specified:
		/// 1: Colored tiling pattern. The pattern's content stream specifies its own colors.
		/// Names of text-showing operators, operators that specify colors or invoke XObjects,
		/// and the sh operator shall not be used.
		/// 2: Uncolored tiling pattern. The content stream does not specify any color information.
		/// Instead, the entire pattern cell is painted with a separate color each time it is used.
		/// All operators that specify color or invoke XObjects shall be disallowed.</pre></summary>
		public int? EntryPaintType {
			get { return GetNum(am.bkj(1513015576)); }
			set { SetNum(am.bkj(1513015576), value); }
		}
#endregion
#region EntryTilingType
		/// <summary>Gets or sets the value of the <i>TilingType</i> entry.
		/// <pre>(Required) A code that controls adjustments
		/// to the spacing of tiles relative to the device pixel grid:
		/// 1: Constant spacing.
		/// 2: No distortion.
		/// 3: Constant spacing and faster tiling.</pre></summary>
		public int? EntryTilingType {
			get { return GetNum(am.bkj(1513017064)); }
			set { SetNum(am.bkj(1513017064), value); }
		}
#endregion
#region EntryBBox
		/// <summary>Gets or sets the value of the <i>BBox</i> entry.
		/// <pre>(Required) An array of four numbers in the pattern coordinate system
		/// giving the coordinates of the left, bottom, right, and top edges, respectively,
		/// of the pattern cell's bounding box. These boundaries are used to clip the pattern cell.</pre></summary>
		public RectangleElement EntryBBox {
			get {
				if (mEntryBBox==null) {
					// The cache is filled on first read; a missing BBox leaves it null and the
					// next read looks again.
					mEntryBBox=GetElement<RectangleElement>(am.bkj(1512977165), false, null);
				}
				return mEntryBBox;
			}
			set {mEntryBBox=SetElement(am.bkj(1512977165), false, null, value);}
		}
#endregion
#region EntryXStep
		/// <summary>Gets or sets the value of the <i>XStep</i> entry.
		/// <pre>(Required) The horizontal spacing of the pattern cells, in the pattern coordinate system.</pre></summary>
		public double? EntryXStep {
			get { return GetReal(am.bkj(1513017081)); }
			set { SetReal(am.bkj(1513017081), value); }
		}
#endregion
#region EntryYStep
		/// <summary>Gets or sets the value of the <i>YStep</i> entry.
		/// <pre>(Required) The vertical spacing of the pattern cells, in the pattern coordinate system.</pre></summary>
		public double? EntryYStep {
			get { return GetReal(am.bkj(1513017077)); }
			set { SetReal(am.bkj(1513017077), value); }
		}
#endregion
#region EntryResources
		/// <summary>Gets or sets the value of the <i>Resources</i> entry.
		/// <pre>(Required) A resource dictionary for the content stream.</pre></summary>
		public ResourceElement EntryResources {
			get {
				if (mEntryResources==null) {
					mEntryResources=GetElement<ResourceElement>(am.bkj(1512976504), false, null);
				}
				return mEntryResources;
			}
			set {mEntryResources=SetElement(am.bkj(1512976504), false, null, value);}
		}
#endregion
#region EntryMatrix
		/// <summary>Gets or sets the value of the <i>Matrix</i> entry.
		/// <pre>(Optional) A mapping from the pattern's coordinate system to the coordinate system of the context in which the pattern is used
		/// (e.g., the page on which the pattern is painted).
		/// This mapping is applied along with the pattern's own matrix (part of the dictionary of a pattern object),
		/// as will be described under pattern objects in the following sections.
		/// The default value is the identity matrix.</pre></summary>
		public IList<double> EntryMatrix {
			get {
				if (mEntryMatrix==null) {
					mEntryMatrix=GetAtomicArrayElement<double>(am.bkj(1512977176), false, AtomicTypes.Numbers);
				}
				return mEntryMatrix;
			}
			// The current cached array is passed in with the new value, and the returned wrapper
			// replaces the cache.
			set {mEntryMatrix=SetAtomicArrayElement(am.bkj(1512977176), AtomicTypes.Numbers, mEntryMatrix, value);}
		}
#endregion

#endregion
		///<summary>Clears the internal caches.</summary>
		public override void ClearCache() {
			// All three caches are dropped so the next reads reflect the current dictionary.
			base.ClearCache();
			mEntryBBox=null;
			mEntryResources=null;
			mEntryMatrix=null;
		}
	}
}
