using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element for an FDF named page reference dictionary. The entry behind EntryName is required;
	/// the file specification entry is optional.
	/// </summary>
	public class FDFNamedPageReferenceElement : Element
	{
		#region Fields

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FileSpecificationElement mEntryF;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FDFNamedPageReferenceElement class.
		/// </summary>
		public	FDFNamedPageReferenceElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FDFNamedPageReferenceElement class.
		/// </summary>
		/// <param name="atom">The Atom providing the initial dictionary.</param>
		/// <param name="host">The host of this named page reference.</param>
		/// <exception cref="System.ArgumentException">An error if the dictionary of the specified atom is NULL.</exception>
		public	FDFNamedPageReferenceElement( Atom atom, IndirectObject host ) : this()
		{
			// Assign fails when the atom does not hold a dictionary, so a non-dictionary atom
			// makes this constructor throw.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( WorkingText.xfmetComponentFoolery, WorkingText.bjvfbAtom );
		}

		/// <summary>
		/// Initializes a new instance of the FDFNamedPageReferenceElement class.
		/// </summary>
		/// <param name="obj">The IndirectObject or ObjectSoup that is the host of dictionary for this named page reference.</param>
		/// <exception cref="System.ArgumentException">An error if the dictionary of the specified IndirectObject or ObjectSoup is NULL.</exception>
		public	FDFNamedPageReferenceElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( WorkingText.xfmetComponentFoolery, WorkingText.bjvfbIndirectObjectOrObjectSoup );
		}

		/// <summary>
		/// Initializes a new instance of the FDFNamedPageReferenceElement class within the same object soup as the specified component.
		/// </summary>
		/// <param name="relation">An existing component that will act as parent to this new named page reference.</param>
		/// <param name="options">A value from the CreationOptions enumeration that specifies whether the element is to be indirect or direct.</param>
		public	FDFNamedPageReferenceElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			// Default sets neither flag, leaving Indirect as the base class left it.
			if ( options == CreationOptions.Indirect )
				Indirect = true;

			if ( options == CreationOptions.Direct )
				Indirect = false;

			// Created in the host of the relation, so both belong to the same object soup.
			Create( relation.Host );
		}

		#endregion

		#region Public Methods

		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Base assignment runs first; the element only counts as assigned if the resulting
			// atom is a dictionary.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}	

		public override object Clone()
		{
			return Clone<FDFNamedPageReferenceElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );

			// Keep this list in step with the entries Validate reports as missing.
			entries.AddRange( new string[] { WorkingText.aesbZ1BMM } );
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Drop the cached file specification so the next EntryF read rebuilds it from the
			// dictionary.
			mEntryF = null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the referenced page.
		/// </summary>
		public string EntryName
		{
			get
			{
				return GetString( WorkingText.aesbZ1BMM );
			}
			set
			{
				SetString( WorkingText.aesbZ1BMM, value );
			}
		}

		/// <summary>
		/// Gets or sets the file specification of the referenced page.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				// Cached after the first read; a null result is not cached, so an absent entry is
				// looked up again on every access.
				if ( mEntryF == null )
					mEntryF = GetElement<FileSpecificationElement>( WorkingText.aesbZ1BME, false, ElementFactories.FileSpecificationFactory );
				return mEntryF;
			}
			set
			{
				// The cache holds whatever SetElement returns, not the value passed in.
				mEntryF = SetElement<FileSpecificationElement>( WorkingText.aesbZ1BME, false, ElementFactories.FileSpecificationFactory, value );
			}
		}

		#endregion

		#region Versioning

		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion result = base.GetEntryVersion( entry );

			// Entries the base class knows take precedence over the ones listed here.
			if ( result != PDFVersion.Unknown )
				return result;

			switch ( entry )
			{
				case WorkingText.aesbZ1BMM : case WorkingText.aesbZ1BME :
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
				// Set only after base validation, and cleared in finally even when validation
				// stops early or throws.
				ValidationContext = validation;

				validation.Start( WorkingText.aesbZ1BMM );
				// A null name means the required entry is absent.
				if ( EntryName == null )
					validation.ReportMissingRequiredEntry();

				validation.Start( WorkingText.aesbZ1BME );
				FileSpecificationElement entryF = EntryF;
				if ( entryF != null )
					entryF.Validate( validation );
			}
			catch ( Exception e )
			{
				// Exceptions are reported to the validation rather than thrown to the caller.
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
