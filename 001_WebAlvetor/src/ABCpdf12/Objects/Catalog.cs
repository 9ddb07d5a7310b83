namespace WebAlvetor.ABCpdf12.Objects;

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using System.ComponentModel;

/// <summary>
/// The Catalog for the document.
/// </summary>
[Category("Component")]
[Description("The Catalog for the document.")]
public class Catalog : IndirectObject, IEquatable<Catalog> {
	internal Catalog( NIndirectObject inIndirectObject, ObjectSoup objects )
		: base( inIndirectObject, objects ) {
	}

	// Catalog class methods and properties
	#region Catalog class methods and properties

	///<summary>
	/// Test whether the two Catalogs are the same.
	///</summary>
	///<param name="other">The firist object for the test.</param>
	///<returns>Returns true if they are.</returns>
	[Category( "Settings" )]
	[Description( "Test whether the two Catalogs are the same." )]
	public bool Equals( Catalog other ) {
		return base.Equals( other );
	}

	/// <summary>
	/// The root Pages Object.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The root Pages Object." )]
	public Pages Pages { get { return mObjects != null ? mObjects[XUtils.KeepAlive( this, this.mIndirectObject.get_PropInt32( ObjectMethod.Pages, 0 ) )] as Pages : null; } }

	/// <summary>
	/// The root Outline Object.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The root Outline Object." )]
	public Outline Outline { get { return mObjects != null ? mObjects[XUtils.KeepAlive( this, this.mIndirectObject.get_PropInt32( ObjectMethod.Outline, 0 ) )] as Outline : null; } }

	/// <summary>
	/// Any document level Metadata.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Any document level Metadata." )]
	public Metadata Metadata {
		// Returns null when the catalog has no Metadata entry or the entry does not resolve to a
		// Metadata object.
		get { return ResolveObj( Atom.GetItem( Atom, "Metadata" ) ) as Metadata; }
		set {
			// Assigning null removes the entry rather than storing a null reference.
			if ( value != null )
				Atom.SetItem( Atom, "Metadata", new RefAtom( value ) );
			else
				Atom.RemoveItem( Atom, "Metadata" );
		}
	}

	/// <summary>
	/// The names of all the eForm fields in the document.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The names of all the eForm fields in the document." )]
	public string[] GetFieldNames() {
		string val = mIndirectObject.get_PropString( ObjectMethod.FieldNames, 0 );
		// Keeps this wrapper reachable until the native property read has returned, so
		// finalization cannot release the native object mid-call.
		GC.KeepAlive( this );
		// The native list is newline separated and may repeat a name, so duplicates are dropped
		// before returning.
		return Utilities.RemoveDuplicates( Utilities.UnescapeStringToStringArray( val, "\n" ) );
	}

	/// <summary>
	/// Get all the eForm fields in the document.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Get all the eForm fields in the document." )]
	public IndirectObject[] GetFields() {
		string val = mIndirectObject.get_PropString( ObjectMethod.FieldIDs, 0 );
		GC.KeepAlive( this );
		// The native call returns object IDs as a string, which are mapped back to objects in this
		// soup.
		return IndirectObject.MakeArray( Utilities.StringToIntArray( val ), mObjects );
	}

	/// <summary>
	/// Perform whole document analysis of page contents.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Perform whole document analysis of page contents." )]
	public void AnalyzeContent() {
		// The property read is made only to trigger the native analysis; the returned value is
		// discarded.
		mIndirectObject.get_PropInt32( ObjectMethod.Analyze, 0 );
		GC.KeepAlive( this );
	}

	internal void ClearContentAnalysis() {
		mIndirectObject.get_PropInt32( ObjectMethod.ClearAnalysis, 0 );
		GC.KeepAlive( this );
	}

	/// <summary>
	/// Gets all the fonts in this document.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Gets all the fonts in this document." )]
	public FontObject[] GetFonts() {
		List<FontObject> fonts = new List<FontObject>();
		var types = new ObjectType[] { ObjectType.Font, ObjectType.FontDesc };
		// Scans every object in the soup rather than walking page resources, so fonts that no page
		// uses are also returned.
		for ( int i = 0; i < this.mObjects.Count; i++ )
			if ( this.mObjects.GetObjectOfType( i, types ) is FontObject font )
				fonts.Add( font );
		return fonts.ToArray();
	}

	/// <summary>
	/// Gets all the embedded files in this document.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Gets all the embedded files in this document." )]
	public IDictionary<string, FileSpecification> GetEmbeddedFiles() {
		var names = Resolve( Atom.GetItem( this.Atom, "Names" ) );
		var embed = Resolve( Atom.GetItem( names, "EmbeddedFiles" ) );
		var embedders = new Dictionary<string, FileSpecification>();
		// The depth budget of 100 stops a cyclic or very deep name tree from recursing without
		// end.
		Process( this.Doc.ObjectSoup, embed, embedders, 100 );
		return embedders;
	}

	/// <summary>
	/// Walks a name tree, where Kids holds child nodes and Names holds alternating key and value
	/// pairs.
	/// </summary>
	private void Process( ObjectSoup soup, Atom atom, Dictionary<string, FileSpecification> embedders, int safety ) {
		atom = Resolve( atom );
		// The budget is passed down by value, so it bounds depth along each branch, not the total
		// number of nodes.
		if ( safety-- < 0 || atom == null || !( atom is DictAtom ) )
			return;
		if ( Resolve( Atom.GetItem( atom, "Kids" ) ) is ArrayAtom kids )
			foreach ( Atom kid in kids )
				Process( soup, kid, embedders, safety );
		if ( Resolve( Atom.GetItem( atom, "Names" ) ) is ArrayAtom names)
			for ( int i = 0, n = names.Count / 2; i < n; i++ ) {
				var name = Resolve( names[i * 2] ) as StringAtom;
				using ( var file = ResolveObj( names[i * 2 + 1] ) ) {
					// A later duplicate key overwrites the earlier one rather than throwing.
					if ( name != null && file != null )
						embedders[name.Text] = new FileSpecification( file.ID, file.Doc.ObjectSoup );
				}
			}
	}

	internal string GetFieldString( int id ) { return XUtils.KeepAlive( this, this.mIndirectObject.get_PropString( ObjectMethod.Fields, id ) ); }

	#endregion
}
