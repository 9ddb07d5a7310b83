/*
 * Mirrors a set of HTML-rendering options held by a native document handle, reading and writing
 * each one by key through mDoc's typed GetInfo/SetInfo calls rather than storing any value in the
 * struct itself. Most options live on object index 0, while the tag ID, rectangle, HTTP status and
 * script-return queries take a caller-supplied frame index. FromData and ToData move the whole
 * option set to and from a flat binary record by walking the properties in one fixed sequence. The
 * two methods must list the fields identically, since the record has no field names or tags to
 * realign a mismatch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal
{
    /// <summary>
    /// Auto layout lets the runtime arrange the single field freely, so this struct is not meant to
    /// be marshaled to unmanaged code by its layout. Every property forwards to mDoc, so two copies
    /// wrapping the same document read and write the same settings.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct NHtmlOptions : INPtr
    {
        /// <summary>
        /// The only state, hidden from debugger views; all option values live behind this handle,
        /// and identity, hashing and null-ness all come from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NDoc mDoc;
        /// <summary>
        /// Binds the options view to an existing document handle without reading or writing any
        /// setting.
        /// </summary>
        internal NHtmlOptions(NDoc sDoc)
        {
            mDoc = sDoc;
        }

        /// <summary>
        /// Delegates to the wrapped handle, so a default-constructed struct reports whatever the
        /// default NDoc reports.
        /// </summary>
        public bool IsNull
        {
            get { return mDoc.IsNull; }
        }

        /// <summary>
        /// Equality falls through to the == operator, so two option views are equal exactly when
        /// their NDoc handles compare equal, whatever settings they hold.
        /// </summary>
        public override bool Equals(object o)
        {
            return o is NHtmlOptions && this == (NHtmlOptions)o;
        }

        /// <summary>
        /// Hashes the handle alone, which keeps it consistent with Equals and ==, both of which
        /// compare only mDoc.
        /// </summary>
        public override int GetHashCode()
        {
            return mDoc.GetHashCode();
        }

        /// <summary>
        /// Compares only the document handles; no option values are read, so this costs no native
        /// calls for settings.
        /// </summary>
        public static bool operator ==(NHtmlOptions lhs, NHtmlOptions rhs)
        {
            return lhs.mDoc == rhs.mDoc;
        }

        public static bool operator !=(NHtmlOptions lhs, NHtmlOptions rhs)
        {
            return lhs.mDoc != rhs.mDoc;
        }

        public int BrowserWidth
        {
            get { return mDoc.GetInfoInt(0, V.iHOBrowserWidth); }
            set { mDoc.SetInfoInt(0, V.iHOBrowserWidth, value); }
        }
        public string LogonName
        {
            get { return mDoc.GetInfo(0, V.iHOLogonName); }
            set { mDoc.SetInfo(0, V.iHOLogonName, value); }
        }
        public string LogonPassword
        {
            get { return mDoc.GetInfo(0, V.iHOLogonPassword); }
            set { mDoc.SetInfo(0, V.iHOLogonPassword, value); }
        }
        public string BaseURI
        {
            get { return mDoc.GetInfo(0, V.iHOBaseURI); }
            set { mDoc.SetInfo(0, V.iHOBaseURI, value); }
        }
        public bool AddLinks
        {
            get { return mDoc.GetInfoBool(0, V.iHOAddLinks); }
            set { mDoc.SetInfoBool(0, V.iHOAddLinks, value); }
        }
        /// <summary>
        /// A three-state option: null is a distinct stored value, separate from false, and FromData
        /// and ToData carry it with the special byte encoding below.
        /// </summary>
        public Nullable<bool> AddIDs
        {
            get { return mDoc.GetInfoOptBool(0, V.iHOAddIDs); }
            set { mDoc.SetInfoOptBool(0, V.iHOAddIDs, value); }
        }
        public Nullable<bool> AddNames
        {
            get { return mDoc.GetInfoOptBool(0, V.iHOAddNames); }
            set { mDoc.SetInfoOptBool(0, V.iHOAddNames, value); }
        }
        public bool AddForms
        {
            get { return mDoc.GetInfoBool(0, V.iHOAddForms); }
            set { mDoc.SetInfoBool(0, V.iHOAddForms, value); }
        }
        public bool AddMovies
        {
            get { return mDoc.GetInfoBool(0, V.iHOAddMovies); }
            set { mDoc.SetInfoBool(0, V.iHOAddMovies, value); }
        }
        public bool AddTags
        {
            get { return mDoc.GetInfoBool(0, V.iHOAddTags); }
            set { mDoc.SetInfoBool(0, V.iHOAddTags, value); }
        }
        /// <summary>
        /// Reads bit 1 of the combined theme value; for example a stored 3 makes both UseTheme and
        /// NoTheme true. Only a getter exists here, so changes go through SetTheme.
        /// </summary>
        public bool UseTheme
        {
            get { return (GetTheme() & 1) != 0; }
        }
        /// <summary>
        /// Reads bit 2 of the same theme integer that UseTheme reads; a stored 2 gives NoTheme true
        /// and UseTheme false.
        /// </summary>
        public bool NoTheme
        {
            get { return (GetTheme() & 2) != 0; }
        }
        public bool TargetLinks
        {
            get { return mDoc.GetInfoBool(0, V.iHOTargetLinks); }
            set { mDoc.SetInfoBool(0, V.iHOTargetLinks, value); }
        }
        public bool MakeFieldNamesUnique
        {
            get { return mDoc.GetInfoBool(0, V.iHOMakeFieldNamesUnique); }
            set { mDoc.SetInfoBool(0, V.iHOMakeFieldNamesUnique, value); }
        }
        public bool FontSubstitute
        {
            get { return mDoc.GetInfoBool(0, V.iHOSubstituteFonts); }
            set { mDoc.SetInfoBool(0, V.iHOSubstituteFonts, value); }
        }
        public bool FontEmbed
        {
            get { return mDoc.GetInfoBool(0, V.iHOEmbedFonts); }
            set { mDoc.SetInfoBool(0, V.iHOEmbedFonts, value); }
        }
        public bool FontSubset
        {
            get { return mDoc.GetInfoBool(0, V.iHOSubsetFonts); }
            set { mDoc.SetInfoBool(0, V.iHOSubsetFonts, value); }
        }
        public bool FontProtection
        {
            get { return mDoc.GetInfoBool(0, V.iHOProtectFonts); }
            set { mDoc.SetInfoBool(0, V.iHOProtectFonts, value); }
        }
        public int ImageQuality
        {
            get { return mDoc.GetInfoInt(0, V.iHOImageQuality); }
            set { mDoc.SetInfoInt(0, V.iHOImageQuality, value); }
        }
        public int Timeout
        {
            get { return mDoc.GetInfoInt(0, V.iHOTimeout); }
            set { mDoc.SetInfoInt(0, V.iHOTimeout, value); }
        }
        public int ContentCount
        {
            get { return mDoc.GetInfoInt(0, V.iHONetContentCount); }
            set { mDoc.SetInfoInt(0, V.iHONetContentCount, value); }
        }
        public int RetryCount
        {
            get { return mDoc.GetInfoInt(0, V.iHORetryCount); }
            set { mDoc.SetInfoInt(0, V.iHORetryCount, value); }
        }
        public bool Paged
        {
            get { return mDoc.GetInfoBool(0, V.iHOPaged); }
            set { mDoc.SetInfoBool(0, V.iHOPaged, value); }
        }
        public bool HideBackground
        {
            get { return mDoc.GetInfoBool(0, V.iHOHideBackground); }
            set { mDoc.SetInfoBool(0, V.iHOHideBackground, value); }
        }
        public string HttpAdditionalHeaders
        {
            get { return mDoc.GetInfo(0, V.iHOAdditionalHeaders); }
            set { mDoc.SetInfo(0, V.iHOAdditionalHeaders, value); }
        }
        public string UserAgent
        {
            get { return mDoc.GetInfo(0, V.iHOUserAgent); }
            set { mDoc.SetInfo(0, V.iHOUserAgent, value); }
        }
        public string OnLoadScript
        {
            get { return mDoc.GetInfo(0, V.iHOOnLoadScript); }
            set { mDoc.SetInfo(0, V.iHOOnLoadScript, value); }
        }
        public int RequestMethod
        {
            get { return mDoc.GetInfoInt(0, V.iHORequestMethod); }
            set { mDoc.SetInfoInt(0, V.iHORequestMethod, value); }
        }
        public bool NoCookie
        {
            get { return mDoc.GetInfoBool(0, V.iHONoCookie); }
            set { mDoc.SetInfoBool(0, V.iHONoCookie, value); }
        }
        public bool ReloadPage
        {
            get { return mDoc.GetInfoBool(0, V.iHOReload); }
            set { mDoc.SetInfoBool(0, V.iHOReload, value); }
        }
        public int Engine
        {
            get { return mDoc.GetInfoInt(0, V.iHOEngine); }
            set { mDoc.SetInfoInt(0, V.iHOEngine, value); }
        }
        public int Media
        {
            get { return mDoc.GetInfoInt(0, V.iHOMediaType); }
            set { mDoc.SetInfoInt(0, V.iHOMediaType, value); }
        }
        public int CoerceVector
        {
            get { return mDoc.GetInfoInt(0, V.iHOCoerceVector); }
            set { mDoc.SetInfoInt(0, V.iHOCoerceVector, value); }
        }
        public int DisableVectorCoercion
        {
            get { return mDoc.GetInfoInt(0, V.iHODisableVectorCoercion); }
            set { mDoc.SetInfoInt(0, V.iHODisableVectorCoercion, value); }
        }
        public bool HostWebBrowser
        {
            get { return mDoc.GetInfoBool(0, V.iHOHostWebBrowser); }
            set { mDoc.SetInfoBool(0, V.iHOHostWebBrowser, value); }
        }
        public bool DeactivateWebBrowser
        {
            get { return mDoc.GetInfoBool(0, V.iHODeactivate); }
            set { mDoc.SetInfoBool(0, V.iHODeactivate, value); }
        }
        public int PageLoadMethod
        {
            get { return mDoc.GetInfoInt(0, V.iHOLoadMethod); }
            set { mDoc.SetInfoInt(0, V.iHOLoadMethod, value); }
        }
        public int TransferModule
        {
            get { return mDoc.GetInfoInt(0, V.iHOModule); }
            set { mDoc.SetInfoInt(0, V.iHOModule, value); }
        }
        public bool UseScript
        {
            get { return mDoc.GetInfoBool(0, V.iHOUseScript); }
            set { mDoc.SetInfoBool(0, V.iHOUseScript, value); }
        }
        public bool UseActiveX
        {
            get { return mDoc.GetInfoBool(0, V.iHOUseActiveX); }
            set { mDoc.SetInfoBool(0, V.iHOUseActiveX, value); }
        }
        public bool UseJava
        {
            get { return mDoc.GetInfoBool(0, V.iHOUseJava); }
            set { mDoc.SetInfoBool(0, V.iHOUseJava, value); }
        }
        public bool UseVideo
        {
            get { return mDoc.GetInfoBool(0, V.iHOUseVideo); }
            set { mDoc.SetInfoBool(0, V.iHOUseVideo, value); }
        }
        public bool UseResync
        {
            get { return mDoc.GetInfoBool(0, V.iHOUseResync); }
            set { mDoc.SetInfoBool(0, V.iHOUseResync, value); }
        }
        public bool UseNoCache
        {
            get { return mDoc.GetInfoBool(0, V.iHOUseNoCache); }
            set { mDoc.SetInfoBool(0, V.iHOUseNoCache, value); }
        }
        public bool PageCacheEnabled
        {
            get { return mDoc.GetInfoBool(0, V.iHOPageCacheEnabled); }
            set { mDoc.SetInfoBool(0, V.iHOPageCacheEnabled, value); }
        }
        public int PageCacheExpiry
        {
            get { return mDoc.GetInfoInt(0, V.iHOPageCacheExpiry); }
            set { mDoc.SetInfoInt(0, V.iHOPageCacheExpiry, value); }
        }
        public int PageCacheSize
        {
            get { return mDoc.GetInfoInt(0, V.iHOPageCacheSize); }
            set { mDoc.SetInfoInt(0, V.iHOPageCacheSize, value); }
        }
        public int MaxAtomicImageSize
        {
            get { return mDoc.GetInfoInt(0, V.iHOMaxAtomicImageSize); }
            set { mDoc.SetInfoInt(0, V.iHOMaxAtomicImageSize, value); }
        }
        public bool DoMarkup
        {
            get { return mDoc.GetInfoBool(0, V.iHOMarkup); }
            set { mDoc.SetInfoBool(0, V.iHOMarkup, value); }
        }
        public bool AdjustLayout
        {
            get { return mDoc.GetInfoBool(0, V.iHOAdjust); }
            set { mDoc.SetInfoBool(0, V.iHOAdjust, value); }
        }
        public bool AutoTruncate
        {
            get { return mDoc.GetInfoBool(0, V.iHOAutoTruncate); }
            set { mDoc.SetInfoBool(0, V.iHOAutoTruncate, value); }
        }
        public bool ImprovePageBreakAvoid
        {
            get { return mDoc.GetInfoBool(0, V.iHOImprovePageBreakAvoid); }
            set { mDoc.SetInfoBool(0, V.iHOImprovePageBreakAvoid, value); }
        }
        public bool ImprovePageBreakInTable
        {
            get { return mDoc.GetInfoBool(0, V.iHOImprovePageBreakInTable); }
            set { mDoc.SetInfoBool(0, V.iHOImprovePageBreakInTable, value); }
        }
        public bool NoDefaultBackground
        {
            get { return mDoc.GetInfoBool(0, V.iHONoDefaultBackground); }
            set { mDoc.SetInfoBool(0, V.iHONoDefaultBackground, value); }
        }
        public bool NoSnapRounding
        {
            get { return mDoc.GetInfoBool(0, V.iHONoSnapRounding); }
            set { mDoc.SetInfoBool(0, V.iHONoSnapRounding, value); }
        }
        public int InitialWidth
        {
            get { return mDoc.GetInfoInt(0, V.iHOInitialWidth); }
            set { mDoc.SetInfoInt(0, V.iHOInitialWidth, value); }
        }
        public int BreakZoneSize
        {
            get { return mDoc.GetInfoInt(0, V.iHOBreakZone); }
            set { mDoc.SetInfoInt(0, V.iHOBreakZone, value); }
        }
        public int BreakMethod
        {
            get { return mDoc.GetInfoInt(0, V.iHOBreakMethod); }
            set { mDoc.SetInfoInt(0, V.iHOBreakMethod, value); }
        }
        public int RepaintDelay
        {
            get { return mDoc.GetInfoInt(0, V.iHORepaintDelay); }
            set { mDoc.SetInfoInt(0, V.iHORepaintDelay, value); }
        }
        public int RepaintTimeout
        {
            get { return mDoc.GetInfoInt(0, V.iHORepaintTimeout); }
            set { mDoc.SetInfoInt(0, V.iHORepaintTimeout, value); }
        }
        public bool DisableWebSecurity
        {
            get { return mDoc.GetInfoBool(0, V.iHODisableWebSecurity); }
            set { mDoc.SetInfoBool(0, V.iHODisableWebSecurity, value); }
        }
        public bool IgnoreCertErrors
        {
            get { return mDoc.GetInfoBool(0, V.iHOIgnoreCertErrors); }
            set { mDoc.SetInfoBool(0, V.iHOIgnoreCertErrors, value); }
        }
        public bool UseProxyServer
        {
            get { return mDoc.GetInfoBool(0, V.iHOUseProxyServer); }
            set { mDoc.SetInfoBool(0, V.iHOUseProxyServer, value); }
        }
        public string JsonPreferences
        {
            get { return mDoc.GetInfo(0, V.iHOJsonPrefs); }
            set { mDoc.SetInfo(0, V.iHOJsonPrefs, value); }
        }
        public int AddImagePolicy
        {
            get { return mDoc.GetInfoInt(0, V.iHOAddImagePolicy); }
            set { mDoc.SetInfoInt(0, V.iHOAddImagePolicy, value); }
        }
        public int MSHtmlBootstrap
        {
            get { return mDoc.GetInfoInt(0, V.iHOMSHtmlBootstrap); }
            set { mDoc.SetInfoInt(0, V.iHOMSHtmlBootstrap, value); }
        }
        public bool DisableFireShield
        {
            get { return mDoc.GetInfoBool(0, V.iHODisableFireShield); }
            set { mDoc.SetInfoBool(0, V.iHODisableFireShield, value); }
        }
        /// <summary>
        /// Returns the raw theme integer, including any bits above 1 and 2 that the two boolean
        /// getters ignore.
        /// </summary>
        public int GetTheme()
        {
            return mDoc.GetInfoInt(0, V.iHOTheme);
        }
        /// <summary>
        /// Stores the integer unchanged, so FromData can restore every bit exactly as ToData wrote
        /// it.
        /// </summary>
        public void SetTheme(int value)
        {
            mDoc.SetInfoInt(0, V.iHOTheme, value);
        }
        /// <summary>
        /// Builds the bit set from the two flags: (true, false) gives 1, (false, true) gives 2,
        /// (true, true) gives 3, (false, false) gives 0. It replaces the whole stored value,
        /// clearing any other bits.
        /// </summary>
        public void SetTheme(bool useTheme, bool noTheme)
        {
            int options = 0;
            if (useTheme)
                options |= 1;
            if (noTheme)
                options |= 2;
            SetTheme(options);
        }
        /// <summary>
        /// Works only through the side effect of reading this key on object 0; the returned string
        /// is discarded. PageCachePurge and LinkPages follow the same pattern with their own keys.
        /// </summary>
        public void PageCacheClear()
        {
            mDoc.GetInfo(0, V.iHOPageCacheClear);
        }
        public void PageCachePurge()
        {
            mDoc.GetInfo(0, V.iHOPageCachePurge);
        }
        public void LinkPages()
        {
            mDoc.GetInfo(0, V.iHOLinkPages);
        }
        /// <summary>
        /// Reads the per-frame ID string and lets Utilities unescape it and split it on newline
        /// characters, so each line becomes one array entry.
        /// </summary>
        public string[] GetTagIDs(int frameIndex)
        {
            return Utilities.UnescapeStringToStringArray(mDoc.GetInfo(frameIndex, V.iHOIDs), "\n");
        }
        /// <summary>
        /// An empty reply becomes null rather than an empty array, so callers must check for null.
        /// Otherwise the text is split on ';', and a reply containing no ';' yields a one-element
        /// array.
        /// </summary>
        public string[] GetTagRects(int frameIndex)
        {
            string rects = mDoc.GetInfo(frameIndex, V.iHORects);
            return rects == String.Empty ? null : rects.Split(';');
        }
        /// <summary>
        /// Same null-on-empty and ';' splitting as GetTagRects, but reads the untransformed
        /// rectangle key for the given frame.
        /// </summary>
        public string[] GetTagUntransformedRects(int frameIndex)
        {
            string rects = mDoc.GetInfo(frameIndex, V.iHORectsUntransformed);
            return rects == String.Empty ? null : rects.Split(';');
        }
        /// <summary>
        /// Unlike most options, this reads from the given frame index instead of object 0, so each
        /// frame can report its own status.
        /// </summary>
        public int GetHttpStatusCode(int frameIndex)
        {
            return mDoc.GetInfoInt(frameIndex, V.iHOHttpStatus);
        }
        public string GetScriptReturn(int frameIndex)
        {
            return mDoc.GetInfo(frameIndex, V.iHOScriptReturn);
        }

        /// <summary>
        /// Decodes one byte of the three-state format written by WriteOptBool.
        /// </summary>
        private static bool? ReadOptBool(BinaryReader reader)
        {
            byte b = reader.ReadByte();
            // Values below 128 are booleans, with 0 giving false and 1 to 127 giving true;
            // anything from 128 to 255 gives null. The 255 that WriteOptBool writes for null
            // therefore reads back as null.
            return b < 128 ? b > 0 : null;
        }

        private static void WriteOptBool(BinaryWriter writer, bool? value)
        {
            // Encodes null as 255, true as 1 and false as 0, always exactly one byte, so AddIDs
            // and AddNames take the same space as the plain booleans around them.
            byte b = value == null ? ((byte)255) : value.Value ? ((byte)1) : ((byte)0);
            writer.Write(b);
        }

        /// <summary>
        /// Applies a record produced by ToData, assigning each value through its setter as it is
        /// read. If the array ends early, BinaryReader throws partway through, and the settings
        /// read before that point have already been applied to the document. Bytes left over after
        /// JsonPreferences are ignored, which is why ToData may return a longer, untrimmed buffer.
        /// </summary>
        public void FromData(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                // The read order here must match the write order in ToData field for field. Ints
                // take four bytes and booleans one, so a single swapped or missing entry shifts
                // every later value.
                Engine = reader.ReadInt32();
                AddForms = reader.ReadBoolean();
                // Uses the three-state decoder rather than ReadBoolean, because ToData writes 255
                // for a null value and ReadBoolean would not restore null.
                AddIDs = ReadOptBool(reader);
                AddLinks = reader.ReadBoolean();
                AddMovies = reader.ReadBoolean();
                AddNames = ReadOptBool(reader);
                AddTags = reader.ReadBoolean();
                AdjustLayout = reader.ReadBoolean();
                AutoTruncate = reader.ReadBoolean();
                BreakMethod = reader.ReadInt32();
                BreakZoneSize = reader.ReadInt32();
                BrowserWidth = reader.ReadInt32();
                CoerceVector = reader.ReadInt32();
                ContentCount = reader.ReadInt32();
                DeactivateWebBrowser = reader.ReadBoolean();
                DisableVectorCoercion = reader.ReadInt32();
                DisableWebSecurity = reader.ReadBoolean();
                DoMarkup = reader.ReadBoolean();
                FontEmbed = reader.ReadBoolean();
                FontProtection = reader.ReadBoolean();
                FontSubset = reader.ReadBoolean();
                FontSubstitute = reader.ReadBoolean();
                HideBackground = reader.ReadBoolean();
                HostWebBrowser = reader.ReadBoolean();
                IgnoreCertErrors = reader.ReadBoolean();
                ImageQuality = reader.ReadInt32();
                ImprovePageBreakAvoid = reader.ReadBoolean();
                ImprovePageBreakInTable = reader.ReadBoolean();
                InitialWidth = reader.ReadInt32();
                MakeFieldNamesUnique = reader.ReadBoolean();
                MaxAtomicImageSize = reader.ReadInt32();
                Media = reader.ReadInt32();
                NoCookie = reader.ReadBoolean();
                NoDefaultBackground = reader.ReadBoolean();
                NoSnapRounding = reader.ReadBoolean();
                PageCacheEnabled = reader.ReadBoolean();
                PageCacheExpiry = reader.ReadInt32();
                PageCacheSize = reader.ReadInt32();
                Paged = reader.ReadBoolean();
                PageLoadMethod = reader.ReadInt32();
                ReloadPage = reader.ReadBoolean();
                RepaintDelay = reader.ReadInt32();
                RepaintTimeout = reader.ReadInt32();
                RequestMethod = reader.ReadInt32();
                RetryCount = reader.ReadInt32();
                TargetLinks = reader.ReadBoolean();
                // The theme is carried as one raw integer and restored through SetTheme(int), so
                // both flag bits and any other bits come back together.
                SetTheme(reader.ReadInt32());
                Timeout = reader.ReadInt32();
                TransferModule = reader.ReadInt32();
                UseActiveX = reader.ReadBoolean();
                UseJava = reader.ReadBoolean();
                UseNoCache = reader.ReadBoolean();
                UseProxyServer = reader.ReadBoolean();
                UseResync = reader.ReadBoolean();
                UseScript = reader.ReadBoolean();
                UseVideo = reader.ReadBoolean();
                AddImagePolicy = reader.ReadInt32();
                MSHtmlBootstrap = reader.ReadInt32();
                // Strings come last and use BinaryWriter's length-prefixed encoding, so each read
                // consumes exactly its own prefix and characters.
                HttpAdditionalHeaders = reader.ReadString();
                UserAgent = reader.ReadString();
                LogonName = reader.ReadString();
                LogonPassword = reader.ReadString();
                OnLoadScript = reader.ReadString();
                JsonPreferences = reader.ReadString();
            }
        }

        /// <summary>
        /// Serializes every option into the fixed binary record that FromData reads. With trim
        /// false, the result is the stream's internal buffer, which can be longer than the data
        /// written, and the tail past the data is unused. With trim true, a copy is made only when
        /// that unused space is large, as tested below.
        /// </summary>
        public byte[] ToData(bool trim)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                // Each write must stay in step with the matching read in FromData. A new option
                // has to be added at the same position in both methods.
                writer.Write(Engine);
                writer.Write(AddForms);
                WriteOptBool(writer, AddIDs);
                writer.Write(AddLinks);
                writer.Write(AddMovies);
                WriteOptBool(writer, AddNames);
                writer.Write(AddTags);
                writer.Write(AdjustLayout);
                writer.Write(AutoTruncate);
                writer.Write(BreakMethod);
                writer.Write(BreakZoneSize);
                writer.Write(BrowserWidth);
                writer.Write(CoerceVector);
                writer.Write(ContentCount);
                writer.Write(DeactivateWebBrowser);
                writer.Write(DisableVectorCoercion);
                writer.Write(DisableWebSecurity);
                writer.Write(DoMarkup);
                writer.Write(FontEmbed);
                writer.Write(FontProtection);
                writer.Write(FontSubset);
                writer.Write(FontSubstitute);
                writer.Write(HideBackground);
                writer.Write(HostWebBrowser);
                writer.Write(IgnoreCertErrors);
                writer.Write(ImageQuality);
                writer.Write(ImprovePageBreakAvoid);
                writer.Write(ImprovePageBreakInTable);
                writer.Write(InitialWidth);
                writer.Write(MakeFieldNamesUnique);
                writer.Write(MaxAtomicImageSize);
                writer.Write(Media);
                writer.Write(NoCookie);
                writer.Write(NoDefaultBackground);
                writer.Write(NoSnapRounding);
                writer.Write(PageCacheEnabled);
                writer.Write(PageCacheExpiry);
                writer.Write(PageCacheSize);
                writer.Write(Paged);
                writer.Write(PageLoadMethod);
                writer.Write(ReloadPage);
                writer.Write(RepaintDelay);
                writer.Write(RepaintTimeout);
                writer.Write(RequestMethod);
                writer.Write(RetryCount);
                writer.Write(TargetLinks);
                // Writes the raw theme integer rather than the two flags, so FromData's
                // SetTheme(int) restores it exactly.
                writer.Write(GetTheme());
                writer.Write(Timeout);
                writer.Write(TransferModule);
                writer.Write(UseActiveX);
                writer.Write(UseJava);
                writer.Write(UseNoCache);
                writer.Write(UseProxyServer);
                writer.Write(UseResync);
                writer.Write(UseScript);
                writer.Write(UseVideo);
                writer.Write(AddImagePolicy);
                writer.Write(MSHtmlBootstrap);
                // BinaryWriter rejects a null string, so these writes rely on the getters
                // returning non-null strings, with an empty value written as a zero length.
                writer.Write(HttpAdditionalHeaders);
                writer.Write(UserAgent);
                writer.Write(LogonName);
                writer.Write(LogonPassword);
                writer.Write(OnLoadScript);
                writer.Write(JsonPreferences);
                // Flushes the writer so that every byte is in the memory stream before its buffer
                // and length are read.
                writer.Flush();
                // Do we need to trim?
                byte[] bytes=ms.GetBuffer();
                // Without trimming, the caller receives the whole internal buffer, which FromData
                // still accepts because it stops after the last string.
                if (trim)
                {
                    // ms.Length is the number of bytes actually written, while bytes.Length is the
                    // capacity of the buffer behind the stream.
                    int length = (int)ms.Length;
                    const int Threshold = 4 * 1024;
                    // Copies only when the unused space is more than 4096 bytes and also more than
                    // one eighth of the data. For example, 20000 bytes in a 32768-byte buffer
                    // leaves 12768, which beats both 4096 and 2500, so the result is trimmed. But
                    // 40000 in 45000 leaves 5000, which is not more than 40000 / 8, so the buffer
                    // is returned as is.
                    if (bytes.Length - length > Threshold && bytes.Length - length > length / 8)
                    {
                        // The trimmed array holds exactly the written bytes, so its length equals
                        // the record length.
                        bytes = new byte[length];
                        Array.Copy(ms.GetBuffer(), bytes, length);
                    }
                }
                // Returns either the exact-length copy or the stream's own buffer. The buffer
                // stays valid after the stream is disposed because nothing else holds it.
                return bytes;
            }
        }
    }
}
