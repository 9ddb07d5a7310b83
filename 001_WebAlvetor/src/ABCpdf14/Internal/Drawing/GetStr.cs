/*
 * Feeds managed string lists to native code through a callback that asks for the strings in
 * batches. GetFuncPtr serves the UTF-16 List and GetNarrowFuncPtr the byte-span NarrowList; each
 * call pins the requested strings and writes their lengths and addresses into native arrays. End
 * must follow the native use: it keeps both delegates alive up to that point, clears the lists and
 * frees every pin.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
   internal sealed class GetStr
   {
      delegate int _Delegate(IntPtr gpString, int index, IntPtr stringBuffers, IntPtr aStringBuffers, int count);
      /// <summary>
      /// These are held in fields so that the delegates behind the function pointers handed out
      /// stay reachable while native code can still call them.
      /// </summary>
      _Delegate? _delegate;
      _Delegate? _narrowDelegate;

      /// <summary>
      /// Pin slots are reused from batch to batch; _gcHandlesCount is the highest number of slots
      /// used so far, and End frees only those.
      /// </summary>
      GCHandle[]? _gcHandles;
      int _gcHandlesCount;

      public IList<string>? List;
      public IList<ArraySpanV<byte>>? NarrowList;

      public IntPtr GetFuncPtr()
      {
         _delegate ??= _GetStringList;
         return SafeUtils.Marshal_GetFunctionPointerForDelegate(_delegate);
      }

      public IntPtr GetNarrowFuncPtr()
      {
         _narrowDelegate ??= _GetStringListNarrow;
         return SafeUtils.Marshal_GetFunctionPointerForDelegate(_narrowDelegate);
      }

      public void End()
      {
         GC.KeepAlive(_delegate);
         GC.KeepAlive(_narrowDelegate);
         List = null;
         NarrowList = null;
         if (_gcHandles is not null) {
            for (var i = 0; i < _gcHandlesCount; ++i) {
               if (_gcHandles[i].IsAllocated)
                  SafeUtils.GCHandle_Free(ref _gcHandles[i]);
            }
            _gcHandlesCount = 0;
         }
      }

      /// <summary>
      /// Writes up to count Int32 lengths into aStringBuffers and pinned addresses into
      /// stringBuffers, starting at List[index]. It returns 0 for an out-of-range index, the count
      /// for a batch that leaves strings over, and minus the count for the batch that reaches the
      /// end. Example: with 20 strings, index 0 and count 32, the count is clamped to 20 and then
      /// to 16, so it returns 16; the next call at index 16 gets 4 strings and returns -4.
      /// </summary>
      int _GetStringList(IntPtr gpString, int index, IntPtr stringBuffers, IntPtr aStringBuffers, int count)
      {
         if (index < 0 || index >= List!.Count)
            return 0;
         if (_gcHandles is null)
            _gcHandles = new GCHandle[16];
         // ensure count is valid
         if (count > List.Count - index)
            count = List.Count - index;
         if (count <= 0)
            return 0;
         // At most 16 pins exist, so one batch never exceeds 16 strings.
         if (count > _gcHandles.Length)
            count = _gcHandles.Length;
         if (_gcHandlesCount < count)
            _gcHandlesCount = count;
         // fill buffers
         var sz = Marshal.SizeOf(typeof(int));
         var x = 0;
         var wsz = Marshal.SizeOf(typeof(IntPtr));
         var wx = 0;
         for (var i = 0; i < count; ++i) {
            SafeUtils.Marshal_WriteInt32(aStringBuffers, x, List[index + i].Length);
            x += sz;
            // Refilling a slot unpins the string from the previous batch, so native code may use a
            // batch's addresses only until the next call.
            if (_gcHandles[i].IsAllocated)
               SafeUtils.GCHandle_Free(ref _gcHandles[i]);
            _gcHandles[i] = SafeUtils.GCHandle_Alloc(List[index + i], GCHandleType.Pinned);
            SafeUtils.Marshal_WriteIntPtr(stringBuffers, wx, SafeUtils.GCHandle_AddrOfPinnedObject(ref _gcHandles[i]));
            wx += wsz;
         }
         if (index + count >= List.Count)
            return -count;
         return count;
      }

      /// <summary>
      /// Uses the same batching as _GetStringList, but for byte spans: the length written is the
      /// span's Count, and the address is the pinned array shifted by the span's start offset I.
      /// </summary>
      int _GetStringListNarrow(IntPtr gpString, int index, IntPtr stringBuffers, IntPtr aStringBuffers, int count)
      {
         if (index < 0 || index >= NarrowList!.Count)
            return 0;
         if (_gcHandles is null)
            _gcHandles = new GCHandle[16];
         // ensure count is valid
         if (count > NarrowList.Count - index)
            count = NarrowList.Count - index;
         if (count <= 0)
            return 0;
         if (count > _gcHandles.Length)
            count = _gcHandles.Length;
         if (_gcHandlesCount < count)
            _gcHandlesCount = count;
         // fill buffers
         var sz = Marshal.SizeOf(typeof(int));
         var x = 0;
         var wsz = Marshal.SizeOf(typeof(IntPtr));
         var wx = 0;
         for (var i = 0; i < count; ++i) {
            var str = NarrowList[index + i];
            SafeUtils.Marshal_WriteInt32(aStringBuffers, x, str.Count);
            x += sz;
            if (_gcHandles[i].IsAllocated)
               SafeUtils.GCHandle_Free(ref _gcHandles[i]);
            _gcHandles[i] = SafeUtils.GCHandle_Alloc(str.List, GCHandleType.Pinned);
            var ptr = SafeUtils.GCHandle_AddrOfPinnedObject(ref _gcHandles[i]);
            if (str.I != 0)
               ptr = IntPtr.Add(ptr, str.I);
            SafeUtils.Marshal_WriteIntPtr(stringBuffers, wx, ptr);
            wx += wsz;
         }
         if (index + count >= NarrowList.Count)
            return -count;
         return count;
      }
   }
}
