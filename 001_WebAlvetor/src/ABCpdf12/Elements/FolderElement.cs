/*
 * Exposes a PDF folder dictionary as typed properties and checks it against its rules. Parent,
 * Child and Next link folders into a tree and sibling chain; CI and Thumb point to other element
 * types, and Free is a number array. Element-valued and array-valued properties cache their
 * wrappers in fields that ClearCache resets, while scalar properties go to the dictionary on every
 * access. Validate checks each key in a fixed order under its own validation.Start and recurses
 * into the linked elements. GetEntryVersion ties every key listed here to PDF17Extension3.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Folder Element.
	/// </summary>
	public class FolderElement : Element {
		//
		// Constructor
		//

		public FolderElement()
			: base() {
			// Folders default to being indirect objects; the relation constructor can still switch
			// this to direct.
			this.Indirect = true;
		}
		public FolderElement( Atom atom, IndirectObject host )
			: this() {
			if( !Assign( atom, host ) ) {
				throw new System.ArgumentException( am.bkj(1512992882) );
			}
		}
		public FolderElement( IndirectObject obj )
			: this() {
			if( !Assign( obj ) ) {
				throw new System.ArgumentException( am.bkj(1512992830) );
			}
		}
		/// <summary>
		/// Only the Indirect and Direct options change the indirect default set above, and the new
		/// folder is created in the relation's host.
		/// </summary>
		public FolderElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if( options == CreationOptions.Indirect ) {
				Indirect = true;
			}
			if( options == CreationOptions.Direct ) {
				Indirect = false;
			}
			Create( relation.Host );
		}

		//
		// -- Overrides --
		//

		/// <summary>
		/// Associate the element with the provided atom and host
		/// </summary>
		/// <param name="atom">Atom the element should use for its underlying data</param>
		/// <param name="host">Document that should be associated with that data</param>
		/// <returns><c>true</c> upon success</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			// Accepts the atom only when base.Assign succeeds and the resulting Atom is a
			// dictionary; the constructor above turns a refusal into ArgumentException.
			return base.Assign( atom, host ) && ( Atom as DictAtom ) != null;
		}
		public override object Clone() {
			return Element.Clone( this, Indirect );
		}

		internal override void GetRequiredEntries( System.Collections.Generic.List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Adds ID, Name, Parent, Child and Next as required keys on top of those the base
			// class lists.
			entries.AddRange( new string[] { am.bkj(1512997238), am.bkj(1512998614), am.bkj(1512976456), am.bkj(1513010611), am.bkj(1512993277) } );
		}
		/// <summary>
		/// The base class's answer takes priority; otherwise all twelve keys listed here need
		/// PDF17Extension3, and any other key gives NoCheck.
		/// </summary>
		public override PDFVersion GetEntryVersion( string entry ) {
			var v = base.GetEntryVersion( entry );
			if( v != PDFVersion.NoCheck ) {
				return v;
			}

			if( entry == am.bkj(1512978064)
				|| entry == am.bkj(1512997238)
				|| entry == am.bkj(1512998614)
				|| entry == am.bkj(1512976456)
				|| entry == am.bkj(1513010611)
				|| entry == am.bkj(1512993277)
				|| entry == am.bkj(1513010586)
				|| entry == am.bkj(1512991788)
				|| entry == am.bkj(1512991744)
				|| entry == am.bkj(1512991798)
				|| entry == am.bkj(1513010579)
				|| entry == am.bkj(1513010575) ) {
				return PDFVersion.PDF17Extension3;
			}
			return PDFVersion.NoCheck;
		}
		public override void Validate( Validation validation ) {
			try {
				if( !validation.Start( this ) ) {
					return;
				}
				base.Validate( validation );
				this.ValidationContext = validation;
				validation.Start( am.bkj(1512978064) ); // Type
				var vType = this.EntryType;
				// Type may be absent; only a present value other than the expected name is
				// reported.
				if( vType != am.bkj(1513012448) && vType != null ) {
					validation.ReportIncorrectEntryValue( vType );
				}

				// ID
				validation.Start( am.bkj(1512997238) );
				var vID = this.EntryID;
				// A missing ID is reported once: for a null int? the lifted comparison null < 0 is
				// false, so the negative check below stays silent, while an ID of -1 is reported
				// as "-1".
				if( vID == null ) {
					validation.ReportMissingRequiredEntry(); // required entry
				}
				if( vID < 0 ) {
					validation.ReportIncorrectEntryValue( vID.ToString() );
				}

				// Name
				validation.Start( am.bkj(1512998614) );
				var vName = this.EntryName;
				if( vName == null ) {
					validation.ReportMissingRequiredEntry(); // required entry
				}

				// Parent
				validation.Start( am.bkj(1512976456) );
				var vParent = this.EntryParent;
				if( vParent != null ) {
					// A linked folder held directly rather than by reference is reported, and its
					// contents are still validated.
					if( vParent.Ref == null && ValidationContext != null ) {
						ValidationContext.ReportNotIndirectObject();
					}
					// Each nested Validate starts with its own Start(this) gate, so whether a
					// folder reached again through Parent, Child or Next is checked a second time
					// depends on Start.
					vParent.Validate( validation );
				}

				// Child
				validation.Start( am.bkj(1513010611) );
				var vChild = this.EntryChild;
				if( vChild != null ) {
					if( vChild.Ref == null && ValidationContext != null ) {
						ValidationContext.ReportNotIndirectObject();
					}
					vChild.Validate( validation );
				}

				// Next
				validation.Start( am.bkj(1512993277) );
				var vNext = this.EntryNext;
				if( vNext != null ) {
					if( vNext.Ref == null && ValidationContext != null ) {
						ValidationContext.ReportNotIndirectObject();
					}
					vNext.Validate( validation );
				}

				// CI
				validation.Start( am.bkj(1513010586) );
				var vCI = this.EntryCI;
				// CI is validated without the indirect-reference check that Parent, Child, Next
				// and Thumb receive.
				if( vCI != null ) {
					vCI.Validate( validation );
				}

				// Desc
				validation.Start( am.bkj(1512991788) );
				var vDesc = this.EntryDesc;

				// CreationDate
				validation.Start( am.bkj(1512991744) );
				var vCreationDate = this.EntryCreationDate;

				// ModDate
				validation.Start( am.bkj(1512991798) );
				var vModDate = this.EntryModDate;

				// Thumb
				validation.Start( am.bkj(1513010579) );
				var vThumb = this.EntryThumb;
				// The thumbnail image follows the same rule as the folder links: report a direct
				// object, then validate its contents.
				if( vThumb != null ) {
					if( vThumb.Ref == null && ValidationContext != null ) {
						ValidationContext.ReportNotIndirectObject();
					}
					vThumb.Validate( validation );
				}

				// Free
				validation.Start( am.bkj(1513010575) );
				var vFree = this.EntryFree;
				if( vFree != null ) {
					var N = vFree.Count;
					try {
						// The Free wrapper holds this element's context only during the loop, and
						// the finally block resets it even if reading an item throws.
						this.mEntryFree.ValidationContext = this.ValidationContext;
						for( int i = 0; i < N; i++ ) {
							var vFree_i = vFree[ i ];
						}
					} finally {
						this.mEntryFree.ValidationContext = null;
					}
				}

				return;
			} catch( System.Exception ex ) {
				// Any exception from reading or nested validation is reported against this folder;
				// the finally block then clears the context and calls Finish.
				validation.ReportException( this, ex );
			} finally {
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}
		//
		// Inner Class Members
		//

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FolderElement mEntryParent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FolderElement mEntryChild;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FolderElement mEntryNext;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionItemElement mEntryCI;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFree;

		/// <summary>
		/// Type
		/// </summary>
		public string EntryType {
			get {
				return GetName( am.bkj(1512978064) );
			}
			set {
				SetName( am.bkj(1512978064), value );
			}
		}

		/// <summary>
		/// ID
		/// <para>Required. Non-negative integer. ≥ 0.</para>
		/// </summary>
		public int? EntryID {
			get {
				return GetNum( am.bkj(1512997238) );
			}
			set {
				SetNum( am.bkj(1512997238), value );
			}
		}

		/// <summary>
		/// Name
		/// <para>Required.</para>
		/// </summary>
		public string EntryName {
			get {
				return GetString( am.bkj(1512998614) );
			}
			set {
				SetString( am.bkj(1512998614), value );
			}
		}

		/// <summary>
		/// Parent
		/// <para>Required. Parent node.</para>
		/// </summary>
		public FolderElement EntryParent {
			get {
				// The linked folder is looked up once and cached; after ClearCache the next read
				// looks it up again, so edits made straight to the dictionary show up.
				if( this.mEntryParent == null ) {
					this.mEntryParent = GetElement<FolderElement>( am.bkj(1512976456), true, null );
				}
				return this.mEntryParent;
			}
			set {
				this.mEntryParent = SetElement<FolderElement>( am.bkj(1512976456), true, null, value );
			}
		}

		/// <summary>
		/// Child
		/// <para>Required. First child node.</para>
		/// </summary>
		public FolderElement EntryChild {
			get {
				if( this.mEntryChild == null ) {
					this.mEntryChild = GetElement<FolderElement>( am.bkj(1513010611), true, null );
				}
				return this.mEntryChild;
			}
			set {
				this.mEntryChild = SetElement<FolderElement>( am.bkj(1513010611), true, null, value );
			}
		}

		/// <summary>
		/// Next
		/// <para>Required. Next sibling node.</para>
		/// </summary>
		public FolderElement EntryNext {
			get {
				if( this.mEntryNext == null ) {
					this.mEntryNext = GetElement<FolderElement>( am.bkj(1512993277), true, null );
				}
				return this.mEntryNext;
			}
			set {
				this.mEntryNext = SetElement<FolderElement>( am.bkj(1512993277), true, null, value );
			}
		}

		/// <summary>
		/// CI
		/// <para>Collection item dictionary.</para>
		/// </summary>
		public CollectionItemElement EntryCI {
			get {
				if( this.mEntryCI == null ) {
					this.mEntryCI = GetElement<CollectionItemElement>( am.bkj(1513010586), false, null );
				}
				return this.mEntryCI;
			}
			set {
				// The setter keeps the element returned by SetElement, so the cache matches what
				// was stored.
				this.mEntryCI = SetElement<CollectionItemElement>( am.bkj(1513010586), false, null, value );
			}
		}

		/// <summary>
		/// Desc
		/// </summary>
		public string EntryDesc {
			get {
				return GetString( am.bkj(1512991788) );
			}
			set {
				SetString( am.bkj(1512991788), value );
			}
		}

		/// <summary>
		/// CreationDate
		/// </summary>
		public string EntryCreationDate {
			get {
				return GetString( am.bkj(1512991744) );
			}
			set {
				SetString( am.bkj(1512991744), value );
			}
		}

		/// <summary>
		/// ModDate
		/// </summary>
		public string EntryModDate {
			get {
				return GetString( am.bkj(1512991798) );
			}
			set {
				SetString( am.bkj(1512991798), value );
			}
		}

		/// <summary>
		/// Thumb
		/// <para>Item thumbnail image.</para>
		/// </summary>
		public ImageXObjectElement EntryThumb {
			get {
				if( this.mEntryThumb == null ) {
					this.mEntryThumb = GetElement<ImageXObjectElement>( am.bkj(1513010579), true, null );
				}
				return this.mEntryThumb;
			}
			set {
				this.mEntryThumb = SetElement<ImageXObjectElement>( am.bkj(1513010579), true, null, value );
			}
		}

		/// <summary>
		/// Free
		/// </summary>
		public System.Collections.Generic.IList<double> EntryFree {
			get {
				if( this.mEntryFree == null ) {
					// Free is read as numbers into a double list, and the wrapper is cached like
					// the element links.
					this.mEntryFree = GetAtomicArrayElement<double>( am.bkj(1513010575), false, AtomicTypes.Numbers );
				}
				return this.mEntryFree;
			}
			set {
				this.mEntryFree = SetAtomicArrayElement<double>( am.bkj(1513010575), AtomicTypes.Numbers, mEntryFree, value );
			}
		}
		/// <summary>
		/// Resets every cached wrapper field, covering the three folder links, CI, Thumb and Free,
		/// after the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryParent = null;
			this.mEntryChild = null;
			this.mEntryNext = null;
			this.mEntryCI = null;
			this.mEntryThumb = null;
			this.mEntryFree = null;
		}
	}
}
