/*
 * Presents the content streams of several indirect objects as one continuous operator stream. Raw
 * data is fetched lazily, one object at a time, and loaded into a single UnmanagedContentStream
 * buffer. Global offsets are built from the running sum of earlier objects' raw lengths.
 * ReadOperator tokenizes across object boundaries and keeps the operands already collected.
 * Because of that, an operator's operands can begin in an earlier object; the ReadOperand* methods
 * then save the buffer state, reload the earlier object (or walk forward through several), read
 * the values, and restore the state so tokenizing continues where it stopped.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.MineVio12.Atoms;
using WebAlvetor.MineVio12.Objects;
using WebAlvetor.MineVio12.Internal;

namespace WebAlvetor.MineVio12.Internal.Render {
    /// <summary>
    /// Sequential reader over a concatenation of object streams; only the object currently being
    /// tokenized is held in the inner buffer.
    /// </summary>
    class UnmanagedConcatenatedStream : ContentStream{
        /// <summary>
        /// Callback run the first time an object's raw data is fetched; it is not run again for a
        /// later fetch of the same object.
        /// </summary>
        System.Action<IndirectObject> _hasDecompressed;
        /// <summary>
        /// Objects whose stream data is concatenated, in reading order.
        /// </summary>
        IndirectObject[] _objects;
        /// <summary>
        /// Raw length of each object; uint.MaxValue marks an object whose data has not been fetched
        /// yet.
        /// </summary>
        uint[] _rawLengths;
        /// <summary>
        /// High-water mark: objects 0 to this value minus 1 have had their raw data fetched at
        /// least once, so their lengths in _rawLengths are real.
        /// </summary>
        int _numberReadRawData;
        /// <summary>
        /// One past the index of the object loaded in _contentStream; 0 means nothing is loaded
        /// yet, so the current object is this value minus 1.
        /// </summary>
        int _currRawDataIndex;
        /// <summary>
        /// Sum of the raw lengths of all objects before the loaded one, without the 2-byte
        /// separators that Length and Position add.
        /// </summary>
        long _globalPosBase;
		/// <summary>
		/// Single buffer that is re-pointed (Reset) at whichever object's raw data is being read.
		/// </summary>
		UnmanagedContentStream _contentStream;
        /// <summary>
        /// The inner buffer starts empty, so the first ReadOperator hits End at once and
        /// AdvanceRawStream loads object 0.
        /// </summary>
        public UnmanagedConcatenatedStream(IndirectObject[] objects) {
            _objects = objects;
			_rawLengths = new uint[objects.Length];
			// Every length starts as the not-fetched marker, which GetRawData uses to detect a
			// first fetch.
			for (int i = 0; i < _rawLengths.Length; i++) {
                _rawLengths[i] = uint.MaxValue;
            }
			_contentStream = new UnmanagedContentStream();
        }
        /// <summary>
        /// Returns the raw data pointer for one object and stores its length in _rawLengths as a
        /// side effect; a failed first fetch is reported to the validator and the callback still
        /// fires.
        /// </summary>
        private IntPtr GetRawData(int index) {
            IndirectObject obj = _objects[index];
            IntPtr result = IntPtr.Zero;
            // Decide this before the call below overwrites the marker, so later fetches of the
            // same object skip both the report and the callback.
            bool decompressing = _rawLengths[index] >= uint.MaxValue;
            // The out argument writes straight into the length slot, replacing the uint.MaxValue
            // marker.
            bool ok = obj.GetStreamRawData(out result, out _rawLengths[index]);
            if (!ok && _validator != null && decompressing) { // but only report once per obj, otherwise loops get too big
                _validator.ReportStreamRawDataFailure(obj);
            }
            if (_hasDecompressed != null && decompressing) {
                _hasDecompressed(obj);
            }
            return result;
        }
        /// <summary>
        /// The inner buffer gets the same validator as this stream, so problems found while
        /// tokenizing are reported to the same place.
        /// </summary>
        public override PdfValidator Validator {
            get {
                return base.Validator;
            }
            set {
				_contentStream.Validator = value;
                base.Validator = value;
            }
        }
        /// <summary>
        /// Lets callers watch each object's first decompression, for example when Length forces all
        /// of them at once.
        /// </summary>
        public virtual System.Action<IndirectObject> HasDecompressed {
            get {
                return _hasDecompressed;
            }
            set {
                _hasDecompressed = value;
            }
        }
        /// <summary>
        /// Fetches the raw data of every object not yet read, because lengths are known only after
        /// a fetch; this can decompress all objects.
        /// </summary>
        public override long Length {
            get {
                if (_objects.Length == 0) {
                    return 0;
                }
                // Continues from the high-water mark, so objects already fetched are not fetched
                // again.
                while (_numberReadRawData < _rawLengths.Length) {
                    GetRawData(_numberReadRawData);
                    _numberReadRawData++;
                }
                // Each boundary counts 2 extra bytes; for lengths 100 and 50 the total is 100 + 2
                // + 50 = 152.
                long len = _rawLengths[0];
                for (int i = 1; i < _rawLengths.Length; i++) {
                    len += 2 + _rawLengths[i]; // include whitespace and end of stream 
                }
                return len;
            }
        }
        public override long Position {
            get {
                // Uses the same coordinates as Length: earlier lengths plus local offset plus 2
                // per boundary passed; at local offset 10 in object 1 of lengths 100, 50 this
                // gives 100 + 10 + 2 = 112.
                return _globalPosBase + _contentStream.Position + 2 * Math.Max(0, _currRawDataIndex - 1);
            }
        }
        public override int OperandCount {
            get {
                return _contentStream.OperandCount;
            }
        }
        /// <summary>
        /// Index of the loaded object, clamped to 0 while nothing is loaded.
        /// </summary>
        protected int CurrentObjectIndex {
            get {
                if (_currRawDataIndex > 1) {
                    return _currRawDataIndex - 1;
                }
                return 0;
            }
        }
        /// <summary>
        /// Rewinds to the start of object 0 either by seeking inside the buffer or by emptying it
        /// and letting the next End reload object 0.
        /// </summary>
        public override void SeekToBegin() {
            // Only object 0 (or nothing) is loaded, so a local seek is enough.
            if (_currRawDataIndex <= 1) {
				_contentStream.SeekToBegin();
                return;
            }
			// Empty buffer plus index 0 makes the next ReadOperator call AdvanceRawStream, which
			// starts again at object 0; cached lengths are kept, so the decompression callback
			// does not fire again.
			_contentStream.Reset(IntPtr.Zero, 0, 0);
            _currRawDataIndex = 0;
            _globalPosBase = 0;
        }
        /// <summary>
        /// Asks every object to drop its raw data; the lengths cached in _rawLengths are left as
        /// they are.
        /// </summary>
        public override void ClearStreamRawData() {
            for (int i = 0; i < _objects.Length; i++)
                _objects[i].ClearStreamRawData();
        }
        /// <summary>
        /// Returns the loaded object with its raw length, and in offset the position inside that
        /// object's buffer, not the global position.
        /// </summary>
        public override IndirectObject GetCurrentObject(out long offset, out long objlength) {
            // Set before the empty check so the out value is assigned on every path.
            offset = _contentStream.Position;
            if (_objects.Length == 0) {
                objlength = 0;
                return null;
            }
            // With nothing loaded yet (_currRawDataIndex 0) this still names object 0.
            int currObj = Math.Max(1, _currRawDataIndex) - 1;
            // Fetches any object up to currObj that has not been read, so its length slot no
            // longer holds the marker.
            while (_numberReadRawData <= currObj) {
                GetRawData(_numberReadRawData);
                _numberReadRawData++;
            }
            objlength = _rawLengths[currObj];
            return _objects[currObj];
        }
        /// <summary>
        /// Has the page parse a dictionary that may run across objects, starting just before the
        /// current position, then moves the reader to where the parse stopped.
        /// </summary>
        private string ReadDictAtom(Page page, out DictAtom result) {
            long pos = this.Position - 2; // account for \n prior to start of next obj
            // The page parser takes a uint offset, so positions outside that range are turned
            // down.
            if (pos > uint.MaxValue || pos < 0) {
                result = null;
                return MineVioLocalization.NegativeInvalidPdfObjectPosition;
            }
            int index;
            uint innerStart = (uint)pos;
            // The page reports which object the parse ended in (index) and the local offset inside
            // it (innerStart); these feed ResetObject.
            string error = page.ReadDictAtom(_validator, _objects, ref innerStart, out result, out index);
            if (error == null)
                ResetObject(index, innerStart);
            return null;
        }
        /// <summary>
        /// Parses inline image data that starts at the current global position, then moves the
        /// reader past it to the EI marker.
        /// </summary>
        public override string ReadPixMapOnBI(Page page, bool imageOnly, out PixMap map) {
            long pos = this.Position;
            if (pos > uint.MaxValue || pos < 0) {
                map = null;
                return MineVioLocalization.NegativeInvalidPdfObjectPosition;
            }
            int index; uint innerStart = (uint)pos;
            // Parsing may end in a later object than the loaded one; ResetObject jumps there.
            string error = page.ReadPixMapOnProcessBI(_validator, false, imageOnly, _objects, ref innerStart, out map, out index);
            if (error == null) {
                ResetObject(index, innerStart);
            }
            // If EI is not found in the loaded object, later objects are loaded one by one until
            // it is found or the objects run out.
            while (!_contentStream.SeekToEI() && _currRawDataIndex < _objects.Length) {
                AdvanceRawStream();
            }
            return null;
        }
        /// <summary>
        /// Same flow as ReadPixMapOnBI, but only the inline image dictionary is parsed.
        /// </summary>
        public override string ReadDictOnBI(Page page, out DictAtom result) {
            long pos = this.Position;
            if (pos > uint.MaxValue || pos < 0) {
                result = null;
                return MineVioLocalization.NegativeInvalidPdfObjectPosition;
            }
            int index; uint innerStart = (uint)pos;
            // Index and innerStart say which object and local offset the parse ended at.
            string error = page.ReadDictOnProcessBI(_validator, false, _objects, ref innerStart, out result, out index);
            if (error == null) {
                ResetObject(index, innerStart);
            }
            // Skips to EI, crossing into later objects when the loaded one does not contain it.
            while (!_contentStream.SeekToEI() && _currRawDataIndex < _objects.Length) {
                AdvanceRawStream();
            }
            return null;
        }
        /// <summary>
        /// Moves the reader to localStart inside object index: within the loaded object it seeks
        /// locally, for a later object it moves forward and loads it, and earlier objects are
        /// ignored.
        /// </summary>
        private void ResetObject(int index, uint localStart) {
            if (index >= _objects.Length || index+1 < _currRawDataIndex) // or we accidentally recycle old data on seek
                return;
            // Here index equals the loaded object (_currRawDataIndex - 1), so only the local
            // position changes, as long as it lies inside the buffer.
            if (index < _currRawDataIndex) {
                if (localStart > _contentStream.Length)
                    return; // this might happen if we could not generate image data - just bail out 
                _contentStream.ResetPosition(localStart);
                return;
            }
            // Every object before index must have a known length before its length is added to the
            // base below.
            while (_numberReadRawData < index) {
                GetRawData(_numberReadRawData);
                _numberReadRawData++;
            }
            _currRawDataIndex--; // not advancing base yet, so reverse
            // Adds the lengths from the loaded object up to index - 1; with lengths 100, 50, 70,
            // object 0 loaded and index 2, the base goes 0 to 100 to 150.
            while (_currRawDataIndex < index) {
                _globalPosBase += _rawLengths[_currRawDataIndex];
                _currRawDataIndex++; // account for absent length beween streams
            }
            // Loads the target object and keeps _currRawDataIndex one past it, as AdvanceRawStream
            // does.
            IntPtr ptr = GetRawData(_currRawDataIndex);
            _contentStream.Reset(ptr, _rawLengths[_currRawDataIndex], localStart);
            _currRawDataIndex++;
            if (_numberReadRawData < _currRawDataIndex) {
                _numberReadRawData = _currRawDataIndex;
            }
        }
        /// <summary>
        /// Reads one numeric operand (the last one collected) and converts it to double.
        /// </summary>
        public override bool ReadOperandDouble(out double val) {
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(1, out opr) || opr.TokenType != TokenType.Number) {
                val = 0;
                return false;
            }
            // The operand starts inside the loaded object, so it can be read from the buffer as it
            // is.
            if (opr.Start >= _globalPosBase) {
                return _contentStream.ReadDouble(_globalPosBase, ref opr, out val);
            }
            // The operand began in an earlier object, so the buffer state is saved, the earlier
            // object is loaded, and the state is restored afterwards so tokenizing continues where
            // it stopped.
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            GetStartInStream(ref globalPosBase, ref opr);
            bool ok = _contentStream.ReadDouble(globalPosBase, ref opr, out val);
            // Restoring the state also brings back the loaded object's buffer, whatever object
            // GetStartInStream switched to.
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Operands are counted back from the last one, so operand 2 is read first into val1 and
        /// operand 1 last into val2.
        /// </summary>
        public override bool ReadOperandDouble(out double val1, out double val2) {
            val2 = 0;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(2, out opr) || opr.TokenType != TokenType.Number) {
                val1 = 0;
                return false;
            }
            // Checking only the first operand is enough: later operands start after it, so they
            // are in the same or a later object.
            if (opr.Start >= _globalPosBase) {
                return GetOperandVal(_globalPosBase, ref opr, out val1, TokenType.Number, 1) && _contentStream.ReadDouble(_globalPosBase, ref opr, out val2);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            // The index form of GetOperandVal moves forward to the next operand's object when it
            // lies in a later one.
            bool ok = GetOperandVal(ref globalPosBase, ref opr, out val1, TokenType.Number, 1, ref index) && _contentStream.ReadDouble(globalPosBase, ref opr, out val2);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Three numbers in push order; each step reads one value and then fetches the next operand
        /// by its count from the end (2, then 1).
        /// </summary>
        public override bool ReadOperandDouble(out double val1, out double val2, out double val3) {
            val2 = 0; val3 = 0;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(3, out opr) || opr.TokenType != TokenType.Number) {
                val1 = 0;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                return GetOperandVal(_globalPosBase, ref opr, out val1, TokenType.Number, 2) && GetOperandVal(_globalPosBase, ref opr, out val2, TokenType.Number, 1) && _contentStream.ReadDouble(_globalPosBase, ref opr, out val3);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            bool ok = GetOperandVal(ref globalPosBase, ref opr, out val1, TokenType.Number, 2, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val2, TokenType.Number, 1, ref index) && _contentStream.ReadDouble(globalPosBase, ref opr, out val3);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Four numbers, read from the oldest operand (4) to the newest (1).
        /// </summary>
        public override bool ReadOperandDouble(out double val1, out double val2, out double val3, out double val4) {
            val2 = 0; val3 = 0; val4 = 0;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(4, out opr) || opr.TokenType != TokenType.Number) {
                val1 = 0;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                return GetOperandVal(_globalPosBase, ref opr, out val1, TokenType.Number, 3) && GetOperandVal(_globalPosBase, ref opr, out val2, TokenType.Number, 2) && GetOperandVal(_globalPosBase, ref opr, out val3, TokenType.Number, 1) && _contentStream.ReadDouble(_globalPosBase, ref opr, out val4);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            bool ok = GetOperandVal(ref globalPosBase, ref opr, out val1, TokenType.Number, 3, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val2, TokenType.Number, 2, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val3, TokenType.Number, 1, ref index) && _contentStream.ReadDouble(globalPosBase, ref opr, out val4);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Six numbers, read from operand 6 down to operand 1; a missing or non-number operand
        /// anywhere ends the chain with false.
        /// </summary>
        public override bool ReadOperandDouble(out double val1, out double val2, out double val3, out double val4, out double val5, out double val6) {
            val2 = 0; val3 = 0; val4 = 0; val5 = 0; val6 = 0;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(6, out opr) || opr.TokenType != TokenType.Number) {
                val1 = 0;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                return GetOperandVal(_globalPosBase, ref opr, out val1, TokenType.Number, 5) && GetOperandVal(_globalPosBase, ref opr, out val2, TokenType.Number, 4) && GetOperandVal(_globalPosBase, ref opr, out val3, TokenType.Number, 3) && GetOperandVal(_globalPosBase, ref opr, out val4, TokenType.Number, 2) && GetOperandVal(_globalPosBase, ref opr, out val5, TokenType.Number, 1) && _contentStream.ReadDouble(_globalPosBase, ref opr, out val6);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            bool ok = GetOperandVal(ref globalPosBase, ref opr, out val1, TokenType.Number, 5, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val2, TokenType.Number, 4, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val3, TokenType.Number, 3, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val4, TokenType.Number, 2, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val5, TokenType.Number, 1, ref index) && _contentStream.ReadDouble(globalPosBase, ref opr, out val6);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads all collected operands as numbers into vals, reusing the array when its length
        /// already matches the operand count.
        /// </summary>
        public override bool ReadOperandDouble(ref double[] vals) {
            int opCount = _contentStream.OperandCount;
            OperandInStream opr;
            // Operand opCount is the oldest one; it is checked first and must be a number.
            if (!_contentStream.GetOperandInStream(opCount, out opr) || opr.TokenType != TokenType.Number) {
                return false;
            }
            if (vals == null || vals.Length != opCount)
                vals = new double[opCount];
            if (opr.Start >= _globalPosBase) {
                // vals[i] comes from operand opCount - i; after reading it, the loop fetches
                // operand opCount - 1 - i for the next round.
                for (int i = 0; i < opCount - 1; i++) {
                    if (!GetOperandVal(_globalPosBase, ref opr, out vals[i], TokenType.Number, opCount - 1 - i))
                        return false;
                }
                return _contentStream.ReadDouble(_globalPosBase, ref opr, out vals[opCount - 1]);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            for (int i = 0; i < opCount - 1; i++) {
                if (!GetOperandVal(ref globalPosBase, ref opr, out vals[i], TokenType.Number, opCount - 1 - i, ref index)) {
                    // Each failure path restores the saved state so the buffer is not left
                    // pointing at an earlier object.
                    _contentStream.DataState = state;
                    return false;
                }
            }
            bool ok = _contentStream.ReadDouble(globalPosBase, ref opr, out vals[opCount - 1]);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads an array of numbers (operand 2) followed by one number (operand 1, returned in
        /// extra).
        /// </summary>
        public override bool ReadOperandDoubleArray(out double[] val, out double extra) {
            val = null;
            extra = 0;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(1, out opr) || opr.TokenType != TokenType.Number) {
                return false;
            }
            OperandInStream cntOpr;
            if (!_contentStream.GetOperandInStream(2, out cntOpr) || cntOpr.TokenType != TokenType.Array) {
                return false;
            }
            List<double> valout = null;
            bool nextrawdata = false;
            // The array starts in the loaded object; if ReadDoubleArray reports that it continues
            // past the buffer end, the read fails, because there is no later object to continue
            // in.
            if (cntOpr.Start >= _globalPosBase) {
                if (!_contentStream.ReadDouble(_globalPosBase, ref opr, out extra) || !_contentStream.ReadDoubleArray(_globalPosBase, ref nextrawdata, ref cntOpr, ref valout) || nextrawdata)
                    return false;
                if (valout != null)
                    val = valout.ToArray();
                return true;
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref cntOpr);
            // The array may span objects: each time ReadDoubleArray sets nextrawdata, the
            // following object is loaded and reading continues inside it.
            for (; ; ) {
                if (!_contentStream.ReadDoubleArray(globalPosBase, ref nextrawdata, ref cntOpr, ref valout)) {
                    _contentStream.DataState = state;
                    return false;
                }
                if (!nextrawdata)
                    break;
                // Moves the base past the object just finished; the new local start is
                // cntOpr.Start minus that base.
                globalPosBase += _rawLengths[index];
                index++;
                IntPtr rawptr = GetRawData(index);
                _contentStream.Reset(rawptr, _rawLengths[index], (uint)(cntOpr.Start - globalPosBase));
            }
            // The trailing number can lie in a later object than where the array ended, so the
            // reader moves forward to it first.
            GetStartInStream(ref globalPosBase, ref opr, ref index);
            bool ok1 = _contentStream.ReadDouble(globalPosBase, ref opr, out extra);
            _contentStream.DataState = state;
            return ok1;
        }
        /// <summary>
        /// Reads the last operand as a name; fails if it is not a Name token.
        /// </summary>
        public override bool ReadOperandName(out string val) {
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(1, out opr) || opr.TokenType != TokenType.Name) {
                val = null;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                return _contentStream.ReadName(_globalPosBase, ref opr, out val);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            GetStartInStream(ref globalPosBase, ref opr);
            bool ok = _contentStream.ReadName(globalPosBase, ref opr, out val);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads a name (operand 2) followed by a number (operand 1).
        /// </summary>
        public override bool ReadOperandNameDouble(out string name, out double val) {
            val = 0;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(2, out opr) || opr.TokenType != TokenType.Name) {
                name = null;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                return _contentStream.ReadName(_globalPosBase, ref opr, out name) && _contentStream.GetOperandInStream(1, out opr) && opr.TokenType == TokenType.Number && _contentStream.ReadDouble(_globalPosBase, ref opr, out val);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            bool ok = false;
            // After the name, the reader moves forward in case the number starts in a later
            // object.
            if (_contentStream.ReadName(globalPosBase, ref opr, out name) && _contentStream.GetOperandInStream(1, out opr) && opr.TokenType == TokenType.Number) {
                GetStartInStream(ref globalPosBase, ref opr, ref index);
                ok = _contentStream.ReadDouble(globalPosBase, ref opr, out val);
            }
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads all operands as numbers, except that a trailing Name operand is returned
        /// separately in name; with no operands, vals becomes empty and the result is true.
        /// </summary>
        public override bool ReadOperandDoubleOptionalName(ref double[] vals, out string name) {
            name = null;
            int count;
            int opCount = _contentStream.OperandCount;
            if (opCount <= 0) {
                if (vals == null || vals.Length != 0)
                    vals = new double[0];
                return true;
            }
            OperandInStream opr1, oprLast;
            // opr1 is the newest operand (a possible name) and oprLast the oldest (the first
            // number).
            if (!_contentStream.GetOperandInStream(1, out opr1) || !_contentStream.GetOperandInStream(opCount, out oprLast))
                return false;
            if (opr1.TokenType == TokenType.Name) {
                // A trailing name is left out of the numbers: with 4 operands ending in a name,
                // count is 3.
                count = opCount - 1;
            } else {
                count = opCount;
            }
            // The name is read first here, since everything is in the loaded buffer and order does
            // not matter.
            if (oprLast.Start >= _globalPosBase) {
                if (opr1.TokenType == TokenType.Name && !_contentStream.ReadName(_globalPosBase, ref opr1, out name))
                    return false;
                if (vals == null || vals.Length != count)
                    vals = new double[count];
                if (count <= 0)
                    return true;
                // we know we're reading something from an array, so force Number, otherwise we might risk trying to read a font name
                if (oprLast.TokenType != TokenType.Number)
                    return false;
                // we need to read the items in reverse order
                for (int i = 0; i < count - 1; i++) {
                    if (!GetOperandVal(_globalPosBase, ref oprLast, out vals[i], TokenType.Number, opCount - 1 - i))
                        return false;
                }
                return _contentStream.ReadDouble(_globalPosBase, ref oprLast, out vals[count - 1]);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref oprLast);
            if (vals == null || vals.Length != count)
                vals = new double[count];
            // Numbers go into vals from the oldest operand; index moves forward as needed across
            // objects.
            if (count > 0) {
                for (int i = 0; i < count - 1; i++) {
                    if (!GetOperandVal(ref globalPosBase, ref oprLast, out vals[i], TokenType.Number, opCount - 1 - i, ref index)) {
                        _contentStream.DataState = state;
                        return false;
                    }
                }
                if (!_contentStream.ReadDouble(globalPosBase, ref oprLast, out vals[count - 1])) {
                    _contentStream.DataState = state;
                    return false;
                }
            }
            bool ok = true;
            // The name is the newest operand, so it is read last, after moving forward to its
            // object.
            if (opr1.TokenType == TokenType.Name) {
                GetStartInStream(ref globalPosBase, ref opr1, ref index);
                ok = _contentStream.ReadName(globalPosBase, ref opr1, out name);
            }
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads a name (operand 2) followed by either a second name or a dictionary (operand 1);
        /// only one of name2 and dict is set.
        /// </summary>
        public override bool ReadOperandNameNameOrDict(out string name1, out string name2, out DictAtom dict) {
            name2 = null; dict = null;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(2, out opr) || opr.TokenType != TokenType.Name) {
                name1 = null;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                if (!_contentStream.ReadName(_globalPosBase, ref opr, out name1) || !_contentStream.GetOperandInStream(1, out opr))
                    return false;
                // A dictionary operand comes with its parsed value in opr.Dict; any token other
                // than Name or Dictionary fails.
                if (opr.TokenType != TokenType.Name) {
                    if (opr.TokenType == TokenType.Dictionary) {
                        dict = opr.Dict;
                        return dict != null;
                    } else {
                        return false;
                    }
                }
                return _contentStream.ReadName(_globalPosBase, ref opr, out name2);
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            bool ok = false;
            // When operand 1 is not a name, its Dict is used, and a null dict makes the result
            // false.
            if (_contentStream.ReadName(globalPosBase, ref opr, out name1) && _contentStream.GetOperandInStream(1, out opr)) {
                if (opr.TokenType == TokenType.Name) {
                    GetStartInStream(ref globalPosBase, ref opr, ref index);
                    ok = _contentStream.ReadName(globalPosBase, ref opr, out name2);
                } else {
                    dict = opr.Dict;
                    ok = dict != null;
                }
            }
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads the last operand as a literal or hex string; a token shorter than 2 bytes is
        /// refused before the type is checked.
        /// </summary>
        public override bool ReadOperandString(out string val) {
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(1, out opr) || opr.Length < 2) {
                val = null;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                if (opr.TokenType == TokenType.LiteralString) {
                    return _contentStream.ReadLiteralString(_globalPosBase, ref opr, out val);
                } else if (opr.TokenType == TokenType.HexString) {
                    return _contentStream.ReadHexString(_globalPosBase, ref opr, out val);
                } else {
                    val = null;
                    return false;
                }
            }
            // The type is checked before the state is saved, so nothing needs restoring on this
            // failure.
            if (opr.TokenType != TokenType.LiteralString && opr.TokenType != TokenType.HexString) {
                val = null;
                return false;
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            GetStartInStream(ref globalPosBase, ref opr);
            bool ok = opr.TokenType == TokenType.LiteralString ? _contentStream.ReadLiteralString(globalPosBase, ref opr, out val) : _contentStream.ReadHexString(globalPosBase, ref opr, out val);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads two numbers followed by a string (operands 3, 2 and 1).
        /// </summary>
        public override bool ReadOperandDoubleString(out double val1, out double val2, out string val3) {
            val2 = 0; val3 = null;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(3, out opr) || opr.TokenType != TokenType.Number) {
                val1 = 0;
                return false;
            }
            if (opr.Start >= _globalPosBase) {
                // The second value uses the untyped GetOperandVal, so the token type of the third
                // operand is checked only by the string branches below.
                if (GetOperandVal(_globalPosBase, ref opr, out val1, TokenType.Number, 2) && GetOperandVal(_globalPosBase, ref opr, out val2, 1)) {
                    if (opr.TokenType == TokenType.LiteralString) {
                        return _contentStream.ReadLiteralString(_globalPosBase, ref opr, out val3);
                    } else if (opr.TokenType == TokenType.HexString) {
                        return _contentStream.ReadHexString(_globalPosBase, ref opr, out val3);
                    } else {
                        return false;
                    }
                } else {
                    return false;
                }
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            bool ok = GetOperandVal(ref globalPosBase, ref opr, out val1, TokenType.Number, 2, ref index) && GetOperandVal(ref globalPosBase, ref opr, out val2, 1, ref index) && (opr.TokenType == TokenType.LiteralString ? _contentStream.ReadLiteralString(globalPosBase, ref opr, out val3) : opr.TokenType == TokenType.HexString ? _contentStream.ReadHexString(globalPosBase, ref opr, out val3) : false);
            _contentStream.DataState = state;
            return ok;
        }
        /// <summary>
        /// Reads one array operand holding numbers and strings into two lists; the array may
        /// continue into later objects.
        /// </summary>
        public override bool ReadOperandDoubleStringArray(out List<double> vals1, out List<string> vals3) {
            vals1 = null;
            vals3 = null;
            OperandInStream opr;
            if (!_contentStream.GetOperandInStream(1, out opr) || opr.TokenType != TokenType.Array) {
                return false;
            }
            bool nextrawdata = false;
            if (opr.Start >= _globalPosBase) {
                // An array that continues past the loaded object's end fails on this path.
                return _contentStream.ReadDoubleStringArray(_globalPosBase, ref nextrawdata, ref opr, ref vals1, ref vals3) && !nextrawdata;
            }
            UnmanagedDataState state = _contentStream.DataState;
            long globalPosBase = _globalPosBase;
            int index = GetStartInStream(ref globalPosBase, ref opr);
            for (; ; ) {
                if (!_contentStream.ReadDoubleStringArray(globalPosBase, ref nextrawdata, ref opr, ref vals1, ref vals3)) {
                    _contentStream.DataState = state;
                    return false;
                }
                if (!nextrawdata)
                    break;
                // Advance to the following object and continue the array at its local offset.
                globalPosBase += _rawLengths[index];
                index++;
                IntPtr rawptr = GetRawData(index);
                _contentStream.Reset(rawptr, _rawLengths[index], (uint)(opr.Start - globalPosBase));
            }
            _contentStream.DataState = state;
            return true;
        }
        /// <summary>
        /// Collects tokens as operands until an operator token appears; End of an object loads the
        /// next object and continues, so operands from earlier objects stay collected.
        /// </summary>
        public override ContentOperator ReadOperator(Page page, out string opname) {
            _contentStream.ClearOperands();
            OperatorReadState state = new OperatorReadState();
            for (; ; ) {
                // Refreshed on every pass of the outer loop, so token start positions are stamped
                // with the base of the object being read.
                state.StreamStart = _globalPosBase;
                for (; ; ) {
                    uint operand;
                    TokenType tkType = _contentStream.ReadOperatorToken(page, out opname, ref state, out operand);
                    // Only the inner loop is left, so StreamStart is refreshed; at the last
                    // object, End falls through to the checks below.
                    if (tkType == TokenType.End) {
                        if (_currRawDataIndex < _objects.Length) {
                            AdvanceRawStream();
                            break;
                        }
                    }
                    // An invalid token ends the read with an Error operator after reporting it.
                    if (tkType == TokenType.Invalid) {
                        CheckError(ContentOperator.Error, opname);
                        return ContentOperator.Error;
                    }
                    ContentOperator op = UnmanagedContentStream.ToContentOperator(opname, tkType); // wouldn't hurt to cache these for loops but beware of big memory
                    CheckError(op, opname);
                    // Tokens that are not a known operator are kept as operands for the next
                    // operator.
                    if (op != ContentOperator.NotAnOperator && op != ContentOperator.Unknown) {
                        return op;
                    }
                    _contentStream.AddOperand(tkType, ref state, operand, null);
                }
            }
        }
        /// <summary>
        /// Reads a double at opr, then replaces opr with the operand that is remaining-th from the
        /// end, ready for the next read.
        /// </summary>
        private bool GetOperandVal(long globalPosBase, ref OperandInStream opr, out double val, int remaining) {
            return _contentStream.ReadDouble(globalPosBase, ref opr, out val) && _contentStream.GetOperandInStream(remaining, out opr);
        }
        /// <summary>
        /// Same, but also requires the next operand to have the given token type.
        /// </summary>
        private bool GetOperandVal(long globalPosBase, ref OperandInStream opr, out double val, TokenType type, int remaining) {
            return GetOperandVal(globalPosBase, ref opr, out val, remaining) && opr.TokenType == type;
        }
        /// <summary>
        /// After fetching the next operand, moves forward through the objects if that operand
        /// starts in a later one; index and globalPosBase follow it.
        /// </summary>
        private bool GetOperandVal(ref long globalPosBase, ref OperandInStream opr, out double val, int remaining, ref int index) {
            if (GetOperandVal(globalPosBase, ref opr, out val, remaining)) {
                GetStartInStream(ref globalPosBase, ref opr, ref index);
                return true;
            }
            return false;
        }
        private bool GetOperandVal(ref long globalPosBase, ref OperandInStream opr, out double val, TokenType type, int remaining, ref int index) {
            if (GetOperandVal(globalPosBase, ref opr, out val, type, remaining)) {
                GetStartInStream(ref globalPosBase, ref opr, ref index);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Walks backwards from the loaded object until it reaches the object that contains
        /// opr.Start (or object 0), loads it at the operand's local offset, and returns its index.
        /// With lengths 100, 50, 70, object 2 loaded (base 150) and an operand at 120, one step
        /// gives base 100 and index 1, and the buffer is loaded at local offset 20.
        /// </summary>
        private int GetStartInStream(ref long globalPosBase, ref OperandInStream opr) {
            int index = _currRawDataIndex - 1; // include whitespace for parsing
            do {
                // Always steps back at least once, so callers use this only when opr.Start is
                // below the current base.
                globalPosBase -= _rawLengths[--index];
            } while (opr.Start < globalPosBase && index > 0);
            // The saved DataState is restored by the callers to return to the loaded object.
            IntPtr rawptr = GetRawData(index);
            _contentStream.Reset(rawptr, _rawLengths[index], (uint)(opr.Start - globalPosBase));
            return index;
        }
        /// <summary>
        /// Forward counterpart: leaves the buffer alone when opr is inside object index, otherwise
        /// moves to the object that contains opr.Start.
        /// </summary>
        private void GetStartInStream(ref long globalPosBase, ref OperandInStream opr, ref int index) {
            // Within the object already loaded at this base, so there is nothing to do.
            if (opr.Start < globalPosBase + _rawLengths[index])
                return;
            // Adds each passed object's length to the base; for lengths 50, 70 at base 100 and a
            // start of 160, this moves to index 2 with base 150 and local offset 10.
            do {
                globalPosBase += _rawLengths[index];
                index++;
            } while (opr.Start >= globalPosBase + _rawLengths[index]);
            IntPtr rawptr = GetRawData(index);
            _contentStream.Reset(rawptr, _rawLengths[index], (uint)(opr.Start - globalPosBase));
        }
        /// <summary>
        /// Moves to the next object: the finished buffer's length is added to the base and the
        /// object at _currRawDataIndex is loaded from its start.
        /// </summary>
        private void AdvanceRawStream() {
            // On the first call the buffer is empty, so the base stays 0.
            _globalPosBase += _contentStream.Length;
            IntPtr rawptr = GetRawData(_currRawDataIndex);
			_contentStream.Reset(rawptr, _rawLengths[_currRawDataIndex], 0);
            _currRawDataIndex++;
            // Keeps the high-water mark at or above the loaded object, so Length and
            // GetCurrentObject do not fetch it again.
            if (_numberReadRawData < _currRawDataIndex) {
                _numberReadRawData = _currRawDataIndex;
            }
        }
    }
}
