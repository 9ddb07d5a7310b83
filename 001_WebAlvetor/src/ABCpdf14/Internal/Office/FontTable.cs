/*
 * Builds the font table part of a Word package and embeds font programs into the package. The
 * constructor creates the XML part, links it from the main document part and starts a root
 * element. AddFont is then called once per font: it caches each accepted font by Identity, writes
 * a child element named through FontNameInUse, and for embeddable, unsubstituted fonts writes the
 * font program through ResourceFonts and FontKeyEmbedder. Dispose must come last, because it
 * serializes the collected XML into the part and disposes every cached font.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

#nullable enable

namespace WebAlvetor.ABCpdf14.Internal.Office
{
    /// <summary>
    /// Manages part and font.xml file for embedded fonts.
    /// </summary>
    sealed class FontTable<ProxyFactoryT, PathT> : IDisposable
        where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        /// <summary>
        /// Supplies the package, the shared relationship id counter, the compression setting, the
        /// name table and the part writer used throughout.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] WordExporter<ProxyFactoryT, PathT> exporter;
        /// <summary>
        /// Accepted fonts keyed by Identity and ordered with IntPtrComparer; the table owns them
        /// and disposes them in Dispose.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] SortedDictionary<IntPtr, Font> embeddedFonts;
        /// <summary>
        /// Counts uses of each plain font name, plus entries for generated unique names, so
        /// FontNameInUse can avoid clashes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<string, int> fonts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] XmlDocument? xmlDocument;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] PackagePart? xmlPart;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] XmlElement? fontTableElement;

        public FontTable(WordExporter<ProxyFactoryT, PathT> inExporter)
        {
            exporter = inExporter;
            embeddedFonts = new SortedDictionary<IntPtr, Font>(new IntPtrComparer());
            fonts = new Dictionary<string, int>();
            xmlPart = exporter.XmlPackage.CreatePart(new Uri(TheWord2ozDll.Get(1512802403), UriKind.Relative), TheWord2ozDll.Get(1512802377), exporter.Compression);
            // The id takes the next value of the exporter's shared counter, so it stays distinct
            // from ids that ResourceFonts and the exporter hand out.
            string relId = TheWord2ozDll.Get(1512802332) + exporter.NextRelIdCounter().ToString();
            exporter.MainDocumentPart.CreateRelationship(
                new Uri(TheWord2ozDll.Get(1512802794), UriKind.Relative),
                TargetMode.Internal, TheWord2ozDll.Get(1512802814), relId);
            // Built on the exporter's name table, so strings here are atomized in the same table
            // as the exporter's namespace manager.
            xmlDocument = new XmlDocument(inExporter.NameSpaceManager.NameTable);
            fontTableElement = xmlDocument.CreateElement(TheWord2ozDll.Get(1512802690), TheWord2ozDll.Get(1512806096));
            fontTableElement.SetAttribute(TheWord2ozDll.Get(1512802716), TheWord2ozDll.Get(1512806344));
            xmlDocument.AppendChild(fontTableElement);
        }

        public void Dispose()
        {
            // Setting xmlPart to null after writing means a second Dispose does not write the part
            // again.
            if (xmlPart != null)
            {
                exporter.WriteToPart(xmlDocument!, xmlPart);
                xmlPart = null;
            }
            foreach (Font f in embeddedFonts.Values)
            {
                if (f != null)
                {
                    f.Dispose();
                }
            }
            embeddedFonts.Clear();
            fonts.Clear();
        }

        /// <summary>
        /// Returns the cached font for an Identity already seen, null when the font cannot be used,
        /// or inFont after caching it and writing its element. Rejected fonts return before
        /// caching, so they are tried again on the next call.
        /// </summary>
        public Font? AddFont(OpenXmlFactory factory, Font inFont)
        {
            //if there is no full name, there is nothing we can do
            if (inFont.FullName == null)
            {
                return null;
            }

            //check in case we've processed the font already
            if (embeddedFonts.TryGetValue(inFont.Identity, out Font? existingFont))
            {
                return existingFont;
            }

            //Word doesn't handle type 3 fonts
            if (inFont.FontType == Font.TFontType.Type3)
            {
                return null;
            }

            //get the stream data
            if (exporter.FontSubstitution == XSaveOptions.FontSubstitutionType.Always)
            {
                // With Always, only Substitute is tried; otherwise Convert is tried first and
                // Substitute runs only if Convert fails.
                if (!inFont.Substitute())
                {
                    return null;
                }
            }
            else if (!inFont.Convert() && !inFont.Substitute())
            {
                return null;
            }

            //get font metrics
            if (!inFont.LoadMetrics())
            {
                return null;
            }

            string? fileUri = null;
            string? fontKey = null;
            // Only embeddable, unsubstituted fonts have their program written; fontKey receives
            // the relationship id and fileUri receives the GUID string from FontKeyEmbedder.
            if (inFont.IsEmbeddable && !inFont.IsSubstituted)
            {
                fontKey = ResourceFonts(inFont, out fileUri);
            }
            //add the font to the list, whether embedded or not (special case)
            embeddedFonts.Add(inFont.Identity, inFont);

            //write out the font element and all its attributes
            XmlElement fontEl = factory.NewElementWithAttributes(xmlDocument!, fontTableElement!,
                factory.NewParam(TheWord2ozDll.Get(1512802670)),
                factory.NewParam(TheWord2ozDll.Get(1512802683), FontNameInUse(inFont)))!;

            // fileUri is non-null only when the program was written above, so other fonts get just
            // the outer element.
            if (fileUri != null)
            {
                //note: only add an embedded font TT list if the font requires embedding
                if (inFont.Bold && inFont.Italic)
                {
                    // The four branches differ only in the child element name chosen by Bold and
                    // Italic; each child carries the relationship id and the formatted GUID
                    // string.
                    factory.NewElementWithAttributes(xmlDocument!, fontEl,
                        factory.NewParam(TheWord2ozDll.Get(1512802676)),
                        factory.NewParam(TheWord2ozDll.Get(1512805591), fontKey!.ToString(), TheWord2ozDll.Get(1512806344)),
                        factory.NewParam(TheWord2ozDll.Get(1512802652), String.Format(TheWord2ozDll.Get(1512802604), fileUri)));
                }
                else if (inFont.Bold)
                {
                    factory.NewElementWithAttributes(xmlDocument!, fontEl,
                        factory.NewParam(TheWord2ozDll.Get(1512802622)),
                        factory.NewParam(TheWord2ozDll.Get(1512805591), fontKey!.ToString(), TheWord2ozDll.Get(1512806344)),
                        factory.NewParam(TheWord2ozDll.Get(1512802652), String.Format(TheWord2ozDll.Get(1512802604), fileUri)));
                }
                else if (inFont.Italic)
                {
                    factory.NewElementWithAttributes(xmlDocument!, fontEl,
                        factory.NewParam(TheWord2ozDll.Get(1512802572)),
                        factory.NewParam(TheWord2ozDll.Get(1512805591), fontKey!.ToString(), TheWord2ozDll.Get(1512806344)),
                        factory.NewParam(TheWord2ozDll.Get(1512802652), String.Format(TheWord2ozDll.Get(1512802604), fileUri)));
                }
                else //normal
                {
                    factory.NewElementWithAttributes(xmlDocument!, fontEl,
                        factory.NewParam(TheWord2ozDll.Get(1512802576)),
                        factory.NewParam(TheWord2ozDll.Get(1512805591), fontKey!.ToString(), TheWord2ozDll.Get(1512806344)),
                        factory.NewParam(TheWord2ozDll.Get(1512802652), String.Format(TheWord2ozDll.Get(1512802604), fileUri)));
                }
            }

            return inFont;
        }

        /// <summary>
        /// Returns the name the font is written under, computing it once and storing it on the
        /// cached font with the same Identity; that Identity must already be cached or the indexer
        /// throws.
        /// </summary>
        internal string? FontNameInUse(Font inFont)
        {
            if (inFont.NameInUse == null)
            {
                Font actualFont = embeddedFonts[inFont.Identity];
                if (actualFont.NameInUse == null)
                {
                    if (actualFont.IsSubstituted)
                    {
                        // Substituted fonts take their family name and are not recorded in fonts.
                        actualFont.NameInUse = actualFont.FamilyName;
                    }
                    else
                    {
                        //we need to contrive a name for the font
                        fonts.TryGetValue(actualFont.Name, out int value1); //returns 0 if not found
                        // Example: the first font named Arial gets Arial and sets its count to 1.
                        // A second distinct font named Arial finds 1, tries Arial plus the
                        // separator plus 1, keeps that name if it is unused, marks it with 1 and
                        // sets the Arial count to 2.
                        if (value1 <= 0)
                        {
                            actualFont.NameInUse = actualFont.Name;
                        }
                        else
                        {
                            //ensure a unique name
                            while (true)
                            {
                                actualFont.NameInUse = actualFont.Name + TheWord2ozDll.Get(1512804069) + value1.ToString();
                                fonts.TryGetValue(actualFont.NameInUse, out int value2);
                                if (value2 <= 0)
                                {
                                    break;
                                }
                                ++value1;
                            }
                            fonts[actualFont.NameInUse] = 1;
                        }
                        // Stores one past the last suffix, so the next font with this name starts
                        // its search there.
                        fonts[actualFont.Name] = value1 + 1;
                    }
                }
                // Copies the computed name onto a different font object with the same Identity, so
                // both report it.
                if (!ReferenceEquals(inFont, actualFont))
                {
                    inFont.NameInUse = actualFont.NameInUse;
                }
            }
            return inFont.NameInUse;
        }

        // http://www.microsoft.com/typography/otspec/cff.htm
        // http://blogs.adobe.com/typblography/2007/09/ots_r14_code_integration.html
        // http://lists.adobe.com/pipermail/cffpdf_lists.adobe.com/attachments/20070920/d414db15/attachment-0001.pdf
        private string ResourceFonts(Font inFont, out string? outFontKey)
        {
            // Writes the font program into a new part related from the font table part, which must
            // happen before Dispose. Returns the relationship id and passes out, through
            // outFontKey, the GUID string that FontKeyEmbedder returns.
            int relNum = exporter.NextRelIdCounter();
            string relId = TheWord2ozDll.Get(1512802332) + relNum.ToString();
            // One counter value serves as both the relationship id suffix and the file name
            // number; TrueType fonts get a different file name part and content type from other
            // fonts.
            Uri fileUri = new Uri(String.Format(TheWord2ozDll.Get(1512804080), relNum, inFont.FontType == Font.TFontType.TrueType ? TheWord2ozDll.Get(1512790585) : TheWord2ozDll.Get(1512804061)), UriKind.Relative);
            string ext = inFont.FontType == Font.TFontType.TrueType ? TheWord2ozDll.Get(1512803949) : TheWord2ozDll.Get(1512804014);
            var byteStream = exporter.XmlPackage.CreatePart(fileUri, ext, exporter.Compression);
            xmlPart!.CreateRelationship(fileUri, TargetMode.Internal, TheWord2ozDll.Get(1512803918), relId);
            outFontKey = FontKeyEmbedder(inFont.Stream!, byteStream.GetStream(FileMode.Create, FileAccess.Write));
            return relId;
        }

        /// <summary>
        /// Copies inFontStream to outStream with its first 32 bytes XORed by a key taken from a
        /// fresh GUID. Returns that GUID as uppercase text in the default hyphenated 8-4-4-4-12
        /// form.
        /// </summary>
        static string FontKeyEmbedder(Stream inFontStream, Stream outStream)
        {
            // for the moment we assume that inFontStream is truetype or otf
            // so far we've been unable to embed 'cff'.otf fonts without this 128bit obfuscation
            // 1. we grab the GUID 'unique' font id
            Guid fontKey = Guid.NewGuid();
            string fontKeyStr = fontKey.ToString(TheWord2ozDll.Get(1512993842)).ToUpperInvariant();

            // 2. create 16 byte array
            byte[] keyBytes = new byte[16];
            for (int i = 0; i < 16; ++i)
            {
                // Byte i parses the two hex characters ending 2*i characters from the string's
                // end: i=0 takes the last two characters and i=1 the two before them, so key bytes
                // run backwards.
                keyBytes[i] = Convert.ToByte(fontKeyStr.Substring(fontKeyStr.Length - ((i + 1) * 2), 2), 16);
            }

            //3. prepare a 32 byte buffer and fill it with the first 32 bytes of the source stream
            byte[] buffer = new byte[32];
            int bytesRead;
            // Read may return fewer bytes than requested, so it repeats until 32 bytes are
            // buffered or Read returns 0.
            for (int i2 = 0; i2 < 32 && ((bytesRead = (inFontStream.Read(buffer, i2, (32 - i2)))) > 0); i2 += bytesRead) ;
            //4. xor the first 32bytes against the 16byte array (repeating the 16 bytes)
            for (int i = 0; i < 32; ++i)
            {
                int index = (i % 16);
                // The 16-byte key repeats across the buffer: buffer[0] and buffer[16] both use
                // keyBytes[0], and buffer[31] uses keyBytes[15].
                buffer[i] ^= keyBytes[index];
            }
            //5. write this 32 byte array to the dest stream
            outStream.Write(buffer, 0, 32);

            //6. copy the rest of the font stream to the dest stream
            FileUtils.StreamToStream(inFontStream, outStream);
            return fontKey.ToString().ToUpperInvariant();
        }
    }
}
