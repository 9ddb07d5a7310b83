namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Operations;

	/// <summary><para>Function dictionaries include an integer FunctionType entry, which shall be the only required entry common to all function dictionaries.</para>
	/// <para>To create new <see cref="FunctionElement"/> objects, use the<see cref="ObjectSoup.AddElement(Element)"/> method, or pass an existing Element object to the <see cref="FunctionElement"/> constructor.</para></summary>
	/// <seealso cref="Element"/>
	public class FunctionElement : Element {

		/// <summary>
		/// Lazily cached wrappers for Domain and Range; Validate uses them directly after reading
		/// the properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryDomain;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryRange;

		#region object model

		/// <summary>Initializes a new instance of the <see cref="FunctionElement"/> class.</summary>
		public FunctionElement() : base() {
		}

		/// <summary>Initializes a new instance of the <see cref="FunctionElement"/> class.</summary>
		/// <param name="atom">The underlying element data as an <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
		/// <param name="host">The <see cref="IndirectObject"/> that owns this element.</param>
		/// <exception cref="ArgumentException">Thrown when the atom does not represent a function dictionary.</exception>
		public FunctionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>Initializes a new instance of the <see cref="FunctionElement"/> class.</summary>
		/// <param name="obj">The underlying element data as an <see cref="IndirectObject"/>.</param>
		/// <exception cref="ArgumentException">Thrown when the object does not represent a function dictionary.</exception>
		public FunctionElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionElement"/> class.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element"/> from this element's ObjectSoup for related indirect objects creation management.</param>
		/// <param name="options">Controls whether a direct or indirect ObjectSoup Atom is created.</param>
		public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if(options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if(options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, IndirectObject host) {
			// A function element must wrap a dictionary; any other atom fails Assign, making the
			// constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		/// <returns>A copy of this element.</returns>
		public override Object Clone() {
			return FunctionElement.Clone<FunctionElement>(this, Indirect);
		}

		/// <summary>
		/// Adds this <see cref="FunctionElement"/>'s required entries to the intialization list.
		/// </summary>
		/// <param name="entries">A list of existing entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// FunctionType, Domain and Range are seeded as required entries, although Validate
			// reports only FunctionType and Domain when missing.
			entries.AddRange(new string[] {
				am.bkj(1513009593),
				am.bkj(1513007200),
				am.bkj(1513007229)
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != PDFVersion.Unknown) {
				return result;
			}
			// All three entries date from PDF 1.0.
			if(entry == am.bkj(1513009593)) {
				result = PDFVersion.PDF10;
			} else if(entry == am.bkj(1513007200)) {
				result = PDFVersion.PDF10;
			} else if(entry == am.bkj(1513007229)) {
				result = PDFVersion.PDF10;
			}
			return result;
		}

		/// <summary>Checks this element for conformance to a given PDF specification version.</summary>
		/// <param name="validation">A <see cref="Validation"/> object specifying PDF specification version and other vlaidation criteria.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513009593));
				int? entryFunctionType = EntryFunctionType;
				if(entryFunctionType == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513007200));
				IList<double> entryDomain = EntryDomain;
				// Domain is required for every function type, so absence is reported; its element
				// count and ordering are not checked here.
				if(entryDomain == null) {
					validation.ReportMissingRequiredEntry();
				}
				if(entryDomain != null) {
					int countEntryDomain = entryDomain.Count;
					try {
						// Reading each element under the context lets a non-numeric item be
						// reported against this entry.
						mEntryDomain.ValidationContext = ValidationContext;
						for(int indexEntryDomain = 0; indexEntryDomain < countEntryDomain; indexEntryDomain++) {
							double elementEntryDomain = entryDomain[indexEntryDomain];
						}
					} finally {
						mEntryDomain.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513007229));
				IList<double> entryRange = EntryRange;
				// Range is only required for some function types, so a missing Range is not
				// reported here.
				if(entryRange != null) {
					int countEntryRange = entryRange.Count;
					try {
						mEntryRange.ValidationContext = ValidationContext;
						for(int indexEntryRange = 0; indexEntryRange < countEntryRange; indexEntryRange++) {
							double elementEntryRange = entryRange[indexEntryRange];
						}
					} finally {
						mEntryRange.ValidationContext = null;
					}
				}
			} catch(Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		#endregion

		#region entries

		/// <summary>The function type.</summary>
		/// <remarks>Required.</remarks>
		/// <permissions>read-write</permissions>
		public int? EntryFunctionType {
			get {
				return GetNum(am.bkj(1513009593));
			}
			set {
				SetNum(am.bkj(1513009593), value);
			}
		}

		/// <summary>An array of 2 × m numbers, where m shall be the number of input values. For each i from 0 to m − 1, Domain2i shall be less than Domain2i+1 and the ith input value, xi shall lie in the interval Domain2i  ≤ xi  ≤  Domain2i+1. Input values outside the declared domain shall be clipped to the nearest boundary value.</summary>
		/// <remarks>Required.</remarks>
		/// <permissions>read-write</permissions>
		public IList<double> EntryDomain {
			get {
				if(mEntryDomain == null) {
					mEntryDomain = GetAtomicArrayElement<double>(am.bkj(1513007200), false, AtomicTypes.Numbers);
				}
				return mEntryDomain;
			}
			set {
				mEntryDomain = SetAtomicArrayElement<double>(am.bkj(1513007200), AtomicTypes.Numbers, mEntryDomain, value);
			}
		}

		/// <summary>An array of 2 × n numbers, where n shall be the number of output values. For each j from 0 to n − 1, Range2j shall be less than Range2j+1 and the jth output value yj shall lie in the interval Range2j  ≤ yj  ≤  Range2j+1. Output values outside the declared range shall be clipped to the nearest boundary value.</summary>
		/// <remarks>Required for Type 0 and Type 4 functions; optional otherwise.</remarks>
		/// <permissions>read-write</permissions>
		public IList<double> EntryRange {
			get {
				if(mEntryRange == null) {
					mEntryRange = GetAtomicArrayElement<double>(am.bkj(1513007229), false, AtomicTypes.Numbers);
				}
				return mEntryRange;
			}
			set {
				mEntryRange = SetAtomicArrayElement<double>(am.bkj(1513007229), AtomicTypes.Numbers, mEntryRange, value);
			}
		}

		#endregion

		/// <summary>Clears all internal caches for the element and all child elements.</summary>
		/// <remarks>
		/// <para>The <see cref="Element"/> class uses lazy-evaluation to access and cache its PDF entries.</para>
		/// <para>This allows PDF documents to contain cyclic references between indirect objects and circumvents scalability, performance, and reference-counting problems.</para>
		/// <para>Call this method to clear all caches once you are done retrieving your entries.</para>
		/// <para><see cref="Doc"/> will automatically do this for you.</para>
		/// </remarks>
		public override void ClearCache() {
			base.ClearCache();
			// Both array caches are cleared so later reads rebuild them from the dictionary.
			mEntryDomain = null;
			mEntryRange = null;
		}

	}
}
