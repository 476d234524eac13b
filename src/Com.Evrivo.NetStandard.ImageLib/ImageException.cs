/*
 * Exception type, carrying a message, that the image library throws when it cannot use its input.
 */
using System;

namespace Com.Evrivo.NetStandard.ImageLib
{
    public class ImageException : Exception
    {
        public ImageException(string message):base(message)
        {

        }
    }
}
