namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	#region -- Class: Type7ShadingElement ---------------------------------------------
	/// <summary>
	/// Element for a shading dictionary whose ShadingType must be 7. It is always backed by a
	/// stream object; assignment to anything else fails.
	/// </summary>
	public class Type7ShadingElement : ShadingElement {

		#region -- Fields ---------------------------------------------------

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		#endregion
		
		#region -- Construction and Cloning --------------------------------

		/// <summary>
		/// Create a new element.
		/// </summary>
		public Type7ShadingElement() {
			// New shading elements default to indirect, so the options constructor only changes
			// this for an explicit Direct request.
			Indirect = true;
		}
		/// <summary>
		/// Create element from token.
		/// </summary>
		/// <param name="atom">Atom element is to be created from</param>
		/// <param name="host">Host object to be referenced</param>
		public Type7ShadingElement(Atom atom, IndirectObject host)
			: this() {
			// Assign returns false when the atom does not resolve to a stream object, which turns
			// into an exception here.
			if(!Assign(atom, host))
			throw new ArgumentException(Local.I18N("soup:E1A0546C") /* "Cannot create element" */);
		}
		/// <summary>
		/// Create an element for an indirect object.
		/// </summary>
		/// <param name="obj">Base object</param>
		public Type7ShadingElement(IndirectObject obj)
			: this() {
			if(!Assign(obj))
			throw new ArgumentException(Local.I18N("soup:E1A0543E") /* "Incorrect object type" */);
		}
		/// <summary>
		/// Create a new element.
		/// </summary>
		/// <param name="relation">A relative element that shares the host.</param>
		/// <param name="options">Creation options.</param>
		/// <remarks>
		/// <p>
		/// If <b>options</b> is set to <see cref="CreationOptions.Indirect"/> the new object
		/// will also be indirect.
		/// </p>
		/// <p>
		/// If <b>options</b> is set to <see cref="CreationOptions.Direct"/> the new object
		/// will be direct.
		/// </p>
		/// <p>
		/// If <b>options</b> is set to <see cref="CreationOptions.Default"/> the new object
		/// will have the same indirectness as the parent.
		/// </p>
		/// </remarks>
		public Type7ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// With Default neither branch runs, so the indirect setting from the parameterless
			// constructor is kept.
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Create new element.
		/// </summary>
		/// <param name="host">Host document</param>
		protected override void Create(IndirectObject host) {
			// The backing object is always a new stream in the host's soup, which keeps the
			// stream-only rule of Assign.
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// Assign to token.
		/// </summary>
		/// <param name="atom">Atom element is to be created from</param>
		/// <param name="host">Host element assignment is relative to</param>
		/// <returns>True, iff element was assigned</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			if(!base.Assign(atom, host)) return false;
			// A dictionary that is not a stream is rejected even though the base class accepted
			// it.
			return (Object is StreamObject);
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		#endregion
		#region -- Name Management --------------------------------------

		/// <summary>
		/// Function is left out of this list, so it is the one entry that may be absent without
		/// being reported.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				Local.I18N("soup:E1A134BA") /* "ShadingType" */,
				Local.I18N("soup:E1A02E63") /* "BitsPerCoordinate" */,
				Local.I18N("soup:E1A02F53") /* "BitsPerComponent" */,
				Local.I18N("soup:E1A075C3") /* "Decode" */,
				Local.I18N("soup:E1A02E45") /* "BitsPerFlag" */
			});
		}
		/// <summary>
		/// Find PDF version entry was introduced.
		/// </summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDf version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base and stream entries are looked up first, so an entry name they share with this
			// dictionary takes their version.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.Unspecified) return version;
			StreamElement stream = StreamElement;
			if(stream != null) {
				version = stream.GetEntryVersion(entry);
				if(version != PDFVersion.Unspecified) return version;
			}
			// Names not listed here stay Unspecified.
			switch(entry) {
				case "ShadingType": version = PDFVersion.PDF10; break;
				case "BitsPerCoordinate": version = PDFVersion.PDF10; break;
				case "BitsPerComponent": version = PDFVersion.PDF10; break;
				case "Decode": version = PDFVersion.PDF10; break;
				case "Function": version = PDFVersion.PDF10; break;
				case "BitsPerFlag": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation) {
			// The catch turns any exception during validation into a report, and the finally
			// always clears the context and closes the Start.
			try {
				// A false Start means validation of this element is skipped and nothing is
				// reported.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation, since the array entries below copy this context
				// while their items are read.
				ValidationContext = validation;
				StreamElement stream = StreamElement;
				if(stream != null) stream.Validate(validation);
				if(stream == null) {
					// A shading of this type must be a stream, so a missing stream counts as a
					// missing required entry.
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(Local.I18N("soup:E1A134BA") /* "ShadingType" */);
				System.Int32? entryShadingType = EntryShadingType;
				if(entryShadingType == null) validation.ReportMissingRequiredEntry();
				// Any ShadingType other than 7 is logged with its actual value.
				if(entryShadingType != null && entryShadingType != 7)
				validation.ReportIncorrectEntryValue(entryShadingType.ToString());
				validation.Start(Local.I18N("soup:E1A02E63") /* "BitsPerCoordinate" */);
				if(EntryBitsPerCoordinate == null) validation.ReportMissingRequiredEntry();
				validation.Start(Local.I18N("soup:E1A02F53") /* "BitsPerComponent" */);
				if(EntryBitsPerComponent == null) validation.ReportMissingRequiredEntry();
				validation.Start(Local.I18N("soup:E1A075C3") /* "Decode" */);
				IList<double> entryDecode = EntryDecode;
				if(entryDecode == null) {
					validation.ReportMissingRequiredEntry();
				}
				if(entryDecode != null) {
					int cdecode = entryDecode.Count;
					try {
						// Reading each item with the context set lets the array report items of
						// the wrong type; the finally clears it even if a read throws.
						mEntryDecode.ValidationContext = ValidationContext;
						for(int i = 0; i < cdecode; i++) {
							_ = entryDecode[i];
						}
					}
					finally {
						mEntryDecode.ValidationContext = null;
					}
				}
				validation.Start(Local.I18N("soup:E1A064DE") /* "Function" */);
				ArrayElement<FunctionElement> entryFunction = EntryFunction;
				// An absent Function array is allowed and nothing is reported.
				if(entryFunction != null) {
					int cfunction = entryFunction.Count;
					try {
						mEntryFunction.ValidationContext = ValidationContext;
						for(int i = 0; i < cfunction; i++) {
							FunctionElement tb_function = entryFunction[i];
							if(tb_function != null) tb_function.Validate(validation);
						}
					}
					finally {
						mEntryFunction.ValidationContext = null;
					}
				}
				validation.Start(Local.I18N("soup:E1A02E45") /* "BitsPerFlag" */);
				System.Int32? entryBitsPerFlag = EntryBitsPerFlag;
				if(entryBitsPerFlag == null) validation.ReportMissingRequiredEntry();
				// Only 2, 4 and 8 pass; any other value, such as 0, 1, 3 or anything above 8,
				// is reported.
				if(entryBitsPerFlag != null && entryBitsPerFlag < 8 && entryBitsPerFlag != 2 && entryBitsPerFlag != 4)
				validation.ReportIncorrectEntryValue(entryBitsPerFlag.ToString());
				if(entryBitsPerFlag != null && entryBitsPerFlag > 8)
				validation.ReportIncorrectEntryValue(entryBitsPerFlag.ToString());
			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region -- Properties ------------------------------------------

		private static class Factories {
			public static Factory Global;
		}

		/// <summary>
		/// Gets derived stream element backing this element.
		/// </summary>
		/// <value><c>null</c> if object is not derived from a stream.</value>
		public StreamElement StreamElement {
			get { return GetStreamElement(); }
		}
		/// <summary>
		/// Number of bits used to represent each co-ordinate of each vertex.
		/// </summary>
		/// <value>Number or <c>null</c></value>
		public Int32? EntryBitsPerCoordinate { get { return GetNum("BitsPerCoordinate"); } set { SetNum("BitsPerCoordinate", value); } }
		/// <summary>
		/// Number of bits used to represent each colour component.
		/// </summary>
		/// <value>Number or <c>null</c></value>
		public Int32? EntryBitsPerComponent { get { return GetNum("BitsPerComponent"); } set { SetNum("BitsPerComponent", value); } }
		/// <value><c>null</c> if not set.</value>
		public IList<double> EntryDecode {
			// The array is cached on first read; a later change to the dictionary is only seen
			// after ClearCache.
			get { return (mEntryDecode == null) ? mEntryDecode = GetAtomicArrayElement<double>("Decode", false, AtomicTypes.Numbers) : mEntryDecode; }
			set { mEntryDecode = SetAtomicArrayElement("Decode", AtomicTypes.Numbers, mEntryDecode, value); }
		}
		/// <value><c>null</c> if not set.</value>
		public ArrayElement<FunctionElement> EntryFunction {
			get { return (mEntryFunction == null) ? mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory) : mEntryFunction; }
			set { mEntryFunction = SetArrayElement("Function", false, true, false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Number of bits used to represent the edge flag for each vertex.
		/// </summary>
		/// <value>Number or <c>null</c></value>
		public Int32? EntryBitsPerFlag { get { return GetNum("BitsPerFlag"); } set { SetNum("BitsPerFlag", value); } }

		#endregion

		#region -- Methods ---------------------------------------------

		/// <summary>
		/// Clears both cached arrays so the next read rebuilds them from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryDecode = null;
			mEntryFunction = null;
		}

		#endregion
	}
	#endregion
}
