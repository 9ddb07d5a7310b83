using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.POIs;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Wrappers;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// An AppearanceElement object represents a PDF appearance dictionary.
	/// </summary>
	public class AppearanceElement : Element
	{
		/// <summary>
		/// Create an AppearanceElement. 
		/// </summary>
		public AppearanceElement()
		{
		}

		/// <summary>
		/// Create an AppearanceElement.
		/// </summary>
		/// <param name="atom">An existing atom for this AppearanceElement.</param>
		/// <param name="host">The parized PDF file which contains the AppearanceElement.</param>
		public AppearanceElement( Atom atom, IndirectObject host )
			: this()
		{
			if( !Assign( atom, host ) )
				throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.GetString( "JBGCompressor0" ) );
		}

		/// <summary>
		/// Create an AppearanceElement.
		/// </summary>
		/// <param name="obj">An IndirectObject containing the entries of the AppearanceElement.</param>
		public AppearanceElement( IndirectObject obj )
			: this()
		{
			if( !Assign( obj ) )
				throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.GetString( "JBGCompressor0" ) );
		}

		/// <summary>
		/// Create an AppearanceElement.
		/// </summary>
		/// <param name="relation">The element used to determine the host object for the new linked AppearanceElement.</param>
		/// <param name="options">Specifies how the AppearanceElement will be added to the host object. The default is <see cref="CreationOptions.Default">CreationOptions.Default</see>.</param>
		public AppearanceElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			if( options == CreationOptions.Indirect ) Indirect = true;
			if( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		/// <summary>
		/// Assign an object to this AppearanceElement.
		/// </summary>
		/// <param name="atom">The object to assign to this AppearanceElement.</param>
		/// <param name="host">The parized PDF file which contains this AppearanceElement.</param> 
		/// <returns>Returns true if the assignment succeeds.</returns>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Only a dictionary atom can back an appearance dictionary, so any other atom type
			// fails the assignment.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone the AppearanceElement.
		/// </summary>
		/// <returns>A duplicate that can be added back to the host file.</returns>
		public override object Clone()
		{
			return Elements.Element.Clone( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// N is the only required entry; R and D may be absent.
			entries.AddRange( new string[] { "N" } );
		}

		/// <summary>
		/// Get the minimum required PDF version for an AppearanceElement entry.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion version = base.GetEntryVersion( entry );
			if( version != PDFVersion.PDFUnknown ) return version;

			switch( entry )
			{
				case "N": return PDFVersion.PDF10;
				case "R": return PDFVersion.PDF10;
				case "D": return PDFVersion.PDF10;
			}

			return version;
		}

		/// <summary>
		/// Validate this AppearanceElement.
		/// </summary>
		/// <param name="validation">The validation state used during validation.</param>
		public override void Validate( Validation validation )
		{
			try
			{
				if( !validation.Start( this ) ) return;

				base.Validate( validation );

				ValidationContext = validation;

				// Each appearance may be a single stream or a dictionary of sub-appearances, and
				// both kinds validate through Element.Validate.
				validation.Start( "N" ); Element N = EntryN;
				if( N != null )
				{
					if( N != null ) N.Validate( validation );
				}
				validation.Start( "R" ); Element R = EntryR;
				if( R != null )
				{
					if( R != null ) R.Validate( validation );
				}
				validation.Start( "D" ); Element D = EntryD;
				if( D != null )
				{
					if( D != null ) D.Validate( validation );
				}
			}
			catch( Exception ex ) { validation.ReportException( this, ex ); }
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryN;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryR;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryD;

		/// <summary>
		/// Access to the entry 'N'.
		/// </summary>
		public Element EntryN
		{
			get
			{
				if( mEntryN == null )
				{
					// The entry is resolved first so that an indirect reference can be inspected
					// for its Type or Subtype key before choosing a wrapper.
					Atom atom = DictAtom[ "N" ];
					Atom resolved = Host.Resolve( atom );

					// An entry that is missing or is not a dictionary yields null and is not
					// cached, so it is resolved again on the next read.
					if( resolved == null || !( resolved is DictAtom ) ) mEntryN = null;
					else if( ( (DictAtom)resolved ).Contains( "Type" ) || ( (DictAtom)resolved ).Contains( "Subtype" ) ) mEntryN = GetElement<FormXObjectElement>( "N", true, ElementFactories.AutodetectFactory );
					else mEntryN = GetDictElement<FormXObjectElement>( "N", true, ElementFactories.AutodetectFactory );
				}
				return mEntryN;
			}
			set
			{
				// The order matters: a stream is tested before a dictionary of streams, and any
				// other element is stored generically. Null removes the entry.
				if( value is FormXObjectElement ) mEntryN = SetElement<FormXObjectElement>( "N", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value );
				else if( value is DictElement<FormXObjectElement> ) mEntryN = SetDictElement<FormXObjectElement>( "N", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value );
				else if( value != null ) mEntryN = SetElement<Element>( "N", true, ElementFactories.AutodetectFactory, (Element)value );
				else mEntryN = SetElement<Element>( "N", true, null, null );
			}
		}
		/// <summary>
		/// Access to the entry 'R'.
		/// </summary>
		public Element EntryR
		{
			get
			{
				if( mEntryR == null )
				{
					Atom atom = DictAtom[ "R" ];
					// As with N, a dictionary that has a Type or Subtype key is read as a form stream
					// and one without either as a dictionary of streams.
					Atom resolved = Host.Resolve( atom );

					if( resolved == null || !( resolved is DictAtom ) ) mEntryR = null;
					else if( ( (DictAtom)resolved ).Contains( "Type" ) || ( (DictAtom)resolved ).Contains( "Subtype" ) ) mEntryR = GetElement<FormXObjectElement>( "R", true, ElementFactories.AutodetectFactory );
					else mEntryR = GetDictElement<FormXObjectElement>( "R", true, ElementFactories.AutodetectFactory );
				}
				return mEntryR;
			}
			set
			{
				if( value is FormXObjectElement ) mEntryR = SetElement<FormXObjectElement>( "R", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value );
				else if( value is DictElement<FormXObjectElement> ) mEntryR = SetDictElement<FormXObjectElement>( "R", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value );
				else if( value != null ) mEntryR = SetElement<Element>( "R", true, ElementFactories.AutodetectFactory, (Element)value );
				else mEntryR = SetElement<Element>( "R", true, null, null );
			}
		}
		/// <summary>
		/// Access to the entry 'D'.
		/// </summary>
		public Element EntryD
		{
			get
			{
				if( mEntryD == null )
				{
					Atom atom = DictAtom[ "D" ];
					// The down appearance uses the same Type or Subtype choice between a single
					// stream and a dictionary of streams.
					Atom resolved = Host.Resolve( atom );

					if( resolved == null || !( resolved is DictAtom ) ) mEntryD = null;
					else if( ( (DictAtom)resolved ).Contains( "Type" ) || ( (DictAtom)resolved ).Contains( "Subtype" ) ) mEntryD = GetElement<FormXObjectElement>( "D", true, ElementFactories.AutodetectFactory );
					else mEntryD = GetDictElement<FormXObjectElement>( "D", true, ElementFactories.AutodetectFactory );
				}
				return mEntryD;
			}
			set
			{
				if( value is FormXObjectElement ) mEntryD = SetElement<FormXObjectElement>( "D", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value );
				else if( value is DictElement<FormXObjectElement> ) mEntryD = SetDictElement<FormXObjectElement>( "D", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value );
				else if( value != null ) mEntryD = SetElement<Element>( "D", true, ElementFactories.AutodetectFactory, (Element)value );
				else mEntryD = SetElement<Element>( "D", true, null, null );
			}
		}
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// The cache fields are cleared so that the next read detects the wrapper kind again.
			mEntryN = null;
			mEntryR = null;
			mEntryD = null;
		}
	}
}
