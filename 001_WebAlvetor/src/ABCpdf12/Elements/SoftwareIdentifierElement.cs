using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Wraps a software identifier dictionary, where U is the only required entry.
	/// </summary>
	public class SoftwareIdentifierElement : Element
	{	
		public SoftwareIdentifierElement() : base()
		{
		}
		
		public SoftwareIdentifierElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SoftwareIdentifierElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SoftwareIdentifierElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}		
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}	
		
		public override object Clone()
		{
			return Clone<SoftwareIdentifierElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			entries.AddRange(new string[] {"U"});
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;
		
			switch (entry)
			{
				case "Type":
				case "U":
				case "L":
				case "LI":
				case "H":
				case "HI":
				case "OS":
					return PDFVersion.PDF10;
				default: 
					return PDFVersion.Unknown;
			}
		}
		
		public override void Validate(Validation validation)
		{		
			try
			{
				if (!validation.Start(this)) return;		
				
				base.Validate(validation);
				
				ValidationContext = validation;
				
				//Type
				
				validation.Start("Type");

				string type = EntryType;
								
				// Type is optional; if it is present it must be SftwrId.
				if (type != "SftwrId" && type != null) validation.ReportIncorrectEntryValue(type); //ISO32000-2:2020, 12.9, Table 363, Required if present, must be SftwrId for a software identifier artifact dictionary

				//U

				validation.Start("U");
				
				// U must be present, but its value is not parsed as a URI.
				if (EntryU == null)
					validation.ReportMissingRequiredEntry();
				
				//L

				validation.Start("L");

				var l = EntryL;
				
				if (l != null)
				{
					var count = l.Count;
				
					try
					{
						mEntryL.ValidationContext = ValidationContext;
						
						// Every L value must be zero or more; for example, [0 -4] reports "-4".
						// The count and ordering of the range are not checked.
						for (int i = 0; i < count; ++i) 
						{
							var ss_l = l[i];
							
							//ISO32000-2:2020, 12.9, Table 363, Must be a non-negative number
							if (ss_l < 0)
								validation.ReportIncorrectEntryValue(ss_l.ToString());
						}
					}
					finally
					{
						mEntryL.ValidationContext = null;
					}
				}
				
				//LI
				
				validation.Start("LI");

				// LI and HI are read but have no value rule, because any boolean or absence is
				// valid.
				var li = EntryLI;
				
				//H

				validation.Start("H");
				
				var h = EntryH;
				
				if (h != null)
				{
					var count = h.Count;
				
					try
					{
						mEntryH.ValidationContext = ValidationContext;
								
						// Same non-negative rule as L; for example, [3 7] passes.
						for (int i = 0; i < count; ++i) 
						{
							var ss_h = h[i];
							
							//ISO32000-2:2020, 12.9, Table 363, Must be a non-negative number
							if (ss_h < 0)
								validation.ReportIncorrectEntryValue(ss_h.ToString());
						}
					}
					finally
					{
						mEntryH.ValidationContext = null;
					}
				}
				
				//HI
				
				validation.Start("HI");

				var hi = EntryHI;
				
				//OS

				validation.Start("OS");				

				var os = EntryOS;
				
				if (os != null)
				{
					var count = os.Count;
				
					try
					{
						mEntryOS.ValidationContext = ValidationContext;
						
						// OS strings are only read; any text is accepted.
						for (int i = 0; i < count; ++i) 
						{
							var ss_os = os[i];
						}
					}
					finally
					{
						mEntryOS.ValidationContext = null;
					}
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}		
		/// <summary>
		/// (Optional) The type of PDF object that this dictionary describes; shall be SftwrId for a software identifier artifact dictionary.
		/// </summary>
		public string EntryType
		{ 
			get { return GetName("Type"); } 
			set { SetName("Type", value); } 
		}
		/// <summary>
		/// (Required) The URI of the software or device used to produce the PDF document.
		/// </summary>
		public string EntryU
		{ 
			get { return GetString("U"); } 
			set { SetString("U", value); } 
		}
		/// <summary>
		/// (Optional) An array of non-negative integers specifying a byte range of the URI that shall be suitable to ascertaining the namespace of the URI, or all of the URI if no array entry is provided.
		/// </summary>
		public IList<int> EntryL
		{ 
			get
			{ 
				if (mEntryL == null) 
					mEntryL = GetAtomicArrayElement<int>("L", false, AtomicTypes.Numbers);
				return mEntryL;	
			}
			set { mEntryL = SetAtomicArrayElement<int>("L", AtomicTypes.Numbers, mEntryL, value); } 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryL;
		/// <summary>
		/// (Optional) A boolean specifying whether the URI reflects the immediate producer of the PDF rather than a secondary tool. Default value: false.
		/// </summary>
		public bool? EntryLI
		{ 
			get { return GetBool("LI"); } 
			set { SetBool("LI", value); } 
		}
		/// <summary>
		/// (Optional) An array of non-negative integers specifying a byte range of the URI that shall be suitable to ascertaining the host domain of the URI, or all of the URI if no array entry is provided.
		/// </summary>
		public IList<int> EntryH
		{ 
			get
			{ 
				if (mEntryH == null) 
					mEntryH = GetAtomicArrayElement<int>("H", false, AtomicTypes.Numbers);
				return mEntryH;	
			}
			set { mEntryH = SetAtomicArrayElement<int>("H", AtomicTypes.Numbers, mEntryH, value); } 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;
		/// <summary>
		/// (Optional) A boolean specifying whether the URI reflects the immediate producer of the PDF rather than a secondary tool. Default value: false.
		/// </summary>
		public bool? EntryHI
		{ 
			get { return GetBool("HI"); } 
			set { SetBool("HI", value); } 
		}
		/// <summary>
		/// (Optional) An array of text strings specifying the operating systems the software is capable of running on. As specified by the associate URI.
		/// If missing, then the software is capable of running on any operating system.
		/// </summary>
		public IList<string> EntryOS
		{ 
			get
			{ 
				if (mEntryOS == null) 
					mEntryOS = GetAtomicArrayElement<string>("OS", false, AtomicTypes.Strings);
				return mEntryOS;	
			}
			set { mEntryOS = SetAtomicArrayElement<string>("OS", AtomicTypes.Strings, mEntryOS, value); } 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOS;
		
		public override void ClearCache()
		{
			base.ClearCache();
			
			mEntryL = null;
			// Every cached array wrapper is dropped so that the next access rereads the
			// dictionary.
			mEntryH = null;
			mEntryOS = null;
		}
	}
}
