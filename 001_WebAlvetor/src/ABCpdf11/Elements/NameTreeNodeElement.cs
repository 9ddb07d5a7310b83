/*
 * Represents one node of a string-keyed tree whose values are elements of type T, with each entry
 * read lazily and cached on first access. A node holds child nodes in EntryKids. It holds
 * key/value pairs in EntryNames, where even positions are string keys and odd positions are T
 * values. It holds a string list in EntryLimits. KidsFactory builds each child and hands it this
 * node's ElementFactory, so a custom value factory set on a node carries down to children built
 * from it.
 */
namespace WebAlvetor.ABCpdf11.Elements {
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class NameTreeNodeElement< T > : TreeNodeElement where T : Element, new() {

		static private new class AM {
			public static string K { get { return am.bkj( 1512965796 ); } }
			public static string N { get { return am.bkj( 1512965828 ); } }
			public static string Limits { get { return am.bkj( 1513006645 ); } }
			public static string CastAtom { get { return am.bkj( 1512992882 ); } }
			public static string CastObj { get { return am.bkj( 1512992830 ); } }
		}

		// -----------------------------------------------------------------------------------
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement< NameTreeNodeElement< T > > mEntryKids;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement< Element > mEntryNames;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement< String > mEntryLimits;

		/// <summary>
		/// Nodes default to indirect objects. Every other constructor chains here, and only the
		/// relation constructor given CreationOptions.Direct switches this off.
		/// </summary>
		public NameTreeNodeElement() {
			Indirect = true;
		}

		// -----------------------------------------------------------------------------------
		public NameTreeNodeElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) ) throw new ArgumentException( AM.CastAtom );
		}

		// -----------------------------------------------------------------------------------
		public NameTreeNodeElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) throw new ArgumentException( AM.CastObj );
		}

		// -----------------------------------------------------------------------------------
		public NameTreeNodeElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// With Default, Indirect keeps the true set by the parameterless constructor. The
			// chosen setting is applied before Create builds the object in the relation's host.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		// -----------------------------------------------------------------------------------
		public override PDFVersion GetEntryVersion( string entry ) {
			// The base class answers first. Only keys it leaves at None are checked against this
			// node's three entries, all PDF 1.0, and any other key stays None.
			PDFVersion ver = base.GetEntryVersion( entry );
			if ( ver != PDFVersion.None ) return ver;
			if ( entry == AM.K ) return PDFVersion.PDF10;
			if ( entry == AM.N ) return PDFVersion.PDF10;
			if ( entry == AM.Limits ) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		// -----------------------------------------------------------------------------------
		public override void Validate( Validation validation ) {
			try {
				// Returning here still runs the finally block, so Finish is called after every
				// Start, including one that returned false.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( AM.K );
				ArrayElement< NameTreeNodeElement< T > > arrk = EntryKids;
				if ( arrk != null ) {
					try {
						// The kids array holds the context only while its items are validated. The
						// inner finally clears it even if a child's validation throws.
						arrk.ValidationContext = validation;
						int cnt = arrk.Count;
						for ( int ix = 0; ix < cnt; ix++ ) {
							NameTreeNodeElement< T > elm = arrk[ ix ];
							if ( elm != null ) elm.Validate( validation );
						}

					} finally { arrk.ValidationContext = null; }

				}
				validation.Start( AM.N );
				ArrayElement< Element > arrn = EntryNames;
				if ( arrn != null ) {
					try {
						arrn.ValidationContext = validation;
						int cnt = arrn.Count;
						// Entries must pair up, so an odd count is reported with the count and the
						// next even number, for example 5 and 6. The items are still checked one
						// by one afterwards.
						if ( cnt % 2 == 1 ) validation.ReportIncorrectNumberOfEntries( cnt, cnt + 1 );

						for ( int ix = 0; ix < cnt; ix++ ) {
							Element elm = arrn[ ix ];
							if ( elm != null ) {
								// Even positions are keys: each is registered through Seen and
								// reported when it has no string atom.
								if ( ix % 2 == 0 ) {
									validation.Start( ix );
									validation.Seen( elm.Ref );
									if ( elm.StringAtom == null ) validation.ReportIncorrectItemType( typeof( NameAtom ).Name, elm.Atom.GetType().Name, elm.Atom );
								}
								if ( ix % 2 == 1 ) {
									// Odd positions are values: a T is validated recursively, and
									// anything else is reported naming T and the type actually
									// found.
									if ( elm is T ) elm.Validate( validation );
									else {
										validation.Start( ix );
										validation.ReportIncorrectItemType( typeof( T ).Name, elm.GetType().Name, elm.Atom );
									}
								}
							}
						}

					} finally { arrn.ValidationContext = null; }

				}
				validation.Start( AM.Limits );
				IList< String > lims = EntryLimits;
				if ( lims != null ) {
					try {
						// mEntryLimits is the object lims refers to, since the getter just filled
						// it. A count other than two is reported against 2.
						mEntryLimits.ValidationContext = validation;
						int cnt = lims.Count;
						if ( cnt != 2 ) validation.ReportIncorrectNumberOfEntries( 2, cnt );

						for ( int ix = 0; ix < cnt; ix++ ) {
							String itm = lims[ ix ];
						}

					} finally { mEntryLimits.ValidationContext = null; }

				}
			} catch ( Exception ex ) { validation.ReportException( this, ex ); ; } finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// -----------------------------------------------------------------------------------
		public ArrayElement< NameTreeNodeElement< T > > EntryKids {
			get {
				if ( mEntryKids == null ) mEntryKids = GetArrayElement< NameTreeNodeElement< T > >( AM.K, false, false, false, KidsFactory );
				return mEntryKids;
			}
			set { mEntryKids = SetArrayElement( AM.K, false, false, false, KidsFactory, value ); }
		}


		// -----------------------------------------------------------------------------------
		private Element KidsFactory( Atom atom, IndirectObject host, object context ) {
			// The host resolves the atom before a fresh node is assigned to it. A failed Assign
			// yields null instead of a node, and a successful one inherits this node's
			// ElementFactory.
			host.Resolve( atom );
			NameTreeNodeElement< T > node = new NameTreeNodeElement< T >();
			if ( node.Assign( atom, host ) ) {
				node.ElementFactory = ElementFactory;
				return node;
			}
			return null;
		}


		// -----------------------------------------------------------------------------------
		public ArrayElement< Element > EntryNames {
			get {
				if ( mEntryNames == null ) mEntryNames = GetArrayElement< Element >( AM.N, false, false, false, NamesFactory );
				return mEntryNames;
			}
			set { mEntryNames = SetArrayElement( AM.N, false, false, false, NamesFactory, value ); }
		}


		// -----------------------------------------------------------------------------------
		private Element NamesFactory( Atom atom, IndirectObject host, object index ) {
			// The context argument is the item's position and must be a boxed int, or the cast
			// throws. Its parity separates keys from values.
			int ix = (int)index;
			if ( ix % 2 == 0 ) return new Element( atom, host ); // string
			// Values are built by the first match: a custom ElementFactory, then a factory for the
			// listed T types, then a new T. For example, with T as FileSpecificationElement and no
			// custom factory, position 3 goes to FileSpecificationFactory.
			if ( ElementFactory != null ) return ElementFactory( atom, host, index );
			if ( typeof( T ) == typeof( FileSpecificationElement ) ) return ElementFactories.FileSpecificationFactory( atom, host, index );
			if ( typeof( T ) == typeof( RenditionElement ) ) return ElementFactories.AutodetectFactory( atom, host, index );
			if ( typeof( T ) == typeof( WebCaptureContentSetElement ) ) return ElementFactories.AutodetectFactory( atom, host, index );
			if ( typeof( T ) == typeof( Element ) ) return ElementFactories.AutodetectFactory( atom, host, index );
			T tmp = new T();
			return tmp.Assign( atom, host ) ? tmp : null;
		}


		// -----------------------------------------------------------------------------------
		public IList< String > EntryLimits {
			get {
				if ( mEntryLimits == null ) mEntryLimits = GetAtomicArrayElement< String >( AM.Limits, false, AtomicTypes.Strings );
				return mEntryLimits;
			}
			// The current cache is passed to the setter along with the new list, and its result
			// becomes the cache.
			set { mEntryLimits = SetAtomicArrayElement( AM.Limits, AtomicTypes.Strings, mEntryLimits, value ); }
		}

	}

}
