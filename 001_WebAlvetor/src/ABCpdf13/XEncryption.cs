/*
 * Wraps an NEncryption handle and exposes its settings (type, user and owner passwords, metadata
 * flag, permission flags and crypt methods) as properties that forward each get or set to that
 * handle. Every accessor touches the handle and then calls GC.KeepAlive, directly or through
 * XUtils.KeepAlive, so the wrapper stays reachable until the call returns; otherwise the finalizer
 * could run Dispose(false) mid-call. The owner field decides whether disposal deletes the
 * underlying object. The String property writes all settings as one semicolon-separated record,
 * and its setter reads that record back in the same order, applying the crypt methods last.
 */
using System;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14;
namespace WebAlvetor.ABCpdf13{
    /// <summary>XEncryption class.</summary>
    [System.ComponentModel.Category("Component"),System.ComponentModel.Description("XEncryption class.")]
    public class XEncryption:System.IDisposable{
        /// <summary>
        /// Handle to the underlying encryption object; Dispose resets it to default, and its IsNull
        /// check is what lets a second Dispose do nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf14.Internal.NEncryption encryption;
        /// <summary>
        /// When non-null, another object owns the handle, so Dispose only drops the reference and
        /// leaves deletion to that owner.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object owner;
        /// <summary>
        /// No arguments are checked here; passing a null inOwner makes this wrapper responsible for
        /// deleting inEnc.
        /// </summary>
        internal XEncryption(WebAlvetor.ABCpdf14.Internal.NEncryption inEnc,object inOwner){
            this.encryption=inEnc;
            this.owner=inOwner;
        }
        /// <summary>XEncryption destructor.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("XEncryption destructor.")]
        ~XEncryption(){
            // Dispose(bool) ignores its flag, so finalization does the same cleanup an explicit
            // Dispose would.
            this.Dispose(false);
        }
        /// <summary>Dispose of the XEncryption.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Dispose of the XEncryption.")]
        public void Dispose(){
            this.Dispose(true);
            // After an explicit Dispose the finalizer is not needed; without this call it would
            // run later and repeat the IsNull check for nothing.
            System.GC.SuppressFinalize(this);
        }
        /// <summary>Dispose of the XEncryption.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Dispose of the XEncryption.")]
        protected virtual void Dispose(bool disposing){
            // A handle that is already null, whether from an earlier Dispose or from construction,
            // skips deletion entirely.
            if(!this.encryption.IsNull){
                if(this.owner==null){
                    // Deletion happens only for an unowned handle; an owned one is left for its
                    // owner.
                    this.encryption.Delete();
                }
                // Clearing the field means a repeated Dispose or the finalizer can never delete
                // the same object twice.
                this.encryption=default(WebAlvetor.ABCpdf14.Internal.NEncryption);
            }
            this.owner=null;
            // Keeps the wrapper reachable until the handle work above has finished.
            System.GC.KeepAlive(this);
        }
        /// <summary>The level of encryption to use.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("The level of encryption to use.")]
        public virtual int Type{
            // The value is read from the handle first, then passed through XUtils.KeepAlive with
            // this; no range check is made on either get or set.
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.Type);}
            set{this.encryption.Type=value;System.GC.KeepAlive(this);}
        }
        /// <summary>The crypt method for strings.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("The crypt method for strings.")]
        public virtual CryptMethodType StringCryptionMethod{
            get{
                // Index 0 asks for the string method; the stream getter below uses index 1.
                int method=this.encryption.GetCryptMethod(0);
                System.GC.KeepAlive(this);
                // A negative result means no method is set and maps to None. A value of zero or
                // more is cast as is, so a number with no named member still comes back as an enum
                // value.
                if(method<0){
                    return CryptMethodType.None;
                }else{
                    return (CryptMethodType)method;
                }
            }
        }
        /// <summary>The crypt method for streams.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("The crypt method for streams.")]
        public virtual CryptMethodType StreamCryptionMethod{
            get{
                int method=this.encryption.GetCryptMethod(1);
                System.GC.KeepAlive(this);
                if(method<0){
                    return CryptMethodType.None;
                }else{
                    return (CryptMethodType)method;
                }
            }
        }
        /// <summary>Sets the crypt methods.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Sets the crypt methods.")]
        public virtual void SetCryptMethods(CryptMethodType method){
            // None cannot be set; a single method goes down as a one-element array, with no
            // separate string and stream entries.
            if(method==CryptMethodType.None){throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981638));}
            this.encryption.SetCryptMethods(new int[]{
                (int)method});
            System.GC.KeepAlive(this);
        }
        /// <summary>Sets the crypt methods.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Sets the crypt methods.")]
        public virtual void SetCryptMethods(CryptMethodType stringMethod,CryptMethodType streamMethod){
            // Neither slot may be None, which is why the String setter skips this call when both
            // parsed methods are None.
            if(stringMethod==CryptMethodType.None||streamMethod==CryptMethodType.None){throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981638));}
            // Two different methods are allowed only when one of them is Identity. For example,
            // Identity paired with any other method passes, while two different non-Identity
            // methods throw.
            if(stringMethod!=streamMethod&&stringMethod!=CryptMethodType.Identity&&streamMethod!=CryptMethodType.Identity){throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981630));}
            // Order in the array is string method first, then stream method, matching indices 0
            // and 1 in the getters.
            this.encryption.SetCryptMethods(new int[]{
                (int)stringMethod,(int)streamMethod});
            System.GC.KeepAlive(this);
        }
        /// <summary>The user password.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("The user password.")]
        public virtual string Password{
            // Passed straight through with no null handling; the String getter is what turns a
            // null password into an empty field.
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.Password);}
            set{this.encryption.Password=value;System.GC.KeepAlive(this);}
        }
        /// <summary>The owner password.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("The owner password.")]
        public virtual string OwnerPassword{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.OwnerPassword);}
            set{this.encryption.OwnerPassword=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether to encrypt the document metadata.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether to encrypt the document metadata.")]
        public virtual bool EncryptMetadata{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.EncryptMetadata);}
            set{this.encryption.EncryptMetadata=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can print the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can print the document.")]
        public virtual bool CanPrint{
            // Each permission flag forwards to the property of the same name on the handle; none
            // depends on another here.
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanPrint);}
            set{this.encryption.CanPrint=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can modify the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can modify the document.")]
        public virtual bool CanChange{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanChange);}
            set{this.encryption.CanChange=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can copy from the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can copy from the document.")]
        public virtual bool CanCopy{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanCopy);}
            set{this.encryption.CanCopy=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can edit the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can edit the document.")]
        public virtual bool CanEdit{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanEdit);}
            set{this.encryption.CanEdit=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can fill forms in the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can fill forms in the document.")]
        public virtual bool CanFillForms{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanFillForms);}
            set{this.encryption.CanFillForms=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can extract detail from the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can extract detail from the document.")]
        public virtual bool CanExtract{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanExtract);}
            set{this.encryption.CanExtract=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can assemble the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can assemble the document.")]
        public virtual bool CanAssemble{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanAssemble);}
            set{this.encryption.CanAssemble=value;System.GC.KeepAlive(this);}
        }
        /// <summary>Whether a user can print a high resolution copy of the document.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("Whether a user can print a high resolution copy of the document.")]
        public virtual bool CanPrintHi{
            get{return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this,this.encryption.CanPrintHi);}
            set{this.encryption.CanPrintHi=value;System.GC.KeepAlive(this);}
        }
        /// <summary>A string representation of the encryption state.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("A string representation of the encryption state.")]
        public override string ToString(){return this.String;}
        /// <summary>A string representation of the encryption state.</summary>
        [System.ComponentModel.Category("Settings"),System.ComponentModel.Description("A string representation of the encryption state.")]
        public virtual string String{
            get{
                StringBuilder builder=new StringBuilder(); // string from encryption state
						
                // Every field, including the last, is followed by ';', so Split in the setter
                // yields fifteen parts, the last one empty and never read.
                builder.Append(this.Type.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.Password!=null?this.Password.Replace(';','\uE025'):string.Empty).Append(';');
                builder.Append(this.OwnerPassword!=null?this.OwnerPassword.Replace(';','\uE025'):string.Empty).Append(';');
                // bool.ToString gives "True" or "False", which bool.Parse in the setter accepts.
                builder.Append(this.EncryptMetadata.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanPrint.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanChange.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanCopy.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanEdit.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanFillForms.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanExtract.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanAssemble.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                builder.Append(this.CanPrintHi.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
                // Enum.ToString writes the member name, or the number for a value with no name;
                // the setter's Enum.Parse accepts either form.
                builder.Append(this.StringCryptionMethod.ToString()).Append(';');
                builder.Append(this.StreamCryptionMethod.ToString()).Append(';');
                return builder.ToString();
            }
            set{
                // index walks the parts in exactly the order the getter writes them. A record with
                // fewer than fourteen parts throws IndexOutOfRangeException partway through, after
                // the earlier fields have already been applied.
                int index=0;
                // A null value throws at Split before any field is changed.
                string[] parts=value.Split(new Char[]{
                    ';'});
                // Parsing with the invariant culture matches how the getter formats Type.
                this.Type=int.Parse(parts[index++],System.Globalization.CultureInfo.InvariantCulture);
                // Passwords are assigned as parsed, so an empty field sets an empty password.
                this.Password=parts[index++].Replace('\uE025',';');
                this.OwnerPassword=parts[index++].Replace('\uE025',';');
                // bool.Parse ignores case and surrounding whitespace but throws FormatException on
                // any other text, again leaving earlier fields already applied.
                this.EncryptMetadata=bool.Parse(parts[index++]);
                this.CanPrint=bool.Parse(parts[index++]);
                this.CanChange=bool.Parse(parts[index++]);
                this.CanCopy=bool.Parse(parts[index++]);
                this.CanEdit=bool.Parse(parts[index++]);
                this.CanFillForms=bool.Parse(parts[index++]);
                this.CanExtract=bool.Parse(parts[index++]);
                this.CanAssemble=bool.Parse(parts[index++]);
                this.CanPrintHi=bool.Parse(parts[index++]);
                // This Enum.Parse overload is case-sensitive, so a name must match the casing that
                // ToString produced.
                CryptMethodType stringMethod=(CryptMethodType)Enum.Parse(typeof(CryptMethodType),parts[index++]);
                CryptMethodType streamMethod=(CryptMethodType)Enum.Parse(typeof(CryptMethodType),parts[index++]);
                // This runs last and rejects None. Both None means the crypt methods were never
                // set, so they are left as they are; a single None throws here, after every other
                // field has been applied.
                if(stringMethod!=CryptMethodType.None||streamMethod!=CryptMethodType.None){this.SetCryptMethods(stringMethod,streamMethod);}
            }
        }
    }
}
