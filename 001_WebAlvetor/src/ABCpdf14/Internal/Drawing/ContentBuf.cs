using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal sealed partial class Content
	{
		/// <summary>
		/// The content bytes in chunks (the full ones in _streams, the current one in _encodingBuf up to
		/// _used), and the places where a resource name goes. The names are asked of the canvas only when
		/// the content is written out, and are patched in there.
		/// </summary>
		private partial struct Buf
		{
			private const int ChunkSize = 4096;
			private const byte NamePrefix = (byte)'/';

			public void Clear()
			{
				_streams?.Clear();
				_ops?.Clear();
				_gStateFillAlpha?.Clear();
				_gStateStrokeAlpha?.Clear();
				_fontRef?.Clear();
				_used = 0;
			}

			public void AddOperator(string v)
			{
				AddText(v);
				AddText("\n");
			}

			public void AddOperatorFormat(string format, object[] args)
			{
				AddOperator(string.Format(NumberFormatInfo.InvariantInfo, format, args));
			}

			public void AddResource(ResourceKind kind, int id)
			{
				if (_ops == null)
					_ops = new List<Op>();
				Reserve(1);
				_ops.Add(new Op { Kind = kind, Stream = id, StreamOffset = _streams == null ? 0 : _streams.Count, OpOffset = _used });
				// The name is patched in before this space.
				AddText(" ");
			}

			public void AddGStateFillAlpha(Canvas.AlphaConstruct a)
			{
				AddResource(ResourceKind.FillAlpha, AddTo(ref _gStateFillAlpha, a));
			}

			public void AddGStateStrokeAlpha(Canvas.AlphaConstruct a)
			{
				AddResource(ResourceKind.StrokeAlpha, AddTo(ref _gStateStrokeAlpha, a));
			}

			public void AddFontRef(Canvas.FontConstruct a)
			{
				AddResource(ResourceKind.Font, AddTo(ref _fontRef, a));
			}

			public void AddStream(IntPtr data, long len)
			{
				while (len > 0)
				{
					Reserve(1);
					int n = (int)Math.Min(len, _encodingBuf.Length - _used);
					Marshal.Copy(data, _encodingBuf, _used, n);
					_used += n;
					data += n;
					len -= n;
				}
			}

			/// <summary>
			/// Appends the content to the canvas's content stream, with each resource name asked of the canvas
			/// (XObject ids as they are, alphas and fonts through the graphics states and fonts it keeps).
			/// </summary>
			public void WriteTo(Canvas canvas)
			{
				canvas.PrepareToWrite();
				List<Op> ops = _ops ?? new List<Op>();
				ListPatch<byte[]> patches = new ListPatch<byte[]>(ops);
				int len = _used;
				if (_streams != null)
					foreach (byte[] stream in _streams)
						len += stream.Length;
				SharedCache cache = canvas.Cache;
				for (int i = 0; i < ops.Count; i++)
				{
					Op op = ops[i];
					byte[] name;
					switch (op.Kind)
					{
						case ResourceKind.FillAlpha:
							name = canvas.AddInfoRefNarrow(cache.ExtGStateNarrowPathPrefix, canvas.GetGStateFillAlpha(_gStateFillAlpha[op.Stream]), NamePrefix);
							break;
						case ResourceKind.StrokeAlpha:
							name = canvas.AddInfoRefNarrow(cache.ExtGStateNarrowPathPrefix, canvas.GetGStateStrokeAlpha(_gStateStrokeAlpha[op.Stream]), NamePrefix);
							break;
						case ResourceKind.Font:
							name = canvas.AddInfoRefNarrow(cache.FontNarrowPathPrefix, canvas.GetFont(_fontRef[op.Stream]), NamePrefix);
							break;
						default:
							name = canvas.AddInfoRefNarrow(cache.XObjectNarrowPathPrefix, op.Stream, NamePrefix);
							break;
					}
					patches.SetResource(i, name);
					len += name == null ? 0 : name.Length;
				}
				canvas.AppendContentInfo(cache.AppendDataType, len, new ArrayPatchingList<byte>(_streams, _encodingBuf, _used, patches));
			}

			private static int AddTo<T>(ref List<T> list, T item)
			{
				if (list == null)
					list = new List<T>();
				list.Add(item);
				return list.Count - 1;
			}

			/// <summary>
			/// Makes room for at least n more bytes in the current chunk, moving a full chunk to the list.
			/// </summary>
			private void Reserve(int n)
			{
				if (_encodingBuf == null)
					_encodingBuf = new byte[ChunkSize];
				else if (_used + n > _encodingBuf.Length)
				{
					if (_streams == null)
						_streams = new List<byte[]>();
					byte[] full = new byte[_used];
					Array.Copy(_encodingBuf, full, _used);
					_streams.Add(full);
					_used = 0;
				}
			}

			private void AddText(string s)
			{
				foreach (char c in s)
				{
					Reserve(1);
					_encodingBuf[_used++] = (byte)c;
				}
			}
		}
	}
}
