/*
 * Represents a dictionary-backed node linked to other nodes of the same type through AM.Next and
 * AM.Prev. It also carries two action entries, AM.NA and AM.PA, and a real-valued AM.Dur. Action
 * entries are built by AutodetectFactory and linked nodes by GetElement with no factory, and each
 * is cached on first read until ClearCache drops it. Validate checks Type's value and recurses
 * into both actions and both linked nodes, so a chain of nodes is validated through the same
 * Validation object. All six entries map to PDF 1.0.
 */
namespace WebAlvetor.ABCpdf11.Elements {
	using System;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class NavigationNodeElement : Element {

		private static class AM {
			public static string Type { get { return am.bkj( 1512978064 ); } }
			public static string TypeNavNode { get { return am.bkj( 1513012335 ); } }
			public static string NA { get { return am.bkj( 1513011822 ); } }
			public static string PA { get { return am.bkj( 1513008478 ); } }
			public static string Next { get { return am.bkj( 1512993277 ); } }
			public static string Prev { get { return am.bkj( 1512997266 ); } }
			public static string Dur { get { return am.bkj( 1513007011 ); } }
			public static string CastAtom { get { return am.bkj( 1512992882 ); } }
			public static string CastObj { get { return am.bkj( 1512992830 ); } }
		}

		// -----------------------------------------------------------------------------------
		public NavigationNodeElement() {
		}

		// -----------------------------------------------------------------------------------
		public NavigationNodeElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) ) throw new ArgumentException( AM.CastAtom );
		}

		// -----------------------------------------------------------------------------------
		public NavigationNodeElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) throw new ArgumentException( AM.CastObj );
		}

		// -----------------------------------------------------------------------------------
		public NavigationNodeElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// The parameterless constructor sets no Indirect value, so with Default the node keeps
			// whatever the base class holds.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		// -----------------------------------------------------------------------------------
		public override bool Assign( Atom atom, IndirectObject host ) {
			// Only dictionary atoms are accepted. Anything else makes Assign return false and the
			// atom constructor throw.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		// -----------------------------------------------------------------------------------
		public override object Clone() { return Clone< NavigationNodeElement >( this, Indirect ); }

		// -----------------------------------------------------------------------------------
		public override PDFVersion GetEntryVersion( string entry ) {
			// The base class's answer wins for any key it knows; only unknown keys reach the six
			// checks below.
			PDFVersion ver = base.GetEntryVersion( entry );
			if ( ver != PDFVersion.None ) return ver;
			if ( entry == AM.Type ) return PDFVersion.PDF10;
			if ( entry == AM.NA ) return PDFVersion.PDF10;
			if ( entry == AM.PA ) return PDFVersion.PDF10;
			if ( entry == AM.Next ) return PDFVersion.PDF10;
			if ( entry == AM.Prev ) return PDFVersion.PDF10;
			if ( entry == AM.Dur ) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		// -----------------------------------------------------------------------------------
		public override void Validate( Validation validation ) {
			try {
				// An early return still runs the finally block, so Finish pairs with every Start.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( AM.Type );
				string ty = EntryType;
				// Type is optional: only a value other than AM.TypeNavNode is reported.
				if ( ty != AM.TypeNavNode && ty != null ) validation.ReportIncorrectEntryValue( ty );
				validation.Start( AM.NA );
				ActionElement na = EntryNA;
				// Validate is virtual, so each action is checked by the override of whatever
				// subtype AutodetectFactory produced.
				if ( na != null ) na.Validate( validation );
				validation.Start( AM.PA );
				ActionElement pa = EntryPA;
				if ( pa != null ) pa.Validate( validation );
				validation.Start( AM.Next );
				NavigationNodeElement next = EntryNext;
				// Linked nodes are validated recursively with the same Validation object. The
				// Start(this) result at the top of each call can end the walk early.
				if ( next != null ) next.Validate( validation );
				validation.Start( AM.Prev );
				NavigationNodeElement prev = EntryPrev;
				if ( prev != null ) prev.Validate( validation );
				validation.Start( AM.Dur );
				// Dur is read inside the try, so an exception while reading it is reported through
				// the catch below.
				double? dur = EntryDur;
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
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ActionElement mEntryNA;
		public ActionElement EntryNA {
			get {
				// Built by AutodetectFactory on first read and cached in mEntryNA until a set or
				// ClearCache replaces it.
				if ( mEntryNA == null ) mEntryNA = GetElement< ActionElement >( AM.NA, false, ElementFactories.AutodetectFactory );
				return mEntryNA;
			}
			set { mEntryNA = SetElement( AM.NA, false, ElementFactories.AutodetectFactory, value ); }
		}

		// -----------------------------------------------------------------------------------
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ActionElement mEntryPA;
		public ActionElement EntryPA {
			get {
				if ( mEntryPA == null ) mEntryPA = GetElement< ActionElement >( AM.PA, false, ElementFactories.AutodetectFactory );
				return mEntryPA;
			}
			set { mEntryPA = SetElement( AM.PA, false, ElementFactories.AutodetectFactory, value ); }
		}

		// -----------------------------------------------------------------------------------
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected NavigationNodeElement mEntryNext;
		public NavigationNodeElement EntryNext {
			get {
				// Passes no factory, unlike the action entries. The result is cached in
				// mEntryNext.
				if ( mEntryNext == null ) mEntryNext = GetElement< NavigationNodeElement >( AM.Next, false, null );
				return mEntryNext;
			}
			set { mEntryNext = SetElement( AM.Next, false, null, value ); }
		}

		// -----------------------------------------------------------------------------------
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected NavigationNodeElement mEntryPrev;
		public NavigationNodeElement EntryPrev {
			get {
				if ( mEntryPrev == null ) mEntryPrev = GetElement< NavigationNodeElement >( AM.Prev, false, null );
				return mEntryPrev;
			}
			set { mEntryPrev = SetElement( AM.Prev, false, null, value ); }
		}

		// -----------------------------------------------------------------------------------
		public double? EntryDur { // real
			get { return GetReal( AM.Dur ); }
			set { SetReal( AM.Dur, value ); }
		}

		// -----------------------------------------------------------------------------------
		public override void ClearCache() {
			// Drops all four cached elements so each property builds its value again from the
			// entry on the next read. Type and Dur are never cached.
			base.ClearCache();
			mEntryNA = null;
			mEntryPA = null;
			mEntryNext = null;
			mEntryPrev = null;
		}
	}
}
