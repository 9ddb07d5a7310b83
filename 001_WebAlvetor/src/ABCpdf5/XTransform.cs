/*
 * Wraps a native 2D affine transform handle (NTransform) and exposes it as an object that is
 * edited in place and disposed like any other resource. Each edit (Reset, Invert, Translate,
 * Rotate, Magnify, Skew, String, Matrix) forwards directly to the native handle, so calls build on
 * the current state in the order they are made. Whether disposal deletes the native object depends
 * on mOwner: a null owner means this wrapper deletes it, and a non-null owner means the wrapper
 * only drops its reference. Each native call is followed by a keep-alive on this, so the finalizer
 * cannot run while the native call is still using the handle.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5
{
    [System.ComponentModel.Category( "Component" )]
    [System.ComponentModel.Description( "XTransform class." )]
    public class XTransform : System.IDisposable
    {
    #region internals

        /// <summary>
        /// Wraps a handle that already exists; when inOwner is non-null, Dispose leaves the native
        /// object for that owner to delete.
        /// </summary>
        internal XTransform( WebAlvetor.ABCpdf14.Internal.NTransform inTrans, object inOwner )
        {
            mTransform = inTrans;
            mOwner = inOwner;
        }    

    #endregion

    #region construction

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "XTransform constructor." )]
        public XTransform()
        {
            // Creates a fresh native transform that this instance owns; a null handle is turned
            // into a PDFException rather than kept.
            mTransform = WebAlvetor.ABCpdf14.Internal.NTransform.New();
            if ( mTransform.IsNull ) throw PDFException.Create(am.bkj(1512996729));
            mOwner = null;
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "XTransform destructor." )]
        ~XTransform()
        {
            // Finalizer path: runs the same release logic as Dispose, so an undisposed owned
            // transform is still deleted.
            Dispose( false );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Dispose of the XTransform." )]
        public void Dispose()
        {
            Dispose( true );
            // The handle has already been released, so the finalizer is skipped.
            System.GC.SuppressFinalize( this );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Dispose of the XTransform." )]
        protected virtual void Dispose( bool disposing )
        {
            if ( !mTransform.IsNull )
            {
                // Only a wrapper with no owner deletes the native object; a wrapper made through
                // the internal constructor with an owner just lets go of the handle.
                if ( mOwner == null )
                {
                    mTransform.Delete();
                }
                // Reset to the default handle so the field no longer refers to the released native
                // object.
                mTransform = default( WebAlvetor.ABCpdf14.Internal.NTransform );
            }
            mOwner = null;
            // Keeps this reachable until the native delete has finished.
            GC.KeepAlive( this );
        }

    #endregion

    #region methods

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "A string representation of the transform." )]
        public override string ToString()
        {
            // Returns the same text as the String property.
            return String;
        }

    #endregion

    #region properties

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "A string representation of the transform." )]
        public virtual string String
        {
            get
            {
                // The native string is returned through XUtils.KeepAlive together with this.
                return XUtils.KeepAlive( this, mTransform.String );
            }
            set
            {
                // Replaces the whole transform with the one described by the string, not combined
                // with the current state.
                mTransform.String = value;
                GC.KeepAlive( this );
            }
        }

    #endregion

    #region transform

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Reset to the identity." )]
        public virtual void Reset()
        {
            mTransform.Reset();
            GC.KeepAlive( this );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Invert the transform." )]
        public virtual void Invert()
        {
            mTransform.Invert();
            GC.KeepAlive( this );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Translate horizontally and vertically." )]
        public virtual void Translate( double x, double y )
        {
            mTransform.Translate( x, y );
            GC.KeepAlive( this );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Rotate about a locked anchor point (angle in degrees)." )]
        public virtual void Rotate( double degrees, double anchorX, double anchorY )
        {
            mTransform.Rotate( degrees, anchorX, anchorY );
            GC.KeepAlive( this );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Scale about a locked anchor point." )]
        public virtual void Magnify( double scaleX, double scaleY, double anchorX, double anchorY )
        {
            mTransform.Magnify( scaleX, scaleY, anchorX, anchorY );
            GC.KeepAlive( this );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "Skew horizontally and vertically about a locked anchor point." )]
        public virtual void Skew( double skewX, double skewY, double anchorX, double anchorY )
        {
            mTransform.Skew( skewX, skewY, anchorX, anchorY );
            GC.KeepAlive( this );
        }

        [System.ComponentModel.Category( "Settings" )]
        [System.ComponentModel.Description( "The transform as a System.Drawing Matrix." )]
        public virtual System.Drawing.Drawing2D.Matrix Matrix
        {
            get
            {
                double m11 = 0;
                double m12 = 0;
                double m21 = 0;
                double m22 = 0;
                double dx = 0;
                double dy = 0;
                // Reads the six affine coefficients from the native transform into locals through
                // ref parameters.
                mTransform.GetTransform( ref m11, ref m12, ref m21, ref m22, ref dx, ref dy );
                GC.KeepAlive( this );
                // The doubles are narrowed to float, so precision can be lost; a new Matrix is
                // built on each read, so changing it has no effect until it is assigned back.
                return new System.Drawing.Drawing2D.Matrix( (float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy );
            }
            set
            {
                // Matrix.Elements gives the six values in the order m11, m12, m21, m22, dx, dy,
                // matching SetTransform's parameters; the identity arrives as {1, 0, 0, 1, 0, 0}.
                float[] elements = value.Elements;
                mTransform.SetTransform( elements[0], elements[1], elements[2], elements[3], elements[4], elements[5] );
                GC.KeepAlive( this );
            }
        }

    #endregion

    #region internals

        /// <summary>
        /// Native transform handle that every member reads or edits.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        private WebAlvetor.ABCpdf14.Internal.NTransform mTransform;
        /// <summary>
        /// Null when this instance owns the handle; otherwise the object that owns it, which keeps
        /// Dispose from deleting it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        private object mOwner;

    #endregion
    }
}
