using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
#if CF || CF_COMPACT
#elif SILVERLIGHT
using System.Net.Browser;
#else
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Rendering;
#if MAC || NETCORE || NETSTANDARD || NET6
#else
using System.Drawing.Imaging;
using System.Security.Cryptography;
#endif
#endif
using WebAlvetor.ABCpdf5.Objects;

namespace WebAlvetor.ABCpdf5 {
	/// <summary>
	/// XForm Class.
	/// </summary>
	[Category("Component"), Description("XForm Class.")]
	public class XForm {
		internal Doc mDoc;
		internal Fields mFields;
		internal XForm(Doc inDoc) {
			mDoc = inDoc;
		}

		/// <summary>
		/// All top level fields in the form.
		/// </summary>
		[Category("Settings"), Description("All top level fields in the form.")]
		public virtual Fields Fields {
			get {
				if(mFields == null) {
					mFields = Field.GetKids(0,mDoc.ObjectSoup);
				}
				return mFields;
			}
		}

		/// <summary>
		/// Whether values should be formatted before insertion into fields.
		/// </summary>
		[Category("Settings"), Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields {
			get { return mDoc.GetInfoBool(0,am.bkj(1512981548)); }
			set { mDoc.SetInfo(0,am.bkj(1512981548),value);}
		}

		/// <summary>
		/// Whether field appearances should be pre-generated.
		/// </summary>
		[Category("Settings"), Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances {
			get { return mDoc.GetInfoBool(0,am.bkj(1512981555)); }
			set { mDoc.SetInfo(0,am.bkj(1512981555),value);}
		}

		/// <summary>
		/// Whether the viewer should automatically regenerate field appearances.
		/// </summary>
		[Category("Settings"), Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances {
			get { return mDoc.GetInfoBool(0,am.bkj(1512981529)); }
			set { mDoc.SetInfo(0,am.bkj(1512981529),value);}
		}

		/// <summary>
		/// Returns a particular field referenced by full name.
		/// </summary>
		[Category("Settings"), Description("Returns a particular field referenced by full name.")]
		public Field this[string name] {
			get {
				Field field = null;
				string[] names = name.Split('.');
				for(int xi=0;xi<names.Length;xi++) {
					field = (xi == 0 ? Fields[names[xi]] : field.Kids[names[xi]]);
					if(field == null) {
						break;
					}
				}
				return field;
			}
		}

		/// <summary>
		/// Stamp all fields into the document.
		/// </summary>
		[Category("Settings"), Description("Stamp all fields into the document.")]
		public void Stamp() {
			foreach(Field field in Fields) {
				if(field != null) {
					field.Stamp();
				}
			}
			mFields = null;
		}

		/// <summary>
		/// Refresh and reload the document fields.
		/// </summary>
		[Category("Settings"), Description("Refresh and reload the document fields.")]
		public void Refresh() {
			mFields = null;
		}
	}
}
