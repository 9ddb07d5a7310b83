using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The EmbeddedGoToActionElement class represents go-to action stored in embedded files.
	/// </summary>
	public class EmbeddedGoToActionElement : ActionElement
	{
		/// <summary>
		/// The underlying FileSpecificationElement for the GoTo TYPE ENTRY "F" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF = null;
		/// <summary>
		/// The underlying Element for the GoTo TYPE ENTRY "D" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD = null;
		/// <summary>
		/// The underlying TargetElement for the GoTo TYPE ENTRY "T" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TargetElement mEntryT = null;

		/// <summary>
		/// Initializes a new instance of the EmbeddedGoToActionElement class.
		/// </summary>
		public EmbeddedGoToActionElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedGoToActionElement class with the specified atom in the specified document.
		/// </summary>
		/// <param name="atom">The atom that the element is created from.</param>
		/// <param name="host">The indirect object that the atom is part of.</param>
		public EmbeddedGoToActionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedGoToActionElement class retrieved from the specified object.
		/// </summary>
		/// <param name="obj">The object to retrieve the element from.</param>
		public EmbeddedGoToActionElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedGoToActionElement class as a new object in the specified object's document,
		/// and having the specified object's initial value.
		/// </summary>
		/// <param name="relation">The element whose document the new element will belong to.</param>
		/// <param name="options">Initial options for the new object.</param>
		public EmbeddedGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// An element-specific implementation of IElement.Clone.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{
			return Clone<EmbeddedGoToActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] 
			{ 
				am.bkj(1512988249), // "S"
				am.bkj(1512994389), // "D"
				am.bkj(1512991442), // "T"
			});
		}

		/// <summary>
		/// An element-specific implementation of IElement.GetEntryVersion.
		/// </summary>
		/// <param name="entry">The relative entry name. This could point be a value, a dictionary key, or something more complex.</param>
		/// <returns>An entry specific PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pv = base.GetEntryVersion(entry);
			if (pv != 0)
				return pv;
			if (entry == am.bkj(1512988249)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512980394)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512994389)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513011178)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991442)) return PDFVersion.PDF10;
			return pv;
		}

		/// <summary>
		/// Validates the element against a validation process.
		/// </summary>
		/// <param name="validation">The validation object to record errors against and to reference state.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				// S
				validation.Start(am.bkj(1512988249));
				string sEntryS = EntryS;
				if (null == sEntryS) validation.ReportMissingRequiredEntry();
				if (sEntryS != am.bkj(1512993211) && sEntryS != null) validation.ReportIncorrectEntryValue(sEntryS);

				// F
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement eEntryF = EntryF;
				if (null != eEntryF)
					eEntryF.Validate(validation);

				// D
				validation.Start(am.bkj(1512994389));
				Element eEntryD = EntryD;
				if (null != eEntryD && eEntryD.Atom is Atoms.NameAtom)
				{
					string ignoredName = ((Atoms.NameAtom)eEntryD.Atom).Text;
				}
				if (null != eEntryD && eEntryD.Atom is Atoms.StringAtom)
				{
					string ignoredText = ((Atoms.StringAtom)eEntryD.Atom).Text;
				}
				if (null != eEntryD && eEntryD != null)
					eEntryD.Validate(validation);

				// NewWindow
				validation.Start(am.bkj(1513011178));
				bool? bEntryNewWindow = EntryNewWindow;

				// T
				validation.Start(am.bkj(1512991442));
				TargetElement eEntryT = EntryT;
				if (null != eEntryT)
					eEntryT.Validate(validation);

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Generated from XPS Schema

		// XPS code generate v14.3.0.0
		// <auto-generated />

		/// <summary>
		/// GoTo TYPE ENTRY "F"; The target document.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394) /* "F" */, false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394) /* "F" */, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		/// GoTo TYPE ENTRY "D"; The destination to jump to.
		/// </summary>
		public Element EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					Atoms.Atom atom = DictAtom[am.bkj(1512994389) /* "D" */];
					Atoms.Atom derefedAtom = Host.Resolve(atom);
					if (derefedAtom != null)
					{
						if (derefedAtom is Atoms.NameAtom)
							mEntryD = new Element(atom, Host);
						else if (derefedAtom is Atoms.StringAtom)
							mEntryD = new Element(atom, Host);
						else
							mEntryD = GetElement<DestinationElement>(am.bkj(1512994389) /* "D" */, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryD;
			}
			set
			{
				if (value != null && value.Atom is Atoms.NameAtom)
					mEntryD = SetElement<Element>(am.bkj(1512994389) /* "D" */, false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is Atoms.StringAtom)
					mEntryD = SetElement<Element>(am.bkj(1512994389) /* "D" */, false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement)
					mEntryD = SetElement<DestinationElement>(am.bkj(1512994389) /* "D" */, false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null)
					mEntryD = SetElement<Element>(am.bkj(1512994389) /* "D" */, false, ElementFactories.AutodetectFactory, value);
				else
					mEntryD = SetElement<Element>(am.bkj(1512994389) /* "D" */, false, null, null);
			}
		}

		/// <summary>
		/// GoTo TYPE ENTRY "NewWindow"; A flag specifying whether to open the destination document in a new window. If this flag is false, the destination document shall replace the current document in the same window.
		/// </summary>
		public bool? EntryNewWindow
		{
			get { return GetBool(am.bkj(1513011178)); }
			set { SetBool(am.bkj(1513011178), value); }
		}

		/// <summary>
		/// GoTo TYPE ENTRY "T"; A target dictionary specifying the element in the target document to jump to.
		/// </summary>
		public TargetElement EntryT
		{
			get
			{
				if (mEntryT == null) mEntryT = GetElement<TargetElement>(am.bkj(1512991442) /* "T" */, false, null /* no default factory */);
				return mEntryT;
			}
			set
			{
				mEntryT = SetElement<TargetElement>(am.bkj(1512991442) /* "T" */, false, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// Clears the element's underlying cache. All the element's cached children are destroyed but not unassigned, and new elements will be created on subsequent queries for cached children.
		/// This method is commonly called when a page has been flattened.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryD = null;
			mEntryT = null;
		}

		#endregion
	}
}
