using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// A visible page within the document.
	/// </summary>
	[Category("Component")]
	[Description("A visible page within the document.")]
	public class Page : IndirectObject {
		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		/// <summary>
		/// Gets the parent of this page.
		/// </summary>
		[Category("Settings")]
		[Description("The parent of this page.")]
		public Pages Parent { get { return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages; } }

		/// <summary>
		/// Gets or sets a value that must be a multiple of 90 defining how much the page should be rotated clockwise before display.
		/// </summary>
		[Category("Settings")]
		[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation { 
			get { 
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0)); 
			}
			set { 
				// The value goes straight to the native object without any check that it is a
				// multiple of 90.
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value); 
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets all the named separation colors referenced by the page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the named separations referenced by the page.")]
		public String[] GetNamedSeparations() {
			string strval = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			// The separations arrive as a single escaped string split on ';'.
			return Utilities.UnescapeStringToStringArray(strval, ";");
		}

		/// <summary>
		/// Gets all the content Layers for the page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers() {
			string strval = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			return StreamObject.MakeArray(Utilities.StringToIntArray(strval), mObjects);
		}

		/// <summary>
		/// Gets all the Annotations on the page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations() {
			string strval = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(strval), mObjects);
		}

		/// <summary>
		/// Converts the page from one color space to another.
		/// <param name="newSpace">The ColorSpace object representing the target space.</param>
		/// <param name="convertAnnotations">Whether or not to convert the Annotations as well.</param>
		/// </summary>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
			Int32[] ignored;
			// Passing false asks the native call not to report new pixmaps, and the IDs are
			// discarded.
			Recolor(newSpace, convertAnnotations, false, out ignored);
		}

		/// <summary>
		/// Converts the page from one color space to another, returning new images created as a result.
		/// </summary>
		/// <param name="newSpace">The ColorSpace object representing the target space.</param>
		/// <param name="convertAnnotations">Whether or not to convert the Annotations as well.</param>
		/// <param name="recoloredPixMaps">A list of new images created by the recoloring operation.</param>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
			Int32[] rawReturnedData;
			Recolor(newSpace, convertAnnotations, true, out rawReturnedData);
			recoloredPixMaps = PixMap.MakeArray(rawReturnedData, mObjects);
		}

		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out Int32[] recoloredPixMapIDs) {
			// An owning soup is required, because the target space is passed to the native call by
			// its ID in this soup.
			if (mObjects == null) throw PDFException.Create("Item has not been added to an ObjectSoup.");
			// A space not yet in this soup is added first. Add clones it if another soup owns it,
			// so the page then uses the clone, not the caller's object.
			Int32 newSpaceID = (!mObjects.Contains(newSpace)) ? mObjects.Add(newSpace) : newSpace.ID;
			Int32 iFlag = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			// Only the annotation flag is set. Every other recolor parameter stays null, zero or
			// false.
			string strData = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			string strReturnData = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, newSpaceID, iFlag, strData);
			GC.KeepAlive(this);
			// Both operands are evaluated. IDs are null when not requested or when nothing came
			// back.
			if ((strReturnData != null) & getRecoloredPixMapIDs)
				recoloredPixMapIDs = Utilities.StringToIntArray(strReturnData);
			else
				recoloredPixMapIDs = null;
		}

		internal static Page[] MakeArray(Int32[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Page>(inIDs, inObjects);
		}
	}
}
