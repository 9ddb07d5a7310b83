/*
 * Wraps a PDF dictionary atom whose Type, when present, must be Folder. It links folders to one
 * another through Parent, Child and Next, and it carries an ID, a Name, a description, dates, a
 * collection item, a thumbnail image and a Free number array. The element-valued entries and the
 * Free array are wrapped lazily in cached fields that ClearCache discards, while strings and
 * numbers are read through base-class getters on every access. Validate checks each entry under
 * its own validation.Start key and recurses into linked folders, the collection item and the
 * thumbnail. Every listed key reports PDF17Extension3 unless the base class already gives a
 * version.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class FolderElement : Element
	{
		/// <summary>
		/// Cached wrappers for the linked entries; each stays null until its property is read or
		/// set, and ClearCache resets all six.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected FolderElement mEntryParent;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected FolderElement mEntryChild;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected FolderElement mEntryNext;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected CollectionItemElement mEntryCI;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected ImageXObjectElement mEntryThumb;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryFree;
		
		#region Constructors.
		/// <summary>
		/// Indirect defaults to true here, so the relation constructor keeps folders indirect
		/// unless CreationOptions.Direct is passed.
		/// </summary>
		public FolderElement() { Indirect = true; }
		public FolderElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( "Atoms.13.Err.WrongType" );
		}
		public FolderElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( "Atoms.13.Err.WrongType" );
		}
		public FolderElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		
		#endregion
		#region Base class overrides.
		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		public override object Clone() { return Clone<FolderElement>( this, Indirect ); }
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// These five keys are listed as required, while Validate below reports a missing entry
			// only for ID and Name; Parent, Child and Next are checked only when present.
			entries.AddRange( new string[]{ "ID", "Name", "Parent", "Child", "Next" } );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion r = base.GetEntryVersion( entry );
			if ( r != PDFVersion.Unspecified ) return r;
			switch ( entry )
			{
				case "ID": case "Type": case "Name": case "Parent": case "Thumb": case "CI": case "Child": case "Desc": case "Free": case "CreationDate": case "ModDate": case "Next": return PDFVersion.PDF17Extension3;
			}
			return r;
		}
		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Type" );
				string name0 = EntryType;
				if ( name0 != "Folder" && name0 != null ) validation.ReportIncorrectEntryValue( name0 );
				validation.Start( "ID" );
				int? num0 = EntryID;
				if ( num0 == null ) validation.ReportMissingRequiredEntry();
				// With ID null the lifted comparison is false, so a missing ID is reported once,
				// not twice; ID = -3 reports "-3".
				if ( num0 < 0 ) validation.ReportIncorrectEntryValue( num0.ToString() );
				validation.Start( "Name" );
				string ss0 = EntryName;
				if ( ss0 == null ) validation.ReportMissingRequiredEntry();
				validation.Start( "Parent" );
				FolderElement fold0 = EntryParent;
				if ( fold0 != null )
				{
					// ValidationContext was set above, so this reports a linked folder that is
					// stored directly rather than by reference; the folder is then validated with
					// the same Validation object.
					if ( fold0.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					// If Parent, Child and Next links form a cycle, this recursion stops only
					// where validation.Start( this ) returns false for an element.
					fold0.Validate( validation );
				}
				validation.Start( "Child" );
				FolderElement fold1 = EntryChild;
				if ( fold1 != null )
				{
					if ( fold1.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					fold1.Validate( validation );
				}
				validation.Start( "Next" );
				FolderElement fold2 = EntryNext;
				if ( fold2 != null )
				{
					if ( fold2.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					fold2.Validate( validation );
				}
				validation.Start( "CI" );
				CollectionItemElement elem0 = EntryCI;
				// The collection item is not checked for being indirect, unlike the folder links
				// and Thumb, whose getters and setters pass true where CI passes false.
				if ( elem0 != null ) elem0.Validate( validation );
				validation.Start( "Desc" );
				string ss1 = EntryDesc;
				validation.Start( "CreationDate" );
				string ss2 = EntryCreationDate;
				validation.Start( "ModDate" );
				string ss3 = EntryModDate;
				validation.Start( "Thumb" );
				ImageXObjectElement img0 = EntryThumb;
				if ( img0 != null )
				{
					if ( img0.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					img0.Validate( validation );
				}
				validation.Start( "Free" );
				IList<double> num1s0 = EntryFree;
				if ( num1s0 != null )
				{
					int len
						= num1s0.Count
						;
					try
					{
						// A non-null EntryFree means the getter filled mEntryFree, so it can be
						// dereferenced here; the loop only reads each number, and the finally
						// clears the context even if a read throws.
						mEntryFree.ValidationContext = validation;
						for ( int ix = 0; ix < len; ++ix )
						{
							double num1 = num1s0[ ix ];
						}
					}
					finally { mEntryFree.ValidationContext = null; }
				}
			}
			catch( Exception e ) { validation.ReportException( this, e ); }
			finally
			{
				// Clearing the context in finally leaves this element without a finished
				// Validation attached, even after an exception or the early return at the start.
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		
		#endregion
		
		public string EntryType { get { return GetName( "Type" ); } set { SetName( "Type", value ); } }
		public int? EntryID { get { return GetNum( "ID" ); } set { SetNum( "ID", value ); } }
		public string EntryName { get { return GetString( "Name" ); } set { SetString( "Name", value ); } }
		/// <summary>
		/// The folder is cached on first read; the setter stores whatever SetElement returns,
		/// replacing the cached folder.
		/// </summary>
		public FolderElement EntryParent { get { return mEntryParent ?? ( mEntryParent = GetElement<FolderElement>( "Parent", true ) ); } set { mEntryParent = SetElement<FolderElement>( "Parent", true, null, value ); } }
		public FolderElement EntryChild { get { return mEntryChild ?? ( mEntryChild = GetElement<FolderElement>( "Child", true ) ); } set { mEntryChild = SetElement<FolderElement>( "Child", true, null, value ); } }
		public FolderElement EntryNext { get { return mEntryNext ?? ( mEntryNext = GetElement<FolderElement>( "Next", true ) ); } set { mEntryNext = SetElement<FolderElement>( "Next", true, null, value ); } }
		public CollectionItemElement EntryCI { get { return mEntryCI ?? ( mEntryCI = GetElement<CollectionItemElement>( "CI", false ) ); } set { mEntryCI = SetElement<CollectionItemElement>( "CI", false, null, value ); } }
		public string EntryDesc { get { return GetString( "Desc" ); } set { SetString( "Desc", value ); } }
		public string EntryCreationDate { get { return GetString( "CreationDate" ); } set { SetString( "CreationDate", value ); } }
		public string EntryModDate { get { return GetString( "ModDate" ); } set { SetString( "ModDate", value ); } }
		public ImageXObjectElement EntryThumb { get { return mEntryThumb ?? ( mEntryThumb = GetElement<ImageXObjectElement>( "Thumb", true ) ); } set { mEntryThumb = SetElement<ImageXObjectElement>( "Thumb", true, null, value ); } }
		public IList<double> EntryFree
		{
			get { return mEntryFree ?? ( mEntryFree = GetAtomicArrayElement<double>( "Free", false, AtomicTypes.Numbers ) ); }
			set { mEntryFree = SetAtomicArrayElement<double>( "Free", AtomicTypes.Numbers, mEntryFree, value ); }
		}
		
		#region Cache.
		public override void ClearCache()
		{
			base.ClearCache();
			// Nulling the caches makes the next property read fetch each element again through
			// GetElement or GetAtomicArrayElement.
			mEntryParent = null;
			mEntryChild = null;
			mEntryNext = null;
			mEntryCI = null;
			mEntryThumb = null;
			mEntryFree = null;
		}
		
		#endregion
	}
}
