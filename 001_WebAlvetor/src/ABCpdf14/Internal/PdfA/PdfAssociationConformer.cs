/*
 * Keeps a conformity request as four 64-bit flag words exposed to the base PdfConformer, plus
 * caller-supplied lists for errors and messages. SetFlag maps a PdfAConformityName to up to three
 * masks through NValidation.GetConformityFlag and sets or clears those bits in the first three
 * words. IsNull tells whether nothing beyond the KeepDocModDate bits is requested; it loads those
 * masks once into static fields shared by all instances. A derived class must call FinishCreate
 * before InvokeDelegate is read, and Errors and Messages must be assigned before any report
 * arrives.
 */
using System.Runtime.CompilerServices;
using System.IO;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.am;


namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
internal abstract class PdfAssociationConformer : PdfConformer
{

    /// <summary>
    /// Set once the KeepDocModDate masks below have been fetched; the flag and masks are shared by
    /// all instances.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static bool keepMaskLoaded;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static long keepMask0;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static long keepMask1;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static long keepMask2;

    /// <summary>
    /// Words 0 to 2 are written by SetFlag. _unmanagedFlags3 is not touched by SetFlag, and it must
    /// be zero for IsNull to hold.
    /// </summary>
    protected long _unmanagedFlags0;

    protected long _unmanagedFlags1;

    protected long _unmanagedFlags2;

    protected long _unmanagedFlags3;

    /// <summary>
    /// Holds the delegate bound to this instance's Invoke. It keeps its default until FinishCreate
    /// runs, so its Invoke is null before then.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PdfAssociationConformer.InvokeHolder invokeHolder;

    /// <summary>
    /// Null until assigned through Errors; ReportError adds to whatever list is set at the time.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<string> errors;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<string> messages;

    public PdfAssociationConformer(Doc doc) : base(doc)
    {
    }

    /// <summary>
    /// Binds the Invoke delegate; PdfUAConformer calls this first in its constructor.
    /// </summary>
    public void FinishCreate()
    {
        this.invokeHolder = new PdfAssociationConformer.InvokeHolder(this);
    }

    public override long UnmanagedFlags0
    {
        get
        {
            return this._unmanagedFlags0;
        }
    }

    public override long UnmanagedFlags1
    {
        get
        {
            return this._unmanagedFlags1;
        }
    }

    public override long UnmanagedFlags2
    {
        get
        {
            return this._unmanagedFlags2;
        }
    }

    public override long UnmanagedFlags3
    {
        get
        {
            return this._unmanagedFlags3;
        }
    }

    public bool IsNull
    {
        get
        {
            // When all four words are zero, the result is true without loading the masks.
            // Otherwise the KeepDocModDate masks are fetched once; only as many as the returned
            // count are stored, and the rest stay 0.
            if (!PdfAssociationConformer.keepMaskLoaded)
            {
                if (this._unmanagedFlags0 == 0L && this._unmanagedFlags1 == 0L && this._unmanagedFlags2 == 0L && this._unmanagedFlags3 == 0L)
                {
                    return true;
                }
                else
                {
                    long[] masks = new long[3];
                    int count = NValidation.GetConformityFlag(PdfAConformityName.KeepDocModDate, masks, masks.Length);
                    if (count > 0)
                    {
                        PdfAssociationConformer.keepMask0 = masks[0];
                    }

                    if (count > 1)
                    {
                        PdfAssociationConformer.keepMask1 = masks[1];
                    }

                    if (count > 2)
                    {
                        PdfAssociationConformer.keepMask2 = masks[2];
                    }

                    PdfAssociationConformer.keepMaskLoaded = true;
                }
            }

            // True when every set bit in the first three words lies inside the matching keep mask
            // and the fourth word is zero. For example, with only KeepDocModDate bits set in word
            // 0 the result is true; any other bit makes it false.
            return (this._unmanagedFlags0 & ~PdfAssociationConformer.keepMask0) == 0L && (this._unmanagedFlags1 & ~PdfAssociationConformer.keepMask1) == 0L && (this._unmanagedFlags2 & ~PdfAssociationConformer.keepMask2) == 0L && (this._unmanagedFlags3 & unchecked((long)0xFFFFFFFFFFFFFFFF)) == 0L;
        }
    }

    /// <summary>
    /// Throws unless LicenseIsPro holds, then returns the delegate bound in FinishCreate.
    /// </summary>
    public override WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate InvokeDelegate
    {
        get
        {
            PdfAssociationConformer.RequireProLicense();
            return this.invokeHolder.Invoke;
        }
    }

    public System.Collections.Generic.List<string> Errors
    {
        get
        {
            return this.errors;
        }
        set
        {
            this.errors = value;
        }
    }

    public System.Collections.Generic.List<string> Messages
    {
        get
        {
            return this.messages;
        }
        set
        {
            this.messages = value;
        }
    }

    private void AppendError(string text)
    {
        this.errors.Add(text);
    }

    private void AppendMessage(string text)
    {
        this.messages.Add(text);
    }

    /// <summary>
    /// Sets or clears the bits for name in as many words as GetConformityFlag reports, stopping
    /// early. A count of 1 changes only _unmanagedFlags0, and a count of 0 or less changes nothing.
    /// </summary>
    public void SetFlag(PdfAConformityName name, bool v)
    {
        long[] masks = new long[3];
        int count = NValidation.GetConformityFlag(name, masks, masks.Length);
        if (count <= 0)
        {
            return;
        }

        if (v)
        {
            this._unmanagedFlags0 |= masks[0];
        }
        else
        {
            this._unmanagedFlags0 &= ~masks[0];
        }

        if (count <= 1)
        {
            return;
        }

        if (v)
        {
            this._unmanagedFlags1 |= masks[1];
        }
        else
        {
            this._unmanagedFlags1 &= ~masks[1];
        }

        if (count <= 2)
        {
            return;
        }

        if (v)
        {
            this._unmanagedFlags2 |= masks[2];
        }
        else
        {
            this._unmanagedFlags2 &= ~masks[2];
        }
    }

    public override void ReportError(string s)
    {
        this.AppendError(s);
    }

    public override void ReportMessage(string s)
    {
        this.AppendMessage(s);
    }

    private static void RequireProLicense()
    {
        if (!NSettings.LicenseIsPro())
        {
            throw PDFException.Create(am.bkj(1512574587));
        }
    }

    /// <summary>
    /// Keeps one delegate bound to the conformer's Invoke, so every InvokeDelegate read hands out
    /// the same instance.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct InvokeHolder
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public readonly WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate Invoke;

        public InvokeHolder(PdfConformer conformer)
        {
            this.Invoke = new WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate(conformer.Invoke);
        }
    }

}

}
