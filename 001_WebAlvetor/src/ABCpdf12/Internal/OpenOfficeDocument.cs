/*
 * Drives an OpenOffice installation through COM late binding to convert documents to PDF, detect a
 * file's type and read a document's properties. Each public operation takes the instance's mutex,
 * builds UNO property structs through the service manager, loads the file hidden through the
 * desktop, works on it and then closes and releases the COM objects it created. The service
 * manager and desktop are created lazily and reused until disposal, which terminates the desktop.
 * A per-call timer ends the office processes if an operation outlives ProcessingTimeout, and a
 * shared static timer ends the office process when no instance is alive and its working set
 * exceeds MemoryLimitMB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class OpenOfficeDocument : IDisposable {

        /// <summary>
        /// Count of live instances, changed only under the type lock; the memory timer acts only
        /// while it is zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int m_documents = 0;
        /// <summary>
        /// Working-set threshold in megabytes for the shared memory timer, readable and settable
        /// through MemoryLimitMB.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int m_maxMemory = 900; // MB
        /// <summary>
        /// Shared by all instances; created by the first constructor that finds it null, and
        /// cleared again once the memory check has ended the office process.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Timer m_memoryTimer = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_isDisposed;
        /// <summary>
        /// Created on first use by serviceManager() and reused for the life of the instance; Unload
        /// releases it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object m_serviceManager;
        /// <summary>
        /// Desktop frame obtained from the service manager on first use; Unload terminates and
        /// releases it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object m_desktop;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_available;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_pdfExceptionPrefix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ListDictionary m_params;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TimeSpan m_timeout;
        /// <summary>
        /// Unnamed mutex private to this instance, so it serialises the public operations of one
        /// object across threads without blocking other instances.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Mutex m_mutex;

        /// <summary>
        /// Only checks that the ServiceManager ProgID is registered; the COM object itself is
        /// created later, on first use, by serviceManager().
        /// </summary>
        public OpenOfficeDocument(OfficeConversionParameters parameters) {
            m_params = parameters.Parameters;
            m_timeout = parameters.ProcessingTimeout;
            try {
                Type type = SafeUtils.Type_GetTypeFromProgID("com.sun.star.ServiceManager");
                m_available = (type != null);
            } catch {
                m_available = false;
            }
            // The type lock guards the static counter and timer, the same lock that dispose and
            // memoryCallback take.
            lock (typeof(OpenOfficeDocument)) {
                OpenOfficeDocument.m_documents++;
                if (OpenOfficeDocument.m_memoryTimer == null) {
                    PerformanceCounter counter = null;
                    try {
                        // When the counter can be read, its value replaces MemoryLimitMB before
                        // the timer starts; any failure leaves the existing limit in place.
                        counter = new PerformanceCounter("Paging File", "% Usage");
                        OpenOfficeDocument.m_maxMemory = (int)counter.NextValue();
                    } catch {
                    } finally {
                        if (counter != null)
                            counter.Dispose();
                    }
                    TimeSpan interval = TimeSpan.FromSeconds(15.0);
                    // The callback is bound to this instance but reads only static state, so the
                    // timer keeps working after this instance is disposed.
                    OpenOfficeDocument.m_memoryTimer = new Timer(this.memoryCallback, null, interval, interval);
                }
            }
            m_mutex = new Mutex();
        }
        ~OpenOfficeDocument() {
            this.dispose(false);
        }
        public void Dispose() {
            this.dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is checked under the type lock, so Unload and the counter decrement happen once
        /// even when Dispose is called more than once.
        /// </summary>
        private void dispose(bool disposing) {
            lock (typeof(OpenOfficeDocument)) {
                if (this.m_isDisposed == false) {
                    this.m_isDisposed = true;
                    this.Unload();
                    OpenOfficeDocument.m_documents--;
                }
            }
            // Keeps this object reachable until the locked cleanup above has finished.
            GC.KeepAlive(this);
        }

        public static int MemoryLimitMB { set { OpenOfficeDocument.m_maxMemory = value; } get { return OpenOfficeDocument.m_maxMemory; } }
        public bool Available { get { return m_available; } }
        public string PDFExceptionPrefix { get { return m_pdfExceptionPrefix; } set { m_pdfExceptionPrefix = value; } }
        /// <summary>
        /// Built from the defaults on first read when null, so ConvertDocument has filter data even
        /// when the parameters object carried none.
        /// </summary>
        public ListDictionary Parameters {
            get {
                if (m_params == null)
                    m_params = OfficeConversionParameters.NewDefaultParameters();
                return m_params;
            }
            set { m_params = value; }
        }        
        public TimeSpan ProcessingTimeout { get { return m_timeout; } set { m_timeout = value; } }
        
        /// <summary>
        /// Double-checked creation: the unlocked read returns the cached object, and the second
        /// check inside the lock keeps two threads from each creating one. Only a COM failure with
        /// exactly the E_FAIL message is retried, once, after 100 ms; any other failure, or a
        /// second failure, propagates.
        /// </summary>
        private object serviceManager() {
            if (m_serviceManager != null)
                return m_serviceManager;
            lock (this) {
                if (m_serviceManager != null)
                    return m_serviceManager;

                Type serviceManagerType = SafeUtils.Type_GetTypeFromProgID("com.sun.star.ServiceManager");
                if (serviceManagerType == null)
                    throw this.pdfException("Unable to initialize OpenOffice.");
                try {
                    m_serviceManager = Activator.CreateInstance(serviceManagerType);
                } catch (Exception ex) {
                    string msg = ex.Message;
                    if (m_serviceManager == null) {
                        if (msg != "Error HRESULT E_FAIL has been returned from a call to a COM component.")
                            throw;
                        // retry as user profile might be being created elsewhere and corrupted by currently aborting instance
                        Thread.Sleep(100);
                        m_serviceManager = Activator.CreateInstance(serviceManagerType);
                    }
                }
            }
            if (m_serviceManager == null)
                throw this.pdfException("Unable to initialize OpenOffice.");
            return m_serviceManager;
        }
        /// <summary>
        /// Same lazy pattern as serviceManager(); the desktop comes from the service manager's
        /// createInstance for the frame Desktop service, and a null result raises the
        /// initialisation exception.
        /// </summary>
        private object desktop() {
            if (m_desktop != null)
                return m_desktop;
            lock (this) {
                if (m_desktop == null) {
                    m_desktop = invokeMember(serviceManager(), "createInstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.frame.Desktop" });
                }
            }
            if (m_desktop == null)
                throw this.pdfException("Unable to initialize OpenOffice.");
            return m_desktop;
        }
        /// <summary>
        /// Builds one UNO PropertyValue struct. A value that is an ICollection is first turned into
        /// a typed PropertyValue array, so a dictionary becomes a nested property list; that
        /// temporary wrapper is released after the assignment even if the assignment fails, while
        /// the returned struct belongs to the caller.
        /// </summary>
        private object Pv(string name, object value) {
            object property = invokeMember(serviceManager(), "Bridge_GetStruct", BindingFlags.InvokeMethod, new object[] { "com.sun.star.beans.PropertyValue" });
            if (property == null)
                throw this.pdfException("Unable to create OpenOffice property.");
            invokeMember(property, "Name", BindingFlags.SetProperty, new object[] { name });
            ICollection collection = value as ICollection;
            object propertyValue = collection == null ? value : serializePropertyValueArray(collection);
            try {
                invokeMember(property, "Value", BindingFlags.SetProperty, new object[] { propertyValue });
            } finally {
                if (collection != null)
                    SafeUtils.Marshal_ReleaseComObject(propertyValue);
            }
            return property;
        }
        /// <summary>
        /// Turns a collection into a value object holding a []PropertyValue. Keyed collections
        /// (non-generic dictionaries and pairs keyed by string, DictionaryEntry or object) are
        /// mapped entry by entry through Pv, with each key converted by ToString; the default
        /// ListDictionary, for example, yields nine structs such as Name FilterData/Quality with
        /// Value 72. Anything else is taken as property objects that are already built and is
        /// copied as is.
        /// </summary>
        private object serializePropertyValueArray(ICollection values) {
            object[] properties = null;
            bool created = true;
            try {
                int count = 0;
                IDictionary dictionary = values as IDictionary;
                ICollection<KeyValuePair<string, object>> stringPairs = values as ICollection<KeyValuePair<string, object>>;
                ICollection<DictionaryEntry> entries = values as ICollection<DictionaryEntry>;
                ICollection<KeyValuePair<object, object>> objectPairs = values as ICollection<KeyValuePair<object, object>>;
                if (dictionary != null) {
                    properties = new object[dictionary.Count];
                    foreach (DictionaryEntry entry in dictionary)
                        properties[count++] = this.Pv(entry.Key.ToString(), entry.Value);
                } else if (stringPairs != null) {
                    properties = new object[stringPairs.Count];
                    foreach (KeyValuePair<string, object> pair in stringPairs)
                        properties[count++] = this.Pv(pair.Key, pair.Value);
                } else if (entries != null) {
                    properties = new object[entries.Count];
                    foreach (DictionaryEntry entry in entries)
                        properties[count++] = this.Pv(entry.Key.ToString(), entry.Value);
                } else if (objectPairs != null) {
                    properties = new object[objectPairs.Count];
                    foreach (KeyValuePair<object, object> pair in objectPairs)
                        properties[count++] = this.Pv(pair.Key.ToString(), pair.Value);
                } else {
                    // These elements were supplied by the caller, so the finally block must not
                    // release them.
                    created = false;
                    properties = values as object[];
                    if (properties == null) {
                        properties = new object[values.Count];
                        values.CopyTo(properties, 0);
                    }
                }
                object valueObject = invokeMember(serviceManager(), "Bridge_GetValueObject", BindingFlags.InvokeMethod, null);
                if (valueObject == null)
                    throw this.pdfException("Unable to create OpenOffice value object.");
                // The type string tells the COM bridge to marshal the object array as a sequence
                // of PropertyValue.
                invokeMember(valueObject, "Set", BindingFlags.InvokeMethod, new object[] { "[]com.sun.star.beans.PropertyValue", properties });
                return valueObject;
            } finally {
                // Structs built here are released once the value object has received them, on
                // success or failure.
                if (created && properties != null)
                    for (int i = 0; i < properties.Length; i++)
                        if (properties[i] != null)
                            SafeUtils.Marshal_ReleaseComObject(properties[i]);
            }
        }
        /// <summary>
        /// Late-bound call through Type.InvokeMember; on a COM object this goes through IDispatch,
        /// so members are named by string and errors surface as exceptions at call time.
        /// </summary>
        private static object invokeMember(object target, string name, BindingFlags flags, object[] args) {
            return target.GetType().InvokeMember(name, flags, null, target, args);
        }
        /// <summary>
        /// Closes a loaded component with the argument true and then releases it; a failing close
        /// is ignored so that the release still happens.
        /// </summary>
        private void unload(object document) {
            object[] closeProps = { true };
            try {
                invokeMember(document, "close", BindingFlags.InvokeMethod, closeProps);
            } catch {
            } finally {
                SafeUtils.Marshal_ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Asks the TypeDetection service for the file's type name, given a descriptor holding only
        /// its URL. Returns null when the service cannot be created or the result is not a string;
        /// the COM objects and the mutex are released on every exit path.
        /// </summary>
        public string GetFileType(string fileName) {
            string documentUrl = ConvertToUrl(fileName);
            object typeDetection = null, retVal = null, documentProps = null;
            bool locked = false;
            try {
                locked = m_mutex.WaitOne();
                documentProps = Pv("URL", documentUrl);
                // The arguments are the descriptor array followed by true, in the order
                // queryTypeByDescriptor takes them.
                object[] getTypeDetectionProps = { new object[] { documentProps }, true };
                typeDetection = invokeMember(serviceManager(), "createInstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.document.TypeDetection" });
                if (typeDetection == null)
                    return null;
                retVal = invokeMember(typeDetection, "queryTypeByDescriptor", BindingFlags.InvokeMethod, getTypeDetectionProps);
                return (retVal as string);

            } finally {
                if (retVal != null)
                    SafeUtils.Marshal_ReleaseComObject(retVal);
                if (typeDetection != null)
                    SafeUtils.Marshal_ReleaseComObject(typeDetection);
                if (documentProps != null)
                    SafeUtils.Marshal_ReleaseComObject(documentProps);
                if (locked)
                    m_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// A null value becomes DateTime's default (year 1). NanoSeconds are converted to the
        /// milliseconds that DateTime expects.
        /// </summary>
        public DateTime OODateTime2DateTime(object ooDateTime) {
            if (ooDateTime == null)
                return new DateTime();
            object year = invokeMember(ooDateTime, "Year", BindingFlags.GetProperty, null);
            object month = invokeMember(ooDateTime, "Month", BindingFlags.GetProperty, null);
            object day = invokeMember(ooDateTime, "Day", BindingFlags.GetProperty, null);
            object hour = invokeMember(ooDateTime, "Hours", BindingFlags.GetProperty, null);
            object minute = invokeMember(ooDateTime, "Minutes", BindingFlags.GetProperty, null);
            object second = invokeMember(ooDateTime, "Seconds", BindingFlags.GetProperty, null);
            object nanosecond = invokeMember(ooDateTime, "NanoSeconds", BindingFlags.GetProperty, null);
            // Example: NanoSeconds 250000000 divided by 1000000 gives 250 milliseconds; any
            // remainder below a millisecond is dropped by the integer division.
            return new DateTime(
                Convert.ToInt32(year),
                Convert.ToInt32(month),
                Convert.ToInt32(day),
                Convert.ToInt32(hour),
                Convert.ToInt32(minute),
                Convert.ToInt32(second),
                (int)(Convert.ToInt64(nanosecond) / 1000000));
        }

        /// <summary>
        /// Loads the file hidden and reads its document properties into an Info. Every exception is
        /// swallowed, so a file that fails to load, or a timeout, returns an Info holding whatever
        /// was read before the failure.
        /// </summary>
        public Info GetDocumentInfo(string fileName) {
            string documentUrl = ConvertToUrl(fileName);
            Info retVal = new Info();
            object docInfo = null, document = null;
            Timer timer = null;
            bool locked = false;
            TimerState timerState = new TimerState();
            try {
                locked = m_mutex.WaitOne();
                // First fires after ProcessingTimeout and then repeats at the same interval;
                // unlock ends the office processes on the first firing, so a call blocked on that
                // process can return.
                timer = new Timer(this.unlock, timerState, m_timeout, m_timeout);
                document = this.load(documentUrl);
                if (document == null)
                    return retVal;
                docInfo = invokeMember(document, "getDocumentProperties", BindingFlags.InvokeMethod, null);
                if (docInfo == null)
                    return retVal;
                retVal.Author = invokeMember(docInfo, "Author", BindingFlags.GetProperty, null) as string;
                retVal.CreationDate = OODateTime2DateTime(invokeMember(docInfo, "CreationDate", BindingFlags.GetProperty, null));
                retVal.Title = invokeMember(docInfo, "Title", BindingFlags.GetProperty, null) as string;
                retVal.Subject = invokeMember(docInfo, "Subject", BindingFlags.GetProperty, null) as string;
                retVal.Description = invokeMember(docInfo, "Description", BindingFlags.GetProperty, null) as string;
                retVal.Keywords = invokeMember(docInfo, "Keywords", BindingFlags.GetProperty, null) as string;
                retVal.MIMEType = invokeMember(docInfo, "MIMEType", BindingFlags.GetProperty, null) as string;
                retVal.ModifiedBy = invokeMember(docInfo, "ModifiedBy", BindingFlags.GetProperty, null) as string;
                retVal.ModifyDate = OODateTime2DateTime(invokeMember(docInfo, "ModifyDate", BindingFlags.GetProperty, null));

            } catch {
            } finally {
                if (docInfo != null)
                    SafeUtils.Marshal_ReleaseComObject(docInfo);
                if (document != null)
                    this.unload(document);
                // Disposed is set before the timer is disposed so that a callback not yet past its
                // check skips the kill; if a callback did create the event, waiting up to 5
                // seconds on it lets that kill finish before the event is closed.
                if (timer != null) {
                    timerState.Disposed = true;
                    timer.Dispose();
                    if (timerState.MRE != null && timerState.MRE.WaitOne(5000, false))
                        timerState.MRE.Close();
                }
                if (locked)
                    m_mutex.ReleaseMutex();
            }
            return retVal;
        }

        /// <summary>
        /// Timer callback shared by the two timed operations. Under a lock on the state, only the
        /// first firing that finds no event and no disposal creates the event, ends the office
        /// processes and signals; every later firing sees the event and does nothing, so the
        /// processes are killed at most once per operation.
        /// </summary>
        private void unlock(object args) {
            TimerState timerState = (TimerState)args;
            lock (timerState) {
                if (timerState.MRE == null && timerState.Disposed == false) {
                    // next unlock has arrived, setup an ARE that it will have to wait on
                    timerState.MRE = new AutoResetEvent(false);
                    // check if disposed again and kill the process if not
                    if (timerState.Disposed == false)
                        endOfficeProcess();
                    // unlock next unlock
                    timerState.MRE.Set();
                }
            }
        }

        /// <summary>
        /// The strings start empty, so fields not yet reached when loading or reading fails stay
        /// empty; a read that returns a non-string sets the field to null.
        /// </summary>
        public sealed class Info {
            public string Author = string.Empty;
            public DateTime CreationDate;
            public string Title = string.Empty;
            public string Subject = string.Empty;
            public string Description = string.Empty;
            public string Keywords = string.Empty;
            public string MIMEType = string.Empty;
            public string ModifiedBy = string.Empty;
            public DateTime ModifyDate;
        }

        /// <summary>
        /// Written by the operation thread and read by the timer thread, hence volatile; MRE stays
        /// null until the timeout fires.
        /// </summary>
        private sealed class TimerState {
            public volatile bool Disposed;
            public volatile AutoResetEvent MRE;
        }

        //

        private void memoryCallback(object info) {
            // Runs every 15 seconds. It acts only while no instance is alive, and only if the
            // first soffice.bin process found has a working set above MemoryLimitMB (bytes divided
            // by 1048576, so 1258291200 bytes is 1200 MB, above the default 900). It then ends the
            // office processes, and after a successful kill it disposes and nulls the timer so
            // that the next constructor starts a new one.
            lock (typeof(OpenOfficeDocument)) {
                if (OpenOfficeDocument.m_documents == 0) {
                    Process[] processes = Process.GetProcessesByName("soffice.bin");
                    if (processes.Length != 0 && (processes[0].WorkingSet64 / 1048576) > OpenOfficeDocument.m_maxMemory) {
                        if (endOfficeProcess()) {
                            OpenOfficeDocument.m_memoryTimer.Dispose();
                            OpenOfficeDocument.m_memoryTimer = null;
                        }
                    }
                }
            }
        }

        //

        private object load(string sourceUrl) {
            // Loads the URL into a new hidden frame (target _blank, search flags 0). The Hidden
            // struct is released afterwards whatever the outcome, and the returned component,
            // possibly null, belongs to the caller.
            object loadProps = Pv("Hidden", true);
            try {
                object[] loadArgs = {
                    sourceUrl,
                    "_blank",
                    0,
                    new object[] { loadProps },
                };
                return invokeMember(this.desktop(), "loadComponentFromURL", BindingFlags.InvokeMethod, loadArgs);
            } finally {
                SafeUtils.Marshal_ReleaseComObject(loadProps);
            }
        }

        /// <summary>
        /// Converts the source file to the target path under the instance mutex and the timeout
        /// timer. The filter name comes from dataout, Overwrite is set, and FilterData is the
        /// Parameters dictionary serialised as a nested property list. Unlike GetDocumentInfo,
        /// failures propagate; the finally block still releases the three structs, closes the
        /// document, stops the timer and frees the mutex.
        /// </summary>
        public void ConvertDocument(string sourceFileName, string targetFileName) {
            string sourceUrl = ConvertToUrl(sourceFileName);
            string targetUrl = ConvertToUrl(targetFileName);
            object[] convertArgs = null;
            object document = null;
            Timer timer = null;
            bool locked = false;
            TimerState timerState = new TimerState();
            try {
                locked = m_mutex.WaitOne();
                timer = new Timer(this.unlock, timerState, m_timeout, m_timeout);
                document = this.load(sourceUrl);
                if (document == null)
                    throw this.pdfException("Error loading document.");
                convertArgs = new object[]{
                    Pv("FilterName", dataout(document)),
                    Pv("Overwrite", true),
                    Pv("FilterData", this.Parameters),
                };
                object[] storeProps = { targetUrl, convertArgs };
                invokeMember(document, "storeToURL", BindingFlags.InvokeMethod, storeProps);

            } finally {
                if (convertArgs != null)
                    for (int i = 0; i < convertArgs.Length; i++)
                        if (convertArgs[i] != null)
                            SafeUtils.Marshal_ReleaseComObject(convertArgs[i]);
                if (document != null)
                    this.unload(document);
                if (timer != null) {
                    timerState.Disposed = true;
                    timer.Dispose();
                    if (timerState.MRE != null && timerState.MRE.WaitOne(5000, false))
                        timerState.MRE.Close();
                }
                if (locked)
                    m_mutex.ReleaseMutex();
            }
        }
        /// <summary>
        /// Matches the document services in order and takes the first hit; if none match, it falls
        /// back to the text document PDF export filter name.
        /// </summary>
        private string dataout(object document) {
            int i;
            string retVal = "writer_pdf_Export";
            // descriptors and targets are parallel arrays: index 0, a spreadsheet, maps to
            // calc_pdf_Export, and index 5, a text document, maps to writer_pdf_Export.
            string[] descriptors = { "com.sun.star.sheet.SpreadsheetDocument", "com.sun.star.presentation.PresentationDocument", "com.sun.star.drawing.DrawingDocument", "com.sun.star.formula.FormulaProperties", "com.sun.star.text.WebDocument", "com.sun.star.text.TextDocument" };
            string[] targets = { "calc_pdf_Export", "impress_pdf_Export", "draw_pdf_Export", "math_pdf_Export", "writer_web_pdf_Export", "writer_pdf_Export" };
            object[] arguments = new object[1];
            for (i = 0; i < descriptors.Length; i++) {
                arguments[0] = descriptors[i];
                object value = invokeMember(document, "supportsService", BindingFlags.InvokeMethod, arguments);
                // A null or false reply moves on to the next service.
                if (value != null && (bool)value) {
                    retVal = targets[i];
                    break;
                }
            }
            return retVal;
        }

        //

        private bool Unload() {
            // Terminates the desktop, then releases the desktop, the service manager and the
            // mutex, nulling each so that a second call does nothing. Returns false only when
            // terminate threw; the desktop is released either way.
            bool retVal = true;
            lock (this) {
                if (m_desktop != null) {
                    try {
                        invokeMember(m_desktop, "terminate", BindingFlags.InvokeMethod, new object[0]); // closes all open documents, then terminates process
                    } catch {
                        retVal = false;
                    }
                    SafeUtils.Marshal_ReleaseComObject(m_desktop);
                    m_desktop = null;
                }
                if (m_serviceManager != null) {
                    SafeUtils.Marshal_ReleaseComObject(m_serviceManager);
                    m_serviceManager = null;
                }
                if (m_mutex != null) {
                    m_mutex.Close();
                    m_mutex = null;
                }
            }
            return retVal;
        }
        
        //

        private Exception pdfException(string text) {
            // The prefix is prepended without a separator; OpenOfficeUtils.ConvertDocument sets it
            // and later recognises this class's exceptions by it.
            return PDFException.Create(m_pdfExceptionPrefix == null ? text : m_pdfExceptionPrefix + text);
        }

        //

        private static bool endOfficeProcess() {
            // Kills every process found under each of the two names; the first exception stops the
            // loops and makes the result false. It is static so that both the per-operation
            // timeout and the shared memory timer can call it.
            bool retVal = true;
            try {
                foreach (var process in Process.GetProcessesByName("soffice.exe"))
                    process.Kill();
                foreach (var process in Process.GetProcessesByName("soffice.bin"))
                    process.Kill();
            } catch {
                retVal = false;
            }
            return retVal;
        }
        private static string ConvertToUrl(string fileName) {
            try {
                fileName = XPath.GetFullPath(fileName);
            } catch {
                // no recovery
            }
            if (fileName.Length > 2 && fileName[0] == '\\' && fileName[1] == '\\' && fileName[2] != '\\')
                return "file:" + HttpUtils.UrlPathEncode(fileName.Replace('\\', '/'));
            return "file:///" + HttpUtils.UrlPathEncode(fileName.Replace('\\', '/'));
        }
    }
}
