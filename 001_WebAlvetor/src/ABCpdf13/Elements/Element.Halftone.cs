using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	///<summary>Type 1 halftone dictionary wrapper.</summary>
	public partial class Type1HalftoneElement: HalftoneElement {
#region object model

		///<summary>Caches the return value for <see cref='EntrySpotFunction'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySpotFunction;

		///<summary>Caches the return value for <see cref='EntryTransferFunction'/>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
#endregion
#region Construction

		/// <summary>Default constructor.</summary>
		public Type1HalftoneElement() { }

		/// <summary>Construct a new, bound element from an existing atom.</summary>
		/// <param name="atom">The existing atom.</param>
		/// <param name="host">The host object, typically the Host document.</param>
		/// <exception cref='ArgumentException'/>
		public Type1HalftoneElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the atom cannot back this element, so a failed bind throws
			// instead of leaving an unbound wrapper.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>Construct a new, bound element from an existing object.</summary>
		/// <param name="obj">The existing object.</param>
		/// <exception cref='ArgumentException'/>
		public Type1HalftoneElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>Construct a new element using fresh resources from the target host.</summary>
		/// <param name="relation">Specifies the host to which the new element is allocated.</param>
		/// <param name="options">Options.</param>
		public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the explicit Indirect and Direct options change the flag; Default keeps
			// whatever the type's constructor chose.
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// Create runs after Indirect is set, so the fresh resources are allocated in the
			// requested form.
			Create(relation.Host);
		}

		/// <summary>Creates a clone of the element.</summary>
		/// <returns>The clone.</returns>
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
#endregion
		/// <summary>
		/// The base entries are added first, then this type's own required keys, so a caller sees
		/// the full required set in one list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new [] { am.bkj(1513009504),am.bkj(1513015418),am.bkj(1513015370),am.bkj(1513015366) });
		}
		///<summary>For internal use. Determines the minimum supported PDF version of an entry.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-zero version from the base type wins, so entries shared with the base keep its
			// version and this switch covers only the halftone keys.
			PDFVersion pdfVersion=base.GetEntryVersion(entry);
			// Zero means the base does not know the entry; any other value is returned unchanged.
			if (pdfVersion!=0) return pdfVersion;
			switch (entry) {
			case "Type":
			case "HalftoneType":
			case "HalftoneName":
			case "Frequency":
			case "Angle":
			case "SpotFunction":
			case "AccurateScreens":
			case "TransferFunction":
				pdfVersion=PDFVersion.PDF10; break;
			}
			// Keys outside the switch fall through as zero, which tells the caller the entry is
			// unknown here.
			return pdfVersion;
		}
		///<summary>Validates the element and its descendants against the PDF specification.</summary>
		/// <param name='validation'>Provides the validation context and collects any errors.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be checked now, and then
				// nothing else is reported for it; the finally block still runs Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after the base check, and the finally block clears
				// it even when an entry throws.
				ValidationContext=validation;
				validation.Start(am.bkj(1512978064));
				string name;
				string entry_Type=EntryType;
				// A missing Type entry is allowed; only a present value that differs is reported.
				if (entry_Type!=am.bkj(1513008755)&&entry_Type!=null) {
					validation.ReportIncorrectEntryValue(entry_Type);
				}

				validation.Start(am.bkj(1513009504));
				string validateObject0;
				int? entry_HalftoneType=EntryHalftoneType;
				// A missing HalftoneType and a wrong one are separate reports, so an absent entry
				// never also counts as an incorrect value.
				if (entry_HalftoneType==null) validation.ReportMissingRequiredEntry();
				if (entry_HalftoneType!=null&&entry_HalftoneType.GetValueOrDefault()!=1) {
					validation.ReportIncorrectEntryValue(entry_HalftoneType.ToString());
				}

				validation.Start(am.bkj(1513015457));
				// HalftoneName is only read, so a read failure reaches the catch block; its value
				// is not checked.
				validateObject0=EntryHalftoneName;

				validation.Start(am.bkj(1513015418));
				double? entry_Frequency=EntryFrequency;
				if (entry_Frequency==null) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1513015370));
				double? entry_Angle=EntryAngle;
				if (entry_Angle==null) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1513015366));
				Element validateObject1=EntrySpotFunction;
				// Only a name is checked against the list of built-in spot functions; a function
				// object is validated through its own Validate below.
				if (validateObject1!=null&&validateObject1.Atom is NameAtom localAtom) {
					name=localAtom.Text;
					string[] spotFunctionNames={
						am.bkj(1513015359),am.bkj(1513015311),am.bkj(1513015327),
						am.bkj(1513015791),am.bkj(1513015799),
						am.bkj(1513018918),am.bkj(1513009366),
						am.bkj(1513015712),am.bkj(1513015740),am.bkj(1513015688),am.bkj(1513015684),
						am.bkj(1513015696),am.bkj(1513007882),
						am.bkj(1513015650),am.bkj(1513015677),am.bkj(1513015628),am.bkj(1513015647),
						am.bkj(1513015598),am.bkj(1513015601),
						am.bkj(1513015775),am.bkj(1513010014) };
					// The name is compared exactly against the array, so any spelling outside the
					// list is reported as an incorrect value.
					if (name!=null&&Array.IndexOf(spotFunctionNames, name)<0) {
						validation.ReportIncorrectEntryValue(name);
					}
				}

				// A name-backed element is validated here as well, after its name check.
				if (validateObject1!=null) validateObject1.Validate(validation);

				validation.Start(am.bkj(1513015381));
				// The result is discarded; reading the entry is what exposes an ill-typed value to
				// the catch block.
				_=EntryAccurateScreens;

				validation.Start(am.bkj(1513015476));
				Element validateObject2=EntryTransferFunction;
				// A transfer function given as a name must be the single name allowed here; any
				// other name is reported.
				if (validateObject2!=null&&validateObject2.Atom is NameAtom localAtom2) {
					name=localAtom2.Text;
					if (name!=am.bkj(1512983572)&&name!=null) {
						validation.ReportIncorrectEntryValue(name);
					}
				}

				if (validateObject2!=null) validateObject2.Validate(validation);
			} catch (Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				// Clearing the context before Finish keeps a later access from reporting into a
				// finished validation.
				ValidationContext=null;
				validation.Finish(this);
			}
		}
