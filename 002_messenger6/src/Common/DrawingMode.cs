/*
 * Two editing modes, Drawing or Crop; Drawing is the default value.
 */
namespace messenger_6.Common
{
    public enum DrawingMode
    {
        Drawing,
        Crop     
    }
}
