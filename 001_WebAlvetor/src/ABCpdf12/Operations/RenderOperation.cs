/*
 * Renders one page of a document to a file, a stream, a byte array or a Bitmap. The page is fixed
 * at construction: the constructor takes the document's current page, applies its rendering
 * metadata and gets native render options from the page's indirect object. Each output method
 * locks the abortable and checks that the page's object soup still exists. It then runs the render
 * through an OperationSentry wrapping a CallbackData, keeps the callback target and page alive
 * until the call returns, and unlocks in finally. Dispose and the finalizer mark the abortable
 * finished and delete the native options.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf14;
using Objects = WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations {
using Atoms = WebAlvetor.ABCpdf12.Atoms;
using Internal = WebAlvetor.ABCpdf14.Internal;

[Category( "Component" )]
[Description( "Operation to render pages in a document." )]
public sealed class RenderOperation : Operation {

    Internal.Abortable m_oAbortable;
    Internal.NRenderOpts m_opts;
    Objects.Page m_oPage;

    [Category( "Settings" )]
    [Description( "RenderOperation constructor." )]
    public RenderOperation( Doc doc ) {
        // Derived from the document's abortable; it is locked around each render and marked
        // finished on disposal.
        m_oAbortable = doc.mAbortable.MakeKid();
        // doc.Page must refer to a Page object, otherwise the cast gives null and the next
        // dereference throws. Changing doc.Page later does not change which page is rendered.
        m_oPage = doc.mObjects[doc.Page] as Objects.Page;
        m_opts = new Internal.NRenderOpts();
        // The metadata is applied before the options are created from the page.
        doc.Rendering.ApplyMetadata();
        m_opts = m_oPage.mIndirectObject.RenderInit();
        // Keeps the managed page reachable until the native RenderInit call has returned.
        System.GC.KeepAlive( m_oPage );
    }
    [Category( "Settings" )]
    [Description( "RenderOperation destructor." )]
    ~RenderOperation() {
        // Runs Dispose(false), so the native options are deleted even if Dispose is never called.
        Dispose( false );
    }

    [Category( "Settings" )]
    [Description( "Dispose of the Operation." )]
    protected override void Dispose( bool disposing ) {
        m_oAbortable.Finished();
        // A fresh empty options object replaces the deleted one, so a second Dispose deletes that
        // one and not the old handle.
        m_opts.Delete();
        m_opts = new Internal.NRenderOpts();
        if ( disposing ) {
            // The page reference is cleared only on explicit disposal, not from the finalizer.
            m_oPage= null;
        }
        base.Dispose( disposing );
    }
    [Category( "Operation" )]
    [Description( "Renders the current page in the document." )]
    public void Save( string path ) {
        try {
            m_oAbortable.Lock();
            Objects.ObjectSoup oEnv = m_oPage.mObjects;
            // A null soup means the page's objects are gone, so rendering stops here with an
            // exception.
            if ( oEnv == null ) {
                throw PDFException.Create( "Object soup has been deleted." );
            }
            // Ties the native callbacks to this operation and the page's object soup.
            CallbackData context = new CallbackData( this, oEnv );
            Internal.OperationSentry s = new Internal.OperationSentry( new Internal.OperationCallbackDelegate( context.Callback ) );
            s.RenderSave( m_oPage.mIndirectObject, m_opts, path, m_oPage.Doc.mDoc.SaveAppend );
            // Keeps the delegate's target alive through the native render, which may call back
            // into it.
            context.KeepAlive();
            System.GC.KeepAlive( m_oPage );
        }
        finally {
            m_oAbortable.Unlock();
        }
    }
    [Category( "Operation" )]
    [Description( "Renders the current page in the document." )]
    public void Save( string name, Stream stream ) {
        try {
            m_oAbortable.Lock();
            Objects.ObjectSoup oEnv = m_oPage.mObjects;
            if ( oEnv == null ) {
                throw PDFException.Create( "Object soup has been deleted." );
            }
            CallbackData context = new CallbackData( this, oEnv );
            Internal.OperationSentry s = new Internal.OperationSentry( new Internal.OperationCallbackDelegate( context.Callback ) );
            s.RenderSave( m_oPage.mIndirectObject, m_opts, name, stream, m_oPage.Doc.mDoc.SaveAppend );
            context.KeepAlive();
            System.GC.KeepAlive( m_oPage );
        }
        finally {
            m_oAbortable.Unlock();
        }
    }

    [Category( "Operation" )]
    [Description( "Renders the current page in the document." )]
    public byte[] GetData( string name ) {
        try {
            m_oAbortable.Lock();
            Objects.ObjectSoup oEnv = m_oPage.mObjects;
            if ( oEnv == null ) {
                throw PDFException.Create( "Object soup has been deleted." );
            }
            CallbackData context = new CallbackData( this, oEnv );
            Internal.OperationSentry s = new Internal.OperationSentry( new Internal.OperationCallbackDelegate( context.Callback ) );
            byte[] bfr = s.RenderGetData( m_oPage.mIndirectObject, m_opts, name );
            context.KeepAlive();
            System.GC.KeepAlive( m_oPage );
            return bfr;
        }
        finally {
            m_oAbortable.Unlock();
        }
    }
    [Category( "Operation" )]
    [Description( "Renders the current page in the document." )]
    public Bitmap GetBitmap() {
        try {
            m_oAbortable.Lock();
            Objects.ObjectSoup oEnv = m_oPage.mObjects;
            if ( oEnv == null ) {
                throw PDFException.Create( "Object soup has been deleted." );
            }
            CallbackData context = new CallbackData( this, oEnv );
            Internal.OperationSentry s = new Internal.OperationSentry( new Internal.OperationCallbackDelegate( context.Callback ) );
            Bitmap bmp = s.RenderGetBitmap( m_oPage.mIndirectObject, m_opts );
            context.KeepAlive();
            System.GC.KeepAlive( m_oPage );
            return bmp;
        }
        finally {
            m_oAbortable.Unlock();
        }
    }
}
}
