using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Typed view of a geographic coordinate system dictionary. It has no cached sub-elements.
	/// </summary>
	public class GeographicCoordinateSystemElement : Element
	{
		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		public GeographicCoordinateSystemElement() : base()
		{
		}
		public GeographicCoordinateSystemElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		public GeographicCoordinateSystemElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		
		// create a new element
		public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Any option other than Indirect or Direct leaves Indirect at the base class default.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		// use existing reference
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom can be bound. The atom and object constructors throw
			// otherwise.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		// copy an existing element
		public override object Clone()
		{
			return Element.Clone<GeographicCoordinateSystemElement>(this, Indirect);
		}
		// get entry requirements
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512978064)/*Type*/,
			});
		}
		// get version
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			// All three entries appeared with the same extension level, so they share one version.
			if (entry == am.bkj(1512978064)/*Type*/) return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513007177)/*EPSG*/) return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513007172)/*WKT*/) return PDFVersion.PDF17Extension3;
			return version;
		}
		// perform validation
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// check type
				validation.Start(am.bkj(1512978064)/*Type*/);
				var EntryType = this.EntryType;
				// Type is required here, unlike in a file specification. A missing Type and a
				// wrong value are reported separately.
				if (EntryType == null) validation.ReportMissingRequiredEntry();
				if (EntryType != am.bkj(1513012443)/*GEOGCS*/ && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
				// check EPSG
				validation.Start(am.bkj(1513007177)/*EPSG*/);
				// EPSG and WKT are read only so that type mismatches surface. Having neither, or
				// both, is not reported.
				var EntryEPSG = this.EntryEPSG;
				// check WKT
				validation.Start(am.bkj(1513007172)/*WKT*/);
				var EntryWKT = this.EntryWKT;
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// entries: ////////////////////////////////////////////////////////////////
		// (required) (name=GEOGCS) name of this dictionary type
		public string EntryType { get { return GetName(am.bkj(1512978064)/*Type*/); } set { SetName(am.bkj(1512978064)/*Type*/, value); } }
		// (optional) (int) numeric representation of a geographic CRS
		public int? EntryEPSG { get { return GetNum(am.bkj(1513007177)/*EPSG*/); } set { SetNum(am.bkj(1513007177)/*EPSG*/, value); } }
		// (optional) (string) representation of a geographic CRS
		public string EntryWKT { get { return GetString(am.bkj(1513007172)/*WKT*/); } set { SetString(am.bkj(1513007172)/*WKT*/, value); } }
		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		public override void ClearCache()
		{
			// Nothing of its own is cached, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
