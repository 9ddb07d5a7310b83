using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// XRendering Class.
	/// </summary>
	[Category("Component")]
	[Description("XRendering Class.")]
	public class XRendering
	{
		/// <summary>
		/// The output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The output resolution in dots per inch.")]
		public virtual double DotsPerInch {
			get {
				// Every option lives in the native render options, which are reached through the
				// document. Keeping mDoc alive keeps that native state valid during each read or
				// write.
				return XUtils.KeepAlive(mDoc, mRenderOpts.DotsPerInch);
			}
			set {
				mRenderOpts.DotsPerInch = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The horizontal output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal output resolution in dots per inch.")]
		public virtual double DotsPerInchX {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.DotsPerInchX);
			}
			set {
				mRenderOpts.DotsPerInchX = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The vertical output resolution in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The vertical output resolution in dots per inch.")]
		public virtual double DotsPerInchY {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.DotsPerInchY);
			}
			set {
				mRenderOpts.DotsPerInchY = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// A string representation of the output colorspace.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the output colorspace.")]
		public virtual string ColorSpace {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.ColorSpaceString);
			}
			set {
				mRenderOpts.ColorSpaceString = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The output bits per color channel.
		/// </summary>
		[Category("Settings")]
		[Description("The output bits per color channel.")]
		public virtual int BitsPerChannel {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.BitsPerChannel);
			}
			set {
				mRenderOpts.BitsPerChannel = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// Whether to anti-alias text.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias text.")]
		public virtual bool AntiAliasText {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasText);
			}
			set {
				mRenderOpts.AntiAliasText = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// Whether to anti-alias polygons.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias polygons.")]
		public virtual bool AntiAliasPolygons {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasPolygons);
			}
			set {
				mRenderOpts.AntiAliasPolygons = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// Whether to anti-alias images.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias images.")]
		public virtual bool AntiAliasImages {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasImages);
			}
			set {
				mRenderOpts.AntiAliasImages = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// Whether to apply entire scene anti-aliasing.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply entire scene anti-aliasing.")]
		public virtual bool AntiAliasScene {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.AntiAliasScene);
			}
			set {
				mRenderOpts.AntiAliasScene = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Whether to save the alpha channel.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to save the alpha channel.")]
		public virtual bool SaveAlpha {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.SaveAlpha);
			}
			set {
				mRenderOpts.SaveAlpha = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The output file quality factor for lossy compression (0 to 100).
		/// </summary>
		[Category("Settings")]
		[Description("The output file quality factor for lossy compression (0 to 100).")]
		public virtual int SaveQuality {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.SaveQuality);
			}
			set {
				mRenderOpts.SaveQuality = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The type of compression to prefer when saving.
		/// </summary>
		[Category("Settings")]
		[Description("The type of compression to prefer when saving.")]
		public virtual Compression SaveCompression {
			get {
				// Compression and append live on the document itself, not on the render options.
				// Other users of the same document therefore see these settings too.
				return (Compression)XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveCompression);
			}
			set {
				// The enum value is passed through as a raw int, so members must keep their
				// numeric values.
				mDoc.mDoc.SaveCompression = (int)value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to append to (rather than overwrite) existing image files.")]
		public virtual bool SaveAppend {
			get {
				return XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveAppend);
			}
			set {
				mDoc.mDoc.SaveAppend = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
		public virtual string IccGray {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.IccGray);
			}
			set {
				mRenderOpts.IccGray = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		public virtual string IccRgb {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.IccRgb);
			}
			set {
				mRenderOpts.IccRgb = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		public virtual string IccCmyk {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.IccCmyk);
			}
			set {
				mRenderOpts.IccCmyk = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// The path to the Output ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the Output ICC color profile.")]
		public virtual string IccOutput {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.IccOutput);
			}
			set {
				mRenderOpts.IccOutput = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply overprint.")]
		public virtual bool Overprint {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.Overprint);
			}
			set {
				mRenderOpts.Overprint = value;
				GC.KeepAlive(mDoc);
			}
		}
		
		/// <summary>
		/// Whether to render fields and annotations.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to render fields and annotations.")]
		public virtual bool DrawAnnotations {
			get {
				return XUtils.KeepAlive(mDoc, mRenderOpts.DrawAnnotations);
			}
			set {
				mRenderOpts.DrawAnnotations = value;
				GC.KeepAlive(mDoc);
			}
		}
		
	    /// <summary>
	    /// The named separation.
	    /// </summary>
	    [Category("Settings")]
	    [Description("The named separation.")]
	    public virtual string NamedSeparation {
	    	get {
	    		return XUtils.KeepAlive(mDoc, mRenderOpts.NamedSeparation);
	    	}
	    	set {
	    		mRenderOpts.NamedSeparation = value;
	    		GC.KeepAlive(mDoc);
	    	}
	    }
	
	    /// <summary>
	    /// Halftone type and options.
	    /// </summary>
	    [Category("Settings")]
	    [Description("Halftone type and options.")]
	    public virtual string DefaultHalftone {
	    	get {
	    		return XUtils.KeepAlive(mDoc, mRenderOpts.DefaultHalftone);
	    	}
	    	set {
	    		mRenderOpts.DefaultHalftone = value;
	    		GC.KeepAlive(mDoc);
	    	}
	    }
	
	    /// <summary>
	    /// Whether to use embedded halftones.
	    /// </summary>
	    [Category("Settings")]
	    [Description("Whether to use embedded halftones.")]
	    public virtual bool UseEmbeddedHalftone {
            get {
                return XUtils.KeepAlive(mDoc, mRenderOpts.UseEmbeddedHalftone);
            }
            set {
                mRenderOpts.UseEmbeddedHalftone = value;
                GC.KeepAlive(mDoc);
            }
	    }
	
	    /// <summary>
	    /// Whether pages should be automatically rotated.
	    /// </summary>
	    [Category("Settings")]
	    [Description("Whether pages should be automatically rotated.")]
	    public virtual bool AutoRotate {
            get {
                return XUtils.KeepAlive(mDoc, mRenderOpts.AutoRotate);
            }
            set {
                mRenderOpts.AutoRotate = value;
                GC.KeepAlive(mDoc);
            }
	    }

	    /// <summary>
	    /// Number of strips to generate when writing a tiff file.
	    /// </summary>
	    [Category("Settings")]
	    [Description("Number of strips to generate when writing a tiff file.")]
	    public virtual int NumTiffStrips {
	    	get {
	    		return XUtils.KeepAlive(mDoc, mRenderOpts.NumTiffStrips);
	    	}
	    	set {
	    		mRenderOpts.NumTiffStrips = value;
	    		GC.KeepAlive(mDoc);
	    	}
	    }
	    
        /// <summary>
        /// The log for the last render.
        /// </summary>
        [Category("Settings")]
        [Description("The log for the last render.")]
        public virtual string Log {
            get {
                return XUtils.KeepAlive(mDoc, mRenderOpts.Log);
            }
        }

        /// <summary>
        /// Renders and saves the current area of the current page as data.
        /// </summary>
        [Category("Operation")]
        [Description("Renders and saves the current area of the current page as data.")]
        public virtual byte[] GetData(string name) {
            // Rendering uses the document's current page and area, so set those on the Doc before
            // calling.
            byte[] data = XUtils.RenderGetData(mDoc.mDoc, name);
            GC.KeepAlive(mDoc);
            return data;
        }

        /// <summary>
        /// Renders and saves the current area of the current page to a Bitmap.
        /// </summary>
        [Category("Operation")]
        [Description("Renders and saves the current area of the current page to a Bitmap.")]
        public virtual Bitmap GetBitmap() {
            Bitmap bmp = XUtils.RenderGetBitmap(mDoc.mDoc);
            GC.KeepAlive(mDoc);
            return bmp;
        }

        /// <summary>
        /// Renders and saves the current area of the current page as a file.
        /// </summary>
        [Category("Operation")]
        [Description("Renders and saves the current area of the current page as a file.")]
        public virtual void Save(string path) {
            // False is passed for the last argument, as in the stream overload.
            XUtils.RenderSave(mDoc.mDoc, path, false);
            GC.KeepAlive(mDoc);
        }
        /// <summary>
        /// Renders and saves the current area of the current page to a stream.
        /// </summary>
        [Category("Operation")]
        [Description("Renders and saves the current area of the current page to a stream.")]
        public virtual void Save(string name, Stream stream) {
            XUtils.RenderSave(mDoc.mDoc, name, stream, false);
            GC.KeepAlive(mDoc);
        }

		/// <summary>
		/// Compression Enumeration.
		/// </summary>
		public enum Compression {
			/// <summary>
			/// No compression.
			/// </summary>
			None = 0,
			/// <summary>
			/// CCITT Group 3 compression.
			/// </summary>
			G3 = 3,
			/// <summary>
			/// CCITT Group 4 compression.
			/// </summary>
			G4 = 4,
			/// <summary>
			/// LZW compression.
			/// </summary>
			LZW = 5,
			/// <summary>
			/// Adobe Flate compression.
			/// </summary>
			AdobeFlate = 8,
			/// <summary>
			/// Flate compression.
			/// </summary>
			Flate = 32946,
			/// <summary>
			/// PackBits compression.
			/// </summary>
			PackBits = 32773
		}


		/// <summary>
		/// The render options are fetched once and cached here. They stay tied to this document's
		/// native object for the wrapper's lifetime.
		/// </summary>
		internal XRendering(Doc inDoc) {
			mDoc = inDoc;
			mRenderOpts = mDoc.mDoc.RenderOpts;
			GC.KeepAlive(mDoc);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private NRenderOpts mRenderOpts;
	}
}
