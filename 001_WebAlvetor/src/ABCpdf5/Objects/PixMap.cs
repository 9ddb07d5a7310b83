using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
    /// <summary>
    /// A bitmap image.  Supports basic pixel access, allows the color-space and transparency to be manipulated.
    /// </summary>
    [Category("Component")]
	[Description("A bitmap based image.")]
    public class PixMap : StreamObject {

		#region Implementation			
        /// <summary>
        /// Internal; the factory creates it for stream objects that hold bitmap data.
        /// </summary>
        internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}		
		#endregion

		/// <summary>
		/// A fresh NPixMap is built on each access over a fresh stream wrapper. Nothing is cached,
		/// so each property reads the current native state.
		/// </summary>
		NPixMap mPixMapObj => new NPixMap(mStreamObj);

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
		[Category("Settings")]
        [Description("The width of the image in pixels.")]
        public int Width {
        	get => XUtils.KeepAlive(this, mPixMapObj.Width);
        }

        /// <summary>
		/// The height of the image in pixels.
		/// </summary>
		[Category("Settings")]
        [Description("The height of the image in pixels.")]
        public int Height {
        	get => XUtils.KeepAlive(this, mPixMapObj.Height);
        }

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[Category("Settings")]
        [Description("The number of color components for each pixel.")]
        public int Components {
        	get => XUtils.KeepAlive(this, mPixMapObj.Components);
        }

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[Category("Settings")]
        [Description("The ColorSpace for this image.")]
        public ColorSpace ColorSpace {
        	// ColorSpaceID is resolved through the collection. The result is null when the image
        	// has no collection or the slot is not a ColorSpace.
        	get => mObjects != null ? mObjects[XUtils.KeepAlive(this, mPixMapObj.ColorSpaceID)] as ColorSpace : null;
        }

        /// <summary>
        /// Sets a constant alpha value (0-255) for this image.
        /// </summary>
        [Category("Settings")]
        [Description("Sets a constant alpha value (0-255) for this image.")]
        public void SetAlpha(double alpha) { 
            // Takes a double, though the documented range is 0 to 255. Range handling is left to
            // the native call.
            mPixMapObj.SetAlpha(alpha);
            GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Sets a chromakey transparent color for this image.
        /// </summary>
        [Category("Settings")]
        [Description("Sets a chromakey transparent color for this image.")]
        public void SetChromakey(string chromakey) {
            // The chromakey is passed as a string unparsed. Its format is checked only by the
            // native call.
            mPixMapObj.SetChromakey(chromakey);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the image to grayscale.
        /// </summary>
        [Category("Settings")]
        [Description("Converts the image to grayscale.")]
        public void ToGrayscale() { 
            // Changes the stream data in place, so Length, Components and ColorSpace may differ
            // afterwards.
            mPixMapObj.ToGrayscale();
            GC.KeepAlive(this);
        }

		internal new static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<PixMap>(inIDs, inObjects);
		}
	}
}
