/*
 * Holds per-document helpers for exchanging strings with native code: a lazily created ReturnStr
 * and GetStr. It also builds, once each, spec strings that embed a narrow callback's function
 * pointer in hex. The ObjectData, GStateData and FontData prefixes all embed the same ReturnStr
 * pointer. AddInfoRefNarrow then runs doc.SetInfo so native code can call back, and collects the
 * bytes left in returnStr. Caches for Canvas, Graphics and PenV are carried alongside.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal sealed class SharedCache
	{
		private ReturnStr returnStr;

		private GetStr getStr;

		private string appendDataType;

		private string narrowPathSpec;

		private string xObjectNarrowPathPrefix;

		private string extGStateNarrowPathPrefix;

		private string fontNarrowPathPrefix;

		public Canvas.SharedCacheV CanvasCache;

		public Graphics.SharedCacheV GraphicsCache;

		public PenV.SharedCacheV PenCache;

		private ReturnStr GetReturnStr()
		{
			if (returnStr == null)
			{
				returnStr = new ReturnStr();
			}
			return returnStr;
		}

		private GetStr GetGetStr()
		{
			if (getStr == null)
			{
				getStr = new GetStr();
			}
			return getStr;
		}

		public string AppendDataType
		{
			get
			{
				if (appendDataType == null)
				{
					nint zero = IntPtr.Zero;
					// Built once and reused, so every later caller gets the same pointer.
					// GetNarrowFuncPtr also clears any earlier result held by the GetStr.
					appendDataType = "V=" + zero.ToString("X") + ",V=" + GetGetStr().GetNarrowFuncPtr().ToString("X") + ",PassBytes=3";
				}
				return appendDataType;
			}
		}

		private string NarrowPathSpec()
		{
			if (narrowPathSpec == null)
			{
				nint zero = IntPtr.Zero;
				// Reusing the cached pointer relies on returnStr holding its delegate in a field
				// for as long as this cache lives.
				narrowPathSpec = "V=" + zero.ToString("X") + ",V=" + GetReturnStr().GetNarrowFuncPtr().ToString("X") + ",PassBytes=3";
			}
			return narrowPathSpec;
		}

		public string XObjectNarrowPathPrefix
		{
			get
			{
				if (xObjectNarrowPathPrefix == null)
				{
					xObjectNarrowPathPrefix = "ObjectData:" + NarrowPathSpec();
				}
				return xObjectNarrowPathPrefix;
			}
		}

		public string ExtGStateNarrowPathPrefix
		{
			get
			{
				if (extGStateNarrowPathPrefix == null)
				{
					extGStateNarrowPathPrefix = "GStateData:" + NarrowPathSpec();
				}
				return extGStateNarrowPathPrefix;
			}
		}

		public string FontNarrowPathPrefix
		{
			get
			{
				if (fontNarrowPathPrefix == null)
				{
					fontNarrowPathPrefix = "FontData:" + NarrowPathSpec();
				}
				return fontNarrowPathPrefix;
			}
		}

		/// <summary>
		/// Uses the getStr field directly, so AppendDataType must have been read first. The list is
		/// assigned before SetInfo, and End runs in finally even if SetInfo throws. The value
		/// string carries the length and the span count; for example, len 10 with 3 spans gives
		/// "10,V=3".
		/// </summary>
		public void AppendInfoNarrow(Doc doc, int id, string type, int len, IList<ArraySpanV<byte>> list)
		{
			try
			{
				getStr.NarrowList = list;
				IFormatProvider provider = NumberFormatInfo.InvariantInfo;
				doc.SetInfo(id, type, len.ToString(provider) + ",V=" + list.Count.ToString(provider));
			}
			finally
			{
				getStr.End();
			}
		}

		/// <summary>
		/// Uses the returnStr field directly, so one of the narrow path prefixes must have been
		/// built first. KeepAlive after SetInfo keeps the callbacks reachable through the native
		/// call. The bytes are taken, then cleared, so a later call does not return stale data.
		/// </summary>
		public byte[] AddInfoRefNarrow(Doc doc, int id, string path, int info, byte prefix)
		{
			returnStr.NarrowPrefix = prefix;
			doc.SetInfo(id, path, info);
			returnStr.KeepAlive();
			byte[] narrowS = returnStr.NarrowS;
			returnStr.NarrowS = null;
			return narrowS;
		}
	}
}
