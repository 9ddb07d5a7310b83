/*
 * Wraps native rendering objects in value-type handles around IntPtr pointers and exposes render
 * options as properties that read and write straight through to the native library. Each native
 * entry point is declared twice, once per 32-bit and 64-bit DLL, and every wrapper checks
 * Product.Uses32Bit on each call to pick one. NRender hands out an NRenderOpts for its options,
 * NRenderOpts keeps a managed MetadataState beside its handle, and NRenderRef deletes through
 * ManagedInvoke.Data. NSaveOptions has no native handle of its own: it stores some settings on an
 * NDoc by string key and keeps the rest in a managed SaveState that every copy of the struct
 * shares.
 */
namespace WebAlvetor.ABCpdf12.Internal
{
	using System;

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal partial struct NRender : INOwnedPtr, INPtr
	{
		/// <summary>
		/// Skips the runtime's unmanaged-code permission stack walk on each call into these
		/// imports, so the check is not repeated on every property read or write.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			
			/// <summary>
			/// Both declarations of a pair share one entry point name and differ only by DLL. The
			/// runtime resolves a DllImport on its first call, so a process that always takes one
			/// branch of Product.Uses32Bit only loads the matching DLL. SetLastError makes the
			/// runtime capture the Win32 error after the call.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRender_Delete", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void Delete32(System.IntPtr render);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRender_Delete", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void Delete64(System.IntPtr render);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRender_GetOptions", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern System.IntPtr GetOptions32(System.IntPtr render);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRender_GetOptions", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern System.IntPtr GetOptions64(System.IntPtr render);
			
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.IntPtr handle;
		
		/// <summary>
		/// Registers the pointer with ManagedInvoke.AddRef, even when it is zero. Delete makes the
		/// matching ManagedInvoke.DecRef call.
		/// </summary>
		internal NRender(System.IntPtr ptr)
		{
			handle = ptr;
			ManagedInvoke.AddRef(handle);
		}

		/// <summary>
		/// True only for a zero pointer. Delete does not clear the field, so a deleted wrapper
		/// still reports false here.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return handle == System.IntPtr.Zero;
			}
		}

		/// <summary>
		/// Exposes the raw pointer so other wrappers can pass it into their own native calls, as
		/// SetCropBox does with NRect.P.
		/// </summary>
		internal System.IntPtr P
		{
			get
			{
				return handle;
			}
		}
		
		public override bool Equals(object obj)
		{
			// Equality is pointer identity: two wrappers built from the same IntPtr are equal even
			// if they were created separately, and two default structs are equal because both hold
			// zero.
			return obj is NRender && this == (NRender)obj;
		}

		public override int GetHashCode()
		{
			// Hashes the pointer alone, so it stays consistent with Equals and operator==, which
			// also compare only the handle.
			return handle.GetHashCode();
		}

		public static bool operator==(NRender left, NRender right)
		{
			return left.handle == right.handle;
		}

		/// <summary>
		/// Frees the native object first, then drops the ManagedInvoke count. Because copies share
		/// the pointer and the field is left unchanged, no copy of this struct may be used after
		/// this call.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit)
			{
				NRender.Native.Delete32(this.handle);
			}
			else
			{
				NRender.Native.Delete64(this.handle);
			}
			ManagedInvoke.DecRef(handle);
		}

		public NRenderOpts Options
		{
			get
			{
				// Calls the native getter on every read and wraps the result with the two-argument
				// constructor, which skips AddRef. Each read builds a new MetadataState, so
				// metadata set through one Options value is not seen by a later read of Options.
				return new NRenderOpts(false, Product.Uses32Bit ?  NRender.Native.GetOptions32(this.handle) : NRender.Native.GetOptions64(this.handle));
			}
		}
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal partial struct NRenderOpts : INOwnedPtr, INPtr
	{
		/// <summary>
		/// Options are read and written through generic getters and setters keyed by an integer id.
		/// Each typed property below passes its XMethod id to one of these.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			
			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_Delete", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void Delete32(System.IntPtr opts);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_Delete", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void Delete64(System.IntPtr opts);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_SetDouble", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetDouble32(System.IntPtr opts, int id, double value);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_SetDouble", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetDouble64(System.IntPtr opts, int id, double value);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_SetString", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetString32(System.IntPtr opts, int id, string value);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_SetString", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetString64(System.IntPtr opts, int id, string value);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_SetInt", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetInt32(System.IntPtr opts, int id, int value);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_SetInt", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetInt64(System.IntPtr opts, int id, int value);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_GetDouble", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern double GetDouble32(System.IntPtr opts, int id);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_GetDouble", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern double GetDouble64(System.IntPtr opts, int id);

			/// <summary>
			/// The native side returns a BSTR. The marshaler copies it into a managed string and
			/// frees the BSTR, so callers never release it themselves.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_GetString", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern string GetString32(System.IntPtr opts, int id);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_GetString", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			public static extern string GetString64(System.IntPtr opts, int id);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_GetInt", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern int GetInt32(System.IntPtr opts, int id);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_GetInt", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern int GetInt64(System.IntPtr opts, int id);

			/// <summary>
			/// Takes the rectangle as a native pointer rather than by value, so the caller passes
			/// NRect.P.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NRenderOpts_SetCropBox", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetCropBox32(System.IntPtr opts, System.IntPtr rect);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NRenderOpts_SetCropBox", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void SetCropBox64(System.IntPtr opts, System.IntPtr rect);
			
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.IntPtr handle;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private MetadataState metadata;
		
		/// <summary>
		/// Creates MetadataState only for a non-zero pointer and registers the handle with
		/// ManagedInvoke.AddRef, which Delete later balances with DecRef.
		/// </summary>
		internal NRenderOpts(System.IntPtr ptr)
		{
			handle = ptr;
			metadata = handle == System.IntPtr.Zero ? null : new MetadataState();
			ManagedInvoke.AddRef(handle);
		}

		/// <summary>
		/// Same setup as the other constructor, except it does not call ManagedInvoke.AddRef.
		/// NRender.Options builds its result this way.
		/// </summary>
		internal NRenderOpts(bool owned, System.IntPtr ptr)
		{
			handle = ptr;
			metadata = handle == System.IntPtr.Zero ? null : new MetadataState();
		}

		public bool IsNull
		{
			get
			{
				return handle == System.IntPtr.Zero;
			}
		}

		internal System.IntPtr P
		{
			get
			{
				return handle;
			}
		}
		
		public override bool Equals(object obj)
		{
			return obj is NRenderOpts && this == (NRenderOpts)obj;
		}

		public override int GetHashCode()
		{
			return handle.GetHashCode();
		}

		public static bool operator==(NRenderOpts left, NRenderOpts right)
		{
			return left.handle == right.handle;
		}

		/// <summary>
		/// Frees the native options object and then drops the ManagedInvoke count. The handle and
		/// metadata fields are left as they are.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit)
			{
				NRenderOpts.Native.Delete32(this.handle);
			}
			else
			{
				NRenderOpts.Native.Delete64(this.handle);
			}
			ManagedInvoke.DecRef(handle);
		}

		private void SetValue(int id, double value)
		{
			if (Product.Uses32Bit)
			{
				NRenderOpts.Native.SetDouble32(this.handle, id, value);
			}
			else
			{
				NRenderOpts.Native.SetDouble64(this.handle, id, value);
			}
		}

		/// <summary>
		/// CharSet.Unicode marshals the string as UTF-16, and a null string reaches the native side
		/// as a null pointer.
		/// </summary>
		private void SetValue(int id, string value)
		{
			if (Product.Uses32Bit)
			{
				NRenderOpts.Native.SetString32(this.handle, id, value);
			}
			else
			{
				NRenderOpts.Native.SetString64(this.handle, id, value);
			}
		}

		private void SetValue(int id, int value)
		{
			if (Product.Uses32Bit)
			{
				NRenderOpts.Native.SetInt32(this.handle, id, value);
			}
			else
			{
				NRenderOpts.Native.SetInt64(this.handle, id, value);
			}
		}

		/// <summary>
		/// Booleans travel as integers through the int setter, with true as 1 and false as 0, so
		/// every bool property shares the native int store.
		/// </summary>
		private void SetValue(int id, bool value)
		{
			this.SetValue(id, value ? 1 : 0);
		}

		private double GetDouble(int id)
		{
			if (Product.Uses32Bit)
			{
				return NRenderOpts.Native.GetDouble32(this.handle, id);
			}
			else
			{
				return NRenderOpts.Native.GetDouble64(this.handle, id);
			}
		}

		private string GetString(int id)
		{
			if (Product.Uses32Bit)
			{
				return NRenderOpts.Native.GetString32(this.handle, id);
			}
			else
			{
				return NRenderOpts.Native.GetString64(this.handle, id);
			}
		}

		private int GetInt(int id)
		{
			if (Product.Uses32Bit)
			{
				return NRenderOpts.Native.GetInt32(this.handle, id);
			}
			else
			{
				return NRenderOpts.Native.GetInt64(this.handle, id);
			}
		}

		private bool GetBool(int id)
		{
			// Any non-zero value reads as true. For example, a stored 2 gives true, while a stored
			// 0 gives false.
			return this.GetInt(id) != 0;
		}

		/// <summary>
		/// Passes the rectangle's raw pointer, so rect must wrap a live native NRect for the
		/// duration of the call.
		/// </summary>
		public void SetCropBox(NRect rect)
		{
			if (Product.Uses32Bit)
			{
				NRenderOpts.Native.SetCropBox32(this.handle, rect.P);
			}
			else
			{
				NRenderOpts.Native.SetCropBox64(this.handle, rect.P);
			}
		}

		/// <summary>
		/// Each option property is a thin pass-through: get and set reach the native store under
		/// the same XMethod id, and nothing is cached on the managed side. A value therefore
		/// reflects whatever the native object holds at the moment of reading.
		/// </summary>
		public double MinStrokedLineWidth
		{
			get
			{
				return this.GetDouble(XMethod.MinStrokedLineWidth);
			}
			set
			{
				this.SetValue(XMethod.MinStrokedLineWidth, value);
			}
		}

		/// <summary>
		/// DotsPerInch, DotsPerInchX and DotsPerInchY use three separate ids. The managed side does
		/// not relate them to each other.
		/// </summary>
		public double DotsPerInch
		{
			get
			{
				return this.GetDouble(XMethod.DotsPerInch);
			}
			set
			{
				this.SetValue(XMethod.DotsPerInch, value);
			}
		}

		public double DotsPerInchX
		{
			get
			{
				return this.GetDouble(XMethod.DotsPerInchX);
			}
			set
			{
				this.SetValue(XMethod.DotsPerInchX, value);
			}
		}

		public double DotsPerInchY
		{
			get
			{
				return this.GetDouble(XMethod.DotsPerInchY);
			}
			set
			{
				this.SetValue(XMethod.DotsPerInchY, value);
			}
		}

		/// <summary>
		/// The property name differs from its id: it reads and writes XMethod.ColorSpace as a
		/// string.
		/// </summary>
		public string ColorSpaceString
		{
			get
			{
				return this.GetString(XMethod.ColorSpace);
			}
			set
			{
				this.SetValue(XMethod.ColorSpace, value);
			}
		}

		public int BitsPerChannel
		{
			get
			{
				return this.GetInt(XMethod.BitsPerChannel);
			}
			set
			{
				this.SetValue(XMethod.BitsPerChannel, value);
			}
		}

		public int ExtraThreads
		{
			get
			{
				return this.GetInt(XMethod.ExtraThreads);
			}
			set
			{
				this.SetValue(XMethod.ExtraThreads, value);
			}
		}

		public int PaletteSize
		{
			get
			{
				return this.GetInt(XMethod.PaletteSize);
			}
			set
			{
				this.SetValue(XMethod.PaletteSize, value);
			}
		}

		public bool AntiAliasText
		{
			get
			{
				return this.GetBool(XMethod.AntiAliasText);
			}
			set
			{
				this.SetValue(XMethod.AntiAliasText, value);
			}
		}

		public bool AntiAliasPolygons
		{
			get
			{
				return this.GetBool(XMethod.AntiAliasPolygons);
			}
			set
			{
				this.SetValue(XMethod.AntiAliasPolygons, value);
			}
		}

		public bool AntiAliasImages
		{
			get
			{
				return this.GetBool(XMethod.AntiAliasImages);
			}
			set
			{
				this.SetValue(XMethod.AntiAliasImages, value);
			}
		}

		public bool AntiAliasScene
		{
			get
			{
				return this.GetBool(XMethod.AntiAliasScene);
			}
			set
			{
				this.SetValue(XMethod.AntiAliasScene, value);
			}
		}

		/// <summary>
		/// PreserveKOpt uses its own integer id, separate from the boolean PreserveK below.
		/// </summary>
		public int PreserveKOpt
		{
			get
			{
				return this.GetInt(XMethod.PreserveKOpt);
			}
			set
			{
				this.SetValue(XMethod.PreserveKOpt, value);
			}
		}

		public bool PreserveK
		{
			get
			{
				return this.GetBool(XMethod.PreserveK);
			}
			set
			{
				this.SetValue(XMethod.PreserveK, value);
			}
		}

		public bool ResizeImages
		{
			get
			{
				return this.GetBool(XMethod.ResizeImages);
			}
			set
			{
				this.SetValue(XMethod.ResizeImages, value);
			}
		}

		/// <summary>
		/// The property name differs from its id: this reads and writes XMethod.AlphaChannel.
		/// </summary>
		public bool SaveAlpha
		{
			get
			{
				return this.GetBool(XMethod.AlphaChannel);
			}
			set
			{
				this.SetValue(XMethod.AlphaChannel, value);
			}
		}

		public int SaveQuality
		{
			get
			{
				return this.GetInt(XMethod.SaveQuality);
			}
			set
			{
				this.SetValue(XMethod.SaveQuality, value);
			}
		}

		public string IccGray
		{
			get
			{
				return this.GetString(XMethod.IccGray);
			}
			set
			{
				this.SetValue(XMethod.IccGray, value);
			}
		}

		public string IccRgb
		{
			get
			{
				return this.GetString(XMethod.IccRgb);
			}
			set
			{
				this.SetValue(XMethod.IccRgb, value);
			}
		}

		public string IccCmyk
		{
			get
			{
				return this.GetString(XMethod.IccCmyk);
			}
			set
			{
				this.SetValue(XMethod.IccCmyk, value);
			}
		}

		public string IccOutput
		{
			get
			{
				return this.GetString(XMethod.IccOutput);
			}
			set
			{
				this.SetValue(XMethod.IccOutput, value);
			}
		}

		public bool Overprint
		{
			get
			{
				return this.GetBool(XMethod.Overprint);
			}
			set
			{
				this.SetValue(XMethod.Overprint, value);
			}
		}

		public bool DrawAnnotations
		{
			get
			{
				return this.GetBool(XMethod.DrawAnnotations);
			}
			set
			{
				this.SetValue(XMethod.DrawAnnotations, value);
			}
		}

		public string NamedSeparation
		{
			get
			{
				return this.GetString(XMethod.NamedSeparation);
			}
			set
			{
				this.SetValue(XMethod.NamedSeparation, value);
			}
		}

		public string DefaultHalftone
		{
			get
			{
				return this.GetString(XMethod.DefaultHalftone);
			}
			set
			{
				this.SetValue(XMethod.DefaultHalftone, value);
			}
		}

		public bool UseEmbeddedHalftone
		{
			get
			{
				return this.GetBool(XMethod.UseEmbeddedHalftone);
			}
			set
			{
				this.SetValue(XMethod.UseEmbeddedHalftone, value);
			}
		}

		public bool AutoRotate
		{
			get
			{
				return this.GetBool(XMethod.AutoRotate);
			}
			set
			{
				this.SetValue(XMethod.AutoRotate, value);
			}
		}

		public int NumTiffStrips
		{
			get
			{
				return this.GetInt(XMethod.NumTiffStrips);
			}
			set
			{
				this.SetValue(XMethod.NumTiffStrips, value);
			}
		}

		public bool TextLayout
		{
			get
			{
				return this.GetBool(XMethod.TextLayout);
			}
			set
			{
				this.SetValue(XMethod.TextLayout, value);
			}
		}

		/// <summary>
		/// Read-only. There is no setter, so only the native side fills this value.
		/// </summary>
		public string Log
		{
			get
			{
				return this.GetString(XMethod.Log);
			}
		}

		/// <summary>
		/// Both accessors delegate to MetadataState.fki, and the getter passes this struct by
		/// value. Metadata is null for a zero handle, so on such a wrapper either accessor throws
		/// NullReferenceException.
		/// </summary>
		public System.Collections.Generic.IDictionary<string, string> Metadata
		{
			get
			{
				return metadata.fki(this);
			}
			set
			{
				metadata.fki(value);
			}
		}

		public System.Collections.Generic.IList<string> OpsToIgnore
		{
			get
			{
				// The whole list is stored natively as one string under XMethod.OpsToIgnore.
				string ops = this.GetString(XMethod.OpsToIgnore);
				if (ops != null)
				{
					// Splits on commas and returns the array as an IList, so Add and Remove on the
					// result throw NotSupportedException. For example, "a,b" gives two items, and
					// an empty string gives one empty item.
					return ops.Split(new char[]{','});
				}
				// A null native string maps to a null list rather than to an empty one.
				return null;
			}
			set
			{
				// A null list is passed on as a null string. Otherwise the items are joined into
				// one string with the separator that ae.amy returns.
				this.SetValue(XMethod.OpsToIgnore, value == null ? null : string.Join(ae.amy(-1438947899), value));
			}
		}

		public int Depth
		{
			get
			{
				return this.GetInt(XMethod.Depth);
			}
			set
			{
				this.SetValue(XMethod.Depth, value);
			}
		}

		public string Palette
		{
			get
			{
				return this.GetString(XMethod.Palette);
			}
			set
			{
				this.SetValue(XMethod.Palette, value);
			}
		}

		public string Author
		{
			get
			{
				return this.GetString(XMethod.Author);
			}
			set
			{
				this.SetValue(XMethod.Author, value);
			}
		}

		public string Title
		{
			get
			{
				return this.GetString(XMethod.Title);
			}
			set
			{
				this.SetValue(XMethod.Title, value);
			}
		}

		public string Comment
		{
			get
			{
				return this.GetString(XMethod.Comment);
			}
			set
			{
				this.SetValue(XMethod.Comment, value);
			}
		}

		public bool Interlace
		{
			get
			{
				return this.GetBool(XMethod.Interlace);
			}
			set
			{
				this.SetValue(XMethod.Interlace, value);
			}
		}

		public bool Dither
		{
			get
			{
				return this.GetBool(XMethod.Dither);
			}
			set
			{
				this.SetValue(XMethod.Dither, value);
			}
		}

		public string TransparentColor
		{
			get
			{
				return this.GetString(XMethod.TransparentColor);
			}
			set
			{
				this.SetValue(XMethod.TransparentColor, value);
			}
		}

		public string TiffCompression
		{
			get
			{
				return this.GetString(XMethod.TiffCompression);
			}
			set
			{
				this.SetValue(XMethod.TiffCompression, value);
			}
		}

		public bool Progressive
		{
			get
			{
				return this.GetBool(XMethod.Progressive);
			}
			set
			{
				this.SetValue(XMethod.Progressive, value);
			}
		}

		public double EmbedDotsPerInchX
		{
			get
			{
				return this.GetDouble(XMethod.EmbedDotsPerInchX);
			}
			set
			{
				this.SetValue(XMethod.EmbedDotsPerInchX, value);
			}
		}

		public double EmbedDotsPerInchY
		{
			get
			{
				return this.GetDouble(XMethod.EmbedDotsPerInchY);
			}
			set
			{
				this.SetValue(XMethod.EmbedDotsPerInchY, value);
			}
		}

		public string Backdrop
		{
			get
			{
				return this.GetString(XMethod.Backdrop);
			}
			set
			{
				this.SetValue(XMethod.Backdrop, value);
			}
		}

		public int RenderingIntent
		{
			get
			{
				return this.GetInt(XMethod.RenderingIntent);
			}
			set
			{
				this.SetValue(XMethod.RenderingIntent, value);
			}
		}

		public bool AllowIntentChanges
		{
			get
			{
				return this.GetBool(XMethod.AllowIntentChanges);
			}
			set
			{
				this.SetValue(XMethod.AllowIntentChanges, value);
			}
		}

		/// <summary>
		/// Hands this struct to MetadataState.fkj. Like Metadata, it throws NullReferenceException
		/// when the handle is zero, because metadata is null then.
		/// </summary>
		public void ApplyMetadata()
		{
			metadata.fkj(this);
		}
		
		private sealed partial class MetadataState
		{
			/// <summary>
			/// Field of the shared MetadataState, so it is visible to every copy of the owning
			/// NRenderOpts.
			/// </summary>
			private bool changed;
			/// <summary>
			/// Dictionary held by the shared MetadataState, reachable from any copy of the owning
			/// NRenderOpts.
			/// </summary>
			private System.Collections.Generic.IDictionary<string, string> entries;
		}
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal partial struct NRenderRef : INOwnedPtr, INPtr
	{
		/// <summary>
		/// Deletion here takes an extra pointer, ManagedInvoke.Data, besides the handle itself.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			
			[System.Runtime.InteropServices.DllImport("ABCpdf12-32.dll", EntryPoint="NThing_DeleteRenderRef", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void DeleteRenderRef32(System.IntPtr data, System.IntPtr renderRef);

			[System.Runtime.InteropServices.DllImport("ABCpdf12-64.dll", EntryPoint="NThing_DeleteRenderRef", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public static extern void DeleteRenderRef64(System.IntPtr data, System.IntPtr renderRef);
			
		}
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.IntPtr handle;
		
		/// <summary>
		/// Registers the pointer with ManagedInvoke.AddRef, even when it is zero. Delete makes the
		/// matching DecRef call.
		/// </summary>
		internal NRenderRef(System.IntPtr ptr)
		{
			handle = ptr; ManagedInvoke.AddRef(handle);
		}

		public bool IsNull
		{
			get
			{
				return handle == System.IntPtr.Zero;
			}
		}
		
		public override bool Equals(object obj)
		{
			return obj is NRenderRef && this == (NRenderRef)obj;
		}

		public override int GetHashCode()
		{
			return handle.GetHashCode();
		}

		public static bool operator==(NRenderRef left, NRenderRef right)
		{
			return left.handle == right.handle;
		}

		/// <summary>
		/// Passes ManagedInvoke.Data together with the handle to the native delete, then drops the
		/// ManagedInvoke count. The handle field is not cleared afterwards.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit)
			{
				NRenderRef.Native.DeleteRenderRef32(ManagedInvoke.Data, this.handle);
			}
			else
			{
				NRenderRef.Native.DeleteRenderRef64(ManagedInvoke.Data, this.handle);
			}
			ManagedInvoke.DecRef(handle);
		}
	}

	/// <summary>
	/// Holds no native pointer of its own. Its identity, nullness and hash all come from the
	/// wrapped NDoc.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct NSaveOptions : INPtr
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NDoc doc;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SaveState state;
		
		/// <summary>
		/// Creates SaveState only for a non-null document. Reading or writing a SaveState-backed
		/// property on a null wrapper therefore throws NullReferenceException.
		/// </summary>
		internal NSaveOptions(NDoc document)
		{
			doc = document;
			state = doc.IsNull ? null : new SaveState();
		}

		public bool IsNull
		{
			get
			{
				return doc.IsNull;
			}
		}
		
		public override bool Equals(object obj)
		{
			return obj is NSaveOptions && this == (NSaveOptions)obj;
		}

		public override int GetHashCode()
		{
			return doc.GetHashCode();
		}

		/// <summary>
		/// Compares the wrapped documents only, so two NSaveOptions built separately from the same
		/// NDoc are equal even though each has its own SaveState.
		/// </summary>
		public static bool operator==(NSaveOptions left, NSaveOptions right)
		{
			return left.doc == right.doc;
		}

		public static bool operator!=(NSaveOptions left, NSaveOptions right)
		{
			return left.doc != right.doc;
		}

		public bool Remap
		{
			get
			{
				// Reads the flag from the document under id 0 and a string key from ae.amy. The
				// getter and setter pass the same argument, so a value written is read back from
				// the same slot. The other document-backed properties below follow this pattern
				// with their own keys.
				return doc.GetInfoBool(0, ae.amy(-1438749836));
			}
			set
			{
				doc.SetInfoBool(0, ae.amy(-1438749836), value);
			}
		}

		public bool Linearize
		{
			get
			{
				return doc.GetInfoBool(0, ae.amy(-1438749853));
			}
			set
			{
				doc.SetInfoBool(0, ae.amy(-1438749853), value);
			}
		}

		public bool Incremental
		{
			get
			{
				return doc.GetInfoBool(0, ae.amy(-1438750061));
			}
			set
			{
				doc.SetInfoBool(0, ae.amy(-1438750061), value);
			}
		}

		public bool CompressObjects
		{
			get
			{
				return doc.GetInfoBool(0, ae.amy(-1438750069));
			}
			set
			{
				doc.SetInfoBool(0, ae.amy(-1438750069), value);
			}
		}

		public bool IDUpdate
		{
			get
			{
				return doc.GetInfoBool(0, ae.amy(-1438750046));
			}
			set
			{
				doc.SetInfoBool(0, ae.amy(-1438750046), value);
			}
		}

		public bool IDConstant
		{
			get
			{
				return doc.GetInfoBool(0, ae.amy(-1438749995));
			}
			set
			{
				doc.SetInfoBool(0, ae.amy(-1438749995), value);
			}
		}

		public bool IDHexadecimal
		{
			get
			{
				return doc.GetInfoBool(0, ae.amy(-1438750014));
			}
			set
			{
				doc.SetInfoBool(0, ae.amy(-1438750014), value);
			}
		}

		public string FileExtension
		{
			get
			{
				// Lives only in the shared SaveState. It is never written to the document, so it
				// is not part of the document's stored info.
				return state.fileExtension;
			}
			set
			{
				state.fileExtension = value;
			}
		}

		public string Folder
		{
			get
			{
				return state.folder;
			}
			set
			{
				state.folder = value;
			}
		}

		/// <summary>
		/// Managed-only like FileExtension, and it holds the value unchanged.
		/// </summary>
		public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics
		{
			get
			{
				return state.embeddedGraphics;
			}
			set
			{
				state.embeddedGraphics = value;
			}
		}

		public XSaveOptions.FontSubstitutionType FontSubstitution
		{
			get
			{
				return state.fontSubstitution;
			}
			set
			{
				state.fontSubstitution = value;
			}
		}

		public int SaveQuality
		{
			get
			{
				// Integer counterpart of the boolean settings above, stored on the document under
				// id 0 with its own ae.amy key through GetInfoInt and SetInfoInt.
				return doc.GetInfoInt(0, ae.amy(-1438749962));
			}
			set
			{
				doc.SetInfoInt(0, ae.amy(-1438749962), value);
			}
		}

		public IExportArgs ExportArgs
		{
			get
			{
				// Stores the reference unchanged in the shared SaveState, so the same IExportArgs
				// object is seen through every copy of this struct.
				return state.exportArgs;
			}
			set
			{
				state.exportArgs = value;
			}
		}
		
		/// <summary>
		/// Plain field bag with public fields. The properties above read and write it directly,
		/// without validation.
		/// </summary>
		private sealed class SaveState
		{
			public string fileExtension;
			public string folder;
			public XSaveOptions.EmbeddedGraphicsType embeddedGraphics;
			public XSaveOptions.FontSubstitutionType fontSubstitution;
			public IExportArgs exportArgs;
		}
		
		/// <summary>
		/// Callback contract with a single method that receives a page number as uint. The only
		/// reference to it here is the instance kept in SaveState.exportArgs.
		/// </summary>
		public interface IExportArgs
		{
			void WritePageSeparator(uint page);
		}
	}
}
