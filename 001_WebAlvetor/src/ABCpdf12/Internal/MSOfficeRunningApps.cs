/*
 * Keeps a table of Office applications, each slot holding an application name and an executable
 * path, indexed by a caller-chosen slot number. The table is created on the first AddApp and has
 * 16 slots. Close and CloseApp(int) close the recorded applications, and the static
 * CloseApp(string) hands a path to XUtils.CloseXpsPrintApp. Because this is a struct, copies made
 * before the first AddApp keep a null table and do not see later additions.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal
{
    [StructLayout(LayoutKind.Auto)]
    internal partial struct MSOfficeRunningApps
    {
        [StructLayout(LayoutKind.Auto)]
        private partial struct AppData
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public string AppName;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public string PathName;
        } // AppData

        /// <summary>
        /// Null until the first AddApp, and every query treats a null table as "no application".
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        AppData[] m_apps;

        public void Close()
        {
            if (m_apps == null)
                return;

            for (int n = 0; n < m_apps.Length; n++)
            {
                // Every slot is visited, including slots that were never filled by AddApp.
                m_apps[n].CloseApp();
            }
        }

        public bool AppIsRunning(int indx)
        {
            // A slot counts as running only once AddApp has stored a non-null name in it.
            return (m_apps != null)
                && (indx < m_apps.Length)
                && (m_apps[indx].AppName != null);
        }

        public string GetApp(int indx, out string pathName)
        {
            if ((m_apps == null) || (indx >= m_apps.Length))
            {
                pathName = null;
                return null;
            }

            pathName = m_apps[indx].PathName;
            return m_apps[indx].AppName;
        }

        /// <summary>
        /// indx must be below 16, the size of the table created here, or the array access throws.
        /// </summary>
        public void AddApp(int indx, string appName, string appPathName)
        {
            if (m_apps == null)
                m_apps = new AppData[16];

            m_apps[indx].AppName = appName;
            m_apps[indx].PathName = appPathName;
        }

        public bool CloseApp(int indx)
        {
            return (m_apps != null) && (indx < m_apps.Length)
                && m_apps[indx].CloseApp();
        }

        /// <summary>
        /// Does not touch the slot table; the path goes straight to XUtils.CloseXpsPrintApp.
        /// </summary>
        public static void CloseApp(string pathName)
        {
            XUtils.CloseXpsPrintApp(pathName);
        }
    }
}
