/*
 * Keeps an append-only list of textures and hands out each texture's list index as its id.
 * Textures come from exporter images or patterns, or from diffuse and normal maps looked up once
 * in a location. If a map is missing, a built-in 128 by 128 PNG can stand in. Ids also name the
 * output files, the word texture followed by the id and the extension, which
 * WriteTexturesAsImageFiles writes under a root folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class TextureManager
	{
		#region Constructors
		public TextureManager()
		{
			mTextures = new List<Texture>();
			// -1 marks a map that is not loaded yet.
			mDiffuseMapIndex = mNormalMapIndex = -1;
		}
		#endregion

		#region Methods
		public int CreateTexture(ImageBitmap bitmap, GraphicsStack.Snapshot graphics, XTransform matr, bool invertY)
		{
			// Null input throws instead of creating a texture.
			if (bitmap == null)
				throw new GraphicsException("Supplied ImageBitmap is NULL");

			var texture = new Texture(bitmap, graphics, matr, invertY);
			return AddNewTexture(texture);
		}

		public int CreateTexture(PatternBitmap pattern, GraphicsStack.Snapshot graphics, XTransform matr, bool invertY)
		{
			if (pattern == null)
				throw new GraphicsException("Supplied PatternBitmap is NULL");

			var texture = new Texture(pattern, graphics, matr, invertY);
			return AddNewTexture(texture);
		}

		public int LoadDiffuseMap(string location, bool createDefaultIfNotLoaded)
		{
			// create it on first request only but return the same every next
			if (mDiffuseMapIndex == -1)
				mDiffuseMapIndex = LoadTexture(ref location, mkDiffuseMapFolder, false, createDefaultIfNotLoaded);
			// A failed load with no default leaves -1, so the next call tries again; once the
			// index is set, later locations are ignored.
			return mDiffuseMapIndex;
		}

		public int LoadNormalMap(string location, bool createDefaultIfNotLoaded)
		{
			// Same caching as the diffuse map, using the normal-map default when asked.
			if (mNormalMapIndex == -1)
				mNormalMapIndex = LoadTexture(ref location, mkNormalMapFolder, true, createDefaultIfNotLoaded);
			return mNormalMapIndex;
		}

		int LoadTexture(ref string loc, string folder, bool isNormal, bool createDefault)
		{
			// Extensions are tried in this order and the first existing file wins, e.g.
			// diffuse.jpg before diffuse.png inside loc; folder serves as the file's base name.
			var ext = new List<string> { ".jpg", ".jpeg", ".png" };
			for (int ix = 0; ix < ext.Count; ix++)
			{
				string file = Path.Combine(loc, folder + ext[ix]);
				if (File.Exists(file))
				{
					var texture = new Texture(file);
					return AddNewTexture(texture);
				}
			}

			// With no file found, a built-in default is created or -1 is returned.
			return (createDefault ? CleateDefault(isNormal) : -1);
		}

		int CleateDefault(bool isNormal)
		{
			// Entry 1 is the normal-map default and entry 0 the diffuse one.
			TextureCreator cc = isNormal ? mDefaultTextures[1] : mDefaultTextures[0];
			var texture = new Texture(cc.mB64str, cc.mWidth, cc.mHeight, cc.mColorCode, cc.mImageType);
			return AddNewTexture(texture);
		}

		int AddNewTexture(Texture texture)
		{
			if (texture == null)
				throw new GraphicsException("Do not have valid bitmap source for new texture");

			// The id is the count before adding, so ids run 0, 1, 2 in creation order and stay
			// valid as the list only grows.
			var nextTextureId = mTextures.Count;
			mTextures.Add(texture);
			return nextTextureId;
		}

		public Texture GetTexture(int textureId)
		{
			// Ids outside 0 through NumTextures minus 1 throw.
			if (textureId >= 0 && textureId < mTextures.Count)
				return mTextures[textureId];
			else
				throw new GraphicsException("Bad textureId");
		}

		public Texture this[int index]
		{
			get { return GetTexture(index); }
		}

		public int NumTextures
		{
			get { return mTextures.Count; }
		}

		public string GetTextureFilename(int textureId, Texture.ImageType imageType)
		{
			// For example, id 3 with PNG gives texture3.png; any other type gets .jpg.
			return "texture" + textureId.ToString() + (imageType == Texture.ImageType.PNG ? ".png" : ".jpg");
		}

		public string GetAbsoluteTexturePath(string folder, int textureId, Texture.ImageType imageType)
		{
			// Joins with a backslash, so folder out and id 3 give out\texture3.png.
			return folder + @"\" + GetTextureFilename(textureId, imageType);
		}

		public void WriteTexturesAsImageFiles(string fileRoot, Texture.ImageType imageType = Texture.ImageType.PNG)
		{
			for (int ii = 0; ii < mTextures.Count; ii++)
			{
				// Names match GetAbsoluteTexturePath for the same root, so paths built from ids
				// point at these files.
				string filename = fileRoot + @"\texture" + ii.ToString() + (imageType == Texture.ImageType.PNG ? ".png" : ".jpg");
				mTextures[ii].SaveAsImageFile(filename, imageType);
			}
		}
		#endregion

		/// <summary>
		/// Inputs for a texture built from base64 data through Texture's string constructor; the
		/// fields are hidden from debugger views.
		/// </summary>
		private struct TextureCreator
		{
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int mWidth;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int mHeight;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int mColorCode;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string mB64str;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public Texture.ImageType mImageType;
			
			public TextureCreator(int width, int height, int colorCode, Texture.ImageType imageType, string b64str)
			{
				mWidth = width;
				mHeight = height;
				mColorCode = colorCode;
				mImageType = imageType;
				mB64str = b64str;
			}
		}

		/// <summary>
		/// Used as file base names inside the location given to LoadTexture.
		/// </summary>
		string mkDiffuseMapFolder = "diffuse";
		string mkNormalMapFolder = "normal";
		int mDiffuseMapIndex;
		int mNormalMapIndex;

		/// <summary>
		/// Two built-in 128 by 128 PNG images: index 0 for the diffuse map and index 1 for the
		/// normal map.
		/// </summary>
		List<TextureCreator> mDefaultTextures = new List<TextureCreator> {
			new TextureCreator(128, 128, 3, Texture.ImageType.PNG,
				"iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAYAAADDPmHLAAAIWElEQVR4Xu2dSXMaNxCFgf//d507lQWBWCQeeIgpvVw8Irz30OpP/P33/Q5znfHHr/5Kz+P9UxW7IQIs8f9jCCLAHwDMC4Cyq9nyRPZydrnqANIPYG7lZ9tFgEXAZ5I/mpkfAdqAlpW/asg5/88nJRehkcBqO80f/wdI3Mj8RPCLnTmlgp5Q5UYSXM8vDUJW3yXHl62jAogAuQ6yv/8mgA+g4wKcTbJkPAgihWVuQyz7XZKXrMuPAHEejXp3ALre6O4dpKA0gAiAgPjl2O8sf4RdNlr2LxfCD0CPADIfSVPLTyvBPmgSgF4weqyY3t4BylQegILSA6wHSMaA0UFGb/8Oq9qHgCQBNIDeDtLHA6z1X8CTAIoAugF0zNgTCBKAEcA200cABOR6LWlbzRMAi0CLfdCu/7nZj9by1CZQUrqFCRb94z5ocvdYQvgEKCkpACWlAKCkZA+AHs/UZecHgo8Am29kB2wdAJeAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJJCSkgaAAJSAJ0QCKSlpAAhACXhCJBBgYwmwmQSACEADSgAIQAl4QiSQkpIGgACUgCdEAikpaQAIQAl4QiSQkpIGIADglFKObA+o5wQAAXBeWLJkJKOUABCAEvCESCAlJQ0AASgBT4gEUlLSABCAEvCESCAlJQ0AASgBT4gEUlLSAJAkgD81Vd8s8OEpleUnB18BIAGQYMlKxqdnlJ+fGIAAgARAgiUrGZ+eUX5+ICWvc7K+S+sHftUSi1XNYMdaZgIYBgC+L4B37aFLr9BK8HktFzomAPCQHATIjHaAWxqAC7avbPkVSN0CKAL+cRS4EQD6YnCf1ZN3jAAyCe263j4eoCiijVDfcglABRwBwoO6cv39MQDxH4Tmf4wPd9j5AUBKSv4HkvIfSH/+Cll+3jAPgPqTmMoPYUjaAk5JKQAoKSkA4HC5Rsa3CbAEydsaAoB7LwSNxS/2fgWgfkIpKQUAD8jrkOiPbwkC4I8FB2v/tA5cAiYIkPFA4iEOn2L0eEkd+H0ASIVWgG0boD7jz+yMAu2Q1is/VjMmAega8lETMNSoPvffCoA0BSUlJQDg6YeEMn4BYJQSAABIiUnJ9HtA3XIJQAUcAf4AYF4AlF3NlpNySYlcAkcAdQnopFfDjZG9Mb5lgCVI3dYQANx7IWgsfrH3KwD1E0pJKQB4QF6HRH98SxAAfyw4WPundeASMEGAjAcSD3H4FKPHS+rA7wNAKrQCbNsA9Rl/ZmcUaIe0XvmxmjEJQNeQj5qAoUb1uf9WAKQpKCkpAQBPPySU8QsAo5QAAEBKTEqm3wPqlksAKuAI8AcA8wKg7Gq2nJRLSuQSOAKoS0AnvRpujOyN8S0DLEHqtoYA4N4LQWPxi71fAaifUEpKAcAD8jok+uNbggD4Y8HB2j+tA5eACQJkPJB4iMOnGD1eUgd+HwBSoRVg2waoz/gzO6NAO6T1yo/VjEkAuoZ81AQMNarP/bcCIE1BSUkJAHj6IaGMXwAYpQQAAFJiUjL9HlC3XAJQAUeAPwCYFwBlV7PlpFxSIpfAEUBdAjrp1XBjZG+Mbxlgift3bIhfAVi8yNwaAoB7LwSNxS/2fgWgfkIpKQUAD8jrkOiPbwkC4I8FB2v/tA5cAiYIkPFA4iEOn2L0eEkd+H0ASIVWgG0boD7jz+yMAu2Q1is/VjMmAega8lETMNSoPvffCoA0BSUlJQDg6YeEMn4BYJQSAABIiUnJ9HtA3XIJQAUcAf4AYF4AlF3NlpNySYlcAkcAdQnopFfDjZG9Mb5lgCVI3dYQANx7IWgsfrH3KwD1E0pJKQB4QF6HRH98SxAAfyw4WPundeASMEGAjAcSD3H4FKPHS+rA7wNAKrQCbNsA9Rl/ZmcUaIe0XvmxmjEJQNeQj5qAoUb1uf9WAKQpKCkpAQBPPySU8QsAo5QAAEBKTEqm3wPqlksAKuAI8AcA8wKg7Gq2nJRLSuQSOAKoS0AnvRpujOyN8S0DLEHqtoYA4N4LQWPxi71fAaifUEpKAcAD8jok+uNbggD4Y8HB2j+tA5eACQJkPJB4iMOnGD1eUgd+HwBSoRVg2waoz/gzO6NAO6T1yo/VjEkAuoZ81AQMNarP/bcCIE1BSUkJAHj6IaGMXwAYpQQAAFJiUjL9HlC3XAJQAUeAPwCYFwBlV7PlpFxSIpfAEUBdAjrp1XBjZG+Mbxlgib9Tz/sBAELoSwAAQAB6M/C8+ZAtULQCGgACAAJQAp4QCaDDrD2BIAEYAZLai8IBgIAMnxYANQCZSFIAACAgw6cFQA1AJpIUAAAIyPBpAVADkIkkBQAAAjJ8WgDUAGQiSQEAgIAMnxYANQDRAKzhJeEAQEC7AAAAEIA8AAAgAJUEbAEGgAAEoASAAJSAJ0QC6TBrTyBIAEYApwE1dv+/L6CebdXl5+oNkQCGKOG/OUgAWYC3P8hyAPUEq3d/A4AAtCkpAcgDAJACADUAmUhSgKWAfRoAAgi1KQEQgBLwhEggHWbtCQQJwAjgFZBW/muf2b/NGZkPpI5kAeCm6FRLGbs/AAQwFBSAEOKSCEABQAA1YHaeE+mg+fyUoQLT9yz/CJCeUcZED4CMh3soAgAFGj4tAGoAMpGkAABAQIZPC4AagEwkKQAAEJDh0wKgBiATSQoAAARk+LQAqAHIRJICAAABGT4tAGoAMpGkAABAQIZPC4AagEwkKQAAEJDh0wKgBiASKP/wFxKsFoVyCaCurGtllrerYsQAFIBz3fgPIBNJ+Ph/CWAIEL4eoO5B/ghAKHEJAABIAC6AwoIQJiCVVy5BFoCwk67e/e8nN9XDdl7uuQ1UBhksO8mnmD8CgFe2XMnZ+zePABQAdF3H36ekHIDLoAoARAAcSIbXmpW0FAAEyA2gAIAAlIAnRALpMGtPIEgARgCl9aJwACAgDvCIAAhAgwYeEoASgAAUoASAAJSAJ0QC6TBrTyBIAEW0+iEQ6ylR9glhCcxHkj7s8ilGj5fUgd8HgFRoBdi2Aeoz/szOKNAOab3yYzVjEoCuIR81AUON6nP/rQBIU1BSUgIAnn5IKOMXAEYpAQCAlJiUTL8H1C2XAFTAEeAPAOYFQNnVbDkpl5TIJXAEUJeATno13BjZG+NbBliC/IBFYcAjMEBh4PIAAGDo7tCToVFoABAAD8BRAQhAAEoACEAJeEIkkA6z9gSCBGAE8B+ARgEf/p5gFacdgYB2Au/vAkBEnLwUABCQ4dMCoAYgE0kKAAAEZPi0AKgByESSAgAAARk+LQBqADKRpAAAQECGTwuAGoBMJCkAABCQ4dMCoAYgE0kKAAAEZPi0AKgByESSAgAAARk+LQBqADKRpAAAQECGTwuAGoBMJCkAABCQ4dMCoAYgE0kKAAAEZPi0AKgByESSAgAAARk+LQBqADKRpAAAQECGTwuAGoBMJCkAABCQ4dMCoAYgE0kKAAAEZPi0AKgByESSAgAAARk+LQBqADKRpAAAQECGTwv4W/3Fx7EprEAqAAAAAElFTkSuQmCC"),

			new TextureCreator(128, 128, 3, Texture.ImageType.PNG,
				"iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAIAAABMXPacAAACyklEQVR4Xu3Yy6oshRME0Pn/n75jwYEg7WdlUieXu/dU0eZ6RFZVNBz6Ehb58tja6OUiv57v26R/pKTDr6kuBoCLBqBGBAAGAIDN11hIAAMAAcC91gB4PA0AAQjgkAADNAAEIACAABiAARgAAhAAQAAMwAAMAAEIACAABqAAwzUcd/m8IuueS5QEE4AygW/rIad/kvxHAAXgPl9/AXxG9N+uM1vNvQxkO4AEUABOIRJAAQ4JMEAAAgAIgAEYgAEgAAEQgAAMwAAMAAEIgAAEYAAGYACn+EIC2AkpQAYIQAAAATAAAzAABCAAghCAARiAARgAAhAAQQjAAAzAAAwAAQiAIARgAAZQgAEYwFLIX+Uhu//HmhMAwPGR5xmeT9UAAJ4KALz/DsK7ixKAALWwpAIAAFwUACVUAiBAhQYBEAAgAAZgAAZgAAZgAAZgAAZgAAZgAAZgAAZgAAZggAtgAAYg5/eZ7Ixh/6ZzAgDYP8188xIAAG7wcg+nAgAA8gkJYACn3KIEfATYACwpAMBHoETggwKEAASACQjAABCAABiAASAAARCAAAzAAAzAAARAAAIwAAMwAAMwAAMw4AQYgAEYkGAAKF6Zm9gKAEAAGEACEMB4CUAAQIAE3AcECMAAEIAACEAABKBCHRCAABQABGAACs6AARiAARiQYAAoUCgAABBAKTIAAZQOARDAiIAAmgcuugAAAEAADEABDMAADCABCIAABAABCIAABGAABmAABmAABmAACEAABCAAAxjO4aUE8NS5pRyX+rkCgAA0gQAEgAAEYAAKYAAKYAAKYAAKSoABGIABGIABGIACGIACGIACGIAC3wgVgAAEYAAKUIABKIABKIABKIABGIAB7wABCIAAFGAACmAACmAACmAACmAACmAACmAABvA2IAABEIACDEABDEABDEABDMAADEABDMAADMAAEIAADUAADUAADUAADUAADUAADUAADnvouyuFrAyZtFIAgIQXgf3LaqjI+X+lZAAAAAElFTkSuQmCC")
		};
	}
}
