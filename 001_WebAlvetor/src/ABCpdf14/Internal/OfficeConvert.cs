/*
 * Converts Office documents to PDF and reads document type and metadata by late-bound COM calls to
 * an Office service manager. Each OpenOfficeDocument lazily creates the service manager and then
 * the desktop, loads a document hidden, and stores or queries it, releasing every COM object it
 * created in finally blocks. Operations on one instance are serialized by its mutex, and each one
 * arms a timer that kills the Office processes if the operation overruns the processing timeout.
 * Static state shared by all instances (a live-instance count, a memory limit in MB and a
 * 15-second check timer) is guarded by locking on the type, and kills Office once no instance is
 * live and its working set exceeds the limit.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using WebAlvetor.ABCpdf14;
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Options handed to an OpenOfficeDocument: the export filter data and how long one
	/// load-and-convert may run before the Office processes are killed.
	/// </summary>
	internal sealed class OfficeConversionParameters {
		public OfficeConversionParameters() {
			// Ten minutes is both the first due time and the repeat period of the per-operation
			// timeout timer.
			ProcessingTimeout = TimeSpan.FromMinutes(10);
		}
		/// <summary>
		/// Builds a fresh dictionary on each call, so callers may change it without affecting other
		/// conversions; the whole dictionary is passed as the "FilterData" export property.
		/// </summary>
		public static ListDictionary NewDefaultParameters() {
			return new ListDictionary {
											  {"Quiet", true},
											  {"Resolution", 90},
											  {"SkipEmptyPages", false},
											  {"TotalResolution", 72},
											  {"UseEmbeddedFonts", true},
											  {"UseEmbeddedImages", true},
											  {"UseOutlines", false},
											  {"UsePrintingPaper", true},
											  {"ViewWidth", 0}
										  };
		}
		/// <summary>
		/// Left null by default; OpenOfficeDocument.Parameters then substitutes
		/// NewDefaultParameters on first read.
		/// </summary>
		public ListDictionary Parameters;
		public TimeSpan ProcessingTimeout;
	}
	internal sealed partial class OpenOfficeDocument : IDisposable {
		/// <summary>
		/// Finalizer path; Dispose(bool) takes the same steps either way, so an undisposed instance
		/// still decrements the shared count and releases its COM objects.
		/// </summary>
		~OpenOfficeDocument() {
			Dispose(false);
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Runs at most once per instance because of the _isDisposed check, and decrements the
		/// instance count under the same type lock the constructor and ProcessInstanceCheck use, so
		/// the count stays consistent.
		/// </summary>
		void Dispose(Boolean dispose) {
			lock(typeof(OpenOfficeDocument))
			{
				if(!_isDisposed)
				{
					_isDisposed = true;
					ReleaseDocuments();
					--_instanceCount;
				}
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public OpenOfficeDocument(OfficeConversionParameters parameters) {
			// optional initialization
			_parameters = parameters.Parameters;
			_processingTimeout = parameters.ProcessingTimeout;
			// test for installation
			try {
				// Only probes whether the COM type is registered; no Office instance is started
				// here, and any failure simply reports Office as unavailable.
				var officeType = SafeUtils.Type_GetTypeFromProgID("com.sun.star.ServiceManager");
				_isAvailable = officeType!=null;
			}
			catch {
				_isAvailable = false;
			}
			// check for instance timer
			lock(typeof(OpenOfficeDocument))
			{
				// increase instance count
				++_instanceCount;
				// check timer
				if(_instanceCheckTimer==null)
				{
					// Runs only when no check timer exists, so the memory limit is refreshed from
					// the performance counter on the first instance or after the timer was
					// discarded; if the counter is missing, the current limit (900 MB by default)
					// is kept.
					try {
						using(var counter = new PerformanceCounter("ABCpdf", "OfficeMemory"))
						{
							_officeMemoryMB = (int)counter.NextValue();
						}
					}
					catch {
					}
					// The check fires every 15 seconds, starting 15 seconds after creation.
					var period = TimeSpan.FromSeconds(15);
					_instanceCheckTimer = new Timer(ProcessInstanceCheck, null, period, period);
				}
			}
			// Unnamed, so it serializes only the operations of this instance; ReleaseDocuments
			// closes it and sets it to null, so operations must not run after Dispose.
			_timeOperationMutex = new System.Threading.Mutex();
		}
		#region Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Int32 _instanceCount = 0;
		/// <summary>
		/// Threshold in megabytes compared with the Office process working set in
		/// ProcessInstanceCheck; shared by all instances.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Int32 _officeMemoryMB = 900;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Timer _instanceCheckTimer = null;
		#endregion

		#region Public Members
		/// <summary>
		/// Static, so setting it changes the limit for every instance; a later constructor that
		/// recreates the timer may overwrite it from the performance counter.
		/// </summary>
		public static Int32 MemoryLimitMB
		{
			get { return _officeMemoryMB; }
			set { _officeMemoryMB = value; }
		}
		public Boolean Available {
			get { return _isAvailable; }
		}
		public String PDFExceptionPrefix {
			get { return _pdfExceptionPrefix; }
			set { _pdfExceptionPrefix = value; }
		}
		/// <summary>
		/// Lazily fills in the defaults so ConvertDocument always passes a filter-data dictionary.
		/// </summary>
		public ListDictionary Parameters {
			get {
				if(_parameters==null) _parameters = OfficeConversionParameters.NewDefaultParameters();
				return _parameters;
			}
			set { _parameters = value; }
		}
		public TimeSpan ProcessingTimeout {
			get { return _processingTimeout; }
			set { _processingTimeout = value; }
		}
		#endregion

		#region Instance Management
		/// <summary>
		/// Double-checked creation of the single service manager for this instance; every other COM
		/// object is created through it.
		/// </summary>
		private object PrepareInstance() {
			if(_comOfficeServiceManager!=null)
					return _comOfficeServiceManager; // fastest route for repeated calls (check #1)
			lock(this)
			{
				if(_comOfficeServiceManager!=null)
					return _comOfficeServiceManager; // was created while we waited for the lock (check #2)
				var officeType = SafeUtils.Type_GetTypeFromProgID("com.sun.star.ServiceManager");
				if(officeType==null)
				{
					throw CreatePDFException("Unable to find Com type. Office may not be installed.");
				}
				try {
					_comOfficeServiceManager = Activator.CreateInstance(officeType);
				}
					catch(Exception ex) {
						// If creation fails with exactly this message, it waits 100 ms and tries
						// once more; any other exception, or a second failure, propagates to the
						// caller.
						var message = ex.Message;
						if(_comOfficeServiceManager == null) {
							if(message != "Old format or invalid type library." ) throw;
							Thread.Sleep(100);
							_comOfficeServiceManager = Activator.CreateInstance(officeType);
						}
					}
				if(_comOfficeServiceManager==null)
				{
					throw CreatePDFException("Unable to create instance of Com type. Office may not be installed.");
				}
				return _comOfficeServiceManager;
			}
		}
		/// <summary>
		/// Creates the desktop once through the service manager; the null check is repeated outside
		/// the lock so a failed creation raises a PDF exception.
		/// </summary>
		private object GetDesktop() {
			if(_comOffice!=null)
				return _comOffice;
			lock(this)
			{
				if(_comOffice==null)
					_comOffice = InvokeMemberOnValue(PrepareInstance(), "createInstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.frame.Desktop" });
			}
			if(_comOffice==null)
				throw CreatePDFException("Unable to create Office desktop.");
			return _comOffice;
		}
		/// <summary>
		/// Builds one name/value property struct; a value that is an ICollection is first turned
		/// into a nested sequence by MakeSequence, so a dictionary becomes a list of nested
		/// properties.
		/// </summary>
		private object MakePropertyValue(string name, object value) {
			var property = InvokeMemberOnValue(PrepareInstance(), "<struct factory>", BindingFlags.InvokeMethod, new object[] { "<property value type>" });
			if(property==null)
				throw CreatePDFException("Unable to create property value.");
			InvokeMemberOnValue(property, "<name property>", BindingFlags.SetProperty, new object[] { name });
			var collection = value as ICollection;
			var propertyValue = collection == null ? value : MakeSequence(collection);
			try {
				InvokeMemberOnValue(property, "<value property>", BindingFlags.SetProperty, new object[] { propertyValue });
			}
			finally {
				// The sequence built here is released once it has been assigned, whether or not
				// the assignment succeeded; the caller owns only the returned property.
				if(collection != null)
					SafeUtils.Marshal_ReleaseComObject(propertyValue);
			}
			return property;
		}
		/// <summary>
		/// Converts a collection into a COM value object holding an array: dictionaries and
		/// key/value collections become arrays of property values, and any other collection is
		/// passed through as its plain items.
		/// </summary>
		private object MakeSequence(ICollection values) {
			object[] items = null;
			bool ownsItems = true;
			try {
				int index = 0;
				IDictionary dictionary;
				ICollection<KeyValuePair<string, object>> stringPairs;
				ICollection<DictionaryEntry> entries;
				ICollection<KeyValuePair<object, object>> objectPairs;
				// IDictionary is tested first, so a ListDictionary such as Parameters takes this
				// branch and each entry's key is turned into text with ToString.
				if((dictionary = values as IDictionary) != null) {
					items = new object[dictionary.Count];
					foreach(DictionaryEntry entry in dictionary)
						items[index++] = MakePropertyValue(entry.Key.ToString(), entry.Value);
				}
				else if((stringPairs = values as ICollection<KeyValuePair<string, object>>) != null) {
					items = new object[stringPairs.Count];
					foreach(var pair in stringPairs)
						items[index++] = MakePropertyValue(pair.Key, pair.Value);
				}
				else if((entries = values as ICollection<DictionaryEntry>) != null) {
					items = new object[entries.Count];
					foreach(var entry in entries)
						items[index++] = MakePropertyValue(entry.Key.ToString(), entry.Value);
				}
				else if((objectPairs = values as ICollection<KeyValuePair<object, object>>) != null) {
					items = new object[objectPairs.Count];
					foreach(var pair in objectPairs)
						items[index++] = MakePropertyValue(pair.Key.ToString(), pair.Value);
				}
				else {
					// Items here belong to the caller, so the finally block must not release them.
					ownsItems = false;
					items = values as object[];
					if(items == null) {
						items = new object[values.Count];
						values.CopyTo(items, 0);
					}
				}
				var valueObject = InvokeMemberOnValue(PrepareInstance(), "<value object factory>", BindingFlags.InvokeMethod, null);
				if(valueObject == null)
					throw CreatePDFException("Unable to create value object.");
				InvokeMemberOnValue(valueObject, "<set value>", BindingFlags.InvokeMethod, new object[] { "<property value sequence type>", items });
				return valueObject;
			}
			finally {
				// The property values created above are released after they have been handed to
				// the value object, and also on failure; null slots left by an exception partway
				// through are skipped.
				if(ownsItems && items != null) {
					for(int i = 0; i < items.Length; i++) {
						if(items[i] != null)
							SafeUtils.Marshal_ReleaseComObject(items[i]);
					}
				}
			}
		}
		#endregion

		#region Utilities
		/// <summary>
		/// All COM access is late bound by name through reflection on the object's runtime type;
		/// exceptions from the call propagate to the caller.
		/// </summary>
		private static object InvokeMemberOnValue(object value, string name, BindingFlags bindingAttr, object[] args) {
			return value.GetType().InvokeMember(name, bindingAttr, null, value, args);
		}
		#endregion

		#region Operations
		/// <summary>
		/// Asks the type-detection service to identify the file from a URL descriptor; returns null
		/// if the service cannot be created or the result is not a string.
		/// </summary>
		public string GetFileType(string fileName) {
			object outParam = null;
			object type = null;
			object descriptor = null;
			var locked = false;
			var url = ToOfficeUrl(fileName);
			try {
				locked = _timeOperationMutex.WaitOne();
				descriptor = MakePropertyValue("<URL property>", url);
				// Arguments are the descriptor array followed by true, passed positionally to
				// queryTypeByDescriptor.
				var method1 = new object[] { new[] { descriptor }, true };
				outParam = InvokeMemberOnValue(PrepareInstance(), "createInstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.document.TypeDetection" });
				if (outParam == null) return null;
				type = InvokeMemberOnValue(outParam, "queryTypeByDescriptor", BindingFlags.InvokeMethod, method1);
				return type as string;
			}
			finally
			{
				if(type!=null)
					SafeUtils.Marshal_ReleaseComObject(type);
				if(outParam!=null)
					SafeUtils.Marshal_ReleaseComObject(outParam);
				if (descriptor != null)
					SafeUtils.Marshal_ReleaseComObject(descriptor);
				if(locked)
					_timeOperationMutex.ReleaseMutex();
			}
		}
		/// <summary>
		/// Returns default(DateTime) for null. NanoSeconds are converted to the milliseconds that
		/// DateTime expects.
		/// </summary>
		public DateTime OODateTime2DateTime(object ooDateTime) {
			if(ooDateTime==null)
				return default(DateTime);
			var year = Convert.ToInt32(InvokeMemberOnValue(ooDateTime, "Year", BindingFlags.GetProperty, null));
			var month = Convert.ToInt32(InvokeMemberOnValue(ooDateTime, "Month", BindingFlags.GetProperty, null));
			var day = Convert.ToInt32(InvokeMemberOnValue(ooDateTime, "Day", BindingFlags.GetProperty, null));
			var hours = Convert.ToInt32(InvokeMemberOnValue(ooDateTime, "Hours", BindingFlags.GetProperty, null));
			var minutes = Convert.ToInt32(InvokeMemberOnValue(ooDateTime, "Minutes", BindingFlags.GetProperty, null));
			var seconds = Convert.ToInt32(InvokeMemberOnValue(ooDateTime, "Seconds", BindingFlags.GetProperty, null));
			var nanoseconds = Convert.ToInt64(InvokeMemberOnValue(ooDateTime, "NanoSeconds", BindingFlags.GetProperty, null));
			// For example, 250,000,000 nanoseconds become 250 milliseconds; the integer division
			// drops any remainder below one millisecond.
			return new DateTime(year, month, day, hours, minutes, seconds, (int)(nanoseconds / 1000000));
		}

		/// <summary>
		/// Text fields start empty, but GetDocumentInfo may set them to null when a property is not
		/// returned as a string.
		/// </summary>
		public sealed class Info {
			public String Author = String.Empty;
			public DateTime CreationDate;
			public String Description = String.Empty;
			public DateTime ModifyDate;
			public String Keywords = String.Empty;
			public String MIMEType = String.Empty;
			public String ModifiedBy = String.Empty;
			public String Subject = String.Empty;
			public String Title = String.Empty;
		}
		/// <summary>
		/// Loads the document hidden and copies its metadata; any exception is swallowed, so the
		/// caller gets whatever fields were read before the failure and never an error.
		/// </summary>
		public Info GetDocumentInfo(string fileName) {
			object outParam = null;
			var info = new Info();
			object doc = null;
			Timer timeout = null;
			bool lockacquired = false;
			var url = ToOfficeUrl(fileName);
			var state = new StateObject();
			try {
				lockacquired = _timeOperationMutex.WaitOne();
				// Fires after the processing timeout and then again each period; ProcessTimeout
				// kills Office on the first firing only.
				timeout = new Timer(ProcessTimeout, state, _processingTimeout, _processingTimeout);
				doc = LoadDocument(url);
				if (doc == null)
					return info;
				outParam = InvokeMemberOnValue(doc, "getDocumentInfo", BindingFlags.InvokeMethod, null);
				if(outParam==null) return info;

				// The cast with as yields null for a missing or non-string value, replacing the
				// empty-string default.
				info.Author = InvokeMemberOnValue(outParam, "Author", BindingFlags.GetProperty, null) as string;
				info.CreationDate = OODateTime2DateTime(InvokeMemberOnValue(outParam, "CreationDate", BindingFlags.GetProperty, null));
				info.Title = InvokeMemberOnValue(outParam, "Title", BindingFlags.GetProperty, null) as string;
				info.Subject = InvokeMemberOnValue(outParam, "Subject", BindingFlags.GetProperty, null) as string;
				info.Description = InvokeMemberOnValue(outParam, "Description", BindingFlags.GetProperty, null) as string;
				info.Keywords = InvokeMemberOnValue(outParam, "Keywords", BindingFlags.GetProperty, null) as string;
				info.MIMEType = InvokeMemberOnValue(outParam, "MIMEType", BindingFlags.GetProperty, null) as string;
				info.ModifiedBy = InvokeMemberOnValue(outParam, "ModifiedBy", BindingFlags.GetProperty, null) as string;
				info.ModifyDate = OODateTime2DateTime(InvokeMemberOnValue(outParam, "ModifyDate", BindingFlags.GetProperty, null));
			} catch {
			} finally {
				// Cleanup order: release the metadata object, close and release the document, stop
				// the timeout, then release the mutex that was taken first.
				if (outParam!=null) SafeUtils.Marshal_ReleaseComObject(outParam);
				if (doc!=null)
					UnloadDocument(doc);
				if (timeout!=null) {
					// Setting Dispose before disposing the timer stops a callback that has not yet
					// started from killing Office.
					state.Dispose = true;
					timeout.Dispose();
					// If a callback already created the handle, waits up to 5 seconds for its kill
					// step to finish before closing the handle.
					if (state.WaitHandle!=null && state.WaitHandle.WaitOne(5000, false))
						state.WaitHandle.Close();
				}
				if (lockacquired)
					_timeOperationMutex.ReleaseMutex();
			}
			return info;
		}

		/// <summary>
		/// Timer callback for an overrunning operation; the lock and the null WaitHandle check make
		/// only the first firing act, and the Dispose flag is checked again after creating the
		/// handle so a finished operation is not interrupted.
		/// </summary>
		private void ProcessTimeout(object state) {
			var localState = (StateObject)state;
			lock(localState) {
				if (localState.WaitHandle==null && !localState.Dispose) {
					localState.WaitHandle = new AutoResetEvent(false);
					if (!localState.Dispose)
						RestartPowerPointDocuments();
					localState.WaitHandle.Set();
				}
			}
		}

		/// <summary>
		/// Shared 15-second check; acts only when no instance is live, and discards the timer after
		/// a successful kill so the next constructor creates a new one and rereads the memory
		/// limit.
		/// </summary>
		private void ProcessInstanceCheck(object state) {
			lock(typeof(OpenOfficeDocument))
			{
				if(_instanceCount == 0)
				{
					var processes = Process.GetProcessesByName("soffice");
					// Only the first process found is measured: a working set of 1,048,576,000
					// bytes is 1,000 MB, which exceeds the default 900 MB and triggers the kill.
					if(processes.Length > 0 && ( (processes[0].WorkingSet64 / (1024*1024)) > _officeMemoryMB) && RestartPowerPointDocuments())
					{
						_instanceCheckTimer.Dispose();
						_instanceCheckTimer = null;
					}
				}
			}
		}
		/// <summary>
		/// Opens the URL in a new frame with the Hidden property set so no window is shown; returns
		/// whatever the desktop returns, which may be null.
		/// </summary>
		private object LoadDocument(string fileName) {
			var hidden = MakePropertyValue("Hidden", true);
			try {
				var extraArgs = new object[] {
					fileName, "_blank", 0, new object[] { hidden },
				};
				return InvokeMemberOnValue(GetDesktop(), "loadComponentFromURL", BindingFlags.InvokeMethod, extraArgs);
			}
			finally {
				SafeUtils.Marshal_ReleaseComObject(hidden);
			}
		}
		/// <summary>
		/// Closes the document with true and ignores any error from close, but always releases the
		/// COM reference.
		/// </summary>
		private void UnloadDocument(object doc) {
			var extraArgs = new object[] {
				true
			};
			try
			{
				InvokeMemberOnValue(doc, "close", BindingFlags.InvokeMethod, extraArgs);
			}
			catch
			{
			}
			finally
			{
				SafeUtils.Marshal_ReleaseComObject(doc);
			}
		}
		/// <summary>
		/// Loads the input hidden and stores it to the output URL with the chosen PDF export
		/// filter; throws a PDF exception if loading returns null, and other COM errors propagate
		/// after cleanup.
		/// </summary>
		public void ConvertDocument(string inputFilePath, string outputFilePath) {
			object[] extraArgs = null;
			object doc = null;
			Timer timeout = null;
			bool lockacquired = false;
			var fileType = ToOfficeUrl(inputFilePath);
			var fileTarget = ToOfficeUrl(outputFilePath);
			var state = new StateObject();
			try {
				lockacquired = _timeOperationMutex.WaitOne();
				timeout = new Timer(ProcessTimeout, state, _processingTimeout, _processingTimeout);
				doc = LoadDocument(fileType);
				if (doc == null)
					throw CreatePDFException("Error loading office document.");
				// If creating a later property throws, the array is never assigned, so the
				// properties already created are not released by the finally block.
				extraArgs = new[] {
					MakePropertyValue("FilterName", GetFilterName(doc)),
					MakePropertyValue("Overwrite", true),
					MakePropertyValue("FilterData", Parameters),
				};
				var inParams = new object[] {
					fileTarget,
					extraArgs
				};
				InvokeMemberOnValue(doc, "storeToURL", BindingFlags.InvokeMethod, inParams);
			} finally {
				// Each property value created for the store call is released, then the document is
				// closed before the timer and mutex are torn down.
				if(extraArgs!=null)
					foreach (var arg in extraArgs) if (arg!=null) SafeUtils.Marshal_ReleaseComObject(arg);
				if (doc!=null)
					UnloadDocument(doc);
				if (timeout!=null) {
					state.Dispose = true;
					timeout.Dispose();
					if (state.WaitHandle!=null && state.WaitHandle.WaitOne(5000, false))
						state.WaitHandle.Close();
				}
				if (lockacquired)
					_timeOperationMutex.ReleaseMutex();
			}
		}
		/// <summary>
		/// The two arrays are parallel and the first matching service wins, so the order matters:
		/// the specific text kinds are tested before the generic TextDocument. With no match,
		/// the text document PDF export filter is used.
		/// </summary>
		private string GetFilterName(object doc) {
			const string defaultType = "writer_pdf_Export";
			var nameSuffixes = new[] {
				"writer_pdf_Export",
				"calc_pdf_Export",
				"writer_web_pdf_Export",
				"writer_globaldocument_pdf_Export",
				"writer_pdf_Export",
				"writer_pdf_Export",
				"draw_pdf_Export",
				"impress_pdf_Export",
			};
			var serviceNames = new[] {
				"com.sun.star.text.XTextDocument",
				"com.sun.star.sheet.SpreadsheetDocument",
				"com.sun.star.text.WebDocument",
				"com.sun.star.text.GlobalDocument",
				"com.sun.star.text.TextDocument",
				"com.sun.star.text.TextDocument",
				"com.sun.star.drawing.DrawingDocument",
				"com.sun.star.presentation.PresentationDocument",
			};
			var method1 = new object[1];
			for (int i=0;i<serviceNames.Length;++i) {
				method1[0] = serviceNames[i];
				var match = InvokeMemberOnValue(doc, "supportsService", BindingFlags.InvokeMethod, method1);
				// A null reply is treated as no match, so the loop moves on to the next service
				// name.
				if (match!=null && (bool)match) {
					return nameSuffixes[i];
				}
			}
			return defaultType;
		}
		/// <summary>
		/// Terminates the desktop, then releases the desktop and service manager and closes the
		/// mutex; returns false only when terminate throws, and the releases still happen in that
		/// case.
		/// </summary>
		private bool ReleaseDocuments() {
			bool result = true;
			lock(this)
			{
				if(_comOffice != null) {
					try {
						InvokeMemberOnValue(_comOffice, "terminate", BindingFlags.InvokeMethod, new object[0]);
					}
					catch {
						result = false;
					}
					SafeUtils.Marshal_ReleaseComObject(_comOffice);
					_comOffice = null;
				}
				if (_comOfficeServiceManager != null)
				{
					SafeUtils.Marshal_ReleaseComObject(_comOfficeServiceManager);
					_comOfficeServiceManager = null;
				}
				if (_timeOperationMutex != null)
				{
					_timeOperationMutex.Close();
					_timeOperationMutex = null;
				}
			}
			return result;
		}
		#endregion
		#region Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean _isDisposed;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _comOffice;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _comOfficeServiceManager;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _isAvailable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _pdfExceptionPrefix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary _parameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TimeSpan _processingTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Threading.Mutex _timeOperationMutex;
		#endregion
		#region Static Methods
		/// <summary>
		/// With a prefix set, "Error loading office document." becomes prefix + message, which lets
		/// callers recognise errors raised here by the prefix.
		/// </summary>
		private Exception CreatePDFException(string message) {
			return PDFException.Create( _pdfExceptionPrefix == null ? message : _pdfExceptionPrefix + message);
		}
		/// <summary>
		/// Kills every process on the machine named soffice.bin and then soffice, not only those
		/// started here; returns false if any lookup or kill throws, leaving the remaining
		/// processes running.
		/// </summary>
		private static Boolean RestartPowerPointDocuments() {
			var result = true;
			try
			{
				var processList = Process.GetProcessesByName("soffice.bin");
				foreach (var process in processList)
					process.Kill();

				processList = Process.GetProcessesByName("soffice");
				foreach (var process in processList)
					process.Kill();
			} catch	{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Turns a file path into a file URL, resolving it to a full path first when possible.
		/// </summary>
		private static string ToOfficeUrl(string fileName) {
			try {
				// On failure the path is used as given.
				fileName = XPath.GetFullPath(fileName);
			}
			catch {
			}
			const string fileTypePrefixUnc = "file:";
			const string fileTypePrefix = "file:///";
			if (fileName.Length > 2 && fileName[0] == '\\' && fileName[1] == '\\' && fileName[2] != '\\') {
				return fileTypePrefixUnc + HttpUtils.UrlPathEncode(fileName.Replace('\\', '/'));
			}
			return fileTypePrefix + HttpUtils.UrlPathEncode(fileName.Replace('\\', '/'));
		}
		#endregion
		/// <summary>
		/// Shared between an operation and its timer callback, hence the volatile fields: Dispose
		/// tells the callback to stand down, and WaitHandle is created by the callback and
		/// signalled after its kill step.
		/// </summary>
		private sealed class StateObject {
			public volatile bool Dispose;
			public volatile AutoResetEvent WaitHandle;
		}
	}
}
