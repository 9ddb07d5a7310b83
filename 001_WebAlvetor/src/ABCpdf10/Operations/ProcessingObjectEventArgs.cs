using System.ComponentModel;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	///	<p><strong>ProcessingObjectEventArgs</strong> provides the IndirectObject that is about to be processed as well as access to the related ProcessingInfo.</p>
	///	<p>If you want to stop processing for this object, set the <em>Cancel</em> member to true.</p>
	/// </summary>

	/// <exclude />
	[Category("Settings")]
	[Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
	public class ProcessingObjectEventArgs : CancelEventArgs {
		/// <summary>
		/// Set only by the constructor and never changed afterwards; Object returns it.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private WebAlvetor.ABCpdf10.Objects.IndirectObject _object;
		/// <summary>
		/// Never read by this class. It holds whatever a handler stores and is null until Tag is
		/// set.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private object _tag;
		/// <summary>
		/// This stays null when the single-argument constructor is used, so Info can return null.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private ProcessingInfo _info;
		/// <summary>
		///		<p>
		///			Constructs a ProcessingObjectEventArgs instance.
		///		</p>
		/// </summary>
		/// <param name="obj">
		///		The object about to be processed.
		///	</param>

		[Category("Settings")]
		[Description("ProcessingObjectEventArgs constructor.")]
    	public ProcessingObjectEventArgs( WebAlvetor.ABCpdf10.Objects.IndirectObject obj )
		: this( obj, null ) {
		}

		/// <summary>
		///		<p>
		///			Constructs a ProcessingObjectEventArgs instance.
		///		</p>
		/// </summary>
		/// <param name="obj">
		///		The object about to be processed.
		///	</param>
		/// <param name="info">
		///       	The ProcessingInfo that relates to this operation.
		///	</param>

 		[Category("Settings")]
		[Description("ProcessingObjectEventArgs constructor.")]
  	public ProcessingObjectEventArgs( WebAlvetor.ABCpdf10.Objects.IndirectObject obj, ProcessingInfo info ) {
          	// Neither argument is checked, so a null object or info is stored as given.
          	_object = obj;
          	_info = info;
		}

		/// <summary>
		///		<p>
		///			Gets the IndirectObject to be processed.
		///		</p>
		/// </summary>

   		[Category("Settings")]
		[Description("Gets the IndirectObject to be processed.")]
		public WebAlvetor.ABCpdf10.Objects.IndirectObject Object { get { return _object; } }
		/// <summary>
		///		<p>
		///			Gets or sets an object which can be used to save data about the event.
		///		</p>
		/// </summary>

  		[Category("Settings")]
		[Description("Gets or sets an object which can be used to save data about the event.")]
  		public object Tag { get { return _tag; } set { _tag = value; } }
		/// <summary>
		///		<p>
		///			Gets the info relative to the operation.
		///		</p>
		/// </summary>

  		[Category("Settings")]
		[Description("Gets the info relative to the operation.")]
	 	public ProcessingInfo Info { get { return _info; } }



	}
}
