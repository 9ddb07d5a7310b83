/*
 * Renders a URL or an HTML string into the document through a pool of out-of-process workers. Add
 * stores the request in fields and calls doc.AddImageUrl, passing Render as the operation
 * callback. The document then calls Render. Render creates the static pool on first use,
 * serializes the HTML options and asks a worker to render into a temp file path. It recycles the
 * workers and retries up to five times. Failures reach the caller in two ways: errorMessage comes
 * back from AddImageUrl, and lastException is filled from the worker calls. CreateException turns
 * that pair into one exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal.ManagedResource;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.ABCpdf12.Internal.MSHtml
{
    sealed partial class DocAddMSHtml
    {
        /// <summary>
        /// The single method a pooled worker exposes. Render calls it with the request url or html,
        /// the isHtml flag, the width, the serialized options, a mode value and the temp file path.
        /// </summary>
        interface IInteropAddMSHtml
        {
            void __nd655cd3b1e8e9b84a41803fc(
                string url,
                string html,
                bool isHtml,
                Int32 width,
                bool enabled,
                byte[] options,
                Int32 mode,
                string path);
        }
        sealed partial class NetToAspInterop  : IInteropAddMSHtml
        {
        }

        /// <summary>
        /// The return value is marshalled as a one-byte bool and both strings as wide-character
        /// pointers. An instance wrapping ezx is handed to AddImageUrl on every Add.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public delegate bool DownloadResourceDelegate(
            GStr2Func func,
            IntPtr context,
            [MarshalAs(UnmanagedType.LPWStr)] string url,
            [MarshalAs(UnmanagedType.LPWStr)] string path);

        /// <summary>
        /// Shared by every instance and null until the first Render creates it. All reads and
        /// writes outside Render's fast-path check happen under a lock on
        /// typeof(MethodPoolThreadSafe).
        /// </summary>
        static MethodPoolThreadSafe controller;
        NDoc doc;
        NHtmlOptions htmlOptions;
        HtmlManagedOptions options;
        string requestUrl;
        string requestHtml;
        bool isHtml;
        int width;
        bool landscape;
        /// <summary>
        /// Filled through the out parameter of AddImageUrl on each Add. CreateException treats null
        /// as success.
        /// </summary>
        string errorMessage;
        /// <summary>
        /// Set by the GetErrorMessage overloads through their out parameter, or directly by Render
        /// when retries run out or an unexpected exception escapes.
        /// </summary>
        Exception lastException;

        /// <summary>
        /// The NHtmlOptions are built from the document here, once per instance, and Render
        /// serializes them later. options may be null, and the pool constructor checks for that.
        /// </summary>
        public DocAddMSHtml(NDoc doc, HtmlManagedOptions options, bool isHtml, int width, bool landscape)
        {
            this.doc = doc;
            this.htmlOptions = new NHtmlOptions(this.doc);
            this.options = options;
            this.isHtml = isHtml;
            this.width = width;
            this.landscape = landscape;
        }

        #region Pool Control

        /// <summary>
        /// Reports 1 before any Render has created the pool. The setter always throws, so the size
        /// cannot be changed through this property.
        /// </summary>
        public static int MaxProcesses
        {
            get
            {
                lock (typeof(MethodPoolThreadSafe))
                {
                    return controller == null ? 1 : controller.faj( ).Size;
                }
            }
            set
            {
                throw PDFException.Create((String) "YWJjcGRmLmVycm9yLm1heC1tb2QtaHRtbA==");
            }
        }

        /// <summary>
        /// Turns true once Render has published the controller. Nothing in this class sets the
        /// controller back to null.
        /// </summary>
        public static bool PoolHasStarted
        {
            get
            {
                lock (typeof(MethodPoolThreadSafe))
                {
                    return controller != null;
                }
            }  
        }

        /// <summary>
        /// Reports 0 before the pool exists; otherwise the CountStarted value of the object
        /// returned by controller.faj().
        /// </summary>
        public static int WorkerCount
        {
            get
            {
                lock (typeof(MethodPoolThreadSafe))
                {
                    return controller == null ? 0 : controller.faj().CountStarted;
                }
            }
        }

        #endregion

        #region Request and Response

        public string Error
        {
            get
            {
                return errorMessage;
            }
        }

        /// <summary>
        /// Returns null when the last Add reported no error. Otherwise it wraps errorMessage with
        /// lastException as the inner exception, which may itself be null.
        /// </summary>
        public Exception CreateException( )
        {
            return errorMessage == null ? null : PDFException.Create(errorMessage, lastException);
        }

        #endregion

        #region Add

        /// <summary>
        /// The request is kept in fields because Render runs as a callback with no request
        /// arguments. A non-null stream is wrapped in a ManagedStream, but both public callers pass
        /// null and request the callback.
        /// </summary>
        int Add(string url, string html, System.IO.Stream stream, bool useCallback)
        {
            requestUrl = url;
            requestHtml = html;
            ManagedResourceManager.InvokeDelegate invoke = null;
            if (stream != null)
            {
                invoke = new ManagedStream(stream).Invoke;
            }
            OperationCallbackDelegate callback = null;
            if (useCallback)
            {
                callback = new OperationCallbackDelegate(Render);
            }
            // errorMessage is overwritten on every call, so a result from an earlier Add does not
            // survive into a later one.
            return doc.AddImageUrl(url, html, isHtml, width, landscape, invoke, new DownloadResourceDelegate(ezx), callback, out errorMessage);
        }

        public int AddUrl(string a)
        {
            return Add(a, null, null, true);
        }

        public int AddHtml(string a)
        {
            return Add(null, a, null, true);
        }

        /// <summary>
        /// Both overloads build the message text and also store the underlying exception into
        /// lastException through the out argument.
        /// </summary>
        string GetErrorMessage(string context, CollectiveException exception)
        {
            return XUtils.GetTaskCollectiveExceptionMessage(context, (String) "YWJjcGRmLmVycm9yLm1vZC1jb20=", exception, out lastException);
        }

        string GetErrorMessage(string context, Exception exception)
        {
            return XUtils.GetTaskExceptionMessage(context, (String) "YWJjcGRmLmVycm9yLm1vZC1nZW5lcmFs", exception, out lastException);
        }

        /// <summary>
        /// Runs as the AddImageUrl callback. On a worker failure it writes a marshalled message
        /// string into resultPtr and returns early.
        /// </summary>
        void Render(GFunc func, IntPtr resultPtr)
        {
            try
            {
                // Double-checked creation: the unlocked test skips the lock once the pool exists.
                // The memory barrier ensures the fully constructed pool is visible before other
                // threads can see the reference.
                if (controller == null)
                {
                    lock (typeof(MethodPoolThreadSafe))
                    {
                        if (controller == null)
                        {
                            MethodPoolThreadSafe created = new MethodPoolThreadSafe(options);
                            Thread.MemoryBarrier();
                            controller = created;
                        }
                    }
                }
                // Serialized once and reused by every retry.
                byte[] data = htmlOptions.ToData(true);
                // The temp file is disposed when rendering finishes or fails. Its path is what the
                // worker receives as its output location.
                using (TempFile temp = new TempFile((String) "tempfile.dat"))
                {
                    string filePath = temp.Path;
                    Exception e = null;
                    Int32 i = 0;
                    // i is declared outside the loop so the code after it can tell whether all
                    // five attempts were used.
                    for (; i < 5; i++)
                    {
                        ClassicAspLiberator.Run((Action)delegate( )
                        {
                        });
                        try
                        {
                            controller.faj().Target.__nd655cd3b1e8e9b84a41803fc(
                                requestUrl,
                                requestHtml,
                                isHtml,
                                width,
                                true,
                                data,
                                4,
                                filePath);
                        }
                        catch (RemoteProcessTerminatedException ex)
                        {
                            // A terminated worker process is not reported at once. All instances
                            // are recycled, the exception is remembered, and the next attempt
                            // starts.
                            controller.faj().RecycleInstances(InstanceStateCondition.All);
                            e = ex;
                            continue;
                        }
                        catch (CollectiveException ex)
                        {
                            // Any other failure is reported immediately without retrying, after
                            // the instances are recycled so the next Render starts with fresh
                            // workers.
                            controller.faj().RecycleInstances(InstanceStateCondition.All);
                            string message = GetErrorMessage((String) "YWJjcGRmLmVycm9yLm1vZC1jb20=", ex);
                            SafeUtils.Marshal_WriteIntPtr(resultPtr, SafeUtils.Marshal_StringToMarshalStr(message));
                            return;
                        }
                        catch (Exception ex)
                        {
                            controller.faj().RecycleInstances(InstanceStateCondition.All);
                            string message = GetErrorMessage((String) "YWJjcGRmLmVycm9yLm1vZC1jb20=", ex);
                            SafeUtils.Marshal_WriteIntPtr(resultPtr, SafeUtils.Marshal_StringToMarshalStr(message));
                            return;
                        }

                        // A valid document ID after the call counts as success. Otherwise the
                        // workers are recycled and the loop tries again.
                        if (ClassicAspLiberator.Run<bool>(delegate( )
                        {
                            return doc.IsValidDocumentID();
                        }))
                        {
                            break;
                        }

                        controller.faj().RecycleInstances(InstanceStateCondition.All);
                    }
                    // Example: attempt 1 ends in process termination and attempts 2 to 5 return
                    // but leave no valid ID. Then i is 5 and e still holds the first termination,
                    // which becomes lastException.
                    if (i >= 5 && e != null)
                    {
                        lastException = e;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the worker call, such as pool creation or temp file handling,
                // land here. They are stored in lastException and nothing is written to resultPtr.
                lastException = ex;
            }
        }
        
        #endregion

        #region Control

        sealed partial class MethodPoolThreadSafe
        {
            /// <summary>
            /// Static and created once when still null. The only constructor call shown runs inside
            /// Render's lock on typeof(MethodPoolThreadSafe).
            /// </summary>
            static BasicFormatterCache formatterCache;
            TempDirectory tempDirectory;
            Pool<IInteropAddMSHtml> pool;

            /// <summary>
            /// Builds start info so that each worker runs in a new process using the configured IPC
            /// channel. The temp folder is deleted when that process exits. options, when present,
            /// may adjust the start info and then the pool.
            /// </summary>
            public MethodPoolThreadSafe(HtmlManagedOptions options)
            {
                tempDirectory = new TempDirectory((String) "YWJjY3RnLm1zaHRtbA==");
                tempDirectory.AllowsDelay = true;
                InstanceStartInfo startInfo = new InstanceStartInfo();
                startInfo.RunIn = RunIn.NewProcess;
                startInfo.Communication = NSettings.TaskGardenIPC;
                // The worker's folder is scheduled for deletion on exit by the delayed
                // command-line method, so removal does not depend on this process.
                startInfo.FolderToDeleteOnExit = tempDirectory.Path;
                startInfo.MethodForDeleteOnExit = TerminationDeleteMethod.CommandLineDelay;
                if (options != null)
                {
                    options.SetUpInstanceStartInfo(startInfo);
                }

                // The template file path is inside the temp directory, and the template is loaded
                // as bytes for the current platform and framework.
                Template template = new Template(
                    System.IO.Path.Combine(tempDirectory.Path, (String) "dGcuZG8tbm90LXJ1bi1hcHAtaW5zdGFuY2VyLmltZy5kbGw="), 
                    Platform.Current,
                    Framework.Current,
                    LoadingStrategy.LoadBytes);

                if (formatterCache == null)
                {
                    BasicFormatterCache.SetNewCache(ref formatterCache);
                }

                // The pool is built for IInteropAddMSHtml with NetToAspInterop as the
                // implementation, sharing the static formatter cache.
                pool = Pool<IInteropAddMSHtml>.Create<NetToAspInterop>(formatterCache, startInfo, template, true, 1);
                HtmlManagedOptions.SetUpPool<IInteropAddMSHtml>(options, pool);
            }
        }

        /// <summary>
        /// Calls NSettings.ConfigureMSHtml with the value 64 and discards the result string.
        /// </summary>
        public static void PrepareRegistry()
        {
            string result;
            NSettings.ConfigureMSHtml(64, out result);
        }
        #endregion
    }
}
