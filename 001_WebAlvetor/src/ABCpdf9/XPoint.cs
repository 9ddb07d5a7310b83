using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Security.Permissions;
//
namespace WebAlvetor.ABCpdf9
{
	#region XPoint

	/// <summary>
	/// XPoint class.
	/// </summary>
	[Category("Component")]
	[Description("XPoint class.")]
	[DebuggerDisplay("\\{ X = {X} Y = {Y} \\}")]
  public class XPoint : IDisposable, IEquatable<XPoint>, IComparable<XPoint>
  {
    #region Constructors

    /// <summary>
    /// XPoint constructor.
    /// </summary>
    [Category("Settings")]
    [Description("XPoint constructor.")]
    public XPoint()
    {
      // Points made by the public constructors own their native point, marked by a null owner.
      mPoint = NPoint.New();
			if (mPoint.IsNull)
			{
				throw PDFException.Create(am.bkj(1512995506));
			}
      mOwner = null;
      mContainer = null;
    }
    
    /// <summary>
    /// XPoint constructor.
    /// </summary>
    /// <remarks>
    /// <para>If any x or y value is not specified, 0 is assumed.</para>
    /// <example>
    /// <para>Several strings are specified below:</para>
    /// <code>
    /// XPoint point1 = new XPoint("10 20");
    /// XPoint point2 = new XPoint("10 20 36pt"); // 720 units
    /// XPoint point3 = new XPoint("10 20 1in"); // 72 units
    /// </code>
    /// </example>
    /// </remarks>
    [Category("Settings")]
    [Description("XPoint constructor.")]
    public XPoint(string value)
    {
      mPoint = NPoint.New();
			if (mPoint.IsNull)
			{
				throw PDFException.Create(am.bkj(1512995506));
			}
      mOwner = null;
      mContainer = null;
      // The text is parsed by the native point; any value not given is taken as 0.
      mPoint.String = value;
			GC.KeepAlive(this);
    }

    /// <summary>
    /// XPoint constructor.
    /// </summary>
    [Category("Settings")]
    [Description("XPoint constructor.")]
    public XPoint(double x, double y)
    {
      mPoint = NPoint.New();
			if (mPoint.IsNull)
			{
				throw PDFException.Create(am.bkj(1512995506));
			}
      mOwner = null;
      mContainer = null;
      mPoint.X = x;
      mPoint.Y = y;
			GC.KeepAlive(this);
    }

    /// <summary>
    /// An owned point shares the owner's native point. Keeping the owner reference stops it being
    /// collected while this point is in use, and Dispose will not delete that native point.
    /// </summary>
    internal XPoint(NPoint point, XRect inContainer, object inOwner)
    {
      mPoint = point;
      mOwner = inOwner;
      mContainer = inContainer;
    }

    #endregion
 
    #region Methods

    /// <summary>
    /// Creates a deep copy of the current XPoint.
    /// </summary>
    /// <returns>The cloned XPoint.</returns>
    [Category("Settings")]
    [Description("Creates a deep copy of the current XPoint.")]
    public XPoint Clone()
    {
      // The copy gets its own native point with no owner or container, so it is unaffected when
      // the original is disposed.
      return new XPoint(XUtils.KeepAlive(this, mPoint.Clone()), null, null);
    }

    #endregion
    
    #region Destructors

    /// <summary>
    /// XPoint destructor.
    /// </summary>
    [Category("Settings")]
    [Description("XPoint destructor.")]
    ~XPoint()
    {
      Dispose(false);
    }

    #endregion

    #region Implement IDisposable

    /// <summary>
    /// Dispose of the XPoint.
    /// </summary>
    /// <seealso cref="M:System.IDisposable.Dispose"></seealso>
    [Category("Settings")]
    [Description("Dispose of the XPoint.")]
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose of the XPoint.
    /// </summary>
    [Category("Settings")]
    [Description("Dispose of the XPoint.")]
    protected virtual void Dispose(bool disposing)
    {
      // Deletes the native point only if nothing else owns it; either way the handle is emptied so
      // a second Dispose does nothing.
      if (!mPoint.IsNull)
      {
        if (mOwner == null)
        {
          mPoint.Delete();
        }
        mPoint = new NPoint();
      }
      mOwner = null;
			GC.KeepAlive(this);
    }

    internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates)
    {
      // The container's native rectangle must stay alive during the call, so it is kept reachable
      // like this object.
      mPoint.SetContext(units.ToString(), topDown, container.mRect.P, updateCoordinates);
			GC.KeepAlive(container);
			GC.KeepAlive(this);
    }
    
    #endregion
    
    #region Properties

    /// <summary>
    /// A string representation of the point.
    /// </summary>
    [Category("Settings")]
    [Description("A string representation of the point.")]
    public override string ToString()
    {
      return String;
    }

