using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>Represents a Pdf AnnotationAdditionalActions Element</para>
	/// <para>Value is Dict</para>
	/// </summary>
	public class AnnotationAdditionalActionsElement : Element
	{
		#region Fields
		#region Entries
		/// <summary>
		/// Cursor enters the annotation’s active area
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryE;

		/// <summary>
		/// Cursor exits the annotation’s active area
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryX;

		/// <summary>
		/// Mouse button is pressed inside the annotation’s active area
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryD;

		/// <summary>
		/// Mouse button is released inside the annotation’s active area
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryU;

		/// <summary>
		/// Field receives input focus
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryFo;

		/// <summary>
		/// Field loses input focus
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryBl;

		/// <summary>
		/// Page containing annotation was opened
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPO;

		/// <summary>
		/// Page containing annotation was closed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPC;

		/// <summary>
		/// Page containing annotation became visible
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPV;

		/// <summary>
		/// Page containing annotation was no longer visible
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPI;
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Create a new direct annotation additional actions element (<see cref="CreationOptions.Auto"/>)
		/// </summary>
		public AnnotationAdditionalActionsElement()
		{
		}

		/// <summary>
		/// Initialise a new annotation additional actions element from an <see cref="Atom"/> and the owning <see cref="IndirectObject"/>
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public AnnotationAdditionalActionsElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary or the base class rejects the assignment.
			if (!Assign(atom, host)) throw new ArgumentException("Invalid Annotation Additional Actions");
		}

		/// <summary>
		/// Initialise a new annotation additional actions element from an existing indirect object
		/// </summary>
		/// <param name="obj"></param>
		public AnnotationAdditionalActionsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid Annotation Additional Actions");
		}

		/// <summary>
		/// Initialise a new annotation additional actions element using an existing element as the host
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public AnnotationAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect unchanged, so only the explicit options force one state or
			// the other.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Access
		/// <summary>
		/// Assign atom and host
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted as a set of annotation actions.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Clone (with specified Indirect state)
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Clone<AnnotationAdditionalActionsElement>(this, Indirect);
		}

		/// <summary>
		/// Get relevant pdf version
		/// </summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var versionInfo = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence. The E, X, D, U, Fo and Bl
			// triggers need version 1.2, the page triggers PO, PC, PV and PI need 1.5, and any
			// other entry returns the default value.
			if (versionInfo != default(PDFVersion)) return versionInfo;
			switch (entry)
			{
				case "E":
					versionInfo = PDFVersion.PDF12;
					break;
				case "X":
					versionInfo = PDFVersion.PDF12;
					break;
				case "D":
					versionInfo = PDFVersion.PDF12;
					break;
				case "U":
					versionInfo = PDFVersion.PDF12;
					break;
				case "Fo":
					versionInfo = PDFVersion.PDF12;
					break;
				case "Bl":
					versionInfo = PDFVersion.PDF12;
					break;
				case "PO":
					versionInfo = PDFVersion.PDF15;
					break;
				case "PC":
					versionInfo = PDFVersion.PDF15;
					break;
				case "PV":
					versionInfo = PDFVersion.PDF15;
					break;
				case "PI":
					versionInfo = PDFVersion.PDF15;
					break;
			}
			return versionInfo;
		}

		/// <summary>
		/// Validate against document standards
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips this element, but the finally still calls Finish so Start
				// and Finish stay paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Every trigger is optional, so each entry is validated only when present and
				// missing ones are never reported.
				ValidationContext = validation;
				// Start is called for each key before its value is read, so that a problem found
				// while reading or validating is attributed to that key.
				validation.Start("E");
				var entryE = EntryE;
				if (entryE != null)
				{
					entryE.Validate(validation);
				}
				validation.Start("X");
				var entryX = EntryX;
				if (entryX != null)
				{
					entryX.Validate(validation);
				}
				validation.Start("D");
				var entryD = EntryD;
				if (entryD != null)
				{
					entryD.Validate(validation);
				}
				validation.Start("U");
				var entryU = EntryU;
				if (entryU != null)
				{
					entryU.Validate(validation);
				}
				validation.Start("Fo");
				var entryFo = EntryFo;
				if (entryFo != null)
				{
					entryFo.Validate(validation);
				}
				validation.Start("Bl");
				var entryBl = EntryBl;
				if (entryBl != null)
				{
					entryBl.Validate(validation);
				}
				validation.Start("PO");
				var entryPO = EntryPO;
				if (entryPO != null)
				{
					entryPO.Validate(validation);
				}
				validation.Start("PC");
				var entryPC = EntryPC;
				if (entryPC != null)
				{
					entryPC.Validate(validation);
				}
				validation.Start("PV");
				var entryPV = EntryPV;
				if (entryPV != null)
				{
					entryPV.Validate(validation);
				}
				validation.Start("PI");
				var entryPI = EntryPI;
				if (entryPI != null)
				{
					entryPI.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context in the finally keeps a stale context from leaking into
				// later validations of this instance.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		#region Entries
		/// <summary>
		/// Cursor enters the annotation’s active area
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.2</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryE
		{
			get
			{
				// Autodetect lets the factory pick the element type for the action found. The
				// result is cached until ClearCache, and a setter replaces the cache with the
				// value it stores.
				return mEntryE = mEntryE ?? GetElement<ActionElement>("E", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryE = SetElement<ActionElement>("E", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Cursor exits the annotation’s active area
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.2</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryX
		{
			get
			{
				return mEntryX = mEntryX ?? GetElement<ActionElement>("X", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryX = SetElement<ActionElement>("X", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Mouse button is pressed inside the annotation’s active area
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.2</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryD
		{
			get
			{
				return mEntryD = mEntryD ?? GetElement<ActionElement>("D", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryD = SetElement<ActionElement>("D", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Mouse button is released inside the annotation’s active area
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.2</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryU
		{
			get
			{
				return mEntryU = mEntryU ?? GetElement<ActionElement>("U", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryU = SetElement<ActionElement>("U", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Field receives input focus
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.2</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryFo
		{
			get
			{
				return mEntryFo = mEntryFo ?? GetElement<ActionElement>("Fo", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryFo = SetElement<ActionElement>("Fo", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Field loses input focus
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.2</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryBl
		{
			get
			{
				return mEntryBl = mEntryBl ?? GetElement<ActionElement>("Bl", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryBl = SetElement<ActionElement>("Bl", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Page containing annotation was opened
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.5</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryPO
		{
			get
			{
				return mEntryPO = mEntryPO ?? GetElement<ActionElement>("PO", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryPO = SetElement<ActionElement>("PO", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Page containing annotation was closed
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.5</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryPC
		{
			get
			{
				return mEntryPC = mEntryPC ?? GetElement<ActionElement>("PC", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryPC = SetElement<ActionElement>("PC", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Page containing annotation became visible
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.5</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryPV
		{
			get
			{
				return mEntryPV = mEntryPV ?? GetElement<ActionElement>("PV", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryPV = SetElement<ActionElement>("PV", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Page containing annotation was no longer visible
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.5</para>
		/// <para>Direct</para>
		/// </summary>
		public ActionElement EntryPI
		{
			get
			{
				return mEntryPI = mEntryPI ?? GetElement<ActionElement>("PI", false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryPI = SetElement<ActionElement>("PI", false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion
		#endregion

		#region Events
		/// <summary>
		/// Used to clear any caches that the instance may have
		/// </summary>
		public override void ClearCache()
		{
			// Every cached trigger is dropped so the next read reflects the current document; a
			// new entry field must also be reset here.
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
	}
}
