/*
 * Wraps an internal encryption-settings object and an internal image object in public classes that
 * forward property reads and writes to them. XEncryption can only be built inside the assembly
 * with an owner, and its finalizer deletes the wrapped object only when that owner is null. XImage
 * always creates and owns its image and deletes it on finalization. It turns error text returned
 * by its load calls into a PDFException and exposes its selection as a flipped XRect measured
 * against the image height.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf3
{
    ///<summary>
    ///XEncryption class.
    ///</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("XEncryption class.")]
    public class XEncryption
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        NEncryption mEncryption;
        /// <summary>
        /// Null means the finalizer deletes mEncryption. Any other value marks the object as
        /// belonging to that owner and keeps the owner reachable while this wrapper is.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        object mOwner;

        ///<exclude/>
        internal XEncryption(NEncryption inEnc, object inOwner)
        {
            // This is the only constructor, so every instance is created from inside the assembly
            // with the object and owner supplied by the caller.
            mEncryption = inEnc;
            mOwner = inOwner;
        }

        ///<summary>
        ///XEncryption destructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XEncryption destructor.")]
        ~XEncryption()
        {
            // Deletes the wrapped object only when no owner was given, then drops the reference to
            // it.
            if ((!mEncryption.IsNull && mOwner == null))
            {
                mEncryption.Delete();
                mEncryption = new NEncryption();
            }
            GC.KeepAlive(this);
        }
        
        ///<summary>
        ///The level of encryption to use.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The level of encryption to use.")]
        public virtual int Type
        {
            get
            {
                return XUtils.KeepAlive(this, mEncryption.Type);
            }
            set
            {
                // The level is stored as given; which integers are accepted is decided by the
                // wrapped object.
                mEncryption.Type = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The user password.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The user password.")]
        public virtual string Password
        {
            get
            {
                return XUtils.KeepAlive(this, mEncryption.Password);
            }
            set
            {
                // The password string passes straight through; this class does no validation.
                mEncryption.Password = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The owner password.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The owner password.")]
        public virtual string OwnerPassword
        {
            get
            {
                return XUtils.KeepAlive(this, mEncryption.OwnerPassword);
            }
            set
            {
                mEncryption.OwnerPassword = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether a user can print the document.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether a user can print the document.")]
        public virtual bool CanPrint
        {
            get
            {
                return XUtils.KeepAlive(this, mEncryption.CanPrint);
            }
            set
            {
                // Each permission flag is an independent bool forwarded to mEncryption; this class
                // does not relate the flags to each other or to Type.
                mEncryption.CanPrint = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether a user can modify the document.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether a user can modify the document.")]
        public virtual bool CanChange
        {
            get
            {
                return XUtils.KeepAlive(this, mEncryption.CanChange);
            }
            set
            {
                mEncryption.CanChange = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether a user can copy from the document.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether a user can copy from the document.")]
        public virtual bool CanCopy
        {
            get
            {
                return XUtils.KeepAlive(this, mEncryption.CanCopy);
            }
            set
            {
                mEncryption.CanCopy = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///Whether a user can edit the document.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether a user can edit the document.")]
        public virtual bool CanEdit
        {
            get
            {
                return XUtils.KeepAlive(this, mEncryption.CanEdit);
            }
            set
            {
                mEncryption.CanEdit = value;
                GC.KeepAlive(this);
            }
        }
        
		///<summary>
		///Whether a user can fill forms in the document.
		///</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms
		{
		    get
			{
		        return XUtils.KeepAlive(this, mEncryption.CanFillForms);
			}
		    set
			{
		        mEncryption.CanFillForms = value;
		        GC.KeepAlive(this);
			}
		}

		///<summary>
		///Whether a user can extract detail from the document.
		///</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract
		{
		    get
			{
		        return XUtils.KeepAlive(this, mEncryption.CanExtract);
			}
		    set
			{
		        mEncryption.CanExtract = value;
		        GC.KeepAlive(this);
			}
		}

		///<summary>
		///Whether a user can assemble the document.
		///</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can assemble the document.")]
		public virtual bool CanAssemble
		{
		    get
			{
		        return XUtils.KeepAlive(this, mEncryption.CanAssemble);
			}
		    set
			{
		        mEncryption.CanAssemble = value;
		        GC.KeepAlive(this);
			}
		}

		///<summary>
		///Whether a user can print a high resolution copy of the document.
		///</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi
		{
		    get
			{
		        return XUtils.KeepAlive(this, mEncryption.CanPrintHi);
			}
		    set
			{
		        mEncryption.CanPrintHi = value;
		        GC.KeepAlive(this);
			}
		}
	}

    ///<summary>
    ///Image class.
    ///</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("Image class.")]
    public class XImage
    {
        /// <summary>
        /// This field is internal, so other classes in the assembly can reach the wrapped image
        /// directly. It is created by the only constructor and owned by this instance.
        /// </summary>
        internal NImage mImage;

        ///<summary>
        ///Image constructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Image constructor.")]
        public XImage()
        {
            // Creates the image this instance owns; there is no owner field, so the finalizer
            // always takes responsibility for it.
            mImage = NImage.New();
        }

        ///<summary>
        ///XPoint destructor.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("XPoint destructor.")]
        ~XImage()
        {
            // There is no owner check here, unlike the other wrappers: an XImage always owns
            // mImage, so the image is deleted whenever it is still set.
            if (!mImage.IsNull)
            {
                mImage.Delete();
                mImage = new NImage();
            }
            GC.KeepAlive(this);
        }

        ///<summary>
        ///Load an image from a file.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Load an image from a file.")]
        public virtual void SetFile(string path)
        {
            string extra;
            // Errors come back through the out string rather than as an exception, and null means
            // success.
            mImage.SetFile(path, out extra);
            // Keeps this reachable through the load call, before any exception is raised.
            GC.KeepAlive(this);
            if ((extra != null))
            {
                // Any non-null error text becomes the message of the thrown PDFException.
                throw PDFException.Create(extra);
            }
        }

        ///<summary>
        ///Load an image from data.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Load an image from data.")]
        public virtual void SetData(byte[] data)
        {
            string extra;
            // data.Length is read before the call, so a null array throws NullReferenceException
            // here rather than reaching the wrapped image. The whole array is always passed.
            mImage.SetData(data, data.Length, out extra);
            GC.KeepAlive(this);
            if ((extra != null))
            {
                // Uses the same error pattern as SetFile: non-null text from the load call is
                // thrown as a PDFException.
                throw PDFException.Create(extra);
            }
        }
        
        ///<summary>
        ///The type of image.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The type of image.")]
        public virtual string Type
        {
            get
            {
                return XUtils.KeepAlive(this, mImage.Type);
            }
        }

        ///<summary>
        ///The number of frames in the image.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The number of frames in the image.")]
        public virtual int FrameCount
        {
            get
            {
                return XUtils.KeepAlive(this, mImage.FrameCount);
            }
        }

        ///<summary>
        ///The currently selected frame.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The currently selected frame.")]
        public virtual int Frame
        {
            get
            {
                return XUtils.KeepAlive(this, mImage.Frame);
            }
            set
            {
                // Changing Frame changes which frame Width, Height, HRes and VRes describe. No
                // bounds check against FrameCount happens in this class.
                mImage.Frame = value;
                GC.KeepAlive(this);
            }
        }

        ///<summary>
        ///The width of the current frame (pixels).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The width of the current frame (pixels).")]
        public virtual int Width
        {
            get
            {
                return XUtils.KeepAlive(this, mImage.Width);
            }
        }

        ///<summary>
        ///The height of the current frame (pixels).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The height of the current frame (pixels).")]
        public virtual int Height
        {
            get
            {
                return XUtils.KeepAlive(this, mImage.Height);
            }
        }

        ///<summary>
        ///The horizontal resolution of the current frame (DPI).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The horizontal resolution of the current frame (DPI).")]
        public virtual double HRes
        {
            get
            {
                return XUtils.KeepAlive(this, mImage.HRes);
            }
        }

        ///<summary>
        ///The vertical resolution of the current frame (DPI).
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The vertical resolution of the current frame (DPI).")]
        public virtual double VRes
        {
            get
            {
                return XUtils.KeepAlive(this, mImage.VRes);
            }
        }

        ///<summary>
        ///The current selection rectangle.
        ///</summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The current selection rectangle.")]
        public virtual XRect Selection
        {
            get
            {
                // Returns the selection as a flipped XRect whose container height is the image's
                // pixel Height and whose owner is this image, so the rectangle never deletes the
                // selection and keeps the image reachable. Example: with Height 600 and a
                // selection Top of 450, Rectangle reports Y 150. A new XRect is created on each
                // read.
                return new XRect(XUtils.KeepAlive(this, mImage.get_Selection()), Height, this);
            }
        }

        ///<summary>
        ///Clears the image freeing up resources.
        ///</summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Clears the image freeing up resources.")]
        public virtual void Clear()
        {
            // Delegates to the wrapped image's Clear. mImage itself stays assigned, so the
            // finalizer still deletes it later.
            mImage.Clear();
            GC.KeepAlive(this);
        }
		}
}
