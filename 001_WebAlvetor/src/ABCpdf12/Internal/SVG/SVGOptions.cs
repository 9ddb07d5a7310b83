/*
 * Holds the settings an SVGDoc reads while loading. Defaults are a document rect from
 * SVGAttributes.default_output, a sans-serif font, 96 dpi, DTD validation off, and one namespace
 * prefix, xlink, preset for the reader.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.SVG.Constants;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
	internal class SVGOptions
	{
		//---------------------------------------------------
		// Data
		protected bool mShrinkToFit;
        
        protected bool mDrawInvisible;

		protected XRect mDefaultDocumentRect = new XRect();
		protected string mDefaultFont = SVGAttributes.sansserif;
		protected double mDefaultDpi = 96.0;
        /// <summary>
        /// Prefix-to-URI pairs become the XML parser context in SVGDoc, so callers can add prefixes
        /// before loading.
        /// </summary>
        protected Dictionary<string, string> mXmlNamespaces = new Dictionary<string, string>();
        /// <summary>
        /// True turns DTD validation off; false makes the reader validate against the DTD. DTDs are
        /// parsed either way.
        /// </summary>
        protected bool mbSkipDTDs = true;

		//---------------------------------------------------
		// Construct

		public SVGOptions()
		{
			mDefaultDocumentRect.String = SVGAttributes.default_output;
		    mXmlNamespaces["xlink"] = NameSpaces.xlink;
		}

		//---------------------------------------------------
		// Properties

		public XRect DefaultDocumentRect
		{
			get
			{
				return mDefaultDocumentRect;
			}
		}

		internal bool ShrinkToFit
		{
			get
			{
				return mShrinkToFit;
			}

			set
			{
				mShrinkToFit = value;
			}
		}

		public string DefaultFont
		{
			get
			{
				return mDefaultFont;
			}

			set
			{
				mDefaultFont = value;
			}
		}

		public double DefaultDpi
		{
			get
			{
				return mDefaultDpi;
			}

			set
			{
				mDefaultDpi = value;
			}
		}

        public Dictionary<string, string> XmlNamespaces
        {
            get
            {
                return mXmlNamespaces;
            }
        }

        public bool SkipDTDs
        {
            get
            {
                return mbSkipDTDs;
            }

            set
            {
                mbSkipDTDs = value;
            }
        }

        public bool DrawInvisible
        {
            get
            {
                return mDrawInvisible;
            }

            set
            {
                mDrawInvisible = value;
            }
        }
	}
}
