using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using System.Collections;
using System.IO;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>PDF 1.6 TABLE 9.40 3D view dictionary</summary>
	public class D3DViewElement : Element {

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC2W;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryU3DPath;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ProjectionElement mEntryP;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryO;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DBackgroundElement mEntryBG;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RenderModeElement mEntryRM;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DLightingSchemeElement mEntryLS;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DCrossSectionElement> mEntrySA;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DNodeElement> mEntryNA;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DMeasurementElement> mEntryMA;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntrySnapshot;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewParamsElement> mEntryParams;

		/// <summary>Default constructor</summary>
		public D3DViewElement () {
			// New 3D view dictionaries start as indirect objects; the relation constructor can
			// override this with CreationOptions.Direct.
			Indirect = true;
		}

		/// <summary>
		/// Wraps an existing atom without copying it, and throws if the atom cannot be assigned or
		/// is not a dictionary.
		/// </summary>
		public D3DViewElement (WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this () {
			if (!this.Assign (atom, host)) {
				throw new System.ArgumentException (am.bkj (1512992882));
			}
		}

		/// <summary>Creates an element by deep copying the indirect object provided.</summary>
		/// <param name="obj">The indirect object to be copied into the element.</param>
		public D3DViewElement (WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this () {
			if (!this.Assign (obj)) {
				throw new System.ArgumentException (am.bkj (1512992830));
			}
		}

		/// <summary>Creates an element on deep copy of the provided relation.</summary>
		/// <param name="relation">The relation to be copied into the element.</param>
		public D3DViewElement (WebAlvetor.ABCpdf14.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this () {
			// CreationOptions.Default leaves the indirect setting from the default constructor
			// unchanged, so only the two explicit options override it.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// The new dictionary is created in the same host document as the relation; none of the
			// relation's entries are read here.
			this.Create (relation.Host);
		}

		/// <summary>Redirect the element to reference the specified atom.</summary>
		/// <param name="atom">The atom to be referenced.</param>
		/// <param name="host">The host indirect object the atom might belong to.</param>
		public override bool Assign (WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) {
			// Assignment fails unless the base succeeds and the target is a dictionary, so a
			// wrapper never sits on an array or scalar.
			return base.Assign (atom, host) && this.Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}

		/// <summary>Returns the element deeply cloned.</summary>
		public override object Clone () {
			return WebAlvetor.ABCpdf14.Elements.Element.Clone (this, Indirect);
		}

		/// <summary>
		/// Adds three required keys to the base list; validation below reports a missing value only
		/// for the first of them.
		/// </summary>
		internal override void GetRequiredEntries (System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries (entries);
			entries.AddRange (new string[] {
				am.bkj (1513011925),
				am.bkj (1513011874),
				am.bkj (1513011896),
			});
		}

		/// <summary>Provides version information of the specified entry by checking versions attributes of element, which can be ElementEntryVersionPDFAttribute or ElementEntryVersionExtensionAttribute.</summary>
		/// <parm name="entry">Name of the entry for which version information is to be provided.</parm>
		/// <returns>Version information of the specified entry, None if version information is not available.</returns>
		public override PDFVersion GetEntryVersion (string entry) {
			// A version found by the base class, for example from attributes, takes priority over
			// the fixed tables below.
			PDFVersion res = base.GetEntryVersion (entry);
			if (res != PDFVersion.None) {
				return res;
			}
			// These entries are given the base PDF 1.0 version, even though the dictionary type
			// itself is a PDF 1.6 feature.
			if (entry == am.bkj (1512978064)
				|| entry == am.bkj (1513011925)
				|| entry == am.bkj (1513011850)
				|| entry == am.bkj (1513011874)
				|| entry == am.bkj (1513011896)
				|| entry == am.bkj (1513011843)
				|| entry == "P"
				|| entry == "O"
				|| entry == am.bkj (1512993865)
				|| entry == am.bkj (1513011836)) {
				return PDFVersion.PDF10;
			}
			// These entries report PDF 1.7.
			if (entry == am.bkj (1512998334)
				|| entry == am.bkj (1513011864)
				|| entry == am.bkj (1513011857)
				|| entry == am.bkj (1513011822)
				|| entry == am.bkj (1513011815)) {
				return PDFVersion.PDF17;
			}
			// These entries only exist under the Adobe extension level 3 of PDF 1.7.
			if (entry == am.bkj (1513011829)
				|| entry == am.bkj (1513011778)
				|| entry == am.bkj (1513011805)) {
				return PDFVersion.PDF17Extension3;
			}
			// Unknown keys report None, so callers treat them as having no version requirement.
			return PDFVersion.None;
		}

		public override void Validate (Validation validation) {
			try {
				// Start returning false means this element should not be validated again, for
				// example when it was already visited through another reference.
				if (!validation.Start (this)) {
					return;
				}
				base.Validate (validation);
				// The context is stored so that child arrays and indirect-object checks can report
				// against the entry currently started; it is cleared in the finally block.
				this.ValidationContext = validation;
				System.Nullable<double> numeric;
				validation.Start (am.bkj (1512978064));
				string name = this.EntryType;
				// A missing Type is allowed; only a present value with the wrong name is reported.
				if (name != am.bkj (1513011758) && name != null) {
					validation.ReportIncorrectEntryValue (name);
				}
				validation.Start (am.bkj (1513011925));
				// This is the only required-entry check in this method; other required keys from
				// GetRequiredEntries are not tested for presence here.
				if (this.EntryXN == null) {
					validation.ReportMissingRequiredEntry ();
				}
				validation.Start (am.bkj (1513011850));
				// IN is read for its type only; no value rule is applied.
				string @string = this.EntryIN;
				validation.Start (am.bkj (1513011874));
				System.Collections.Generic.IList<double> array = this.EntryC2W;
				if (array != null) {
					int arrayCount = array.Count;
					// The camera-to-world matrix must have exactly 12 numbers; any other count is
					// reported but the elements are still read.
					if (arrayCount != 12) {
						validation.ReportIncorrectNumberOfEntries (12, arrayCount);
					}
					// Reading each element with the context attached lets the array report entries
					// that are not numbers; the context is removed afterwards even if reading
					// throws.
					try {
						mEntryC2W.ValidationContext = this.ValidationContext;
						for (int arrayIndex = 0; arrayIndex < arrayCount; arrayIndex++) {
							double atomicArrayEntry = array [arrayIndex];
						}
					}
					finally {
						mEntryC2W.ValidationContext = null;
					}
				}
				validation.Start (am.bkj (1513011896));
				IList<string> atomicArrayEntries = this.EntryU3DPath;
				if (atomicArrayEntries != null) {
					int count = atomicArrayEntries.Count;
					// Each path entry is read so that non-string values are reported through the
					// attached context.
					try {
						mEntryU3DPath.ValidationContext = this.ValidationContext;
						for (int atomicArrayEntryIndex = 0; atomicArrayEntryIndex < count; atomicArrayEntryIndex++) {
							string atomicArrayEntry = atomicArrayEntries [atomicArrayEntryIndex];
						}
					}
					finally {
						mEntryU3DPath.ValidationContext = null;
					}
				}
				validation.Start (am.bkj (1513011843));
				numeric = this.EntryCO;
				// Only a present negative CO is reported; zero and missing values pass.
				switch (numeric) {
					case var potentialPatternVariable19 when potentialPatternVariable19.GetValueOrDefault () < 0d && potentialPatternVariable19.HasValue:
						validation.ReportIncorrectEntryValue (numeric.ToString ());
						break;
				}
				validation.Start (am.bkj (1512964928));
				WebAlvetor.ABCpdf14.Elements.ProjectionElement projectionEntryP = this.EntryP;
				if (projectionEntryP != null) {
					projectionEntryP.Validate (validation);
				}
				validation.Start (am.bkj (1512994265));
				WebAlvetor.ABCpdf14.Elements.FormXObjectElement xobjectEntryO = this.EntryO;
				if (xobjectEntryO != null) {
					// O must be an indirect object; a direct form XObject is reported but still
					// validated.
					if (xobjectEntryO.Ref == null && this.ValidationContext != null) {
						this.ValidationContext.ReportNotIndirectObject ();
					}
					xobjectEntryO.Validate (validation);
				}
				validation.Start (am.bkj (1512993865));
				WebAlvetor.ABCpdf14.Elements.D3DBackgroundElement d3DBGEntryBG = this.EntryBG;
				if (d3DBGEntryBG != null) {
					d3DBGEntryBG.Validate (validation);
				}
				validation.Start (am.bkj (1512998334));
				WebAlvetor.ABCpdf14.Elements.RenderModeElement renderEntryRM = this.EntryRM;
				if (renderEntryRM != null) {
					renderEntryRM.Validate (validation);
				}
				validation.Start (am.bkj (1513011864));
				WebAlvetor.ABCpdf14.Elements.D3DLightingSchemeElement lightEntryLS = this.EntryLS;
				if (lightEntryLS != null) {
					lightEntryLS.Validate (validation);
				}
				validation.Start (am.bkj (1513011857));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.D3DCrossSectionElement> arrayEntrySA = this.EntrySA;
				if (arrayEntrySA != null) {
					int arrayCount = arrayEntrySA.Count;
					try {
						mEntrySA.ValidationContext = this.ValidationContext;
						for (int arrayIndex = 0; arrayIndex < arrayCount; arrayIndex++) {
							WebAlvetor.ABCpdf14.Elements.D3DCrossSectionElement d3DSAEntrySA = arrayEntrySA [arrayIndex];
							// Null array slots are skipped rather than reported.
							if (d3DSAEntrySA != null) {
								d3DSAEntrySA.Validate (validation);
							}
						}
					}
					finally {
						mEntrySA.ValidationContext = null;
					}
				}
				validation.Start (am.bkj (1513011822));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.D3DNodeElement> arrayEntryNA = this.EntryNA;
				if (arrayEntryNA != null) {
					int arrayCount = arrayEntryNA.Count;
					try {
						mEntryNA.ValidationContext = this.ValidationContext;
						for (int arrayIndex = 0; arrayIndex < arrayCount; arrayIndex++) {
							WebAlvetor.ABCpdf14.Elements.D3DNodeElement d3DNAEntryNA = arrayEntryNA [arrayIndex];
							if (d3DNAEntryNA != null) {
								d3DNAEntryNA.Validate (validation);
							}
						}
					}
					finally {
						mEntryNA.ValidationContext = null;
					}
				}
				validation.Start (am.bkj (1513011815));
				// NR is read only so a wrong type is reported; any boolean value is accepted.
				bool? boolean = this.EntryNR;
				validation.Start (am.bkj (1513011836));
				name = this.EntryMS;
				// MS may be absent or one of two allowed names; anything else is reported.
				if (name != am.bkj (1512994750) && name != am.bkj (1512998206) && name != null) {
					validation.ReportIncorrectEntryValue (name);
				}
				validation.Start (am.bkj (1513011829));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.D3DMeasurementElement> arrayEntryMA = this.EntryMA;
				if (arrayEntryMA != null) {
					int arrayCount = arrayEntryMA.Count;
					try {
						mEntryMA.ValidationContext = this.ValidationContext;
						for (int arrayIndex = 0; arrayIndex < arrayCount; arrayIndex++) {
							WebAlvetor.ABCpdf14.Elements.D3DMeasurementElement d3DMeasurementMAEntryMA = arrayEntryMA [arrayIndex];
							if (d3DMeasurementMAEntryMA != null) {
								d3DMeasurementMAEntryMA.Validate (validation);
							}
						}
					}
					finally {
						mEntryMA.ValidationContext = null;
					}
				}
				validation.Start (am.bkj (1513011778));
				WebAlvetor.ABCpdf14.Elements.ImageXObjectElement imageEntrySnapshot = this.EntrySnapshot;
				if (imageEntrySnapshot != null) {
					// Like O, the snapshot image must be indirect; a direct one is reported and
					// then validated anyway.
					if (imageEntrySnapshot.Ref == null && this.ValidationContext != null) {
						this.ValidationContext.ReportNotIndirectObject ();
					}
					imageEntrySnapshot.Validate (validation);
				}
				validation.Start (am.bkj (1513011805));
				WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.ViewParamsElement> arrayEntryParams = this.EntryParams;
				if (arrayEntryParams != null) {
					int arrayCount = arrayEntryParams.Count;
					try {
						mEntryParams.ValidationContext = this.ValidationContext;
						for (int arrayIndex = 0; arrayIndex < arrayCount; arrayIndex++) {
							WebAlvetor.ABCpdf14.Elements.ViewParamsElement viewParamsEntryParams = arrayEntryParams [arrayIndex];
							if (viewParamsEntryParams != null) {
								viewParamsEntryParams.Validate (validation);
							}
						}
					}
					finally {
						mEntryParams.ValidationContext = null;
					}
				}
			}
			catch (Exception error) {
				validation.ReportException (this, error);
			}
			finally {
				// Clearing the context and finishing always run, so an early return or exception
				// never leaves the element in validation state.
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}

		/// <summary>Specifies the name of the type of PDF object that this dictionary describes; if present, must be D3DView.</summary>
		public string EntryType {
			get { return this.GetName (am.bkj (1512978064)); }
			set { this.SetName (am.bkj (1512978064), value); }
		}

		/// <summary>A name specifying a particular view that is defined in the 3D stream.</summary>
		public string EntryXN {
			get { return this.GetString (am.bkj (1513011925)); }
			set { this.SetString (am.bkj (1513011925), value); }
		}

		/// <summary>A text string specifying a particular view that is defined in the 3D stream.</summary>
		public string EntryIN {
			get { return this.GetString (am.bkj (1513011850)); }
			set { this.SetString (am.bkj (1513011850), value); }
		}

		/// <summary>An array of 12 numbers specifying a matrix transformation from camera space to world space.</summary>
		public System.Collections.Generic.IList<double> EntryC2W {
			get {
				// Child wrappers are created lazily on first access and cached until ClearCache.
				if (mEntryC2W == null) {
					mEntryC2W = this.GetAtomicArrayElement<double> (am.bkj (1513011874), false, AtomicTypes.Numbers);
				}
				return mEntryC2W;
			}
			// The setter writes through to the dictionary and keeps the returned wrapper as the
			// new cache.
			set { mEntryC2W = this.SetAtomicArrayElement<double> (am.bkj (1513011874), AtomicTypes.Numbers, mEntryC2W, value); }
		}

		/// <summary>A path in the 3D annotation's 3D data that would be traversed from the 3D data root to get to the node containing the camera that is centered when using this view.</summary>
		public System.Collections.Generic.IList<string> EntryU3DPath {
			get {
				if (mEntryU3DPath == null) {
					// Unlike C2W, this array is fetched with the flag set to true.
					mEntryU3DPath = this.GetAtomicArrayElement<string> (am.bkj (1513011896), true, AtomicTypes.Strings);
				}
				return mEntryU3DPath;
			}
			set { mEntryU3DPath = this.SetAtomicArrayElement<string> (am.bkj (1513011896), AtomicTypes.Strings, mEntryU3DPath, value); }
		}

		/// <summary>The distance from the center of projection to a point at which the image space would be tangent to the scene being rendered.</summary>
		public System.Nullable<double> EntryCO {
			get { return this.GetReal (am.bkj (1513011843)); }
			set { this.SetReal (am.bkj (1513011843), value); }
		}

		/// <summary>Projection dictionary that shall specify the projection properties defined in this view.</summary>
		public WebAlvetor.ABCpdf14.Elements.ProjectionElement EntryP {
			get {
				if (mEntryP == null) {
					mEntryP = this.GetElement<WebAlvetor.ABCpdf14.Elements.ProjectionElement> (am.bkj (1512964928), false, null);
				}
				return mEntryP;
			}
			set { mEntryP = this.SetElement<WebAlvetor.ABCpdf14.Elements.ProjectionElement> (am.bkj (1512964928), false, null, value); }
		}

		/// <summary>An XObject dictionary defining the XObject.</summary>
		public WebAlvetor.ABCpdf14.Elements.FormXObjectElement EntryO {
			get {
				if (mEntryO == null) {
					// O and Snapshot are fetched with the flag set to true, while the other
					// dictionary entries use false.
					mEntryO = this.GetElement<WebAlvetor.ABCpdf14.Elements.FormXObjectElement> (am.bkj (1512994265), true, null);
				}
				return mEntryO;
			}
			set { mEntryO = this.SetElement<WebAlvetor.ABCpdf14.Elements.FormXObjectElement> (am.bkj (1512994265), true, null, value); }
		}

		/// <summary>The view-specific background properties.</summary>
		public WebAlvetor.ABCpdf14.Elements.D3DBackgroundElement EntryBG {
			get {
				if (mEntryBG == null) {
					mEntryBG = this.GetElement<WebAlvetor.ABCpdf14.Elements.D3DBackgroundElement> (am.bkj (1512993865), false, null);
				}
				return mEntryBG;
			}
			set { mEntryBG = this.SetElement<WebAlvetor.ABCpdf14.Elements.D3DBackgroundElement> (am.bkj (1512993865), false, null, value); }
		}

		/// <summary>A render mode dictionary specifying the render mode properties defined in this view.</summary>
		public WebAlvetor.ABCpdf14.Elements.RenderModeElement EntryRM {
			get {
				if (mEntryRM == null) {
					mEntryRM = this.GetElement<WebAlvetor.ABCpdf14.Elements.RenderModeElement> (am.bkj (1512998334), false, null);
				}
				return mEntryRM;
			}
			set { mEntryRM = this.SetElement<WebAlvetor.ABCpdf14.Elements.RenderModeElement> (am.bkj (1512998334), false, null, value); }
		}

		/// <summary>A lighting scheme dictionary specifying the scene lighting scheme.</summary>
		public WebAlvetor.ABCpdf14.Elements.D3DLightingSchemeElement EntryLS {
			get {
				if (mEntryLS == null) {
					mEntryLS = this.GetElement<WebAlvetor.ABCpdf14.Elements.D3DLightingSchemeElement> (am.bkj (1513011864), false, null);
				}
				return mEntryLS;
			}
			set { mEntryLS = this.SetElement<WebAlvetor.ABCpdf14.Elements.D3DLightingSchemeElement> (am.bkj (1513011864), false, null, value); }
		}

		/// <summary>An array of cross section dictionaries, each of which specifies a cross section plane that is defined in this view.</summary>
		public WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.D3DCrossSectionElement> EntrySA {
			get {
				if (mEntrySA == null) {
					mEntrySA = this.GetArrayElement<WebAlvetor.ABCpdf14.Elements.D3DCrossSectionElement> (am.bkj (1513011857), false, false, false, null);
				}
				return mEntrySA;
			}
			set { mEntrySA = this.SetArrayElement<WebAlvetor.ABCpdf14.Elements.D3DCrossSectionElement> (am.bkj (1513011857), false, false, false, null, value); }
		}

		/// <summary>An array of node dictionaries, each of which specifies a scene graph node that is defined in this view.</summary>
		public WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.D3DNodeElement> EntryNA {
			get {
				if (mEntryNA == null) {
					mEntryNA = this.GetArrayElement<WebAlvetor.ABCpdf14.Elements.D3DNodeElement> (am.bkj (1513011822), false, false, false, null);
				}
				return mEntryNA;
			}
			set { mEntryNA = this.SetArrayElement<WebAlvetor.ABCpdf14.Elements.D3DNodeElement> (am.bkj (1513011822), false, false, false, null, value); }
		}

		/// <summary>Flag indicating whether any render mode dictionary shall apply to all nodes (false) or to branch nodes only (true); default value: false</summary>
		public System.Nullable<bool> EntryNR {
			get { return this.GetBool (am.bkj (1513011815)); }
			set { this.SetBool (am.bkj (1513011815), value); }
		}

		/// <summary>The view-specific measurement system; Allowable values include:
		/// "I" - the imperial systm based on inches for measuring lengths and square inches for measuring areas;
		/// "M" - the metric system based on metres for measuring lengths and square metres for measuring areas.</summary>
		public string EntryMS {
			get { return this.GetName (am.bkj (1513011836)); }
			set { this.SetName (am.bkj (1513011836), value); }
		}

		/// <summary>An array of measurement dictionaries, each of which specifies a recommended measurement to be displayed.</summary>
		public WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.D3DMeasurementElement> EntryMA {
			get {
				if (mEntryMA == null) {
					// Measurement entries use the autodetect factory, so each item can be wrapped
					// as a more specific measurement type.
					mEntryMA = this.GetArrayElement<WebAlvetor.ABCpdf14.Elements.D3DMeasurementElement> (am.bkj (1513011829), false, false, false, WebAlvetor.ABCpdf14.Elements.ElementFactories.AutodetectFactory);
				}
				return mEntryMA;
			}
			set { mEntryMA = this.SetArrayElement<WebAlvetor.ABCpdf14.Elements.D3DMeasurementElement> (am.bkj (1513011829), false, false, false, WebAlvetor.ABCpdf14.Elements.ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>An image XObject representing a snapshot of this view for use in a conforming reader's user interface.</summary>
		public WebAlvetor.ABCpdf14.Elements.ImageXObjectElement EntrySnapshot {
			get {
				if (mEntrySnapshot == null) {
					mEntrySnapshot = this.GetElement<WebAlvetor.ABCpdf14.Elements.ImageXObjectElement> (am.bkj (1513011778), true, null);
				}
				return mEntrySnapshot;
			}
			set { mEntrySnapshot = this.SetElement<WebAlvetor.ABCpdf14.Elements.ImageXObjectElement> (am.bkj (1513011778), true, null, value); }
		}

		/// <summary>An array of view parameter dictionaries, each of which specifies a preset view that a conforming reader shall provide in addition to any 3D views in the 3D stream itself.</summary>
		public WebAlvetor.ABCpdf14.Elements.ArrayElement<WebAlvetor.ABCpdf14.Elements.ViewParamsElement> EntryParams {
			get {
				if (mEntryParams == null) {
					mEntryParams = this.GetArrayElement<WebAlvetor.ABCpdf14.Elements.ViewParamsElement> (am.bkj (1513011805), false, false, false, null);
				}
				return mEntryParams;
			}
			set { mEntryParams = this.SetArrayElement<WebAlvetor.ABCpdf14.Elements.ViewParamsElement> (am.bkj (1513011805), false, false, false, null, value); }
		}

		/// <summary>Clears all cached buffered elements.</summary>
		public override void ClearCache () {
			// Every cached wrapper must be dropped here, or later reads could return stale
			// wrappers after the underlying dictionary changes.
			base.ClearCache ();
			this.mEntryC2W = null;
			this.mEntryU3DPath = null;
			this.mEntryP = null;
			this.mEntryO = null;
			this.mEntryBG = null;
			this.mEntryRM = null;
			this.mEntryLS = null;
			this.mEntrySA = null;
			this.mEntryNA = null;
			this.mEntryMA = null;
			this.mEntrySnapshot = null;
			this.mEntryParams = null;
		}
	}
}
