/*
 * Extends ParameterElement with four numeric entries, giving typed access, PDF versions and range
 * checks for them. It does not override Assign, so binding accepts whatever the base class
 * accepts. None of the entries is cached: each property reads or writes the dictionary through
 * GetNum and SetNum, so ClearCache has nothing of its own to reset. Two of the version answers
 * depend on the current entry values, so the version given for those keys changes when the values
 * are edited.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

#nullable disable
#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CS1591
#pragma warning disable CS0109  

namespace WebAlvetor.ABCpdf13.Elements
{
	public class FlateParametersElement : ParameterElement
	{
		/// <include file='elements.xml' path='doc/member[@name="FlateParametersElementCtor1"]/*' />
		/// 
		public FlateParametersElement()
				: base() 
		{ }

		/// <include file='elements.xml' path='doc/member[@name="FlateParametersElementCtor2"]/*' />
		/// 
		public FlateParametersElement(Atom atom, IndirectObject host)
				: this() 
		{
			if (!Assign(atom, host)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FlateParametersElementCtor3"]/*' />
		/// 
		public FlateParametersElement(IndirectObject obj)
				: this() 
		{
			if (!Assign(obj)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FlateParametersElementCtor4"]/*' />
		/// 
		public FlateParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
				: this() 
		{
			// The parameterless constructor does not set Indirect, so CreationOptions.Default
			// keeps the base class's setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <include file='internal.xml' path='doc/member[@name="ElementClone"]/*' />
		/// 
		public override Object Clone()
		{
			return Elements.Element.Clone<FlateParametersElement>(this, Indirect);
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementGetEntryVersion"]/*' />
		/// 
		public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry)
		{
			WebAlvetor.ABCpdf13.PDFVersion v = base.GetEntryVersion(entry);
			// A non-default base answer takes precedence over the mapping below.
			if (v != default(WebAlvetor.ABCpdf13.PDFVersion)) return v;
			// The EntryColors key needs PDF13 only above 4, and the EntryBitsPerComponent key
			// needs PDF15 from 16 up; an absent value counts as 0. For example, 3 colors give
			// PDF10 and 5 give PDF13, while 8 bits give PDF10 and 16 give PDF15.
			if (entry == ("\x76\x60\x7c\x76\x7b\x70\x60\x6e")) v = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
			else if (entry == ("\x78\x5c\x71\x76\x7e\x7f")) v = (EntryColors ?? 0) <= 4 ? WebAlvetor.ABCpdf13.PDFVersion.PDF10 : WebAlvetor.ABCpdf13.PDFVersion.PDF13;
			else if (entry == ("\x79\x63\x75\x60\x7a\x71\x6f\x6f\x77\x7e\x56\x76\x7b\x70\x60\x71\x7e")) v = (EntryBitsPerComponent ?? 0) < 16 ? WebAlvetor.ABCpdf13.PDFVersion.PDF10 : WebAlvetor.ABCpdf13.PDFVersion.PDF15;
			else if (entry == ("\x79\x76\x6f\x75\x74\x6f\x76\x6b\x71\x78\x70")) v = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
			return v;
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementValidate"]/*' />
		/// 
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(("\x76\x60\x7c\x76\x7b\x70\x60\x6e"));int? Predictor = EntryPredictor;
				// The allowed predictor values are 1, 2 and 10 through 15. Any other value, such
				// as 3 or 9, is reported, and an absent value is not checked.
				if (Predictor != null) switch (Predictor)
				{
					case 1: case 2: case 10: case 11: case 12: case 13: case 14: case 15: break;
					default: validation.ReportIncorrectEntryValue(Predictor.ToString()); break;
				}
				// This entry has no range rule here; it is only read.
				validation.Start(("\x78\x5c\x71\x76\x7e\x7f"));_ = EntryColors;
				validation.Start(("\x79\x63\x75\x60\x7a\x71\x6f\x6f\x77\x7e\x56\x76\x7b\x70\x60\x71\x7e"));int? BitsPerComponent = EntryBitsPerComponent;
				// A listed depth of 1, 2, 4, 8 or 16 passes only when Predictor is above 1. With
				// Predictor absent or 1, the lifted comparison is false and the depth is reported
				// as well. For example, Predictor 12 with 8 bits passes, no predictor with 8 bits
				// is reported, and 3 bits is reported whatever the predictor.
				if (BitsPerComponent != null) switch (BitsPerComponent) 
				{
					case 1: case 2: case 4: case 8: case 16:
						if (Predictor > 1) break;					
						validation.ReportIncorrectEntryValue(BitsPerComponent.ToString()); break;					
					default: validation.ReportIncorrectEntryValue(BitsPerComponent.ToString()); break;
				}
				validation.Start(("\x79\x76\x6f\x75\x74\x6f\x76\x6b\x71\x78\x70"));int? Columns = EntryColumns;
				// A negative column count is reported, while 0 and an absent value pass.
				if (Columns < 0) validation.ReportIncorrectEntryValue(Columns.ToString());
			}
			catch (Exception e)
			{
				// Exceptions from reading the entries become reports against this element.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries
		/// <include file='Elements.xml' path='doc/member[@name="FlateParametersentrypredictor"]/*' />
		/// 
		public int? EntryPredictor
		{
			// Each access reads or writes the dictionary directly; no field holds the value.
			get { return GetNum(("\x76\x60\x7c\x76\x7b\x70\x60\x6e")); }
			set { SetNum(("\x76\x60\x7c\x76\x7b\x70\x60\x6e"), value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FlateParametersentrycolors"]/*' />
		/// 
		public int? EntryColors
		{
			get { return GetNum(("\x78\x5c\x71\x76\x7e\x7f")); }
			set { SetNum(("\x78\x5c\x71\x76\x7e\x7f"), value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FlateParametersentrybitspercomponent"]/*' />
		/// 
		public int? EntryBitsPerComponent
		{
			get { return GetNum(("\x79\x63\x75\x60\x7a\x71\x6f\x6f\x77\x7e\x56\x76\x7b\x70\x60\x71\x7e")); }
			set { SetNum(("\x79\x63\x75\x60\x7a\x71\x6f\x6f\x77\x7e\x56\x76\x7b\x70\x60\x71\x7e"), value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FlateParametersentrycolumns"]/*' />
		/// 
		public int? EntryColumns
		{
			get { return GetNum(("\x79\x76\x6f\x75\x74\x6f\x76\x6b\x71\x78\x70")); }
			set { SetNum(("\x79\x76\x6f\x75\x74\x6f\x76\x6b\x71\x78\x70"), value); }
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementClearCache"]/*' />
		/// 
		public override void ClearCache()
		{
			// No entries are cached in this class, so only the base cache is cleared.
			base.ClearCache();
		}

	}// End of Class: FlateParametersElement
}// End of Namespace
