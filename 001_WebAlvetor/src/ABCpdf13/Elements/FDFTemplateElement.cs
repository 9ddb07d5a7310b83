using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element for an FDF template dictionary. The TRef entry is required; the fields array and the
	/// rename flag are optional.
	/// </summary>
	public class FDFTemplateElement : Element
	{
		#region Fields

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FDFNamedPageReferenceElement mEntryTRef;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement< FieldElement > mEntryFields;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FDFTemplateElement class.
		/// </summary>
		public	FDFTemplateElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FDFTemplateElement class.
		/// </summary>
		/// <param name="atom">The Atom providing the initial dictionary.</param>
		/// <param name="host">The host of this template.</param>
		/// <exception cref="System.ArgumentException">An error if the dictionary of the specified atom is NULL.</exception>
		public	FDFTemplateElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) )
				throw new ArgumentException( WorkingText.xfmetComponentFoolery, WorkingText.bjvfbAtom );
		}

		/// <summary>
		/// Initializes a new instance of the FDFTemplateElement class.
		/// </summary>
		/// <param name="obj">The IndirectObject or ObjectSoup that is the host of dictionary for this template.</param>
		/// <exception cref="System.ArgumentException">An error if the dictionary of the specified IndirectObject or ObjectSoup is NULL.</exception>
		public	FDFTemplateElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( WorkingText.xfmetComponentFoolery, WorkingText.bjvfbIndirectObjectOrObjectSoup );
		}

		/// <summary>
		/// Initializes a new instance of the FDFTemplateElement class within the same object soup as the specified component.
		/// </summary>
		/// <param name="relation">An existing component that will act as parent to this new template.</param>
		/// <param name="options">A value from the CreationOptions enumeration that specifies whether the element is to be indirect or direct.</param>
		public	FDFTemplateElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				Indirect = true;

			if ( options == CreationOptions.Direct )
				Indirect = false;

			Create( relation.Host );
		}

		#endregion

		#region Public Methods

		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Only dictionary atoms are accepted, as in the other FDF elements.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}	

		public override object Clone()
		{
			return Clone<FDFTemplateElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );

			// The named page reference is the only required entry here.
			entries.AddRange( new string[] { WorkingText.aesbZ1BMZ } );
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Cached wrappers are cleared; EntryRename is read directly and needs no cache.
			mEntryTRef = null;
			mEntryFields = null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the named page reference of the template.
		/// </summary>
		public FDFNamedPageReferenceElement EntryTRef
		{
			get
			{
				if ( mEntryTRef == null )
					mEntryTRef = GetElement<FDFNamedPageReferenceElement>( WorkingText.aesbZ1BMZ, false, null );
				return mEntryTRef;
			}
			set
			{
				mEntryTRef = SetElement<FDFNamedPageReferenceElement>( WorkingText.aesbZ1BMZ, false, null, value );
			}
		}

		/// <summary>
		/// Gets or sets the fields of the template.
		/// </summary>
		public ArrayElement< FieldElement > EntryFields
		{
			get
			{
				if ( mEntryFields == null )
					mEntryFields = GetArrayElement<FieldElement>( WorkingText.aesbZ1BNA, true, false, false, ElementFactories.FieldElementFromAtom );
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FieldElement>( WorkingText.aesbZ1BNA, true, false, false, ElementFactories.FieldElementFromAtom, value );
			}
		}

		/// <summary>
		/// Gets or sets whether the fields of the template are to be renamed.
		/// </summary>
		public bool? EntryRename
		{
			get
			{
				// Null when the entry is absent, so callers can tell absent apart from false.
				return GetBool( WorkingText.aesbZ1BMI );
			}
			set
			{
				SetBool( WorkingText.aesbZ1BMI, value );
			}
		}

		#endregion

		#region Versioning

		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion result = base.GetEntryVersion( entry );

			if ( result != PDFVersion.Unknown )
				return result;

			switch ( entry )
			{
				// All three template entries date from PDF 1.0.
				case WorkingText.aesbZ1BMZ : case WorkingText.aesbZ1BNA : case WorkingText.aesbZ1BMI :
					return PDFVersion.PDF10;
			}

			return result;
		}

		#endregion

		#region Validation

		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) )
					return;

				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( WorkingText.aesbZ1BMZ );
				int entryIndex;
				FDFNamedPageReferenceElement entryTRef = EntryTRef;
				// Missing TRef is reported; when present it is validated recursively.
				if ( entryTRef == null )
					validation.ReportMissingRequiredEntry();
				if ( entryTRef != null )
					entryTRef.Validate( validation );

				validation.Start( WorkingText.aesbZ1BNA );
				ArrayElement< FieldElement > entryFields = EntryFields;
				// Fields are optional, so nothing is reported when they are absent.
				if ( entryFields != null )
				{
					int arrayCount = entryFields.Count;
					try
					{
						// Relies on the EntryFields getter having populated mEntryFields just
						// above.
						mEntryFields.ValidationContext = ValidationContext;

						for ( entryIndex = 0; entryIndex < arrayCount; ++entryIndex )
						{
							FieldElement entryItem = entryFields[ entryIndex ];
							if ( entryItem != null )
								entryItem.Validate( validation );
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}

				validation.Start( WorkingText.aesbZ1BMI );
				// Reading the value runs under the rename entry's validation context, so any
				// exception it raises is reported through the catch below.
				bool? entryRename = EntryRename;
			}
			catch ( Exception e )
			{
				validation.ReportException( this, e );
			}
			finally
			{
				ValidationContext = null;
				// Finish always pairs with Start(this), including on early return or exception.
				validation.Finish( this );
			}
		}

		#endregion
	}
}
