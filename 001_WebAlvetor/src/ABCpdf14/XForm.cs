/*
 * Exposes a document's interactive form: finding fields in the field tree by dotted full name,
 * adding new fields of several kinds, stamping fields into the page content, and unlinking fields.
 * Lookups go through the Fields property, which builds a Fields collection from the document root
 * on demand and caches it in mFields until Stamp or Clear drops it. Most Add methods create an
 * annotation or object, wrap it as a Field, and pass it to the indexer setter, which calls Create
 * so that the form dictionary, field array and default fonts exist, builds any missing parent
 * fields, and attaches the new field. Element wrappers are then used to set entries directly in
 * the new objects' dictionaries. Check box and radio appearances are built on first use and kept
 * in private fields for the life of the instance.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
    /// <summary>
    /// Exposed to COM through IXForm as its default interface; no class interface is generated, so
    /// COM clients see only the members of IXForm.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034", Justification = "Choice for set, but not for get.")]

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]

    [System.Runtime.InteropServices.ProgId("ABCpdf14.XForm")]

    [System.Runtime.InteropServices.Guid("F4415161-8E36-4664-A9AD-EF13D285CD6D")]

    [System.ComponentModel.Category("Component")]

    [System.ComponentModel.Description("XForm Class.")]

    [System.Runtime.InteropServices.ComDefaultInterface(typeof(WebAlvetor.ABCpdf14.Internal.IXForm))]

    [System.Runtime.InteropServices.ComVisible(true)]

    public class XForm : Internal.IXForm
    {
        /// <summary>
        /// Owning document; every read and write of form data goes through it or through its object
        /// soup.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Doc mDoc;

        /// <summary>
        /// Cached top-level field collection; null means the next read of Fields rebuilds it. Stamp
        /// and Clear reset it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Objects.Fields mFields;

        /// <summary>
        /// The two check box appearances are always created together by SetupCheckBox, which
        /// rebuilds both if either one is null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Elements.FormXObjectElement yesCheckBoxAppearance;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Elements.FormXObjectElement offCheckBoxAppearance;

        /// <summary>
        /// The two radio button appearances are created together by SetupRadio; the "yes" one also
        /// contains the "off" drawing.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Elements.FormXObjectElement yesRadioBtnAppearance;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Elements.FormXObjectElement offRadioBtnAppearance;

        /// <summary>
        /// Full names of all fields, stored on the first read of Fields and reset only by Clear.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string[] mAllNames;

        /// <summary>
        /// Character that SetupCheckBox formats into the "on" check box appearance stream.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string YesCheckBoxCharacter = am.bkj(1513036484);

        /// <summary>
        /// Only stores the document; no form objects are created until Create, the indexer setter
        /// or an Add method runs.
        /// </summary>
        internal XForm(Doc inDoc)
        {
            mDoc = inDoc;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Internal.IComFactory Internal.IXForm.ComFactory
        {
            // Every instance returns the same shared factory object.
            get { return Internal.ComFactory.Instance; }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("All top level fields in the form.")]

        public virtual Objects.Fields Fields
        {
            get
            {
                // Filled once; later reads of Fields reuse it until Clear runs.
                if (mAllNames == null)
                {
                    mAllNames = mDoc.ObjectSoup.Catalog.GetFieldNames();
                }

                if (mFields == null)
                {
                    // If the root yields no field, mFields stays null, so the property returns
                    // null and tries again on the next read.
                    Field @field = Field.Create(mDoc.Root, mDoc.ObjectSoup);
                    mFields = (@field != null) ? new Fields(@field) : null;
                }

                return mFields;
            }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether values should be formatted before insertion into fields.")]

        public virtual bool FormatFields
        {
            // Stored as a boolean setting on object 0 of the document rather than in a field here,
            // so the value follows the document.
            get { return mDoc.GetInfoBool(0, am.bkj(1512981548)); }
            set { mDoc.SetInfo(0, am.bkj(1512981548), value); }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The format provider for formatting dates and times.")]

        public virtual IFormatProvider DateTimeFormat
        {
            // Kept on the document; the setter goes through SetFormDateTimeFormat instead of
            // writing the field directly.
            get { return mDoc.mFormDateTimeFormat; }
            set { mDoc.SetFormDateTimeFormat(value); }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether field appearances should be pre-generated.")]

        public virtual bool GenerateAppearances
        {
            // Same storage pattern as FormatFields: a boolean setting on object 0 of the document,
            // under its own key.
            get { return mDoc.GetInfoBool(0, am.bkj(1512981555)); }
            set { mDoc.SetInfo(0, am.bkj(1512981555), value); }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether the viewer should automatically regenerate field appearances.")]

        public virtual bool NeedAppearances
        {
            get { return mDoc.GetInfoBool(0, am.bkj(1512981529)); }
            set { mDoc.SetInfo(0, am.bkj(1512981529), value); }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether the viewer should run JavaScript field calculations.")]

        public virtual bool UseFieldScript
        {
            get { return mDoc.GetInfoBool(0, am.bkj(1513029095)); }
            set { mDoc.SetInfo(0, am.bkj(1513029095), value); }
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The full names of all the fields in the document.")]

        public string[] GetFieldNames()
        {
            // Reads the catalog on every call, unlike mAllNames, which is cached by the Fields
            // getter.
            return mDoc.ObjectSoup.Catalog.GetFieldNames();
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Gets or sets a particular field referenced by full name.")]

        public Objects.Field this[string name]
        {
            get
            {
                Objects.Field field = null;
                // Example: "a.b.c" splits into ["a","b","c"]. "a" is looked up among the top-level
                // Fields, then "b" in a's Kids, then "c" in b's Kids. The loop stops at the first
                // missing part and returns null.
                string[] names = name.Split(new char[] { '.' });
                for (int ii = 0; ii < names.Length; ii++)
                {
                    field = (ii == 0) ? Fields[names[ii]] : field.Kids[names[ii]];
                    if (field == null)
                    {
                        break;
                    }
                }
                return field;
            }

            set
            {
                // Create must run first so that the form, its field array and its default fonts
                // exist before Fields is read and written.
                Create();

                string[] names = name.Split(new char[] { '.' });
                // The walk starts at the top-level collection and goes down one level for each
                // name part.
                Objects.Fields fields = Fields;

                Objects.Field field = null;
                IndirectObject io = null;
                // Walks every part except the last and creates a bare field object for each
                // missing parent. Example: setting "a.b.c" on an empty form creates "a", registers
                // it at top level, then creates "b" inside a's Kids, and leaves fields pointing at
                // b's Kids.
                for (int ii = 0; ii < names.Length - 1; ii++)
                {
                    field = fields[names[ii]];
                    if (field == null)
                    {
                        io = mDoc.ObjectSoup[mDoc.AddObject(am.bkj(1513037439))];
                        field = Objects.Field.Create(io.ID, io.Soup);
                        fields[names[ii]] = field;
                    }
                    fields = field.Kids;
                }

                string leaf = names[names.Length - 1];
                // The last name part is written into the new field's own dictionary as a string
                // atom under a fixed key, so the field itself carries only its final name part.
                Atoms.Atom.SetItem(value.Atom, am.bkj(1512991442), new StringAtom(leaf));

                // The value is added to the deepest parent's Kids, or to the top-level list for a
                // name without dots.
                fields.Add(value);
            }
        }

        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Run JavaScript code.")]

        public string RunJS(string js, JavaScript.JSOptions options)
        {
            // Null, empty or whitespace-only script returns null without calling the script
            // engine.
            if (string.IsNullOrWhiteSpace(js))
            {
                return null;
            }

            // Null options are replaced by a default JSOptions. The wrapper document is passed as
            // well as its inner document.
            string result = Internal.JSUtils.RunJS<JavaScript.JSCallInfo, JavaScript.JSValue>(mDoc.mDoc, js, options ?? new JavaScript.JSOptions(), mDoc);
            // Keeps the wrapper reachable until the call has returned, so it can't be collected
            // while its inner document is still in use.
            GC.KeepAlive(mDoc);
            return result;
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Stamp all fields into the document.")]

        public void Stamp()
        {
            mDoc.GetInfo(mDoc.Root, am.bkj(1512981555));

            List<Objects.Field> fields = new List<Objects.Field>();

            // Each top-level field's descendants are collected first, with hashSet recording IDs
            // already taken. The top-level field is then appended unless it is null, already seen,
            // or has ID 0. Descendants therefore come before their top-level ancestor in the list.
            HashSet<int> hashSet = new HashSet<int>();
            foreach (var item in Fields)
            {
                Field.GetAllKidsAsFields(item, 100, hashSet, fields);
                if (item != null && !hashSet.Contains(item.ID) && item.ID != 0)
                {
                    hashSet.Add(item.ID);
                    fields.Add(item);
                }
            }

            List<int> removeIDs = new List<int>();
            // Each field with a nonzero ID stamps itself; the IDs of those whose StampSelf returns
            // true are queued for deletion.
            foreach (Objects.Field field in fields)
            {
                if (field != null && field.ID != 0)
                {
                    if (field.StampSelf())
                    {
                        removeIDs.Add(field.ID);
                    }
                }
            }

            // Deletion waits until every field has been stamped, so no field is deleted while
            // later fields in the list are still being processed.
            foreach (int id in removeIDs)
            {
                mDoc.Delete(id);
            }

            // The top-level collection has changed, so the cache is dropped and rebuilt on the
            // next read of Fields.
            mFields = null;
        }

        [Obsolete("Fields are always current so this method is no longer needed. Calling it will not do anything.")]
        public void Refresh()
        {
        }

        /// <summary>
        /// Drops both caches, so the next read of Fields reloads names and fields from the catalog.
        /// </summary>
        internal void Clear()
        {
            mFields = null;
            mAllNames = null;
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Make fields unique across pages, duplicating fields if necessary.")]
        public void MakeFieldsUnique()
        {
            // Passing null makes the overload use its default token.
            MakeFieldsUnique(null);
        }

        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Make fields unique across pages, duplicating fields if necessary.")]
        public void MakeFieldsUnique(string token)
        {
            // The work is done by the inner document, with a fixed default token when none is
            // given. KeepAlive holds the wrapper reachable until the call returns.
            mDoc.mDoc.MakeFieldsUnique(token ?? am.bkj(1512981987));
            GC.KeepAlive(mDoc);
        }

        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Add a particular type of resource.")]

        public string AddResource(Objects.IndirectObject resource, string type, string name)
        {
            // The catalog is passed as both the target and the owner, together with a fixed
            // category key; the returned string comes straight from AddResourceInternal.
            Objects.Catalog catalog = mDoc.ObjectSoup.Catalog;
            return catalog.AddResourceInternal(catalog, resource, am.bkj(1512982015), type, name);
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Elements.FormXObjectElement YesRadioBtnAppearance
        {
            get {
                // Builds both radio appearances on first use; later reads return the stored
                // objects.
                SetupRadio();
                return yesRadioBtnAppearance;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Elements.FormXObjectElement OffRadioBtnAppearance
        {
            get {
                SetupRadio();
                return offRadioBtnAppearance;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Elements.FormXObjectElement YesCheckBoxAppearance
        {
            get {
                // Builds both check box appearances on first use; later reads return the stored
                // objects.
                SetupCheckBox();
                return yesCheckBoxAppearance;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Elements.FormXObjectElement OffCheckBoxAppearance
        {
            get {
                SetupCheckBox();
                return offCheckBoxAppearance;
            }
        }

        /// <summary>
        /// The two appearances differ only in the character formatted into the same stream
        /// template. Both are 20 by 20 boxes that use the same font under one resource name. A new
        /// font is added to the document each time they are rebuilt.
        /// </summary>
        private void SetupCheckBox()
        {
            if (yesCheckBoxAppearance == null ||
                offCheckBoxAppearance == null)
            {
                int fontID = mDoc.AddFont(am.bkj(1513029077));
                yesCheckBoxAppearance = CreateAppearance(XRect.FromSides(0, 0, 20, 20), null, 0, am.bkj(1513029086), fontID, string.Format(am.bkj(1513037354), YesCheckBoxCharacter));
                offCheckBoxAppearance = CreateAppearance(XRect.FromSides(0, 0, 20, 20), null, 0, am.bkj(1513029086), fontID, string.Format(am.bkj(1513037354), am.bkj(1512986946)));
            }
        }

        /// <summary>
        /// Draws the radio appearances by using the document itself as a scratch canvas. It sets a
        /// rect, adds an oval, copies its content with GetInfo and deletes the temporary object; it
        /// then repeats this with a different rect and color.
        /// </summary>
        private void SetupRadio()
        {
            if (yesRadioBtnAppearance == null ||
                offRadioBtnAppearance == null)
            {
                // The current rect, and later the color, are saved so that they can be restored
                // once the temporary ovals are gone; callers see the same rect and color as
                // before.
                string frame = mDoc.Rect.String;
                mDoc.Rect.String = am.bkj(1513037810);
                int id = mDoc.AddOval(false);
                string offState = mDoc.GetInfo(id, am.bkj(1513037762));
                mDoc.Delete(id);

                string color = mDoc.Color.String;
                mDoc.Color.String = am.bkj(1512985709);
                mDoc.Rect.String = am.bkj(1513037791);
                id = mDoc.AddOval(true);
                string onState = mDoc.GetInfo(id, am.bkj(1513037762));
                mDoc.Delete(id);
                mDoc.Color.String = color;
                mDoc.Rect.String = frame;

                // The "yes" stream is the "off" stream followed by the "on" stream, so the second
                // oval is painted over the first. Both calls pass null names, so neither
                // appearance gets XObject or font resources.
                yesRadioBtnAppearance = CreateAppearance(XRect.FromSides(0, 0, 20, 20), null, 0, null, 0, offState + onState);
                offRadioBtnAppearance = CreateAppearance(XRect.FromSides(0, 0, 20, 20), null, 0, null, 0, offState);
            }
        }

        /// <summary>
        /// Builds a form XObject whose bounding box is rect. For xoName and fontName, null adds no
        /// resource dictionary, "" adds an empty one, and a non-empty name adds one entry that
        /// points at xoID or fontID. The content is set from stream and is Flate-compressed only
        /// when its length is over 64, so short streams stay uncompressed.
        /// </summary>
        private Elements.FormXObjectElement CreateAppearance(XRect rect, string xoName, int xoID, string fontName, int fontID, string stream)
        {
            Objects.FormXObject xo = (Objects.FormXObject) mDoc.ObjectSoup[mDoc.AddObject(am.bkj(1513037743))];
            Elements.FormXObjectElement xoE = new Elements.FormXObjectElement(xo);
            xoE.EntryBBox.SetRect(rect);

            if (xoName != null)
            {
                xoE.EntryResources.EntryXObject = new Elements.DictElement<Elements.XObjectElement>(xoE);
                if (xoName.Length > 0)
                {
                    xoE.EntryResources.EntryXObject[xoName] = new Elements.XObjectElement(mDoc.ObjectSoup[xoID]);
                }
            }

            if (fontName != null)
            {
                xoE.EntryResources.EntryFont = new Elements.DictElement<Elements.FontElement>(xoE);
                if (fontName.Length > 0)
                {
                    xoE.EntryResources.EntryFont[fontName] = new Elements.FontElement(mDoc.ObjectSoup[fontID]);
                }
            }

            xo.SetText(stream);
            if (xo.Length > 64)
            {
                xo.CompressFlate();
            }

            return xoE;
        }

        /// <summary>
        /// Ensures that the catalog has an indirect form dictionary, a top-level field array, a
        /// default resource dictionary with a font dictionary, and three default fonts. Each step
        /// fills in only what is missing, so repeated calls add nothing new.
        /// </summary>
        public void Create()
        {
            Elements.CatalogElement cat = new Elements.CatalogElement(mDoc.ObjectSoup.Catalog);

            if (cat.EntryAcroForm == null)
            {
                cat.EntryAcroForm = new Elements.InteractiveFormElement(cat, Elements.CreationOptions.Indirect);
            }

            if (cat.EntryAcroForm.EntryFields == null)
            {
                cat.EntryAcroForm.EntryFields = new Elements.ArrayElement<Elements.FieldElement>(cat);
            }

            if (cat.EntryAcroForm.EntryDR == null)
            {
                cat.EntryAcroForm.EntryDR = new Elements.ResourceElement(cat);
            }

            if (cat.EntryAcroForm.EntryDR.EntryFont == null)
            {
                cat.EntryAcroForm.EntryDR.EntryFont = new Elements.DictElement<Elements.FontElement>(cat);
            }

            // Each font is looked up by its resource name, and it is added through AddResource
            // only when that name is absent.
            Atoms.DictAtom dr = cat.EntryAcroForm.EntryDR.EntryFont.DictAtom;
            if (!dr.Contains(am.bkj(1513029108)))
            {
                AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1512987112), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029108));
            }
            if (!dr.Contains(am.bkj(1513029059)))
            {
                AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1512987072), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029059));
            }
            if (!dr.Contains(am.bkj(1513029086)))
            {
                AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1513029077), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029086));
            }

            if (cat.EntryAcroForm.EntryFields.Ref != null)
            {
                cat.EntryAcroForm.EntryFields = cat.EntryAcroForm.EntryFields;
            }
        }

        /// <summary>
        /// Makes field the parent of siblings. With no siblings, or with only the field itself, the
        /// field's Kids entry is removed. Otherwise every sibling other than the field gets a
        /// Parent link and is appended to Kids.
        /// </summary>
        private void MakeIntoGroup(Objects.IndirectObject field, List<Objects.IndirectObject> siblings)
        {
            Elements.FieldElement parent = new Elements.FieldElement(field);
            int me = parent.Object.ID;

            if (siblings.Count == 0 || (siblings.Count == 1 && siblings[0].ID == me))
            {
                parent.EntryKids = null;
                return;
            }

            parent.EntryKids = new Elements.ArrayElement<Elements.FieldElement>(parent);
            string ft = null;
            Elements.Element dv = null;
            // The first non-null FT and DV found among the siblings are kept. FT, V and DV are
            // then cleared on every sibling, including field if it is in the list. Example: if
            // field is in the list with FT set, its FT is cleared in the loop and then restored on
            // it as the parent below.
            foreach (Objects.IndirectObject sibling in siblings)
            {
                Elements.FieldElement child = new Elements.FieldElement(sibling);
                if (child.Object.ID != me)
                {
                    child.EntryParent = parent;
                    parent.EntryKids.Add(child);
                }
                if (ft == null)
                {
                    ft = child.EntryFT;
                }
                if (dv == null)
                {
                    dv = child.EntryDV;
                }

                child.EntryFT = null;
                child.EntryV = null;
                child.EntryDV = null;
            }

            // FT and DV are moved up only when a sibling had them, so the parent's existing values
            // survive when none did.
            if (ft != null)
            {
                parent.EntryFT = ft;
            }

            if (dv != null)
            {
                parent.EntryDV = dv;
            }
        }

        /// <summary>
        /// Combo and list boxes share AddChoiceField and differ only in the flag it sets.
        /// </summary>
        public Objects.Field AddComboBoxField(XRect rect, string name)
        {
            return AddChoiceField(am.bkj(1513037649), rect, name);
        }

        public Objects.Field AddListBoxField(XRect rect, string name)
        {
            return AddChoiceField(am.bkj(1513037600), rect, name);
        }

        private Objects.Field AddChoiceField(string type, XRect rect, string name)
        {
            // Any type other than the combo or list key returns null without creating anything.
            if (type == am.bkj(1513037649) || type == am.bkj(1513037600))
            {
                ChoiceFieldAnnotation annot = new ChoiceFieldAnnotation(mDoc, rect);
                Objects.Field field = Objects.Field.Create(annot.ID, annot.Soup);
                // The field is registered under its name before its entries are filled in.
                this[name] = field;

                Elements.FieldElement fieldE = new Elements.FieldElement(field) { EntryFT = am.bkj(1513010812) };
                // 131072 is 1 << 17, the Combo bit (bit 18) of the PDF field flags; a list box
                // gets 0.
                fieldE.EntryFf = (type == am.bkj(1513037649)) ? 131072 : 0;
                fieldE.EntryDA = am.bkj(1513037618);
                // The field starts with an empty option list.
                field.SetOptions(new string[0], new int[1]);
                return field;
            }
            return null;
        }

        public Objects.Field AddGroupField(List<Objects.IndirectObject> kids, string name, string value)
        {
            // A group needs at least one kid, so an empty list throws before any object is
            // created.
            if (kids.Count == 0)
            {
                throw new Exception(am.bkj(1513037572));
            }

            // The group object is created and registered by name before MakeIntoGroup attaches the
            // kids, so it already sits in the tree when they point to it. Its V is then set as a
            // string atom.
            Objects.Field group = Objects.Field.Create(mDoc.AddObject(am.bkj(1513037041)), mDoc.ObjectSoup);
            this[name] = group;

            MakeIntoGroup(group, kids);

            Elements.FieldElement groupE = new Elements.FieldElement(group);
            groupE.EntryV = new Elements.Element(new Atoms.StringAtom(value), group);

            return group;
        }

        public Objects.Field AddTextField(XRect rect, string name, string text)
        {
            Objects.TextFieldAnnotation annot = new Objects.TextFieldAnnotation(mDoc, rect);
            Objects.Field field = Objects.Field.Create(annot.ID, annot.Soup);
            // With a null name the field is created but not attached to the field tree.
            if (name != null)
            {
                this[name] = field;
            }

            Elements.FieldElement fieldE = new Elements.FieldElement(field);
            fieldE.EntryFT = am.bkj(1513010793);
            // 4096 is 1 << 12, the Multiline bit (bit 13) of the PDF field flags; Q = 1 centres
            // the text.
            fieldE.EntryFf = 4096;
            fieldE.EntryQ = 1;
            fieldE.EntryDA = am.bkj(1513037618);

            if (text != null)
            {
                fieldE.EntryV = new Elements.Element(new Atoms.StringAtom(text), field);
            }

            return field;
        }

        public Objects.Field AddButton(XRect rect, string name, string caption)
        {
            Objects.ButtonAnnotation annot = new Objects.ButtonAnnotation(mDoc, rect, caption);
            Objects.Field field = Objects.Field.Create(annot.ID, annot.Soup);
            this[name] = field;

            Elements.FieldElement fieldE = new Elements.FieldElement(field);
            fieldE.EntryFT = am.bkj(1513010790);
            // 65536 is 1 << 16, the Pushbutton bit (bit 17) of the PDF field flags.
            fieldE.EntryFf = 65536;
            fieldE.EntryDA = am.bkj(1513036973);

            return field;
        }

        public Objects.Field AddCheckbox(XRect rect, string name, bool value)
        {
            CheckBoxAnnotation annot = new CheckBoxAnnotation(mDoc, rect, value);
            Objects.Field field = Objects.Field.Create(annot.ID, annot.Soup);
            this[name] = field;

            Elements.FieldElement fieldE = new Elements.FieldElement(field);
            fieldE.EntryFT = am.bkj(1513010790);
            // V is one of two fixed name atoms, chosen by value.
            fieldE.EntryV = new Elements.Element(new Atoms.NameAtom(value ? am.bkj(1513023920) : am.bkj(1513023886)), fieldE.Host);

            return field;
        }

        /// <summary>
        /// Creates one radio annotation for each rect and names its state after its index, with the
        /// selected index turned on. Example: three rects with selected 1 give states "0", "1" and
        /// "2", with "1" on and V set to name 1. A selected value outside the range turns none on,
        /// but V is still set to that number.
        /// </summary>
        public Objects.Field AddRadioButtonGroup(XRect[] rects, string names, int selected)
        {
            List<Objects.IndirectObject> children = new List<Objects.IndirectObject>();
            for (int ii = 0; ii < rects.Length; ii++)
            {
                Objects.RadioButtonAnnotation annot = new Objects.RadioButtonAnnotation(mDoc, rects[ii], ii.ToString(), ii == selected);
                children.Add(annot);
            }

            // The parent object is registered by name first; MakeIntoGroup then moves the button
            // annotations under it.
            Objects.Field field = Objects.Field.Create(mDoc.AddObject(am.bkj(1513036983)), mDoc.ObjectSoup);
            this[names] = field;

            MakeIntoGroup(field, children);

            Elements.FieldElement fieldE = new Elements.FieldElement(field);

            fieldE.EntryV = new Elements.Element(new Atoms.NameAtom(selected.ToString()), fieldE.Host);

            return field;
        }

        public Objects.Signature AddSignature(XRect rect, string name, bool minimal = false)
        {
            // Throws unless the document's current page resolves to a Page, because the widget is
            // attached to that page below.
            if (mDoc.ObjectSoup[mDoc.Page] as Objects.Page == null)
            {
                throw new Exception(am.bkj(1513036914));
            }

            // Any signature still waiting to be signed is committed before a new one is added.
            Objects.Signature prev = Objects.Signature.FindSignatureToSign(mDoc);
            if (prev != null)
            {
                prev.Commit();
            }

            Create();

            Elements.CatalogElement cat = new Elements.CatalogElement(mDoc.ObjectSoup.Catalog);
            // Without minimal, SigFlags becomes 3, which sets SignaturesExist (bit 1) and
            // AppendOnly (bit 2). With minimal, a SigFlags of 0 is removed and any other value is
            // kept.
            if (!minimal)
            {
                cat.EntryAcroForm.EntrySigFlags = 3;
            }
            else if (cat.EntryAcroForm.EntrySigFlags == 0)
            {
                cat.EntryAcroForm.EntrySigFlags = null;
            }

            int id = mDoc.AddObject(am.bkj(1513036854));

            Elements.WidgetAnnotationElement w = new Elements.WidgetAnnotationElement(mDoc.ObjectSoup[id]);
            Elements.SignatureFieldElement f = (Elements.SignatureFieldElement)w.FieldElement;

            // Only the non-minimal path gives the field a signature value dictionary as V.
            if (!minimal)
            {
                int idVal = mDoc.AddObject(am.bkj(1513037261));
                Elements.SignatureElement val = new Elements.SignatureElement(mDoc.ObjectSoup[idVal]);
                f.EntryV = val;
            }

            Objects.Signature field = (Objects.Signature)Objects.Field.Create(id, mDoc.ObjectSoup);
            this[name] = field;
            // Rect is set after registration, and the widget is linked to the current page.
            field.Rect = rect;
            ((Objects.WidgetAnnotation)f.Object).Page = mDoc.ObjectSoup[mDoc.Page] as Objects.Page;

            return field;
        }

        public Objects.Signature AddDocTimestamp()
        {
            // Tries the base name followed by 1, 2, 3 and so on, and takes the first name not
            // found among the top-level fields.
            string baseName = am.bkj(1513029048);
            int baseCount = 1;
            for (; ; )
            {
                string proposedName = baseName + baseCount.ToString();
                if (mDoc.Form.Fields[proposedName] == null)
                {
                    return AddDocTimestamp(proposedName);
                }
                baseCount++;
            }
        }

        public Objects.Signature AddDocTimestamp(string name)
        {
            // Same precondition and commit of a pending signature as in AddSignature.
            if (mDoc.ObjectSoup[mDoc.Page] as Objects.Page == null)
            {
                throw new Exception(am.bkj(1513028992));
            }

            Objects.Signature prev = Objects.Signature.FindSignatureToSign(mDoc);
            if (prev != null)
            {
                prev.Commit();
            }

            Create();

            Elements.CatalogElement cat = new Elements.CatalogElement(mDoc.ObjectSoup.Catalog);
            // Unlike AddSignature, SigFlags is always set to 3 and a value dictionary is always
            // created; no Rect is set.
            cat.EntryAcroForm.EntrySigFlags = 3;

            int fieldID = mDoc.AddObject(am.bkj(1513028932));

            Elements.WidgetAnnotationElement widgetE = new Elements.WidgetAnnotationElement(mDoc.ObjectSoup[fieldID]);
            Elements.SignatureFieldElement fieldE = (Elements.SignatureFieldElement)widgetE.FieldElement;
            int valID = mDoc.AddObject(am.bkj(1513028894));
            Elements.SignatureElement valE = new Elements.SignatureElement(mDoc.ObjectSoup[valID]);
            fieldE.EntryV = valE;

            Objects.Signature field = (Objects.Signature)Objects.Field.Create(fieldID, mDoc.ObjectSoup);
            this[name] = field;
            ((Objects.Annotation)widgetE.Object).Page = mDoc.ObjectSoup[mDoc.Page] as Objects.Page;

            return field;
        }

        /// <summary>
        /// Unlinks a field and its descendants without deleting the objects. Each of the field's
        /// annotations is first taken out of its page's annotation array; then each collected ID is
        /// removed from its parent's Kids or the form's top-level array.
        /// </summary>
        public void Remove(Objects.Field field)
        {
            var map = new HashSet<int>();
            Field.GetAllKidsAsFields(field, 100, map, new List<Field>());

            map.Add(field.ID);

            foreach (var annot in field.GetAnnotations())
            {
                RemoveAP(mDoc, annot.ID);
            }

            foreach (var id in map)
            {
                RemoveField(mDoc, id);
            }
        }

        /// <summary>
        /// Returns quietly when the ID is not an annotation, when the annotation has no page, or
        /// when the page has no annotation array.
        /// </summary>
        private static void RemoveAP(Doc doc, int annotationID)
        {
            if (!(doc.ObjectSoup[annotationID] is Annotation annotation))
            {
                return;
            }

            var page = annotation.Page;
            if (page is null)
            {
                return;
            }

            if (!(page.Resolve(Atom.GetItem(page.Atom, am.bkj(1512964983))) is ArrayAtom annots))
            {
                return;
            }

            RemoveFromArray(annots, annotationID);
        }

        /// <summary>
        /// An object with no parent reference is removed from the form's top-level field array;
        /// otherwise it is removed from its parent's kids array. The parent reference is dropped
        /// only when an array was found.
        /// </summary>
        private static void RemoveField(Doc doc, int id)
        {
            ArrayAtom kids = null;
            Objects.Catalog catalog = doc.ObjectSoup.Catalog;
            Objects.IndirectObject obj = doc.ObjectSoup[id];

            Objects.IndirectObject kidsParent = catalog.ResolveObj(Atom.GetItem(obj.Atom, am.bkj(1512976456)));
            if (kidsParent is null)
            {
                Atom acroForm = catalog.Resolve(Atom.GetItem(catalog.Atom, am.bkj(1512990822)));
                kids = catalog.Resolve(Atom.GetItem(acroForm, am.bkj(1513011008))) as ArrayAtom;
            }
            else
            {
                kids = kidsParent.Resolve(Atom.GetItem(kidsParent.Atom, am.bkj(1512965796))) as ArrayAtom;
            }

            if (kids == null)
            {
                return;
            }

            RemoveFromArray(kids, id);
            Atom.RemoveItem(obj.Atom, am.bkj(1512976456));
        }

        /// <summary>
        /// Removes only the first reference whose ID matches and skips entries that are not
        /// references; returns whether one was removed.
        /// </summary>
        private static bool RemoveFromArray(ArrayAtom array, int id)
        {
            if (array is null)
            {
                return false;
            }
            for (int ii = 0; ii < array.Count; ii++)
            {
                RefAtom kid = array[ii] as RefAtom;
                if (kid is null)
                {
                    continue;
                }

                if (kid.ID == id)
                {
                    RemoveAt(array, ii);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Index 0 is handled by copying all items, clearing the array, and re-adding every item
        /// except the first. Example: [a,b,c] becomes [b,c]. Other indexes use RemoveAt directly.
        /// </summary>
        private static void RemoveAt(ArrayAtom array, int index)
        {
            if (index == 0)
            {
                Atom[] items = new Atom[array.Count];
                array.CopyTo(items, 0);
                array.Clear();
                for (int ii = 1; ii < items.Length; ii++)
                {
                    array.Add(items[ii]);
                }
            }
            else
            {
                array.RemoveAt(index);
            }
        }

        /// <summary>
        /// inField serves only to find its sibling array: its parent's Kids, or the form's
        /// top-level fields. Every set of two or more siblings with the same T is grouped, whether
        /// or not it includes inField. Returns true if any group was made.
        /// </summary>
        public bool MakeFieldIntoGroup(Objects.Field inField)
        {
            bool didDoSomething = false;
            Elements.CatalogElement cat = new Elements.CatalogElement(mDoc.ObjectSoup[mDoc.Root]);
            Elements.FieldElement field = new Elements.FieldElement(inField), parent = field.EntryParent;
            Elements.InteractiveFormElement form = cat.EntryAcroForm;
            Elements.ArrayElement<Elements.FieldElement> siblings = (parent != null) ? parent.EntryKids : form.EntryFields;
            Dictionary<string, List<Elements.FieldElement>> kidDict = new Dictionary<string, List<Elements.FieldElement>>();
            foreach (Elements.FieldElement kid in siblings)
            {
                if (kid == null)
                {
                    continue;
                }

                // Siblings are grouped by their partial name (T); one without a T is left alone.
                string key = kid.EntryT;
                if (key == null)
                {
                    continue;
                }
                if (!kidDict.ContainsKey(key))
                {
                    kidDict[key] = new List<Elements.FieldElement>();
                }
                kidDict[key].Add(kid);
            }

            // Each new parent is inserted beside the old siblings: in the same parent's Kids with
            // a Parent link, or in the top-level field array.
            foreach (KeyValuePair<string, List<Elements.FieldElement>> kid in kidDict)
            {
                if (kid.Value.Count > 1)
                {
                    didDoSomething = true;
                    Elements.FieldElement newParent = new Elements.FieldElement(cat);
                    newParent.EntryKids = new Elements.ArrayElement<Elements.FieldElement>(newParent);
                    if (parent != null)
                    {
                        parent.EntryKids.Add(newParent);
                        newParent.EntryParent = parent;
                    }
                    else
                    {
                        form.EntryFields.Add(newParent);
                    }
                    // Shared entries move from each child to the new parent, and the last child
                    // with a value wins. Example: two top-level widgets both named "Name" give a
                    // new parent with T "Name", and both children lose their T.
                    foreach (Elements.FieldElement child in kid.Value)
                    {
                        if (!String.IsNullOrEmpty(child.EntryFT))
                        {
                            newParent.EntryFT = child.EntryFT;
                            child.EntryFT = null;
                        }
                        if (!String.IsNullOrEmpty(child.EntryT))
                        {
                            newParent.EntryT = child.EntryT;
                            child.EntryT = null;
                        }
                        if (!String.IsNullOrEmpty(child.EntryTU))
                        {
                            newParent.EntryTU = child.EntryTU;
                            child.EntryTU = null;
                        }
                        if (child.EntryFf != null)
                        {
                            newParent.EntryFf = child.EntryFf;
                            child.EntryFf = null;
                        }
                        if (child.EntryV != null)
                        {
                            newParent.EntryV = child.EntryV;
                            child.EntryV = null;
                        }
                        if (child.EntryDV != null)
                        {
                            newParent.EntryDV = child.EntryDV;
                            child.EntryDV = null;
                        }
                        // siblings is changed only after kidDict has been fully built, so the
                        // first loop's enumeration is not disturbed.
                        siblings.Remove(child);
                        newParent.EntryKids.Add(child);
                        child.EntryParent = newParent;
                    }
                }
            }

            return didDoSomething;
        }
    }
}
