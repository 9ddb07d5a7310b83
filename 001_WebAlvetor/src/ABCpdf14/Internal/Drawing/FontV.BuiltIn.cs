using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
   internal partial struct FontV
   {
      /// <summary>
      /// The built-in font for id, made once and kept in its static slot.
      /// </summary>
      static NFont TimesRomanRef(ref nint slot, NFont.BuiltInFont id)
      {
         if (slot == 0)
            Interlocked.CompareExchange(ref slot, NFont.GetBuiltInFont(id).P, 0);
         return new NFont(slot);
      }
   }
}
