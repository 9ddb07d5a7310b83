using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed partial class MSOfficeApplicationPool {
		/// <summary>
		/// The pooled applications, each with the job object its process is put in; closing a job object ends
		/// the processes in it.
		/// </summary>
		sealed partial class JobObjectList {
			public int Count { get { return ___appJobObject.Count; } }

			public IMSOfficeApplication this[int index] { get { return ___appJobObject[index].Key; } }

			public void Add(IMSOfficeApplication app) {
				var job = new WebAlvetor.TaskGarden.Windows.JobObject();
				if (app is BaseApplication application && application.Pid > 0)
					using (Process process = Process.GetProcessById(application.Pid))
						job.AddProcess(process.Handle);
				___appJobObject.Add(new KeyValuePair<IMSOfficeApplication, WebAlvetor.TaskGarden.Windows.JobObject>(app, job));
			}

			/// <summary>
			/// Takes the application out of the list; with killProcess its job object is closed, which ends its
			/// process. Otherwise the job object is left to close with this process.
			/// </summary>
			public void Remove(IMSOfficeApplication app, bool killProcess) {
				for (int i = 0; i < ___appJobObject.Count; i++) {
					if (object.ReferenceEquals(___appJobObject[i].Key, app)) {
						if (killProcess)
							___appJobObject[i].Value.Dispose();
						___appJobObject.RemoveAt(i);
						return;
					}
				}
			}
		}
	}
}
