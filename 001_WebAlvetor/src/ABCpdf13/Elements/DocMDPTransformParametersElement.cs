using System;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///------------------------------------------------------------------------
	///	<summary>
	///		Element that wraps the a domcument MDP transform parameters dictionary,
	///		PDF reference 8.6.2_TransformParameters_Dictionary_for_DocMDP_transform_method
	///	</summary>
	///------------------------------------------------------------------------
	public class DocMDPTransformParametersElement : TransformParametersElement
	{
		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance ready for Assign
		///	</summary>
		///--------------------------------------------------------------------
		public DocMDPTransformParametersElement() : base()
		{
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with an Atom and host IndirectObject
		///	</summary>
		///--------------------------------------------------------------------
		public DocMDPTransformParametersElement(Atom atom, IndirectObject host) : this()
		{
			// Throws if the atom cannot be assigned, so a constructed instance always wraps a
			// value that Assign accepted.
			if ( !Assign(atom, host) )
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		///------------------------------------------------------------------------
		/// <summary>
		///		Constructs an instance initialised with an indirect object
		/// </summary>
		///
		/// <param name="obj">
		///		The indirect object to initialise the instance from
		/// </param>
		///------------------------------------------------------------------------
		public DocMDPTransformParametersElement(IndirectObject obj) : this()
		{
			if ( !Assign(obj) ) throw new ArgumentException(am.bkj(1512992830));
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with a relation
		///	</summary>
		///
		/// <param name="relation">
		///		Element to create within
		/// </param>
		/// <param name="options">
		///		Explicitly creation options which will override
		///		a relations direct or indirect setting
		/// </param>
		///--------------------------------------------------------------------
		public DocMDPTransformParametersElement(
            Element relation,
            CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only an explicit Indirect or Direct option overrides the Indirect flag; Default
			// leaves whatever the parameterless constructor set.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;

			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<DocMDPTransformParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Entries known to the base class take precedence, and only unknown entries fall through
		/// to this class's table. PDFNone means the entry is not recognised at this level.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.PDFNone ) return version;
            if ( entry == am.bkj(1512978064) ) return PDFVersion.PDF10/*Type*/;
            if ( entry == am.bkj(1512964928) ) return PDFVersion.PDF10/*P*/;
            if ( entry == am.bkj(1512991402) ) return PDFVersion.PDF10/*V*/;
			return PDFVersion.PDFNone;
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Validates the element, reporting any problems found
		///	</summary>
		///
		///	<param name="validation">
		///		The validation context for the element
		///	</param>
		///--------------------------------------------------------------------
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips the body, but the finally block still runs, so Finish is
				// always paired with Start.
				if ( !validation.Start(this) )
				{
					return;
				}

				base.Validate(validation);

				// Set only after base validation, so the base class never sees this element's
				// context; it is cleared again in finally.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				String entrytype = EntryType;
				if ( entrytype != am.bkj(1513011633) && entrytype != null )
				{
					validation.ReportIncorrectEntryValue(entrytype);
				}

				validation.Start(am.bkj(1512964928));
				int? entryp = EntryP;
				// A null P compares false with both bounds, so a missing P is not reported. Only
				// values outside 1 to 3 are flagged; for example, 0 and 4 are reported, while 1, 2
				// and 3 pass.
				if ( entryp < 1 )
				{
					validation.ReportIncorrectEntryValue(entryp.ToString());
				}
				if ( entryp > 3 )
				{
					validation.ReportIncorrectEntryValue(entryp.ToString());
				}

				validation.Start(am.bkj(1512991402));
				String entryv = EntryV;
				// A missing V is accepted; only a present name that matches neither allowed value
				// is reported.
				if ( entryv != am.bkj(1513011611) && entryv != am.bkj(1512979699) && entryv != null )
				{
					validation.ReportIncorrectEntryValue(entryv);
				}
			}

			catch ( Exception exception )
			{
				validation.ReportException(this, exception);
			}

			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		P entry
		///	</summary>
		///--------------------------------------------------------------------
		public int? EntryP
		{
			get
			{
				return GetNum(am.bkj(1512964928));
			}
			set
			{
				SetNum(am.bkj(1512964928), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		V entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryV
		{
			get
			{
				return GetName(am.bkj(1512991402));
			}
			set
			{
				SetName(am.bkj(1512991402), value);
			}
		}


		///--------------------------------------------------------------------
		/// <summary>
		///		Calls base and clears any references
        ///		cached by the instance.
		/// </summary>
		///--------------------------------------------------------------------
		public override void ClearCache()
		{
			base.ClearCache();
		}

	}
}
