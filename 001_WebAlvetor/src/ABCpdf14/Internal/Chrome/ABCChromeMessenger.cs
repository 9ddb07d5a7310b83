/*
 * Passes messages through one shared text file, one serialized ABCChromeMessage per line. Send
 * appends a line, and Receive takes out the response or progress line whose GUID matches and
 * writes the other lines back. Both methods lock this instance and open the file with
 * FileShare.None, so readers and writers take turns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.Chrome {
	internal sealed class ABCChromeMessenger {
		readonly string _msg_file;
		public int TimeoutMS;
		public ABCChromeMessenger(string path) {
			_msg_file = path;

			// create an empty message file
			if (!File.Exists(_msg_file)) {
				using (File.CreateText(_msg_file)) {
					//ignore
				}
			}
			TimeoutMS = 60000;
		}
		/// <summary>
		/// A failed open or write is retried every 50 ms. With TimeoutMS at 100, attempts run with
		/// 100, 50 and 0 ms remaining, and the next check throws TimeoutException.
		/// </summary>
		public void Send(ABCChromeMessage msg) {
			lock (this) {
				int remaining = TimeoutMS;
				for (; ; ) {
					if (remaining < 0)
						throw new TimeoutException();
					try {
						using (var fs = new FileStream(_msg_file, FileMode.Append, FileAccess.Write, FileShare.None)) {
							using (var sw = new StreamWriter(fs)) {
								string req = msg.Serialize();
								Logger.Log("Sending response to chrome: [{0}]", req);
								sw.WriteLine(req);
								return;
							}
						}
					}
					catch {
						//probably disk io isn't finished, sleep 50ms and retry
						Thread.Sleep(50);
						remaining -= 50;
					}
				}
			}
		}

		/// <summary>
		/// Returns null when nothing matches or the file cannot be opened, so callers poll again.
		/// If several lines match, the last one is returned and all of them are removed. The file
		/// is rewritten only when something matched.
		/// </summary>
		public ABCChromeMessage Receive(string id) {
			ABCChromeMessage result = null;
			lock (this) {
				try {
					using (var fs = new FileStream(_msg_file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None)) {
						var leftoverMessages = new List<ABCChromeMessage>();

						bool okWithReset = false;
						using (var sr = new StreamReader(fs)) {
							string line;
							while ((line = sr.ReadLine()) != null) {
								var msg = new ABCChromeMessage(line);

								if (msg.Type == ABCChromeMessage.MsgType.RESPONSE || msg.Type == ABCChromeMessage.MsgType.PROGRESS) {
									if (msg.Get(ABCChromeMessage.Field.GUID) == id) {
										result = msg;
										okWithReset = true;
										continue;
									}
								}

								leftoverMessages.Add(msg);
							}

							if (okWithReset) {
								using (var sw = new StreamWriter(fs)) {
									sw.BaseStream.SetLength(0);
									for (var i = 0; i < leftoverMessages.Count; ++i) {
										sw.WriteLine(leftoverMessages[i].Serialize());
									}
								}
							}
						}
					}
				}
				catch (Exception) {
					// ignored, the messages will be read later
				}
			}
			return result;
		}
	}
}
