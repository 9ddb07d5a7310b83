/*
 * Maps hash keys to embedded images created elsewhere and owns them until Clear disposes them.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class ImageCache {
        public delegate IEmbeddedImage CreateMethod(RenderDrawing aDrawing, string aKey);

        private readonly Dictionary<string, IEmbeddedImage> mImageHash = new();
        
        public ImageCache() {
        }
        public IEmbeddedImage Get(string aKey) {
            // A missing key gives null.
            mImageHash.TryGetValue(aKey, out var image);
            return image;
        }
        public void Add(String aKey, IEmbeddedImage aImage) {
            // Dictionary.Add throws ArgumentException on a key that is already present, so callers
            // look the key up first.
            mImageHash.Add(aKey, aImage);
        }
        public void Clear() {
            // Every image is disposed before the map is emptied, so images taken from the cache
            // must not be used afterwards.
            foreach (var image in mImageHash.Values) {
                image.Dispose();
            }
            mImageHash.Clear();
        }
    }
}
