/*
 * Holds information about objects embedded in HTML. HtmlEmbedInfo is filled in by internal callers
 * through its constructor, SetUrls and SetEmbedType, and offers read-only properties only.
 * HtmlParameter is a mutable value pairing a string with a conversion mode, and it converts to and
 * from the internal HtmlParameterStruct.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13
{
    /// <summary>
    /// The information for an object embedded in HTML.
    /// </summary>
    [Category("Settings")]
    [Description("The information for an object embedded in HTML.")]
    public sealed class HtmlEmbedInfo
    {
        /// <summary>
        /// These fields are written only by the internal constructor and the internal setters; the
        /// public properties only read them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mBaseUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlEmbedType mEmbedType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mParamCaseSensitive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlParameterDictionary mParameters;

        /// <summary>
        /// The dictionary reference is kept as given, so later changes made through it show up in
        /// Parameters.
        /// </summary>
        internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
        {
            mParamCaseSensitive = paramCaseSensitive;
            mParameters = paramDict;
        }

        /// <summary>
        /// Both URLs are set together. Until this is called, Url and BaseUrl are null.
        /// </summary>
        internal void SetUrls(string url, string baseUrl)
        {
            mUrl = url;
            mBaseUrl = baseUrl;
        }

        /// <summary>
        /// Until this is called, EmbedType holds the enum's default (zero) value.
        /// </summary>
        internal void SetEmbedType(HtmlEmbedType embedType)
        {
            mEmbedType = embedType;
        }

        /// <summary>
        /// The URL of the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The URL of the embedded object.")]
        public string Url
        {
            get { return mUrl; }
        }

        /// <summary>
        /// The base URL for resolving relative URLs.
        /// </summary>
        [Category("Settings")]
        [Description("The base URL for resolving relative URLs.")]
        public string BaseUrl
        {
            get { return mBaseUrl; }
        }

        /// <summary>
        /// The content type of the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The content type of the embedded object.")]
        public HtmlEmbedType EmbedType
        {
            get { return mEmbedType; }
        }

        /// <summary>
        /// Indicates whether parameter names are case-sensitive.
        /// </summary>
        [Category("Settings")]
        [Description("Indicates whether parameter names are case-sensitive.")]
        public bool ParameterNamesAreCaseSensitive
        {
            get { return mParamCaseSensitive; }
        }

        /// <summary>
        /// The parameters for the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The parameters for the embedded object.")]
        public HtmlParameterDictionary Parameters
        {
            get { return mParameters; }
        }
    }

    /// <summary>
    /// The HTML parameter with conversion.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Category("Settings")]
    [Description("The HTML parameter with conversion.")]
    public struct HtmlParameter
    {
        /// <summary>
        /// Because this is a struct, setting Value or Conversion on a copy, such as one returned by
        /// a property or indexer, leaves the original unchanged.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlParameterConversionType mConversion;

        /// <summary>
        /// HtmlParameter constructor.
        /// </summary>
        [Category("Settings")]
        [Description("HtmlParameter constructor.")]
        public HtmlParameter(HtmlParameter v)
        {
            mValue = v.mValue;
            mConversion = v.mConversion;
        }

        /// <summary>
        /// The integer Conversion is cast to the enum without a range check, so an unknown number
        /// becomes an undefined enum value rather than an error.
        /// </summary>
        internal HtmlParameter(HtmlParameterStruct v)
        {
            mValue = v.Value;
            mConversion = (HtmlParameterConversionType)v.Conversion;
        }

        /// <summary>
        /// The parameter value.
        /// </summary>
        [Category("Settings")]
        [Description("The parameter value.")]
        public string Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

        /// <summary>
        /// The conversion for the value.
        /// </summary>
        [Category("Settings")]
        [Description("The conversion for the value.")]
        public HtmlParameterConversionType Conversion
		{
			get { return mConversion; }
			set { mConversion = value; }
		}

        /// <summary>
        /// The caller supplies state, index and name because HtmlParameter does not store them.
        /// Conversion is cast back to int, so a round trip through the internal constructor keeps
        /// Value and Conversion unchanged.
        /// </summary>
        internal HtmlParameterStruct ToStruct(int state, int index, string name)
        {
            return (new HtmlParameterStruct { State = state, Index = index, Name = name, Value = mValue, Conversion = (int)mConversion });
        }

    }
}
