/*
 * Represents a dictionary-backed element whose entries AM.Type, AM.Ns, AM.Schema and AM.RoleMapNS
 * all map to PDF 2.0. Assign accepts only dictionary atoms, so the atom constructor throws for
 * anything else. Ns is the one required entry and is stored as a string, while Type is stored as a
 * name. Schema and RoleMapNS are built as elements on first read and cached until ClearCache drops
 * them. Validate checks Type's value, requires Ns, and recurses into Schema and RoleMapNS when
 * present.
 */
namespace WebAlvetor.ABCpdf11.Elements {

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class NamespaceElement : Element {

		private static class AM {
			public static string Type { get { return am.bkj( 1512978064 ); } }
			public static string TypeNamespace { get { return am.bkj( 1513007059 ); } }
			public static string Ns { get { return am.bkj( 1512991429 ); } }
			public static string Schema { get { return am.bkj( 1512991848 ); } }
			public static string RoleMapNS { get { return am.bkj( 1513007043 ); } }
			public static string CastAtom { get { return am.bkj( 1512992882 ); } }
			public static string CastObj { get { return am.bkj( 1512992830 ); } }
		}

		// -----------------------------------------------------------------------------------
		public NamespaceElement() {
			// Instances default to indirect objects. Only the relation constructor given
			// CreationOptions.Direct switches this off.
			Indirect = true;
		}

		// -----------------------------------------------------------------------------------
		public NamespaceElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) ) throw new ArgumentException( AM.CastAtom );
		}

		// -----------------------------------------------------------------------------------
		public NamespaceElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) throw new ArgumentException( AM.CastObj );
		}

		// -----------------------------------------------------------------------------------
		public NamespaceElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		// -----------------------------------------------------------------------------------
		public override bool Assign( Atom atom, IndirectObject host ) {
			// Succeeds only when the base assignment works and the resulting atom is a DictAtom.
			// For any other atom this returns false and the atom constructor throws.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		// -----------------------------------------------------------------------------------
		public override object Clone() { return Clone< NamespaceElement >( this, Indirect ); }

		// -----------------------------------------------------------------------------------
		internal override void GetRequiredEntries( List< string > entries ) {
			// Ns is the only entry this class adds to the required list.
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] {
				AM.Ns } );
		}

		// -----------------------------------------------------------------------------------
		public override PDFVersion GetEntryVersion( string entry ) {
			// Keys the base class already versions keep its answer, and unknown keys return None.
			PDFVersion ver = base.GetEntryVersion( entry );
			if ( ver != PDFVersion.None ) return ver;
			if ( entry == AM.Type ) return PDFVersion.PDF20;
			if ( entry == AM.Ns ) return PDFVersion.PDF20;
			if ( entry == AM.Schema ) return PDFVersion.PDF20;
			if ( entry == AM.RoleMapNS ) return PDFVersion.PDF20;
			return PDFVersion.None;
		}

		// -----------------------------------------------------------------------------------
		public override void Validate( Validation validation ) {
			try {
				// The early return still runs finally, so Finish follows every Start.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( AM.Type );
				string ty = EntryType;
				// Type is optional: only a value other than AM.TypeNamespace is reported, never
				// its absence.
				if ( ty != AM.TypeNamespace && ty != null ) validation.ReportIncorrectEntryValue( ty );
				validation.Start( AM.Ns );
				string ns = EntryNS;
				// Ns is checked only for presence; its text is not examined.
				if ( ns == null ) validation.ReportMissingRequiredEntry();
				validation.Start( AM.Schema );
				FileSpecificationElement sch = EntrySchema;
				// Schema and RoleMapNS are validated recursively through their own Validate, and
				// only when present.
				if ( sch != null ) sch.Validate( validation );
				validation.Start( AM.RoleMapNS );
				Element map = EntryRoleMapNS;
				if ( map != null ) map.Validate( validation );
			} catch ( Exception ex ) { validation.ReportException( this, ex ); ; } finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// -----------------------------------------------------------------------------------
		public string EntryType { // name
			get { return GetName( AM.Type ); }
			set { SetName( AM.Type, value ); }
		}

		// -----------------------------------------------------------------------------------
		public string EntryNS { // string
			get { return GetString( AM.Ns ); }
			set { SetString( AM.Ns, value ); }
		}

		// -----------------------------------------------------------------------------------
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FileSpecificationElement mEntrySchema;
		/// <summary>
		/// Built by FileSpecificationFactory on first read and cached in mEntrySchema. The setter
		/// stores whatever SetElement returns.
		/// </summary>
		public FileSpecificationElement EntrySchema {
			get {
				if ( mEntrySchema == null ) mEntrySchema = GetElement< FileSpecificationElement >( AM.Schema, false, ElementFactories.FileSpecificationFactory );
				return mEntrySchema;
			}
			set { mEntrySchema = SetElement( AM.Schema, false, ElementFactories.FileSpecificationFactory, value ); }
		}

		// -----------------------------------------------------------------------------------
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryRoleMapNS;
		public Element EntryRoleMapNS {
			get {
				// Passes no factory and asks for a plain Element, where EntrySchema passes a
				// file-specification factory.
				if ( mEntryRoleMapNS == null ) mEntryRoleMapNS = GetElement< Element >( AM.RoleMapNS, true, null );
				return mEntryRoleMapNS;
			}
			set { mEntryRoleMapNS = SetElement( AM.RoleMapNS, true, null, value ); }
		}

		// -----------------------------------------------------------------------------------
		public override void ClearCache() {
			// Dropping both cached elements makes the next read of each property build it again
			// from its entry.
			base.ClearCache();
			mEntrySchema = null;
			mEntryRoleMapNS = null;
		}
	}
}
