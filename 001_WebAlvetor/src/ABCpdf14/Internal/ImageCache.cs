/*
 * Maps hash strings to embedded images. Get returns null for an unknown hash, Add throws on a
 * duplicate hash, and Clear disposes every cached image before emptying the map.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class ImageCache
	{
		private Dictionary<string, IEmbeddedImage> _cache = new Dictionary<string, IEmbeddedImage>();
		public ImageCache() { }

		public IEmbeddedImage Get(string inHash)
		{
			IEmbeddedImage ent;
			_cache.TryGetValue(inHash, out ent);
			return ent;
		}
		
		public void Add(string inHash, IEmbeddedImage inImage)
		{
			_cache.Add(inHash, inImage);
		}
		
		public void Clear()
		{
			foreach (IEmbeddedImage im in _cache.Values) im.Dispose();
			_cache.Clear();
		}

		public delegate IEmbeddedImage CreateMethod(RenderDrawing drawing, string hash);
	}
}
