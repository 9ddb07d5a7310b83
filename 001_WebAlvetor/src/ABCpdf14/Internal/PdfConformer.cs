/*
 * Abstract base that keeps a Doc and exposes Invoke as a ManagedResourceManager callback. Invoke
 * converts the raw type lists and hands the call to PdfConformerResource together with this
 * instance. Subclasses supply the identification values and four flag words, and error and message
 * reports are ignored unless a subclass overrides them.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	using System;
	using WebAlvetor.ABCpdf14.Internal.ManagedResource;

	internal abstract class PdfConformer: IDisposable
	{
		protected Doc _doc;

		protected PdfConformer(Doc doc)
		{
			_doc = doc;
		}

		public virtual void Dispose()
		{
			// GC.KeepAlive keeps this instance reachable until Dispose has run.
			GC.KeepAlive(this);
		}

		public Doc Doc
		{
			get
			{
				return _doc;
			}
		}

		public virtual ManagedResourceManager.InvokeDelegate InvokeDelegate
		{
			get
			{
				// Each read returns a new delegate bound to this instance.
				return new ManagedResourceManager.InvokeDelegate(Invoke);
			}
		}

		public int Invoke(ResourceType type, ResourceCommand command, IntPtr paramList, IntPtr typeList, int typeCount, IntPtr outParamList, IntPtr outTypeList, int outTypeCount)
		{
			// Each pointer and count pair is turned into a type array before the call is
			// forwarded.
			var typesArray = ManagedResourceManager.ToMarshalType(typeList, typeCount);
			var outTypesArray = ManagedResourceManager.ToMarshalType(outTypeList, outTypeCount);
			return PdfConformerResource.Invoke(this, paramList, typesArray, outParamList, outTypesArray);
		}

		public abstract string GetIdentificationType();

		public abstract string GetIdentificationPart(out string outKeep);

		public abstract string GetIdentificationAmd(out string outKeep);

		public abstract string GetIdentificationCorr(out string outKeep);

		public abstract string GetIdentificationConformance(out string outKeep);

		public abstract long UnmanagedFlags0 { get; }

		public abstract long UnmanagedFlags1 { get; }

		public abstract long UnmanagedFlags2 { get; }

		public abstract long UnmanagedFlags3 { get; }

		public virtual void ReportError(string s)
		{
		}

		public virtual void ReportMessage(string s)
		{
		}
	}
}
