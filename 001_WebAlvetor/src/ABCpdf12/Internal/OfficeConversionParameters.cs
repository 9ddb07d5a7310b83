/*
 * Holds the settings for one office-to-PDF conversion: a dictionary of export filter options and a
 * processing time limit, plus a factory that builds the default filter options.
 */
using System;
using System.Collections.Specialized;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class OfficeConversionParameters {

        public ListDictionary Parameters;
        public TimeSpan ProcessingTimeout;
        //
        public OfficeConversionParameters() {
            // Ten minutes unless the caller replaces it; the conversion hands it to a timer that
            // ends the office process once it is exceeded.
            this.ProcessingTimeout = TimeSpan.FromMinutes(10.0);
        }
        //
        public static ListDictionary NewDefaultParameters() {
            return new ListDictionary() {
                { "FilterData/SelectPdfVersion", 0 },
                { "FilterData/MaxImageResolution", 90 },
                { "FilterData/Quality", 72 },
                { "FilterData/EmbedStandardFonts", false },
                { "FilterData/ExportFormFields", true },
                { "FilterData/UseTaggedPDF", true },
                { "FilterData/IsSkipEmptyPages", false },
                { "FilterData/EmbedNotoFonts", true },
                { "FilterData/SelectPageRange", 0 },
            };
        }
        //
    }
}
