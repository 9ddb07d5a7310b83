using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element for an FDF page dictionary. The templates array is required; the info dictionary is
	/// optional.
	/// </summary>
	public class FDFPageElement : Element
	{
		#region Fields

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement< FDFTemplateElement > mEntryTemplates;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryInfo;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FDFPageElement class.
		/// </summary>
		public	FDFPageElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FDFPageElement class.
		/// </summary>
		/// <param name="atom">The Atom providing the initial dictionary.</param>
		/// <param name="host">The host of this page.</param>
		/// <exception cref="System.ArgumentException">An error if the dictionary of the specified atom is NULL.</exception>
		public	FDFPageElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) )
				throw new ArgumentException( WorkingText.xfmetComponentFoolery, WorkingText.bjvfbAtom );
		}

		/// <summary>
		/// Initializes a new instance of the FDFPageElement class.
		/// </summary>
		/// <param name="obj">The IndirectObject or ObjectSoup that is the host of dictionary for this page.</param>
		/// <exception cref="System.ArgumentException">An error if the dictionary of the specified IndirectObject or ObjectSoup is NULL.</exception>
		public	FDFPageElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( WorkingText.xfmetComponentFoolery, WorkingText.bjvfbIndirectObjectOrObjectSoup );
		}

		/// <summary>
		/// Initializes a new instance of the FDFPageElement class within the same object soup as the specified component.
		/// </summary>
		/// <param name="relation">An existing component that will act as parent to this new page.</param>
		/// <param name="options">A value from the CreationOptions enumeration that specifies whether the element is to be indirect or direct.</param>
		public	FDFPageElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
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
			return base.Assign( atom, host ) && Atom is DictAtom;
		}	

		public override object Clone()
		{
			return Clone<FDFPageElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );

			// Only the templates entry is required here, which matches the missing-entry report in
			// Validate.
			entries.AddRange( new string[] { WorkingText.aesbZ1BMQ } );
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are dropped so later reads reflect the underlying dictionary.
			mEntryTemplates = null;
			mEntryInfo = null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the templates that make up the page.
		/// </summary>
		public ArrayElement< FDFTemplateElement > EntryTemplates
		{
			get
			{
				if ( mEntryTemplates == null )
					mEntryTemplates = GetArrayElement<FDFTemplateElement>( WorkingText.aesbZ1BMQ, false, false, false, null );
				return mEntryTemplates;
			}
			set
			{
				mEntryTemplates = SetArrayElement<FDFTemplateElement>( WorkingText.aesbZ1BMQ, false, false, false, null, value );
			}
		}

		/// <summary>
		/// Gets or sets the page information dictionary.
		/// </summary>
		public Element EntryInfo
		{
			get
			{
				if ( mEntryInfo == null )
					mEntryInfo = GetElement<Element>( WorkingText.aesbZ1BMF, false, null );
				return mEntryInfo;
			}
			set
			{
				// Info is kept as a generic Element, with no type-specific factory.
				mEntryInfo = SetElement<Element>( WorkingText.aesbZ1BMF, false, null, value );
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
				// Unrecognised entries fall through and return Unknown.
				case WorkingText.aesbZ1BMQ : case WorkingText.aesbZ1BMF :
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
				// Nested validations below read this context, so it must be set before they run.
				ValidationContext = validation;

				validation.Start( WorkingText.aesbZ1BMQ );
				ArrayElement< FDFTemplateElement > entryTemplates = EntryTemplates;
				// A missing templates array is reported; an empty array is accepted and validates
				// nothing.
				if ( entryTemplates == null )
					validation.ReportMissingRequiredEntry();
				else
				{
					int arrayCount = entryTemplates.Count;
					try
					{
						// Uses the cached field, which is non-null here because the EntryTemplates
						// getter just filled it. The array shares the context only for the loop,
						// and finally always resets it.
						mEntryTemplates.ValidationContext = ValidationContext;

						for ( int entryIndex = 0; entryIndex < arrayCount; ++entryIndex )
						{
							FDFTemplateElement entryItem = entryTemplates[ entryIndex ];
							// Null items are skipped rather than reported.
							if ( entryItem != null )
								entryItem.Validate( validation );
						}
					}
					finally
					{
						mEntryTemplates.ValidationContext = null;
					}
				}

				validation.Start( WorkingText.aesbZ1BMF );
				// Info is validated only when present.
				Element entryInfo = EntryInfo;
				if ( entryInfo != null )
					entryInfo.Validate( validation );
			}
			catch ( Exception e )
			{
				validation.ReportException( this, e );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		#endregion
	}
}
