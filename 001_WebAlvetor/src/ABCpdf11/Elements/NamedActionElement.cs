/*
 * Represents an action whose S and N entries are both required, adding them to the base class's
 * required entries and version map. Validate reports a missing S or N, an S other than AM.SNamed,
 * and an N outside the four page values NextPage, PrevPage, FirstPage and LastPage.
 */
namespace WebAlvetor.ABCpdf11.Elements {
	using System;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class NamedActionElement : ActionElement {

		static private new class AM {
			public static string S { get { return am.bkj( 1512988249 ); } }
			public static string SNamed { get { return am.bkj( 1512993183 ); } }
			public static string N { get { return am.bkj( 1512993842 ); } }
			public static string NextPage { get { return am.bkj( 1513006598 ); } }
			public static string PrevPage { get { return am.bkj( 1513006609 ); } }
			public static string FirstPage { get { return am.bkj( 1513007072 ); } }
			public static string LastPage { get { return am.bkj( 1513007088 ); } }
			public static string CastAtom { get { return am.bkj( 1512992882 ); } }
			public static string CastObj { get { return am.bkj( 1512992830 ); } }
		}

		// -----------------------------------------------------------------------------------
		public NamedActionElement() {
		}

		// -----------------------------------------------------------------------------------
		public NamedActionElement( Atom atom, IndirectObject host ) : this() {
			// Throws with the AM.CastAtom message when Assign rejects the atom.
			if ( !Assign( atom, host ) ) throw new ArgumentException( AM.CastAtom );
		}

		// -----------------------------------------------------------------------------------
		public NamedActionElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) throw new ArgumentException( AM.CastObj );
		}

		// -----------------------------------------------------------------------------------
		public NamedActionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// Only Indirect or Direct change the Indirect setting. Default leaves it untouched
			// before Create builds the action in the relation's host.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		// -----------------------------------------------------------------------------------
		public override object Clone() { return Clone< NamedActionElement >( this, Indirect ); }

		// -----------------------------------------------------------------------------------
		internal override void GetRequiredEntries( List< string > entries ) {
			// Base entries come first, then S and N are appended. Duplicates are not filtered
			// here.
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] {
				AM.S,
				AM.N } );
		}

		// -----------------------------------------------------------------------------------
		public override PDFVersion GetEntryVersion( string entry ) {
			// Both own entries map to PDF 1.0, but only for keys the base class leaves at None.
			PDFVersion ver = base.GetEntryVersion( entry );
			if ( ver != PDFVersion.None ) return ver;
			if ( entry == AM.S ) return PDFVersion.PDF10;
			if ( entry == AM.N ) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		// -----------------------------------------------------------------------------------
		public override void Validate( Validation validation ) {
			try {
				// An early return still reaches the finally block, so Finish pairs with every
				// Start.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( AM.S );
				string str = EntryS;
				if ( str == null ) validation.ReportMissingRequiredEntry();
				// The null test keeps a missing S from being reported twice, once as missing and
				// once as a wrong value.
				if ( str != AM.SNamed && str != null ) validation.ReportIncorrectEntryValue( str );
				validation.Start( AM.N );
				string n = EntryN;
				if ( n == null ) validation.ReportMissingRequiredEntry();
				// Any present N other than the four page values is reported as a wrong value. A
				// missing N is reported only as missing.
				if ( n != AM.NextPage && n != AM.PrevPage && n != AM.FirstPage && n != AM.LastPage && n != null ) validation.ReportIncorrectEntryValue( n );
			} catch ( Exception ex ) { validation.ReportException( this, ex ); ; } finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// -----------------------------------------------------------------------------------
		public string EntryN { // name
			get { return GetName( AM.N ); }
			set { SetName( AM.N, value ); }
		}

		// -----------------------------------------------------------------------------------
		public override void ClearCache() {
			// This class caches no entries of its own, so clearing defers to the base class.
			base.ClearCache();
		}

	}
}
