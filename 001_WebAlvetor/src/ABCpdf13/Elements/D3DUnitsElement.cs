using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// PDF Dictionary containing 3D annotation measurement units.
	/// </summary>
	public class D3DUnitsElement : Element
	{		
		#region Constructors

		/// <summary>
		/// Returns new instance of D3DUnitsElement class.
		/// </summary>
		public D3DUnitsElement() : base()
		{
		}
		
		/// <summary>
		/// Returns new instance of D3DUnitsElement class.
		/// </summary>
		/// <param name="atom">Atom reference.</param>
		/// <param name="host">Host object from which reference was obtained.</param>
		public D3DUnitsElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException("Cannot assign atom to D3DUnitsElement");
		}
		
		/// <summary>
		/// Returns new instance of D3DUnitsElement class.
		/// </summary>
		/// <param name="obj">IndirectObject reference.</param>
		public D3DUnitsElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException("Cannot assign IndirectObject to D3DUnitsElement");
		}
		
		/// <summary>
		/// Returns new instance of D3DUnitsElement class.
		/// </summary>
		/// <param name="relation">Host element.</param>
		/// <param name="options">Element creation options.</param>
		public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == Element.CreationOptions.Indirect)
				Indirect = true;
			if(options == Element.CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion
		
		#region Object

		/// <summary>
		/// Assigns Atom or IndirectObject to D3DUnitsElement.
		/// </summary>
		/// <param name="atom">Atom reference.</param>
		/// <param name="host">Host object from which reference was obtained.</param>
		/// <returns>True on success, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted; a stream or other value fails assignment, and
			// the constructors then throw.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Clones D3DUnitsElement.
		/// </summary>
		/// <returns>New instance of D3DUnitsElement.</returns>
		public override object Clone()
		{
			return Clone<D3DUnitsElement>(this,Indirect);
		}
		#endregion
		
		#region Attributes

		/// <summary>
		/// Get entry version.
		/// </summary>
		/// <param name="entry">Entry name or empty string.</param>
		/// <returns>The first PDFVersion at which given entry became effective, PDFVersion.Unspecified if entry is unknown.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ver = base.GetEntryVersion(entry);
			if(ver != PDFVersion.Unspecified)
				return ver;
			// Every units entry first appeared in PDF 1.7 extension level 3; any other name stays
			// Unspecified.
			switch(entry) {
				case "TSm": ver = PDFVersion.PDF17Extension3; break;
				case "TSn": ver = PDFVersion.PDF17Extension3; break;
				case "TU": ver = PDFVersion.PDF17Extension3; break;
				case "USm": ver = PDFVersion.PDF17Extension3; break;
				case "USn": ver = PDFVersion.PDF17Extension3; break;
				case "UU": ver = PDFVersion.PDF17Extension3; break;
				case "DSm": ver = PDFVersion.PDF17Extension3; break;
				case "DSn": ver = PDFVersion.PDF17Extension3; break;
				case "DU": ver = PDFVersion.PDF17Extension3; break;
			}
			return ver;
		}

		/// <summary>
		/// Validate element according to specification.
		/// </summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation)
		{
			try {
			if(!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			// Each entry is only read, so validation reports nothing except errors thrown while
			// reading a value.
			validation.Start("TSm");
			var _0e1 = EntryTSm;
			validation.Start("TSn");
			var _0e2 = EntryTSn;
			validation.Start("TU");
			var _0e3 = EntryTU;
			validation.Start("USm");
			var _0e4 = EntryUSm;
			validation.Start("USn");
			var _0e5 = EntryUSn;
			validation.Start("UU");
			var _0e6 = EntryUU;
			validation.Start("DSm");
			var _0e7 = EntryDSm;
			validation.Start("DSn");
			var _0e8 = EntryDSn;
			validation.Start("DU");
			var _0e9 = EntryDU;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				// The context is always cleared and Finish always called, even after an early
				// return or exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// Entry TSm.
		/// </summary>
		public double? EntryTSm {
			// A null result means the entry is absent or not read as a number, and setting null
			// passes through to SetReal.
			get { return GetReal("TSm"); }
			set { SetReal("TSm", value); }
		}

		/// <summary>
		/// Entry TSn.
		/// </summary>
		public double? EntryTSn {
			get { return GetReal("TSn"); }
			set { SetReal("TSn", value); }
		}

		/// <summary>
		/// Entry TU.
		/// </summary>
		public string EntryTU {
			// String entries return null when absent.
			get { return GetString("TU"); }
			set { SetString("TU", value); }
		}

		/// <summary>
		/// Entry USm.
		/// </summary>
		public double? EntryUSm {
			get { return GetReal("USm"); }
			set { SetReal("USm", value); }
		}

		/// <summary>
		/// Entry USn.
		/// </summary>
		public double? EntryUSn {
			get { return GetReal("USn"); }
			set { SetReal("USn", value); }
		}

		/// <summary>
		/// Entry UU.
		/// </summary>
		public string EntryUU {
			get { return GetString("UU"); }
			set { SetString("UU", value); }
		}

		/// <summary>
		/// Entry DSm.
		/// </summary>
		public double? EntryDSm {
			get { return GetReal("DSm"); }
			set { SetReal("DSm", value); }
		}

		/// <summary>
		/// Entry DSn.
		/// </summary>
		public double? EntryDSn {
			get { return GetReal("DSn"); }
			set { SetReal("DSn", value); }
		}

		/// <summary>
		/// Entry DU.
		/// </summary>
		public string EntryDU {
			get { return GetString("DU"); }
			set { SetString("DU", value); }
		}
		#endregion


		#region Element cache
		#pragma warning disable 1591

		/// <summary>
		/// This class keeps no cached entry fields, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
		#pragma warning restore 1591
		#endregion
	}
}