    /// <summary>
    /// A string representation of the point.
    /// </summary>
    /// <remarks>
    /// <para>Access the point in an XML like format.</para>
    /// <para>If any x or y value is not specified, 0 is assumed.</para>
    /// <example>
    /// <para>The code sample below assigns several strings to a test point:</para>
    /// <code>
    /// test.String = "10 20"; // X set to 10, Y set to 20
    /// test.String = "10 20 36pt"; // X set to 10 inches, Y set to 20 inches
    /// test.String = "10 20 1in"; // X set to 10 inches, Y set to 20 inches
    /// </code>
    /// <para>The string returned by String is always in its raw format 
    /// although trailing values of 0 are stripped. For example:</para>
    /// <code>
    /// XPoint point = new XPoint(10, 20);
    /// String test = point.String; // test is "10 20"
    /// </code>
    /// </example>
    /// </remarks>
    [Category("Settings")]
    [Description("A string representation of the point.")]
    public virtual string String 
    { 
      get { return XUtils.KeepAlive(this, mPoint.String); } 
      set 
      { 
        mPoint.String = value; 
				GC.KeepAlive(this);
      } 
    }

    /// <summary>
    /// The horizontal offset of the point from the bottom left.
    /// </summary>
    [Category("Settings")]
    [Description("The horizontal offset of the point from the bottom left.")]
    public virtual double X 
    { 
      get { return XUtils.KeepAlive(this, mPoint.X); } 
      set 
      { 
        mPoint.X = value; 
				GC.KeepAlive(this);
      } 
    }

    /// <summary>
    /// The vertical offset of the point from the bottom left.
    /// </summary>
    [Category("Settings")]
    [Description("The vertical offset of the point from the bottom left.")]
    public virtual double Y 
    { 
      get { return XUtils.KeepAlive(this, mPoint.Y); } 
      set 
      { 
        mPoint.Y = value; 
				GC.KeepAlive(this);
      } 
    }

    /// <summary>
    /// The point as a System.Drawing Point.
    /// </summary>
    /// <remarks>
    /// <para>Expose the X and Y as a System.Drawing.Point. This property will flip the Y coordinate 
    /// of, for example, an XPoint so that the Y coordinate seen in Point will have 
    /// smaller values toward the bottom of the page.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("The point as a System.Drawing Point.")]
    public virtual System.Drawing.Point Point
    {
      get
      {
        // With a container, Y is flipped against the container's height: with a height of 792 and
        // Y of 700, Point.Y is 92. Without one Y is passed through unchanged.
        double yy = mContainer != null ? mContainer.Height - this.Y : this.Y;
        // Convert.ToInt32 rounds half to even, so 10.5 becomes 10 and 11.5 becomes 12.
        return new System.Drawing.Point(Convert.ToInt32(this.X), Convert.ToInt32(yy));
      
      }
      set
      {
        this.X = value.X;
        // Applies the same flip as the getter, so setting and then reading Point gives the same
        // values back.
        this.Y = mContainer != null ? mContainer.Height - value.Y : value.Y;
      }
    }

    /// <summary>
    /// Set the point.
    /// </summary>
    [Category("Settings")]
    [Description("Set the point.")]
    public virtual void SetPoint(XPoint point)
    {
      // Copies the values into this point's native point, so both points stay independent
      // afterwards; a null point throws here.
      NPoint.CopyPoint(mPoint, point.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(point);
    }

    #endregion
    
    #region Comparison

    /// <summary>
    /// Test whether the two points are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two points are the same.")]
    public bool Equals(XPoint other)
    {
      // Compares values, not references, so two separate points with equal coordinates are equal;
      // null is never equal.
      bool result = other != null && mPoint.ValueEquals(other.mPoint);
      GC.KeepAlive(this);
      GC.KeepAlive(other);
      return result;
    } 

    /// <summary>
    /// Test whether the two points are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two points are the same.")]
    public override bool Equals(object obj)
    {
      return Equals(obj as XPoint);
    }

    /// <summary>
    /// A hash code for the XPoint.
    /// </summary>
    [Category("Settings")]
    [Description("A hash code for the XPoint.")]
    public override int GetHashCode()
    {
      return XUtils.KeepAlive(this, mPoint.GetValueHash());
    }

    public int CompareTo(XPoint other)
    {
      // Null sorts before every point, matching the usual CompareTo rule.
      int result = other == null ? 1 : mPoint.Compare(other.mPoint);
      GC.KeepAlive(this);
      GC.KeepAlive(other);
      return result;
    }

    #endregion

    #region Internal Fields - mPoint

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal NPoint mPoint;

    #endregion

    #region Private Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object mOwner;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XRect mContainer;

    #endregion
  }

	#endregion
}
