/*
 * Wraps a PDF form XObject dictionary held by an IndirectObject host as typed properties, and
 * checks it against per-entry rules. Names, numbers and strings go straight through the base
 * Get/Set helpers on every access. Nested elements are wrapped once and kept in the protected m
 * fields until ClearCache drops them. Validate walks the entries in a fixed order, calling
 * validation.Start before each so that reports are tied to that key, and recurses into child
 * elements. ValidationContext points at the running validation only while that walk lasts.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using ws = WebAlvetor.ABCpdf11;
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;
	using System.Diagnostics;

	public class FormXObjectElement : XObjectElement
	{
		/// <summary>
		/// These cached wrappers back the nested-entry properties. Each is filled by the first read
		/// of its property that finds the entry, replaced by its setter, and reset to null by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected RectangleElement mEntryBBox;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected AtomicArrayElement<double> mEntryMatrix;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected ResourceElement mEntryResources;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected GroupAttributesElement mEntryGroup;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected ReferenceElement mEntryRef;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected DictElement<PagePieceDataElement> mEntryPieceInfo;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected OpiVersionElement mEntryOPI;
		/// <summary>
		/// This is typed as Element because EntryOC stores either an OptionalContentGroupElement or
		/// an OptionalContentMembershipElement here, chosen from the entry's content.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected Element mEntryOC;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected PointDataElement mEntryPtData;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected DictElement<ColorSpaceElement> mEntryColorants;

		/// <summary>
		/// New instances are indirect by default. The chained constructors start from here and may
		/// override it.
		/// </summary>
		public FormXObjectElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Binds the wrapper to an existing atom in host. If Assign rejects it, an
		/// ArgumentException is thrown instead of returning an unbound object.
		/// </summary>
		public FormXObjectElement( ws::Atoms.Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) )
				throw new ArgumentException( ws::am.bkj( 1512992882 ) );
		}

		public FormXObjectElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( ws::am.bkj( 1512992830 ) );
		}

		/// <summary>
		/// Creates a new dictionary in the same host as relation. With Default, Indirect stays true
		/// from the chained constructor. Indirect and Direct set it explicitly before Create runs,
		/// so the choice applies to the created object.
		/// </summary>
		public FormXObjectElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		public override Object Clone()
		{
			// Passes the current Indirect flag so the copy is direct or indirect like the source.
			return Element.Clone<FormXObjectElement>( this, Indirect );
		}

		/// <summary>
		/// Appends, after the base class's keys, the keys read by EntrySubtype, EntryBBox,
		/// EntryResources, EntryLastModified, EntryStructParent, EntryStructParents and EntryName.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{ ws::am.bkj( 1512964490 ),ws::am.bkj( 1512977165 ),ws::am.bkj( 1512976504 ),ws::am.bkj( 1513008093 ),ws::am.bkj( 1512994313 ),ws::am.bkj( 1513008032 ),ws::am.bkj( 1512998614 ) } );
		}

		/// <summary>
		/// A non-None answer from the base class wins. Otherwise the key is matched against this
		/// class's entries, and an unmatched key returns None. Some keys return combined flags: the
		/// EntryName key gives PDF10|PDF17Obsolescent|PDF20Deprecated, and the EntryOPI key gives
		/// PDF12|PDF20Deprecated.
		/// </summary>
		public override PDFVersion GetEntryVersion( String entry )
		{
			var result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.None )
				return result;
			if ( entry == ws::am.bkj( 1512964490 ) ) return PDFVersion.PDF10;
			if ( entry == ws::am.bkj( 1513008006 ) ) return PDFVersion.PDF10;
			if ( entry == ws::am.bkj( 1512977165 ) ) return PDFVersion.PDF10;
			if ( entry == ws::am.bkj( 1512977176 ) ) return PDFVersion.PDF10;
			if ( entry == ws::am.bkj( 1512976504 ) ) return PDFVersion.PDF12;
			if ( entry == ws::am.bkj( 1513012268 ) ) return PDFVersion.PDF14;
			if ( entry == ws::am.bkj( 1513007969 ) ) return PDFVersion.PDF14;
			if ( entry == ws::am.bkj( 1512990833 ) ) return PDFVersion.PDF14;
			if ( entry == ws::am.bkj( 1512991230 ) ) return PDFVersion.PDF13;
			if ( entry == ws::am.bkj( 1513008093 ) ) return PDFVersion.PDF13;
			if ( entry == ws::am.bkj( 1512994313 ) ) return PDFVersion.PDF13;
			if ( entry == ws::am.bkj( 1513008032 ) ) return PDFVersion.PDF13;
			if ( entry == ws::am.bkj( 1513007999 ) ) return PDFVersion.PDF12|PDFVersion.PDF20Deprecated;
			if ( entry == ws::am.bkj( 1512994458 ) ) return PDFVersion.PDF15;
			if ( entry == ws::am.bkj( 1512998614 ) ) return PDFVersion.PDF10|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
			if ( entry == ws::am.bkj( 1513008052 ) ) return PDFVersion.PDF17Extension3;
			if ( entry == ws::am.bkj( 1513012436 ) ) return PDFVersion.PDF17Extension3;
			if ( entry == ws::am.bkj( 1513008017 ) ) return PDFVersion.PDF14;
			if ( entry == ws::am.bkj( 1513012070 ) ) return PDFVersion.PDF14;
			return result;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				// When Start refuses the object the method returns at once. The finally block
				// still clears ValidationContext and calls Finish, so every Start(this) is matched
				// by a Finish(this).
				if ( !validation.Start( this ) )
					return;

				base.Validate( validation );

				// This is set after the base call so the nested checks below run with it set. The
				// finally block clears it again.
				ValidationContext = validation;

				// Type=XObject (optional) ignored

				validation.Start( ws::am.bkj( 1512964490 ) );												// Subtype=Form
				// An absent Subtype is reported as a missing entry. Any name other than the single
				// expected one is reported with its value.
				var SubtypeValue = EntrySubtype;
				if ( SubtypeValue == null ) 
					validation.ReportMissingRequiredEntry();
				if ( SubtypeValue != null && SubtypeValue != ws::am.bkj( 1512987384 ) )
					validation.ReportIncorrectEntryValue( SubtypeValue );

				validation.Start( ws::am.bkj( 1513008006 ) );												// FormType = 1 (optional)
				var FormTypeValue = EntryFormType;
				if ( FormTypeValue != null )
				{
					// Only 1 passes. Any other number is reported as text; for example, FormType 2
					// reports "2".
					switch ( FormTypeValue )
					{
						case 1 : break;
						default: if ( FormTypeValue != null ) validation.ReportIncorrectEntryValue( FormTypeValue.ToString() ); break;
					}
				}

				validation.Start( ws::am.bkj( 1512977165 ) );												// BBox (required)
				var BBoxValue = EntryBBox;
				if ( BBoxValue == null )
					validation.ReportMissingRequiredEntry();
				if ( BBoxValue != null )
					BBoxValue.Validate( validation );	

				validation.Start( ws::am.bkj( 1512977176 ) );												// Matrix (optional)
				var MatrixValue = EntryMatrix;
				if ( MatrixValue != null )
				{
					// A count other than 6 is reported, but the loop still reads every item. A
					// 4-item matrix gives one count report and then all 4 items are read.
					int matrixCount = MatrixValue.Count;
					if ( matrixCount != 6 )
						validation.ReportIncorrectNumberOfEntries( 6, matrixCount );
					try
					{
						// MatrixValue is the same object as mEntryMatrix, cached by the getter
						// just above. Its ValidationContext points at this validation only while
						// each item is read for its side effect, and the finally resets it even if
						// a read throws.
						mEntryMatrix.ValidationContext = ValidationContext;
						for ( int i=0; i < matrixCount; i++ )
							_ = MatrixValue[i];
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}

				validation.Start( ws::am.bkj( 1512976504 ) ); 												// Resources (optional)
				var ResourcesValue = EntryResources;
				if ( ResourcesValue != null )
					ResourcesValue.Validate( validation );	

				validation.Start( ws::am.bkj( 1513012268 ) );												// Group (optional)
				var GroupValue = EntryGroup;
				if ( GroupValue != null )
					GroupValue.Validate( validation );	

				validation.Start( ws::am.bkj( 1513007969 ) );  												// Ref (optional) 
				var RefValue = EntryRef;
				if ( RefValue != null )
					RefValue.Validate( validation );

				validation.Start( ws::am.bkj( 1512990833 ) );  												// Metadata (optional) 
				var MetadataValue = EntryMetadata;
				if ( MetadataValue != null )
				{
					// A metadata wrapper with no Ref is reported as not being an indirect object.
					// Its content is still validated afterwards.
					if ( MetadataValue.Ref == null && ValidationContext != null )
						ValidationContext.ReportNotIndirectObject();
					MetadataValue.Validate( validation );
				}

				validation.Start( ws::am.bkj( 1512991230 ) ); 												// PieceInfo (optional) 
				var PieceInfoValue = EntryPieceInfo;
				if ( PieceInfoValue != null )
				{
					// Each value in the dictionary is validated, and null values are skipped.
					foreach ( var de in PieceInfoValue )
					{
						if ( de.Value != null )
							de.Value.Validate( validation );
					}
				}

				validation.Start( ws::am.bkj( 1513008093 ) );												// LastModified (optional)
				// LastModified, StructParent and StructParents, like Name and MarkStyle further
				// down, are only read here and not compared against any value.
				var LastModifiedValue = EntryLastModified;

				validation.Start( ws::am.bkj( 1512994313 ) );  												// StructParent (optional)
				var StructParentValue = EntryStructParent;

				validation.Start( ws::am.bkj( 1513008032 ) );   												// StructParents (optional)
				var StructParentsValue = EntryStructParents;

				validation.Start( ws::am.bkj( 1513007999 ) );												// OPI (optional)
				var OpiValue = EntryOPI;
				if ( OpiValue != null )
					OpiValue.Validate( validation );

				validation.Start( ws::am.bkj( 1512994458 ) );												// OC (optional)
				var OCValue = EntryOC;	
				if ( OCValue != null )
				{
					if ( OCValue != null ) OCValue.Validate( validation );
				}

				validation.Start( ws::am.bkj( 1512998614 ) );												// Name (optional)
				var NameValue = EntryName;

				validation.Start( ws::am.bkj( 1513008052 ) );												// Measure (optional)
				var MeasureValue = EntryMeasure;
				if ( MeasureValue != null )
					MeasureValue.Validate( validation );

				validation.Start( ws::am.bkj( 1513012436 ) );												// PtData (optional)
				var PtDataValue = EntryPtData;
				if ( PtDataValue != null )
					PtDataValue.Validate( validation );

				validation.Start( ws::am.bkj( 1513008017 ) );												// MarkStyle (optional)
				var MarkStyleValue = EntryMarkStyle;

				validation.Start( ws::am.bkj( 1513012070 ) );												// Colorants (optional)
				var ColorantsValue = EntryColorants;
				if ( ColorantsValue != null )
				{
					foreach ( var de in ColorantsValue )
					{
						if ( de.Value != null )
							de.Value.Validate( validation );
					}
				}
			}
			catch ( Exception ex )
			{
				// Any exception from the checks or from the property getters is reported against
				// this element instead of propagating to the caller.
				validation.ReportException( this, ex );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// Entries
		// Type <Optional> XObject

		public String EntrySubtype
		{
			get { return GetName( ws::am.bkj( 1512964490 ) );}
			set { SetName( ws::am.bkj( 1512964490 ), value ); }
		}
		
		public int? EntryFormType
		{
			get { return GetNum( ws::am.bkj( 1513008006 ) );}
			set { SetNum( ws::am.bkj( 1513008006 ), value ); }
		}

		public RectangleElement EntryBBox
		{
			get
			{
				// A missing entry leaves the field null and is not cached, so each read looks it
				// up again until the entry exists.
				if ( mEntryBBox == null )
					mEntryBBox = GetElement<RectangleElement>( ws::am.bkj( 1512977165 ), false );
				return mEntryBBox; 
			}
			set
			{
				// The setter stores what SetElement returns, so the cache holds the wrapper that
				// was written to the dictionary.
				mEntryBBox = SetElement<RectangleElement>( ws::am.bkj( 1512977165 ), false, null, value );
			}
		}

		public IList<double> EntryMatrix
		{
			get 
			{
				if ( mEntryMatrix == null )
					mEntryMatrix = GetAtomicArrayElement<double>( ws::am.bkj( 1512977176 ), false, AtomicTypes.Numbers );
				return mEntryMatrix; 
			}
			set
			{
				// Unlike the element setters, this one passes the currently cached array in along
				// with the new values.
				mEntryMatrix = SetAtomicArrayElement<double>( ws::am.bkj( 1512977176 ), AtomicTypes.Numbers, mEntryMatrix, value );
			}
		}

		public ResourceElement EntryResources
		{
			get
			{
				if ( mEntryResources == null )
					mEntryResources = GetElement<ResourceElement>( ws::am.bkj( 1512976504 ), false );
				return mEntryResources; 
			}
			set
			{
				mEntryResources = SetElement<ResourceElement>( ws::am.bkj( 1512976504 ), false, null, value );
			}
		}

		public GroupAttributesElement EntryGroup
		{
			get 
			{
				if ( mEntryGroup == null )
					mEntryGroup = GetElement<GroupAttributesElement>( ws::am.bkj( 1513012268 ), false );
				return mEntryGroup; 
			}
			set
			{
				mEntryGroup = SetElement<GroupAttributesElement>( ws::am.bkj( 1513012268 ), false, null, value );
			}
		}

		public ReferenceElement EntryRef
		{
			get
			{
				if ( mEntryRef == null )
					mEntryRef = GetElement<ReferenceElement>( ws::am.bkj( 1513007969 ), false );
				return mEntryRef; 
			}
			set
			{
				mEntryRef = SetElement<ReferenceElement>( ws::am.bkj( 1513007969 ), false, null, value );
			}
		}
		
		// Metadata Optional Metadata 

		public DictElement<PagePieceDataElement> EntryPieceInfo
		{
			get
			{
				if ( mEntryPieceInfo == null )
					mEntryPieceInfo = GetDictElement<PagePieceDataElement>( ws::am.bkj( 1512991230 ), false );
				return mEntryPieceInfo; 
			}
			set
			{
				mEntryPieceInfo = SetDictElement<PagePieceDataElement>( ws::am.bkj( 1512991230 ), false, null, value );
			}
		}
		
		public String EntryLastModified
		{
			get { return GetString( ws::am.bkj( 1513008093 ) );}
			set 
			{ 
				SetString( ws::am.bkj( 1513008093 ), value );
			}
		}

		public int? EntryStructParent
		{
			get { return GetNum( ws::am.bkj( 1512994313 ) );}
			set { SetNum( ws::am.bkj( 1512994313 ), value ); }
		}

		public int? EntryStructParents
		{
			get { return GetNum( ws::am.bkj( 1513008032 ) );}
			set { SetNum( ws::am.bkj( 1513008032 ), value ); }
		}

		public OpiVersionElement EntryOPI
		{
			get
			{
				if ( mEntryOPI == null )
					mEntryOPI = GetElement<OpiVersionElement>( ws::am.bkj( 1513007999 ), false );
				return mEntryOPI; 
			}
			set
			{
				mEntryOPI = SetElement<OpiVersionElement>( ws::am.bkj( 1513007999 ), false, null, value );
			}
		}

		public Element EntryOC
		{
			get
			{
				if ( mEntryOC == null )
				{
					// The raw atom is resolved through Host before its type is inspected. If the
					// resolved value is a dictionary whose entry under the checked key is a name
					// equal to the expected one, it is wrapped as an OptionalContentGroupElement.
					// Any other resolved value becomes an OptionalContentMembershipElement. A null
					// result leaves the cache empty, so the next read tries again.
					var atom = DictAtom[ ws::am.bkj( 1512994458 ) ];
					var resolved = Host.Resolve( atom );
					if ( resolved != null )
					{
						if ( resolved is DictAtom && ((DictAtom)resolved)[ ws::am.bkj( 1512978064 ) ] is NameAtom && ((NameAtom)((DictAtom)resolved)[ ws::am.bkj( 1512978064 ) ]).Text == ws::am.bkj( 1512993940 ) )
							mEntryOC = GetElement<OptionalContentGroupElement>( ws::am.bkj( 1512994458 ), false );						
						else
							mEntryOC = GetElement<OptionalContentMembershipElement>( ws::am.bkj( 1512994458 ), false );
					}
				}
				return mEntryOC; 
			}
			set
			{
				// Known wrapper types are written with their own type. Any other non-null element
				// is written using AutodetectFactory and the true flag. Null is passed to
				// SetElement as is.
				if ( value is OptionalContentGroupElement )
					mEntryOC = SetElement<OptionalContentGroupElement>( ws::am.bkj( 1512994458 ), false, null, value as OptionalContentGroupElement );
				else if ( value is OptionalContentMembershipElement )
					mEntryOC = SetElement<OptionalContentMembershipElement>( ws::am.bkj( 1512994458 ), false, null, value as OptionalContentMembershipElement );
				else if ( value != null )
					mEntryOC = SetElement<Element>( ws::am.bkj( 1512994458 ), true, ElementFactories.AutodetectFactory, value );
				else
					mEntryOC = SetElement<Element>( ws::am.bkj( 1512994458 ), false, null, null );
			}
		}

		public String EntryName
		{
			get { return GetName( ws::am.bkj( 1512998614 ) );}
			set { SetName( ws::am.bkj( 1512998614 ), value ); }
		}

		public MeasureElement EntryMeasure
		{
			get
			{
				// Both the read and the write go through MeasureElementFactory instead of the
				// default construction.
				if ( mEntryMeasure == null )
					mEntryMeasure = GetElement<MeasureElement>( ws::am.bkj( 1513008052 ), false, ElementFactories.MeasureElementFactory );
				return mEntryMeasure; 
			}
			set
			{
				mEntryMeasure = SetElement<MeasureElement>( ws::am.bkj( 1513008052 ), false, ElementFactories.MeasureElementFactory, value );
			}
		}

		public PointDataElement EntryPtData
		{
			get
			{
				if ( mEntryPtData == null )
					mEntryPtData = GetElement<PointDataElement>( ws::am.bkj( 1513012436 ), false );
				return mEntryPtData; 
			}
			set
			{
				mEntryPtData = SetElement<PointDataElement>( ws::am.bkj( 1513012436 ), false, null, value );
			}
		}
		
		public String EntryMarkStyle
		{
			get { return GetString( ws::am.bkj( 1513008017 ) );}
			set 
			{ 
				SetString( ws::am.bkj( 1513008017 ), value );
			}
		}

		public DictElement<ColorSpaceElement> EntryColorants
		{
			get
			{
				// Each dictionary value is built with ColorSpaceFactory, on read and on write.
				if ( mEntryColorants == null )
					mEntryColorants = GetDictElement<ColorSpaceElement>( ws::am.bkj( 1513012070 ), false, ElementFactories.ColorSpaceFactory );
				return mEntryColorants; 
			}
			set
			{
				mEntryColorants = SetDictElement<ColorSpaceElement>( ws::am.bkj( 1513012070 ), false, ElementFactories.ColorSpaceFactory, value );
			}
		}
		
		public override void ClearCache()
		{				
			// The base state is cleared first, then all eleven cached wrappers are dropped so the
			// next property read rebuilds each one from the current dictionary.
			base.ClearCache();
			mEntryBBox = null;
			mEntryMatrix = null;
			mEntryResources = null;
			mEntryGroup = null;
			mEntryRef = null;
			mEntryPieceInfo = null;
			mEntryOPI = null;
			mEntryOC = null;
			mEntryMeasure = null;
			mEntryPtData = null;
			mEntryColorants = null;
		}
	}
}
