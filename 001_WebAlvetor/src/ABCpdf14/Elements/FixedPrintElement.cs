using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Represents a Fixed Print resource for a Print Page range in the AcroForm</summary>
	/// <remarks>
	/// TableEntryFixedPrint
	/// (Optional; PDF 1.6) A dictionary specifying constraints that the conforming reader 
	/// should observe when printing pages containing this form. The contents of 
	/// that dictionary are as specified in Table 8.71.
	/// </remarks>
	/// <seealso cref = "PrintPageRangeResourceElement"/>
	public class FixedPrintElement : Element {
		/// <summary>Matrix in user space that shall map the contents of the Rect entry specified in the widget annotation to the boundaries of the MediaBox after any necessary rotation</summary>
		/// <remarks>
		/// TableFixedPrint
		/// (Required) The dictionary type: FixedPrint
		/// (Optional) A matrix in user space that shall map the contents of the Rect entry 
		/// specified in the widget annotation to the boundaries of the MediaBox (optionally 
		/// further constrained by the CropBox) after any necessary rotation. The form’s 
		/// BBox entry is effectively ignored in this case. If this entry is absent, a matrix 
		/// that centers the page’s contents within the rotated media box will be used (that 
		/// is, a default constraint that balances the whitespace on all sides of the page). 
		/// The matrix is specified in PDF array format (see Table 8.9) as:
		/// [cos 
		/// (θ) 
		/// sin 
		/// (θ) –sin(θ) 
		/// cos 
		/// (θ) 
		/// x y], where θ is the number of degrees of counterclockwise rotation
		/// and 
		/// x and 
		/// y any desired translation in user space units of the form Matrix.
		/// </remarks>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MatrixElement mEntryMatrix;

		/// <summary>Create an FixedPrintElement</summary>
		public FixedPrintElement() {
		}
		
		/// <summary>Create an <see cref="FixedPrintElement" /> from an <see cref="Atom" /></summary>
		/// <param name="atom">Atom to reference.</param>
		/// <param name="host">IndiretObject which contains the Atom.</param>
		public FixedPrintElement(Atom atom, IndirectObject host)
			: this() {
				// Fails when the atom is not a dictionary, since Assign requires one.
				if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an <see cref="FixedPrintElement" /> from an <see cref="IndirectObject" />.</summary>
		/// <param name="obj">IndirectObject to reference.</param>
		public FixedPrintElement(IndirectObject obj)
			: this() {
				// An object that cannot be assigned is rejected here.
				if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create a FixedPrintElement that is a relation of relation.</summary>
		/// <param name="relation">Element to create a relation for.</param>
		/// <param name="options">How the objects should be created.</param>
		public FixedPrintElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				// With Default the base class decides between direct and indirect, since the
				// parameterless constructor leaves Indirect unset.
				if (options == CreationOptions.Indirect) Indirect = true;
				if (options == CreationOptions.Direct) Indirect = false;
				Create(relation.Host);
		}

        /// <summary>Assign this element to given atom</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Only a dictionary atom is accepted.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

        /// <summary>ICloneable Support</summary>
		public override Object Clone() { return Clone<FixedPrintElement>(this, Indirect);}

		/// <summary>Gets all required entries. Empty enumeration if no entries are required.</summary>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base required entries are kept; one more is added.
			base.GetRequiredEntries(entries);	// inherited required so adds to entries not replaces or clones
			entries.AddRange(new []{am.bkj(1512978064)});
		}

		/// <summary>Gets the version of an entry. The result is a best guess unless it is PdfVersion.Unknown, 
		/// which is definitive.</summary>
		/// <param name = "entry">Entry to check version for.</param>
		/// <returns/>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base class versions take priority; the entries below are consulted only when the
			// base reports Unknown.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512977176)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991810)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991402)) version = PDFVersion.PDF10;
			return version;
		}

        /// <summary>Validity check</summary>
        public override void Validate(Validation validation) {
            try {
                // A false Start skips the checks; Finish still runs in finally.
                if (!validation.Start(this)) return;		
				base.Validate(validation);
                ValidationContext = validation;

				#region entry Type==FixedPrint
				validation.Start(am.bkj(1512978064));
				var vType = EntryType;
				if (vType==null) validation.ReportMissingRequiredEntry();
				// A null type is reported as missing only, not also as a wrong value.
				if (vType!=am.bkj(1513012345) && vType!=null) validation.ReportIncorrectEntryValue(vType);
				#endregion
				
				#region entry Matrix==<<Matrix>>
				validation.Start(am.bkj(1512977176));
				var vMatrix = EntryMatrix;
				// Matrix is optional; when absent no matrix check is made.
				if (vMatrix!=null) vMatrix.Validate(validation);
				#endregion
				
				#region entry H==n
				validation.Start(am.bkj(1512991810));
				// H and V are read only so that any error the getter reports is recorded; no range
				// is enforced here.
				var vH = EntryH;
				#endregion
				
				#region entry V==n
				validation.Start(am.bkj(1512991402));
				var vV = EntryV;
				#endregion
			} catch (Exception exception) {
				// Exceptions from getters become findings on this element.
				validation.ReportException(this,exception);
			} finally {
				// Cleared before Finish so no report lands in a finished run.
				ValidationContext = null;
				validation.Finish(this);
			}
        }

		#region entries
		/// <summary>Gets or sets entry Type.</summary>
		/// <remarks>
		/// The dictionary type: FixedPrint
		/// </remarks>
		public System.String EntryType {
			get { return GetName(am.bkj(1512978064));}
			set {SetName(am.bkj(1512978064), value);}
		}

		/// <summary>Gets or sets entry Matrix.</summary>
		/// <remarks>
		/// (Optional) A matrix in user space that shall map the contents of the Rect entry
		/// specified in the widget annotation to the boundaries of the MediaBox (optionally
		/// further constrained by the CropBox) after any necessary rotation. The form’s
		/// BBox entry is effectively ignored in this case. If this entry is absent, a matrix
		/// that centers the page’s contents within the rotated media box will be used (that
		/// is, a default constraint that balances the whitespace on all sides of the page).
		/// The matrix is specified in PDF array format (see Table 8.9) as:
		/// [cos
		/// (θ)
		/// sin
		/// (θ) –sin(θ)
		/// cos
		/// (θ)
		/// x y], where θ is the number of degrees of counterclockwise rotation
		/// and
		/// x and
		/// y any desired translation in user space units of the form Matrix.
		/// </remarks>
		public MatrixElement EntryMatrix {
			// Cached after the first read; ClearCache drops it.
			get {return mEntryMatrix ?? (mEntryMatrix = GetElement<MatrixElement>(am.bkj(1512977176), false, null));}
			set {mEntryMatrix = SetElement(am.bkj(1512977176), false, null, value);}
		}

		/// <summary>Gets or sets entry H.</summary>
		/// <remarks>
		/// (Optional) An extent in user space units in the horizontal direction in which 
		/// to constrain the output. That is, the output is scaled precisely so that its width meets 
		/// but does not exceed this value. If the H constraint is 0, no scaling is applied. 
		/// (Default value: 0.)
		/// </remarks>
		public Double ? EntryH {
			// Read as a nullable double, so an absent entry gives null rather than 0.
			get { return GetReal(am.bkj(1512991810));}
			set {SetReal(am.bkj(1512991810), value);}
		}
		
		/// <summary>Gets or sets entry V.</summary>
		/// <remarks>
		/// (Optional) An extent in user space units in the vertical direction in which
		/// to constrain the output. That is, the output is scaled precisely so that its height
		/// meets but does not exceed this value. If the V constraint is 0, no scaling is applied. (Default value: 0.)
		/// </remarks>
		public Double ? EntryV {
			get { return GetReal(am.bkj(1512991402));}
			set {SetReal(am.bkj(1512991402), value);}
		}
		#endregion

        /// <summary>Clear all cached data</summary>
        public override void ClearCache() {
            base.ClearCache();
			// Only the matrix is cached here, so it is the only field reset.
			mEntryMatrix = null;
		}
	}
}
