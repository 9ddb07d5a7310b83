using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects {
    /// <summary>
    /// An Annotation such as a text note or hyperlink.
    /// </summary>
    [Category("Component")]
    [Description("An Annotation such as a text note or hyperlink.")]
    public partial class Annotation : IndirectObject, IEquatable<Annotation> {
        /// <summary>
        /// AnnotationFlags Enumeration.
        /// </summary>
        [Category("Settings")]
        [Description("AnnotationFlags Enumeration.")]
        [Flags]
        public enum AnnotationFlags {
            /// <summary>
            /// If set, do not display the annotation if it does not belong to one of the standard annotation types and no annotation handler is available.
            /// </summary>
            Invisible = 1,

            /// <summary>
            /// If set, do not display or print the annotation or allow it to interact with the user, regardless of its annotation type or whether an annotation handler is available.
            /// </summary>
            Hidden = 2,

            /// <summary>
            /// If set, print the annotation when the page is printed.
            /// </summary>
            Print = 4,

            /// <summary>
            /// If set, do not scale the annotation's appearance to match the magnification of the page.
            /// </summary>
            NoZoom = 8,

            /// <summary>
            /// If set, do not rotate the annotation's appearance to match the rotation of the page.
            /// </summary>
            NoRotate = 16,

            /// <summary>
            /// If set, do not display the annotation on the screen or allow it to interact with the user.
            /// </summary>
            NoView = 32,

            /// <summary>
            /// If set, do not allow the user to delete or modify the annotation.
            /// </summary>
            ReadOnly = 64,

            /// <summary>
            /// If set, do not allow the user to delete or modify the annotation.
            /// </summary>
            Locked = 128,

            /// <summary>
            /// If set, invert the interpretation of the NoView flag for annotation types NOT in the set { Link, Widget, Popup }
            /// </summary>
            ToggleNoView = 256,

            /// <summary>
            /// If set, do not alter the content bounding box of the annotation.
            /// </summary>
            LockedContents = 512,
        }

        /// <summary>
        /// Cached view of the Rect entry, created on first read of Rect once a Doc exists. Dispose
        /// releases it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect mRect = null;
        /// <summary>
        /// Cached colour built by GetColor, with a change handler attached. SetColor detaches it
        /// when a different instance is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XColor mFieldBackgroundColor = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XColor mFieldBorderColor = null;
        /// <summary>
        /// Constructor for internal use.
        /// </summary>
        internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        }
        /// <summary>
        /// Test whether the two Annotations are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two Annotations are the same.")]
        public bool Equals(Annotation other) {
            // Equality is the base IndirectObject comparison, so two Annotation wrappers over the
            // same object compare equal.
            return base.Equals(other);
        }
        /// <summary>
        /// The sub-type of Annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The sub-type of Annotation.")]
        public string SubType {
            // KeepAlive holds this wrapper until the native call returns, so a finalizer cannot
            // release the underlying object while its result is still in use.
            get { return this.KeepAlive(mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
        }
        /// <summary>
        /// The visible text of the annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The visible text of the annotation.")]
        public string Contents {
            get { return this.KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); }
        }
        /// <summary>
        /// The full name of any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The full name of any form field associated with this annotation.")]
        public string FullName {
            get { return this.KeepAlive(mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
        }
        /// <summary>
        /// The field type of any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The field type of any form field associated with this annotation.")]
        public FieldType FieldType {
            get {
                // The result is taken into a local before GC.KeepAlive, so the wrapper stays
                // reachable for the whole native lookup.
                FieldType v = Field.GetFieldType(mIndirectObject);
                GC.KeepAlive(this);
                return v;
            }
        }
        /// <summary>
        /// The value of any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The value of any form field associated with this annotation.")]
        public string FieldValue {
            get { return this.KeepAlive(mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
            // The setter takes no value check. Whatever string arrives is passed to the native
            // property.
            set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
        }
        /// <summary>
        /// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90. 
        /// </summary>
        [Category("Settings")]
        [Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
        public int FieldRotation {
            get { return this.GetInfoInt("FieldRotation"); }
            set {
                // Checked before anything is stored, so a rejected value leaves the entry
                // unchanged. 180, -90 and 0 pass, 45 throws. Negative multiples are accepted
                // because -90 % 90 is 0.
                if(value % 90 != 0) { throw new ArgumentException("Should be a multiple of 90."); }
                this.SetInfoInt("FieldRotation", value);
            }
        }
        /// <summary>
        /// The background color of the field. 
        /// </summary>
        [Category("Settings")]
        [Description("The background color of the field. ")]
        public XColor FieldBackgroundColor {
            // The handler given here is attached to the cached colour. Its target is not shown,
            // but GetColor attaches it with this annotation as the second argument.
            get { return GetColor("FieldBackgroundColor", ref mFieldBackgroundColor, OnFieldBackgroundColorChanged); }
            set { SetColor("FieldBackgroundColor", ref mFieldBackgroundColor, value); }
        }
        /// <summary>
        /// The border color of the field. 
        /// </summary>
        [Category("Settings")]
        [Description("The border color of the field. ")]
        public XColor FieldBorderColor {
            get { return GetColor("FieldBorderColor", ref mFieldBorderColor, OnFieldBorderColorChanged); }
            set { SetColor("FieldBorderColor", ref mFieldBorderColor, value); }
        }
        void SetColor(string key, ref XColor field, XColor value) {
            // A different colour instance replaces the cached one, so the old instance's handler
            // is cleared first. Later edits to a colour the caller still holds then no longer
            // write to this annotation. If the same instance is assigned again, it stays cached.
            if(field != null && !object.ReferenceEquals(value, field)) {
                field.SetOnChangeHandler(null, null);
                field = null;
            }
            // Null is stored as the name of ColorSpace.none and is not removed. GetColor then
            // reads that back as null, because the name does not parse to an array.
            switch(value == null ? (int)ColorSpace.none : (int)value.ColorSpace) {
                case (int)ColorSpace.none: {
                        SetInfo(key, Enum.GetName(typeof(ColorSpace), ColorSpace.none).ToString());
                        break;
                    }
                case (int)ColorSpace.gray:
                case (int)ColorSpace.rgb:
                case (int)ColorSpace.cmyk: {
                        // Gray, rgb and cmyk are stored as their array atom text, for example "[1
                        // 0 0]" for rgb red. GetColor parses that text again.
                        SetInfo(key, value.ToArrayAtom().ToString());
                        break;
                    }
                // Any other colour space throws only after the old cached colour was dropped, so
                // the cache is empty but the stored entry is unchanged.
                default: throw new ArgumentException("Should contain valid colour.");
            }
        }
        XColor GetColor(string key, ref XColor field, XColor.OnChangedHandler handler) {
            if(field == null) {
                // The cache is filled only on the first read. After that, changes to the info
                // entry made elsewhere are not picked up until the field is reset.
                ArrayAtom v = Atom.FromString(GetInfo(key)) as ArrayAtom;
                if(v != null && v.Count > 0) {
                    field = XColor.FromArrayAtom(v);
                    if(handler != null) { field.SetOnChangeHandler(handler, this); };
                }
                else {
                    // Missing, non-array or empty entries give null and leave nothing cached, so
                    // every later read parses again.
                    return null;
                }
            }
            return field;
        }
        /// <summary>
        /// The background color of the field. 
        /// </summary>
        [Category("Settings")]
        [Description("The background color of the field. ")]
        public ArrayAtom Border {
            get {
#pragma warning disable CS0618 // Type or member is obsolete
                // Resolve follows an indirect reference, so a Border given by reference still
                // yields its array. A non-array value yields null.
                return Resolve(Atom.GetItem(Atom, "Border")) as ArrayAtom;
#pragma warning restore CS0618 // Type or member is obsolete
            }
            set {
                // Assigning null deletes the Border entry rather than storing an empty array.
                if(value == null) {
#pragma warning disable CS0618 // Type or member is obsolete
                    Atom.RemoveItem(Atom, "Border");
#pragma warning restore CS0618 // Type or member is obsolete
                    return;
                }
#pragma warning disable CS0618 // Type or member is obsolete
                Atom.SetItem(Atom, "Border", value);
#pragma warning restore CS0618 // Type or member is obsolete
            }
        }
        /// <summary>
        /// The possible values for any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The possible values for any form field associated with this annotation.")]
        public string[] GetFieldOptions() {
            // Options come back as one string separated by carriage returns. The unescape step
            // splits it so an escaped separator inside an option is not taken as a boundary.
            string v = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
            return Utilities.UnescapeStringToStringArray(v, "\r");
        }
        /// <summary>
        /// The Page on which this annotation is located.
        /// </summary>
        [Category("Settings")]
        [Description("The Page on which this annotation is located.")]
        public Page Page {
            get {
                // The native call returns the page object ID. Looking up a non-page ID, or one not
                // in the soup, gives null through the as cast.
                return mObjects == null ? null : mObjects[this.KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
            }
            set {
                // Reassigning the same page is a no-op, so no duplicate Annots entry is added.
                Page pOld = this.Page;
                if(!Object.Equals(value, pOld)) {
                    if(pOld != null) {
                        ArrayAtom vList = Resolve(Atom.GetItem(pOld.Atom, "Annots")) as ArrayAtom;
                        if(vList != null) {
                            RefAtom vRefFind = new RefAtom(this);
                            // Every reference to this annotation is removed from the old page's
                            // Annots list, not just the first, so the list holds no stale entries.
                            while(vList.Remove(vRefFind)) { }
                        }
                    }
                    // P is written even when value is null, in which case it is a RefAtom made
                    // from null. Annots lists are only touched when a page exists.
                    Atom.SetItem(Atom, "P", new RefAtom(value));
                    if(value != null) {
                        ArrayAtom vList = Resolve(Atom.GetItem(value.Atom, "Annots")) as ArrayAtom;
                        if(vList == null) {
                            // A page without an Annots array gets a new empty one before this
                            // annotation is appended.
                            vList = Atom.SetItem(value.Atom, "Annots", new ArrayAtom()) as ArrayAtom;
                        }
                        vList.Add(new RefAtom(this));
                    }
                }
            }
        }

        /// <summary>
        /// The rectangle which defines the position and area of the annotation on the page.
        /// </summary>
        [Category("Settings")]
        [Description("The rectangle which defines the position and area of the annotation on the page.")]
        public XRect Rect {
            get {
                // Without a Doc there is nothing to synchronise with, so a detached XRect parsed
                // from the stored string is returned. Edits to it are not written back.
                if(this.Doc == null) {
                    return new XRect(this.KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
                }
                if(mRect == null) {
                    // Created once, then refreshed from the document on each read, so callers
                    // share one live instance.
                    mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null));
                }
                return mRect.UpdateXRectFromDoc();
            }
            set {
                if(value == null) {
                    // Null is refused before the document is touched.
                    throw new NullReferenceException();
                }
                // Reading Rect guarantees the synchroniser in mRect exists before it is written,
                // but only when a Doc is present. With no Doc, mRect stays null at this point.
                if(this.Doc == null) {
                    mIndirectObject.set_PropString(ObjectMethod.Rect, 0, value.String);
                    GC.KeepAlive(this);
                    return;
                }
                XRect vRect = this.Rect;
                mRect.UpdateDocFromXRect(value);
            }
        }
        /// <summary>
        /// The default text direction.
        /// </summary>
        [Category("Settings")]
        [Description("The default text direction.")]
        public XTextStyle.DirectionType TextDirection {
            get { return (XTextStyle.DirectionType)this.KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.TextDirection, 0)); }
            set { mIndirectObject.set_PropInt32(ObjectMethod.TextDirection, 0, (int)value); GC.KeepAlive(this); }
        }
        /// <summary>
        /// Update the Appearance Stream for this Annotation.
        /// </summary>
        [Category("Settings")]
        [Description("Update the Appearance Stream for this Annotation.")]
        public void UpdateAppearance() {
            string v = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);
            GC.KeepAlive(this);
            // The native call reports failure as non-empty text, and an empty or null result means
            // success.
            if(!string.IsNullOrEmpty(v)) {
                throw PDFException.Create("Annotation.UpdateAppearance: " + v);
            }
        }
        /// <summary>
        /// Stamp this Annotation into the page.
        /// </summary>
        [Category("Settings")]
        [Description("Stamp this Annotation into the page.")]
        public void Stamp() {
            // Order matters here. The appearance is drawn into the page content first, then the
            // annotation is detached, and then its object is deleted. Deleting first would leave
            // nothing to stamp, and this wrapper must not be used afterwards.
            mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
            mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
            mObjects.Doc.Delete(ID);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Prepare document for drawing at the Annotation location.
        /// </summary>
        [Category("Settings")]
        [Description("Prepare document for drawing at the Annotation location.")]
        public bool Focus() {
            // Returns false and leaves the document's current page and rect untouched when either
            // is missing.
            if(this.Doc == null || Page == null) {
                return false;
            }
            // The page is set before the rect, so the rect applies to the annotation's own page.
            this.Doc.Page = Page.ID;
            this.Doc.Rect.String = this.Rect.String;
            return true;
        }
        /// <summary>
        /// The Annotation Flags entry.
        /// </summary>
        [Category("Settings")]
        [Description("The Annotation Flags entry.")]
        public AnnotationFlags Flags {
            // F is stored as a plain integer. For example, Print | ReadOnly is written as "68".
            get { return (AnnotationFlags)this.GetInfoInt("F"); }
            set { this.SetInfo("F", ((int)value).ToString()); }
        }

        internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
            return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
        }
        [Category("Settings")]
        [Description("Dispose of the Annotation.")]
        protected override void Dispose(bool disposing) {
            // The synchroniser is disposed before the base releases the native object it refers
            // to.
            if(mRect != null) {
                mRect.Dispose();
                mRect = null;
            }
            base.Dispose(disposing);
        }
    }
}
