/*
 * Wraps a halftone dictionary whose HalftoneType is expected to be 10, and exposes its entries as
 * typed properties that read and write the underlying dictionary atom. Constructors either attach
 * to an existing atom or indirect object, throwing ArgumentException when Assign fails, or create
 * a new dictionary in the host of a related element. Validate checks the entries in a fixed order,
 * opening each one with validation.Start before reporting a missing or incorrect value. The
 * transfer function is cached in a field that ClearCache resets.
 */
using System;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class
	Type10HalftoneElement :
		HalftoneElement {

		#region constructors

		public
		Type10HalftoneElement(
		)
		{}

		/// <summary>
		/// Attaches to an atom that already lives in host; if Assign rejects it, the object is
		/// unusable and construction fails.
		/// </summary>
		public
		Type10HalftoneElement(
			Atom atom,
			IndirectObject host
		) :
			this()
		{
			if ( !Assign( atom, host ) )
			throw new ArgumentException( @"Unable to create from atom." );
		}

		public
		Type10HalftoneElement(
			IndirectObject obj
		) :
			this ()
		{
			if ( !Assign( obj ) )
			throw new ArgumentException( @"Unable to create from object." );
		}

		/// <summary>
		/// Only an explicit Indirect or Direct option changes the flag, and it must be set before
		/// Create, which builds the new dictionary in the same host as relation.
		/// </summary>
		public
		Type10HalftoneElement(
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
			return Element.Clone<Type10HalftoneElement>( this, Indirect );
		}

		#endregion

		#region Validation

		/// <summary>
		/// Adds to the base list rather than replacing it; Type is not added, matching Validate,
		/// which checks Type only when it is present.
		/// </summary>
		internal override
		void
		GetRequiredEntries(
			System.Collections.Generic.List<String> entries
		)
		{
			base.GetRequiredEntries( entries );

			entries.AddRange( new String[] {
				"HalftoneType",
				"Xsquare",
				"Ysquare",
			});
		}

		public override
		PDFVersion
		GetEntryVersion(
			String entry
		)
		{
			// The base class answers first; the local table applies only when the base returns
			// Unspecified, and any key not listed also yields Unspecified.
			PDFVersion version = base.GetEntryVersion( entry );

			if ( version != PDFVersion.Unspecified )
			return version;

			switch ( entry )
			{
				case ( "Type" ): return PDFVersion.PDF10;
				case ( "HalftoneType" ): return PDFVersion.PDF10;
				case ( "HalftoneName" ): return PDFVersion.PDF10;
				case ( "Xsquare" ): return PDFVersion.PDF10;
				case ( "Ysquare" ): return PDFVersion.PDF10;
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
				// A false Start returns at once, but the finally block still clears the context
				// and calls Finish.
				if ( !validation.Start( this ) )
				return;

				base.Validate( validation );
				// Set once base.Validate has returned, so the entry checks below always report
				// through this validation.
				ValidationContext = validation;

				#region Required and Optional Entries from Relevant Dictionary

				// Every report refers to the entry named by the most recent Start, so each check
				// must follow its own Start call.
				validation.Start( "Type" );
				string EntryTypeVal = EntryType;

				if ( EntryTypeVal != null && EntryTypeVal != "Halftone" )
				validation.ReportIncorrectEntryValue( EntryTypeVal );

				validation.Start( "HalftoneType" );
				int? EntryHalftoneTypeVal = EntryHalftoneType;

				// An absent value gives one missing-entry report; a present value other than 10,
				// for example 16, is reported as the text "16".
				if ( !EntryHalftoneTypeVal.HasValue )
				validation.ReportMissingRequiredEntry();

				if ( EntryHalftoneTypeVal.HasValue && EntryHalftoneTypeVal != 10 )
				validation.ReportIncorrectEntryValue( EntryHalftoneTypeVal.ToString() );

				validation.Start( "HalftoneName" );
				string EntryHalftoneNameVal = EntryHalftoneName;

				validation.Start( "Xsquare" );
				int? EntryXsquareVal = EntryXsquare;

				// Xsquare and Ysquare are only checked for presence; any integer value passes.
				if ( !EntryXsquareVal.HasValue )
				validation.ReportMissingRequiredEntry();

				validation.Start( "Ysquare" );
				int? EntryYsquareVal = EntryYsquare;

				if ( !EntryYsquareVal.HasValue )
				validation.ReportMissingRequiredEntry();

				validation.Start( "TransferFunction" );
				Element EntryTransferFunctionVal = EntryTransferFunction;
				
				// A name is accepted only if it is Identity; whether it is a name or a function,
				// the element is then validated.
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
				// Any exception thrown by a check becomes a report against this element instead of
				// reaching the caller.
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
		EntryXsquare
		{
			// Validate treats a null from this getter as a missing entry.
			get { return GetNum( "Xsquare" ); }
			set { SetNum( "Xsquare", value ); }
		}

		public
		int?
		EntryYsquare
		{
			get { return GetNum( "Ysquare" ); }
			set { SetNum( "Ysquare", value ); }
		}

		public
		Element
		EntryTransferFunction
		{
			// The entry is resolved through the host, so an indirect reference is followed. A name
			// becomes a plain Element on the original reference atom, and anything else is read as
			// a FunctionElement. When the entry resolves to null nothing is cached, so the lookup
			// runs again on the next get.
			get
			{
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
				// A name, or any element that is not a FunctionElement, goes through the
				// autodetect factory; a FunctionElement is stored with its own type; null is
				// passed with no factory. The returned element becomes the new cache.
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
			// Clearing the cache makes the next get reread the dictionary, which is needed after
			// the atom changes outside the setter.
			base.ClearCache();
			mEntryTransferFunction = null;
		}

		#region Variables

		/// <summary>
		/// Null means the transfer function has not been read yet, or was cleared.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected Element mEntryTransferFunction;

		#endregion
	}
}
