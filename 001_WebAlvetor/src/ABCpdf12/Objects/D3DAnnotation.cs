/*
 * Exposes an annotation's 3D entries through a D3DAnnotationElement kept in a private field, which
 * each constructor sets before anything else. The public constructor builds a new annotation and
 * fills its activation and rectangle entries. SetOBJ takes the current page from the soup's Doc,
 * builds two view elements, loads a D3DStream from the given path and attaches that stream, with
 * both views and a default view name, as the annotation's 3D data.
 */
namespace WebAlvetor.ABCpdf12.Objects {
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Elements;

	/// <summary>
	/// A D3DAnnotation plays a 3D artwork when clicked in the reader application.
	/// </summary>
	public class D3DAnnotation:Annotation {

		#region Private

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private D3DAnnotationElement _d3dAnnotationElement;

		private void _SetD3DAnnotationElement(D3DAnnotationElement a) {_d3dAnnotationElement=a;}

		#endregion

		/// <summary>
		/// Constructs a new instance of D3DAnnotatino type.
		/// </summary>
		public D3DAnnotation(Doc doc, XRect rect):base(doc, Annotation.D3DAtm) {
			// Must run first: the next two lines go through D3DElement, which would still be null
			// otherwise.
			_SetD3DAnnotationElement(new D3DAnnotationElement(AnnotationElement.Object));
			D3DElement.Entry3DA = new D3DActivationElement(Atom.FromString("Page"), this);
			D3DElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		/// <summary>
		/// This constructor wraps an annotation that already exists.
		/// </summary>
		internal D3DAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) 
			: base(inIndirectObject, objects) {
			// Writes no entries, so an existing annotation keeps the 3D settings it already has.
			_SetD3DAnnotationElement(new D3DAnnotationElement(this));
		}

		/// <summary>
		/// Sets OBJ as the 3D artwork
		/// </summary>
		public void SetOBJ( string path) {
			//Page Object
			var vPageObject=new PageObjectElement(Soup[Soup.Doc.Page]);
			//Normal View
			var vNormalView=new D3DViewElement(vPageObject, CreationOptions.Default);
			// Normal view: white solid background, solid render mode, CAD lighting and a 45 degree
			// perspective projection; its internal name is left empty.
			vNormalView.EntryType="3DView";
			vNormalView.EntryXN="Normal";
			vNormalView.EntryIN="";
			vNormalView.EntryBG = new D3DBackgroundElement(vNormalView, CreationOptions.Default);vNormalView.EntryBG.EntryType="3DBG";vNormalView.EntryBG.EntrySubtype="Solid";vNormalView.EntryBG.EntryCS="DeviceRGB";vNormalView.EntryBG.EntryC=new List<double>(new double[]{1,1,1,});
			vNormalView.EntryRM = new RenderModeElement(vNormalView, CreationOptions.Default);vNormalView.EntryRM.EntryType="3DRenderMode";vNormalView.EntryRM.EntrySubtype="Solid";
			vNormalView.EntryLS = new D3DLightingSchemeElement(vNormalView, CreationOptions.Default);vNormalView.EntryLS.EntryType="3DLighting";vNormalView.EntryLS.EntrySubtype="CAD";
			vNormalView.EntryP = new ProjectionElement(vNormalView, CreationOptions.Default);vNormalView.EntryP.EntrySubtype="P";vNormalView.EntryP.EntryFOV=45;vNormalView.EntryP.EntryPS=new Element(Atom.FromString("None"),vNormalView.Host);
			vNormalView.EntryCO=4;
			// A 12-number camera-to-world matrix, a 3x3 rotation then a translation; the
			// translation (0,0,4) puts the camera at the orbit distance set by CO=4.
			vNormalView.EntryC2W=new List<double>(new double[]{-1,0,0,0,1,0,0,0,-1,0,0,4});
			vNormalView.EntryMS="M";
			//First View
			var vFirstView=new D3DViewElement(vPageObject, CreationOptions.Default);
			// First view: near-black background (0.1 grey), solid wireframe render mode and
			// headlamp lighting.
			vFirstView.EntryType="3DView";
			vFirstView.EntryXN="First view";
			vFirstView.EntryIN="First view";
			vFirstView.EntryBG = new D3DBackgroundElement(vFirstView, CreationOptions.Default);vFirstView.EntryBG.EntryType="3DBG";vFirstView.EntryBG.EntrySubtype="Solid";vFirstView.EntryBG.EntryCS="DeviceRGB";vFirstView.EntryBG.EntryC=new List<double>(new double[]{0.1,0.1,0.1});
			vFirstView.EntryRM = new RenderModeElement(vFirstView, CreationOptions.Default);vFirstView.EntryRM.EntryType="3DRenderMode";vFirstView.EntryRM.EntrySubtype="SolidWireframe";
			vFirstView.EntryLS = new D3DLightingSchemeElement(vFirstView, CreationOptions.Default);vFirstView.EntryLS.EntryType="3DLighting";vFirstView.EntryLS.EntrySubtype="Headlamp";
			vFirstView.EntryP = new ProjectionElement(vFirstView, CreationOptions.Default);vFirstView.EntryP.EntrySubtype="P";vFirstView.EntryP.EntryFOV=45;vFirstView.EntryP.EntryPS=new Element(Atom.FromString("None"),vFirstView.Host);
			vFirstView.EntryCO=10;
			// The translation (0,10,0) matches the orbit distance CO=10 set above.
			vFirstView.EntryC2W=new List<double>(new double[]{1,0,0,0,0,1,0,-1,0,0,10,0});
			vFirstView.EntryMS="M";
			//3D Stream
			D3DStream vD3DStream=new D3DStream(Soup);
			// File.OpenRead throws if the path cannot be opened, and an error recorded while
			// storing the path is rethrown as a PDFException, so a failed load stops here before
			// the stream is attached.
			vD3DStream.SetFile3D(path);
			D3DStreamElement vStreamElement=new D3DStreamElement(vD3DStream);
			vStreamElement.EntryVA=new ArrayElement<D3DViewElement>(vPageObject, CreationOptions.Default);
			vStreamElement.EntryVA.Add(vNormalView);
			vStreamElement.EntryVA.Add(vFirstView);
			// Names the default view; "Normal" matches the XN entry of the first view in the
			// array.
			vStreamElement.EntryDV=new Element(new StringAtom("Normal"),vPageObject.Host);
			// Set last, so the annotation only refers to a stream whose views and default view are
			// already filled in.
			D3DElement.Entry3DD=vStreamElement;
		}

		/// <summary>
		/// D3D element, it contains information specific to the 3D interactive annotation
		/// </summary>
		public D3DAnnotationElement D3DElement {
			get {
				return _d3dAnnotationElement;
			}
		}
	}
}
