using System;
using WebAlvetor.ABCpdf13;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Describes the character encoding for a font's glyph space.
	/// </summary>
	public class EncodingElement : Element {
		#region Construction
        /// <summary>
        /// Construct Encoding.
        /// </summary>
        public EncodingElement() {
        }

        /// <summary>
        /// Construct Encoding.
        /// </summary>
        /// <param name="atom">The element's atom.</param>
        /// <param name="host">The containing IndirectObject.</param>
        /// <exception cref="ArgumentException">The supplied Atom is incompatible with the class.</exception>
        public EncodingElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Assign rejects any atom that is not a dictionary, so the element is never left bound
            // to a non-dictionary value.
            if(!Assign(atom, host))
                throw new ArgumentException("NotCompatible");
        }

        /// <summary>
        /// Construct Encoding.
        /// </summary>
        /// <param name="obj">The host IndirectObject.</param>
        /// <remarks>The host must contain the element and not be null, invalid or a Null element.</remarks>
        public EncodingElement(Objects.IndirectObject obj) : this() {
			// Assign(obj) can fail on the host's own contents, and this constructor throws rather
			// than leave a half-bound element.
			if(!Assign(obj))
				throw new ArgumentException("NotCompatible");
		}

        /// <summary>
        /// Construct Encoding and add to the related IndirectObject.
        /// </summary>
        /// <param name="relation">An element whose host will own the new element.</param>
        /// <param name="options">CreationOptions to use when establishing the new element.</param>
        public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect as the parameterless constructor set it; only the explicit
			// options override it.
			if(options==CreationOptions.Indirect)
				Indirect = true;
			if(options==CreationOptions.Direct)
				Indirect = false;
			// Indirect has to be settled before Create, since Create puts the element into the
			// relation's host in that form.
			Create(relation.Host);
		}
		#endregion
		#region Assignment, Cloning and Host Maintenance
		/// <summary>
		/// Attempt to assign our type to an Atom and containing IndirectObject.
		/// </summary>
		/// <param name="atom">The atom to attempt to assign to.</param>
		/// <param name="host">The containing IndirectObject.</param>
		/// <returns>True if the Atom is compatible with the class, false otherwise.</returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			//Verify atom is an appropriate type
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>
		/// Clone the encoding element to a new direct or indirect element and any child elements.
		/// </summary>
		/// <returns>The new element.</returns>
		public override object Clone() {
			// The copy keeps the source's Indirect setting, so a direct encoding clones to a
			// direct element.
			return Clone<EncodingElement>(this, Indirect);
		}
		#endregion
		#region Version Management
		/// <summary>
		/// PDF specification version that introduced the entry.
		/// </summary>
		/// <param name="entry">A dictionary entry.</param>
		/// <returns>A PDFVersion indicating when the entry was introduced.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			var entryVer = base.GetEntryVersion(entry);
			// A version reported by the base class wins; the local table only covers entries the
			// base does not know.
			if(entryVer != PDFVersion.None)
				return entryVer;
			switch(entry) {
				case "Type":
				case "BaseEncoding":
				case "Differences":
					return PDFVersion.PDF10;
			}
			return entryVer;
		}
		#endregion
		#region Validation
		/// <summary>
		/// Check our structure.
		/// </summary>
		/// <param name="validation">The validation in progress.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;       //Expose full context
				validation.Start("Type");
				// A missing Type is accepted, because the entry is optional and null falls through
				// with "Encoding".
				switch(EntryType) {
					case "Encoding":
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				validation.Start("BaseEncoding");
				// Only the three predefined base encodings pass; a null value means the font
				// program's own encoding is used.
				switch(EntryBaseEncoding) {
					case "StandardEncoding":
					case "MacRomanEncoding":
					case "WinAnsiEncoding":
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryBaseEncoding);
						break;
				}
				validation.Start("Differences");
				var arr = EntryDifferences;
				if(arr!=null) {
					var c = arr.Count;
					try {
						// The array gets the full context while its items validate and loses it in
						// the finally block, even if an item throws.
						mEntryDifferences.ValidationContext = ValidationContext;       //Expose full context to array
						for(var i=0; i<c; i++) {
							var el = arr[i];
							// Differences mixes numbers and names, so items are read through the
							// autodetect factory and null slots are skipped.
							el?.Validate(validation);
						}
					}
					finally {
						mEntryDifferences.ValidationContext = null;      //Restore array default context
					}
				}
			}
			catch(Exception rx) {
				// A fault while reading entries is recorded against this element rather than
				// aborting the whole validation run.
				validation.ReportException(this, rx);
			}
			finally {
				// Finish runs even after the early return on Start, so every Start(this) stays
				// paired with a Finish.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Type of dictionary entry.
		/// </summary>
		/// <remarks>nullable</remarks>
		public string EntryType {
			get => GetName("Type");
			set => SetName("Type", value);
		}

		/// <summary>
		/// The encoding a font is created with, or which to fall back on if encoding modifications or ToUnicode do not resolve chars.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>Can be one of "StandardEncoding", "MacRomanEncoding" or "WinAnsiEncoding".</rules>
		public string EntryBaseEncoding {
			get => GetName("BaseEncoding");
			set => SetName("BaseEncoding", value);
		}

		/// <summary>
		/// Mappings from 8-bit character codes to character names.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>The Differences array determines mappings for one or more character codes. Typically, a large percentage of the character codes in an encoding have the standard meanings defined by StandardEncoding, WinAnsiEncoding or MacRomanEncoding. It is therefore necessary to change the meanings of only a few selected character codes.<br/>
		/// The values in the Differences array override the ones from a predefined encoding, which is identified by the BaseEncoding entry in the encoding dictionary (see Table 114) or by the font program itself. The remaining values are taken from the predefined encoding.<br/>
		/// Each value in the array may be either one of two objects: <br/>
		/// • A number that shall be the first code in a following series of character codes that are to be changed. The second and subsequent codes in the series shall be assigned successive character names defined by the following sequence of name objects. <br/>
		/// • A name that shall be the character name for a single character code, which is the current code in a series. Subsequent names increment the current code by one.</rules>
		public ArrayElement<Element> EntryDifferences {
			// The array wrapper is cached on first read, and ClearCache must drop it after the
			// underlying dictionary changes.
			get => mEntryDifferences ?? (mEntryDifferences = GetArrayElement<Element>("Differences", false, false, false, ElementFactories.AutodetectFactory));
			set => mEntryDifferences = SetArrayElement("Differences", false, false, false, ElementFactories.AutodetectFactory, value);
		}
		#endregion
		#region Cache Maintenance
		/// <summary>
		/// Clear any cached inferior elements.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached array makes the next read rebuild it from the dictionary, not
			// reuse a stale wrapper.
			mEntryDifferences = null;
		}
		#endregion
		#region Private Fields
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDifferences;
		#endregion
	}
}
