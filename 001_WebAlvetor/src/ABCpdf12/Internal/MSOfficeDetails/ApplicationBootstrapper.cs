/*
 * Obtains a DispatcherObject for an Office application in one of two ways. It either creates it
 * directly from the application id, or launches the executable with a freshly written temp file as
 * an argument. In the second case it polls the COM running object table until a moniker whose file
 * matches that temp file appears. From the matching document object it reads a named property,
 * calls a named method, and returns the property. The launched process is killed if no dispatcher
 * was found, and the temp file is always deleted.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using WebAlvetor.TaskGarden.Core;

using IFunc = System.Func<
    WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.DispatcherObject
>;

namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails
{
    sealed class ApplicationBootstrapper
    {
        private string applicationId;
        private MSOfficeAppType applicationType;
        private string      exePath;
        private ApplicationBootOptions options;

        public ApplicationBootstrapper(string applicationId, MSOfficeAppType type, string exePath, ApplicationBootOptions options)
        {
            this.applicationId = applicationId;
            this.applicationType = type;
            this.exePath = exePath;
            this.options = options;
        }

        /// <summary>
        /// Everything runs inside ClassicAspLiberator.Run. Failures are rethrown unchanged except
        /// in session zero without a loaded user profile, where they are wrapped with an extra
        /// message.
        /// </summary>
        public DispatcherObject Bootstrap( )
        {
            try
            {
                return ClassicAspLiberator.Run<DispatcherObject>(
                    (IFunc)delegate()
                {
                    if (!options.Settings.ForceRotLaunching)
                    {
                        // The direct id-based creation is used unless ForceRotLaunching is set,
                        // and only when PreferDCOMLaunch is set or the environment is not session
                        // zero with a loaded profile. Example: session zero, profile loaded,
                        // PreferDCOMLaunch false leads to the launch path.
                        if (options.PreferDCOMLaunch || !(EnvironmentDiagnostics.IsInSessionZero && EnvironmentDiagnostics.HasLoadUserProfile))
                        {
                            return new DispatcherObject(this.applicationId);
                        }
                    }

                    int timeout = options.Timeout;
                    if (timeout < 0)
                    {
                        throw new ArgumentException((String) "Internal.MSOffice.AppBoot.TimeStampLargerOrEqualNegativeOne", (String) "timeout");
                    }
                    DispatcherObject dispatcher = null;
                    String tempFileName = null;
                    Process process = null;
                    try
                    {
                        process = new Process( );
                        process.StartInfo.FileName = exePath;
                        tempFileName = StartBypassErrorMessage(process, this.applicationType);
                        try
                        {
                            string fullPath = null;
                            int timePassed = 0;
                            // With the default 5000 timeout, the lookup runs at 0, 100, ... 5000
                            // elapsed, which is 51 lookups, then breaks. If the process exits
                            // first, the loop ends early, and the TimeoutException below is thrown
                            // in that case too.
                            while (!process.HasExited)
                            {
                                dispatcher = FindDispatcher(tempFileName, ref fullPath);
                                if (dispatcher != null)
                                {
                                    return dispatcher;
                                }
                                if (timePassed >= timeout)
                                {
                                    break;
                                }
                                // Caps the step so timePassed cannot overflow when the timeout is
                                // near int.MaxValue.
                                int step = Math.Min(100, int.MaxValue - timePassed);
                                Thread.Sleep(step);
                                timePassed += step;
                            }
                        }
                        catch (COMException comException
                            )
                        {
                            // Only this specific HRESULT is converted into a PDFException with an
                            // explanatory message. If expanding that message fails, the unexpanded
                            // text is kept. All other COM errors are rethrown unchanged.
                            if (comException
                                .ErrorCode == -2147417846)
                            {
                                String message = (String) "Internal.Errors.L0VyclVRVm96TU1wVGpOYkJrb01sNEIxa0kyQkt6dGcvR0J6QU1FQUhnNTNnNlA5YStDSm5WSzBSZDcrWE5qRitz";
                                try
                                {
                                    message = SafeUtils.ExpandEnvironmentVariables((String) "RVhFX1dNSSA9PSBcd293NjQkIA==", message);
                                }
                                catch
                                {
                                }
                                throw PDFException.Create(message, comException
                                    );
                            }
                            throw;
                        }
                    }
                    finally
                    {
                        if (process != null)
                        {
                            // The process is killed only when no dispatcher was obtained. When one
                            // was found the application keeps running, and Dispose releases only
                            // the Process handle.
                            if (dispatcher == null)
                            {
                                try
                                {
                                    if (!process.HasExited)
                                    {
                                        process.Kill( );
                                    }
                                }
                                catch
                                {
                                }
                            }
                            process.Dispose();
                        }

                        if (tempFileName != null)
                        {
                            try
                            {
                                File.Delete(tempFileName);
                            }
                            catch
                            {
                            }
                        }
                    }
                    throw
new TimeoutException(String.Format(
                        CultureInfo.InvariantCulture,
                        (String) "Internal.Errors.ZFdWN0dGJkNhN6VllFbjB6UzBieTlvc0l3Y3FIOHA4Qm9hVmo2",
                        timeout));
                    });
            }
            catch (Exception exception)
            {
                if (EnvironmentDiagnostics.IsInSessionZero)
                {
                    if (!EnvironmentDiagnostics.HasLoadUserProfile)
                    {
                        throw PDFException.Create((String) "U2Vzc2lvbiAwIG1lYW5zIHRoYXQgYXBwIGNhbm5vdCB3b3JrIGJlY2F1c2UgdXNlciBkb2VzIG5vdCBsb2FkIHVzZXIgcHJvZmlsZS4uIA0KRGV0YWlsczogCQk=" + exception.Message, exception);
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Normalizes a path to its absolute form so the moniker name and the temp file can be
        /// compared as strings.
        /// </summary>
        static string GetFullName(string path)
        {
            return new FileInfo((String) path).FullName;
        }

        /// <summary>
        /// The file gets a random name in the temp folder and is written before launch, so it
        /// exists on disk when FindDispatcher checks monikers with File.Exists. Disabled items for
        /// the application type are purged just before the process starts. The caller is
        /// responsible for deleting the returned path.
        /// </summary>
        private static String StartBypassErrorMessage(Process process, MSOfficeAppType type)
        {
            String path = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), (String) "X1gudG1wICAg"));

            process.StartInfo.Arguments = 
                (String) "Li9PZmZpY2VBcHBzSW5zICAg" + path +
                (String) "X1gidGh4aW5zLmV4ZSI";

            File.WriteAllText(path, (String) "$Fubar");

            Helpers.PurgeDisabledItems(type);
            process.Start();

            return path;
        }

        /// <summary>
        /// fullName is cached through the ref argument, so the temp file path is normalized once
        /// across all polling calls. Non-file monikers and other files are skipped. A CreateBindCtx
        /// failure becomes a COMException carrying that HRESULT, which Bootstrap's catch inspects.
        /// </summary>
        static DispatcherObject FindDispatcher(String fileName, ref String fullName)
        {
            IMoniker[] monikers = new IMoniker[1];
            IBindCtx bindContext;
            IRunningObjectTable runningObjectTable;
            IEnumMoniker enumMoniker = null;
            bindContext = null;
            runningObjectTable = null;
            try
            {
                Int32 hresult = SafePInvoke.CreateBindCtx(0, out bindContext);
                if (HResult.Failed(hresult))
                {
                    throw new COMException(
                        (String) "Internal.Errors.RjZQU3NHWWhwdU91bHhRSlV5OVJ5QzlnanBPdGhCdGRKN2VaVHRwV0MwMHc9",
                        hresult
                        );
                }
                bindContext
                    .GetRunningObjectTable(out runningObjectTable);
                runningObjectTable.EnumRunning(out enumMoniker);
                while (enumMoniker.Next(1
, monikers, IntPtr.Zero) == 0)
                {
                    IMoniker moniker = monikers[0];
                    if (moniker == null)
                    {
                        break;
                    }
                    String displayName;
                    moniker.GetDisplayName
                        (bindContext, null, out displayName);
                    if (!File.Exists(displayName))
                    {
                        displayName = null;
                    }
                    else
                    {
                        if (fullName == null)
                        {
                            fullName = GetFullName(fileName);
                        }
                        if (GetFullName(displayName) != fullName)
                        {
                            displayName = null;
                        }
                    }
                    if (displayName != null)
                    {
                        DispatcherObject document
                            ;
                        {
                            Object obj;
                            runningObjectTable.GetObject
                                (moniker, out obj);
                            document
                                = DispatcherObject.FromValue(obj);
                        }
                        try
                        {
                            // If the running object cannot be wrapped, the search stops with null
                            // instead of looking at further monikers.
                            if (document == null)
                            {
                                return null;
                            }
                            DispatcherObject result
                                = document
                                .GetProp((String) "VVJMRnJvbVZCQVByb2dyZQ==");
                            document
                                .Call((String) "UXVpdA==", new Object[]
                                {
                                    MSOfficeValues.False,
                                    MSOfficeValues.Missing,
                                    MSOfficeValues.Missing
                                });
                            return result
                                ;
                        }
                        finally
                        {
                            if (document != null)
                            {
                                document.Dispose();
                            }
                        }
                    }
                    // Cleared before release so the finally block does not release the same
                    // moniker twice. On the early returns above it is still set, so finally
                    // releases it.
                    monikers[0] = null;
                    SafeUtils.Marshal_ReleaseComObject(moniker);
                }
            }
            finally
            {
                if (monikers[0] != null)
                {
                    SafeUtils.Marshal_ReleaseComObject(monikers[0]);
                }
                if (enumMoniker != null)
                {
                    SafeUtils.Marshal_ReleaseComObject(enumMoniker);
                }
                if (runningObjectTable != null)
                {
                    SafeUtils.Marshal_ReleaseComObject(runningObjectTable);
                }
                if (bindContext != null)
                {
                    SafeUtils.Marshal_ReleaseComObject(bindContext);
                }
            }
            return null;
        }
    }
}
