/*
 * Wraps a PDF annotation and exposes its sub-type, text, rectangle, page and any associated form
 * field through properties that read from or write to mIndirectObject. Every accessor keeps the
 * wrapper reachable until the underlying call has finished, either by passing the result through
 * XUtils.KeepAlive or by ending with GC.KeepAlive. References such as the page come back as IDs
 * and are resolved through the shared ObjectSoup in mObjects. The rectangle is cached in mRect,
 * and Dispose releases it before base disposal.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9;

namespace WebAlvetor.ABCpdf9.Objects
{
    [Category("Component")]
    [Description("An Annotation such as a text note or hyperlink.")]
    public class Annotation : IndirectObject
    {
        internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        [Category("Settings")]
        [Description("The sub-type of Annotation.")]
        public string SubType
        {
            get
            {
                return XUtils.KeepAlive(this,
                                        mIndirectObject.get_PropString(ObjectMethod.SubType, 0));
            }
        }

        [Category("Settings")]
        [Description("The visible text of the annotation.")]
        public string Contents
        {
            get
            {
                return XUtils.KeepAlive(this,
                                        mIndirectObject.get_PropString(ObjectMethod.Contents, 0));
            }
        }

        [Category("Settings")]
        [Description("The full name of any form field associated with this annotation.")]
        public string FullName
        {
            get
            {
                return XUtils.KeepAlive(this,
                                        mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
            }
        }

        [Category("Settings")]
        [Description("The field type of any form field associated with this annotation.")]
        public FieldType FieldType
        {
            get
            {
                // The try/finally keeps this wrapper alive even when Field.GetFieldType throws,
                // because that call works on mIndirectObject directly rather than through this
                // object.
                try
                {
                    return Field.GetFieldType(mIndirectObject);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        [Category("Settings")]
        [Description("The value of any form field associated with this annotation.")]
        public string FieldValue
        {
            get
            {
                return XUtils.KeepAlive(this,
                                        mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
            }
            set
            {
                mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);

                // Keeps this wrapper, and with it mIndirectObject, reachable until the write above
                // has completed.
                GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The possible values for any form field associated with this annotation.")]
        public String[] GetFieldOptions()
        {
            string result = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);

            GC.KeepAlive(this);
            // The options come back as one comma-separated string, which is unescaped and split
            // into one array element per entry.
            return Utilities.UnescapeStringToStringArray(result, ",");
        }

        [Category("Settings")]
        [Description("The Page on which this annotation is located.")]
        public Page Page
        {
            get
            {
                // Resolves the stored page ID through the object soup; the as-cast gives null when
                // the ID names an object that is not a Page, and an annotation without a soup also
                // yields null.
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this,
                                                     mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
                }
                return null;
            }
        }

        [Category("Settings")]
        [Description("The rectangle which defines the position and area of the annotation on the page.")]
        public XRect Rect
        {
            get
            {
                // Without a document there is nothing to synchronise with, so a new XRect is
                // parsed from the stored rect string on every call.
                if (this.Doc == null) return new XRect(XUtils.KeepAlive(this,
                                                                        mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
                // With a document, one XRect bound to the "Rect" property is created lazily and
                // reused, and each get refreshes it from the document.
                if (mRect == null) mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null));
                return mRect.UpdateXRectFromDoc();
            }
        }

        [Category("Settings")]
        [Description("Update the Appearance Stream for this Annotation.")]
        public void UpdateAppearance()
        {
            // The appearance update is triggered by reading a property; the returned string is
            // discarded.
            mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);

            GC.KeepAlive(this);
        }


        internal void Stamp()
        {
            // The annotation is stamped first, then detached, and only then is its object deleted
            // from the document by ID. This step uses mObjects.Doc, so the annotation must belong
            // to a soup that has a document.
            mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
            mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
            mObjects.Doc.Delete(ID);

            GC.KeepAlive(this);
        }


        internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
        }

        [Category("Settings")]
        [Description("Dispose of the Annotation.")]
        protected override void Dispose(bool disposing)
        {
            // The cached rectangle is owned by this annotation and created only by the Rect
            // getter, so it is released here.
            if (mRect != null)
            {
                mRect.Dispose();
                mRect = null;
            }

            base.Dispose(disposing);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XRect mRect = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XColor mFieldBackgroundColor = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XColor mFieldBorderColor = null;
    }
}
