/*
 * Wraps a halftone dictionary whose HalftoneType is expected to be 16, and exposes its entries as
 * typed properties backed by the dictionary atom. An instance is built in one of three ways: from
 * an existing atom, from an existing indirect object, or as a new dictionary created in the host
 * of a related element. The first two throw ArgumentException when Assign fails. Validate runs the
 * base checks first and then checks each entry in turn after naming it with validation.Start. The
 * transfer function element is cached in a field that ClearCache drops.
 */
using System;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class
	Type16HalftoneElement :
		HalftoneElement {

		#region constructors

		public
		Type16HalftoneElement(
		)
		{}

		/// <summary>
		/// Binds to an atom already held by host; an atom that Assign rejects makes the constructor
		/// throw.
		/// </summary>
		public
		Type16HalftoneElement(
			Atom atom,
			IndirectObject host
		) :
			this()
		{
			if ( !Assign( atom, host ) )
			throw new ArgumentException( @"Unable to create from atom." );
		}

		public
		Type16HalftoneElement(
			IndirectObject obj
		) :
			this ()
		{
			if ( !Assign( obj ) )
			throw new ArgumentException( @"Unable to create from object." );
		}

		/// <summary>
		/// Default options leave Indirect as it was. Indirect or Direct must be applied before
		/// Create, because Create builds the dictionary in relation's host.
		/// </summary>
		public
		Type16HalftoneElement(
			Element relation,
			CreationOptions options = CreationOptions.Default
		) :
			this()
		{
			if ( options == CreationOptions.Indirect )
			Indirect = true;

			if ( options == CreationOptions.Direct )
			Indirect = false;

			Create( relation.Host );
		}

		#endregion

		#region ICloneable

		public override
		Object
		Clone(
		)
		{
			return Element.Clone<Type16HalftoneElement>( this, Indirect );
		}

		#endregion

		#region Validation

		internal override
		void
		GetRequiredEntries(
			System.Collections.Generic.List<String> entries
		)
		{
			// Type is not added here, so a dictionary without Type is not listed as missing;
			// Validate checks Type only when a value exists.
			base.GetRequiredEntries( entries );

			entries.AddRange( new String[] {
				"HalftoneType",
				"Width",
				"Height",
			});
		}

		public override
		PDFVersion
		GetEntryVersion(
			String entry
		)
		{
			// The base class's answer wins unless it is Unspecified; keys missing from both tables
			// come back as Unspecified.
			PDFVersion version = base.GetEntryVersion( entry );

			if ( version != PDFVersion.Unspecified )
			return version;

			switch ( entry )
			{
				case ( "Type" ): return PDFVersion.PDF10;
				case ( "HalftoneType" ): return PDFVersion.PDF10;
				case ( "HalftoneName" ): return PDFVersion.PDF10;
				case ( "Width" ): return PDFVersion.PDF10;
				case ( "Height" ): return PDFVersion.PDF10;
				case ( "Width2" ): return PDFVersion.PDF10;
				case ( "Height2" ): return PDFVersion.PDF10;
				case ( "TransferFunction" ): return PDFVersion.PDF10;
			}
			return PDFVersion.Unspecified;
		}

		public override
		void
		Validate(
			Validation validation
		)
		{
			try
			{
				// Returning here still runs the finally block, so Finish pairs with every Start on
				// this element.
				if ( !validation.Start( this ) )
				return;

				base.Validate( validation );
				// Assigned only after base.Validate has finished, so the checks below report
				// through this validation.
				ValidationContext = validation;

				#region Required and Optional Entries from Relevant Dictionary

				// Each report refers to the entry opened by the latest Start, so the order Start,
				// read, report must hold for every entry.
				validation.Start( "Type" );
				string EntryTypeVal = EntryType;

				if ( EntryTypeVal != null && EntryTypeVal != "Halftone" )
				validation.ReportIncorrectEntryValue( EntryTypeVal );

				validation.Start( "HalftoneType" );
				int? EntryHalftoneTypeVal = EntryHalftoneType;

				// A missing HalftoneType gives one report; a present wrong value, for example 10,
				// is reported as the text "10".
				if ( !EntryHalftoneTypeVal.HasValue )
				validation.ReportMissingRequiredEntry();

				if ( EntryHalftoneTypeVal.HasValue && EntryHalftoneTypeVal != 16 )
				validation.ReportIncorrectEntryValue( EntryHalftoneTypeVal.ToString() );

				validation.Start( "HalftoneName" );
				string EntryHalftoneNameVal = EntryHalftoneName;

				validation.Start( "Width" );
				int? EntryWidthVal = EntryWidth;

				// Only Width and Height are required. Any integer passes, including zero.
				if ( !EntryWidthVal.HasValue )
				validation.ReportMissingRequiredEntry();

				validation.Start( "Height" );
				int? EntryHeightVal = EntryHeight;

				if ( !EntryHeightVal.HasValue )
				validation.ReportMissingRequiredEntry();

				// Width2 and Height2 are read with no presence or value check.
				validation.Start( "Width2" );
				int? EntryWidth2Val = EntryWidth2;

				validation.Start( "Height2" );
				int? EntryHeight2Val = EntryHeight2;

				validation.Start( "TransferFunction" );
				Element EntryTransferFunctionVal = EntryTransferFunction;
				
				// Only the name Identity is allowed; the element is validated afterwards, whether
				// it is a name or a function.
				if ( EntryTransferFunctionVal != null && EntryTransferFunctionVal.Atom is NameAtom )
				{
					string name = ( (NameAtom)EntryTransferFunctionVal.Atom ).Text;
					if ( name != "Identity" && name != null )
					validation.ReportIncorrectEntryValue( name );
				}
				if ( EntryTransferFunctionVal != null && EntryTransferFunctionVal != null )
				EntryTransferFunctionVal.Validate( validation );

				#endregion

			}
			catch ( Exception exception )
			{
				// An exception from any check is recorded against this element and does not
				// propagate.
				validation.ReportException( this, exception );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		#endregion

		#region Entries

		public
		String
		EntryHalftoneName
		{
			get { return GetString( "HalftoneName" ); }
			set { SetString( "HalftoneName", value ); }
		}

		public
		int?
		EntryWidth
		{
			get { return GetNum( "Width" ); }
			set { SetNum( "Width", value ); }
		}

		public
		int?
		EntryHeight
		{
			get { return GetNum( "Height" ); }
			set { SetNum( "Height", value ); }
		}

		public
		int?
		EntryWidth2
		{
			get { return GetNum( "Width2" ); }
			set { SetNum( "Width2", value ); }
		}

		public
		int?
		EntryHeight2
		{
			get { return GetNum( "Height2" ); }
			set { SetNum( "Height2", value ); }
		}

		public
		Element
		EntryTransferFunction
		{
			get
			{
				// The entry is resolved through the host, so an indirect reference is followed. A
				// name is wrapped as a plain Element on the unresolved reference atom; anything
				// else becomes a FunctionElement. A null resolution is not cached, so each get
				// repeats the lookup until the entry exists.
				if ( mEntryTransferFunction == null )
				{
					Atom referenceAtom = DictAtom[ "TransferFunction" ];
					Atom resolved = Host.Resolve( referenceAtom );

					if ( resolved != null )
					{
						if ( resolved is NameAtom )
						mEntryTransferFunction = new Element( referenceAtom, Host );
						else
						mEntryTransferFunction = GetElement<FunctionElement>( "TransferFunction", false, null );
					}
				}
				return mEntryTransferFunction;
			}
			set
			{
				// Non-function elements and names are written through the autodetect factory, a
				// FunctionElement keeps its type, and null goes through with no factory. Whatever
				// SetElement returns replaces the cache.
				if ( value != null && value.Atom is NameAtom )
				mEntryTransferFunction = SetElement<Element>( "TransferFunction", false, ElementFactories.AutodetectFactory, value );

				else if ( value is FunctionElement )
				mEntryTransferFunction = SetElement<FunctionElement>( "TransferFunction", false, null, value as FunctionElement );

				else if ( value != null )
				mEntryTransferFunction = SetElement<Element>( "TransferFunction", false, ElementFactories.AutodetectFactory, value );

				else
				mEntryTransferFunction = SetElement<Element>( "TransferFunction", false, null, null );
			}
		}

		#endregion

		public override
		void
		ClearCache(
		)
		{
			// Drops the cached element so the next get rereads the dictionary; needed when the
			// atom changes other than through the setter.
			base.ClearCache();
			mEntryTransferFunction = null;
		}

		#region Variables

		/// <summary>
		/// Null until EntryTransferFunction first reads a value, and again after ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected Element mEntryTransferFunction;

		#endregion
	}
}
