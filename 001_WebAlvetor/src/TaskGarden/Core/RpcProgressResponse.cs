/*
 * Holds a call's status plus progress bytes written on the server side, buffered in a chunk table
 * of at most 1024 slots, mostly 8160-byte arrays. Writers append under lock(this). When the table
 * is full they block on the shared RpcProgressResponseSync until a serialization pass frees space.
 * GetObjectData sends the chunks that are ready to go, and ClearSerializedProgress recycles them
 * into the sync object's pool, shifts the rest down and wakes waiting writers. The deserializing
 * constructor restores the length, flush mark and chunks on the receiving side.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Concurrent;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.TaskGarden.Core {
  [Serializable]
  internal sealed class RpcProgressResponse : RpcResponse, ISerializable {

    /// <summary>
    /// Filled chunks come first and are followed by null slots; a chunk may also be an array taken
    /// over from a writer, of any length.
    /// </summary>
    public byte[][] ProgressData;
    /// <summary>
    /// Count of valid bytes across the chunks, starting from chunk 0.
    /// </summary>
    public int ProgressLen;
    /// <summary>
    /// ProgressLen at the last FlushProgress, or -1 when no flush is pending.
    /// </summary>
    public int ProgressFlushLen;
    /// <summary>
    /// Write position as chunk index and byte offset; -1 after deserialization means
    /// UpdateProgressIndex must recompute it before writing.
    /// </summary>
    [NonSerialized]
    private int _progressIndex;
    [NonSerialized]
    private int _progressByteIndex;
    [NonSerialized]
    private RpcProgressResponseSync _progressSync;

    private const int ProgressArrLen = 8160;
    public const int ProgressMaxCount = 1024;

    public RpcProgressResponse(RpcStatus status, RpcProgressResponseSync sync) : base(status) {
      _progressSync = sync;
      ProgressFlushLen = -1;
    }

    public RpcProgressResponse(SerializationInfo info, StreamingContext context) : base(info, context) {
      ProgressLen = info.GetInt32("L");
      if (ProgressLen > 0) {
        _progressIndex = -1;
      }
      ProgressFlushLen = info.GetInt32("F");
      ProgressData = (byte[][])info.GetValue("D", typeof(byte[][]));
    }

    /// <summary>
    /// Drops what GetObjectData just sent. With 10000 bytes in two 8160-byte chunks, still in
    /// progress and no flush, one full chunk is counted: it is recycled, the second moves down, and
    /// ProgressLen becomes 1840 with the write offset at 1840.
    /// </summary>
    public override void ClearSerializedProgress() {
      if (ProgressLen <= 0) return;

      var len = -1;
      var iArr = GetProgressSerializedCount(out len);
      if (iArr <= 0) return;

      for (var i = 0; i < ProgressData.Length; i++) {
        if (ProgressData[i] == null) break;
        if (i < iArr) {
          _progressSync.RecycleArray(ProgressData[i], ProgressArrLen);
        }
        ProgressData[i] = i < ProgressData.Length - iArr
          ? ProgressData[i + iArr]
          : null;
      }

      if (len >= ProgressLen) {
        ProgressLen = 0;
      }
      else {
        ProgressLen -= len;
      }

      ProgressFlushLen = -1;
      _progressIndex = 0;
      _progressByteIndex = ProgressLen;
      _progressSync.SetSerialized();
    }

    /// <summary>
    /// Returns the number of chunks filled completely and outputs the summed lengths through the
    /// chunk that holds the last byte; 10000 bytes in 8160-byte chunks gives 1 and 16320.
    /// </summary>
    private int GetProgressIndex(out int outArrLen) {
      if (ProgressLen <= 0) {
        outArrLen = 0;
        return 0;
      }

      var trueLen = 0;
      var iArr = 0;
      while (true) {
        trueLen += ProgressData[iArr].Length;

        if (trueLen >= ProgressLen) {
          outArrLen = trueLen;
          if (trueLen <= ProgressLen) {
            return iArr + 1;
          }
          return iArr;
        }

        iArr++;
      }
    }

    /// <summary>
    /// A partly filled last chunk is included only once the call is no longer in progress or a
    /// flush mark lies inside it; otherwise the output length drops back to the full chunks.
    /// </summary>
    private int GetProgressSerializedCount(out int outArrLen) {
      var iArr = GetProgressIndex(out outArrLen);
      if (outArrLen > ProgressLen) {
        if (Status != RpcStatus.InProgress || ProgressFlushLen > outArrLen - ProgressData[iArr].Length) {
          return iArr + 1;
        }
        outArrLen = outArrLen - ProgressData[iArr].Length;
      }
      return iArr;
    }

    /// <summary>
    /// The offset inside the current chunk is its length minus the unused tail; with 10000 bytes it
    /// is 8160 - (16320 - 10000) = 1840.
    /// </summary>
    private void UpdateProgressIndex() {
      if (_progressIndex < 0) {
        int arrLen;
        _progressIndex = GetProgressIndex(out arrLen);
        _progressByteIndex = arrLen > ProgressLen ? ProgressData[_progressIndex].Length - (arrLen - ProgressLen) : 0;
      }
    }

    /// <summary>
    /// Makes room for len more bytes from the write position and returns true when writing can go
    /// on. The table grows to 4, then 16, then multiples of 64 slots up to 1024, sized to all data;
    /// 20000 bytes from position 0 fits in 4 × 8160 = 32640, so 4 slots. Once the table is at 1024
    /// slots it returns whether any slot is left, so a write fills what it can and then waits.
    /// </summary>
    private bool AllocateProgress(int len) {
      var tmpIndex = _progressIndex;

      // Common case, we already have enough space
      if (ProgressData != null) {
        if (_progressByteIndex > 0) {
          len -= ProgressData[_progressIndex].Length - _progressByteIndex;
          tmpIndex++;
        }
        if (tmpIndex < ProgressData.Length && len <= (ProgressData.Length - tmpIndex) * ProgressArrLen) {
          return true;
        }
        if (ProgressData.Length >= ProgressMaxCount) {
          return _progressIndex < ProgressData.Length;
        }
      }

      const int tier1 = 4;
      const int tier2 = 16;
      const int tier3 = 64;
      int count;

      var tmpLen = tmpIndex <= 0 ? len : (tmpIndex * ProgressArrLen) + len;
      if (tmpLen <= tier1 * ProgressArrLen) {
        count = tier1;
      }
      else if (tmpLen <= tier2 * ProgressArrLen) {
        count = tier2;
      }
      else {
        var tierLen = tier3 * ProgressArrLen;
        for (count = tier3; count < ProgressMaxCount; count += tier3) {
          if (tmpLen <= tierLen) {
            break;
          }
          tierLen += tier3 * ProgressArrLen;
        }
      }

      var arr = new byte[count][];
      if (ProgressData != null) {
        Array.Copy(ProgressData, arr, tmpIndex);
      }

      ProgressData = arr;
      return true;
    }

    /// <summary>
    /// Marks everything written so far as to be flushed; once the status has left InProgress it
    /// returns Failed.
    /// </summary>
    public RpcStatus FlushProgress() {
      lock (this) {
        if (Status != RpcStatus.InProgress) {
          return RpcStatus.Failed;
        }
        ProgressFlushLen = ProgressLen;
      }
      return RpcStatus.InProgress;
    }

    /// <summary>
    /// Copies from unmanaged memory into the chunks. If the table fills partway through, the loop
    /// waits for a serialization pass and carries on with the rest; it returns Failed once the
    /// status is no longer InProgress.
    /// </summary>
    public RpcStatus WriteProgress(IntPtr data, int len) {
      if (len <= 0) {
        return RpcStatus.InProgress;
      }

      byte[] arr;
      int amount;
      RpcStatus retVal;
      while (true) {
        lock (this) {
          if (Status != RpcStatus.InProgress) {
            retVal = RpcStatus.Failed;
            break;
          }

          UpdateProgressIndex();
          if (AllocateProgress(len)) {
            do {
              arr = ProgressData[_progressIndex];
              if (arr == null) {
                arr = _progressSync.TakeArray(ProgressArrLen);
                ProgressData[_progressIndex] = arr;
              }

              amount = arr.Length - _progressByteIndex;
              if (amount >= len) {
                System.Runtime.InteropServices.Marshal.Copy(data, arr, _progressByteIndex, len);

                ProgressLen += len;

                if (amount > len) {
                  _progressByteIndex += len;
                }
                else {
                  _progressIndex++;
                  _progressByteIndex = 0;
                }

                return Status;
              }

              System.Runtime.InteropServices.Marshal.Copy(data, arr, _progressByteIndex, amount);
              data = IntPtr.Add(data, amount);
              len -= amount;
              ProgressLen += amount;
              _progressIndex++;
              _progressByteIndex = 0;
            } while (_progressIndex < ProgressData.Length);
          }
        }

        // The wait happens outside the lock so the serializing side can take it and clear the
        // table.
        _progressSync.WaitUntilSerialized();
      }
      return retVal;
    }

    /// <summary>
    /// A whole array of at least 8160 bytes that is not already owned is stored as a chunk without
    /// copying, and owned is set to true to show it now belongs to the response. A partly filled
    /// current chunk is first trimmed to a copy of its used bytes, so the taken-over array starts a
    /// new slot.
    /// </summary>
    public RpcStatus WriteProgress(byte[] data, int i, int len, ref bool owned) {
      if (len <= 0) {
        return RpcStatus.InProgress;
      }

      byte[] arr;
      int amount;
      RpcStatus retVal;
      while (true) {
        lock (this) {
          if (Status != RpcStatus.InProgress) {
            retVal = RpcStatus.Failed;
            break;
          }

          UpdateProgressIndex();
          if (i == 0 && len == data.Length && len >= ProgressArrLen && !owned) {
            if (AllocateProgress(ProgressArrLen)) {
              if (_progressByteIndex > 0) {
                var v = new byte[_progressByteIndex];
                Array.Copy(ProgressData[_progressIndex], v, v.Length);
                ProgressData[_progressIndex] = v;
                _progressIndex++;
                _progressByteIndex = 0;
              }
              owned = true;
              ProgressData[_progressIndex] = data;
              ProgressLen += len;
              _progressIndex++;

              retVal = Status;
              break;
            }
          }
          else if (AllocateProgress(len)) {
            do {
              arr = ProgressData[_progressIndex];
              if (arr == null) {
                arr = _progressSync.TakeArray(ProgressArrLen);
                ProgressData[_progressIndex] = arr;
              }

              amount = arr.Length - _progressByteIndex;
              if (amount >= len) {
                Array.Copy(data, i, arr, _progressByteIndex, len);
                ProgressLen += len;

                if (amount > len) {
                  _progressByteIndex += len;
                }
                else {
                  _progressIndex++;
                  _progressByteIndex = 0;
                }

                return Status;
              }

              Array.Copy(data, i, arr, _progressByteIndex, amount);
              i += amount;
              len -= amount;
              ProgressLen += amount;
              _progressIndex++;
              _progressByteIndex = 0;
            } while (_progressIndex < ProgressData.Length);

            if (len <= 0) {
              retVal = Status;
              break;
            }
          }
        }

        _progressSync.WaitUntilSerialized();
      }
      return retVal;
    }

    /// <summary>
    /// Stores the data length L, the flush mark F and the chunks D. When the partial last chunk is
    /// included and has at least 1024 unused bytes, it is sent as a trimmed copy. Otherwise a
    /// shorter copy of the table is sent when 64 or more slots would go unused, and the table
    /// itself in other cases.
    /// </summary>
    [System.Security.SecurityCritical]
    override public void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);

      byte[][] copyArr = null;
      int dataLen;
      var iArr = GetProgressSerializedCount(out dataLen);

      if (iArr > 0) {
        if (dataLen >= ProgressLen) {
          if (dataLen - ProgressLen >= ProgressMaxCount) {
            copyArr = new byte[iArr][];
            var tmpArr = iArr - 1;
            Array.Copy(ProgressData, copyArr, tmpArr);
            copyArr[tmpArr] = new byte[ProgressData[tmpArr].Length - (dataLen - ProgressLen)];
            Array.Copy(ProgressData[tmpArr], copyArr[tmpArr], copyArr[tmpArr].Length);
          }
          else if (ProgressData.Length - iArr >= 64 /* tier 3 */) {
            copyArr = new byte[iArr][];
            Array.Copy(ProgressData, copyArr, iArr);
          }
          else {
            copyArr = ProgressData;
          }

          dataLen = ProgressLen;
        }
        else {
          copyArr = new byte[iArr][];
          Array.Copy(ProgressData, copyArr, iArr);
        }
      }

      info.AddValue("L", dataLen);
      info.AddValue("F", ProgressFlushLen);
      info.AddValue("D", copyArr);
    }
  }

  /// <summary>
  /// Shared by a response's writers and its serializer: the event wakes writers blocked on a full
  /// table, and the pool reuses recycled chunk arrays.
  /// </summary>
  internal sealed class RpcProgressResponseSync : IDisposable {

    private readonly ManualResetEvent _serializedEvent;
    private ConcurrentBag<byte[]> _arrayPool;

    public RpcProgressResponseSync() {
      _serializedEvent = new ManualResetEvent(false);
      _arrayPool = new ConcurrentBag<byte[]>();
    }

    public void Dispose() {
      if (_serializedEvent != null) {
        _serializedEvent.Dispose();
      }
    }

    public bool SetSerialized() {
      return _serializedEvent.Set();
    }

    /// <summary>
    /// The reset after waking means each later wait needs a new SetSerialized; a set that happens
    /// before the wait is not lost, so the wait returns at once.
    /// </summary>
    public bool WaitUntilSerialized() {
      if (!_serializedEvent.WaitOne()) {
        return false;
      }
      _serializedEvent.Reset();
      return true;
    }

    /// <summary>
    /// A pooled array is returned whatever len is asked for; RecycleArray accepts only arrays of
    /// exactly len, and both methods are called with the same chunk length.
    /// </summary>
    public byte[] TakeArray(int len) {
      if (_arrayPool.TryTake(out var v)) {
        return v;
      }
      return new byte[len];
    }

    /// <summary>
    /// Arrays of other lengths, such as ones taken over from writers, are dropped, and the pool
    /// stops growing at 1024 arrays.
    /// </summary>
    public void RecycleArray(byte[] v, int len) {
      if (v.Length != len) {
        return;
      }
      if (_arrayPool.Count >= RpcProgressResponse.ProgressMaxCount) {
        return;
      }
      _arrayPool.Add(v);
    }
  }
}
