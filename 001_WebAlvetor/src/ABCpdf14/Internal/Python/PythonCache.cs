/*
 * Keeps one StrPtr for each distinct string so that repeated lookups reuse the same native string,
 * and releases all of them together in Dispose.
 */
using System.Collections.Generic;
using WebAlvetor.PythonNet.Runtime.Native;

namespace WebAlvetor.ABCpdf14.Internal.Python
{
	internal sealed class PythonCache
	{
		private StrPtr _valuePtr;

		private readonly Dictionary<string, StrPtr> _strPtrs = new Dictionary<string, StrPtr>();

		public StrPtr ValuePtr
		{
			get
			{
				// A zero RawPointer means the value has not been fetched yet. It is then taken
				// from GetStrPtr, so it is also one of the dictionary entries.
				if (_valuePtr.RawPointer == System.IntPtr.Zero)
				{
					_valuePtr = GetStrPtr(am.bkj(1513024315));
				}
				return _valuePtr;
			}
		}

		public PythonCache()
		{
		}

		public void Dispose()
		{
			if (_strPtrs != null)
			{
				using (Dictionary<string, StrPtr>.Enumerator enumerator = _strPtrs.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, StrPtr> current = enumerator.Current;
						current.Value.Dispose();
					}
				}
				_strPtrs.Clear();
			}
			// The value pointer was disposed with the other entries above. Zeroing RawPointer
			// makes the next ValuePtr access fetch a new one.
			_valuePtr.RawPointer = System.IntPtr.Zero;
		}

		public StrPtr GetStrPtr(string s)
		{
			if (!_strPtrs.TryGetValue(s, out var value))
			{
				value = new StrPtr(s);
				try
				{
					_strPtrs.Add(s, value);
				}
				catch
				{
					// If the Add fails, the new StrPtr is disposed before the exception is
					// rethrown, so no native string is left without an owner.
					value.Dispose();
					throw;
				}
			}
			return value;
		}
	}
}
