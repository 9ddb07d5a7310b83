/*
 * Sends the pages or images of a Doc to a cloud vision service and writes the results back into
 * it. Callers add page numbers, then StartOcr or TagImages builds a CloudOp whose tasks each hold
 * one CloudVisionRequest. ProgressNow and ProgressMax poll how far the requests have got. WaitAll
 * retries failed requests, lets each task add its content, flattens when needed and then discards
 * the operation. Only one operation is held at a time: starting another replaces _op.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Http;

using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations {
	internal class CloudOp {
		public readonly CloudVisionOperation Parent;
		public FontCache Fonts;
		public List<CloudTask> _tasks = new List<CloudTask>();
		public CloudOp(CloudVisionOperation parent) {
			Parent = parent;
			Fonts = new FontCache(Parent._doc);
		}
		public int GetTaskCount() {
			return _tasks.Count;
		}
		/// <summary>
		/// Counts the tasks whose request reports its _json as completed, and ProgressNow returns
		/// this number.
		/// </summary>
		public int GetTaskCompletions() {
			var count = 0;
			for (int j = 0; j < _tasks.Count; j++)
				if (_tasks[j].Request._json.IsCompleted) count++;
			return count;
		}
		/// <summary>
		/// Each pass waits on every request and calls Load on any request that throws, stopping
		/// after a pass with no errors. With count 3 and a request that keeps failing, the request
		/// is reloaded three times, and the final wait lets its exception reach the caller. With
		/// count 0, only the final wait runs.
		/// </summary>
		public void Retry(int count) {
			// retry tasks until we run out of attempts or no errors are encountered
			for (int attempt = 0; attempt < count; attempt++) {
				var errors = 0;
				for (int j = 0; j < _tasks.Count; j++) {
					try {
						_tasks[j].Request.Wait();
					}
					catch {
						_tasks[j].Request.Load();
						errors++;
					}
				}
				if (errors == 0) return;
			}
			// complete outstanding tasks
			for (int j = 0; j < _tasks.Count; j++)
				_tasks[j].Request.Wait();
		}
	}
	internal class CloudTask {
		public CloudOp Parent;
		public CloudVisionRequest Request;
		public CloudTask(CloudOp parent) {
			Parent = parent;
		}
		public virtual void AddContent() {}
	}

	public class CloudVisionOperation {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc _doc;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<int> _pages = new List<int>();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool _words = true;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		CloudOp _op;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColor _colorWords;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColor _colorParas;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColor _colorBlocks;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColor _colorConfidence;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool _flatten = true;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string _key = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int _retry = 3;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		double _dpi = 72.0;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int _round = 10;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int _minSize = 20;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int _maxSize = 1200;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		Func<string, Task<string>> _cloudTask;

		CloudVisionOperation() { } // don't allow this
		public CloudVisionOperation(Doc doc) {
			if (doc == null) throw new NullReferenceException("Doc cannot be null");
			_doc = doc;
		}

		// client for override
		public static HttpClient Client { get { return CloudVisionRequest.Client; } set { CloudVisionRequest.Client = value; } }

		// options
		public bool AddWords { get { return _words; } set { _words = value; } }
		public XColor WordColor { get { return _colorWords; } set { _colorWords = value; } }
		public XColor ParaColor { get { return _colorParas; } set { _colorParas = value; } }
		public XColor BlockColor { get { return _colorBlocks; } set { _colorBlocks = value; } }
		public XColor ConfidenceColor { get { return _colorConfidence; } set { _colorConfidence = value; } }
		public bool Flatten { get { return _flatten; } set { _flatten = value; } }
		public string ApiKey { get { return _key; } set { _key = value; } }
		public int RetryCount { get { return _retry; } set { _retry = value; } }	
		public double Dpi { get { return _dpi; } set { _dpi = value; } }
		public int AngleRounding { get { return _round; } set { _round = value; } }
		public int MinimumSize { get { return _minSize; } set { _minSize = value; } }
		public int MaximumSize { get { return _maxSize; } set { _maxSize = value; } }
		public Func<string, Task<string>> CloudVisionTask { get { return _cloudTask; } set { _cloudTask = value; } }

		// tagging
		public void AddPages() {
			// Pages are numbered from 1 to PageCount.
			var count = _doc.PageCount;
			for (int i = 1; i <= count; i++) AddPage(i);
		}
		public void AddPage(int page) {
			_pages.Add(page);
		}
		public void StartOcr() {
			// The HashSet removes duplicates and the sort orders the rest, so each page is queued
			// once in ascending order.
			var pages = new List<int>(new HashSet<int>(_pages.ToArray()));
			pages.Sort();
			var op = new OcrOp(this);
			_op = op;

			for (int j = 0; j < pages.Count; j++) op.AddPage(pages[j]);
		}
		public void TagImages() {
			// The limit applies to area. With the default of 20, an image of 10 by 50 pixels (500)
			// is kept and one of 15 by 15 (225) is skipped.
			long min = MinimumSize * MinimumSize;
			var resources = new HashSet<int>();
			var list = new List<PixMap>();
			for (int i = 0; i < _pages.Count; i++) {
				// Each listed page is made the current page before its page object is read through
				// _doc.Page.
				_doc.PageNumber = _pages[i];
				var page = (Page)_doc.ObjectSoup[_doc.Page];
				var atoms = page.GetResourcesByType("XObject", true, true, false, true, resources);
				foreach (var atom in atoms) {
					var map = page.ResolveObj(atom) as PixMap;
					if (map != null && map.Width * map.Height >= min) list.Add(map);
				}
			}
			var op = new LabelOp(this);
			_op = op;

			for (int j = 0; j < list.Count; j++) op.AddImage(list[j]);
		}

		// progress
		public int ProgressNow { get { return _op.GetTaskCompletions(); } }
		public int ProgressMax { get { return _op.GetTaskCount(); } }

		// wait
		public void WaitAll() {
			if (_op == null) return;

			// Every request is waited on, with retries, before any task adds content.
			_op.Retry(RetryCount);

			for (int j = 0; j < _op._tasks.Count; j++) {
				var task = _op._tasks[j];
				task.AddContent();
				// flatten if required
				var cacheTask = task as OcrTask;
				// Flatten runs once for each OCR task that found words, not once for the whole
				// operation.
				if (cacheTask != null && cacheTask.wordCount > 0 && Flatten) _doc.Flatten();
			}
			// Clearing _op makes a second call to WaitAll return at once.
			_op = null;
		}
	}
}
