/*
 * Presents a PDF dictionary as a typed object with named entries for subtype, colour space,
 * several numeric settings and the PS and OB options, and checks those entries against fixed value
 * sets. An element either wraps an existing dictionary atom, and Assign refuses any atom that is
 * not a dictionary, or is created new under the host of a related element. Scalar entries are read
 * and written directly through GetName and GetReal. PS, which may be a number or a name, is
 * wrapped in an Element and cached until ClearCache runs. Validate walks the entries inside a
 * Start/Finish bracket and reports problems to the Validation object rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class ProjectionElement : Element
	{
		#region 'Constructors'
		public ProjectionElement()
			: base()
		{
		}
		public ProjectionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Any failure from Assign, including an atom that is not a dictionary, becomes an
			// ArgumentException, so no half-bound element is returned.
			if (!Assign(atom, host))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignAtoms));
		}
		public ProjectionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignObject));
		}
		public ProjectionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the parameterless constructor set it; only Indirect and
			// Direct override it, and this happens before Create is called with the related
			// element's host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region 'object'
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold: an atom the base accepts is still rejected here unless it
			// is a dictionary.
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}
		public override object Clone()
		{
			// Passes the element's current Indirect flag to the shared Clone helper.
			return Clone(this, Indirect);
		}

		#endregion
		#region 'Element'
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is the only entry this type adds to the required list; Validate also reports
			// it separately when it is missing.
			entries.AddRange(new string[] { "Subtype" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// A version the base class knows wins; the switch below only answers keys the base
			// does not recognise.
			if (v != PDFVersion.NoVersion) return v;
			// OB is the one entry that needs PDF 1.7; keys not listed keep the NoVersion value
			// returned by the base.
			switch (entry)
			{
				case "CS": v = PDFVersion.PDF10; break;
				case "F": v = PDFVersion.PDF10; break;
				case "FOV": v = PDFVersion.PDF10; break;
				case "N": v = PDFVersion.PDF10; break;
				case "OB": v = PDFVersion.PDF17; break;
				case "OS": v = PDFVersion.PDF10; break;
				case "PS": v = PDFVersion.PDF10; break;
				case "Subtype": v = PDFVersion.PDF10; break;
			}
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish follows Start(this)
				// whether or not validation goes on.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// ValidationContext holds the active validation only while this element's own
				// entries are checked; finally clears it again even after an exception.
				ValidationContext = validation;
				#region 'Subtype'
				validation.Start("Subtype");
				string str = EntrySubtype;
				if (str == null)
					validation.ReportMissingRequiredEntry();
				// A null Subtype is reported once as missing and skipped by the value test; for
				// example /Q is reported as an incorrect value, while /P and /Custom pass.
				if (str != "Custom" && str != "P" && str != null)
					validation.ReportIncorrectEntryValue(str);
				#endregion
				#region 'CS'
				validation.Start("CS");
				string csval = EntryCS;
				if (csval != "DeviceRGB" && csval != "DeviceCMYK" && csval != "DeviceGray" && csval != null)
					validation.ReportIncorrectEntryValue(csval);
				#endregion
				#region 'F'
				validation.Start("F");
				System.Nullable<Double> fval = EntryF;
				#endregion
				#region 'N'
				validation.Start("N");
				System.Nullable<Double> nval = EntryN;
				// N must be strictly positive: 0 or -2 is reported, 0.5 passes.
				if (nval != null && nval <= 0)
					validation.ReportIncorrectEntryValue(nval.ToString());
				#endregion
				#region 'FOV'
				validation.Start("FOV");
				System.Nullable<Double> fovval = EntryFOV;
				#endregion
				#region 'PS'
				validation.Start("PS");
				Element psval = EntryPS;
				// PS may be a number, which must be greater than zero, or one of four names;
				// EntryPS yields null for any other atom kind, so such a value reaches neither
				// test.
				if (psval != null && psval.Atom is NumAtom)
				{
					System.Nullable<Double> nres = ((NumAtom)psval.Atom).Real;
					if (nres != null)
					{
						System.Nullable<Double> nvalpval = nres;
						if (nvalpval != null && nvalpval <= 0)
							validation.ReportIncorrectEntryValue(nres.ToString());
					}
				}
				if (psval != null && psval.Atom is NameAtom)
				{
					str = (psval.Atom as NameAtom).Text;
					if (str != "Inside" && str != "Outline" && str != "Bisect" && str != "InvisibleSphere" && str != null)
						validation.ReportIncorrectEntryValue(str);
				}
				#endregion
				#region 'OS'
				validation.Start("OS");
				System.Nullable<Double> osval = EntryOS;
				// OS may be zero: 0 passes, -1 is reported.
				if (osval != null && osval < 0)
					validation.ReportIncorrectEntryValue(osval.ToString());
				#endregion
				#region 'OB'
				validation.Start("OB");
				string obval = EntryOB;
				// OB accepts the four names allowed for PS plus Subtended.
				if (obval != "Inside" && obval != "Outline" && obval != "Bisect" && obval != "InvisibleSphere" && obval != "Subtended" && obval != null)
					validation.ReportIncorrectEntryValue(obval);
				#endregion
			}
			catch (Exception e)
			{
				// An exception from any entry read stops the remaining checks and is recorded
				// against this element instead of propagating.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region 'dictionary'
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}
		public string EntryCS
		{
			get { return GetName("CS"); }
			set { SetName("CS", value); }
		}
		public System.Nullable<double> EntryF
		{
			get { return GetReal("F"); }
			set { SetReal("F", value); }
		}
		public System.Nullable<double> EntryN
		{
			get { return GetReal("N"); }
			set { SetReal("N", value); }
		}
		public System.Nullable<double> EntryFOV
		{
			get { return GetReal("FOV"); }
			set { SetReal("FOV", value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPS = null;
		public Element EntryPS
		{
			get {
				if (mEntryPS == null)
				{
					Atom patom = DictAtom["PS"];
					// The resolved atom is used only to test whether the value is a number or a
					// name; the wrapper itself is built on patom.
					Atom a = Host.Resolve(patom);
					if (a != null)
					{
						if (a is NumAtom)
							mEntryPS = new Element(patom, Host);
						else if (a is NameAtom)
							mEntryPS = new Element(patom, Host);
					}
				}
				// Stays null when PS is absent or of another kind, so every later get repeats the
				// lookup.
				return mEntryPS;
			}
			set {
				// Every non-null value takes the same SetElement call with the autodetect factory,
				// and null is passed with no factory; the result becomes the new cached wrapper.
				if (value != null && value.Atom is NumAtom)
					mEntryPS = SetElement("PS", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is NameAtom)
					mEntryPS = SetElement("PS", false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryPS = SetElement("PS", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryPS = SetElement<Element>("PS", false, null, null);
			}
		}
		public System.Nullable<double> EntryOS
		{
			get { return GetReal("OS"); }
			set { SetReal("OS", value); }
		}
		public string EntryOB
		{
			get { return GetName("OB"); }
			set { SetName("OB", value); }
		}
		#endregion
		#region 'populate cache'
		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the PS wrapper so it is rebuilt from the dictionary on the next read.
			mEntryPS = null;
		}

		#endregion
	}
}
