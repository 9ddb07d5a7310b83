/*
 * Builds a PDF 3D annotation and fills its 3D content. The public constructor creates a fresh
 * annotation element with an activation entry and a rectangle. The internal constructor wraps an
 * indirect object that already exists. SetOBJ writes into D3DElement, so one of the two
 * constructors must have run first. It builds two fixed views on the document's current page,
 * loads the 3D data into a new D3DStream from the given path, and stores the stream as the
 * annotation's 3DD entry with the views attached.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Elements;

#nullable enable

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A 3D annotation.
    /// </summary>
    public class D3DAnnotation : Annotation
    {
        /// <summary>
        /// Create a D3DAnnotation for a given Doc with a specified Rect.
        /// </summary>
        public D3DAnnotation(Doc doc, XRect rect) : base(doc, "3D")
        {
            // Created from AnnotationElement.Object, so the 3D-specific entries below are written
            // into the same dictionary as the base annotation.
            _d3dAnnotationElement = new D3DAnnotationElement(AnnotationElement.Object);
            D3DElement.Entry3DA = new D3DActivationElement(Atom.FromString("PO"), this);
            D3DElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
        }

        /// <summary>
        /// Used when an existing 3D annotation is read back, so no entries are written and only the
        /// element wrapper is created.
        /// </summary>
        internal D3DAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
            => _d3dAnnotationElement = new D3DAnnotationElement(this);

        /// <summary>
        /// Set the 3D content of the annotation from data embedded in a file - PRC and U3D formats are supported.
        /// </summary>
        public void SetOBJ(string path)
        {
            // Every element built below is hosted on the document's current page (Soup.Doc.Page),
            // so a caller should select the target page before calling SetOBJ.
            var poe = new PageObjectElement(Soup[Soup.Doc.Page]);
            var v1 = new D3DViewElement(poe, CreationOptions.Default);
            v1.EntryType = "3DV";
            v1.EntryXN = "rot1";
            v1.EntryIN = "Iso";
            v1.EntryBG = new D3DBackgroundElement(v1, CreationOptions.Default);
            v1.EntryBG.EntryType = "3DBG";
            v1.EntryBG.EntrySubtype = "SO";
            v1.EntryBG.EntryCS = "DVA";
            v1.EntryBG.EntryC = new List<double> { 1, 1, 1 };
            v1.EntryRM = new RenderModeElement(v1, CreationOptions.Default);
            v1.EntryRM.EntryType = "3DRM";
            v1.EntryRM.EntrySubtype = "Solid";
            v1.EntryLS = new D3DLightingSchemeElement(v1, CreationOptions.Default);
            v1.EntryLS.EntryType = "3DLS";
            v1.EntryLS.EntrySubtype = "White";
            v1.EntryP = new ProjectionElement(v1, CreationOptions.Default);
            v1.EntryP.EntrySubtype = "P";
            v1.EntryP.EntryFOV = 45;
            v1.EntryP.EntryPS = new Element(Atom.FromString("PO"), v1.Host);
            // In PDF 3D views, the last three C2W values are the camera position. Here that
            // position is (0,0,4), and its distance from the origin, 4, equals CO.
            v1.EntryCO = 4;
            v1.EntryC2W = new List<double> { -1, 0, 0, 0, 1, 0, 0, 0, -1, 0, 0, 4 };
            v1.EntryMS = "M";
            var v2 = new D3DViewElement(poe, CreationOptions.Default);
            v2.EntryType = "3DV";
            v2.EntryXN = "rot2";
            v2.EntryIN = "Head";
            v2.EntryBG = new D3DBackgroundElement(v2, CreationOptions.Default);
            v2.EntryBG.EntryType = "3DBG";
            v2.EntryBG.EntrySubtype = "SO";
            v2.EntryBG.EntryCS = "DVA";
            v2.EntryBG.EntryC = new List<double> { 0.1, 0.1, 0.1 };
            v2.EntryRM = new RenderModeElement(v2, CreationOptions.Default);
            v2.EntryRM.EntryType = "3DRM";
            v2.EntryRM.EntrySubtype = "BoundingBox";
            v2.EntryLS = new D3DLightingSchemeElement(v2, CreationOptions.Default);
            v2.EntryLS.EntryType = "3DLS";
            v2.EntryLS.EntrySubtype = "CAD";
            v2.EntryP = new ProjectionElement(v2, CreationOptions.Default);
            v2.EntryP.EntrySubtype = "P";
            v2.EntryP.EntryFOV = 45;
            v2.EntryP.EntryPS = new Element(Atom.FromString("PO"), v2.Host);
            v2.EntryCO = 10;
            // As in the first view, the camera position (0,10,0) is at distance 10 from the
            // origin, matching CO = 10.
            v2.EntryC2W = new List<double> { 1, 0, 0, 0, 0, 1, 0, -1, 0, 0, 10, 0 };
            v2.EntryMS = "M";
            // The stream constructor adds the stream to Soup, and SetFile3D then loads the file,
            // so an unreadable path throws before any entry is changed.
            D3DStream s = new D3DStream(Soup);
            s.SetFile3D(path);
            var ds = new D3DStreamElement(s);
            ds.EntryVA = new ArrayElement<D3DViewElement>(poe, CreationOptions.Default);
            ds.EntryVA.Add(v1);
            ds.EntryVA.Add(v2);
            // "Iso" equals v1's internal name, so the first view is the default one.
            ds.EntryDV = new Element(new StringAtom("Iso"), poe.Host);
            D3DElement.Entry3DD = ds;
        }

        /// <summary>
        /// Assigned in both constructors and exposed read-only through D3DElement.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        D3DAnnotationElement _d3dAnnotationElement;
        /// <summary>
        /// Get the underlying D3DAnnotationElement.
        /// </summary>
        public D3DAnnotationElement D3DElement => _d3dAnnotationElement;

        void _SetD3DAnnotationElement(D3DAnnotationElement value) => _d3dAnnotationElement = value;
    }
}
