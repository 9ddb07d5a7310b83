/*
 * Exchanges ABCChromeMessage lines with another process through one shared text file used as a
 * mailbox. Send appends a line and retries while the file is held elsewhere. Receive reads the
 * whole file, takes out the response whose GUID matches, and rewrites the file with every other
 * line. Both methods lock the instance against other threads, and open the file with
 * FileShare.None so other processes are shut out while it is read or written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
    class ABCChromeMessenger
    {
        private ABCChromeMessenger()
        {
        }

        public ABCChromeMessenger(String fileName)
        {
            FileName = fileName;

            // An empty mailbox file is created when none exists; an existing file and its messages
            // are left as they are.
            if (!File.Exists(FileName)) //if file is not present create it
            {
                using (var fs = File.CreateText(FileName)) { };
            }
            TimeoutMS = 60000;          // default 1 minute timeout
        }
        /// <summary>
        /// Shared by all instances to pick retry delays in Send.
        /// </summary>
        static private System.Random rand = new Random();
        private string FileName { get; set; }
        public int TimeoutMS { get; set; }

		public void Send(ABCChromeMessage msg)
        {
            lock (this)
            {
                // The budget counts only sleep time. Each failed open sleeps 0 to 19 ms and
                // subtracts that amount, so with the default 60000 ms and an average sleep near
                // 9.5 ms, roughly 6,300 retries happen before TimeoutException. A zero sleep takes
                // nothing from the budget.
                int timeout = TimeoutMS;

                while (true)
                {
                    if (timeout < 0)
                    {
                        throw new System.TimeoutException();
                    }
                    try
                    {
                        using (Stream file = new FileStream(FileName, FileMode.Append, FileAccess.Write, FileShare.None))
                        {
                            using (StreamWriter output = new StreamWriter(file))
                            {
                                Logger.Log("Sending: {0}", msg.ToString());
                                output.WriteLine(msg.ToString());
                                return;
                            }
                        }
                    }
                    catch
                    {
                        // Any failure, such as the file being held open elsewhere, leads to a
                        // random back-off, so competing writers are less likely to collide again.
                        int randomTime = rand.Next(20);
                        System.Threading.Thread.Sleep(randomTime);
                        timeout -= randomTime;
                    }
                }
            }
        }

        public ABCChromeMessage Receive(string guid)
        {
            lock (this)
            {
                // Makes a single attempt and does not wait: null means either no matching response
                // was in the file or the file could not be read. If several responses carry the
                // GUID, the last one is returned and all of them are removed.
                ABCChromeMessage result = null;
                try
                {
                    using (Stream file = new FileStream(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        List<ABCChromeMessage> previousMsgs = new List<ABCChromeMessage>();
                        bool found = false;
                        using (StreamReader input = new StreamReader(file))
                        {
                            string line;
                            ABCChromeMessage msg;
                            while ((line = input.ReadLine()) != null)
                            {
                                msg = new ABCChromeMessage(line);
                                if (msg.Type == ABCChromeMessage.MsgType.RESPONSE && msg.Get(ABCChromeMessage.Field.GUID) == guid)
                                {
                                    result = msg;
                                    found = true;
                                }
                                else
                                {
                                    previousMsgs.Add(msg);
                                }
                            }

                            // The file is rewritten only when a response was taken out. It is
                            // truncated, then every other message is written back in its original
                            // order, re-serialised through ToString.
                            if (found)
                            {
                                using (StreamWriter output = new StreamWriter(file))
                                {
                                    output.BaseStream.SetLength(0);
                                    for (int i = 0; i < previousMsgs.Count; i++)
                                    {
                                        output.WriteLine(previousMsgs[i].ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Exceptions are swallowed, so an error raised after the match was found still
                // returns that match.
                return result;
            }
        }
	}

}
