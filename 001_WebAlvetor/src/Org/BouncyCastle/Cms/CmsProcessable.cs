using System.IO;

using WebAlvetor.Org.BouncyCastle.Utilities.IO;

namespace WebAlvetor.Org.BouncyCastle.Cms
{
	 /// <summary>
	 /// Content to be signed or enveloped, readable as a stream or written out to one.
	 /// </summary>
	 internal interface CmsProcessable
	{
		/**
		* Generic routine to copy out the data we want processed.
		*
		* @param out
		* @throws IOException
		* @throws CmsException
		*/
		Stream Read();
		void Write(Stream outStream);

		object GetContent();
	}
}
