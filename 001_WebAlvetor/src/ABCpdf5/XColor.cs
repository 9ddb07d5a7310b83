using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5 {
    /// <summary>
    /// Class for representing colors on pages and in documents.
    /// </summary>
    [Category("Component")]
	[Description("XColor Class.")]
    public class XColor : IDisposable {

		#region Implementation			
        /// <summary>
        /// Native color handle. A default value means it has been released.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NColor mColor;
        /// <summary>
        /// Non-null when the color belongs to another object. That owner then frees the native
        /// color, and writes here change the owner's color.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object mOwner;
        /// <summary>
        /// Wraps an existing native color without copying it. Only the owner may delete it.
        /// </summary>
        internal XColor(NColor color, object inOwner) {
            mColor = color; 
            mOwner = inOwner;
		}
		#endregion
		
		#region IDisposable Members

        /// <summary>
        /// XColor constructor.
        /// </summary>
        [Category("Settings")]
        [Description("XColor constructor.")]
        public XColor() {
            // A public construction always allocates a new native color owned by this instance.
            mColor = NColor.New();
            if(mColor.IsNull) {
				// Fails at construction instead of leaving an XColor with a null handle.
				throw PDFException.Create(am.bkj(1512980865));
            }
			mOwner = null;
        }

		/// <summary>
        /// XColor destructor.
        /// </summary>
        [Category("Settings")]
		[Description("XColor destructor.")]
        ~XColor() {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

		/// <summary>
		/// Dispose of the XColor.
		/// </summary>
        [Category("Settings")]
		[Description("Dispose of the XColor.")]
		public void Dispose() {
			// Take yourself off the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XColor.
		/// </summary>
        [Category("Settings")]
		[Description("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing) {
			// Clearing mColor makes repeated Dispose or a later finalizer run do nothing.
			if(!mColor.IsNull) {
				// Deleting an owned color would leave its owner holding a freed handle.
				if(mOwner == null) { // do not delete if owned by something else
					mColor.Delete();
				}
				mColor = default(NColor);
			}
			mOwner = null;
            GC.KeepAlive(this);
        }

        #endregion
    
        #region String Support
        /// <summary>
        /// A string representation of the color.
        /// </summary>
        [Category("Settings")]
        [Description("A string representation of the color.")]
        public override string ToString() {
            // Same value as the String property.
            return this.String;
        }

        /// <summary>
        /// A string representation of the color.
        /// </summary>
        [Category("Settings")]
        [Description("A string representation of the color.")]
        virtual public string String {
            get {
                return XUtils.KeepAlive(this, mColor.String);
            }
            set {
                // Parsing and channel updates are done natively. Other channel getters reflect the
                // parsed value.
                mColor.String = value;
                GC.KeepAlive(this);
            }
        }
        #endregion
		
		#region RGB Support
		/// <summary>
		/// The red intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings")]
		[Description("The red intensity of the color (0 to 255).")]
		virtual public int Red {
			get {
				return XUtils.KeepAlive(this, mColor.Red);
			}
			set {
				// RGB channels are 0 to 255. Range handling is left to the native setter.
				mColor.Red = value; 
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The green intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings")]
		[Description("The green intensity of the color (0 to 255).")]
		virtual public int Green {
			get {
				return XUtils.KeepAlive(this, mColor.Green);
			}
			set {
				mColor.Green = value; 
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The blue intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings")]
		[Description("The blue intensity of the color (0 to 255).")]
		virtual public int Blue {
			get {
				return XUtils.KeepAlive(this, mColor.Blue);
			}
			set {
				mColor.Blue = value; 
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The gray intensity of the color (0 to 255).
		/// </summary>
		[Category("Grayscale Settings")]
		[Description("The gray intensity of the color (0 to 255).")]
		virtual public int Gray {
			get {
				return XUtils.KeepAlive(this, mColor.Gray);
			}
			set {
				mColor.Gray = value; 
				GC.KeepAlive(this);
			}
		}
		#endregion
		
		#region Cmyk Support
		/// <summary>
		/// The cyan intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The cyan intensity of the color (0 to 100).")]
		virtual public int Cyan {
			get {
				return XUtils.KeepAlive(this, mColor.Cyan);
			}
			set {
				// CMYK channels are 0 to 100, not 0 to 255.
				mColor.Cyan = value; 
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The magenta intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The magenta intensity of the color (0 to 100).")]
		virtual public int Magenta {
			get {
				return XUtils.KeepAlive(this, mColor.Magenta);
			}
			set {
				mColor.Magenta = value; 
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The yellow intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The yellow intensity of the color (0 to 100).")]
		virtual public int Yellow {
			get {
				return XUtils.KeepAlive(this, mColor.Yellow);
			}
			set {
				mColor.Yellow = value; 
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The black intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings")]
		[Description("The black intensity of the color (0 to 100).")]
		virtual public int Black {
			get {
				return XUtils.KeepAlive(this, mColor.Black);
			}
			set {
				mColor.Black = value; 
				GC.KeepAlive(this);
			}
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// The alpha opacity of the color (0 to 255).
		/// </summary>
		[Category("Settings")]
		[Description("The alpha opacity of the color (0 to 255).")]
		virtual public int Alpha {
			get {
				return XUtils.KeepAlive(this, mColor.Alpha);
			}
			set {
				mColor.Alpha = value; 
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native color space for the color.
		/// </summary>
		[Category("Settings")]
		[Description("The native color space for the color.")]
		virtual public int ColorSpace {
			get {
				return XUtils.KeepAlive(this, mColor.ColorSpace);
			}
			// A plain int code passed straight to the native color.
			set {
				mColor.ColorSpace = value; 
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The color as a System.Drawing.Color.
		/// </summary>
		[Category("Settings")]
		[Description("The color as a System.Drawing.Color.")]
		virtual public System.Drawing.Color Color {
			get {
				// Alpha is not carried over, so the result is always opaque (alpha 255). FromArgb
				// throws ArgumentException if a channel falls outside 0 to 255.
				return System.Drawing.Color.FromArgb(this.Red, this.Green, this.Blue);
			}
			set {
				// Three separate native writes. The source's alpha is ignored, and this.Alpha
				// keeps its current value.
				this.Red = value.R;
				this.Green = value.G;
				this.Blue = value.B;
			}
		}
		#endregion

    }
}
