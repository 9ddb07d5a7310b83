using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A class representing an annotation containing 3D data.
	/// </summary>
	public class D3DAnnotation : Annotation
	{
		/// <summary>
		/// D3DAnnotation constructor.
		/// </summary>
		/// <param name="doc">The document.</param>
		/// <param name="rect">The annotation rectangle.</param>
		public D3DAnnotation(Doc doc, XRect rect)
			: base(doc, "3D")
		{
			// Wraps the dictionary just created by the base constructor, so the entries set below
			// go straight into that annotation object.
			this.D3DElement = new D3DAnnotationElement(this.AnnotationElement.Object);
			// A key name referring to an activation dictionary <xref href="3D#ACTD"/> 
			// describing the duration and style of the initial rendering of the annotation. This 
			// key is ignored if there is an OpenAction entry or an AA.PO entry
			this.D3DElement.Entry3DA = new D3DActivationElement(Atoms.Atom.FromString("PO"), this);
			// The annotation rectangle
			this.D3DElement.EntryRect = new RectangleElement(Atoms.ArrayAtom.FromXRect(rect), this);
		}

		internal D3DAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) 
		{
			this.D3DElement = new D3DAnnotationElement(this);
		}

		/// <summary>
		/// Set the object to contain a certain OBJ file.
		/// </summary>
		/// <param name="path">The path to the OBJ file to be embedded.</param>
		public void SetOBJ(string path)
		{
			// The views hang off whatever page is current in the document at call time, not a page
			// tied to this annotation.
			var page = new PageObjectElement(this.Soup[this.Soup.Doc.Page]);

			// The front view. Its internal name "F" is the one named by DV below, so this is the
			// view shown first.
			var v1 = new D3DViewElement(page, CreationOptions.Default);
			// The type of dictionary; shall be 3DV
			v1.EntryType = "3DV";
			// The external name of the view, lets users choose which viewpoint configuration to use
			v1.EntryXN = "Front";
			// The internal name of the view
			v1.EntryIN = "F";
			// The background dictionary
			v1.EntryBG = new D3DBackgroundElement(v1, CreationOptions.Default);
			// 3DBG
			v1.EntryBG.EntryType = "3DBG";
			// The background type. Shall be Solid
			v1.EntryBG.EntrySubtype = "Solid";
			// The color scheme to be used. Shall be DeviceRGB.
			v1.EntryBG.EntryCS = "DeviceRGB";
			// The color. Has the same number of elements as the color space specified with CS 
			// if the colors are specified rather than using an ICCBased color space.
			v1.EntryBG.EntryC = new List<double> {1,1,1};
			// The render mode dictionary
			v1.EntryRM = new RenderModeElement(v1, CreationOptions.Default);
			// Shall be 3DRM.
			v1.EntryRM.EntryType = "3DRM";
			// The render mode. Shall be Solid
			v1.EntryRM.EntrySubtype = "Solid";
			// The lighting scheme dictionary
			v1.EntryLS = new D3DLightingSchemeElement(v1, CreationOptions.Default);
			// Shall be 3DLS.
			v1.EntryLS.EntryType = "3DLS";
			// The lighting scheme to be used. Shall be Headlamp.
			v1.EntryLS.EntrySubtype = "Headlamp";
			// The projection dictionary
			v1.EntryP = new ProjectionElement(v1, CreationOptions.Default);
			// Shall be Persepective
			v1.EntryP.EntrySubtype = "Perspective";
			// The initial field of view
			v1.EntryP.EntryFOV = 45;
			// The projection scale. Shall be LogScale
			v1.EntryP.EntryPS = new Element(Atoms.Atom.FromString("LogScale"),v1.Host);
			// The camera offset
			v1.EntryCO = 4;
			// The 3x4 camera to world matrix
			v1.EntryC2W = new List<double> { -1, 0, 0, 0, 1, 0, 0, 0, -1, 0, 0, 4};
			// MS is set to "M", so the camera offset and camera to world matrix above are used.
			v1.EntryMS = "M";

			// The back view uses a dark background, bounding-box rendering and no lighting, so it
			// looks clearly different from the front view.
			var v2 = new D3DViewElement(page, CreationOptions.Default);
			// The type of dictionary; shall be 3DV
			v2.EntryType = "3DV";
			// The external name of the view, lets users choose which viewpoint configuration to use
			v2.EntryXN = "Back";
			// The internal name of the view
			v2.EntryIN = "_B";
			// The background dictionary
			v2.EntryBG = new D3DBackgroundElement(v2, CreationOptions.Default);
			// 3DBG
			v2.EntryBG.EntryType = "3DBG";
			// The background type. Shall be Solid
			v2.EntryBG.EntrySubtype = "Solid";
			// The color scheme to be used. Shall be DeviceRGB.
			v2.EntryBG.EntryCS = "DeviceRGB";
			// The color. Has the same number of elements as the color space specified with CS 
			// if the colors are specified rather than using an ICCBased color space.
			v2.EntryBG.EntryC = new List<double> {0.1,0.1,0.1};
			// The render mode dictionary
			v2.EntryRM = new RenderModeElement(v2, CreationOptions.Default);
			// Shall be 3DRM.
			v2.EntryRM.EntryType = "3DRM";
			// The render mode. Shall be BoundingBox
			v2.EntryRM.EntrySubtype = "BoundingBox";
			// The lighting scheme dictionary
			v2.EntryLS = new D3DLightingSchemeElement(v2, CreationOptions.Default);
			// Shall be 3DLS.
			v2.EntryLS.EntryType = "3DLS";
			// The lighting scheme to be used. Shall be None.
			v2.EntryLS.EntrySubtype = "None";
			// The projection dictionary
			v2.EntryP = new ProjectionElement(v2, CreationOptions.Default);
			// Shall be Persepective
			v2.EntryP.EntrySubtype = "Perspective";
			// The initial field of view
			v2.EntryP.EntryFOV = 45;
			// The projection scale. Shall be LogScale
			v2.EntryP.EntryPS = new Element(Atoms.Atom.FromString("LogScale"),v2.Host);
			// The camera offset
			v2.EntryCO = 10;
			// The 3x4 camera to world matrix
			v2.EntryC2W = new List<double> {1, 0, 0, 0, 0, 1, 0, -1, 0, 0, 10, 0};
			v2.EntryMS = "M";

			// Stream
			var st = new D3DStream(this.Soup);
			// The file is loaded before any views are attached. If the path fails, this throws and
			// the annotation is left without a 3DD entry.
			st.SetFile3D(path);
			var sv = new D3DStreamElement(st);
			sv.EntryVA = new ArrayElement<D3DViewElement>(page, CreationOptions.Default);
			// Views are added in this order, so the front view is index 0 and the back view is
			// index 1.
			sv.EntryVA.Add(v1);
			sv.EntryVA.Add(v2);

			// DV must equal the IN of one of the views ("F" here). If v1's internal name changes,
			// this must change with it.
			sv.EntryDV = new Element(new Atoms.StringAtom("F"), page.Host);

			// Assigned last, so the annotation only points to a stream whose views are already
			// complete.
			D3DElement.Entry3DD = sv; 
		}

		/// <summary>
		/// A wrapper around the 3D annotation element for convenience.
		/// </summary>
		public D3DAnnotationElement D3DElement {get; private set;}
	}
}
