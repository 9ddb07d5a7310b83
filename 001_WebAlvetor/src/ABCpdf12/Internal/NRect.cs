/*
 * Wraps a rectangle that lives in a native library and is reached only through an IntPtr, so the
 * managed struct keeps no coordinates of its own and every read, write and geometric operation is
 * a call into an exported C function. Each call picks one of two imports of the same entry point,
 * one from the 32-bit DLL and one from the 64-bit DLL, by testing Product.Uses32Bit at the moment
 * of the call. NRect owns its handle: New and Clone create a native object and register it with
 * ManagedInvoke.AddRef, and Delete frees it and then calls ManagedInvoke.DecRef, so each New or
 * Clone should be paired with one Delete. The nested D struct copies an NRect's handle without
 * counting a reference and sends most of its members to the NDRect_ exports declared in NativeD.
 * The == and != operators, Equals and GetHashCode compare handles, while ValueEquals, Compare and
 * GetValueHash ask the native side about the rectangle's values.
 */
namespace WebAlvetor.ABCpdf12.Internal;

  /// <summary>Represents a rectangle, often in <b>points</b>.</summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  [System.Security.SecuritySafeCritical]
  internal struct NRect: INOwnedPtr, INPtr {
    /// <summary>
    /// The handle is the struct's only state, so assigning one NRect to another copies the handle
    /// and both then name the same native object; a change through either is seen by both, and
    /// deleting through one leaves the other holding a released handle. The attribute hides the raw
    /// pointer from debugger variable windows; AddressString is the readable view.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IntPtr ptr;
    /// <summary>Internal use.</summary>
    private NRect(System.IntPtr/*!*/pointer) {
      // Only New and Clone call this constructor, so every handle they produce passes through here
      // and receives exactly one AddRef, which a later Delete balances with one DecRef.
      this.ptr = pointer;
      // Registering the handle is the only difference from the internal constructor below; if this
      // call were removed, the DecRef in Delete would have no matching AddRef.
      ManagedInvoke.AddRef(this.ptr);
    }
    /// <summary>Internal use.</summary>
    internal NRect(bool/*!*/noAddRef, System.IntPtr/*!*/pointer) {
      // The bool only selects this overload and is never read: NRect(true, p) and NRect(false, p)
      // both store p and skip ManagedInvoke.AddRef. Delete on such an NRect still issues a DecRef,
      // so whoever builds one this way must decide whether the handle is theirs to delete.
      this.ptr = pointer;
    }

    /// <summary>Check if unmanaged object holds a null pointer.</summary>
    public bool IsNull {
      get {
        // A default(NRect), or one wrapped around IntPtr.Zero, reports true. This is the only null
        // test in the struct; every other member passes the handle to native code without checking
        // it, so callers holding a value that may be default must test IsNull first.
        return this.ptr == System.IntPtr.Zero;
      }
    }

    /// <summary>Internal use.</summary>
    public string AddressString {
      get {
        // Passes only the handle value to Utilities.GetAddressString, so the result identifies
        // which native object this is rather than describing its coordinates; it makes no call
        // into the rectangle exports.
        return Utilities.GetAddressString(this.ptr);
      }
    }

    /// <summary>Internal use.</summary>
    internal System.IntPtr P {
      get {
        // Lets other internal code hand this same native object to further imports. Reading it
        // calls no AddRef, so the IntPtr obtained here must not outlive the NRect's Delete.
        return this.ptr;
      }
    }

    /// <summary>Returns true if this and obj are both NRects and represent the same unmanaged object.</summary>
    public override bool Equals(object/*!*/obj) {
      // The is test fails for null and for a boxed NRect.D, so both give false; otherwise the cast
      // unboxes and the handle comparison decides. Two clones of one source hold different handles
      // and compare unequal here even with identical coordinates, which is what ValueEquals is
      // for.
      return obj is NRect && this == (NRect)obj;
    }

    /// <summary>Returns an integer suitable for hashing; based on the location of the unmanaged object, not its value.</summary>
    public override int GetHashCode() {
      // Hashes the handle, which keeps it consistent with == and Equals: equal handles give equal
      // hashes. Rectangles with the same coordinates but different handles will usually hash
      // differently, so this hash cannot group rectangles by value; GetValueHash does that.
      return this.ptr.GetHashCode();
    }

    /// <summary>Determines whether two NRects represent the same unmanaged object.</summary>
    public static bool operator ==(NRect first, NRect second) {
      // Compares handles only and makes no native call, so it works on null values: two default
      // NRects are equal because both hold IntPtr.Zero.
      return first.ptr == second.ptr;
    }

    /// <summary>Determines whether two NRects represent different unmanaged objects.</summary>
    public static bool operator !=(NRect first, NRect second) {
      // Defined through == so the two operators can never disagree.
      return !(first == second);
    }

    /// <summary>Creates a new NRect. Call Delete() when finished.</summary>
    public static NRect New() {
      // Passing IntPtr.Zero as the source argument is what separates New from Clone, which passes
      // its own handle; both give ManagedInvoke.Data as the first argument and wrap the result
      // with the AddRef constructor. The returned handle is not checked, so a zero return yields
      // an NRect whose IsNull is true.
      return new NRect(
        Product.Uses32Bit
          ? Native.New32(ManagedInvoke.Data, System.IntPtr.Zero)
          : Native.New64(ManagedInvoke.Data, System.IntPtr.Zero));
    }

    /// <summary>Create a managed copy of this object. The copy must be deleted and is independent from the original.</summary>
    public NRect Clone() {
      // Calls the same creation import as New, but with this.ptr as the source, and wraps the new
      // handle through the AddRef constructor. The result has a handle of its own, so it compares
      // unequal to the original under == and needs its own Delete, unlike a plain struct
      // assignment, which shares one handle.
      return new NRect(
        Product.Uses32Bit
          ? Native.New32(ManagedInvoke.Data, this.ptr)
          : Native.New64(ManagedInvoke.Data, this.ptr));
    }

    /// <summary>Clean up and delete unmanaged resources.</summary>
    public void Delete() {
      // Chooses the DLL by the same flag New used, so Product.Uses32Bit must give the same answer
      // over the object's whole life; otherwise the delete would go to a DLL other than the one
      // that created the handle.
      if (Product.Uses32Bit) {
        Native.Delete32(this.ptr);
      } else {
        Native.Delete64(this.ptr);
      }
      // DecRef runs after the native delete and receives the same pointer value. The field is not
      // cleared, so this struct and any copies still report IsNull as false afterwards and must
      // not be used again.
      ManagedInvoke.DecRef(this.ptr);
    }

    /// <summary>Check if rectangles are equivalent.</summary>
    /// <returns>True if rectangles are equivalent.</returns>
    public bool ValueEquals(NRect other) {
      // Calls NRect_Compare with mode 1 and turns any nonzero result into true: a return of 0
      // gives false, while 1 or -1 both give true. Both handles must be live; neither is tested
      // for null here.
      return (Product.Uses32Bit
        ? Native.Compare32(this.ptr, other.ptr, 1)
        : Native.Compare64(this.ptr, other.ptr, 1)) != 0;
    }

    /// <summary>Compare two rectangles.</summary>
    public int Compare(NRect other) {
      // The same native comparison with mode 0, returned unchanged instead of being reduced to a
      // bool, so the meaning of the sign and size of the result is whatever NRect_Compare defines.
      return Product.Uses32Bit
        ? Native.Compare32(this.ptr, other.ptr, 0)
        : Native.Compare64(this.ptr, other.ptr, 0);
    }

    /// <summary>Returns a hash based on the value of NRect. Equivalent rectangles will return the same hash.</summary>
    public int GetValueHash() {
      // Comes from the native side, computed from the rectangle itself rather than from the handle
      // as GetHashCode is, so it is the hash to pair with ValueEquals, not with == or Equals.
      return Product.Uses32Bit
        ? Native.GetValueHash32(this.ptr)
        : Native.GetValueHash64(this.ptr);
    }


    /// <summary>Get or set a string that represents the rectangle.</summary>
    public string String {
      // The import is declared to return a BSTR; the interop marshaler copies it into a managed
      // string and frees the BSTR, so the caller receives an ordinary string and has nothing
      // native to release.
      get {
        return Product.Uses32Bit
          ? Native.GetString32(this.ptr)
          : Native.GetString64(this.ptr);
      }
      // The value is marshaled as a UTF-16 string for the length of the call only, per
      // CharSet.Unicode; a null value reaches the native function as a null pointer, and no check
      // is made here first.
      set {
        if (Product.Uses32Bit) {
          Native.SetString32(this.ptr, value);
        } else {
          Native.SetString64(this.ptr, value);
        }
      }
    }

    /// <summary>Get or set the y coordinate of the top of the rectangle.</summary>
    public double Top {
      // Each read is a separate native call with no caching, so reading all four edges this way
      // takes four calls, where NRect.D.GetSides fetches them in one.
      get {
        return Product.Uses32Bit
          ? Native.GetTop32(this.ptr)
          : Native.GetTop64(this.ptr);
      }
      // Writes go straight to the native object, and nothing on the managed side remembers the old
      // value, so the next read of any property reflects whatever the native object now holds.
      set {
        if (Product.Uses32Bit) {
          Native.SetTop32(this.ptr, value);
        } else {
          Native.SetTop64(this.ptr, value);
        }
      }
    }

    /// <summary>Get or set the x coordinate of the left of the rectangle.</summary>
    public double Left {
      // Dispatches exactly as Top does; only the export name differs.
      get {
        return Product.Uses32Bit
          ? Native.GetLeft32(this.ptr)
          : Native.GetLeft64(this.ptr);
      }
      // The double is passed through unchanged; no range check happens here, so NaN or an infinity
      // reaches native code as given.
      set {
        if (Product.Uses32Bit) {
          Native.SetLeft32(this.ptr, value);
        } else {
          Native.SetLeft64(this.ptr, value);
        }
      }
    }

    /// <summary>Get or set the y coordinate of the bottom of the rectangle.</summary>
    public double Bottom {
      // Same pattern as Top and Left: one native call per read.
      get {
        return Product.Uses32Bit
          ? Native.GetBottom32(this.ptr)
          : Native.GetBottom64(this.ptr);
      }
      // Forwarded as is, with no comparison against Top; any ordering rule between the edges is
      // left to the native object.
      set {
        if (Product.Uses32Bit) {
          Native.SetBottom32(this.ptr, value);
        } else {
          Native.SetBottom64(this.ptr, value);
        }
      }
    }

    /// <summary>Get or set the x coordinate of the right of the rectangle.</summary>
    public double Right {
      // One native call per read, as with the other edges.
      get {
        return Product.Uses32Bit
          ? Native.GetRight32(this.ptr)
          : Native.GetRight64(this.ptr);
      }
      // Forwarded unchanged; the managed side does not compare it with Left.
      set {
        if (Product.Uses32Bit) {
          Native.SetRight32(this.ptr, value);
        } else {
          Native.SetRight64(this.ptr, value);
        }
      }
    }

    /// <summary>Get or set the width of the rectangle.</summary>
    public double Width {
      // Read from the native object as a stored or native-computed value; it is not derived here
      // from Left and Right.
      get {
        return Product.Uses32Bit
          ? Native.GetWidth32(this.ptr)
          : Native.GetWidth64(this.ptr);
      }
      // Only forwards the value; which edge moves to produce the new width is decided natively.
      set {
        if (Product.Uses32Bit) {
          Native.SetWidth32(this.ptr, value);
        } else {
          Native.SetWidth64(this.ptr, value);
        }
      }
    }

    /// <summary>Get or set the height of the rectangle.</summary>
    public double Height {
      // Read from the native object, not computed here from Top and Bottom.
      get {
        return Product.Uses32Bit
          ? Native.GetHeight32(this.ptr)
          : Native.GetHeight64(this.ptr);
      }
      // Forwarded unchanged, like the Width setter; the managed code moves no edge itself.
      set {
        if (Product.Uses32Bit) {
          Native.SetHeight32(this.ptr, value);
        } else {
          Native.SetHeight64(this.ptr, value);
        }
      }
    }

    /// <summary>Set all sides together to set the rectangle.</summary>
    public void SetSides(double/*!*/left, double/*!*/top, double/*!*/right, double/*!*/bottom) {
      // Sends all four edges in one call, so the native object never holds the mixed intermediate
      // states that four separate property writes would pass through. The argument order is left,
      // top, right, bottom, the same order the import declares.
      if (Product.Uses32Bit) {
        Native.SetSides32(this.ptr, left, top, right, bottom);
      } else {
        Native.SetSides64(this.ptr, left, top, right, bottom);
      }
    }

    /// <summary>Adds the specified amounts to the edges of the rectangle.</summary>
    public void Move(double/*!*/x, double/*!*/y) {
      // Like every geometric method in this struct, it holds no arithmetic of its own: x and y are
      // handed to the export unchanged and the result exists only in the native object.
      if (Product.Uses32Bit) {
        Native.Move32(this.ptr, x, y);
      } else {
        Native.Move64(this.ptr, x, y);
      }
    }

    /// <summary>Like Move, but uses multiplies instead of adds.</summary>
    public void Magnify(double/*!*/x, double/*!*/y) {
      // Takes the same two doubles as Move and passes them unchanged; the native side does the
      // scaling.
      if (Product.Uses32Bit) {
        Native.Magnify32(this.ptr, x, y);
      } else {
        Native.Magnify64(this.ptr, x, y);
      }
    }

    /// <summary>Positions the rectangle's origin.</summary>
    public void Position(double/*!*/x, double/*!*/y) {
      // Two doubles forwarded unchanged, the same shape of call as Move and Magnify.
      if (Product.Uses32Bit) {
        Native.Position32(this.ptr, x, y);
      } else {
        Native.Position64(this.ptr, x, y);
      }
    }

    /// <summary>Adds the specified amounts to the size of the rectangle.</summary>
    public void Inset(double/*!*/x, double/*!*/y) {
      // Forwarded unchanged; the native function decides how the two amounts change the rectangle.
      if (Product.Uses32Bit) {
        Native.Inset32(this.ptr, x, y);
      } else {
        Native.Inset64(this.ptr, x, y);
      }
    }

    /// <summary>Get or set the pin value of the rectangle.</summary>
    public int Pin {
      // An int, unlike the double coordinates; its range and meaning are set by the native object,
      // and this getter adds no interpretation.
      get {
        return Product.Uses32Bit
          ? Native.GetPin32(this.ptr)
          : Native.GetPin64(this.ptr);
      }
      // Passed through as is; no value is rejected on the managed side.
      set {
        if (Product.Uses32Bit) {
          Native.SetPin32(this.ptr, value);
        } else {
          Native.SetPin64(this.ptr, value);
        }
      }
    }

    /// <summary>Resizes a rectangle about its centre point.</summary>
    public void Resize(double/*!*/x, double/*!*/y) {
      // x and y are passed unchanged; the rectangle's centre is worked out natively.
      if (Product.Uses32Bit) {
        Native.Resize32(this.ptr, x, y);
      } else {
        Native.Resize64(this.ptr, x, y);
      }
    }

    /// <summary>Resize a rectangle and position it's corner.</summary>
    public void ResizeAndPosition(double/*!*/x, double/*!*/y, double/*!*/cornerX, double/*!*/cornerY) {
      // Four doubles in the order x, y, cornerX, cornerY, matching the import. This operation is
      // on NRect only; NRect.D has no counterpart.
      if (Product.Uses32Bit) {
        Native.ResizeAndPosition32(this.ptr, x, y, cornerX, cornerY);
      } else {
        Native.ResizeAndPosition64(this.ptr, x, y, cornerX, cornerY);
      }
    }

    /// <summary>Resize rect to represent the overlap with other.</summary>
    public static void Intersect(NRect/*!*/rect, NRect/*!*/other) {
      // Static so both operands are plain arguments, and their order is kept: rect's handle goes
      // first and other's second. Because NRect values carry only a handle, passing a copy still
      // acts on the shared native object.
      if (Product.Uses32Bit) {
        Native.Intersect32(rect.ptr, other.ptr);
      } else {
        Native.Intersect64(rect.ptr, other.ptr);
      }
    }

    /// <summary>Represents a rectangle, often in <b>points</b>. Uses double precision.</summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [System.Security.SecuritySafeCritical]
    internal struct D: INPtr {
      /// <summary>
      /// A handle copied from an NRect. D has no constructor that calls AddRef and no Delete, and
      /// it implements INPtr but not INOwnedPtr, so it never owns the rectangle and stops being
      /// usable once the source NRect is deleted.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      private System.IntPtr ptr;
      /// <summary>Read an NRect.D based on an NRect.</summary>
      public D(NRect/*!*/rect) {
        // Copies only the handle, so a D made from a default NRect is null as well, and a D made
        // from an NRect copy names the same native object.
        this.ptr = rect.ptr;
      }

      /// <summary>Check if unmanaged object holds a null pointer.</summary>
      public bool IsNull {
        get {
          // The same zero test as NRect.IsNull; it stays false after the source NRect is deleted
          // because the copied handle is never updated.
          return this.ptr == System.IntPtr.Zero;
        }
      }

      /// <summary>Returns true if this and obj are both NRect.Ds and represent the same unmanaged object.</summary>
      public override bool Equals(object/*!*/obj) {
        // A boxed NRect is not an NRect.D, so passing an NRect holding the very same handle still
        // returns false.
        return obj is NRect.D && this == (D)obj;
      }

      /// <summary>Returns an integer suitable for hashing; based on the location of the unmanaged object, not its value.</summary>
      public override int GetHashCode() {
        // Gives the same value as the source NRect's GetHashCode, since both hash the same IntPtr.
        return this.ptr.GetHashCode();
      }

      /// <summary>Determines whether two NRect.Ds represent the same unmanaged object.</summary>
      public static bool operator ==(D first, D second) {
        // Handle identity: two Ds built from the same NRect, or from copies of it, compare equal.
        return first.ptr == second.ptr;
      }

      /// <summary>Determines whether two NRect.Ds represent different unmanaged objects.</summary>
      public static bool operator !=(D first, D second) {
        // Defined through == so the two can never disagree.
        return !(first == second);
      }

      /// <summary>Read or write a string that represents the rectangle.</summary>
      public string String {
        // The handle taken from an NRect is handed here to the NDRect_ export rather than the
        // NRect_ one; the BSTR return is converted and freed by the marshaler, as in NRect.String.
        get {
          return Product.Uses32Bit
            ? NativeD.GetString32(this.ptr)
            : NativeD.GetString64(this.ptr);
        }
        // UTF-16 for the length of the call; a null value goes through as a null pointer.
        set {
          if (Product.Uses32Bit) {
            NativeD.SetString32(this.ptr, value);
          } else {
            NativeD.SetString64(this.ptr, value);
          }
        }
      }

      /// <summary>Read or write the y coordinate of the top of the rectangle. Uses double precision.</summary>
      public double Top {
        // Returns a double, as NRect.Top does; the D property differs only in calling the NativeD
        // export.
        get {
          return Product.Uses32Bit
            ? NativeD.GetTop32(this.ptr)
            : NativeD.GetTop64(this.ptr);
        }
        // Forwarded unchanged to the NDRect_ setter; nothing is cached.
        set {
          if (Product.Uses32Bit) {
            NativeD.SetTop32(this.ptr, value);
          } else {
            NativeD.SetTop64(this.ptr, value);
          }
        }
      }

      /// <summary>Read or write the x coordinate of the left of the rectangle. Uses double precision.</summary>
      public double Left {
        // One native call per read, as with the other D edges.
        get {
          return Product.Uses32Bit
            ? NativeD.GetLeft32(this.ptr)
            : NativeD.GetLeft64(this.ptr);
        }
        // Forwarded unchanged; no range or ordering check here.
        set {
          if (Product.Uses32Bit) {
            NativeD.SetLeft32(this.ptr, value);
          } else {
            NativeD.SetLeft64(this.ptr, value);
          }
        }
      }

      /// <summary>Read or write the y coordinate of the bottom of the rectangle. Uses double precision.</summary>
      public double Bottom {
        // Dispatches exactly as D.Top does; only the export name differs.
        get {
          return Product.Uses32Bit
            ? NativeD.GetBottom32(this.ptr)
            : NativeD.GetBottom64(this.ptr);
        }
        // The value reaches native code as given, including NaN or infinities.
        set {
          if (Product.Uses32Bit) {
            NativeD.SetBottom32(this.ptr, value);
          } else {
            NativeD.SetBottom64(this.ptr, value);
          }
        }
      }

      /// <summary>Read or write the x coordinate of the right of the rectangle. Uses double precision.</summary>
      public double Right {
        // Same pattern as the other D edge getters.
        get {
          return Product.Uses32Bit
            ? NativeD.GetRight32(this.ptr)
            : NativeD.GetRight64(this.ptr);
        }
        // Forwarded unchanged; the managed side does not compare it with Left.
        set {
          if (Product.Uses32Bit) {
            NativeD.SetRight32(this.ptr, value);
          } else {
            NativeD.SetRight64(this.ptr, value);
          }
        }
      }

      /// <summary>Read or write the width of the rectangle. Uses double precision.</summary>
      public double Width {
        // Read from the native object, not derived here from the edges.
        get {
          return Product.Uses32Bit
            ? NativeD.GetWidth32(this.ptr)
            : NativeD.GetWidth64(this.ptr);
        }
        // Only forwards the value; which edge moves is decided natively.
        set {
          if (Product.Uses32Bit) {
            NativeD.SetWidth32(this.ptr, value);
          } else {
            NativeD.SetWidth64(this.ptr, value);
          }
        }
      }

      /// <summary>Read or write the height of the rectangle. Uses double precision.</summary>
      public double Height {
        // Read from the native object, not computed from Top and Bottom.
        get {
          return Product.Uses32Bit
            ? NativeD.GetHeight32(this.ptr)
            : NativeD.GetHeight64(this.ptr);
        }
        // Forwarded unchanged, like the Width setter.
        set {
          if (Product.Uses32Bit) {
            NativeD.SetHeight32(this.ptr, value);
          } else {
            NativeD.SetHeight64(this.ptr, value);
          }
        }
      }

      /// <summary>Get all sides together to read the rectangle. Uses double precision.</summary>
      public void GetSides(ref double/*!*/left, ref double/*!*/top, ref double/*!*/right, ref double/*!*/bottom) {
        // The four ref parameters are marshaled by reference, so the native function writes the
        // edges into the caller's variables in one call instead of four property reads. C#
        // requires ref arguments to be assigned before the call, but their incoming values are not
        // what the result depends on as far as this code shows; order is left, top, right, bottom.
        if (Product.Uses32Bit) {
          NativeD.GetSides32(this.ptr, ref left, ref top, ref right, ref bottom);
        } else {
          NativeD.GetSides64(this.ptr, ref left, ref top, ref right, ref bottom);
        }
      }

      /// <summary>Set all sides together to set the rectangle. Uses double precision.</summary>
      public void SetSides(double/*!*/left, double/*!*/top, double/*!*/right, double/*!*/bottom) {
        // All four edges in one call, in left, top, right, bottom order, so no half-updated state
        // is visible between writes.
        if (Product.Uses32Bit) {
          NativeD.SetSides32(this.ptr, left, top, right, bottom);
        } else {
          NativeD.SetSides64(this.ptr, left, top, right, bottom);
        }
      }

      /// <summary>Adds the specified amounts to the edges of the rectangle. Uses double precision.</summary>
      public void Move(double/*!*/x, double/*!*/y) {
        // The two amounts go to the NDRect_ export unchanged; the arithmetic is native.
        if (Product.Uses32Bit) {
          NativeD.Move32(this.ptr, x, y);
        } else {
          NativeD.Move64(this.ptr, x, y);
        }
      }

      /// <summary>Like Move, but uses multiplies instead of adds. Uses double precision.</summary>
      public void Magnify(double/*!*/x, double/*!*/y) {
        // Same call shape as D.Move, routed to the NDRect_Magnify export.
        if (Product.Uses32Bit) {
          NativeD.Magnify32(this.ptr, x, y);
        } else {
          NativeD.Magnify64(this.ptr, x, y);
        }
      }

      /// <summary>Positions the rectangle's origin. Uses double precision.</summary>
      public void Position(double/*!*/x, double/*!*/y) {
        // Two doubles forwarded unchanged to the NDRect_Position export.
        if (Product.Uses32Bit) {
          NativeD.Position32(this.ptr, x, y);
        } else {
          NativeD.Position64(this.ptr, x, y);
        }
      }

      /// <summary>Adds the specified amounts to the size of the rectangle. Uses double precision.</summary>
      public void Inset(double/*!*/x, double/*!*/y) {
        // Forwarded unchanged; the native side decides how the amounts change the rectangle.
        if (Product.Uses32Bit) {
          NativeD.Inset32(this.ptr, x, y);
        } else {
          NativeD.Inset64(this.ptr, x, y);
        }
      }

      /// <summary>Resizes a rectangle about its centre point. Uses double precision.</summary>
      public void Resize(double/*!*/x, double/*!*/y) {
        // x and y pass unchanged; the centre is worked out natively.
        if (Product.Uses32Bit) {
          NativeD.Resize32(this.ptr, x, y);
        } else {
          NativeD.Resize64(this.ptr, x, y);
        }
      }

      /// <summary>Resize rect to represent the overlap with other.</summary>
      public static void Intersect(D/*!*/rect, D/*!*/other) {
        // Takes two D values and sends their handles, in the order given, to the Intersect import
        // declared in Native, the same one NRect.Intersect calls.
        if (Product.Uses32Bit) {
          Native.Intersect32(rect.ptr, other.ptr);
        } else {
          Native.Intersect64(rect.ptr, other.ptr);
        }
      }
    }

    /// <summary>
    /// Holds the NRect_ exports. Each function is declared twice with identical signatures,
    /// differing only in DLL name, and the managed members call just the one that Product.Uses32Bit
    /// selects; a DllImport library loads on first call, so the unselected DLL is not touched.
    /// SuppressUnmanagedCodeSecurity lets the .NET Framework skip its unmanaged-code permission
    /// stack walk on each call.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    private static class Native {

      /// <summary>
      /// Cdecl must match how the export was built. ExactSpelling stops the runtime from trying A
      /// or W suffixed names, so the export must be named exactly as in EntryPoint. SetLastError
      /// makes the marshaler save the thread's last error after the call for
      /// Marshal.GetLastWin32Error. These settings recur on every import below.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_New", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static System.IntPtr New32(System.IntPtr/*!*/data, System.IntPtr/*!*/source);
      /// <summary>
      /// The 64-bit twin of New32; same entry point, same signature, different DLL.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_New", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static System.IntPtr New64(System.IntPtr/*!*/data, System.IntPtr/*!*/source);
      /// <summary>
      /// Takes the handle by value; it does not clear the caller's copy, which is why Delete leaves
      /// ptr unchanged.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Delete", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Delete32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Delete", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Delete64(System.IntPtr/*!*/rect);
      /// <summary>
      /// In the callers above, mode is 0 for Compare and 1 for ValueEquals; no other value is
      /// passed in the shown code.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Compare", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static int Compare32(System.IntPtr/*!*/rect, System.IntPtr/*!*/other, int/*!*/mode);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Compare", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static int Compare64(System.IntPtr/*!*/rect, System.IntPtr/*!*/other, int/*!*/mode);
      /// <summary>
      /// Returns an int that GetValueHash hands back unchanged.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_GetValueHash", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static int GetValueHash32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_GetValueHash", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static int GetValueHash64(System.IntPtr/*!*/rect);
      /// <summary>
      /// MarshalAs BStr on the return tells the marshaler to treat the result as a BSTR, copy it
      /// into a managed string and free it.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
      public extern static string/*!*/GetString32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
      public extern static string/*!*/GetString64(System.IntPtr/*!*/rect);
      /// <summary>
      /// With CharSet.Unicode the string is passed as a UTF-16 pointer valid only during the call.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetString32(System.IntPtr/*!*/rect, string/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetString64(System.IntPtr/*!*/rect, string/*!*/value);
      /// <summary>
      /// Property exports follow a get_ and put_ naming pair, one pair per managed property, each
      /// in a 32-bit and a 64-bit form.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetTop32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetTop64(System.IntPtr/*!*/rect);
      /// <summary>
      /// The put_ side takes the handle first and the new value second, as all the setters below
      /// do.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetTop32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetTop64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetLeft32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetLeft64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetLeft32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetLeft64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetBottom32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetBottom64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetBottom32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetBottom64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetRight32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetRight64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetRight32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetRight64(System.IntPtr/*!*/rect, double/*!*/value);
      /// <summary>
      /// Width and Height have their own exports; the managed code never computes them from the
      /// edges.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetWidth32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetWidth64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetWidth32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetWidth64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetHeight32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetHeight64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetHeight32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetHeight64(System.IntPtr/*!*/rect, double/*!*/value);
      /// <summary>
      /// Parameter order left, top, right, bottom must stay in step with the managed SetSides,
      /// which passes its arguments in the same order.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_SetSides", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetSides32(System.IntPtr/*!*/rect, double/*!*/left, double/*!*/top, double/*!*/right, double/*!*/bottom);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_SetSides", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetSides64(System.IntPtr/*!*/rect, double/*!*/left, double/*!*/top, double/*!*/right, double/*!*/bottom);
      /// <summary>
      /// Move, Magnify, Position, Inset and Resize all share this shape: a handle and two doubles.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Move", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Move32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Move", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Move64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Magnify", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Magnify32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Magnify", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Magnify64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Position", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Position32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Position", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Position64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Inset", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Inset32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Inset", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Inset64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      /// <summary>
      /// Pin is the only int-valued property among these imports.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_get_Pin", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static int GetPin32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_get_Pin", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static int GetPin64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_put_Pin", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetPin32(System.IntPtr/*!*/rect, int/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_put_Pin", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetPin64(System.IntPtr/*!*/rect, int/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Resize", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Resize32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Resize", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Resize64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      /// <summary>
      /// The widest signature here: a handle plus four doubles, in the order ResizeAndPosition
      /// passes them.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_ResizeAndPosition", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void ResizeAndPosition32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y, double/*!*/cornerX, double/*!*/cornerY);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_ResizeAndPosition", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void ResizeAndPosition64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y, double/*!*/cornerX, double/*!*/cornerY);
      /// <summary>
      /// Takes two handles and returns nothing; both NRect.Intersect and NRect.D.Intersect call
      /// this pair.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NRect_Intersect", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Intersect32(System.IntPtr/*!*/rect, System.IntPtr/*!*/other);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NRect_Intersect", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Intersect64(System.IntPtr/*!*/rect, System.IntPtr/*!*/other);

    }
    /// <summary>
    /// Mirror of Native for the NDRect_ exports used by NRect.D. It adds GetSides and has no New,
    /// Delete, Compare, GetValueHash, Pin, ResizeAndPosition or Intersect, so nothing routed
    /// through it can create or free a rectangle.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    private static class NativeD {
      /// <summary>
      /// Same BSTR handling as Native.GetString32: the marshaler copies and frees the returned
      /// string.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_get_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
      public extern static string/*!*/GetString32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_get_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
      public extern static string/*!*/GetString64(System.IntPtr/*!*/rect);
      /// <summary>
      /// UTF-16 string valid only for the call, as with Native.SetString32.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_put_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetString32(System.IntPtr/*!*/rect, string/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_put_String", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetString64(System.IntPtr/*!*/rect, string/*!*/value);
      /// <summary>
      /// From here the get_ and put_ pairs repeat Native's shape under the NDRect_ prefix.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_get_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetTop32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_get_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetTop64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_put_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetTop32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_put_Top", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetTop64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_get_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetLeft32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_get_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetLeft64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_put_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetLeft32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_put_Left", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetLeft64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_get_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetBottom32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_get_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetBottom64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_put_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetBottom32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_put_Bottom", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetBottom64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_get_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetRight32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_get_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetRight64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_put_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetRight32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_put_Right", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetRight64(System.IntPtr/*!*/rect, double/*!*/value);
      /// <summary>
      /// Width and Height again come from their own exports rather than from the edges.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_get_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetWidth32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_get_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetWidth64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_put_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetWidth32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_put_Width", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetWidth64(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_get_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetHeight32(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_get_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static double GetHeight64(System.IntPtr/*!*/rect);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_put_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetHeight32(System.IntPtr/*!*/rect, double/*!*/value);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_put_Height", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetHeight64(System.IntPtr/*!*/rect, double/*!*/value);
      /// <summary>
      /// The four ref doubles are passed as pointers to the caller's variables, which the native
      /// function fills in.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_GetSides", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void GetSides32(System.IntPtr/*!*/rect, ref double/*!*/left, ref double/*!*/top, ref double/*!*/right, ref double/*!*/bottom);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_GetSides", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void GetSides64(System.IntPtr/*!*/rect, ref double/*!*/left, ref double/*!*/top, ref double/*!*/right, ref double/*!*/bottom);
      /// <summary>
      /// Same left, top, right, bottom order as D.SetSides passes.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_SetSides", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetSides32(System.IntPtr/*!*/rect, double/*!*/left, double/*!*/top, double/*!*/right, double/*!*/bottom);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_SetSides", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void SetSides64(System.IntPtr/*!*/rect, double/*!*/left, double/*!*/top, double/*!*/right, double/*!*/bottom);
      /// <summary>
      /// Move, Magnify, Position, Inset and Resize keep the handle-plus-two-doubles shape seen in
      /// Native.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_Move", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Move32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_Move", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Move64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_Magnify", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Magnify32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_Magnify", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Magnify64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_Position", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Position32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_Position", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Position64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_Inset", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Inset32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_Inset", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Inset64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      /// <summary>
      /// Resize is the last NDRect_ export declared; D has no ResizeAndPosition to go with it.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint = "NDRect_Resize", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Resize32(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);
      [System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint = "NDRect_Resize", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
      public extern static void Resize64(System.IntPtr/*!*/rect, double/*!*/x, double/*!*/y);

    }
  }
