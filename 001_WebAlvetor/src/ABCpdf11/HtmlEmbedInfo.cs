/*
 * Holds details about one object embedded in HTML, plus a value type for the parameters passed to
 * it. HtmlEmbedInfo gets its case-sensitivity flag and parameter dictionary at construction. Its
 * URLs and embed type are filled in later through internal setters, and all five are exposed as
 * read-only properties. HtmlParameter pairs a value with a conversion type and converts to and
 * from the internal HtmlParameterStruct.
 */
namespace WebAlvetor.ABCpdf11
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Internal;

#pragma warning disable 1591

    /// <summary>Information about an embedded object.</summary>
    [Category("Settings"), Description("The information for an object embedded in HTML.")]
    public sealed class HtmlEmbedInfo
    {

#pragma warning disable 0649, 0169
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mBaseUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlEmbedType mEmbedType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mParamCaseSensitive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlParameterDictionary mParams;
#pragma warning restore 0649, 0169

        /// <summary>
        /// Case sensitivity and the parameter dictionary are fixed here, since neither has a setter
        /// anywhere in the class.
        /// </summary>
        internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
        {
            mParamCaseSensitive = paramCaseSensitive;
            mParams = paramDict;
        }

        /// <summary>
        /// Both URLs are assigned together, so each call replaces both. Until the first call, Url
        /// and BaseUrl return null.
        /// </summary>
        internal void SetUrls(string url, string baseUrl)
        {
            mUrl = url;
            mBaseUrl = baseUrl;
        }

        /// <summary>
        /// Until this is called, EmbedType returns the enum's default value.
        /// </summary>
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
                return mParams;
            }
        }
    }

    /// <summary>Parameter to send to HTML during rendering.</summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [Category("Settings"), Description("The HTML parameter with conversion.")]
    public struct HtmlParameter
    {

#pragma warning disable 0649, 0169
        /// <summary>
        /// As a struct, a default HtmlParameter has a null Value and the default Conversion.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlParameterConversionType mConversion;
#pragma warning restore 0649, 0169

        /// <summary>
        /// HtmlParameter constructor.
        /// </summary>
        /// <param name="v">The base value.</param>
        [Category("Settings"), Description("HtmlParameter constructor.")]
        public HtmlParameter(HtmlParameter v)
        {
            mValue = v.mValue;
            mConversion = v.mConversion;
        }

        /// <summary>
        /// Builds a parameter from its internal struct form, keeping only Value and Conversion.
        /// State, Index and Name are dropped, so ToStruct must be given them again.
        /// </summary>
        internal HtmlParameter(HtmlParameterStruct v)
        {
            mValue = v.Value;
            // The integer is cast straight to the enum with no range check, so any number passes
            // through unchanged.
            mConversion = (HtmlParameterConversionType)v.Conversion;
        }

        /// <summary>
        /// The parameter value.
        /// </summary>
        [Category("Settings"), Description("The parameter value.")]
        public string Value
        {
            get
            {
                return mValue;
            }
            // HtmlParameter is a struct, so setting Value on a copy leaves the instance it was
            // copied from unchanged.
            set
            {
                mValue = value;
            }
        }

        /// <summary>
        /// The conversion for the value.
        /// </summary>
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
        /// State, index and name come only from the caller. Value and Conversion come from this
        /// instance, with Conversion cast back to int. For example, ToStruct(0, 2, "p") gives a
        /// struct with State 0, Index 2 and Name "p", carrying this value. Passing that struct to
        /// the internal constructor gives back the same Value and Conversion.
        /// </summary>
        internal HtmlParameterStruct ToStruct(int state, int index, string name)
        {
            return new HtmlParameterStruct
            {
                State = state,
                Index = index,
                Name = name,
                Value = mValue,
                Conversion = (int)mConversion,
            };
        }
    }
}
