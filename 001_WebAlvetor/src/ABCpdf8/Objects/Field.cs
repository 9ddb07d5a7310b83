/*
 * Wraps one PDF form field held in a native object, reading its value, type, names, page,
 * rectangle and choice options as numbered properties of that object. GetKids builds child fields
 * from a pipe-separated list of IDs and names that the catalog supplies. The children are cached
 * in mFields, and the options list is cached in mOptions. Stamping walks the child tree depth
 * first, so each child is stamped and deleted before its parent.
 */
using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Component</summary>
	[ Category( "Component" ),
	Description( "A field in a PDF form." )]
	public class Field : IndirectObject
	{
		/// <summary>
		/// Cache behind Kids. Kids or StampKids fills it on demand, and StampKids clears it once
		/// the children have been stamped and deleted.
		/// </summary>
		internal Fields mFields;
		/// <summary>
		/// Cache behind Options. It is filled on first read and never refreshed, so later changes
		/// to the native options are not seen through this wrapper.
		/// </summary>
		internal string[] mOptions;

		internal Field( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The value of the field." )]
		public string Value
		{
			get
			{
				return XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.FieldValue, 0 ) );
			}

			set
			{
				mIndirectObject.set_PropString( ObjectMethod.FieldValue, 0, value );
				// GC.KeepAlive after the native call keeps the wrapper reachable until the call
				// has returned, so finalization cannot release the native object mid-call.
				GC.KeepAlive( this );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The type of the field." )]
		public FieldType FieldType
		{
			get
			{
				// Delegates to the static classifier so that GetKids can apply the same rule to
				// raw native objects before any wrapper exists.
				FieldType retVal = GetFieldType( mIndirectObject );
				GC.KeepAlive( this );
				return retVal;
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The possible values for this field." )]
		public string[] Options
		{
			get
			{
				if ( mOptions == null )
				{
					mOptions = GetOptions();
				}
				return mOptions;
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The fully qualified field name." )]
		public string Name
		{
			get
			{
				return XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.FullName, 0 ) );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The Page on which this field is located." )]
		public Page Page
		{
			get
			{
				// Looks up the page ID in the owning object soup. It gives null when there is no
				// soup or when the object at that ID is not a Page.
				if ( mObjects != null )
				{
					return mObjects[ PageID ] as Page;
				}
				return null;
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The ID of the Page on which this field is located." )]
		public virtual int PageID
		{
			get
			{
				return XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.Page, 0 ) );
			}

		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The rectangle which defines the position and area of the annotation on the page." )]
		public XRect Rect
		{
			get
			{
				// The native property is a string, which the XRect constructor parses.
				return new XRect( XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.Rect, 0 ) ) );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "All the children of this field." )]
		public Fields Kids
		{
			get
			{
				if ( mFields == null )
				{
					// An ID of 0 is treated as having no children, so an empty collection is
					// cached without asking the catalog.
					int givenID = ID;
					if ( givenID != 0 )
					{
						mFields = GetKids( givenID, mObjects );
					}
					else
					{
						mFields = new Fields( new Field[ 0 ], new string[ 0 ] );
					}
				}
				return mFields;
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Prepare document for drawing at the field location." )]
		public bool Focus()
		{
			// Reading the native Focus property is the whole operation, and its bool result is
			// returned.
			return XUtils.KeepAlive( this, mIndirectObject.get_PropBool( ObjectMethod.Focus, 0 ) );
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Stamp this field into the document." )]
		public void Stamp()
		{
			// Starts the recursive walk at depth 0. Afterwards this field and its descendants up
			// to the depth limit have been deleted from the document.
			StampKids( 0 );
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The partial field name." )]
		public string PartialName
		{
			get
			{
				return XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.PartialName, 0 ) );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The format for this field." )]
		public string Format
		{
			get
			{
				return XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.Format, 0 ) );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Whether the field supports multiple selections." )]
		public bool MultiSelect
		{
			get
			{
				return XUtils.KeepAlive( this, mIndirectObject.get_PropBool( ObjectMethod.MultiSelect, 0 ) );
			}
		}

		internal static Fields GetKids( int id, ObjectSoup soup )
		{
			// A null soup or a null catalog is treated as an empty field string, which is split on
			// "|" into parallel arrays of IDs and names.
			Catalog catalog = soup == null ? null : soup.Catalog;
			Utilities.UnescapeStringToIntStringArray( catalog == null ? String.Empty : catalog.GetFieldString( id ), "|", out int[] fieldIDs, out string[] fieldNames );
			Field[] fields = new Field[ fieldIDs.Length ];
			for ( int i = 0; i < fieldIDs.Length; i++ )
			{
				// An ID with no native object gives a null entry, so positions still line up with
				// the names array.
				NIndirectObject inIndirectObject = catalog.mObjects.GetObjectPtr( fieldIDs[ i ] );
				if ( inIndirectObject.IsNull )
				{
					fields[ i ] = null;
				}
				else
				{
					// Signature fields get the Signature subclass. Every other type, including
					// Unknown, gets a plain Field.
					if ( Field.GetFieldType( inIndirectObject ) == FieldType.Signature )
					{
						fields[ i ] = new Signature( inIndirectObject, catalog.mObjects );
					}
					else
					{
						fields[ i ] = new Field( inIndirectObject, catalog.mObjects );
					}
				}
			}
			return new Fields( fields, fieldNames );
		}
		internal static FieldType GetFieldType( NIndirectObject inIndirectObject )
		{
			string fieldType = inIndirectObject.get_PropString( ObjectMethod.FieldType, 0 );
			FieldType retVal = Objects.FieldType.Unknown;
			if ( fieldType != null )
			{
				// Switches on length first, then checks the first character, so most non-matching
				// names are rejected without a full string compare. For example, "Text" has length
				// 4 and starts with 'T', giving Text, while "Check" has length 5 and matches
				// neither case, so it stays Unknown. A null or unlisted name also gives Unknown.
				switch ( fieldType.Length )
				{
					case 4:
						if ( fieldType[ 0 ] == 'L' && fieldType == "List" )
						{
							retVal = Objects.FieldType.List;
						}
						else if ( fieldType[ 0 ] == 'T' && fieldType == "Text" )
						{
							retVal = Objects.FieldType.Text;
						}
						break;
					case 5:
						if ( fieldType[ 0 ] == 'C' && fieldType == "Combo" )
						{
							retVal = Objects.FieldType.Combo;
						}
						else if ( fieldType[ 0 ] == 'R' && fieldType == "Radio" )
						{
							retVal = Objects.FieldType.Radio;
						}
						break;
					case 8:
						if ( fieldType == "Checkbox" )
						{
							retVal = Objects.FieldType.Checkbox;
						}
						break;
					case 9:
						if ( fieldType == "Signature" )
						{
							retVal = Objects.FieldType.Signature;
						}
						break;
					case 10:
						if ( fieldType == "Pushbutton" )
						{
							retVal = Objects.FieldType.Pushbutton;
						}
						break;
				}
			}
			return retVal;
		}
		internal void StampKids( int depth )
		{
			// Stops descending past depth 100, which bounds recursion however deeply kids are
			// nested. Fields below that depth are left unstamped.
			if ( depth > 100 )
			{
				return;
			}
			int currentID = ID;
			if ( currentID == 0 )
			{
				return;
			}
			// Reuses the children cached by an earlier read of Kids, otherwise fetches them fresh.
			if ( mFields == null )
			{
				mFields = GetKids( currentID, mObjects );
			}
			// Children are stamped first, so each one is stamped and deleted before its parent.
			// Null entries are skipped.
			foreach ( Field f in mFields )
			{
				if ( f != null )
				{
					f.StampKids( depth + 1 );
				}
			}
			// The cached children have just been deleted, so the cache is dropped before this
			// field is stamped and removed as well.
			mFields = null;
			StampSelf();
		}
		/// <summary>
		/// Reading the native Stamp property performs the stamp, and its return value is ignored.
		/// The object is then deleted by ID, so this wrapper must not be used afterwards.
		/// </summary>
		internal void StampSelf()
		{
			// stamp
			mIndirectObject.get_PropInt32( ObjectMethod.Stamp, 0 );
			// delete
			mObjects.Doc.Delete( ID );
			GC.KeepAlive( this );
		}
		internal string[] GetOptions()
		{
			string options = mIndirectObject.get_PropString( ObjectMethod.FieldOptions, 0 );
			GC.KeepAlive( this );
			// The native options come back as one string, which is split on "|" into the returned
			// array.
			return Utilities.UnescapeStringToStringArray( options, "|" );
		}
	}
}