#region Object Model Properties

#region EntryHalftoneName
		/// <summary>Gets or sets the value of the <i>HalftoneName</i> entry.
		/// <pre>(Optional) A name identifying the halftone dictionary, to be used with the <o>setscreen</o> operator.
		/// If present, this name supersedes any entry with the same name in the document's catalog dictionary.
		/// A PDF writer can define new halftone names of its own.
		/// Unless specifically requested by the user, however,
		/// a conforming reader may substitute a halftone dictionary with the same name from its own resource collection.
		/// If no name is specified, the halftone dictionary becomes the device default
		/// until it is replaced by another selection operation for any of the available halftone types.</pre></summary>
		public string EntryHalftoneName {
			get { return GetString(am.bkj(1513015457)); }
			set { SetString(am.bkj(1513015457), value); }
		}
#endregion
#region EntryFrequency
		/// <summary>Gets or sets the value of the <i>Frequency</i> entry.
		/// <pre>(Required) The screen frequency, in halftone cells per inch in device space, for the current coordinate system.</pre></summary>
		public double? EntryFrequency {
			get { return GetReal(am.bkj(1513015418)); }
			set { SetReal(am.bkj(1513015418), value); }
		}
#endregion
#region EntryAngle
		/// <summary>Gets or sets the value of the <i>Angle</i> entry.
		/// <pre>(Required) The screen angle, in degrees of rotation, for the current coordinate system.</pre></summary>
		public double? EntryAngle {
			get { return GetReal(am.bkj(1513015370)); }
			set { SetReal(am.bkj(1513015370), value); }
		}
