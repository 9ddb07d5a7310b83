/*
 * Pairs a text object with a numeric id; the hash is just the id's string form, and ToString
 * returns that hash.
 */
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class HashableTextObject : HashableObject
	{
		#region Private Instance Properties
		
		private uint mId;
		private TextObject mText;

		#endregion

		#region Constructors

		public HashableTextObject(TextObject inText, uint inId)
		{
			mId = inId;
			mText = (TextObject)inText.Clone();
			CreateHash(mId);
		}

		public override string ToString()
		{
			return Hash;
		}

		#endregion

		public uint Id
		{
			get
			{
				return mId;
			}
		}

		public TextObject Text
		{
			get
			{
				return mText;
			}
		}
	}
}
