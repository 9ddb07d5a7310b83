using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations {
	
	/// <summary>
	/// Provides data when an <see cref="IndirectObject">IndirectObject</see> has been processed during an operation.
	/// </summary>
	[
	Category("Settings"),
	Description("Provides data related to an Operation which has just been performed on an IndirectObject.")
	]
	public class ProcessedObjectEventArgs: EventArgs {

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IndirectObject mObject;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private object mTag;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mSuccessful;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProcessedObjectEventArgs">ProcessedObjectEventArgs</see> class.
		/// </summary>
		/// <param name="obj">The IndirectObject.</param>
		/// <param name="successful">Whether the current operation was successful.</param>
		[
		Category("Settings"),
		Description("ProcessedObjectEventArgs constructor.")
		]
		public ProcessedObjectEventArgs(IndirectObject obj, bool successful) {
			this.mObject = obj;
			// Tag always starts as null, and handlers can use it to attach their own data to this
			// event.
			this.mTag = null;
			this.mSuccessful = successful;
		}

		/// <summary>
		/// Gets the IndirectObject which has just been processed.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets the IndirectObject which has just been processed.")
		]
		public IndirectObject Object {
			get { return this.mObject; }
		}

		/// <summary>
		/// Gets or sets an object which can be used to save data about the event.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets an object which can be used to save data about the event.")
		]
		public object Tag {
			get { return this.mTag; }
			set { this.mTag = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the processing was successful.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets a value indicating whether the processing was successful.")
		]
		public bool Successful {
			get { return this.mSuccessful; }
		}
	}
}
