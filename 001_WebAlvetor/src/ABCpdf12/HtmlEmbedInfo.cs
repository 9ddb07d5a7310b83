/*
 * Holds what the HTML conversion knows about an embedded object: its URL, base URL, embed type, a
 * parameter name case-sensitivity flag and a parameter dictionary. HtmlEmbedInfo is read-only to
 * callers, and internal code fills it through its constructor, SetUrls and SetEmbedType.
 * HtmlParameter is a mutable value pairing a string with a conversion type, and it converts to and
 * from the internal HtmlParameterStruct, which carries the conversion as an int.
 */
namespace WebAlvetor.ABCpdf12
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf14.Internal;
	[Category("Settings"), Description("The information for an object embedded in HTML.")]
	public sealed class HtmlEmbedInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mUrl;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mBaseUrl;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlEmbedType mEmbedType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mParamCaseSensitive;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlParameterDictionary mParamDict;
		/// <summary>
		/// The dictionary reference is stored as given, and Parameters returns that same instance.
		/// The flag is only recorded here and is not applied to lookups by this class.
		/// </summary>
		internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
		{
			mParamCaseSensitive = paramCaseSensitive;
			mParamDict = paramDict;
		}
		/// <summary>
		/// Url and BaseUrl stay null until this is called, and EmbedType stays at the enum default
		/// until SetEmbedType runs.
		/// </summary>
		internal void SetUrls(string url, string baseUrl)
		{
			mUrl = url;
			mBaseUrl = baseUrl;
		}
		internal void SetEmbedType(HtmlEmbedType embedType)
		{
			mEmbedType = embedType;
		}
		[Category("Settings"), Description("The URL of the embedded object.")]
		public string Url
		{
			get
			{
				return mUrl;
			}
		}
		[Category("Settings"), Description("The base URL for resolving relative URLs.")]
		public string BaseUrl
		{
			get
			{
				return mBaseUrl;
			}
		}
		[Category("Settings"), Description("The content type of the embedded object.")]
		public HtmlEmbedType EmbedType
		{
			get
			{
				return mEmbedType;
			}
		}
		[Category("Settings"), Description("Indicates whether parameter names are case-sensitive.")]
		public bool ParameterNamesAreCaseSensitive
		{
			get
			{
				return mParamCaseSensitive;
			}
		}
		[Category("Settings"), Description("The parameters for the embedded object.")]
		public HtmlParameterDictionary Parameters
		{
			get
			{
				return mParamDict;
			}
		}
	}
	/// <summary>
	/// LayoutKind.Auto lets the runtime order the fields, so this struct has no fixed layout for
	/// interop.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[Category("Settings"), Description("The HTML parameter with conversion.")]
	public struct HtmlParameter
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlParameterConversionType mConversion;
		[Category("Settings"), Description("HtmlParameter constructor.")]
		public HtmlParameter(HtmlParameter v)
		{
			mValue = v.mValue;
			mConversion = v.mConversion;
		}
		internal HtmlParameter(WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct v)
		{
			mValue = v.Value;
			// The int is cast to the enum without a range check, so an unknown number becomes an
			// enum value with no named member.
			mConversion = (HtmlParameterConversionType)v.Conversion;
		}
		[Category("Settings"), Description("The parameter value.")]
		public string Value
		{
			get
			{
				return mValue;
			}
			set
			{
				mValue = value;
			}
		}
		[Category("Settings"), Description("The conversion for the value.")]
		public HtmlParameterConversionType Conversion
		{
			get
			{
				return mConversion;
			}
			set
			{
				mConversion = value;
			}
		}
		/// <summary>
		/// State, index and name come from the caller, while only Value and Conversion come from
		/// this struct. Conversion is cast back to int, so a value read through the constructor
		/// above converts back to the same number.
		/// </summary>
		internal WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct ToStruct(int state, int index, string name)
		{
			return new WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct()
			{
				State = state,
				Index = index,
				Name = name,
				Value = mValue,
				Conversion = (int)mConversion
			};
		}
	}
}