#endregion
#region EntrySpotFunction
		/// <summary>Gets or sets the value of the <i>SpotFunction</i> entry.
		/// <pre>(Required) The spot function to be used, either a built-in function name
		/// or a function object defining an arbitrary spot function.</pre></summary>
		public Element EntrySpotFunction {
			get {
				// The lookup resolves through the host once and caches the wrapper; ClearCache
				// resets it, so the dictionary is read again after an outside change.
				if (mEntrySpotFunction==null) {
					Atom atom=DictAtom[am.bkj(1513015366)];
					// The raw atom may be an indirect reference, so the type test uses the
					// resolved atom while the wrapper keeps the original atom.
					Atom resolved=Host.Resolve(atom);
				if (resolved!=null) {
					// A name is wrapped as a plain Element because it is not a function object;
					// anything else is built through the autodetect factory as a FunctionElement.
					if (resolved is NameAtom) {
						mEntrySpotFunction=new Element(atom, Host);
					} else {
						mEntrySpotFunction=GetElement<FunctionElement>(am.bkj(1513015366), false, ElementFactories.AutodetectFactory);
					}
				}
				}
				return mEntrySpotFunction;
			}
			set {
				
				// A name value is tested first, so an element holding a name is stored as a name
				// even when it is also a FunctionElement.
				if (value!=null&&value.Atom is NameAtom) {
					mEntrySpotFunction=SetElement(am.bkj(1513015366), false, ElementFactories.AutodetectFactory, value);
				} else if (value is FunctionElement) {
					mEntrySpotFunction=SetElement(am.bkj(1513015366), false, ElementFactories.AutodetectFactory, value as FunctionElement);
				} else if (value!=null) {
					mEntrySpotFunction=SetElement(am.bkj(1513015366), false, ElementFactories.AutodetectFactory, value);
				} else {
					// A null value removes the entry and leaves the cache null.
					mEntrySpotFunction=SetElement<Element>(am.bkj(1513015366), false, (Element.Factory)null, (Element)null);
				}
			}
		}
#endregion
#region EntryAccurateScreens
		/// <summary>Gets or sets the value of the <i>AccurateScreens</i> entry.
		/// <pre>(Optional; PDF 1.3) A flag specifying whether to use a special accurate-screens algorithm
		/// to select the halftone cell functions in situations where multiple functions are indicated
		/// according to the rules described above.
		/// The default is false  even if accurate screens are requested in the <st>RenderingIntent</st> entry of a high-level
		/// graphics state parameter (PDF 1.7).
		/// Using this algorithm can be very expensive in printer memory and time.</pre></summary>
		public bool? EntryAccurateScreens {
			get { return GetBool(am.bkj(1513015381)); }
			set { SetBool(am.bkj(1513015381), value); }
		}
#endregion
#region EntryTransferFunction
		/// <summary>Gets or sets the value of the <i>TransferFunction</i> entry.
		/// <pre>(Optional) A function to be used instead of the current transfer function in the graphics state
		/// when this halftone screen is in effect.
		/// This entry may be overridden by any transfer function specified in an extended graphics state.
		/// It may be a single function (which applies to all process colorants)
		/// or an array of four functions (one each for the CYMK process colorants).
		/// The name Identity may be used to represent the identity function.</pre></summary>
		public Element EntryTransferFunction {
			get {
				// Same scheme as SpotFunction: a name becomes a plain Element and any other value
				// is read as a function through the autodetect factory.
				if (mEntryTransferFunction==null) {
					Atom atom=DictAtom[am.bkj(1513015476)];
					Atom resolved=Host.Resolve(atom);
				if (resolved!=null) {
					if (resolved is NameAtom) {
						mEntryTransferFunction=new Element(atom, Host);
					} else {
						mEntryTransferFunction=GetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory);
					}
				}
				}
				return mEntryTransferFunction;
			}
			set {
				
				// Name values are stored directly; function and other elements go through the
				// autodetect factory, and null removes the entry.
				if (value!=null&&value.Atom is NameAtom) {
					mEntryTransferFunction=SetElement(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
				} else if (value is FunctionElement) {
					mEntryTransferFunction=SetElement(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value as FunctionElement);
				} else if (value!=null) {
					mEntryTransferFunction=SetElement(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryTransferFunction=SetElement<Element>(am.bkj(1513015476), false, (Element.Factory)null, (Element)null);
				}
			}
		}
#endregion

#endregion
		///<summary>Clears the internal caches.</summary>
		public override void ClearCache() {
			// Both cached wrappers are dropped so the next read rebuilds them from the dictionary.
			base.ClearCache();
			mEntrySpotFunction=null;
			mEntryTransferFunction=null;
		}
	}
}
