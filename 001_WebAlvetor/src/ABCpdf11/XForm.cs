/*
 * Exposes a PDF document's interactive form as fields and settings, all of them read from and
 * written to the owning Doc. Top-level fields are built lazily from the document root and cached
 * in mFields; the cache is dropped by Stamp and Clear, so the next read of Fields rebuilds it.
 * Create makes sure the form dictionary, its field array, default resources and three fonts exist.
 * AddDocTimestamp calls Create first, then adds a signature field on the current page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Elements;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11
{
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XForm Class.")]
	public class XForm
	{
		/// <summary>
		/// The owning document; every property and method here delegates to it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc mDoc;

		/// <summary>
		/// Cache of the top-level fields; null means the next read of Fields rebuilds it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields;

		internal XForm(Doc inDoc)
		{
			mDoc = inDoc;
		}

		[Category("Settings")]
		[Description("All top level fields in the form.")]
		public virtual Fields Fields
		{
			get
			{
				if (mFields == null)
				{
					// Built only on first access, from the document root, and reused until Stamp
					// or Clear resets it to null.
					mFields = new Fields(Field.Create(mDoc.Root, mDoc.ObjectSoup));
				}

				return mFields;
			}
		}

		[Category("Settings")]
		[Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields
		{
			// The setting is kept as document info on object 0 under a fixed key, the same scheme
			// the other boolean settings below use with their own keys.
			get { return mDoc.GetInfoBool(0, am.bkj(1512981548)); }
			set { mDoc.SetInfo(0, am.bkj(1512981548), value); }
		}

		[Category("Settings")]
		[Description("The format provider for formatting dates and times.")]
		public virtual IFormatProvider DateTimeFormat
		{
			// Reads the document's field directly, but writes go through SetFormDateTimeFormat.
			get { return mDoc.mFormDateTimeFormat; }
			set { mDoc.SetFormDateTimeFormat(value); }
		}

		[Category("Settings")]
		[Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances
		{
			get { return mDoc.GetInfoBool(0, am.bkj(1512981555)); }
			set { mDoc.SetInfo(0, am.bkj(1512981555), value); }
		}

		[Category("Settings")]
		[Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances
		{
			get { return mDoc.GetInfoBool(0, am.bkj(1512981529)); }
			set { mDoc.SetInfo(0, am.bkj(1512981529), value); }
		}

		[Category("Settings")]
		[Description("Whether the viewer should run JavaScript field calculations.")]
		public virtual bool UseFieldScript
		{
			get { return mDoc.GetInfoBool(0, am.bkj(1513029095)); }
			set { mDoc.SetInfo(0, am.bkj(1513029095), value); }
		}

		[Category("Settings")]
		[Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames()
		{
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}

		[Category("Settings")]
		[Description("Returns a particular field referenced by full name.")]
		public WebAlvetor.ABCpdf11.Objects.Field this[string name]
		{
			get
			{
				WebAlvetor.ABCpdf11.Objects.Field retval = null;
				// Walks a dotted full name one part at a time. For "a.b.c" it looks up
				// Fields["a"], then that field's Kids["b"], then Kids["c"]; if any part is missing
				// the loop stops and null is returned.
				string[] parts = name.Split(new char[] { '.' });
				for (int i = 0; i < parts.Length; i++)
				{
					retval = (i == 0 ? Fields[parts[i]] : retval.Kids[parts[i]]);
					if (retval == null)
					{
						break;
					}
				}

				return retval;
			}
		}

		[Category("Settings")]
		[Description("Stamp all fields into the document.")]
		public void Stamp()
		{
			mDoc.GetInfo(mDoc.Root, am.bkj(1512981555));
			List<WebAlvetor.ABCpdf11.Objects.Field> list = new List<WebAlvetor.ABCpdf11.Objects.Field>();
			// Shared with GetAllKidsAsFields so that each field ID is added to the list once, even
			// when it is reached twice.
			HashSet<int> ids = new HashSet<int>();
			foreach (WebAlvetor.ABCpdf11.Objects.Field field in Fields)
			{
				//get all object linked with the field
				Field.GetAllKidsAsFields(field, 100, ids, list);
				// A top-level field is added after its kids, and only if its ID is non-zero and
				// not yet collected.
				if (!ids.Contains(field.ID) && field.ID != 0)
				{
					ids.Add(field.ID);
					list.Add(field);
				}
			}

			foreach (WebAlvetor.ABCpdf11.Objects.Field field in list)
			{
				if (field != null && field.ID != 0)
				{
					field.StampSelf();
				}
			}

			// Stamping changes the fields, so the cache is dropped and rebuilt on the next access.
			mFields = null;
		}

		[Category("Settings")]
		[Description("Refresh and reload the document fields.")]
		public void Refresh()
		{
		}

		internal void Clear()
		{
			mFields = null;
		}

		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique()
		{
			MakeFieldsUnique(null);
		}

		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique(string token)
		{
			// A null token is replaced by a fixed default before the call.
			mDoc.mDoc.MakeFieldsUnique(token ?? am.bkj(1512981987));

			// Keeps mDoc reachable until the call above has returned.
			GC.KeepAlive(mDoc);
		}

		[Category("Operation")]
		[Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name)
		{
			Catalog catalog = mDoc.ObjectSoup.Catalog;
			return catalog.AddResourceInternal(catalog, resource, am.bkj(1512982015), type, name);
		}

		internal void Create()
		{
			// Each step creates a missing part only, so repeated calls leave an existing form
			// unchanged.
			CatalogElement cE = new CatalogElement(mDoc.ObjectSoup.Catalog);

			if (cE.EntryAcroForm == null)
			{
				cE.EntryAcroForm = new InteractiveFormElement(cE, CreationOptions.Indirect);
			}
			if (cE.EntryAcroForm.EntryFields == null)
			{
				cE.EntryAcroForm.EntryFields = new ArrayElement<FieldElement>(cE, CreationOptions.Default);
			}
			if (cE.EntryAcroForm.EntryDR == null)
			{
				cE.EntryAcroForm.EntryDR = new ResourceElement(cE, CreationOptions.Default);
			}
			if (cE.EntryAcroForm.EntryDR.EntryFont == null)
			{
				cE.EntryAcroForm.EntryDR.EntryFont = new DictElement<FontElement>(cE, CreationOptions.Default);
			}

			DictAtom fontDict = cE.EntryAcroForm.EntryDR.EntryFont.DictAtom;
			// Each of the three fonts is added to the default font resources only if its name is
			// not already there.
			if (!fontDict.Contains(am.bkj(1513029108)))
			{
				AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1512987112), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029108));
			}
			if (!fontDict.Contains(am.bkj(1513029059)))
			{
				AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1512987072), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029059));
			}
			if (!fontDict.Contains(am.bkj(1513029086)))
			{
				AddResource(mDoc.ObjectSoup[mDoc.AddFont(am.bkj(1513029077), LanguageType.Latin)], am.bkj(1512967825), am.bkj(1513029086));
			}

			if (cE.EntryAcroForm.EntryFields.Ref != null)
			{
				ArrayElement<FieldElement> tmp = cE.EntryAcroForm.EntryFields;
				cE.EntryAcroForm.EntryFields = tmp;
			}
		}

		internal Signature AddDocTimestamp()
		{
			string root = am.bkj(1513029048);
			// Tries root + 1, root + 2, and so on, and uses the first name with no top-level
			// field.
			for (int i = 1; ; i++)
			{
				string name = root + i;
				if (mDoc.Form.Fields[name] == null)
				{
					return AddDocTimestamp(name);
				}
			}
		}

		internal Signature AddDocTimestamp(string name)
		{
			// The current page must be a Page object, or an exception is thrown.
			if (!(mDoc.ObjectSoup[mDoc.Page] is Page))
			{
				throw new Exception(am.bkj(1513028992));
			}

			// A signature that is still waiting to be signed is committed before the new field is
			// added.
			Signature sig = Signature.FindSignatureToSign(mDoc);
			if (sig != null)
			{
				sig.Commit();
			}

			// Create must run first so that the form dictionary exists before SigFlags is set; 3
			// sets PDF flag bits 1 and 2.
			Create();
			CatalogElement cE = new CatalogElement(mDoc.ObjectSoup.Catalog);
			cE.EntryAcroForm.EntrySigFlags = 3;

			// The new annotation's field is cast to a signature field and given a new signature
			// object as its value.
			int newAnnotID = mDoc.AddObject(am.bkj(1513028932));
			WidgetAnnotationElement w = new WidgetAnnotationElement(mDoc.ObjectSoup[newAnnotID]);
			SignatureFieldElement sigField = (SignatureFieldElement)w.FieldElement;
			int newSigID = mDoc.AddObject(am.bkj(1513028894));
			SignatureElement sigElement = new SignatureElement(mDoc.ObjectSoup[newSigID]);
			sigField.EntryV = sigElement;

			// The annotation is linked to the current page and to the root, and named, before the
			// field is looked up by that name.
			mDoc.SetInfo(mDoc.Page, am.bkj(1513026217), newAnnotID);
			mDoc.SetInfo(mDoc.Root, am.bkj(1513026237), newAnnotID);
			mDoc.SetInfo(newAnnotID, am.bkj(1513026207), name);

			Signature retval = (Signature)mDoc.Form.Fields[name];
			((Annotation)w.Object).Page = mDoc.ObjectSoup[mDoc.Page] as Page;
			return retval;
		}
	}
}
