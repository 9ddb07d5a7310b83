/** @file
		Implements the D3DRadialMeasurementElement element type.
*/
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/** @ingroup Elements
	<summary>
	A radial measurement element.
	</summary>
	*/	
	public class D3DRadialMeasurementElement : D3DMeasurementElement
	{
		/** @hideconstructors */

		#region Constructors

		public D3DRadialMeasurementElement()
		{
		}
		
		/**
			<untranslated>Creates a new instance of <see cref="D3DRadialMeasurementElement"/> from an existing atom.</untranslated>
		*/
		public D3DRadialMeasurementElement(Atom atom,IndirectObject host)
			: this()
		{
			// Assign reports failure by returning false rather than throwing, so a false result
			// becomes an ArgumentException and the constructor never returns an element that is
			// not bound to the given atom and host.
			if (!Assign(atom,host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/**
			<untranslated>Creates a new instance of <see cref="D3DRadialMeasurementElement"/> with a supplied indirect object as its pixie.</untranslated>
		*/
		public D3DRadialMeasurementElement(IndirectObject obj)
			: this()
		{
			// Same rule as the atom constructor: if the indirect object cannot be taken on by
			// Assign, construction fails with an ArgumentException.
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/**
			<untranslated>Creates a new <see cref="D3DRadialMeasurementElement"/> compatible with the supplied element.</untranslated>
		*/
		public D3DRadialMeasurementElement(Element relation,CreationOptions options=CreationOptions.Default)
			: this()
		{
			// Indirect is only set for the two explicit options; CreationOptions.Default leaves
			// whatever value the parameterless construction produced, and Create then places the
			// new element in the same host as the relation element, so a null relation throws on
			// relation.Host.
			if (options==CreationOptions.Indirect)
				Indirect=true;
			if (options==CreationOptions.Direct)
				Indirect=false;
			Create(relation.Host);
		}

		#endregion

		#region Overrides

		/**
			<untranslated>Returns a copy of the element. See <see cref="Element.Clone"/></untranslated>
		*/
		public override object Clone()
		{
			// The copy keeps the current Indirect setting, so a clone of an indirect element is
			// itself created as indirect.
			return Element.Clone(this,Indirect);
		}

		#endregion

		#region Meta
		
		/// <summary>
		/// The caller's list is appended to, not replaced, and nothing removes duplicates.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries are added first, so this type's required keys follow whatever the
			// parent measurement element already demands.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512964490),am.bkj(1512976453),am.bkj(1512998862),am.bkj(1512998876),am.bkj(1512998302),am.bkj(1512998295),am.bkj(1512993837),am.bkj(1512998818),am.bkj(1512998843),am.bkj(1512991402),am.bkj(1512994349) });
		}

		/**
			Reports the first version of the PDF specification that the entry is used in
			or PDFVersion.Unknown if it is an unknown entry.
		*/
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class always wins; the local table below is consulted
			// only when the base returns Unknown.
			PDFVersion version=base.GetEntryVersion(entry);
			if (version!=PDFVersion.Unknown)
				return version;
			// Every key recognised here maps to PDF17Extension3; any other key falls through and
			// keeps PDFVersion.Unknown.
			if (entry=="C" || entry=="P" || entry=="R" || entry=="S" || entry=="U" || entry=="V")
				version=PDFVersion.PDF17Extension3;
			else if (entry==am.bkj(1512978064)
				|| entry==am.bkj(1512964490)
				|| entry==am.bkj(1512976453)
				|| entry==am.bkj(1512998862)
				|| entry==am.bkj(1512998876)
				|| entry==am.bkj(1512998793)
				|| entry==am.bkj(1512998302)
				|| entry==am.bkj(1512998295)
				|| entry==am.bkj(1512993837)
				|| entry==am.bkj(1512998818)
				|| entry==am.bkj(1512998843)
				|| entry==am.bkj(1512998252)
				|| entry==am.bkj(1512998790)
				|| entry==am.bkj(1512998815)
				|| entry==am.bkj(1512966457))
				version=PDFVersion.PDF17Extension3;
			// For example, an entry the base does not know and that is not in either test above
			// comes back as Unknown.
			return version;
		}

		#endregion

		#region Core

		/**
			See <see cref="Element.Validate"/>.
		*/
		public override void Validate(Validation validation)
		{
			// Any exception from an accessor or a nested Validate is handed to
			// validation.ReportException instead of escaping, and the finally block runs in all
			// cases, so Finish is called and ValidationContext reset even after the early return
			// below.
			try
			{
				// When Start declines this element, nothing further is checked, but the finally
				// block still calls Finish for it.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is stored only after base.Validate, so the parent's checks run
				// without it and the array blocks below can pass it on to their cached wrappers.
				ValidationContext=validation;

				validation.Start(am.bkj(1512978064));
				string s=EntryType;
				// A missing Type entry is accepted; only a present value that differs from the
				// expected one is reported.
				if (s!=am.bkj(1512998765) && s!=null)
					validation.ReportIncorrectEntryValue(s);

				validation.Start(am.bkj(1512964490));
				s=EntrySubtype;
				// Subtype is required: null is reported as missing, and a present but different
				// value is reported as incorrect, so each case raises at most one report.
				if (s==null)
					validation.ReportMissingRequiredEntry();
				if (s!=am.bkj(1512998245) && s!=null)
					validation.ReportIncorrectEntryValue(s);

				validation.Start(am.bkj(1512976453));
				IList<double>a=EntryAP;
				if (a==null)
					validation.ReportMissingRequiredEntry();
				// When the array exists, every element is read while the cached wrapper carries
				// this validation as its context, and the finally clears that context again even
				// if a read throws.
				if (a!=null)
				{
					int count=a.Count;
					try
					{
						mEntryAP.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=a[i];
						}
					}
					finally
					{
						mEntryAP.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512998862));
				IList<double>bb=EntryA1;
				if (bb==null)
					validation.ReportMissingRequiredEntry();
				// Same pattern as the previous array, checked as a required entry with elements
				// read under the shared context.
				if (bb!=null)
				{
					int count=bb.Count;
					try
					{
						mEntryA1.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=bb[i];
						}
					}
					finally
					{
						mEntryA1.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512998876));
				IList<double>c=EntryA2;
				if (c==null)
					validation.ReportMissingRequiredEntry();
				if (c!=null)
				{
					int count=c.Count;
					try
					{
						mEntryA2.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=c[i];
						}
					}
					finally
					{
						mEntryA2.ValidationContext=null;
					}
				}

				// The value is read under its own Start but no rule is applied to it.
				validation.Start(am.bkj(1512998793));
				s=EntryN2;

				validation.Start(am.bkj(1512998302));
				IList<double>d=EntryA3;
				// Unlike the arrays above, a missing array here raises no missing-entry report;
				// its elements are read only when it is present.
				if (d!=null)
				{
					int count=d.Count;
					try
					{
						mEntryA3.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=d[i];
						}
					}
					finally
					{
						mEntryA3.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512998295));
				IList<double>e=EntryA4;
				if (e!=null)
				{
					int count=e.Count;
					try
					{
						mEntryA4.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=e[i];
						}
					}
					finally
					{
						mEntryA4.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512993837));
				IList<double>f=EntryTP;
				if (f==null)
					validation.ReportMissingRequiredEntry();
				// Same required-array pattern: missing is reported, present arrays are read
				// element by element under the context.
				if (f!=null)
				{
					int count=f.Count;
					try
					{
						mEntryTP.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=f[i];
						}
					}
					finally
					{
						mEntryTP.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512998818));
				IList<double>g=EntryTX;
				if (g==null)
					validation.ReportMissingRequiredEntry();
				if (g!=null)
				{
					int count=g.Count;
					try
					{
						mEntryTX.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=g[i];
						}
					}
					finally
					{
						mEntryTX.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512998843));
				IList<double>h=EntryTY;
				if (h==null)
					validation.ReportMissingRequiredEntry();
				if (h!=null)
				{
					int count=h.Count;
					try
					{
						mEntryTY.ValidationContext=ValidationContext;
						for (int i=0; i<count; i++)
						{
							double v=h[i];
						}
					}
					finally
					{
						mEntryTY.ValidationContext=null;
					}
				}

				// EL and TS are only read; a null result is allowed and nothing is reported about
				// it.
				validation.Start(am.bkj(1512998252));
				double?EL=EntryEL;

				validation.Start(am.bkj(1512998790));
				EL=EntryTS;

				validation.Start(am.bkj(1512994742));
				IList<double>cl=EntryC;
				// An absent colour array is accepted; a present one must hold exactly three
				// components, each from 0 to 1.
				if (cl!=null)
				{
					int count=cl.Count;
					// For example, an array [0.5, 1.2] reports a count of 2 against 3, and the
					// loop then reports 1.2 as out of range.
					if (count!=3)
						validation.ReportIncorrectNumberOfEntries(3,count);
					try
					{
						mEntryC.ValidationContext=ValidationContext;
						for (int j=0; j<count; j++)
						{
							double v=cl[j];
							// The two bounds are tested separately, so 0 and 1 themselves pass and
							// only values outside that range are reported.
							if (v<0)
								validation.ReportIncorrectEntryValue(v.ToString());
							if (v>1)
								validation.ReportIncorrectEntryValue(v.ToString());
						}
					}
					finally
					{
						mEntryC.ValidationContext=null;
					}
				}

				validation.Start(am.bkj(1512991402));
				// The numeric value is required, so a missing entry is detected through HasValue
				// rather than a null check.
				if (!EntryV.HasValue)
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1512994349));
				if (EntryU==null)
					validation.ReportMissingRequiredEntry();

				// P, UT, SC and R are read under their own Start calls but have no rules applied
				// here.
				validation.Start(am.bkj(1512964928));
				int?P=EntryP;

				validation.Start(am.bkj(1512998815));
				s=EntryUT;

				validation.Start(am.bkj(1512966457));
				bool?SC=EntrySC;

				validation.Start(am.bkj(1512987189));
				bool?R=EntryR;

				validation.Start(am.bkj(1512988249));
				var p=EntryS;
				// A present sub-element must be stored by reference; an inline one is reported
				// through ReportNotIndirectObject, and in both cases it is then validated
				// recursively with the same validation.
				if (p!=null)
				{
					if (p.Ref==null && ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					p.Validate(validation);
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this,e);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion
		
		#region Entry Accessors

		/**
			Required entry accessor
		*/
		public IList<double> EntryAP
		{
			get
			{
				// The wrapper is built on the first get and cached in mEntryAP, so later gets
				// return the same object until ClearCache or the setter replaces it.
				if (mEntryAP==null)
					mEntryAP=GetAtomicArrayElement<double>(am.bkj(1512976453),false,AtomicTypes.Numbers);
				return mEntryAP;
			}
			set
			{
				// The setter stores whatever SetAtomicArrayElement returns, which keeps the cache
				// in step with the value just written.
				mEntryAP=SetAtomicArrayElement(am.bkj(1512976453),AtomicTypes.Numbers,mEntryAP,value);
			}
		}


		/**
			Required entry accessor
		*/
		public IList<double> EntryA1
		{
			get
			{
				if (mEntryA1==null)
					mEntryA1=GetAtomicArrayElement<double>(am.bkj(1512998862),false,AtomicTypes.Numbers);
				return mEntryA1;
			}
			set
			{
				mEntryA1=SetAtomicArrayElement(am.bkj(1512998862),AtomicTypes.Numbers,mEntryA1,value);
			}
		}


		/**
			Required entry accessor
		*/
		public IList<double> EntryA2
		{
			get
			{
				if (mEntryA2==null)
					mEntryA2=GetAtomicArrayElement<double>(am.bkj(1512998876),false,AtomicTypes.Numbers);
				return mEntryA2;
			}
			set
			{
				mEntryA2=SetAtomicArrayElement(am.bkj(1512998876),AtomicTypes.Numbers,mEntryA2,value);
			}
		}


		/**
			Optional entry accessor
		*/
		public string EntryN2
		{
			get
			{
				// String, number and boolean entries have no cache field; every get calls the
				// underlying getter again.
				return GetString(am.bkj(1512998793));
			}
			set
			{
				SetString(am.bkj(1512998793),value);
			}
		}


		/**
			Required entry accessor
		*/
		public IList<double> EntryA3
		{
			get
			{
				if (mEntryA3==null)
					mEntryA3=GetAtomicArrayElement<double>(am.bkj(1512998302),false,AtomicTypes.Numbers);
				return mEntryA3;
			}
			set
			{
				mEntryA3=SetAtomicArrayElement(am.bkj(1512998302),AtomicTypes.Numbers,mEntryA3,value);
			}
		}


		/**
			Required entry accessor
		*/
		public IList<double> EntryA4
		{
			get
			{
				if (mEntryA4==null)
					mEntryA4=GetAtomicArrayElement<double>(am.bkj(1512998295),false,AtomicTypes.Numbers);
				return mEntryA4;
			}
			set
			{
				mEntryA4=SetAtomicArrayElement(am.bkj(1512998295),AtomicTypes.Numbers,mEntryA4,value);
			}
		}


		/**
			Required entry accessor
		*/
		public IList<double> EntryTP
		{
			get
			{
				if (mEntryTP==null)
					mEntryTP=GetAtomicArrayElement<double>(am.bkj(1512993837),false,AtomicTypes.Numbers);
				return mEntryTP;
			}
			set
			{
				mEntryTP=SetAtomicArrayElement(am.bkj(1512993837),AtomicTypes.Numbers,mEntryTP,value);
			}
		}


		/**
			Required entry accessor
		*/
		public IList<double> EntryTX
		{
			get
			{
				if (mEntryTX==null)
					mEntryTX=GetAtomicArrayElement<double>(am.bkj(1512998818),false,AtomicTypes.Numbers);
				return mEntryTX;
			}
			set
			{
				mEntryTX=SetAtomicArrayElement(am.bkj(1512998818),AtomicTypes.Numbers,mEntryTX,value);
			}
		}


		/**
			Required entry accessor
		*/
		public IList<double> EntryTY
		{
			get
			{
				if (mEntryTY==null)
					mEntryTY=GetAtomicArrayElement<double>(am.bkj(1512998843),false,AtomicTypes.Numbers);
				return mEntryTY;
			}
			set
			{
				mEntryTY=SetAtomicArrayElement(am.bkj(1512998843),AtomicTypes.Numbers,mEntryTY,value);
			}
		}


		/**
			Optional entry accessor
		*/
		public double? EntryEL
		{
			get
			{
				return GetReal(am.bkj(1512998252));
			}
			set
			{
				SetReal(am.bkj(1512998252),value);
			}
		}


		/**
			Optional entry accessor
		*/
		public double? EntryTS
		{
			get
			{
				return GetReal(am.bkj(1512998790));
			}
			set
			{
				SetReal(am.bkj(1512998790),value);
			}
		}


		/**
			Optional entry accessor

			<para>
			An array of three numbers, each in the range 0 to 1.
			</para>
		*/
		public IList<double> EntryC
		{
			get
			{
				// Cached like the other arrays; the three-component, 0 to 1 range is not enforced
				// here, only reported by Validate.
				if (mEntryC==null)
					mEntryC=GetAtomicArrayElement<double>(am.bkj(1512994742),false,AtomicTypes.Numbers);
				return mEntryC;
			}
			set
			{
				mEntryC=SetAtomicArrayElement(am.bkj(1512994742),AtomicTypes.Numbers,mEntryC,value);
			}
		}


		/**
			Required entry accessor
		*/
		public double? EntryV
		{
			get
			{
				return GetReal(am.bkj(1512991402));
			}
			set
			{
				SetReal(am.bkj(1512991402),value);
			}
		}


		/**
			Required entry accessor
		*/
		public string EntryU
		{
			get
			{
				return GetString(am.bkj(1512994349));
			}
			set
			{
				SetString(am.bkj(1512994349),value);
			}
		}


		/**
			Optional entry accessor
		*/
		public int? EntryP
		{
			get
			{
				// GetNum returns an int?, so a null result means the entry could not be read as a
				// number.
				return GetNum(am.bkj(1512964928));
			}
			set
			{
				SetNum(am.bkj(1512964928),value);
			}
		}


		/**
			Optional entry accessor
		*/
		public string EntryUT
		{
			get
			{
				return GetString(am.bkj(1512998815));
			}
			set
			{
				SetString(am.bkj(1512998815),value);
			}
		}


		/**
			Optional entry accessor
		*/
		public bool? EntrySC
		{
			get
			{
				return GetBool(am.bkj(1512966457));
			}
			set
			{
				SetBool(am.bkj(1512966457),value);
			}
		}


		/**
			Optional entry accessor
		*/
		public bool? EntryR
		{
			get
			{
				return GetBool(am.bkj(1512987189));
			}
			set
			{
				SetBool(am.bkj(1512987189),value);
			}
		}


		/**
			Optional entry accessor

			<para>
			A projection annotation element, stored as an indirect object.
			</para>
		*/
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				// The first get caches the resulting element in mEntryS; the setter replaces that
				// cache with the result of SetElement.
				if (mEntryS==null)
					mEntryS=GetElement<ProjectionAnnotationElement>(am.bkj(1512988249),true,null);
				return mEntryS;
			}
			set
			{
				mEntryS=SetElement(am.bkj(1512988249),true,null,value);
			}
		}


		#endregion
	
		#region Cache
	
		/// <summary>
		/// Each field caches the wrapper built by its accessor; null means not yet loaded, and the
		/// attribute hides these fields from the debugger view.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA3;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA4;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;
	
		/**
			See <see cref="Element.ClearCache"/>.
		*/
		public override void ClearCache()
		{
			// Base state is cleared first, then every cached wrapper is dropped, so the next
			// accessor call rebuilds it through GetAtomicArrayElement or GetElement instead of
			// returning a stale object.
			base.ClearCache();
			mEntryAP=null;
			mEntryA1=null;
			mEntryA2=null;
			mEntryA3=null;
			mEntryA4=null;
			mEntryTP=null;
			mEntryTX=null;
			mEntryTY=null;
			mEntryC=null;
			mEntryS=null;
		}

		#endregion
	}
}
