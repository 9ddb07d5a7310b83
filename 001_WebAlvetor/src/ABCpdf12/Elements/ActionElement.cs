using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Xml;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class ActionElement : Element
    {
        #region fields        

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<ActionElement> mEntryNext = null;

        #endregion

        #region ctor

        public ActionElement() : base() { }

        public ActionElement(Atoms.Atom atom, Objects.IndirectObject host) : this() 
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ExceptionStrings.AssignOfWrongType);
        }
        
        public ActionElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ExceptionStrings.AssignOfWrongType);
        }

        public ActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Element OM

        override public bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        
        override public object Clone()
        {
            return Clone<ActionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{"S"});
        }

        override public PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != 0)
                return v;
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "S": return PDFVersion.PDF10;
                case "Next": return PDFVersion.PDF12;
            }
            return v;
        }

        #endregion

        #region validation/fix

        override public void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string Type = EntryType;
                {
                    if (Type != "Action" && Type != null) 
                        validation.ReportIncorrectEntryValue(Type); 
                }
                validation.Start("S");
                string S = EntryS;
                switch (S)
                {
                    case null: validation.ReportMissingRequiredEntry(); break;
                    case "GoTo": 
                    case "GoToR": 
                    case "GoToE": 
                    case "GoToDp": 
                    case "Launch": 
                    case "Thread": 
                    case "URI": 
                    case "Sound": 
                    case "Movie": 
                    case "Hide": 
                    case "Named": 
                    case "SubmitForm": 
                    case "ResetForm": 
                    case "ImportData": 
                    case "JavaScript": 
                    case "SetOCGState": 
                    case "Rendition": 
                    case "Trans": 
                    case "GoTo3DView": 
                    case "RichMediaExecute": break;
                    default: validation.ReportIncorrectEntryValue(S); break; 
                }
                validation.Start("Next");
                ArrayElement<ActionElement> Next = EntryNext;
                if (Next != null)
                {
                    try
                    {
                        mEntryNext.ValidationContext = ValidationContext;
                        int count = Next.Count;
                        for (int i = 0; i < count; i++)
                        {
                            ActionElement o = Next[i];
                            if (o != null)
                                o.Validate(validation); 
                        }
                    }
                    finally
                    {
                        mEntryNext.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        /// <summary>
        /// Required: No. The type of PDF object that this dictionary describes; must be Action for an action dictionary.
        /// </summary>
        /// <value>The type of the entry.</value>
        /// <remarks>See the separate page on <see href="XObjects.html#OM Type Help">Working with Types</see>.</remarks>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Required: Yes. The type of action that this dictionary describes. PDF defines the values.    
        /// </summary>
        /// <value>The S.</value>
        /// <remarks>See the separate page on <see href="XObjects.html#OM Type Help">Working with Types</see>.</remarks>
        public string EntryS
        {
            get { return GetName("S"); }
            set { SetName("S", value); }
        }

        /// <summary>
        /// Required: No. An array of actions to follow after executing this action.
        /// </summary>
        /// <value>The next.</value>
        public ArrayElement<ActionElement> EntryNext
        {
            get
            {
                if (mEntryNext == null)
                    mEntryNext = this.GetArrayElement<ActionElement>("Next", false, true, false, ElementFactories.AutodetectFactory);
                return mEntryNext;
            }
            set
            {
                mEntryNext = this.SetArrayElement<ActionElement>("Next", false, true, false, ElementFactories.AutodetectFactory, value);
            }
        }


        #endregion

        #region FieldCache

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryNext = null;
        }
		
        #endregion
    }
}
