/*
 * Defines language codes; None is zero, so an unset Langs reads as None.
 */
namespace Weldania.Video.Subtitles
{
    public enum Langs { None=0, CN=1, EN=2, Other=3 }
}
