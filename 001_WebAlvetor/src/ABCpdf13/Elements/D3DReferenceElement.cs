using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delegates;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wrapper for a 3D reference dictionary whose required entry points to a 3D stream.
	/// </summary>
	public class D3DReferenceElement : Element {
		#region Constructors

		public D3DReferenceElement() : base() {
		}

		/// <internalonly/>
		public D3DReferenceElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkj(1512992882) );
		}

		/// <internalonly/>
		public D3DReferenceElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkj(1512992830) );
		}

		/// <summary>
		/// Constructs a new, empty instance of this element.
		/// </summary>
		/// <param name="relation">The element that determines the new element's host,</param>
		/// <param name="options">Indirectness options.</param>
		public D3DReferenceElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		#endregion
		#region Interfaces

		/// <summary>
		/// Override. Used internally for structural initialization.
		/// </summary>
		/// <param name="atom">The atom that backs the new element.</param>
		/// <param name="host">The indirect object that hosts the element's atom.</param>
		/// <returns>True is the element could be assigned, false otherwise.</returns>
		override public bool Assign( Atom atom, IndirectObject host ) {
			// The base assignment must succeed and the atom must be a dictionary. Any other atom
			// type makes the atom-based constructor throw.
			return base.Assign( atom, host ) && ( Atom is DictAtom );
		}

		/// <summary>
		/// Returns a copy of the element.
		/// </summary>
		/// <returns>The copy of the element.</returns> 
		override public object Clone() {
			return Element.Clone<D3DReferenceElement>( this, Indirect );
		}

		/// <exclude/>
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Only the 3DD key is added. Type is optional and is checked in Validate only when
			// present.
			entries.AddRange( new[] { am.bkj(1512998666) } );
		}

		/// <exclude/>
		override public PDFVersion GetEntryVersion( string entry ) {
			PDFVersion v = base.GetEntryVersion( entry );
			if ( v != PDFVersion.Unknown )
				return v;
			// Both keys known to this class map to the same version.
			if ( entry == am.bkj(1512978064) || entry == am.bkj(1512998666) )
				return PDFVersion.PDF10;
			return PDFVersion.Unknown;
		}
		/// <exclude/>
		override public void Validate( Validation validation ) {
			#pragma warning disable IDE0059
			#pragma warning disable CS1587
			#pragma warning disable CS1591
			#pragma warning disable CS1570
			try {
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );

				ValidationContext = validation;

				validation.Start( am.bkj(1512978064) );	// 'Type' entry
				string entryType_A0 = EntryType;
				// The Type value is compared only when present, so an absent Type passes.
				if ( am.bkj(1512998259) != entryType_A0 && entryType_A0 is not null )
					validation.ReportIncorrectEntryValue( entryType_A0 );

				// Required.
				validation.Start( am.bkj(1512998666) );	// '3DD' entry
				D3DStreamElement entry3DD_E1 = Entry3DD;
				if ( entry3DD_E1 == null )
					validation.ReportMissingRequiredEntry();
				if ( entry3DD_E1 is not null ) {
					// The 3D stream is expected to be an indirect object. A direct one is
					// reported, and its contents are still validated.
					if ( entry3DD_E1.Ref is null && ValidationContext is not null )
						ValidationContext.ReportNotIndirectObject();
					entry3DD_E1.Validate( validation );
				}
			} catch ( Exception e ) {
				validation.ReportException( this, e );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
			#pragma warning restore IDE0059
			#pragma warning restore CS1587
			#pragma warning restore CS1591
			#pragma warning restore CS1570
		}

		#endregion
		#region Entries

		/// <summary>
		/// Gets the name entry associated with the key 'Type'.
		/// </summary>
		public string EntryType {
			get { return GetName( am.bkj(1512978064) ); }
			set { SetName( am.bkj(1512978064), value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DStreamElement mEntry3DD = null; // lazy, do not access var directly

		/// <summary>
		/// Gets the 3D stream element associated with the key '3DD'. (required)
		/// </summary>
		public D3DStreamElement Entry3DD {
			// The stream element is resolved once and then cached until ClearCache clears it.
			get { return mEntry3DD ??= GetElement<D3DStreamElement>( am.bkj(1512998666), true, null ); }
			set { mEntry3DD = SetElement<D3DStreamElement>( am.bkj(1512998666), true, null, value ); }
		}

		/// <exclude/>
		override public void ClearCache() {
			base.ClearCache();
			// This is the only cached field in this class. Type is read directly from the
			// dictionary on every access.
			mEntry3DD = null;
		}
		#endregion
	}
}
