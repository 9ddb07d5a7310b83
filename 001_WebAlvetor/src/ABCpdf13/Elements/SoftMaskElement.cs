/*
 * Wraps a PDF dictionary holding Type, S, G, BC and TR entries, giving typed access to them,
 * reporting the PDF version for each key, and checking the dictionary when validated. Construction
 * binds the element to a dictionary atom, or creates a new object in a related element's host. G,
 * BC and TR are cached in protected fields on first read, and ClearCache discards them. Validate
 * visits Type, S, G, BC and TR in turn, announcing each key with validation.Start, and passes
 * validation down into the G element and the TR element.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Atoms;

	/// <summary>
	/// Represents a soft mask element.
	/// </summary>
	public class SoftMaskElement : Element {
		#region Construction

		/// <summary>
		/// SoftMaskElement()
		/// </summary>
		public SoftMaskElement() { }

		/// <summary>
		/// SoftMaskElement(atom, host)
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public SoftMaskElement(Atom atom, IndirectObject host)
			: this() {
			// Assign is the override below, so a non-dictionary atom also makes construction throw
			// an ArgumentException.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// SoftMaskElement(obj)
		/// </summary>
		/// <param name="obj">indirect object</param>
		public SoftMaskElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// SoftMaskElement()
		/// </summary>
		public SoftMaskElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Only the explicit Indirect and Direct options change the flag. Create then needs a
			// non-null relation, because it reads relation.Host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Assigns an atom to this element.
		/// Ensures the atom has the appropriate type.
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public override Boolean Assign(Atom atom, IndirectObject host) {
			// The type test reads the Atom bound by the base call, and it is skipped when base
			// binding fails.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone()
		/// </summary>
		public override object Clone() {
			// Passes the concrete type and the current Indirect flag to the generic clone helper.
			return Clone<SoftMaskElement>(this, Indirect);
		}

		/// <summary>
		/// GetRequiredEntries(entries)
		/// </summary>
		/// <param name="entries">entries</param>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// S and G are required. Type, BC and TR are not added, so their absence is not flagged
			// as a missing required entry.
			entries.AddRange(new String[] { am.bkj(1512988249), am.bkj(1512973970) });
		}

		/// <summary>
		/// GetEntryVersion(entry)
		/// </summary>
		/// <param name="entry">entry</param>
		public override PDFVersion GetEntryVersion(String entry) {
			// The base answer takes priority. The five local keys all map to PDF10; for example,
			// "BC" yields PDF10, while any other key stays Unknown.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;

			// SoftMask
			if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10; // Type
			else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10; // S
			else if (entry == am.bkj(1512973970)) version = PDFVersion.PDF10; // G
			else if (entry == am.bkj(1512993890)) version = PDFVersion.PDF10; // BC
			else if (entry == am.bkj(1513007404)) version = PDFVersion.PDF10; // TR

			return version;
		}

		/// <summary>
		/// Validate(validation)
		/// </summary>
		/// <param name="validation">validation</param>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so the context is cleared and
				// Finish is always paired with this Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				var type = EntryType;
				// Type is optional; only a present name other than the single accepted one is
				// reported.
				if (type != am.bkj(1512975231) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(am.bkj(1512988249));
				var s = EntryS;
				// A missing S is reported. A present S must equal one of two accepted names, and
				// any other value is reported with its text.
				if (s == null) validation.ReportMissingRequiredEntry();
				if (s != am.bkj(1513018163) && s != am.bkj(1512994597) && s != null) validation.ReportIncorrectEntryValue(s);

				validation.Start(am.bkj(1512973970));
				var g = EntryG;
				// G is required and must be an indirect object. A direct G is reported as not
				// indirect, but it is still validated.
				if (g == null) validation.ReportMissingRequiredEntry();
				if (g != null) {
					if (g.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					g.Validate(validation);
				}
				validation.Start(am.bkj(1512993890));
				var bc = EntryBC;
				if (bc != null) {
					// Reading EntryBC filled mEntryBC, which holds the context during the walk and
					// has it cleared in finally.
					int key_bc = bc.Count;
					try {
						mEntryBC.ValidationContext = ValidationContext;
						for (int i = 0; i < key_bc; i++) {
							var bc_i = bc[i];
						}
					} finally { mEntryBC.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513007404));
				var tr = EntryTR;
				// When TR is a name, it must equal the single accepted name. A function-valued TR
				// skips this test. In both cases the TR element itself is validated afterwards.
				if (tr != null && tr.Atom is NameAtom) {
					var tr_name = ((NameAtom)tr.Atom).Text;
					if (tr_name != am.bkj(1512983572) && tr_name != null) validation.ReportIncorrectEntryValue(tr_name);
				}
				if (tr != null) {
					tr.Validate(validation);
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Gets or sets the Type entry.
		/// </summary>
		public String EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		/// <summary>
		/// Gets or sets the S element.
		/// </summary>
		public String EntryS {
			get { return GetName(am.bkj(1512988249)); }
			set { SetName(am.bkj(1512988249), value); }
		}

		/// <summary>
		/// Gets or sets the 'G' entry.
		/// </summary>
		public XObjectElement EntryG {
			get {
				// AutodetectFactory picks the concrete XObject element type. The result is cached
				// until ClearCache runs.
				if (mEntryG == null) mEntryG = GetElement<XObjectElement>(am.bkj(1512973970), true, ElementFactories.AutodetectFactory);
				return mEntryG;
			}
			set { mEntryG = SetElement<XObjectElement>(am.bkj(1512973970), true, ElementFactories.AutodetectFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected XObjectElement mEntryG;

		/// <summary>
		/// Gets or sets the BC entry.
		/// </summary>
		public IList<Double> EntryBC {
			get {
				// The entry is read as an array of doubles and cached in mEntryBC.
				if (mEntryBC == null) mEntryBC = GetAtomicArrayElement<double>(am.bkj(1512993890), false, AtomicTypes.Numbers);
				return mEntryBC;
			}
			set {
				// The current cached array is handed to the helper along with the new value, and
				// the field takes whatever the helper returns.
				mEntryBC = SetAtomicArrayElement<double>(am.bkj(1512993890), AtomicTypes.Numbers, mEntryBC, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;

		/// <summary>
		/// Gets or sets the TR object. The value of this entry may be a name element or a function element.
		/// </summary>
		public Element EntryTR {
			get {
				if (mEntryTR == null) {
					// The raw entry is resolved through the host, so an indirect reference to a
					// name is still recognised as a name; the plain Element is built on the
					// unresolved atom. Anything else is read as a FunctionElement. A missing entry
					// leaves the field null, so the lookup repeats on every read.
					var ato = DictAtom[am.bkj(1513007404)];
					var res = Host.Resolve(ato);
					if (res != null) {
						if (res is NameAtom) mEntryTR = new Element(ato, Host);
						else mEntryTR = GetElement<FunctionElement>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTR;
			}
			set {
				// The order of tests matters. A name-valued element is stored as a plain Element,
				// a FunctionElement keeps its type, any other element is stored generically, and
				// null clears the entry with no factory.
				if (value != null && value.Atom is NameAtom) mEntryTR = SetElement<Element>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement) mEntryTR = SetElement<FunctionElement>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null) mEntryTR = SetElement<Element>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory, value);
				else mEntryTR = SetElement<Element>(am.bkj(1513007404), false, null, null);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTR;

		/// <summary>
		/// ClearCache()
		/// </summary>
		public override void ClearCache() {
			// Only G, BC and TR are cached; Type and S are read from the dictionary on each
			// access.
			base.ClearCache();
			mEntryG = null;
			mEntryBC = null;
			mEntryTR = null;
		}

		#endregion
		#region Internals

		private static class FactoryHolder { public static Element.Factory FunctionFactory; }

		#endregion
	}
}
