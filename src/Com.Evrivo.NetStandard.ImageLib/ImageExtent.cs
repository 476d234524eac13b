/*
 * Extension that classifies an image's orientation, where a square image counts as vertical
 * because its height equals its width.
 */
using SixLabors.ImageSharp;

namespace Com.Evrivo.NetStandard.ImageLib
{
    public static class ImageExtent
    {
        public static bool IsVertical(this Image image)
        {
            return image.Height >= image.Width;
        }
    }
}
