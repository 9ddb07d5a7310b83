namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Operations;

	/// <summary>A geographic coordinate system is a means of locating specific points on the Earth’s surface in terms of a particular projection, datum, and unit of measurement. If a GEO element is an element of the Extensions array then it shall be an instance of this element.
	/// <para>To create new <see cref="GeographicCoordinateSystemElement"/> objects, use the<see cref="ObjectSoup.AddElement(Element)"/> method, or pass an existing Element object to the <see cref="GeographicCoordinateSystemElement"/> constructor.</para></summary>
	/// <seealso cref="Element"/>
	public class GeographicCoordinateSystemElement : Element {


		#region object model

		/// <summary>Initializes a new instance of the <see cref="GeographicCoordinateSystemElement"/> class.</summary>
		public GeographicCoordinateSystemElement() : base() {
		}

		/// <summary>Initializes a new instance of the <see cref="GeographicCoordinateSystemElement"/> class.</summary>
		/// <param name="atom">The underlying element data as an <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
		/// <param name="host">The <see cref="IndirectObject"/> that owns this element.</param>
		/// <exception cref="ArgumentException">Thrown when the atom does not represent a geographic coordinate system dictionary.</exception>
		public GeographicCoordinateSystemElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>Initializes a new instance of the <see cref="GeographicCoordinateSystemElement"/> class.</summary>
		/// <param name="obj">The underlying element data as an <see cref="IndirectObject"/>.</param>
		/// <exception cref="ArgumentException">Thrown when the object does not represent a geographic coordinate system dictionary.</exception>
		public GeographicCoordinateSystemElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeographicCoordinateSystemElement"/> class.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element"/> from this element's ObjectSoup for related indirect objects creation management.</param>
		/// <param name="options">Controls whether a direct or indirect ObjectSoup Atom is created.</param>
		public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Like FunctionElement, only a dictionary atom is accepted.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		/// <returns>A copy of this element.</returns>
		public override Object Clone() {
			return GeographicCoordinateSystemElement.Clone<GeographicCoordinateSystemElement>(this, Indirect);
		}

		/// <summary>
		/// Adds this <see cref="GeographicCoordinateSystemElement"/>'s required entries to the intialization list.
		/// </summary>
		/// <param name="entries">A list of existing entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Type is the only required entry seeded for this dictionary.
			entries.AddRange(new string[] {
				am.bkj(1512978064)
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != PDFVersion.Unknown) {
				return result;
			}
			// Every entry of this dictionary was introduced with the third extension to PDF 1.7.
			if(entry == am.bkj(1512978064)) {
				result = PDFVersion.PDF17Extension3;
			} else if(entry == am.bkj(1513007177)) {
				result = PDFVersion.PDF17Extension3;
			} else if(entry == am.bkj(1513007172)) {
				result = PDFVersion.PDF17Extension3;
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
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// Here Type is required, so absence and a wrong value are reported separately.
				if(entryType == null) {
					validation.ReportMissingRequiredEntry();
				}
				if(entryType != null && entryType != am.bkj(1513012443)) {
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1513007177));
				// EPSG and WKT are only read, so an entry of the wrong kind surfaces as a reported
				// exception; no value or combination is checked.
				int? entryEPSG = EntryEPSG;
				validation.Start(am.bkj(1513007172));
				string entryWKT = EntryWKT;
			} catch(Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		#endregion

		#region entries

		/// <summary>Type</summary>
		/// <remarks>Required.</remarks>
		/// <permissions>read-write</permissions>
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		/// <summary>EPSG</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public int? EntryEPSG {
			get {
				return GetNum(am.bkj(1513007177));
			}
			set {
				SetNum(am.bkj(1513007177), value);
			}
		}

		/// <summary>WKT (Well Known Text)</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryWKT {
			get {
				return GetString(am.bkj(1513007172));
			}
			set {
				SetString(am.bkj(1513007172), value);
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
			// This class caches no child elements, so only the base cache needs clearing.
			base.ClearCache();
		}

	}
}
