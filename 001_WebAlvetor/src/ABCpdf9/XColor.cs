/*
 * Wraps a native color handle and exposes its gray, RGB, CMYK and alpha channels, clamping values
 * on the way in through the channel properties. Every setter ends in OnChanged, which rebuilds the
 * XColorComponents mirror of the raw components and then calls the one change handler an owner may
 * register. A color made by the internal constructor with an owner leaves its handle to that
 * owner, while a color made by the public constructor or by Clone deletes its handle on Dispose.
 * GC.KeepAlive follows each native call so this object cannot be finalized, and its handle freed,
 * while the call is still running.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

#endregion

namespace WebAlvetor.ABCpdf9 {
	/// <summary>
	/// XColor Class.
	/// </summary>
	[ CategoryAttribute( "Component" ), DescriptionAttribute( "XColor Class." ) ]
	public class XColor : IDisposable, IEquatable<XColor>, IComparable<XColor> {
		#region Constructor etc

		/// <summary>
		/// Native color handle; Dispose deletes it only when mOwner is null.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] internal NColor mColor;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private object mOwner;
		/// <summary>
		/// Only one handler is held at a time, and it is called with mObserver as its second
		/// argument.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private OnChangedHandler mOnChangeHandler;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private object mObserver;
		/// <summary>
		/// List mirror of the native components, rebuilt by OnChanged(true) and writing its own
		/// edits back into the native color.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private XColorComponents mComponents;
		/// <summary>
		/// Wraps an existing handle; a non-null owner means this object never deletes it.
		/// </summary>
		internal XColor(NColor color, object inOwner) {
			mColor = color;
			mOwner = inOwner;
			// Built after mColor is assigned because the constructor's Refresh reads the component
			// count from the handle.
			mComponents = new XColorComponents(this);
		}

		/// <summary>XColor constructor.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("XColor constructor.")]
		public XColor() {
			mColor = NColor.New();
      // A null handle from NColor.New is reported as out of memory.
      if (mColor.IsNull) throw PDFException.Create(Msg.OUT_OF_MEMORY);
			mOwner = null;
			mComponents = new XColorComponents(this);
		}
		/// <summary>
		/// Shared by every instance for SetRandom.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private static Random mRandom = new Random();
    /// <summary>Creates a deep copy of the current XColor.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Creates a deep copy of the current XColor.")]
    public XColor Clone()
    {
      // The copy has no owner, so it deletes its own native clone when disposed.
      return new XColor(XUtils.KeepAlive(this, mColor.Clone()), null);
    }
		/// <summary>XColor destructor.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("XColor destructor.")]
		~XColor() { Dispose(false); }
		/// <summary>Dispose of the XColor.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XColor.")]
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		/// <summary>Dispose of the XColor.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing) {
			// The handler is removed first so disposal never calls back into an observer.
			SetOnChangeHandler(null, null);
			if (!mColor.IsNull) {
				if (mOwner == null) mColor.Delete();
				// The handle is reset to its default so a second Dispose skips the delete.
				mColor = new NColor();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		#endregion

    #region Equality

    /// <summary>A string representation of the color.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the color.")]
		public override string ToString() { return String; }
		/// <summary>A string representation of the color.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the color.")]
		public virtual string String {
			get { return XUtils.KeepAlive(this, mColor.String); }
			set {
        // The native parser may leave channels outside their ranges, so each relevant channel is
        // read back and clamped through its property setter; each such setter fires its own
        // OnChanged before the final one.
        mColor.String = value;
        GC.KeepAlive(this);
        int alpha = Alpha;
        if (ClampOpacity(alpha) != alpha) Alpha = ClampOpacity(alpha);
        // Space 1 is gray, 3 is RGB and 4 is CMYK, matching SetGray, SetRgb and SetCmyk; in other
        // spaces only alpha is clamped.
        switch (ColorSpace) {
          case 1: {
            int gray = Gray;
            if (ClampOpacity(gray) != gray) Gray = ClampOpacity(gray); 
            break;
					}
          case 3: {
            int red = Red;
            if (ClampOpacity(red) != red) Red = ClampOpacity(red);
            int green = Green;
            if (ClampOpacity(green) != green) Green = ClampOpacity(green);
            int blue = Blue;
            if (ClampOpacity(blue) != blue) Blue = ClampOpacity(blue);
            break;
          }
          case 4: {
            int cyan = Cyan;
            if (ClampRecipAlpha(cyan) != cyan) Cyan = ClampRecipAlpha(cyan);
            int magenta = Magenta;
            if (ClampRecipAlpha(magenta) != magenta) Magenta = ClampRecipAlpha(magenta);
            int yellow = Yellow;
            if (ClampRecipAlpha(yellow) != yellow) Yellow = ClampRecipAlpha(yellow);
            int black = Black;
            if (ClampRecipAlpha(black) != black) Black = ClampRecipAlpha(black);
            break;
          }
        }
				OnChanged(true);
			}
		}
		/// <summary>The red intensity of the color (0 to 255).</summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The red intensity of the color (0 to 255).")]
		public virtual int Red {
			get { return XUtils.KeepAlive(this, mColor.Red); }
			set { 
				// Values are saturated to 0 to 255, so 300 is stored as 255.
				mColor.Red = ClampOpacity(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The green intensity of the color (0 to 255).</summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The green intensity of the color (0 to 255).")]
		public virtual int Green {
			get { return XUtils.KeepAlive(this, mColor.Green); }
			set { 
				mColor.Green = ClampOpacity(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The blue intensity of the color (0 to 255).</summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The blue intensity of the color (0 to 255).")]
		public virtual int Blue {
			get { return XUtils.KeepAlive(this, mColor.Blue); }
			set { 
				mColor.Blue = ClampOpacity(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The gray intensity of the color (0 to 255).</summary>
		[CategoryAttribute("Grayscale Settings"), DescriptionAttribute("The gray intensity of the color (0 to 255).")]
		public virtual int Gray {
			get { return XUtils.KeepAlive(this, mColor.Gray); }
			set { 
				mColor.Gray = ClampOpacity(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The cyan intensity of the color (0 to 100).</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan {
			get { return XUtils.KeepAlive(this, mColor.Cyan); }
			set { 
				// CMYK channels are saturated to 0 to 100, so 150 is stored as 100 and -3 as 0.
				mColor.Cyan = ClampRecipAlpha(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The magenta intensity of the color (0 to 100).</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta {
			get { return XUtils.KeepAlive(this, mColor.Magenta); }
			set { 
				mColor.Magenta = ClampRecipAlpha(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The yellow intensity of the color (0 to 100).</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow {
			get { return XUtils.KeepAlive(this, mColor.Yellow); }
			set { 
        mColor.Yellow = ClampRecipAlpha(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The black intensity of the color (0 to 100).</summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The black intensity of the color (0 to 100).")]
		public virtual int Black {
			get { return XUtils.KeepAlive(this, mColor.Black); }
			set { 
				mColor.Black = ClampRecipAlpha(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
		/// <summary>The alpha opacity of the color (0 to 255).</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha {
			get { return XUtils.KeepAlive(this, mColor.Alpha); }
			set { 
				mColor.Alpha = ClampOpacity(value);
        GC.KeepAlive(this);
				OnChanged(true); 
			}
		}
    /// <summary>
    /// Live view of the raw components; adding, removing or setting items changes the native color
    /// itself.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal virtual IList<double> Components
    {
      get { return mComponents; }
    }

		/// <summary>The native color space for the color.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The native color space for the color.")]
		public virtual int ColorSpace {
			get { return XUtils.KeepAlive(this, mColor.ColorSpace); }
			set { 
				mColor.ColorSpace = value;
        GC.KeepAlive(this);
        OnChanged(true); 
			}
		}
		/// <summary>The color as a System.Drawing.Color.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The color as a System.Drawing.Color.")]
		public virtual Color Color {
			// The channels are read through the RGB properties whatever the current ColorSpace is.
			get { return Color.FromArgb(Alpha, Red, Green, Blue); }
			// Each channel setter fires OnChanged, so one assignment notifies the handler five
			// times, the last after all four channels are set.
			set { Red = value.R; Green = value.G; Blue = value.B; Alpha = value.A; OnChanged(true);}
		}
    /// <summary>Set the color.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color.")]
    public virtual void SetColor(XColor color) {
      // The source's native state is copied into this color's own handle, so nothing is left to
      // free and an owner sees the change.
      NColor.CopyColor(mColor, color.mColor);
      GC.KeepAlive(this);
      GC.KeepAlive(color);
      OnChanged(true);
    }
    /// <summary>Set the color to a grayscale value.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a grayscale value.")]
    public virtual void SetGray(int gray) { SetGray(gray, 255); }
    /// <summary>Set the color to a transparent grayscale value.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a transparent grayscale value.")]
    public virtual void SetGray(int gray, int alpha) {
      // The native channels are written directly, bypassing the clamping done by the properties.
      mColor.ColorSpace = 1;
      mColor.Gray = gray;
      mColor.Alpha = alpha;
      GC.KeepAlive(this);
      OnChanged(true);
    }
    /// <summary>Set the color to an RGB value.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color to an RGB value.")]
    public virtual void SetRgb(int red, int green, int blue) { SetRgb(red, green, blue, 255); }
    /// <summary>Set the color to a transparent RGB value.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a transparent RGB value.")]
    public virtual void SetRgb(int red, int green, int blue, int alpha) { 
      mColor.ColorSpace = 3;
      mColor.Red = red;
      mColor.Green = green;
      mColor.Blue = blue;
      mColor.Alpha = alpha;
      GC.KeepAlive(this);
      OnChanged(true);
    }
    /// <summary>Set the color to a CMYK value.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a CMYK value.")]
    public virtual void SetCmyk(int cyan, int magenta, int yellow, int black) { SetCmyk(cyan, magenta, yellow, black, 255); }
    /// <summary>Set the color to a CMYK value.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a CMYK value.")]
    public virtual void SetCmyk(int cyan, int magenta, int yellow, int black, int alpha) { 
      mColor.ColorSpace = 4;
      mColor.Cyan = cyan;
      mColor.Magenta = magenta;
      mColor.Yellow = yellow;
      mColor.Black = black;
      mColor.Alpha = alpha;
      GC.KeepAlive(this);
      OnChanged(true);
    }
    /// <summary>Set the color to a random opaque value in the current color space.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a random opaque value in the current color space.")]
    public virtual void SetRandom() {
      // Alpha is made opaque first; random values cover each space's own range: 0 to 255 for gray
      // and RGB and 0 to 100 for CMYK.
      mColor.Alpha = 255;
      switch (ColorSpace)
      {
        case 1:
          mColor.Gray = mRandom.Next(256);
          break;
        case 3:
          mColor.Red = mRandom.Next(256);
          mColor.Green = mRandom.Next(256);
          mColor.Blue = mRandom.Next(256);
          break;
        case 4:
          mColor.Cyan = mRandom.Next(101);
          mColor.Magenta = mRandom.Next(101);
          mColor.Yellow = mRandom.Next(101);
          mColor.Black = mRandom.Next(101);
          break;
        default:
          int count = Components.Count;
          // Other spaces get each component as a multiple of 1/255 between 0 and 1, using the
          // mirror list's count.
          for (int i = 0; i < count; ++i) mColor.SetComponent(i, mRandom.Next(256) / 255.0);
          break;
      }
      GC.KeepAlive(this);
      OnChanged(true);
    }
    /// <summary>Test whether the two colors are the same.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two colors are the same.")]
    public bool Equals(XColor other)
    {
      // Compares native values rather than references; a null argument is never equal.
      bool eq = (other != null) && mColor.ValueEquals(other.mColor);
      GC.KeepAlive(this);
      GC.KeepAlive(other);
      return eq;
    }
    /// <summary>Test whether the two colors are the same.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two colors are the same.")]
    public override bool Equals(object obj)
    {
      return Equals(obj as XColor);
    }
    /// <summary>A hash code for the XColor.</summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("A hash code for the XColor.")]
    public override int GetHashCode()
    {
      // The hash is taken from the native value, so colors that Equals treats as equal get the
      // same hash.
      return XUtils.KeepAlive(this, mColor.GetValueHash());
    }
    public int CompareTo(XColor other)
    {
      // Any color sorts after null, which gives 1.
      int result = ((other == null) ? 1 : mColor.Compare(other.mColor));
      GC.KeepAlive(this);
      GC.KeepAlive(other);
      return result;
    }

    #endregion

    #region Helper methods

    private static int ClampOpacity(int a)
    {
      // This saturates to the range 0 to 255. For example, 300 gives 255 and -5 gives 0.
      return (a < 0) ? 0 : ((a > 255) ? 255 : a);
    }

    private static int ClampRecipAlpha(int a)
    {
      // For example 101 gives 100 and -1 gives 0.
      return (a < 0) ? 0 : ((a > 100) ? 100 : a);
    }

    internal int GetComponentCount()
    {
      return XUtils.KeepAlive(this, mColor.ComponentCount);
    }

    internal void SetComponentCount(int value)
    {
      mColor.ComponentCount = value;
      GC.KeepAlive(this);
      OnChanged(true);
    }

    internal double GetComponent(int index)
    {
      // The index is checked against the native component count, not the mirror list.
      if (index < 0 || index >= GetComponentCount()) throw new ArgumentOutOfRangeException(Msg.OUT_OF_RANGE);
      return XUtils.KeepAlive(this, mColor.GetComponent(index));
    }

    internal void SetComponent(int index, double value)
    {
      if (index < 0 || index >= GetComponentCount()) throw new ArgumentOutOfRangeException(Msg.OUT_OF_RANGE);
      // No OnChanged here; callers such as XColorComponents send the notification themselves.
      mColor.SetComponent(index, value);
      GC.KeepAlive(this);
    }

    #endregion

    #region Color changed 

    internal delegate void OnChangedHandler(XColor color, object observer);

    /// <summary>
    /// XColorComponents passes false so the list it is changing is not rebuilt under it.
    /// </summary>
    internal void OnChanged(bool refreshComponents) 
		{
      if (refreshComponents) mComponents.Refresh();
			if (mOnChangeHandler == null) return;
			OnChangedHandler oldHandler = mOnChangeHandler;
			try {
				// The handler is cleared while it runs, so changes it makes do not call it again;
				// the old handler is put back only if the call did not register a new one.
				mOnChangeHandler = null;
				oldHandler(this, mObserver);
			} finally {
				if (mOnChangeHandler == null) mOnChangeHandler = oldHandler;
			}
		}

		/// <summary>
		/// Replaces any earlier handler; passing null detaches it.
		/// </summary>
		internal void SetOnChangeHandler(OnChangedHandler changeHandler, object observer) {
			mOnChangeHandler = changeHandler;
			mObserver = observer;
		}

		#endregion
	}
}
