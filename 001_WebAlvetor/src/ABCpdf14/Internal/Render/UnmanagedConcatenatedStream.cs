/*
 * Presents a list of PDF indirect objects as one continuous content stream, fetching each object's
 * stream data only when it is first reached and parsing one buffer at a time through the single
 * UnmanagedContentStream in _s. Positions run across all buffers, with 2 extra bytes counted at
 * each boundary between buffers. ReadOperator moves forward into the next buffer when the current
 * one ends. Operands are collected across that boundary, so each ReadOperand method checks whether
 * an operand starts before _currentStart. If it does, the method temporarily loads the earlier
 * buffer with StepBackOps, reads the operand, and restores the saved _s.DataState.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal.Render
{
    /// <summary>
    /// A ConcatenatedStream contains a list of indirect objects, each which according to the PDF specification, contains a stream or null. Some additional rules are also followed.
    /// </summary>
    internal class UnmanagedConcatenatedStream : ContentStream, IDisposable
    {
        /// <summary>
        /// Allocates one empty slot per object and fetches no stream data. _currentIndex starts at
        /// 0, meaning no buffer is loaded into _s yet.
        /// </summary>
        public UnmanagedConcatenatedStream(IndirectObject[] objList)
        {
            _list = objList;
            _guardedObjects = new DecompressedStream[objList.Length];
            _s = new UnmanagedContentStream();
        }
        /// <summary>
        /// Only disposes streams in slots below _lazyIndex. When a GetOrHasDecompressed delegate
        /// has been supplied, no slot is disposed here.
        /// </summary>
        public void Dispose()
        {
            if (_getOrHasDecompressedDelegate == null && _guardedObjects != null)
            {
                for (int i = 0; i < _lazyIndex; i++)
                    if (_guardedObjects[i] != null)
                        _guardedObjects[i].Dispose();
            }
        }

        /// <summary>
        /// When set, DataAt uses this to obtain an object's data the first time its slot is empty,
        /// instead of calling GetStreamRawData.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Func<bool?, IndirectObject, DecompressedStream, DecompressedStream> _getOrHasDecompressedDelegate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IndirectObject[] _list;
        /// <summary>
        /// Per-object cache of fetched stream data, parallel to _list. A null slot means not
        /// fetched yet or fetching failed, and LengthAt treats either case as length 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DecompressedStream[] _guardedObjects;
        /// <summary>
        /// Slots below this index have had DataAt called on them. Length, GetCurrentObject and
        /// ResetCurrent advance it, and Dispose uses it as its bound.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _lazyIndex;
        /// <summary>
        /// One past the index of the buffer currently held in _s, so 1 means _list[0] is loaded and
        /// 0 means nothing is loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _currentIndex;
        /// <summary>
        /// Sum of the sizes of all buffers before the current one, without the 2-byte separators.
        /// Operand start positions are compared against this value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long _currentStart;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private UnmanagedContentStream _s;

        /// <summary>
        /// Fetches the data of _list[index], caches it in _guardedObjects and returns its pointer.
        /// On failure it returns IntPtr.Zero and leaves the slot null.
        /// </summary>
        private IntPtr DataAt(int index)
        {
            IndirectObject obj = _list[index];
            // An empty slot means this is the first fetch. Only a first fetch goes through the
            // delegate and may report a failure.
            bool forChange = _guardedObjects[index] == null;
            DecompressedStream ret = _getOrHasDecompressedDelegate == null || !forChange ? obj.GetStreamRawData(true) : _getOrHasDecompressedDelegate(true, obj, null);
            if (ret == null)
            {
                // The failure is reported only when the slot was empty, so a failed object is not
                // reported again on a repeated call through this branch.
                if (_validator != null && forChange) _validator.ReportStreamRawDataFailure(obj);
                return IntPtr.Zero;
            }
            _guardedObjects[index] = ret;
            return ret.Data;
        }
        /// <summary>
        /// Size of the cached data, or 0 when the slot was never filled or the fetch failed.
        /// </summary>
        private uint LengthAt(int index)
        {
            DecompressedStream stream = _guardedObjects[index];
            return stream == null ? 0 : stream.Size;
        }

        /// <summary>
        /// Keeps the inner parser's validator in step with this stream's validator.
        /// </summary>
        public override PdfValidator Validator { get { return base.Validator; } set { _s.Validator = value; base.Validator = value; } }
        public virtual Func<bool?, IndirectObject, DecompressedStream, DecompressedStream> GetOrHasDecompressed { get { return _getOrHasDecompressedDelegate; } set { _getOrHasDecompressedDelegate = value; } }

        /// <summary>
        /// Forces every object to be fetched so that all sizes are known.
        /// </summary>
        public override long Length
        {
            get
            {
                if (_list.Length == 0) return 0;
                while (_lazyIndex < _guardedObjects.Length) { DataAt(_lazyIndex); _lazyIndex++; }
                long ret = LengthAt(0);
                // Each buffer after the first adds 2 for its separator. For example, sizes 10, 20
                // and 5 give 10 + 22 + 7 = 39.
                for (int i = 1; i < _guardedObjects.Length; i++)
                    ret += 2 + LengthAt(i);
                return ret;
            }
        }
        /// <summary>
        /// Adds 2 for each boundary already crossed, matching Length. For example, with the first
        /// buffer of size 10 done and 3 bytes into the second (_currentIndex 2, _currentStart 10),
        /// the result is 10 + 3 + 2 = 15.
        /// </summary>
        public override long Position { get { return _currentStart + _s.Position + 2 * Math.Max(0, _currentIndex - 1); } }
        public override int OperandCount { get { return _s.OperandCount; } }

        /// <summary>
        /// Index of the buffer held in _s, or 0 when nothing has been loaded.
        /// </summary>
        protected int CurrentObjectIndex { get { return _currentIndex > 1 ? _currentIndex - 1 : 0; } }

        public override void SeekToBegin()
        {
            // While still in the first buffer (or none), rewinding _s is enough.
            if (_currentIndex <= 1)
            {
                _s.SeekToBegin();
                return;
            }
            // Past the first buffer, everything is cleared so that reading starts over.
            // _guardedObjects and _lazyIndex are kept, so data already fetched is not fetched
            // again.
            _s.Reset(IntPtr.Zero, 0, 0);
            _currentIndex = 0;
            _currentStart = 0;
        }
        /// <summary>
        /// Returns the object behind the current buffer, using the first object when none is loaded
        /// yet. outPos is the offset within that buffer and outLength is its size. An empty list
        /// gives null and 0.
        /// </summary>
        public override IndirectObject GetCurrentObject(out long outPos, out long outLength)
        {
            outPos = _s.Position;
            if (_list.Length == 0) { outLength = 0; return null; }
            int currentIndex = Math.Max(1, _currentIndex);
            while (_lazyIndex < currentIndex) { DataAt(_lazyIndex); _lazyIndex++; }
            outLength = LengthAt(currentIndex - 1);
            return _list[currentIndex - 1];
        }
        /// <summary>
        /// Returns an error text when the position cannot be passed as a uint, and null otherwise.
        /// When the page reports success, it moves this stream to the buffer and offset the page
        /// returns.
        /// </summary>
        private string ReadDictAtomOnBI(Page page, out DictAtom outDict)
        {
            // Starts 2 bytes before the current position.
            long pos = Position - 2;
            if (pos > uint.MaxValue || pos < 0) { outDict = null; return "DictAtom could not be read as the position was outside of the valid range."; }
            int newIndex;
            uint newStart = (uint)pos;
            if (page.ReadDictAtom(_validator, _list, ref newStart, out outDict, out newIndex) == null)
                ResetCurrent(newIndex, newStart);
            return null;
        }
        /// <summary>
        /// Same position handling as ReadDictAtomOnBI, but starting at Position itself. Afterwards
        /// it skips to the end of the inline image, moving into later buffers until SeekToEI
        /// succeeds or no buffers remain.
        /// </summary>
        public override string ReadPixMapOnBI(Page page, bool skipOnly, out PixMap outPixMap)
        {
            long pos = Position;
            if (pos > uint.MaxValue || pos < 0) { outPixMap = null; return "PixMap could not be read as the position was outside of the valid range."; }
            int newIndex;
            uint newStart = (uint)pos;
            if (page.ReadPixMapOnProcessBI(_validator, false, skipOnly, _list, ref newStart, out outPixMap, out newIndex) == null)
                ResetCurrent(newIndex, newStart);
            while (_s.SeekToEI() == false && _currentIndex < _list.Length) { MoveNext(); }
            return null;
        }
        /// <summary>
        /// Reads an inline image dictionary through the page, then skips forward to its end in the
        /// same way as ReadPixMapOnBI.
        /// </summary>
        public override string ReadDictOnBI(Page page, out DictAtom outDict)
        {
            long pos = Position;
            if (pos > uint.MaxValue || pos < 0) { outDict = null; return "DictAtom could not be read as the position was outside of the valid range."; }
            int newIndex;
            uint newStart = (uint)pos;
            if (page.ReadDictOnProcessBI(_validator, false, _list, ref newStart, out outDict, out newIndex) == null)
                ResetCurrent(newIndex, newStart);
            while (_s.SeekToEI() == false && _currentIndex < _list.Length) { MoveNext(); }
            return null;
        }

        /// <summary>
        /// Moves reading to buffer index at offset start within that buffer.
        /// </summary>
        private void ResetCurrent(int index, uint start)
        {
            // Targets past the list, or earlier than the current buffer, are ignored.
            if (index >= _list.Length || index + 1 < _currentIndex) return;
            // index is the current buffer here, so only the offset changes, and only if it lies
            // within the buffer.
            if (index < _currentIndex) { if ((long)start <= _s.Length) _s.ResetPosition(start); return; }
            while (_lazyIndex < index) { DataAt(_lazyIndex); _lazyIndex++; }
            // Steps back to the current buffer's index so that the loop below adds its size, and
            // the size of each later buffer before the target, to _currentStart.
            _currentIndex--;
            while (_currentIndex < index)
            {
                _currentStart += LengthAt(_currentIndex);
                _currentIndex++;
            }
            IntPtr data = DataAt(_currentIndex);
            // _s now holds the target buffer. Incrementing restores the one-past meaning of
            // _currentIndex.
            _s.Reset(data, LengthAt(_currentIndex), start);
            _currentIndex++;
            if (_lazyIndex < _currentIndex) _lazyIndex = _currentIndex;
        }

        /// <summary>
        /// GetOperandInStream(1) gives the last operand before the operator. Higher numbers reach
        /// further back.
        /// </summary>
        public override bool ReadOperandDouble(out double outV)
        {
            OperandInStream op;
            if (_s.GetOperandInStream(1, out op) == false || op.TokenType != TokenType.Number) { outV = 0; return false; }
            // The operand lies in the current buffer, so no switch is needed.
            if (op.Start >= _currentStart) return _s.ReadDouble(_currentStart, ref op, out outV);
            // The operand began in an earlier buffer. The parser state is saved, the earlier
            // buffer is loaded for the read, and the state is restored afterwards.
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart;
            StepBackOps(ref cs, ref op);
            bool ret = _s.ReadDouble(cs, ref op, out outV);
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Reads the earliest operand first, operand 2, then moves on to operand 1. Reading in
        /// order lets the forward StepBackOps overload cross buffer boundaries only forwards.
        /// </summary>
        public override bool ReadOperandDouble(out double outV0, out double outV1)
        {
            outV1 = 0;
            OperandInStream op;
            if (_s.GetOperandInStream(2, out op) == false || op.TokenType != TokenType.Number) { outV0 = 0; return false; }
            if (op.Start >= _currentStart)
                return ReadOps(_currentStart, ref op, out outV0, TokenType.Number, 1) && _s.ReadDouble(_currentStart, ref op, out outV1);
            UnmanagedDataState st = _s.DataState;
            // csIdx tracks which buffer _s holds while the later operands are read.
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            bool ret = ReadOps(ref cs, ref op, out outV0, TokenType.Number, 1, ref csIdx) && _s.ReadDouble(cs, ref op, out outV1);
            _s.DataState = st;
            return ret;
        }
        public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2)
        {
            outV1 = 0; outV2 = 0;
            OperandInStream op;
            if (_s.GetOperandInStream(3, out op) == false || op.TokenType != TokenType.Number) { outV0 = 0; return false; }
            if (op.Start >= _currentStart)
                return ReadOps(_currentStart, ref op, out outV0, TokenType.Number, 2) && ReadOps(_currentStart, ref op, out outV1, TokenType.Number, 1)
                    && _s.ReadDouble(_currentStart, ref op, out outV2);
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            bool ret = ReadOps(ref cs, ref op, out outV0, TokenType.Number, 2, ref csIdx) && ReadOps(ref cs, ref op, out outV1, TokenType.Number, 1, ref csIdx)
                && _s.ReadDouble(cs, ref op, out outV2);
            _s.DataState = st;
            return ret;
        }
        public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3)
        {
            outV1 = 0; outV2 = 0; outV3 = 0;
            OperandInStream op;
            if (_s.GetOperandInStream(4, out op) == false || op.TokenType != TokenType.Number) { outV0 = 0; return false; }
            if (op.Start >= _currentStart)
                return ReadOps(_currentStart, ref op, out outV0, TokenType.Number, 3) && ReadOps(_currentStart, ref op, out outV1, TokenType.Number, 2) && ReadOps(_currentStart, ref op, out outV2, TokenType.Number, 1)
                    && _s.ReadDouble(_currentStart, ref op, out outV3);
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            bool ret = ReadOps(ref cs, ref op, out outV0, TokenType.Number, 3, ref csIdx) && ReadOps(ref cs, ref op, out outV1, TokenType.Number, 2, ref csIdx) && ReadOps(ref cs, ref op, out outV2, TokenType.Number, 1, ref csIdx)
                 && _s.ReadDouble(cs, ref op, out outV3);
            _s.DataState = st;
            return ret;
        }
        public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3, out double outV4, out double outV5)
        {
            outV1 = 0; outV2 = 0; outV3 = 0; outV4 = 0; outV5 = 0;
            OperandInStream op;
            if (_s.GetOperandInStream(6, out op) == false || op.TokenType != TokenType.Number) { outV0 = 0; return false; }
            if (op.Start >= _currentStart)
                return ReadOps(_currentStart, ref op, out outV0, TokenType.Number, 5) && ReadOps(_currentStart, ref op, out outV1, TokenType.Number, 4) && ReadOps(_currentStart, ref op, out outV2, TokenType.Number, 3) && ReadOps(_currentStart, ref op, out outV3, TokenType.Number, 2) && ReadOps(_currentStart, ref op, out outV4, TokenType.Number, 1)
                    && _s.ReadDouble(_currentStart, ref op, out outV5);
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            bool ret = ReadOps(ref cs, ref op, out outV0, TokenType.Number, 5, ref csIdx) && ReadOps(ref cs, ref op, out outV1, TokenType.Number, 4, ref csIdx) && ReadOps(ref cs, ref op, out outV2, TokenType.Number, 3, ref csIdx) && ReadOps(ref cs, ref op, out outV3, TokenType.Number, 2, ref csIdx) && ReadOps(ref cs, ref op, out outV4, TokenType.Number, 1, ref csIdx)
                && _s.ReadDouble(cs, ref op, out outV5);
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Reads every collected operand as a number, earliest first.
        /// </summary>
        public override bool ReadOperandDouble(ref double[] outV)
        {
            int opCount = _s.OperandCount;
            OperandInStream op;
            if (_s.GetOperandInStream(opCount, out op) == false || op.TokenType != TokenType.Number)
                return false;
            // The caller's array is reused when it already has exactly the operand count.
            if (outV == null || outV.Length != opCount) outV = new double[opCount];
            int i;
            if (op.Start >= _currentStart)
            {
                for (i = 0; i < opCount - 1; i++)
                    if (ReadOps(_currentStart, ref op, out outV[i], TokenType.Number, opCount - 1 - i) == false)
                        return false;
                return _s.ReadDouble(_currentStart, ref op, out outV[opCount - 1]);
            }
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            for (i = 0; i < opCount - 1; i++)
                if (ReadOps(ref cs, ref op, out outV[i], TokenType.Number, opCount - 1 - i, ref csIdx) == false)
                { _s.DataState = st; return false; }
            bool ret = _s.ReadDouble(cs, ref op, out outV[opCount - 1]);
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Expects an array as operand 2 and a number as operand 1, read in that order.
        /// </summary>
        public override bool ReadOperandDoubleArray(out double[] outV0, out double outV1)
        { // looks back through stored buffers, has to accept that the arrays may start in one buffer and end in another
            outV0 = null;
            outV1 = 0;
            OperandInStream opArray;
            OperandInStream opNum;
            if (_s.GetOperandInStream(1, out opNum) == false || opNum.TokenType != TokenType.Number || _s.GetOperandInStream(2, out opArray) == false || opArray.TokenType != TokenType.Array) return false;
            List<double> arrayOut = null;
            bool overflow = false;
            if (opArray.Start >= _currentStart)
            {
                // Inside the current buffer an overflow means the array ran past the last loaded
                // data, so the read fails.
                if (_s.ReadDouble(_currentStart, ref opNum, out outV1) == false || _s.ReadDoubleArray(_currentStart, ref overflow, ref opArray, ref arrayOut) == false || overflow != false) return false;
                if (arrayOut != null) outV0 = arrayOut.ToArray();
                return true;
            }
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref opArray);
            // Each overflow means the array continues in the next buffer. That buffer is loaded
            // and reading resumes with arrayOut and opArray carried over.
            for (; ; )
            {
                if (_s.ReadDoubleArray(cs, ref overflow, ref opArray, ref arrayOut) == false) { _s.DataState = st; return false; }
                if (overflow == false) break;
                cs += LengthAt(csIdx); csIdx++;
                IntPtr data = DataAt(csIdx);
                _s.Reset(data, LengthAt(csIdx), (uint)(opArray.Start - cs));
            }
            StepBackOps(ref cs, ref opNum, ref csIdx);
            bool ret = _s.ReadDouble(cs, ref opNum, out outV1);
            if (ret && arrayOut != null) outV0 = arrayOut.ToArray();
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Reads the last operand as a name, switching buffers when it began earlier.
        /// </summary>
        public override bool ReadOperandName(out string outV)
        {
            OperandInStream op;
            if (_s.GetOperandInStream(1, out op) == false || op.TokenType != TokenType.Name) { outV = null; return false; }
            if (op.Start >= _currentStart) return _s.ReadName(_currentStart, ref op, out outV);
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart;
            StepBackOps(ref cs, ref op);
            bool ret = _s.ReadName(cs, ref op, out outV);
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Expects a name followed by a number, such as "/F1 12".
        /// </summary>
        public override bool ReadOperandNameDouble(out string outV0, out double outV1)
        {
            outV1 = 0;
            OperandInStream op;
            if (_s.GetOperandInStream(2, out op) == false || op.TokenType != TokenType.Name) { outV0 = null; return false; }
            if (op.Start >= _currentStart) // are double name in the same buffer
                return _s.ReadName(_currentStart, ref op, out outV0) && _s.GetOperandInStream(1, out op) && op.TokenType == TokenType.Number && _s.ReadDouble(_currentStart, ref op, out outV1);
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            bool ret = false;
            if (_s.ReadName(cs, ref op, out outV0) && _s.GetOperandInStream(1, out op) && op.TokenType == TokenType.Number)
            {
                StepBackOps(ref cs, ref op, ref csIdx);
                ret = _s.ReadDouble(cs, ref op, out outV1);
            }
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Reads all operands as numbers, except that a trailing name is returned separately. For
        /// example, "0.2 0.4 /P1" gives count 3 and nameIndex 2, so outV0 = {0.2, 0.4} and outV1 =
        /// "P1".
        /// </summary>
        public override bool ReadOperandDoubleOptionalName(ref double[] outV0, out string outV1)
        {
            outV1 = null;
            int nameIndex, nameCount, i;
            nameCount = _s.OperandCount;
            // No operands gives an empty array and success.
            if (nameCount <= 0)
            {
                if (outV0 == null || outV0.Length != 0) outV0 = new double[0];
                return true;
            }
            OperandInStream lastOp, op;
            if (_s.GetOperandInStream(1, out lastOp) == false || _s.GetOperandInStream(nameCount, out op) == false) return false;
            // nameIndex is the number of numeric operands.
            nameIndex = lastOp.TokenType == TokenType.Name ? nameCount - 1 : nameCount;
            if (op.Start >= _currentStart) // are double name in the same buffer
            {
                // In the same-buffer case the name is read first. In the other case it is read
                // last, after the buffer has advanced past the numbers.
                if (lastOp.TokenType == TokenType.Name && _s.ReadName(_currentStart, ref lastOp, out outV1) == false) return false;
                if (outV0 == null || outV0.Length != nameIndex) outV0 = new double[nameIndex];
                if (nameIndex <= 0) return true;
                if (op.TokenType != TokenType.Number) return false;
                for (i = 0; i < nameIndex - 1; i++)
                    if (ReadOps(_currentStart, ref op, out outV0[i], TokenType.Number, nameCount - 1 - i) == false)
                        return false;
                return _s.ReadDouble(_currentStart, ref op, out outV0[nameIndex - 1]);
            }
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            if (outV0 == null || outV0.Length != nameIndex) outV0 = new double[nameIndex];
            if (nameIndex > 0)
            {
                for (i = 0; i < nameIndex - 1; i++)
                    if (ReadOps(ref cs, ref op, out outV0[i], TokenType.Number, nameCount - 1 - i, ref csIdx) == false)
                    { _s.DataState = st; return false; }
                if (_s.ReadDouble(cs, ref op, out outV0[nameIndex - 1]) == false)
                { _s.DataState = st; return false; }
            }
            bool ret = true;
            if (lastOp.TokenType == TokenType.Name)
            {
                StepBackOps(ref cs, ref lastOp, ref csIdx);
                ret = _s.ReadName(cs, ref lastOp, out outV1);
            }
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Expects a name as operand 2, then a name or a dictionary as operand 1.
        /// </summary>
        public override bool ReadOperandNameNameOrDict(out string outV0, out string outV1, out DictAtom outV1Dict)
        { // as above, looks backwards through stored buffers
            outV1 = null;
            outV1Dict = null;
            OperandInStream op;
            if (_s.GetOperandInStream(2, out op) == false || op.TokenType != TokenType.Name) { outV0 = null; return false; }
            if (op.Start >= _currentStart)
            {
                if (_s.ReadName(_currentStart, ref op, out outV0) && _s.GetOperandInStream(1, out op))
                    return op.TokenType != TokenType.Name ? (op.TokenType == TokenType.Dictionary) && ((outV1Dict = op.Dict) != null) : _s.ReadName(_currentStart, ref op, out outV1);
                return false;
            }
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            bool ret = false;
            // A dictionary operand is held as an object in op.Dict, so only a name needs a buffer
            // switch.
            if (_s.ReadName(cs, ref op, out outV0) && _s.GetOperandInStream(1, out op))
            {
                if (op.TokenType == TokenType.Name)
                {
                    StepBackOps(ref cs, ref op, ref csIdx);
                    ret = _s.ReadName(cs, ref op, out outV1);
                }
                else ret = (outV1Dict = op.Dict) != null;
            }
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Accepts a literal or hex string of at least 2 characters, enough for its delimiters.
        /// </summary>
        public override bool ReadOperandString(out string outV)
        { // as above looks backwards through stored buffers
            OperandInStream op;
            if (_s.GetOperandInStream(1, out op) == false || op.Length < 2) { outV = null; return false; }
            if (op.Start >= _currentStart)
            {
                if (op.TokenType == TokenType.LiteralString) return _s.ReadLiteralString(_currentStart, ref op, out outV);
                if (op.TokenType == TokenType.HexString) return _s.ReadHexString(_currentStart, ref op, out outV);
                outV = null;
                return false;
            }
            if (op.TokenType != TokenType.LiteralString && op.TokenType != TokenType.HexString)
            {
                outV = null;
                return false;
            }
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart;
            StepBackOps(ref cs, ref op);
            bool ret = op.TokenType == TokenType.LiteralString ? _s.ReadLiteralString(cs, ref op, out outV) : _s.ReadHexString(cs, ref op, out outV);
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Reads a number, a second operand read as a number, and a literal or hex string, in that
        /// order.
        /// </summary>
        public override bool ReadOperandDoubleString(out double outV0, out double outV1, out string outV2)
        { // as above, looks backwards through stored buffers
            outV1 = 0; outV2 = null;
            OperandInStream op;
            if (_s.GetOperandInStream(3, out op) == false || op.TokenType != TokenType.Number) { outV0 = 0; return false; }
            if (op.Start >= _currentStart)
            {
                // The second ReadOps checks no token type, so operand 2 is read as a double
                // whatever its type, and the type of operand 1 is checked below.
                if (ReadOps(_currentStart, ref op, out outV0, TokenType.Number, 2) && ReadOps(_currentStart, ref op, out outV1, 1))
                {
                    if (op.TokenType == TokenType.LiteralString) return _s.ReadLiteralString(_currentStart, ref op, out outV2);
                    return (op.TokenType == TokenType.HexString) && _s.ReadHexString(_currentStart, ref op, out outV2);
                }
                return false;
            }
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            bool ret = ReadOps(ref cs, ref op, out outV0, TokenType.Number, 2, ref csIdx) && ReadOps(ref cs, ref op, out outV1, 1, ref csIdx)
                && (op.TokenType == TokenType.LiteralString ? _s.ReadLiteralString(cs, ref op, out outV2) : (op.TokenType == TokenType.HexString) && _s.ReadHexString(cs, ref op, out outV2));
            _s.DataState = st;
            return ret;
        }
        /// <summary>
        /// Reads a single array operand of numbers and strings, which may continue over several
        /// buffers.
        /// </summary>
        public override bool ReadOperandDoubleStringArray(out List<double> outList, out List<string> outStringList)
        { // as above,  looks backwards through stored buffers
            outList = null; outStringList = null;
            OperandInStream op;
            if (_s.GetOperandInStream(1, out op) == false || op.TokenType != TokenType.Array) return false;
            bool overflow = false;
            if (op.Start >= _currentStart)
                return _s.ReadDoubleStringArray(_currentStart, ref overflow, ref op, ref outList, ref outStringList) && overflow == false;
            UnmanagedDataState st = _s.DataState;
            long cs = _currentStart; int csIdx = StepBackOps(ref cs, ref op);
            // Loops the same way as ReadOperandDoubleArray, loading the next buffer each time
            // overflow is set.
            for (; ; )
            {
                if (_s.ReadDoubleStringArray(cs, ref overflow, ref op, ref outList, ref outStringList) == false) { _s.DataState = st; return false; }
                if (overflow == false) break;
                cs += LengthAt(csIdx); csIdx++;
                IntPtr data = DataAt(csIdx);
                _s.Reset(data, LengthAt(csIdx), (uint)(op.Start - cs));
            }
            _s.DataState = st;
            return true;
        }

        /// <summary>
        /// Collects tokens as operands until a real operator is found, and moves into the next
        /// buffer whenever the current one ends.
        /// </summary>
        public override ContentOperator ReadOperator(Page page, out string outOp)
        {
            _s.ClearOperands();
            OperatorReadState _operatorReadState = new OperatorReadState();
            for (; ; )
            {
                // Recorded per buffer so that token positions are measured in the same coordinates
                // as _currentStart.
                _operatorReadState.StreamStart = _currentStart;
                for (; ; )
                {
                    uint refValue;
                    TokenType tt = _s.ReadOperatorToken(page, out outOp, ref _operatorReadState, out refValue);
                    // At the end of a buffer with more objects left, the next buffer is loaded and
                    // scanning goes on. With _currentIndex at 0 this loads the first buffer. After
                    // the last buffer, End is converted like any other token.
                    if (tt == TokenType.End && _currentIndex < _list.Length) { MoveNext(); break; }
                    if (tt == TokenType.Error) { CheckError(ContentOperator.Error, outOp); return ContentOperator.Error; }
                    ContentOperator ret = UnmanagedContentStream.ToContentOperator(outOp, tt);
                    CheckError(ret, outOp);
                    // Anything that is not a recognised operator, including Unknown, is stored as
                    // an operand.
                    if (ret != ContentOperator.NotAnOperator && ret != ContentOperator.Unknown)
                        return ret;
                    _s.AddOperand(tt, ref _operatorReadState, refValue, null);
                }
            }
        }

        /// <summary>
        /// Reads op as a double and then replaces op with operand i, the next one toward the
        /// operator.
        /// </summary>
        private bool ReadOps(long position, ref OperandInStream op, out double outV, int i) { return _s.ReadDouble(position, ref op, out outV) && _s.GetOperandInStream(i, out op); }
        /// <summary>
        /// Also requires the newly fetched operand to have token type et.
        /// </summary>
        private bool ReadOps(long position, ref OperandInStream op, out double outV, TokenType et, int i) { return ReadOps(position, ref op, out outV, i) && op.TokenType == et; }
        /// <summary>
        /// After fetching the next operand, moves _s forward to the buffer that holds it.
        /// </summary>
        private bool ReadOps(ref long cs, ref OperandInStream op, out double outV, int i, ref int csIdx) { if (ReadOps(cs, ref op, out outV, i) == false) return false; StepBackOps(ref cs, ref op, ref csIdx); return true; }
        private bool ReadOps(ref long cs, ref OperandInStream op, out double outV, TokenType et, int i, ref int csIdx) { if (ReadOps(cs, ref op, out outV, et, i) == false) return false; StepBackOps(ref cs, ref op, ref csIdx); return true; }
        /// <summary>
        /// Walks backwards from the current buffer until cs is at or before op.Start, then loads
        /// that buffer at the operand's offset and returns its index. For example, with sizes 10
        /// and 20, the third buffer current and _currentStart 30, an operand at 5 gives cs 10 and
        /// then cs 0, so buffer 0 is loaded at offset 5.
        /// </summary>
        private int StepBackOps(ref long cs, ref OperandInStream op) { int i = _currentIndex - 1; do { cs -= LengthAt(--i); } while (op.Start < cs && i > 0); IntPtr data = DataAt(i); _s.Reset(data, LengthAt(i), (uint)(op.Start - cs)); return i; }
        /// <summary>
        /// Does nothing if op lies inside buffer csIdx. Otherwise it advances cs and csIdx until
        /// op.Start falls inside a buffer, then loads that buffer at op's offset.
        /// </summary>
        private void StepBackOps(ref long cs, ref OperandInStream op, ref int csIdx) { if (op.Start < cs + (long)(ulong)LengthAt(csIdx)) return; do { cs += LengthAt(csIdx); csIdx++; } while (op.Start >= cs + (long)(ulong)LengthAt(csIdx)); IntPtr data = DataAt(csIdx); _s.Reset(data, LengthAt(csIdx), (uint)(op.Start - cs)); }
        /// <summary>
        /// Moves reading to the start of the buffer at _currentIndex.
        /// </summary>
        private void MoveNext()
        {
            // Adds the size of the buffer just finished, without the 2-byte separator, which only
            // Position and Length count.
            _currentStart += _s.Length;
            IntPtr data = DataAt(_currentIndex);
            _s.Reset(data, LengthAt(_currentIndex), 0);
            _currentIndex++;
            if (_lazyIndex < _currentIndex) _lazyIndex = _currentIndex;
        }
    }
}
