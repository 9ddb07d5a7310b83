using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.JavaScript;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13
{

	/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm&quot;]/*" />
    [Category("Component"),
	Description("XForm Class.")]
    public class XForm
    {

		//the owning Doc
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Doc mDoc;

		//top level fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Fields mFields;

        //checkbox and radio button appearances
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private FormXObjectElement mYesCheckBox, mOffCheckBox, mYesRadioButton, mOffRadioButton;

		//the field names at the time mFields was last read
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal string[] mAllNames;

        ///<summary>
        /// Character drawn in a checked checkbox.
        ///</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string YesCheckBoxCharacter = am.bkj(1513036484);

		//trivial constructor that just records the Doc
		internal XForm( Doc inDoc )
		{
			//record Doc
			this.mDoc = inDoc;
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.Fields&quot;]/*" />
        [Category("Settings"),
        Description("All top level fields in the form.")]
		public virtual WebAlvetor.ABCpdf13.Objects.Fields Fields
		{
			// Names are read only once and cached in mAllNames; Clear or Stamp resets the cached
			// Fields object so it is rebuilt on the next read.
			get
			{
				//get the names if not yet read
				if ( mAllNames == null )
				{
					// Calling GetFieldNames directly always rereads the names, whereas this cache
					// is only filled when it is null.
					mAllNames = mDoc.ObjectSoup.Catalog.GetFieldNames();
				}
                //check if there is an instance
                if( mFields == null )
				{
					//set up new field
					Objects.Field field = WebAlvetor.ABCpdf13.Objects.Field.Create( mDoc.Root, mDoc.ObjectSoup );
                    //create fields
                    mFields = field != null ? new WebAlvetor.ABCpdf13.Objects.Fields( field ) : null;
				}
				//return fields
				return mFields;
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.FormatFields&quot;]/*" />
        [Category("Settings"),
		Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields
		{
			get
			{
				//return it
				return mDoc.GetInfoBool( 0, am.bkj(1512981548) );
			}
			set
			{
				//set it for new fields
				mDoc.SetInfo( 0, am.bkj(1512981548), value );
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.DateTimeFormat&quot;]/*" />
        [Category("Settings"),
		Description("The format provider for formatting dates and times.")]
		public virtual IFormatProvider DateTimeFormat
		{
			get
			{
				//return it
				return mDoc.mFormDateTimeFormat;
			}
			set
			{
				//set it
				mDoc.SetFormDateTimeFormat(value);
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.GenerateAppearances&quot;]/*" />
        [Category("Settings"),
		Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances
		{
			get
			{
				//return it
				return mDoc.GetInfoBool( 0, am.bkj(1512981555) );
			}
			set
			{
				//set it for new fields
				mDoc.SetInfo( 0, am.bkj(1512981555), value );
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.NeedAppearances&quot;]/*" />
        [Category("Settings"),
		Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances
		{
			get
			{
				//return it
				return mDoc.GetInfoBool( 0, am.bkj(1512981529) );
			}
			set
			{
				//set it for new fields
				mDoc.SetInfo( 0, am.bkj(1512981529), value );
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.UseFieldScript&quot;]/*" />
        [Category("Settings"),
		Description("Whether the viewer should run JavaScript field calculations.")]
		public virtual bool UseFieldScript
		{
			get
			{
				//return it
				return mDoc.GetInfoBool( 0, am.bkj(1513029095) );
			}
			set
			{
				//set it for new fields
				mDoc.SetInfo( 0, am.bkj(1513029095), value );
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.GetFieldNames&quot;]/*" />
        [Category("Settings"),
		Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames()
		{
			//return the names
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.this[]&quot;]/*" />
        [Category("Settings"),
		Description("Gets or sets a particular field referenced by full name.")]
		public Objects.Field this[ string name ]
		{
			get
			{
				//split into chunks
				string[] chunks = name.Split(new char[]{'.'});
				//sort fields out
				Objects.Field field = null;
				// A dotted name is walked one level at a time, so "a.b.c" looks up a, then b among
				// a's kids, then c among b's kids; the walk stops at the first missing level and
				// returns null.
				for ( int i = 0; i < chunks.Length; i++ )
				{
					//get this field
					field = i == 0 ? this.Fields[chunks[i]] : field.Kids[chunks[i]];
					//check exists
					if ( field == null ) break;
				}
				//return final field or null if not found
				return field;
			}
			set
			{
				//set up
				Create();
				//split into chunks
				string[] chunks = name.Split(new char[]{'.'});
				//resolve fields
				Fields fields = this.Fields;
				// Every level except the last is found or created as a bare field, so setting
				// "a.b" creates a when it is missing; the last chunk is the partial name given to
				// the value.
				for ( int i = 0; i < chunks.Length - 1; i++ )
				{
					//get this field
					Objects.Field field = fields[chunks[i]];
					//check it
					if ( field == null )
					{
						//set up new field
						IndirectObject io = mDoc.ObjectSoup[mDoc.AddObject( am.bkj(1513037439) )];
						//create new field
						field = Objects.Field.Create( io.ID, io.Soup );
						//add to fields
						fields[chunks[i]] = field;
					}
					//get kids
					fields = field.Kids;
				}
				//add field under partial name
				string subname = chunks[chunks.Length - 1];
				// Only the partial name is stored in T; the full name comes from the chain of
				// parents.
				Atom.SetItem( value.Atom, am.bkj(1512991442), new StringAtom( subname ) );
				// Nothing here checks the target array for an existing field with the same partial
				// name.
				fields.Add( value );
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.RunJS(string,JSOptions)&quot;]/*" />
		[Category("Operation"),
		Description("Run JavaScript code.")]
		public string RunJS( string js, JSOptions options )
		{
			//sanity
			if ( string.IsNullOrWhiteSpace( js ) )
			{
				//nothing to run
				return null;
			}
			//run the script
			string result = JSUtils.RunJS<JSCallInfo,JSValue>( mDoc.mDoc, js, options ?? new JSOptions(), mDoc );
			//hold onto doc
			GC.KeepAlive( mDoc );
			//return the result
			return result;
		}

		#region dict compile
		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.Stamp&quot;]/*" />
        [Category("Settings"),
		Description("Stamp all fields into the document.")]
		public void Stamp()
		{
			//query the appearance setting on the root
			mDoc.GetInfo( mDoc.Root, am.bkj(1512981555) );

			//build list of fields
			List<Objects.Field> fields = new List<Objects.Field>();
			//these are the accumulators that get passed in
			HashSet<int> fieldIDs = new HashSet<int>();
			//collect 'em
			foreach( Objects.Field f in this.Fields )
			{
				// Kids are gathered before their top-level field, so a field and its descendants
				// are all collected, and the ID set stops an object reached twice from being
				// stamped twice.
				Objects.Field.GetAllKidsAsFields( f, 100, fieldIDs, fields );
				// An object ID of zero is treated as no object and is skipped.
				if ( f != null && !fieldIDs.Contains( f.ID ) && f.ID != 0 )
				{
					fieldIDs.Add( f.ID );
					fields.Add( f );
				}
			}

			//stamp fields
			List<int> onpageFields = new List<int>();
			// Stamping is done over a complete list first and deletion happens afterwards, so no
			// field is deleted while others still refer to it.
			foreach( Objects.Field f in fields )
			{
				//check what sort of field it is
				if ( f != null && f.ID != 0 && f.StampSelf() )
				{
					// Only fields whose StampSelf call returns true are deleted.
					onpageFields.Add( f.ID );
				}
			}
			//delete obsolete fields
			foreach( int offapgeFieldID in onpageFields )
			{
				//delete this one
				mDoc.Delete( offapgeFieldID );
			}
			//reset fields object
			mFields = null;
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.Refresh&quot;]/*" />
		[Obsolete("Fields are always current so this method is no longer needed. Calling it will not do anything.")]
		public void Refresh() { }

		//cleanup after Xform gone
		internal void Clear()
		{
			//reset it
			mFields = null;
			//clear names
			mAllNames = null;
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.MakeFieldsUnique&quot;]/*" />
        [Category("Settings"),
		Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique()
		{
			// A null token makes the overload below use its default token.
			MakeFieldsUnique( null );
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.MakeFieldsUnique(string)&quot;]/*" />
        [Category("Settings"),
		Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique( string token )
		{
			//do it
			mDoc.mDoc.MakeFieldsUnique( token ?? am.bkj(1512981987) );
			//hold onto doc
			GC.KeepAlive( mDoc );
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddResource*&quot;]/*" />
        [Category("Operation"),
		Description("Add a particular type of resource.")]
		public string AddResource( Objects.IndirectObject resource, string type, string name )
		{
			// Resources are always added under the catalog's form resource dictionary.
			return mDoc.ObjectSoup.Catalog.AddResourceInternal( mDoc.ObjectSoup.Catalog, resource, am.bkj(1512982015), type, name );
		}

        /// <summary>
        /// Appearance for yes radio button element in HTML.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement YesRadioBtnAppearance
        {
            get
            {
                //set up if required
                SetupRadioButtonAppearances();
                //return it
                return this.mYesRadioButton;
            }
        }

        /// <summary>
        /// Appearance for off radio button element in HTML.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement OffRadioBtnAppearance
        {
            get
            {
                //set up if required
                SetupRadioButtonAppearances();
                //return it
                return this.mOffRadioButton;
            }
        }

        /// <summary>
        /// Appearance for yes checkbox element in HTML.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement YesCheckBoxAppearance
        {
            get
            {
                //set up if required
                SetupCheckBoxAppearances();
                //return it
                return this.mYesCheckBox;
            }
        }

        /// <summary>
        /// Appearance for off checkbox element in HTML.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement OffCheckBoxAppearance
        {
            get
            {
                //set up if required
                SetupCheckBoxAppearances();
                //return it
                return this.mOffCheckBox;
            }
        }

        /// <summary>
        /// Set up yes and off appearances for a checkbox
        /// that match how they appear in a browser.
        /// </summary>
        private void SetupCheckBoxAppearances()
        {
            //check need
            if ( this.mYesCheckBox == null || this.mOffCheckBox == null )
            {
                //add base font
                int zf = this.mDoc.AddFont(am.bkj(1513029077));
                //make yes box
                this.mYesCheckBox = this.SetupCheckBoxAppearance(
                    XRect.FromSides( 0, 0, 20, 20 ), null, 0, am.bkj(1513029086), zf, String.Format(am.bkj(1513037354), this.YesCheckBoxCharacter));
                //make off box
                this.mOffCheckBox = this.SetupCheckBoxAppearance(
                    XRect.FromSides( 0, 0, 20, 20 ), null, 0, am.bkj(1513029086), zf, String.Format(am.bkj(1513037354), am.bkj(1512986946)));
            }
        }
		/// <summary>
		/// Set up yes and off appearances for a radio button
		/// that match how they appear in a browser.
		/// </summary>
		private void SetupRadioButtonAppearances()
		{
			//check need
			if ( this.mYesRadioButton == null || this.mOffRadioButton == null )
			{
				//save the box
				string originalrect = this.mDoc.Rect.String;
				//set the rectangle for the off oval
				this.mDoc.Rect.String = am.bkj(1513037810);
				//make an oval
				int zd = this.mDoc.AddOval( false );
				//get no oval code
				string offsymbol = this.mDoc.GetInfo( zd, am.bkj(1513037762) );
				//delete oval
				this.mDoc.Delete( zd );
				//save the color
				string originalcolor = this.mDoc.Color.String;
				//set the color
				this.mDoc.Color.String = am.bkj(1512985709);
				//set the rectangle for the yes oval
				this.mDoc.Rect.String = am.bkj(1513037791);
				//make an oval
				zd = this.mDoc.AddOval( true );
				//get yes oval code
				string onsymbol = this.mDoc.GetInfo( zd, am.bkj(1513037762) );
				//delete oval
				this.mDoc.Delete( zd );
				//restore the color
				this.mDoc.Color.String = originalcolor;
				//restore the box
				this.mDoc.Rect.String = originalrect;
				//make yes box
				this.mYesRadioButton = this.SetupCheckBoxAppearance(
					XRect.FromSides( 0, 0, 20, 20 ), null, 0, null, 0, offsymbol + onsymbol );
				//make off box
				this.mOffRadioButton = this.SetupCheckBoxAppearance(
					XRect.FromSides( 0, 0, 20, 20 ), null, 0, null, 0, offsymbol );
			}
		}

		/// <summary>
		/// Setup a checkbox stream.
		/// </summary>
		private FormXObjectElement SetupCheckBoxAppearance( XRect rect, string resname, int resid, string fontname, int fontid, string content )
        {
            // Create a form XObject.
            FormXObject formXObject = (FormXObject)this.mDoc.ObjectSoup[this.mDoc.AddObject( am.bkj(1513037743))];
            // Create the PDF element wrapper for the form XObject.
            FormXObjectElement formXObjectElement = new FormXObjectElement(formXObject);
            // Set the form XObject's BBox entry to the rectangle.
			formXObjectElement.EntryBBox.SetRect( rect );
            // Set the form XObject's resource dictionary.
            if ( resname != null )
			{
				// set up XObject resources
				formXObjectElement.EntryResources.EntryXObject = new DictElement<XObjectElement>(formXObjectElement, CreationOptions.Default);
				// A non-null but empty resname creates an empty XObject dictionary without adding
				// an entry; fontname below works the same way.
				if ( resname.Length > 0 )
				{
					formXObjectElement.EntryResources.EntryXObject[resname] = new XObjectElement( this.mDoc.ObjectSoup[resid] );
				}
            }
			if ( fontname != null )
			{
				// set up font resources
				formXObjectElement.EntryResources.EntryFont = new DictElement<FontElement>(formXObjectElement, CreationOptions.Default);
				if ( fontname.Length > 0 )
				{
					formXObjectElement.EntryResources.EntryFont[fontname] = new FontElement( this.mDoc.ObjectSoup[fontid] );
				}
			}
            // Set the form XObject's content stream.
            formXObject.SetText(content);
            // Compress the stream if it's not already tiny.
            if ( formXObject.Length > 64 )
            {
                // Streams of 64 bytes or less are left uncompressed, where compression would gain
                // little.
                formXObject.CompressFlate();
            }
            //return it
            return formXObjectElement;
        }
		#endregion

		#region dict compile
		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.Create&quot;]/*" />
        public void Create()
		{
			// Each entry is created only when it is missing, so calling this more than once keeps
			// the existing form, fields and fonts.
			CatalogElement cd = new CatalogElement( this.mDoc.ObjectSoup.Catalog );
			//check for no acro form and create one if not yet set up
			if ( cd.EntryAcroForm == null )
			{
				cd.EntryAcroForm = new InteractiveFormElement( cd, CreationOptions.Indirect );
			}
			//check for no fields entry and create one if not yet set up
			if ( cd.EntryAcroForm.EntryFields == null )
			{
				cd.EntryAcroForm.EntryFields = new ArrayElement<FieldElement>( cd, CreationOptions.Default );
			}
			//check for no resources entry and create one if not yet set up
			if ( cd.EntryAcroForm.EntryDR == null )
			{
				cd.EntryAcroForm.EntryDR = new ResourceElement( cd, CreationOptions.Default );
			}
			//check for no font entry and create one if not yet set up
			if ( cd.EntryAcroForm.EntryDR.EntryFont == null )
			{
				cd.EntryAcroForm.EntryDR.EntryFont = new DictElement<FontElement>( cd, CreationOptions.Default );
			}
			// The font dictionary is read after it has been created, so the checks below always
			// have a dictionary to look in.
			DictAtom fonts = cd.EntryAcroForm.EntryDR.EntryFont.DictAtom;
			//make sure there is a zapf dingbats
			if ( !fonts.Contains( am.bkj(1513029108) ) )
			{
				// The three standard fonts are registered under fixed resource names, and the
				// default appearance strings and checkbox setup depend on those names.
				this.AddResource( mDoc.ObjectSoup[mDoc.AddFont( am.bkj(1512987112), LanguageType.Latin )], am.bkj(1512967825), am.bkj(1513029108) );
			}
			//make sure there is a helvetica
			if ( !fonts.Contains( am.bkj(1513029059) ) )
			{
				this.AddResource( mDoc.ObjectSoup[mDoc.AddFont( am.bkj(1512987072), LanguageType.Latin )], am.bkj(1512967825), am.bkj(1513029059) );
			}
			//make sure there is a courier
			if ( !fonts.Contains( am.bkj(1513029086) ) )
			{
				this.AddResource( mDoc.ObjectSoup[mDoc.AddFont( am.bkj(1513029077), LanguageType.Latin )], am.bkj(1512967825), am.bkj(1513029086) );
			}

			//check the fields entry is a reference
			if ( cd.EntryAcroForm.EntryFields.Ref != null )
			{
				//reset the entry incase the field didn't expand properly
				cd.EntryAcroForm.EntryFields = cd.EntryAcroForm.EntryFields;
			}
        }
		#endregion

		#region Field Manipulation - Add
        private void SetKids( IndirectObject io, List<IndirectObject> kids )
        {
			//create an element for the group field
			FieldElement gd = new FieldElement(io);

			//make sure it is correctly configured - this should retain all correct properties
			//if it's only a single field
			int id = gd.Object.ID;
			// A group made from nothing, or from only its own object, gets no Kids entry, so a
			// single field keeps its own FT, V and DV.
			if ( kids.Count == 0 || ( kids.Count == 1 && kids[0].ID == id ) ) 
			{
				gd.EntryKids = null;
			}
			else
			{
				// set kids
				gd.EntryKids = new ArrayElement<FieldElement>( gd, CreationOptions.Default );
				//capture parent entries
				string FT = null;
				Element DV = null;
				//clear entries where applicable
				foreach( IndirectObject kiddy in kids )
				{
                    FieldElement fd = new FieldElement(kiddy);
					//make sure we don't link self as kid
					if ( fd.Object.ID != id )
					{
						//set parent
						fd.EntryParent = gd;
						//add
						gd.EntryKids.Add( fd );
					}
					//capture parent entries
					if ( FT == null )  FT = fd.EntryFT;
					// The first kid that has FT or DV supplies the group value; later kids' values
					// are dropped when they are cleared below.
					if ( DV == null )  DV = fd.EntryDV;
					//clear entries that can only exist on parent
					fd.EntryFT = null;
					// V is cleared on every kid, including the group itself when it appears in the
					// list, so callers must set the group value after this call.
					fd.EntryV = null;
					fd.EntryDV = null;
				}
				//set the entries now done
				if ( FT != null ) gd.EntryFT = FT;
				// FT and DV are set only after the loop, because the loop clears them on every
				// kid, the group object included if it is listed.
				if ( DV != null ) gd.EntryDV = DV;
			}
        }

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddComboBoxField*&quot;]/*" />
        public Objects.Field AddComboBoxField( XRect rect, string name )
		{
			return CreateChoiceField( am.bkj(1513037649), rect, name );
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddListBoxField*&quot;]/*" />
        public Objects.Field AddListBoxField( XRect rect, string name )
		{
			return CreateChoiceField( am.bkj(1513037600), rect, name );
		}

		/// <summary>
		/// Create a choice field.
		/// </summary>
		private Objects.Field CreateChoiceField( string type, XRect rect, string name )
        {
			//check the type
			if ( type == am.bkj(1513037649) || type == am.bkj(1513037600) )
			{
				// set up the annotation
				ChoiceFieldAnnotation ad = new ChoiceFieldAnnotation( mDoc, rect );

				// create the field in the document
				Objects.Field field = WebAlvetor.ABCpdf13.Objects.Field.Create( ad.ID, ad.Soup );

				//set the name
				this[name] = field;

				// Get the field's element.
				FieldElement fd = new FieldElement(field) { EntryFT = am.bkj(1513010812) };

				// In the field flags, 131072 is bit 18 (Combo); a list box leaves it clear.
				fd.EntryFf = (type == am.bkj(1513037649)) ? 131072 : 0; // combo: 131072; list: 0

                fd.EntryDA = am.bkj(1513037618);

				// Set up the options.
                field.SetOptions(new string[0], new int[1]);

				//return the field
				return field;
			}
			//return null
			return null;
        }

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddGroupField*&quot;]/*" />
        public Objects.Field AddGroupField( List<IndirectObject> kids, string name, string value )
        {
			//sanity
			if ( kids.Count == 0 )
			{
				// A group must have at least one kid; an empty list is rejected before any object
				// is created.
				throw new Exception( am.bkj(1513037572) );
			}

			//set up group
			int objID = mDoc.AddObject( am.bkj(1513037041) );
			//convert to field
			Objects.Field field = WebAlvetor.ABCpdf13.Objects.Field.Create( objID, mDoc.ObjectSoup );
			//set name
			this[name] = field;

			//set up kids
			SetKids( field, kids );

			// set field properties
			FieldElement fd = new FieldElement(field);
			//record selected
			fd.EntryV = new Element( new StringAtom( value ), field );

			//return the field
			return field;
        }

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddTextField*&quot;]/*" />
        public Objects.Field AddTextField( XRect rect, string name, string text )
        {
			// set up the annotation
			TextFieldAnnotation ad = new TextFieldAnnotation( mDoc, rect );

			// create the field in the document
			Objects.Field field = WebAlvetor.ABCpdf13.Objects.Field.Create( ad.ID, ad.Soup );

			//set the name
			if ( name != null ) 
			{
				this[name] = field;
			}

			// set normal form field properties
			FieldElement fd = new FieldElement(field);
			fd.EntryFT = am.bkj(1513010793);
			// In the field flags, 4096 is bit 13, as noted here.
			fd.EntryFf = 4096;      // NoSpellCheck
			fd.EntryQ = 1;          // Centered
			fd.EntryDA = am.bkj(1513037618);
			if ( text != null )
			{
				//record
				fd.EntryV = new Element( new StringAtom( text ), field );
			}

			//return the field
			return field;
        }

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddButton*&quot;]/*" />
        public Objects.Field AddButton( XRect rect, string name, string caption )
        {
			// set up the annotation
			ButtonAnnotation ad = new ButtonAnnotation( mDoc, rect, caption );

			// create the field in the document
			Objects.Field field = WebAlvetor.ABCpdf13.Objects.Field.Create( ad.ID, ad.Soup );

			//set the name
			this[name] = field;

			// Get the field's element.
			FieldElement fd = new FieldElement(field);
			// Set field information.
			fd.EntryFT = am.bkj(1513010790);
			// In the field flags, 65536 is bit 17 (Pushbutton), which sets this button apart from
			// checkboxes and radios that share the same FT.
			fd.EntryFf = 65536; // PushButtonField
			fd.EntryDA = am.bkj(1513036973);

			//return the field
			return field;
        }

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddCheckbox*&quot;]/*" />
        public Objects.Field AddCheckbox( XRect rect, string name, bool value )
        {
			// set up the annotation
			CheckBoxAnnotation ad = new CheckBoxAnnotation( mDoc, rect, value );

			// create the field in the document
			Objects.Field field = WebAlvetor.ABCpdf13.Objects.Field.Create( ad.ID, ad.Soup );

			//set the name
			this[name] = field;

			// Get the field's element.
			FieldElement fd = new FieldElement(field);
			// Set field information.
			fd.EntryFT = am.bkj(1513010790);
			// V holds a name rather than a string, because button states are compared as PDF
			// names.
			fd.EntryV = new Element( new NameAtom( value ? am.bkj(1513023920) : am.bkj(1513023886) ), fd.Host );
			
			//return the field
			return field;
        }

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddRadioButtonGroup*&quot;]/*" />
        public Objects.Field AddRadioButtonGroup( XRect[] rects, string names, int selected )
        {
			//gather kids
			List<IndirectObject> kids = new List<IndirectObject>();
			// Each radio kid's export state is its index as text, so the group V of
			// selected.ToString() matches exactly one kid; a selected value outside the range
			// leaves every kid off.
			for ( int i = 0; i < rects.Length; i++ )
			{
				//add it
				RadioButtonAnnotation ad = new RadioButtonAnnotation( mDoc, rects[i], i.ToString(), i == selected );
				//record
				kids.Add( ad );
			}

			//set up group
			Objects.Field group = WebAlvetor.ABCpdf13.Objects.Field.Create( mDoc.AddObject( am.bkj(1513036983) ), mDoc.ObjectSoup );
			//set name
			this[names] = group;

			//set up kids
			SetKids( group, kids );

			// set field information
			FieldElement Fd = new FieldElement(group);
			//record selected
			Fd.EntryV = new Element( new NameAtom( selected.ToString() ), Fd.Host );

			//return the group
			return group;
        }

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddSignature*&quot;]/*" />
        public Signature AddSignature( XRect rect, string name, bool minimal = false )
		{
			//sanity
			if ( !( this.mDoc.ObjectSoup[this.mDoc.Page] is WebAlvetor.ABCpdf13.Objects.Page ) )
			{
				// A signature widget needs a real page to attach to, so the current page ID must
				// point to a Page object.
				throw new Exception( am.bkj(1513036914) );
			}

			//check to see if we have an existing signing field to commit
			Signature oldSignature = Signature.FindSignatureToSign( this.mDoc );
			// Any signature still waiting to be signed is committed first, so at most one field is
			// in the signing state when the new one is added.
			if ( oldSignature != null )
			{
				//commit it
				oldSignature.Commit();
			}

			//fix up the catalog
			this.Create();

			//get the catalog element
			CatalogElement cd = new CatalogElement( this.mDoc.ObjectSoup.Catalog );

			//set up document for signing
			if ( !minimal )
			{
				// 3 sets both SignaturesExist and AppendOnly, so viewers save by appending rather
				// than rewriting, which keeps earlier signatures valid.
				cd.EntryAcroForm.EntrySigFlags = 3;  // SignaturesExist + AppendOnly
			}
			//clear the flags if they are zero
			else if ( cd.EntryAcroForm.EntrySigFlags != null && cd.EntryAcroForm.EntrySigFlags.GetValueOrDefault() == 0 )
			{
				// In minimal mode a zero SigFlags entry is removed outright, while a non-zero
				// value is kept.
				cd.EntryAcroForm.EntrySigFlags = null;
			}

			//set up signer
			int z = this.mDoc.AddObject( am.bkj(1513036854) );
			//create annotation
			WidgetAnnotationElement fad = new WidgetAnnotationElement( this.mDoc.ObjectSoup[z] );
			//field is already current
			SignatureFieldElement sfd = (SignatureFieldElement)fad.FieldElement;

			//set up stream and set it on field if minimal flag not set
			if ( !minimal )
			{
				// A minimal signature gets no V dictionary, leaving an empty signature field.
				int s = this.mDoc.AddObject( am.bkj(1513037261) );
				SignatureElement sigad = new SignatureElement( this.mDoc.ObjectSoup[s] );
				sfd.EntryV = sigad;
			}

			//get Signature
			Signature signature = (Signature)Objects.Field.Create( z, this.mDoc.ObjectSoup );
			//set name
			this[name] = signature;

			//set position
			signature.Rect = rect;

			//make sure annotation is in current page
			((WidgetAnnotation)sfd.Object).Page = this.mDoc.ObjectSoup[this.mDoc.Page] as Objects.Page;

			//return the result
			return signature;
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddDocTimestamp*&quot;]/*" />
		public Signature AddDocTimestamp()
		{
			// Numbering starts at 1 and uses the first name not found among the top-level fields,
			// e.g. base1, then base2 when base1 is taken; only top-level names are checked.
			string name = am.bkj(1513029048);
			int countdown = 1;
			while ( true )
			{
				string candidate = name + countdown.ToString();
				if ( this.mDoc.Form.Fields[candidate] == null )
				{
					//return doc timestamp using this name
					return AddDocTimestamp( candidate );
				}
				//increment countdown
				countdown++;
			}
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.AddDocTimestamp(System.String)&quot;]/*" />
		public Signature AddDocTimestamp( string name )
		{
			//sanity
			if ( !( this.mDoc.ObjectSoup[this.mDoc.Page] is WebAlvetor.ABCpdf13.Objects.Page ) )
			{
				// A timestamp needs a real page for the same reason, so a non-page current ID is
				// rejected before anything is added.
				throw new Exception( am.bkj(1513028992) );
			}

			//check to see if we have an existing signing field to commit
			Signature oldSignature = Signature.FindSignatureToSign( this.mDoc );
			if ( oldSignature != null )
			{
				//commit it
				oldSignature.Commit();
			}

			//fix up the catalog
			this.Create();

			//get the catalog element
			CatalogElement cd = new CatalogElement( this.mDoc.ObjectSoup.Catalog );

			//set up document for signing
			cd.EntryAcroForm.EntrySigFlags = 3;  // SignaturesExist + AppendOnly

			//set up signer
			int z = this.mDoc.AddObject( am.bkj(1513028932) );
			//create annotation
			WidgetAnnotationElement fad = new WidgetAnnotationElement( this.mDoc.ObjectSoup[z] );
			//get Widget
			SignatureFieldElement sfd = (SignatureFieldElement)fad.FieldElement;

			//set up stream and set it on field
			int s = this.mDoc.AddObject( am.bkj(1513028894) );
			SignatureElement sigad = new SignatureElement( this.mDoc.ObjectSoup[s] );
			// A timestamp always gets a V dictionary and sets SigFlags, with no minimal option.
			sfd.EntryV = sigad;

			//get Signature
			Signature signature = (Signature)Objects.Field.Create( z, this.mDoc.ObjectSoup );
			//set name
			this[name] = signature;

			//make sure annotation is in current page
			((Annotation)fad.Object).Page = this.mDoc.ObjectSoup[this.mDoc.Page] as Objects.Page;

			//return the result
			return signature;
		}

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.Remove*&quot;]/*" />
        public void Remove( Objects.Field field )
		{
			//accumulators
			HashSet<int> fieldIDs = new HashSet<int>();
			//get all ids
			Objects.Field.GetAllKidsAsFields( field, 100, fieldIDs, new List<Objects.Field>() );

			//make sure we delete this one too
			fieldIDs.Add( field.ID );

			//remove from page annotation arrays
			foreach( Annotation a in field.GetAnnotations() )
			{
				//remove this page annotation reference
				removePageAnnotationReference( mDoc, a.ID );
			}

			//remove from AcroForm array
			foreach( int id in fieldIDs )
			{
				//remove from AcroForm array
				removeFromFieldsArray( mDoc, id );
			}
		}
		/// <summary>
		/// Find the annotation on its page and remove the reference.
		/// </summary>
		private static void removePageAnnotationReference( Doc doc, int id )
		{
			// Objects that are not annotations, and annotations with no page or no annotations
			// array, are skipped without error.
			Annotation annotation = doc.ObjectSoup[id] as Annotation;
			if ( annotation == null ) return;
			WebAlvetor.ABCpdf13.Objects.Page pageObject = annotation.Page;
			if ( pageObject == null ) return;
			ArrayAtom annotationsAtom = pageObject.Resolve(Atom.GetItem(pageObject.Atom, am.bkj(1512964983))) as ArrayAtom;
			if ( annotationsAtom == null ) return;
			removeAnnotationFromArray( annotationsAtom, id );
		}
		/// <summary>
		/// Find the field in its parent or form fields array and remove the reference.
		/// </summary>
		private static void removeFromFieldsArray( Doc doc, int id )
		{
			//locate array atom
			ArrayAtom arrayAtom = null;
			//look for acroform array
			Objects.Catalog cat = doc.ObjectSoup.Catalog;
			// The parent entry decides the array: no parent means the top-level AcroForm Fields
			// array, otherwise the parent's Kids.
			IndirectObject field = doc.ObjectSoup[id];
			//get the atom
			IndirectObject atomObj = cat.ResolveObj( Atom.GetItem(field.Atom, am.bkj(1512976456)) );
			//check the kind - see if the field has a parent
			if ( atomObj == null )
			{
				//get acroform/fields array
				Atom atom = cat.Resolve( Atom.GetItem(cat.Atom, am.bkj(1512990822)) );
				// If the AcroForm entry is missing, the item lookup is expected to return nothing,
				// so no array is found and the field is left alone.
				arrayAtom = cat.Resolve( Atom.GetItem(atom, am.bkj(1513011008)) ) as ArrayAtom;
			}
			else
			{
				// The parent link is removed only when an array was found, so a field whose array
				// cannot be located keeps its link.
				arrayAtom = atomObj.Resolve(Atom.GetItem(atomObj.Atom, am.bkj(1512965796))) as ArrayAtom;
			}
			//check for array
			if ( arrayAtom != null )
			{
				//remove annotation from array
				removeAnnotationFromArray( arrayAtom, id );
				//remove item from field object
				Atom.RemoveItem( field.Atom, am.bkj(1512976456) );
			}
		}

		//seek ref to id in array at index and remove
		private static bool removeAnnotationFromArray( ArrayAtom arrayAtom, int id )
		{
			//search for reference
			if ( arrayAtom != null )
			{
				// Only the first reference to the ID is removed; a duplicate reference in the same
				// array stays.
				for ( int i = 0; i < arrayAtom.Count; i++ )
				{
					// Entries that are direct objects rather than references are never matched.
					RefAtom refAtom = arrayAtom[i] as RefAtom;
					//compare
					if ( refAtom != null && refAtom.ID == id )
					{
						//delete it
						removeArrayItemAtIndex( arrayAtom, i );
						//done
						return true;
					}
				}
			}
			//not found
			return false;
		}
		/// <summary>
		/// Index 0 is handled by rebuilding the array from a copy, which gives the same result as
		/// RemoveAt(0).
		/// </summary>
		private static void removeArrayItemAtIndex( ArrayAtom arrayAtom, int index )
		{
			//simple use case for removing item at index
			if ( index == 0 )
			{
				//copy array elements into an array
				Atom[] objects = new Atom[ arrayAtom.Count ];
				// The copy is taken before Clear, because the array is emptied and then refilled
				// from it.
				arrayAtom.CopyTo( objects, 0 );
				//clear the array
				arrayAtom.Clear();
				//add all but first to the array
				for ( int i = 1; i < objects.Length; i++ )
				{
					//add the object to the array
					arrayAtom.Add( objects[i] );
				}
			}
			//otherwise remove at index
			else
			{
				//remove index
				arrayAtom.RemoveAt( index );
			}
		}
		#endregion

		/// <include file="..\inc\common.xml" path="docs/doc[@for=&quot;XForm.MakeFieldIntoGroup*&quot;]/*" />
		public bool MakeFieldIntoGroup( Objects.Field inField )
		{
			//test whether there are any duplications which need reconciling.
			bool done = false;
			//construct wrapper over catalog
			CatalogElement cyd = new CatalogElement(mDoc.ObjectSoup[mDoc.Root]);
            //create base
            FieldElement fd = new FieldElement(inField), parent = fd.EntryParent;
			// The duplicate search runs over the siblings of inField, meaning its parent's Kids
			// or, for a top-level field, the AcroForm Fields array; inField itself is only used to
			// locate that array.
			InteractiveFormElement acroForm = cyd.EntryAcroForm;
			//set up search - work out whether we are catching children of parent or fields array
			ArrayElement<FieldElement> kids = parent != null ? parent.EntryKids : acroForm.EntryFields;
			// Siblings are bucketed by partial name (T); a name with two or more entries is
			// treated as a duplicate and gets its own new parent.
			Dictionary<string, List<FieldElement>> names = new Dictionary<string, List<FieldElement>>();
			// This loop only reads the array; kids are removed from it further down, after this
			// enumeration has finished.
			foreach( FieldElement f in kids )
			{
				if ( f != null )
				{
					// A kid without a T entry has no name to group by, so it is left alone.
					string name = f.EntryT;
					if ( name == null ) continue;
					if ( !names.ContainsKey( name ) ) names[name] = new List<FieldElement>();
					names[name].Add( f );
				}
			}
            //look for any names with multiple entries
            foreach( KeyValuePair<string, List<FieldElement>> pair in names )
			{
				// Each duplicated name gets a fresh parent, so two duplicated names end up as two
				// separate groups and a unique name is left where it is.
				if ( pair.Value.Count > 1 )
				{
					//mark done
					done = true;
					//create a new null proxy parent
					FieldElement pp = new FieldElement(cyd, CreationOptions.Default);
					// The new parent is added to the array before its kids are moved across, so
					// the group sits alongside the siblings it replaces.
					pp.EntryKids = new ArrayElement<FieldElement>( pp, CreationOptions.Default );
					//add above first
					if ( parent != null )
					{
						parent.EntryKids.Add( pp );
						pp.EntryParent = parent;
					}
					else
					{
						acroForm.EntryFields.Add( pp );
					}
					//add kids into new parent
					foreach( FieldElement kid in pair.Value )
					{

						//copy defaults to new parent only if set on kid
						if ( !string.IsNullOrEmpty(kid.EntryFT) )
						{
							// When several kids set the same entry, the last kid's value wins on
							// the new parent; entries are then cleared from the kids so that they
							// inherit them.
							pp.EntryFT = kid.EntryFT;
							//remove from kid
							kid.EntryFT = null;
						}
						if ( !string.IsNullOrEmpty(kid.EntryT) )
						{
							// Moving T up gives the group the shared partial name, and the kids
							// become nameless widgets, so the full name still resolves to a single
							// field.
							pp.EntryT = kid.EntryT;
							//remove from kid
							kid.EntryT = null;
						}
						if ( !string.IsNullOrEmpty(kid.EntryTU) )
						{
							pp.EntryTU = kid.EntryTU;
							//remove from kid
							kid.EntryTU = null;
						}
						// Ff is checked for null instead of empty because it is a number; a flag
						// value of zero still counts as set and is moved.
						if ( kid.EntryFf != null )
						{
							pp.EntryFf = kid.EntryFf;
							//remove from kid
							kid.EntryFf = null;
						}
						if ( kid.EntryV != null )
						{
							pp.EntryV = kid.EntryV;
							//remove from kid
							kid.EntryV = null;
						}
						if ( kid.EntryDV != null )
						{
							pp.EntryDV = kid.EntryDV;
							//remove from kid
							kid.EntryDV = null;
						}
						//remove from parent kids
						kids.Remove( kid );
						//set kid in new parent
						pp.EntryKids.Add( kid );
						//set new parent
						kid.EntryParent = pp;
					}
				}
			}
			//return whether we did any work.
			return done;
		}
	}
}
