/*
 * Wraps a PDF number-format dictionary, with typed accessors for its entries, the required keys U
 * and C, PDF 1.0 versioning for every key it knows, and validation. Binding to an existing atom
 * fails unless the atom is a dictionary. Validate checks the allowed names for Type, F and O,
 * requires U and C, and rejects a D value below 1. The class caches nothing, so every accessor
 * reads the dictionary directly and ClearCache only delegates to the base class.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Elements
{
	#region NumberFormatElement
	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class NumberFormatElement : Element
	{
		#region Constructors
		/// <summary>
		/// Unlike the navigator and tree elements, the parameterless constructor leaves Indirect at
		/// the base default.
		/// </summary>
		public NumberFormatElement() : base()
		{
		}

		/// <summary>
		/// Binds to an existing atom. Throws ArgumentException when Assign returns false, such as
		/// for a non-dictionary atom.
		/// </summary>
		public NumberFormatElement(Atom atom, Objects.IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am._("ElementNoAssign"));
		}
		public NumberFormatElement(Objects.IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am._("ElementNoAssign"));
		}
		/// <summary>
		/// Indirect or Direct overrides the default, and Default leaves it as is. The element is
		/// created in the relation's host.
		/// </summary>
		public NumberFormatElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

        public override bool Assign(Atom atom, Objects.IndirectObject host)
		{
			// Succeeds only if the base assignment succeeds and the bound atom is a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <inherit/>
        public override object Clone()
        {
            // The clone keeps the current Indirect setting.
            return Element.Clone<NumberFormatElement>(this, Indirect);
        }  
		#region Validation

		/// <inherit/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability","CA2000:DisposeObjectsBeforeLosingScope")]
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
            // U and C are the only keys this class adds to the required list.
            entries.AddRange(new string[] {EPDF.U, EPDF.C});
			#pragma warning restore SYSLIB0013
		}
		/// <inherit/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version reported by the base class wins. Otherwise every key listed below maps to
			// PDF 1.0, and unknown keys map to None.
			PDFVersion version =base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version;
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
			if(entry == EPDF.Type || entry == EPDF.U || entry == EPDF.C || 
				entry == EPDF.F || entry == EPDF.FD || entry == EPDF.RT || entry == EPDF.RD || 
				entry == EPDF.D || entry == EPDF.PS || entry == EPDF.SS || entry == EPDF.O)
                return PDFVersion.PDF10;
			#pragma warning restore SYSLIB0013
			return PDFVersion.None;
		}

		/// <inherit/>
		public override void Validate(Validation validation)
		{
			try{
				// When Start declines, the return still passes through finally, which clears the
				// context and calls Finish.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(EPDF.Type);
				{
                    #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                    string val;
                    // An absent Type or the number-format type name is accepted. Any other name is
                    // reported.
                    switch (val = EntryType)
                    #pragma warning restore SYSLIB0013
                    {
                        #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                        case EPDF.TypeNumberFormat:
                        #pragma warning restore SYSLIB0013
                        case null:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(EntryType);
                            break;
                    }
                }
				validation.Start(EPDF.U);
				// U is a required string and C is a required real. A null from either getter is
				// reported as missing.
				if(EntryU == null)
	                validation.ReportMissingRequiredEntry();
				validation.Start(EPDF.C);
				if(EntryC == null)
	                validation.ReportMissingRequiredEntry();
				validation.Start(EPDF.F);
	            {
                    #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                    string val;
                    // F accepts four names: the values of the key constants EPDF.D and EPDF.F,
                    // plus the round and truncate constants. A missing F is accepted.
                    switch (val = EntryF)
                    #pragma warning restore SYSLIB0013
                    {
                        #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                        case EPDF.D:
                        case EPDF.F:
                        case EPDF.NumberFormatF_Round:
                        case EPDF.NumberFormatF_Truncate:
                        #pragma warning restore SYSLIB0013
                        case null:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(EntryF);
                            break;
                    }
                }
				validation.Start(EPDF.D);
				{
					// A lifted comparison on int? is false for null, so an absent D passes. D = 0
					// or D = -3 is reported with its text, while D = 10 passes.
					int? val = EntryD;
					if(val < 1)
						validation.ReportIncorrectEntryValue(val.ToString());
				}
				validation.Start(EPDF.FD);
				// FD, RT, RD, PS and SS are read only to run their getters under their own scope.
				// No value rule is applied to them.
				_ = EntryFD;
				validation.Start(EPDF.RT);				
				_ = EntryRT;
				validation.Start(EPDF.RD);
				_ = EntryRD;
				validation.Start(EPDF.PS);
				_ = EntryPS;
				validation.Start(EPDF.SS);
				_ = EntrySS;
				validation.Start(EPDF.O);				
	            {
                    #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                    string val;
                    // O may be absent or one of the suffix and prefix constants. Any other name is
                    // reported.
                    switch (val = EntryO)
                    #pragma warning restore SYSLIB0013
                    {
                        #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                        case EPDF.NumberFormatO_Suffix:
                        case EPDF.NumberFormatO_Prefix:
                        #pragma warning restore SYSLIB0013
                        case null:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(EntryO);
                            break;
                    }
				}
			}
			catch(Exception e){validation.ReportException(this, e);}
			finally{ValidationContext = null; validation.Finish(this);}
		}
		#endregion Validation

		#region Helper Methods
        #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
        public string EntryType
		{
			get{return GetName(EPDF.Type);}
			set{SetName(EPDF.Type, value);}
		}
        public string EntryU
		{
			get{return GetString(EPDF.U);}
			set{SetString(EPDF.U, value);}
		}
        /// <summary>
        /// Real-valued entry. Null means the key is absent or not readable as a real.
        /// </summary>
        public double? EntryC
		{
			get{return GetReal(EPDF.C);}
			set{SetReal(EPDF.C, value);}
		}
        public string EntryF
		{
			get{return GetName(EPDF.F);}
			set{SetName(EPDF.F, value);}
		}
        /// <summary>
        /// Integer entry checked by Validate for values below 1.
        /// </summary>
        public int? EntryD
		{
			get{return GetNum(EPDF.D);}
			set{SetNum(EPDF.D, value);}
		}
        /// <summary>
        /// Boolean entry, null when the key is absent.
        /// </summary>
        public bool? EntryFD
		{
			get{return GetBool(EPDF.FD);}
			set{SetBool(EPDF.FD, value);}
		}
        public string EntryRT
		{
			get{return GetString(EPDF.RT);}
			set{SetString(EPDF.RT, value);}
		}
        public string EntryRD
		{
			get{return GetString(EPDF.RD);}
			set{SetString(EPDF.RD, value);}
		}
        public string EntryPS
		{
			get{return GetString(EPDF.PS);}
			set{SetString(EPDF.PS, value);}
		}
        public string EntrySS
		{
			get{return GetString(EPDF.SS);}
			set{SetString(EPDF.SS, value);}
		}
        public string EntryO
		{
			get{return GetName(EPDF.O);}
            set{SetName(EPDF.O, value);}
		}
		#pragma warning restore SYSLIB0013
        #endregion Helper Methods

        /// <inherit/>
        public override void ClearCache()
        {
            // There are no cached fields to reset, so only the base class's cache is cleared.
            base.ClearCache();
		}
	}
	#endregion NumberFormatElement
}
