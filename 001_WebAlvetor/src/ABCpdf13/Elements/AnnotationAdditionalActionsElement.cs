using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	// ==============================================================================

	/// <summary>
	/// (Table 189 Annot.Widget) An additional-actions dictionary defining the annotation/wigit’s behaviour in response to various trigger events. Widget annotations accept only E and X entry. Since PDF 1.2 ・ Widget annotations accept only E and X entry in PDF 1.2
	/// </summary>
	public class AnnotationAdditionalActionsElement : Element
	{
		// ==============================================================================
		#region Factory

		static class AutodetectFactoryWrapper
		{
			public static Factory sAutodetectFactory;
		}

		#endregion
		// ==============================================================================
		#region Constructors

		public AnnotationAdditionalActionsElement()
		{
		}

		// ==============================================================================

		public AnnotationAdditionalActionsElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
		}

		// ==============================================================================

		public AnnotationAdditionalActionsElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
		}

		// ==============================================================================

		/// <param name="relation">Reference object used to place the object into context.</param>
		/// <param name="options">Design and appearance of the field.</param>
		public AnnotationAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true;  }
			if (options == CreationOptions.Direct  ) { Indirect = false; }

			Create(relation.Host);
		}

		#endregion
		// ==============================================================================
		#region Object Implementation

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{ return base.Assign(atom, host) && Atom is DictAtom; }

		// ==============================================================================

		public override object Clone() { return Clone<AnnotationAdditionalActionsElement>(this, Indirect); }

		#endregion
		// ==============================================================================
		#region Element Implementation

		/// <summary>
		/// Get the PDF version where it first appeared for the entry in the context of the object.
		/// </summary>
		/// <param name="entry">The entry to determine the version for.</param>
		/// <returns>
		/// Pdf 1.2 for E, X, D, U, Fo and Bl ・ Pdf 1.5 for PO, PC, PV and PI ・ otherwise the version of the base
		/// </returns>
		public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class knows keep their base version. Of the rest, E, X, D, U, Fo
			// and Bl map to PDF 1.2, and PO, PC, PV and PI map to PDF 1.5.
			var entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.Unknown) { return entryVersion; }

			if (entry ==  am.bkj(1512994373)) entryVersion = PDFVersion.PDF12; // "E"
			if (entry ==  am.bkj(1512994397)) entryVersion = PDFVersion.PDF12; // "X"
			if (entry ==  am.bkj(1512994389)) entryVersion = PDFVersion.PDF12; // "D"
			if (entry ==  am.bkj(1512994349)) entryVersion = PDFVersion.PDF12; // "U"
			if (entry ==  am.bkj(1512994451)) entryVersion = PDFVersion.PDF12; // "Fo"
			if (entry ==  am.bkj(1512994408)) entryVersion = PDFVersion.PDF12; // "Bl"
			if (entry ==  am.bkj(1512994401)) entryVersion = PDFVersion.PDF15; // "PO"
			if (entry ==  am.bkj(1512994430)) entryVersion = PDFVersion.PDF15; // "PC"
			if (entry ==  am.bkj(1512994423)) entryVersion = PDFVersion.PDF15; // "PV"
			if (entry ==  am.bkj(1512994380)) entryVersion = PDFVersion.PDF15; // "PI"

			return entryVersion;
		}

		// ==============================================================================

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }

				// Each trigger entry below is optional. A missing entry is skipped, and a present
				// one is validated as an action. Nothing checks the widget-only limits described
				// in the class summary.
				base.Validate(validation);
				ValidationContext = validation;
				{
					// Start is called for each key before it is read, so that problems inside a
					// nested action are reported against that key.
					validation.Start(am.bkj(1512994373)); // E
					var entry = EntryE;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994397)); // X
					var entry = EntryX;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994389)); // D
					var entry = EntryD;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994349)); // U
					var entry = EntryU;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994451)); // Fo
					var entry = EntryFo;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994408)); // Bl
					var entry = EntryBl;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994401)); // PO
					var entry = EntryPO;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994430)); // PC
					var entry = EntryPC;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994423)); // PV
					var entry = EntryPV;
					if (entry != null) { entry.Validate(validation); }
				}
				{
					validation.Start(am.bkj(1512994380)); // PI
					var entry = EntryPI;
					if (entry != null) { entry.Validate(validation); }
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				// This runs on every path, including the early return, so that Start and Finish
				// stay paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		// ==============================================================================
		#region Entries

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryE;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.2) An action to be performed when the cursor enters the annotation’s’ active area
		/// </summary>
		public ActionElement EntryE
		{
			get 
			{
				if (mEntryE == null)
				{ mEntryE = GetElement<ActionElement>(am.bkj(1512994373), false,  ElementFactories.AutodetectFactory); } // "E"
				return mEntryE;
			}
			set
			{ mEntryE = SetElement<ActionElement>(am.bkj(1512994373), false,  ElementFactories.AutodetectFactory, value); } // "E"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryX;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.2) An action to be performed when the cursor exits the annotation’s’ active area
		/// </summary>
		public ActionElement EntryX
		{
			get 
			{
				if (mEntryX == null)
				{ mEntryX = GetElement<ActionElement>(am.bkj(1512994397), false,  ElementFactories.AutodetectFactory); } // "X"
				return mEntryX;
			}
			set
			{ mEntryX = SetElement<ActionElement>(am.bkj(1512994397), false,  ElementFactories.AutodetectFactory, value); } // "X"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryD;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.2) An action to be performed when the mouse button is pressed inside the annotation’s’ active area
		/// </summary>
		public ActionElement EntryD
		{
			get 
			{
				if (mEntryD == null)
				{ mEntryD = GetElement<ActionElement>(am.bkj(1512994389), false,  ElementFactories.AutodetectFactory); } // "D"
				return mEntryD;
			}
			set
			{ mEntryD = SetElement<ActionElement>(am.bkj(1512994389), false,  ElementFactories.AutodetectFactory, value); } // "D"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryU;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.2) An action to be performed when the mouse button is released inside the annotation’s’ active area
		/// </summary>
		public ActionElement EntryU
		{
			get 
			{
				if (mEntryU == null)
				{ mEntryU = GetElement<ActionElement>(am.bkj(1512994349), false,  ElementFactories.AutodetectFactory); } // "U"
				return mEntryU;
			}
			set
			{ mEntryU = SetElement<ActionElement>(am.bkj(1512994349), false,  ElementFactories.AutodetectFactory, value); } // "U"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryFo;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.2) An action to be performed when the annotation receives the input focus
		/// </summary>
		public ActionElement EntryFo
		{
			get 
			{
				if (mEntryFo == null)
				{ mEntryFo = GetElement<ActionElement>(am.bkj(1512994451), false,  ElementFactories.AutodetectFactory); } // "Fo"
				return mEntryFo;
			}
			set
			{ mEntryFo = SetElement<ActionElement>(am.bkj(1512994451), false,  ElementFactories.AutodetectFactory, value); } // "Fo"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryBl;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.2) An action to be performed when the annotation loses the input focus
		/// </summary>
		public ActionElement EntryBl
		{
			get 
			{
				if (mEntryBl == null)
				{ mEntryBl = GetElement<ActionElement>(am.bkj(1512994408), false,  ElementFactories.AutodetectFactory); } // "Bl"
				return mEntryBl;
			}
			set
			{ mEntryBl = SetElement<ActionElement>(am.bkj(1512994408), false,  ElementFactories.AutodetectFactory, value); } // "Bl"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPO;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.5) An action to be performed when the page containing the annotation is opened (see 8.5.2, "Trigger Events") ・ An action to be performed when the page containing the annotation is opened (see 12.6.3, "Trigger Events")
		/// </summary>
		public ActionElement EntryPO
		{
			get 
			{
				if (mEntryPO == null)
				{ mEntryPO = GetElement<ActionElement>(am.bkj(1512994401), false,  ElementFactories.AutodetectFactory); } // "PO"
				return mEntryPO;
			}
			set
			{ mEntryPO = SetElement<ActionElement>(am.bkj(1512994401), false,  ElementFactories.AutodetectFactory, value); } // "PO"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPC;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.5; shall not appear in Widget annotation dictionaries) An action to be performed when the page containing the annotation is closed (see 8.5.2, "Trigger Events") ・ An action to be performed when the page containing the annotation is closed (see 12.6.3, "Trigger Events")
		/// </summary>
		public ActionElement EntryPC
		{
			get 
			{
				if (mEntryPC == null)
				{ mEntryPC = GetElement<ActionElement>(am.bkj(1512994430), false,  ElementFactories.AutodetectFactory); } // "PC"
				return mEntryPC;
			}
			set
			{ mEntryPC = SetElement<ActionElement>(am.bkj(1512994430), false,  ElementFactories.AutodetectFactory, value); } // "PC"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPV;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.5) An action to be performed when the page containing the annotation becomes visible (see 8.5.2, "Trigger Events") ・ An action to be performed when the page containing the annotation becomes visible (see 12.6.3, "Trigger Events")
		/// </summary>
		public ActionElement EntryPV
		{
			get 
			{
				if (mEntryPV == null)
				{ mEntryPV = GetElement<ActionElement>(am.bkj(1512994423), false,  ElementFactories.AutodetectFactory); } // "PV"
				return mEntryPV;
			}
			set
			{ mEntryPV = SetElement<ActionElement>(am.bkj(1512994423), false,  ElementFactories.AutodetectFactory, value); } // "PV"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPI;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.5; shall not appear in Widget annotation dictionaries) An action to be performed when the page containing the annotation is no longer visible in the viewer application’s user interface (see 8.5.2, "Trigger Events") ・ An action to be performed when the page containing the annotation is no longer visible in the viewer application’s user interface (see 12.6.3, "Trigger Events")
		/// </summary>
		public ActionElement EntryPI
		{
			get 
			{
				if (mEntryPI == null)
				{ mEntryPI = GetElement<ActionElement>(am.bkj(1512994380), false,  ElementFactories.AutodetectFactory); } // "PI"
				return mEntryPI;
			}
			set
			{ mEntryPI = SetElement<ActionElement>(am.bkj(1512994380), false,  ElementFactories.AutodetectFactory, value); } // "PI"
		}

		// ==============================================================================

		public override void ClearCache()
		{
			// Every cached trigger action is cleared. A new trigger field added to this class must
			// be cleared here too, or it will return old data.
			base.ClearCache();
			mEntryE = null;
			mEntryX = null;
			mEntryD = null;
			mEntryU = null;
			mEntryFo = null;
			mEntryBl = null;
			mEntryPO = null;
			mEntryPC = null;
			mEntryPV = null;
			mEntryPI = null;
		}

		#endregion
		// ==============================================================================
	}
}
