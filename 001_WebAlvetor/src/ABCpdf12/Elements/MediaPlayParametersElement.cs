/*
 * Typed wrappers over PDF dictionary objects that link into a tree. A rendition points through its
 * C, P and SP entries to a clip, a play-parameters dictionary and a screen-parameters dictionary.
 * Play parameters lead through PL to a players dictionary, whose MU, A and NU arrays hold
 * player-info dictionaries, and through MH and BE to sub-dictionaries that may hold a duration.
 * Each class reads and writes its entries through base Element helpers keyed by strings, and
 * caches child elements in protected fields until ClearCache drops them. Validate walks the same
 * tree top-down, while GetEntryVersion and GetRequiredEntries give per-entry data to the base
 * class.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using System.Collections.Generic;
	using System.Diagnostics.Contracts;
	using System.IO;
	using WebAlvetor.ABCpdf12;
	using System.Diagnostics;
	#region MediaPlayParametersElement
	/// <summary>
	/// Play-parameters dictionary wrapper. Its Assign override succeeds only when the base
	/// assignment succeeds and the resulting Atom is a DictAtom, so an atom of any other kind is
	/// refused.
	/// </summary>
	public class MediaPlayParametersElement : Element
	{
		#region Constructors, Assign, Clone
		public MediaPlayParametersElement()
		{
		}
		public MediaPlayParametersElement(Atom atom, IndirectObject host): this()
		{
			// A false Assign, for example for an atom that is not a DictAtom, becomes an
			// ArgumentException, so this constructor never returns an unassigned instance.
			if(!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); 
		}
		public MediaPlayParametersElement(IndirectObject obj): this()
		{
			// This goes through the single-argument Assign overload of the base class; a false
			// result throws just like the atom constructor.
			if(!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); 
		}
		public MediaPlayParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Only Indirect and Direct force the flag, and both run before Create is called;
			// Default or any other option leaves Indirect as the base class set it.
			if(options == CreationOptions.Indirect) this.Indirect = true; 
			if(options == CreationOptions.Direct) this.Indirect = false; 
			// The relation is used only for its Host, so passing a null relation throws
			// NullReferenceException before Create runs.
			this.Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{ 
			return base.Assign(atom, host) && this.Atom is DictAtom; 
		}
		public override object Clone()
		{ 
			// Passing this.Indirect makes the copy direct or indirect to match the source.
			return Element.Clone<MediaPlayParametersElement>(this, this.Indirect); 
		}
		#endregion
	#region Entries
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			// Any answer other than None from the base is returned unchanged. Only entries the
			// base does not know are looked up here, and entries not listed keep None.
			if(ret != PDFVersion.None)
				return ret;

			// Each listed key maps to PDF10. Matching uses string equality, which is ordinal and
			// case-sensitive, so a key that differs only in case falls through and keeps None.
			switch(entry)
			{
				#region 12.6 Rich Media Annotations
				case var value when value == am.bkj(1512978064) : ret = PDFVersion.PDF10;  break; // Type
				case var value when value == am.bkj(1513005753) : ret = PDFVersion.PDF10;  break; // PL
				case var value when value == am.bkj(1513005750) : ret = PDFVersion.PDF10;  break; // MH
				case var value when value == am.bkj(1512992558) : ret = PDFVersion.PDF10;  break; // BE
				#endregion
			}
			return ret;
		}
		/// <summary>
		/// Clearing ValidationContext and calling Finish sit in finally. They run when Start(this)
		/// returns false and the method returns early, and also when a check throws.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;

				// ValidationContext is set only after base.Validate returns, and it stays set
				// while the entry getters and child validations below run.
				base.Validate(validation);
				this.ValidationContext = validation;

			#region 12.6 Rich Media Annotations
				// ReportIncorrectEntryValue and ReportMissingRequiredEntry get no key, so the
				// entry they refer to comes from the latest Start call. Keep each check directly
				// after its own Start.
				validation.Start(am.bkj(1512978064)); // Type
				string v_type = this.EntryType;
				// A null Type passes. Only a present value that differs from the expected name is
				// reported, and the reported value is the one actually found.
				if(v_type != am.bkj(1513009766) && v_type != null) 
					validation.ReportIncorrectEntryValue(v_type);
				validation.Start(am.bkj(1513005753)); // PL
				MediaPlayersElement v_pl = this.EntryPL;
				// PL, MH and BE are optional: when absent nothing is reported, and when present
				// the child validates itself with the same Validation object.
				if(v_pl != null) v_pl.Validate(validation);
				validation.Start(am.bkj(1513005750)); // MH
				MediaPlayParametersMhBeElement v_mh = this.EntryMH;
				if(v_mh != null) v_mh.Validate(validation);
				validation.Start(am.bkj(1512992558)); // BE
				MediaPlayParametersMhBeElement v_be = this.EntryBE;
				if(v_be != null) v_be.Validate(validation);
			#endregion

			}
			catch (System.Exception ex) 
			{ 
				// An exception from a getter or a child is reported against this element and not
				// rethrown. The entries after the failing one go unchecked, but the caller carries
				// on.
				validation.ReportException(this, ex); 
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region Type
		public string EntryType
		{
			get{ return this.GetName(am.bkj(1512978064)); }
			set{ this.SetName(am.bkj(1512978064), value); }
		}
		#endregion
		#region PL
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPlayersElement mEntryPL;
		public MediaPlayersElement EntryPL
		{
			get
			{
				// GetElement runs on the first read or after ClearCache, and its result is kept
				// for later reads.
				if(this.mEntryPL == null) this.mEntryPL = this.GetElement<MediaPlayersElement>(am.bkj(1513005753), false, null);
				return this.mEntryPL;
			}
			// The cache takes the return value of SetElement rather than the value argument, so
			// reads after a set return what SetElement returned.
			set{ this.mEntryPL = this.SetElement<MediaPlayersElement>(am.bkj(1513005753), false, null, value); }
		}
		#endregion
		#region MH
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPlayParametersMhBeElement mEntryMH;
		public MediaPlayParametersMhBeElement EntryMH
		{
			get
			{
				if(this.mEntryMH == null) this.mEntryMH = this.GetElement<MediaPlayParametersMhBeElement>(am.bkj(1513005750), false, null);
				return this.mEntryMH;
			}
			set{ this.mEntryMH = this.SetElement<MediaPlayParametersMhBeElement>(am.bkj(1513005750), false, null, value); }
		}
		#endregion
		#region BE
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPlayParametersMhBeElement mEntryBE;
		public MediaPlayParametersMhBeElement EntryBE
		{
			get
			{
				if(this.mEntryBE == null) this.mEntryBE = this.GetElement<MediaPlayParametersMhBeElement>(am.bkj(1512992558), false, null);
				return this.mEntryBE;
			}
			set{ this.mEntryBE = this.SetElement<MediaPlayParametersMhBeElement>(am.bkj(1512992558), false, null, value); }
		}
		#endregion
		/// <summary>
		/// The base cache is cleared first and then the three child caches, so the next get of PL,
		/// MH or BE reads the dictionary again. A newly cached entry needs its field reset here
		/// too.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryPL = null;
			this.mEntryMH = null;
			this.mEntryBE = null;
		}
		#endregion
	}
	#endregion

	#region MediaPlayParametersMhBeElement
	/// <summary>
	/// Sub-dictionary type used for both the MH and BE entries of play parameters. D is its only
	/// element entry; V, C, F, A and RC are scalars read from the dictionary on every access.
	/// </summary>
	public class MediaPlayParametersMhBeElement : Element
	{
		#region Constructors, Assign, Clone
		public MediaPlayParametersMhBeElement()
		{
		}
		public MediaPlayParametersMhBeElement(Atom atom, IndirectObject host): this()
		{
			if(!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); 
		}
		public MediaPlayParametersMhBeElement(IndirectObject obj): this()
		{
			if(!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); 
		}
		public MediaPlayParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect) this.Indirect = true; 
			if(options == CreationOptions.Direct) this.Indirect = false; 
			this.Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{ 
			// As in the other wrappers, success needs both the base assignment and a DictAtom.
			return base.Assign(atom, host) && this.Atom is DictAtom; 
		}
		public override object Clone()
		{ 
			return Element.Clone<MediaPlayParametersMhBeElement>(this, this.Indirect); 
		}
		#endregion
	#region Entries
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;

			// Six keys map to PDF10; any other key keeps the base answer, None included.
			switch(entry)
			{
				#region 12.3 Multimedia
				case var value when value == am.bkj(1512991402) : ret = PDFVersion.PDF10;  break; // V
				case var value when value == am.bkj(1512994742) : ret = PDFVersion.PDF10;  break; // C
				case var value when value == am.bkj(1512980394) : ret = PDFVersion.PDF10;  break; // F
				case var value when value == am.bkj(1512994389) : ret = PDFVersion.PDF10;  break; // D
				case var value when value == am.bkj(1512987307) : ret = PDFVersion.PDF10;  break; // A
				case var value when value == am.bkj(1512993915) : ret = PDFVersion.PDF10;  break; // RC
				#endregion
			}
			return ret;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;

				base.Validate(validation);
				this.ValidationContext = validation;

			#region 12.3 Multimedia
				// V, C, F, A and RC are only read, and no range or value rule is applied to them
				// here. The only failure these lines can report is an exception from a getter,
				// which the catch below records.
				validation.Start(am.bkj(1512991402)); // V
				int? v_v = this.EntryV;
				validation.Start(am.bkj(1512994742)); // C
				bool? v_c = this.EntryC;
				validation.Start(am.bkj(1512980394)); // F
				int? v_f = this.EntryF;
				validation.Start(am.bkj(1512994389)); // D
				MediaDurationElement v_d = this.EntryD;
				// D is the only nested element in this dictionary, so it is the only entry
				// validated recursively.
				if(v_d != null) v_d.Validate(validation);
				validation.Start(am.bkj(1512987307)); // A
				bool? v_a = this.EntryA;
				validation.Start(am.bkj(1512993915)); // RC
				double? v_rc = this.EntryRC;
			#endregion

			}
			catch (System.Exception ex) 
			{ 
				validation.ReportException(this, ex); 
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region V
		public int? EntryV
		{
			// V and F are read through GetNum as int?, while RC below goes through GetReal as
			// double? and C and A through GetBool.
			get{ return this.GetNum(am.bkj(1512991402)); }
			set{ this.SetNum(am.bkj(1512991402), value); }
		}
		#endregion
		#region C
		public bool? EntryC
		{
			get{ return this.GetBool(am.bkj(1512994742)); }
			set{ this.SetBool(am.bkj(1512994742), value); }
		}
		#endregion
		#region F
		public int? EntryF
		{
			get{ return this.GetNum(am.bkj(1512980394)); }
			set{ this.SetNum(am.bkj(1512980394), value); }
		}
		#endregion
		#region D
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaDurationElement mEntryD;
		public MediaDurationElement EntryD
		{
			get
			{
				// D is cached like the child elements of the other classes: null means unread, so
				// an absent D is looked up on each get.
				if(this.mEntryD == null) this.mEntryD = this.GetElement<MediaDurationElement>(am.bkj(1512994389), false, null);
				return this.mEntryD;
			}
			set{ this.mEntryD = this.SetElement<MediaDurationElement>(am.bkj(1512994389), false, null, value); }
		}
		#endregion
		#region A
		public bool? EntryA
		{
			get{ return this.GetBool(am.bkj(1512987307)); }
			set{ this.SetBool(am.bkj(1512987307), value); }
		}
		#endregion
		#region RC
		public double? EntryRC
		{
			get{ return this.GetReal(am.bkj(1512993915)); }
			set{ this.SetReal(am.bkj(1512993915), value); }
		}
		#endregion
		/// <summary>
		/// D is the only cached field in this class. The scalar properties keep no copy, so they
		/// need no reset.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryD = null;
		}
		#endregion
	}
	#endregion

	#region MediaPlayerInfoElement
	/// <summary>
	/// Player-info dictionary. PID is required: GetRequiredEntries lists it, and Validate reports
	/// its absence.
	/// </summary>
	public class MediaPlayerInfoElement : Element
	{
		#region Constructors, Assign, Clone
		public MediaPlayerInfoElement()
		{
		}
		public MediaPlayerInfoElement(Atom atom, IndirectObject host): this()
		{
			if(!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); 
		}
		public MediaPlayerInfoElement(IndirectObject obj): this()
		{
			if(!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); 
		}
		public MediaPlayerInfoElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect) this.Indirect = true; 
			if(options == CreationOptions.Direct) this.Indirect = false; 
			this.Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{ 
			return base.Assign(atom, host) && this.Atom is DictAtom; 
		}
		public override object Clone()
		{ 
			return Element.Clone<MediaPlayerInfoElement>(this, this.Indirect); 
		}
		#endregion
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base list is filled first and PID is added after it; AddRange does not check for
			// keys already present.
			base.GetRequiredEntries(entries);

		#region 12.6 Rich Media Annotations
			entries.AddRange(new string[]{am.bkj(1513005633)}); // PID
		#endregion

		}
	#region Entries
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;

			switch(entry)
			{
				#region 12.6 Rich Media Annotations
				case var value when value == am.bkj(1512978064) : ret = PDFVersion.PDF10;  break; // Type
				case var value when value == am.bkj(1513005633) : ret = PDFVersion.PDF10;  break; // PID
				case var value when value == am.bkj(1513005750) : ret = PDFVersion.PDF10;  break; // MH
				case var value when value == am.bkj(1512992558) : ret = PDFVersion.PDF10;  break; // BE
				#endregion
			}
			return ret;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;

				base.Validate(validation);
				this.ValidationContext = validation;

			#region 12.6 Rich Media Annotations
				validation.Start(am.bkj(1512978064)); // Type
				string v_type = this.EntryType;
				// As elsewhere, a null Type is accepted; only a present Type that differs from the
				// expected name is reported.
				if(v_type != am.bkj(1513009736) && v_type != null) 
					validation.ReportIncorrectEntryValue(v_type);
				validation.Start(am.bkj(1513005633)); // PID
				SoftwareIdentifierElement v_pid = this.EntryPID;
				// A missing PID is reported and nothing more is done with it; a present PID is
				// validated recursively under the same Start.
				if(v_pid == null) validation.ReportMissingRequiredEntry();
				if(v_pid != null) v_pid.Validate(validation);
				validation.Start(am.bkj(1513005750)); // MH
				// MH and BE are read here as the general Element type and not as one of the typed
				// sub-dictionary classes in this file.
				Element v_mh = this.EntryMH;
				if(v_mh != null) v_mh.Validate(validation);
				validation.Start(am.bkj(1512992558)); // BE
				Element v_be = this.EntryBE;
				if(v_be != null) v_be.Validate(validation);
			#endregion

			}
			catch (System.Exception ex) 
			{ 
				validation.ReportException(this, ex); 
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region Type
		public string EntryType
		{
			get{ return this.GetName(am.bkj(1512978064)); }
			set{ this.SetName(am.bkj(1512978064), value); }
		}
		#endregion
		#region PID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SoftwareIdentifierElement mEntryPID;
		public SoftwareIdentifierElement EntryPID
		{
			get
			{
				// Same caching rule as the other classes: the first get or the first get after
				// ClearCache reads the dictionary, and an absent entry is looked up again each
				// time.
				if(this.mEntryPID == null) this.mEntryPID = this.GetElement<SoftwareIdentifierElement>(am.bkj(1513005633), false, null);
				return this.mEntryPID;
			}
			set{ this.mEntryPID = this.SetElement<SoftwareIdentifierElement>(am.bkj(1513005633), false, null, value); }
		}
		#endregion
		#region MH
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;
		public Element EntryMH
		{
			get
			{
				if(this.mEntryMH == null) this.mEntryMH = this.GetElement<Element>(am.bkj(1513005750), false, null);
				return this.mEntryMH;
			}
			set{ this.mEntryMH = this.SetElement<Element>(am.bkj(1513005750), false, null, value); }
		}
		#endregion
		#region BE
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;
		public Element EntryBE
		{
			get
			{
				if(this.mEntryBE == null) this.mEntryBE = this.GetElement<Element>(am.bkj(1512992558), false, null);
				return this.mEntryBE;
			}
			set{ this.mEntryBE = this.SetElement<Element>(am.bkj(1512992558), false, null, value); }
		}
		#endregion
		/// <summary>
		/// All three cached children are reset so the next access reads the dictionary again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryPID = null;
			this.mEntryMH = null;
			this.mEntryBE = null;
		}
		#endregion
	}
	#endregion

	#region MediaPlayersElement
	/// <summary>
	/// Players dictionary whose MU, A and NU entries are arrays of player-info dictionaries.
	/// </summary>
	public class MediaPlayersElement : Element
	{
		#region Constructors, Assign, Clone
		public MediaPlayersElement()
		{
		}
		public MediaPlayersElement(Atom atom, IndirectObject host): this()
		{
			if(!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); 
		}
		public MediaPlayersElement(IndirectObject obj): this()
		{
			if(!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); 
		}
		public MediaPlayersElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect) this.Indirect = true; 
			if(options == CreationOptions.Direct) this.Indirect = false; 
			this.Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{ 
			return base.Assign(atom, host) && this.Atom is DictAtom; 
		}
		public override object Clone()
		{ 
			return Element.Clone<MediaPlayersElement>(this, this.Indirect); 
		}
		#endregion
	#region Entries
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;

			switch(entry)
			{
				#region 12.6 Rich Media Annotations
				case var value when value == am.bkj(1512978064) : ret = PDFVersion.PDF10;  break; // Type
				case var value when value == am.bkj(1513005663) : ret = PDFVersion.PDF10;  break; // MU
				case var value when value == am.bkj(1512987307) : ret = PDFVersion.PDF10;  break; // A
				case var value when value == am.bkj(1513005652) : ret = PDFVersion.PDF10;  break; // NU
				#endregion
			}
			return ret;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;

				base.Validate(validation);
				this.ValidationContext = validation;

			#region 12.6 Rich Media Annotations
				validation.Start(am.bkj(1512978064)); // Type
				string v_type = this.EntryType;
				if(v_type != am.bkj(1513012702) && v_type != null) 
					validation.ReportIncorrectEntryValue(v_type);
				validation.Start(am.bkj(1513005663)); // MU
				ArrayElement<MediaPlayerInfoElement> v_mu = this.EntryMU;
				// The count is taken once before the loop, each non-null item is validated, and a
				// null item is skipped without a report. While the loop runs, the array's own
				// ValidationContext is this element's context, and finally clears it even when an
				// item throws. The field mEntryMU is used directly because the getter call just
				// above filled it.
				if(v_mu != null){ var v_muc = v_mu.Count; try {this.mEntryMU.ValidationContext = this.ValidationContext; 	for(int v_mui = 0; v_mui < v_muc; v_mui++){ MediaPlayerInfoElement v_muv = v_mu[v_mui]; if(v_muv != null) v_muv.Validate(validation);}}finally{this.mEntryMU.ValidationContext = null;}}
				validation.Start(am.bkj(1512987307)); // A
				ArrayElement<MediaPlayerInfoElement> v_a = this.EntryA;
				// Same loop as MU, including clearing the array context in finally. When changing
				// one of the three array loops, keep the others in step.
				if(v_a != null){ var v_ac = v_a.Count; try {this.mEntryA.ValidationContext = this.ValidationContext; 	for(int v_ai = 0; v_ai < v_ac; v_ai++){ MediaPlayerInfoElement v_av = v_a[v_ai]; if(v_av != null) v_av.Validate(validation);}}finally{this.mEntryA.ValidationContext = null;}}
				validation.Start(am.bkj(1513005652)); // NU
				ArrayElement<MediaPlayerInfoElement> v_nu = this.EntryNU;
				// Third copy of the array loop, for NU; an empty array gives a count of zero and
				// no item is visited.
				if(v_nu != null){ var v_nuc = v_nu.Count; try {this.mEntryNU.ValidationContext = this.ValidationContext; 	for(int v_nui = 0; v_nui < v_nuc; v_nui++){ MediaPlayerInfoElement v_nuv = v_nu[v_nui]; if(v_nuv != null) v_nuv.Validate(validation);}}finally{this.mEntryNU.ValidationContext = null;}}
			#endregion

			}
			catch (System.Exception ex) 
			{ 
				validation.ReportException(this, ex); 
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region Type
		public string EntryType
		{
			get{ return this.GetName(am.bkj(1512978064)); }
			set{ this.SetName(am.bkj(1512978064), value); }
		}
		#endregion
		#region MU
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryMU;
		public ArrayElement<MediaPlayerInfoElement> EntryMU
		{
			get
			{
				// Array caches follow the same null-means-unread rule. The three boolean flags and
				// the null factory passed here match those in the setter, and any change should be
				// made in both.
				if(this.mEntryMU == null) this.mEntryMU = this.GetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005663), false, false, false, null);
				return this.mEntryMU;
			}
			set{ this.mEntryMU = this.SetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005663), false, false, false, null, value); }
		}
		#endregion
		#region A
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryA;
		public ArrayElement<MediaPlayerInfoElement> EntryA
		{
			get
			{
				if(this.mEntryA == null) this.mEntryA = this.GetArrayElement<MediaPlayerInfoElement>(am.bkj(1512987307), false, false, false, null);
				return this.mEntryA;
			}
			set{ this.mEntryA = this.SetArrayElement<MediaPlayerInfoElement>(am.bkj(1512987307), false, false, false, null, value); }
		}
		#endregion
		#region NU
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryNU;
		public ArrayElement<MediaPlayerInfoElement> EntryNU
		{
			get
			{
				if(this.mEntryNU == null) this.mEntryNU = this.GetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005652), false, false, false, null);
				return this.mEntryNU;
			}
			set{ this.mEntryNU = this.SetArrayElement<MediaPlayerInfoElement>(am.bkj(1513005652), false, false, false, null, value); }
		}
		#endregion
		/// <summary>
		/// All three array caches are reset; the next get calls GetArrayElement again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryMU = null;
			this.mEntryA = null;
			this.mEntryNU = null;
		}
		#endregion
	}
	#endregion

	#region MediaRenditionElement
	/// <summary>
	/// Media rendition built on RenditionElement. Unlike the other classes here it has no Assign
	/// override, so which atoms it accepts is decided by the base type.
	/// </summary>
	public class MediaRenditionElement : RenditionElement
	{
		#region Constructors, Assign, Clone
		public MediaRenditionElement()
		{
		}
		public MediaRenditionElement(Atom atom, IndirectObject host): this()
		{
			if(!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); 
		}
		public MediaRenditionElement(IndirectObject obj): this()
		{
			if(!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); 
		}
		public MediaRenditionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect) this.Indirect = true; 
			if(options == CreationOptions.Direct) this.Indirect = false; 
			this.Create(relation.Host);
		}
		public override object Clone()
		{ 
			return Element.Clone<MediaRenditionElement>(this, this.Indirect); 
		}
		#endregion
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

		#region 12.6 Rich Media Annotations
			// S and P are added to the base list of required entries.
			entries.AddRange(new string[]{am.bkj(1512988249), am.bkj(1512964928)}); // S, P
		#endregion

		}
	#region Entries
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;

			switch(entry)
			{
				#region 12.6 Rich Media Annotations
				case var value when value == am.bkj(1512978064) : ret = PDFVersion.PDF10;  break; // Type
				case var value when value == am.bkj(1512988249) : ret = PDFVersion.PDF10;  break; // S
				case var value when value == am.bkj(1512994742) : ret = PDFVersion.PDF10;  break; // C
				case var value when value == am.bkj(1512964928) : ret = PDFVersion.PDF10;  break; // P
				case var value when value == am.bkj(1513005613) : ret = PDFVersion.PDF10;  break; // SP
				#endregion
			}
			return ret;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;

				base.Validate(validation);
				this.ValidationContext = validation;

			#region 12.6 Rich Media Annotations
				validation.Start(am.bkj(1512978064)); // Type
				string v_type = this.EntryType;
				// EntryType and EntryS are not declared in this class; they come from
				// RenditionElement.
				if(v_type != am.bkj(1512994552) && v_type != null) 
					validation.ReportIncorrectEntryValue(v_type);
				validation.Start(am.bkj(1512988249)); // S
				string v_s = this.EntryS;
				// S is required. A null S is reported as missing and skips the value test; a
				// present value other than the expected one is reported as incorrect.
				if(v_s == null) validation.ReportMissingRequiredEntry();
				if(v_s != am.bkj(1513009610) && v_s != null) 
					validation.ReportIncorrectEntryValue(v_s);
				validation.Start(am.bkj(1512994742)); // C
				MediaClipElement v_c = this.EntryC;
				// C, P and SP are validated only when present, each by its own Validate under the
				// entry just started.
				if(v_c != null) v_c.Validate(validation);
				validation.Start(am.bkj(1512964928)); // P
				MediaPlayParametersElement v_p = this.EntryP;
				if(v_p != null) v_p.Validate(validation);
				validation.Start(am.bkj(1513005613)); // SP
				MediaScreenParametersElement v_sp = this.EntrySP;
				if(v_sp != null) v_sp.Validate(validation);
			#endregion

			}
			catch (System.Exception ex) 
			{ 
				validation.ReportException(this, ex); 
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region C
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaClipElement mEntryC;
		public MediaClipElement EntryC
		{
			get
			{
				// C is read through ElementFactories.AutodetectFactory, while P and SP pass a null
				// factory; the setter passes the same factory as the getter.
				if(this.mEntryC == null) this.mEntryC = this.GetElement<MediaClipElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory);
				return this.mEntryC;
			}
			set{ this.mEntryC = this.SetElement<MediaClipElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory, value); }
		}
		#endregion
		#region P
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPlayParametersElement mEntryP;
		public MediaPlayParametersElement EntryP
		{
			get
			{
				if(this.mEntryP == null) this.mEntryP = this.GetElement<MediaPlayParametersElement>(am.bkj(1512964928), false, null);
				return this.mEntryP;
			}
			set{ this.mEntryP = this.SetElement<MediaPlayParametersElement>(am.bkj(1512964928), false, null, value); }
		}
		#endregion
		#region SP
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaScreenParametersElement mEntrySP;
		public MediaScreenParametersElement EntrySP
		{
			get
			{
				if(this.mEntrySP == null) this.mEntrySP = this.GetElement<MediaScreenParametersElement>(am.bkj(1513005613), false, null);
				return this.mEntrySP;
			}
			set{ this.mEntrySP = this.SetElement<MediaScreenParametersElement>(am.bkj(1513005613), false, null, value); }
		}
		#endregion
		/// <summary>
		/// The three child caches are reset after the base cache, so the next get of C, P or SP
		/// reads the dictionary again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryC = null;
			this.mEntryP = null;
			this.mEntrySP = null;
		}
		#endregion
	}
	#endregion

	#region MediaScreenParametersElement
	/// <summary>
	/// Screen-parameters dictionary with MH and BE sub-dictionaries of their own type; it follows
	/// the same DictAtom rule and caching pattern as the play-parameters class.
	/// </summary>
	public class MediaScreenParametersElement : Element
	{
		#region Constructors, Assign, Clone
		public MediaScreenParametersElement()
		{
		}
		public MediaScreenParametersElement(Atom atom, IndirectObject host): this()
		{
			if(!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); 
		}
		public MediaScreenParametersElement(IndirectObject obj): this()
		{
			if(!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); 
		}
		public MediaScreenParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect) this.Indirect = true; 
			if(options == CreationOptions.Direct) this.Indirect = false; 
			this.Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{ 
			return base.Assign(atom, host) && this.Atom is DictAtom; 
		}
		public override object Clone()
		{ 
			return Element.Clone<MediaScreenParametersElement>(this, this.Indirect); 
		}
		#endregion
	#region Entries
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;

			switch(entry)
			{
				#region 12.6 Rich Media Annotations
				// Type, MH and BE map to PDF10; other keys keep the base answer.
				case var value when value == am.bkj(1512978064) : ret = PDFVersion.PDF10;  break; // Type
				case var value when value == am.bkj(1513005750) : ret = PDFVersion.PDF10;  break; // MH
				case var value when value == am.bkj(1512992558) : ret = PDFVersion.PDF10;  break; // BE
				#endregion
			}
			return ret;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;

				base.Validate(validation);
				this.ValidationContext = validation;

			#region 12.6 Rich Media Annotations
				validation.Start(am.bkj(1512978064)); // Type
				string v_type = this.EntryType;
				// A null Type is accepted and only a differing present value is reported.
				if(v_type != am.bkj(1513012575) && v_type != null) 
					validation.ReportIncorrectEntryValue(v_type);
				validation.Start(am.bkj(1513005750)); // MH
				MediaScreenParametersMhBeElement v_mh = this.EntryMH;
				// MH and BE are optional and validated only when present.
				if(v_mh != null) v_mh.Validate(validation);
				validation.Start(am.bkj(1512992558)); // BE
				MediaScreenParametersMhBeElement v_be = this.EntryBE;
				if(v_be != null) v_be.Validate(validation);
			#endregion

			}
			catch (System.Exception ex) 
			{ 
				validation.ReportException(this, ex); 
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region Type
		public string EntryType
		{
			get{ return this.GetName(am.bkj(1512978064)); }
			set{ this.SetName(am.bkj(1512978064), value); }
		}
		#endregion
		#region MH
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaScreenParametersMhBeElement mEntryMH;
		public MediaScreenParametersMhBeElement EntryMH
		{
			get
			{
				if(this.mEntryMH == null) this.mEntryMH = this.GetElement<MediaScreenParametersMhBeElement>(am.bkj(1513005750), false, null);
				return this.mEntryMH;
			}
			set{ this.mEntryMH = this.SetElement<MediaScreenParametersMhBeElement>(am.bkj(1513005750), false, null, value); }
		}
		#endregion
		#region BE
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaScreenParametersMhBeElement mEntryBE;
		public MediaScreenParametersMhBeElement EntryBE
		{
			get
			{
				if(this.mEntryBE == null) this.mEntryBE = this.GetElement<MediaScreenParametersMhBeElement>(am.bkj(1512992558), false, null);
				return this.mEntryBE;
			}
			set{ this.mEntryBE = this.SetElement<MediaScreenParametersMhBeElement>(am.bkj(1512992558), false, null, value); }
		}
		#endregion
		/// <summary>
		/// Both cached sub-dictionaries are reset so they are read again on the next get.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryMH = null;
			this.mEntryBE = null;
		}
		#endregion
	}
	#endregion
}
