using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.JavaScript;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Elements;
namespace WebAlvetor.ABCpdf12
{
	/// <summary>
	/// Class representing the form functionality contained in a document.
	/// </summary>
	[Category("Component")]
	[Description("XForm Class.")]
	public class XForm
	{
		#region Variables
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Doc mDoc;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Fields mFields;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private FormXObjectElement mYesCheckBoxAppearance;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private FormXObjectElement mOffCheckBoxAppearance;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private FormXObjectElement mYesRadioBtnAppearance;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private FormXObjectElement mOffRadioBtnAppearance;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal String[] mAllNames = null;
            [DebuggerBrowsable( DebuggerBrowsableState.Never)]
		internal readonly string YesCheckBoxCharacter = am.bkj(1513036484);

		#endregion

		#region Initial factory methods
		/// <summary>
		///  Construct a new XForm from a Doc.
		/// </summary>
		internal XForm(Doc inDoc)
		{
			mDoc = inDoc;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Get the top level form fields.
		/// </summary>
		[Category("Settings")]
		[Description("All top level fields in the form.")]
		public virtual Fields Fields
		{
			get
			{
				// The name cache is filled lazily on first access. Clear and Stamp reset the
				// cached state so it is rebuilt.
				if (mAllNames == null)  mAllNames = mDoc.ObjectSoup.Catalog.GetFieldNames();
                        if (mFields == null)
                            mFields = new Fields(Field.Create(mDoc.Root, mDoc.ObjectSoup));
				return mFields;
			}
		}

		/// <summary>
		/// Whether values should be formatted before insertion into fields.
		/// </summary>
		[Category("Settings")]
		[Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields
		{
			get { return mDoc.GetInfoBool(0, am.bkj(1512981548)); }
			set { mDoc.SetInfo(0, am.bkj(1512981548), value); }
		}

		/// <summary>
		/// The format provider for formatting dates and times.
		/// </summary>
		[Category("Settings")]
		[Description("The format provider for formatting dates and times.")]
		public virtual IFormatProvider DateTimeFormat
		{
			get { return mDoc.mFormDateTimeFormat; }
			set { mDoc.SetFormDateTimeFormat(value); }
		}

		/// <summary>
		/// Whether field appearances should be pre-generated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances
		{
			get { return mDoc.GetInfoBool(0, am.bkj(1512981555)); }
			set { mDoc.SetInfo(0, am.bkj(1512981555), value); }
		}

		/// <summary>
		/// Whether the viewer should automatically regenerate field appearances.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances
		{
			get { return mDoc.GetInfoBool(0, am.bkj(1512981529)); }
			set { mDoc.SetInfo(0, am.bkj(1512981529), value); }
		}

		/// <summary>
		/// Whether the viewer should run JavaScript field calculations.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the viewer should run JavaScript field calculations.")]
		public virtual bool UseFieldScript
		{
			get { return mDoc.GetInfoBool(0, am.bkj(1513029095)); }
			set { mDoc.SetInfo(0, am.bkj(1513029095), value); }
		}

		#endregion
		#region Methods

		/// <summary>
		/// Get a list of the full names of all the fields in the document.
		/// </summary>
		[Category("Settings")]
		[Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames()
		{
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}

		/// <summary>
		/// Get a particular field referenced by full name.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets a particular field referenced by full name.")]
		public Field this[string name]
		{
			get
			{
				Field field = null;
				// A dotted name is resolved one segment at a time from the top level. For "a.b.c",
				// it looks up a, then a's kid b, then b's kid c. A missing segment returns null.
				string[] names = name.Split('.');
				for (int i = 0; i < names.Length; i++)
				{
					field = i == 0 ? Fields[names[i]] : field.Kids[names[i]];
					if (field == null) break;
				}
				return field;
			}
			set
			{
				// Create runs first so the form dictionary and field array exist before any field
				// is attached.
				Create();
                            String[] names;
                            Fields fields;
				fields = Fields;
				names = name.Split('.');
				
                            // Every segment but the last names an intermediate parent. A missing
                            // parent is created as a new object before descending into its kids.
                            for (int i = 0; i < names.Length - 1; i++)
				{
                                Field field = fields[names[i]];
                                if (field == null)
					{
						IndirectObject newObject = mDoc.ObjectSoup[mDoc.AddObject(am.bkj(1513037439))];
						field = Field.Create(newObject.ID, newObject.Soup);
						fields[names[i]] = field;
					}
					fields = field.Kids;
				}
				string shortName = names[names.Length - 1];
				// Only the last segment is stored on the field as its partial name. The full name
				// comes from the parent chain.
				Atom.SetItem(value.Atom, am.bkj(1512991442), new StringAtom(shortName));
				fields.Add(value);
			}
		}

		/// <summary>
		/// Run JavaScript code in the context of the document.
		/// </summary>
		/// <param name="js">Script to run.</param>
		/// <param name="options">Optional JSOptions object to configure run.</param>
		[Category("Operation")]
		[Description("Run JavaScript code.")]
		public string RunJS(string js, JSOptions options)
        {
            // Empty or whitespace-only scripts return null without running anything.
            if (string.IsNullOrWhiteSpace(js)) return null;
            string result = JSUtils.RunJS<JSCallInfo, JSValue>(mDoc.mDoc, js, options ?? new(), mDoc);
            // Keeps the document alive until the native script call has finished with its inner
            // object.
            GC.KeepAlive(mDoc);
            return result;
        }

        /// <summary>
        /// Converts all form fields in the current document into PDF content. Once a form has been stamped into the document, it is no longer animated.
        /// </summary>
        [Category("Settings")]
		[Description("Stamp all fields into the document.")]
		public void Stamp()
        {
            mDoc.GetInfo(mDoc.Root, am.bkj(1512981555));

            List<Field> todoFields = new List<Field>();
            HashSet<int> noDupes = new HashSet<int>();
            foreach (Field field in Fields)
            {
                // Kids are gathered before their top-level parent, so each descendant is stamped
                // ahead of the field that contains it. The ID set stops a field from being
                // processed twice.
                Field.GetAllKidsAsFields(field, 100, noDupes, todoFields);
                if (!noDupes.Contains(field.ID) && field.ID != 0)
                {
                    noDupes.Add(field.ID);
                    todoFields.Add(field);
                }
            }

            List<int> preservedFields = new List<int>();
            foreach (Field todoField in todoFields)
            {
                if (todoField == null) continue;
                if (todoField.ID == 0) continue;
                // Fields for which StampSelf returns true are recorded. They are deleted only
                // after the whole list has been stamped, so no deletion happens mid-loop.
                if (todoField.StampSelf())
                    preservedFields.Add(todoField.ID);
            }
            foreach (int preservedFieldID in preservedFields) mDoc.Delete(preservedFieldID);
            // Stamping changes the field tree, so the cached collection is dropped and rebuilt on
            // next access.
            mFields = null;
        }

        /// <summary>
        /// Deprecated. Previously used to force a refresh of form fields after adding fields in the current session. Fields should now always be current so it is not required.
        /// </summary>
        [Obsolete("Fields are always current so this method is no longer needed. Calling it will not do anything.")]
        public void Refresh()
		{
		}

		internal void Clear()
		{
			mFields = null;
			mAllNames = null;
		}

		/// <summary>
		/// Ensure fields names are unique across pages, duplicating any fields and adding a number where required.
		/// </summary>
		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique()
		{
			MakeFieldsUnique(null);
		}

		/// <summary>
		/// Ensure fields names are unique across pages, duplicating any fields and adding a number sandwiched between base and token where required.
		/// </summary>
		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique(string token)
		{
			// A null token is replaced by a default separator before the document-level call.
			mDoc.mDoc.MakeFieldsUnique(token ?? am.bkj(1512981987));
			GC.KeepAlive(mDoc);
		}
		#endregion


        #region Add

        /// <summary>
        /// Add a particular type of resource. Resources are cataloged according to type, and given a unique name within the group.
        /// A valid resource reference is returned.
        /// </summary>
        [Category("Operation")]
        [Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name)
        {
            var c = mDoc.ObjectSoup.Catalog;
            return c.AddResourceInternal(c, resource, am.bkj(1512982015), type, name);
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement YesRadioBtnAppearance
        {
            get
            {
                CreateRadioBtnAppearance();
                return mYesRadioBtnAppearance;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement OffRadioBtnAppearance
        {
            get
            {
                CreateRadioBtnAppearance();
                return mOffRadioBtnAppearance;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement YesCheckBoxAppearance
        {
            get
            {
                CreateTxtAppearance();
                return mYesCheckBoxAppearance;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormXObjectElement OffCheckBoxAppearance
        {
            get
            {
                CreateTxtAppearance();
                return mOffCheckBoxAppearance;
            }
        }

        private void CreateTxtAppearance()
        {
            // Both appearances are built together whenever either is missing, then reused by all
            // later checkboxes.
            if (mYesCheckBoxAppearance == null || mOffCheckBoxAppearance == null)
            {
                int zaDb = mDoc.AddFont(am.bkj(1513029077));
                mYesCheckBoxAppearance = CreateFormXObject(XRect.FromSides(0d, 0d, 20d, 20d), null, 0, am.bkj(1513029086), zaDb, string.Format(am.bkj(1513037354), YesCheckBoxCharacter));
                mOffCheckBoxAppearance = CreateFormXObject(XRect.FromSides(0d, 0d, 20d, 20d), null, 0, am.bkj(1513029086), zaDb, string.Format(am.bkj(1513037354), am.bkj(1512986946)));
            }
        }

        private void CreateRadioBtnAppearance()
        {
            if (mYesRadioBtnAppearance == null || mOffRadioBtnAppearance == null)
            {
                // The current rect and colour are saved and restored afterwards. Drawing the ovals
                // temporarily changes document state that callers rely on.
                string strBefore = mDoc.Rect.String;
                mDoc.Rect.String = am.bkj(1513037810);
                var oS = mDoc.AddOval(false);
                // The oval is drawn only to capture its content stream and is then deleted from
                // the page. The outline becomes the off state, and the outline plus the filled dot
                // becomes the on state.
                string code1 = mDoc.GetInfo(oS, am.bkj(1513037762));
                mDoc.Delete(oS);
                string strBefore2 = mDoc.Color.String;
                mDoc.Color.String = am.bkj(1512985709);
                mDoc.Rect.String = am.bkj(1513037791);
                 oS = mDoc.AddOval(true);
                string code2 = mDoc.GetInfo(oS, am.bkj(1513037762));
                mDoc.Delete(oS);
                mDoc.Color.String = strBefore2;
                mDoc.Rect.String = strBefore;

                mYesRadioBtnAppearance = CreateFormXObject(XRect.FromSides(0d, 0d, 20d, 20d), null, 0, null, 0, code1 + code2);

                mOffRadioBtnAppearance = CreateFormXObject(XRect.FromSides(0d, 0d, 20d, 20d), null, 0, null, 0, code1);
            }
        }

        private FormXObjectElement CreateFormXObject(XRect bbox, string xObjectName, int xObjectID, string fontName, int fontID, string content)
        {
            FormXObjectElement xfItem;
            FormXObject oFormX = (FormXObject)mDoc.ObjectSoup[mDoc.AddObject(am.bkj(1513037743))];
            xfItem = new FormXObjectElement(oFormX);
            xfItem.EntryBBox.SetRect(bbox);
            // A null name means no XObject resource dictionary is added. An empty name adds an
            // empty dictionary. Fonts below follow the same rule.
            if (xObjectName != null)
            {
                xfItem.EntryResources.EntryXObject = new DictElement<XObjectElement>(xfItem);
                if (xObjectName.Length > 0) xfItem.EntryResources.EntryXObject[xObjectName] = new XObjectElement(mDoc.ObjectSoup[xObjectID]);
            }
            if (fontName != null)
            {
                xfItem.EntryResources.EntryFont = new DictElement<FontElement>(xfItem);
                if (fontName.Length > 0) xfItem.EntryResources.EntryFont[fontName] = new FontElement(mDoc.ObjectSoup[fontID]);
            }
            oFormX.SetText(content);
            // Streams longer than 64 bytes are Flate-compressed. Shorter ones are left as they
            // are.
            if (oFormX.Length > 64) oFormX.CompressFlate();
            return xfItem;
        }

        /// <summary>
        /// Create form structures if not already present. This has no side effects if the form is already created.
        /// </summary>
        public void Create()
        {
            // Make sure we have a form and resources
            var xCatalog = new CatalogElement(mDoc.ObjectSoup.Catalog);
            // Each structure is created only when absent, so repeated calls add nothing new.
            if (xCatalog.EntryAcroForm == null) xCatalog.EntryAcroForm = new InteractiveFormElement(xCatalog, CreationOptions.Indirect);
            if (xCatalog.EntryAcroForm.EntryFields == null) xCatalog.EntryAcroForm.EntryFields = new ArrayElement<FieldElement>(xCatalog);
            if (xCatalog.EntryAcroForm.EntryDR == null) xCatalog.EntryAcroForm.EntryDR = new ResourceElement(xCatalog);
            if (xCatalog.EntryAcroForm.EntryDR.EntryFont == null) xCatalog.EntryAcroForm.EntryDR.EntryFont = new DictElement<FontElement>(xCatalog);
            DictAtom yPyA = xCatalog.EntryAcroForm.EntryDR.EntryFont.DictAtom;
            // Each default form font is added to the shared resources only if no font under that
            // name is present yet.
            if (!yPyA.Contains(am.bkj(1513029108)))
                AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1512987112), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029108));
            if (!yPyA.Contains(am.bkj(1513029059)))
                AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1512987072), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029059));
            if (!yPyA.Contains(am.bkj(1513029086)))
                AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1513029077), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029086));

            // Reassigns the fields array to itself when it is an indirect reference, so the
            // catalog picks up the new item.
            if (xCatalog.EntryAcroForm.EntryFields.Ref != null) xCatalog.EntryAcroForm.EntryFields = xCatalog.EntryAcroForm.EntryFields;	// This call seems to be needed to ensure the catalog cache is updated to new item.
        }

        private void MakeIntoGroup(IndirectObject field, List<IndirectObject> kids)
        {
            FieldElement xField = new FieldElement(field);
            int zFldNr = xField.Object.ID;
            // Special cases
            if (kids.Count == 0 || (kids.Count == 1 && kids[0].ID == zFldNr))
            {
                xField.EntryKids = null;
                return;
            }


            xField.EntryKids = new ArrayElement<FieldElement>(xField);
            string zFT = null;
            Element zDV = null;

            foreach (IndirectObject iKidObj in kids)
            {
                FieldElement xKid = new FieldElement(iKidObj);
                // The parent never lists itself as its own kid. If it appears in the list, its
                // type and values are still cleared below.
                if (xKid.Object.ID != zFldNr)
                {
                    xKid.EntryParent = xField;
                    xField.EntryKids.Add(xKid);
                }
                // The first kid that has a field type and a default value supplies them to the
                // parent. Later kids' values are discarded.
                if (zFT == null) zFT = xKid.EntryFT;
                if (zDV == null) zDV = xKid.EntryDV;
                // Type and values are stripped from every kid so they inherit them from the group
                // parent.
                xKid.EntryFT = null;
                xKid.EntryV = null;
                xKid.EntryDV = null;
            }
            if (zFT != null) xField.EntryFT = zFT;
            if (zDV != null) xField.EntryDV = zDV;
        }

        #endregion
        #region AddFields
        /// <summary>
        /// Add a combo box.
        /// </summary>
        public Field AddComboBoxField(XRect rect, string name)
        {
            return AddChoiceField(am.bkj(1513037649), rect, name);
        }

        /// <summary>
        /// Add a list box.
        /// </summary>
        public Field AddListBoxField(XRect rect, string name)
        {
            return AddChoiceField(am.bkj(1513037600), rect, name);
        }

        private Field AddChoiceField(string zType, XRect rect, string name)
        {
            // Only the combo and list types are accepted. Any other type returns null without
            // creating a field.
            if (zType == am.bkj(1513037649) || zType == am.bkj(1513037600))
            {
                var oField = new ChoiceFieldAnnotation(mDoc, rect);
                Field addedField = Field.Create(oField.ID, oField.Soup);
                this[name] = addedField;
                FieldElement field = new FieldElement(addedField) { EntryFT = am.bkj(1513010812) };
                // The combo flag is set for combo boxes. List boxes get no flags.
                field.EntryFf = zType == am.bkj(1513037649) ? 0x20000 : 0;
                field.EntryDA = am.bkj(1513037618);
                addedField.SetOptions(new String[] { }, new int[] { 0 });
                return addedField;
            }
            return null;
        }


        /// <summary>
        /// Used for subprocessing a form annotation. User should not need this method.
        /// </summary>
        public Field AddGroupField(List<IndirectObject> kids, string name, string value)
        {
            // An empty kids list is rejected before any object is created.
            if (kids.Count == 0) throw new Exception(am.bkj(1513037572));
            Field parent = Field.Create(mDoc.AddObject(am.bkj(1513037041)), mDoc.ObjectSoup);
            this[name] = parent;
            MakeIntoGroup(parent, kids);
            FieldElement field = new FieldElement(parent);
            field.EntryV = new Element(new StringAtom(value), parent);
            return parent;
        }

        /// <summary>
        /// Add an editable single-line text field.
        /// </summary>
        /// <param name="rect">The rectangle in which to draw the text field, in MediaBox coordinates.</param>
        /// <param name="name">The full name of the field (including parent fields if any).</param>
        /// <param name="text">The text value to insert into the field.</param>
        public Field AddTextField(XRect rect, string name, string text)
        {
            var oField = new TextFieldAnnotation(mDoc, rect);
            Field addedField = Field.Create(oField.ID, oField.Soup);
            if (name != null) this[name] = addedField;
            FieldElement field = new FieldElement(addedField);
            field.EntryFT = am.bkj(1513010793);
            field.EntryFf = 0;
            field.EntryQ = 1;
            field.EntryDA = am.bkj(1513037618);
            if (text != null) field.EntryV = new Element(new StringAtom(text), addedField);
            return addedField;
        }

        /// <summary>
        /// Add a pushbutton.
        /// </summary>
        public Field AddButton(XRect rect, string name, string caption)
        {
            ButtonAnnotation oField = new ButtonAnnotation(mDoc, rect, caption);
            Field addedField = Field.Create(oField.ID, oField.Soup);
            this[name] = addedField;
            FieldElement field = new FieldElement(addedField);
            field.EntryFT = am.bkj(1513010790);
            field.EntryFf = 0x10000;
            field.EntryDA = am.bkj(1513036973);
            return addedField;
        }

        /// <summary>
        /// Add a yes/no toggle.
        /// </summary>
        public Field AddCheckbox(XRect rect, string name, bool value)
        {
            var oField = new CheckBoxAnnotation(mDoc, rect, value);
            Field addedField = Field.Create(oField.ID, oField.Soup);
            this[name] = addedField;
            FieldElement field = new FieldElement(addedField);
            field.EntryFT = am.bkj(1513010790);
            field.EntryV = new Element(new NameAtom(value ? am.bkj(1513023920) : am.bkj(1513023886)), field.Host);
            return addedField;
        }

        /// <summary>
        /// Add a group of mutually exclusive buttons.
        /// </summary>
        /// <param name="names">The full name of the group field.</param>
        /// <param name="selected">Zero based selection index.</param>
        public Field AddRadioButtonGroup(XRect[] rects, string names, int selected)
        {
            // Create buttons, with name corresponding to index
            List<IndirectObject> kids = new List<IndirectObject>();
            for (int i = 0; i < rects.Length; i++)
            {
                // Each button's on-state is named after its index, so the group value set below
                // matches the button at that index. For a selection of 1, the value is "1". An
                // out-of-range selection leaves every button off.
                var oField = new RadioButtonAnnotation(mDoc, rects[i], i.ToString(), i == selected);
                kids.Add(oField);
            }
            // Create parent field
            Field group = Field.Create(mDoc.AddObject(am.bkj(1513036983)), mDoc.ObjectSoup);
            this[names] = group;
            MakeIntoGroup(group, kids);
            // Set parent field value
            FieldElement field = new FieldElement(group);
            field.EntryV = new Element(new NameAtom(selected.ToString()), field.Host);
            return group;
        }
        #endregion
        #region Signature
        /// <summary>
        /// Create a signature area containing the placeholder element that will be replaced later if the document is signed.
        /// Returns the Field that contains the signature.
        /// </summary>
        public Signature AddSignature(XRect rect, string name)
        {
            // A current page is required, because the signature widget is attached to it below.
            if (!(mDoc.ObjectSoup[mDoc.Page] is Page xPage)) throw new Exception(am.bkj(1513036914));

            // Allow only one unsigned sig that hasn't expired
            Signature si0 = Signature.FindSignatureToSign(mDoc);
            // Any pending unsigned signature is committed first, so only the new one is left to
            // sign.
            if (si0 != null) si0.Commit();

            Create();
            CatalogElement oCatalog = new CatalogElement(mDoc.ObjectSoup.Catalog);
            // Set the flags representing the presence of a signature
            oCatalog.EntryAcroForm.EntrySigFlags = 3;

            int oIndWidg = mDoc.AddObject(am.bkj(1513036854));
            WidgetAnnotationElement oPlaceholder = new WidgetAnnotationElement(mDoc.ObjectSoup[oIndWidg]);

            SignatureFieldElement sie = (SignatureFieldElement)oPlaceholder.FieldElement;
            int oIndSign = mDoc.AddObject(am.bkj(1513037261));
            var oSigElt = new SignatureElement(mDoc.ObjectSoup[oIndSign]);
            sie.EntryV = oSigElt;
            Signature field = (Signature)Field.Create(oIndWidg, mDoc.ObjectSoup);
            this[name] = field;
            // The rect is assigned after the field is registered under its name.
            field.Rect = rect;

            ((WidgetAnnotation)sie.Object).Page = mDoc.ObjectSoup[mDoc.Page] as Page;
            return field;
        }

        /// <summary>
        /// Create document timestamp area containing the placeholder element that will be replaced later when the document is signed.
        /// Returns the Field that contains the signature. The field name will be set to a unique name.
        /// </summary>
        public Signature AddDocTimestamp()
        {
            var name = am.bkj(1513029048);
            int ii = 1;
            // Tries Name1, Name2 and so on, and takes the first number with no top-level field of
            // that name. Only top-level names are checked.
            while (true)
            {
                string altName = name + ii.ToString();
                if (mDoc.Form.Fields[altName] == null) return AddDocTimestamp(altName);
                ii++;
            }
        }

        /// <summary>
        /// Create document timestamp area containing the placeholder element that will be replaced later when the document is signed.
        /// Returns the Field that contains the signature.
        /// </summary>
        public Signature AddDocTimestamp(string name)
        {
            if (!(mDoc.ObjectSoup[mDoc.Page] is Page xPage)) throw new Exception(am.bkj(1513028992));

            // Allow only one unsigned sig that hasn't expired
            Signature si0 = Signature.FindSignatureToSign(mDoc);
            if (si0 != null) si0.Commit();

            Create();
            CatalogElement oCatalog = new CatalogElement(mDoc.ObjectSoup.Catalog);
            // Set the flags representing the presence of a signature
            oCatalog.EntryAcroForm.EntrySigFlags = 3;

            int oIndWidg = mDoc.AddObject(am.bkj(1513028932));
            WidgetAnnotationElement oPlaceholder = new WidgetAnnotationElement(mDoc.ObjectSoup[oIndWidg]);
            SignatureFieldElement sie = (SignatureFieldElement)oPlaceholder.FieldElement;

            int objSig = mDoc.AddObject(am.bkj(1513028894));
            var oSigElt = new SignatureElement(mDoc.ObjectSoup[objSig]);
            sie.EntryV = oSigElt;
            Signature field = (Signature)Field.Create(oIndWidg, mDoc.ObjectSoup);
            this[name] = field;

            ((Annotation)oPlaceholder.Object).Page = mDoc.ObjectSoup[mDoc.Page] as Page;
            return field;
        }
        #endregion #Signature

        #region Remove

        /// <summary>
        /// Remove field
        /// </summary>
        /// <param name="field">A Field in the document</param>
        public void Remove(Field field)
        {
            HashSet<int> allFieldIds = new HashSet<int>();
            // Collects the IDs of the field and all descendants, to a depth limit of 100. The
            // field's own ID is added afterwards so it is detached along with its kids.
            Field.GetAllKidsAsFields(field, 100, allFieldIds, new List<Field>());
            allFieldIds.Add(field.ID);

            // Widgets are unlinked from their pages before the field entries are detached.
            // RemoveAnnotation reads each annotation's page through the annotation object.
            foreach (Annotation annot in field.GetAnnotations()) RemoveAnnotation(mDoc, annot.ID);
            // This only detaches each ID from its parent or top-level array. The objects
            // themselves are not deleted here.
            foreach (int fID in allFieldIds) ClearFieldFromStructures(mDoc, fID);
        }

        static void RemoveAnnotation(Doc mDoc, int ID)
        {
            Annotation annot = mDoc.ObjectSoup[ID] as Annotation;
            if (annot == null) return;
            Page page = annot.Page;
            if (page == null) return;
            ArrayAtom annotations = page.Resolve(Atom.GetItem(page.Atom, am.bkj(1512964983))) as ArrayAtom;
            if (annotations == null) return;
            RemoveFromArray(annotations, ID);
        }

        static void ClearFieldFromStructures(Doc mDoc, int ID)
        {
            ArrayAtom fields = null;
            Catalog cat = mDoc.ObjectSoup.Catalog;
            IndirectObject obj = mDoc.ObjectSoup[ID];
            // A field without a parent entry hangs off the form's top-level field array. Otherwise
            // it sits in its parent's kids array. The array searched has to be the one that holds
            // the reference.
            IndirectObject parent = cat.ResolveObj(Atom.GetItem(obj.Atom, am.bkj(1512976456)));
            if (parent == null)
            {
                // Parent is root
                Atom pAtom = cat.Resolve(Atom.GetItem(cat.Atom, am.bkj(1512990822)));
                fields = cat.Resolve(Atom.GetItem(pAtom, am.bkj(1513011008))) as ArrayAtom;
            }
            else fields = parent.Resolve(Atom.GetItem(parent.Atom, am.bkj(1512965796))) as ArrayAtom;
            if (fields != null)
            {
                RemoveFromArray(fields, ID);
                // The parent link is dropped only when a containing array was found. A field that
                // can't be located keeps its parent entry.
                Atom.RemoveItem(obj.Atom, am.bkj(1512976456));
            }

            // Kids cannot be handled here as may be lazy loaded into Field Object
        }

        static bool RemoveFromArray(ArrayAtom annotations, int ID)
        {
            if (annotations != null)
            {
                for (int ii = 0; ii < annotations.Count; ii++)
                {
                    // Only indirect references with a matching object ID are removed. Direct
                    // dictionaries in the array never match. Only the first match is removed, so a
                    // duplicated reference leaves later copies in place.
                    if (annotations[ii] is RefAtom refAtom && refAtom.ID == ID)
                    {
                        RemoveAtIndex(annotations, ii);
                        return true;
                    }
                }
            }
            return false;
        }

        static void RemoveAtIndex(ArrayAtom annotations, int ii)
        {
            if (ii == 0)
            {
                // The copy is taken before Clear so the tail can be added back in order. For
                // [A,B,C], temp holds A,B,C and the array becomes B,C.
                Atom[] temp = new Atom[annotations.Count];
                // Copy-clear-re-add is used only to drop the element at index 0. Every other index
                // goes through RemoveAt. A one-element array comes out empty.
                annotations.CopyTo(temp, 0);
                annotations.Clear();
                for (int jj = 1; jj < temp.Length; jj++) annotations.Add(temp[jj]);
            }
            else annotations.RemoveAt(ii);
        }
        #endregion #Remove

        #region Modify

        /// <summary>
        /// Convert a single kid field into a group of kids. i.e make radio buttons out of a checkbox
        /// </summary>
        public bool MakeFieldIntoGroup(Field inField)
        {
            FieldElement field, parent;
            bool splitDone = false;
            CatalogElement cat = new CatalogElement(mDoc.ObjectSoup[mDoc.Root]);
            FieldElement oldField = new FieldElement(inField);
            parent = oldField.EntryParent;
            InteractiveFormElement form = cat.EntryAcroForm;
            // Only siblings of the given field are examined, meaning the kids of its parent or the
            // top-level fields. The field itself only decides which list is scanned.
            ArrayElement<FieldElement> currentList = parent != null ? parent.EntryKids : form.EntryFields;
            // Sort fields by name
            Dictionary<string, List<FieldElement>> subLists = new Dictionary<string, List<FieldElement>>();
            foreach (FieldElement cur in currentList)
            {
                if (cur == null) continue;
                string curName = cur.EntryT;
                if (curName == null) continue;
                if (!subLists.ContainsKey(curName)) subLists[curName] = new List<FieldElement>();
                subLists[curName].Add(cur);
            }
            foreach (KeyValuePair<string, List<FieldElement>> n in subLists)
            {
                // A new intermediate parent is created only for names shared by two or more
                // siblings. Unique names are left alone. The return value reports whether any such
                // group was made.
                if (n.Value.Count > 1)
                {
                    splitDone = true;
                    field = new FieldElement(cat);
                    field.EntryKids = new ArrayElement<FieldElement>(field);
                    if (parent != null)
                    {
                        parent.EntryKids.Add(field);
                        field.EntryParent = parent;
                    }
                    else form.EntryFields.Add(field);
                    // When several siblings carry the same inherited entry, the last non-empty one
                    // wins on the new parent. Each is then cleared from the kid so the parent's
                    // value applies.
                    foreach (FieldElement item in n.Value)
                    {
                        if (!string.IsNullOrEmpty(item.EntryFT))
                        {
                            field.EntryFT = item.EntryFT;
                            item.EntryFT = null;
                        }
                        if (!string.IsNullOrEmpty(item.EntryT))
                        {
                            field.EntryT = item.EntryT;
                            item.EntryT = null;
                        }
                        if (!string.IsNullOrEmpty(item.EntryTU))
                        {
                            field.EntryTU = item.EntryTU;
                            item.EntryTU = null;
                        }
                        if (item.EntryFf != null)
                        {
                            field.EntryFf = item.EntryFf;
                            item.EntryFf = null;
                        }
                        if (item.EntryV != null)
                        {
                            field.EntryV = item.EntryV;
                            item.EntryV = null;
                        }
                        if (item.EntryDV != null)
                        {
                            field.EntryDV = item.EntryDV;
                            item.EntryDV = null;
                        }
                        // Each item is moved from the sibling list into the new group. This
                        // modifies currentList while the loop walks subLists, which holds separate
                        // copies.
                        currentList.Remove(item);
                        field.EntryKids.Add(item);
                        item.EntryParent = field;
                    }
                }
            }
            return splitDone;
        }
        #endregion
    }
}
