/*
 * Command-line entry point that builds pages from photos in one of two modes, chosen by the first
 * argument. If it names a zip, a zip of photos is read and a zip of pages is written to the second
 * argument. Otherwise the first argument is the output page, and the other one to three arguments
 * are the photos for it. The exit code is 2 for too few arguments, 1 for an ImageException and 0
 * on success.
 */
using System;
using System.IO;
using System.Linq;

namespace Com.Evrivo.NetStandard.ImageLib.Exemple
{
    public static class Program
    {
        // photos.zip pages.zip : un zip de pages depuis un zip de photos
        // page.png photo1 [photo2] [photo3] : une page depuis une à trois photos
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage : photos.zip pages.zip | page.png photo1 [photo2] [photo3]");
                return 2;
            }

            try
            {
                // The extension check alone picks the mode, in any letter case, so "page.png" goes
                // to the single-page branch.
                if (args[0].EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    using (var photos = File.OpenRead(args[0]))
                    using (var pages = File.Create(args[1]))
                    {
                        ImageManager.CreateImageZipFromZip(photos, pages);
                    }
                }
                else
                {
                    // Every photo file is opened before CreateImage is called. The streams stay
                    // open until the page has been copied out, and are closed afterwards.
                    var photos = args.Skip(1).Select(f => (Stream)File.OpenRead(f)).ToList();
                    using (var page = ImageManager.CreateImage(photos))
                    using (var sortie = File.Create(args[0]))
                    {
                        // The tests expect CreateImage to return its stream at position 0, so
                        // CopyTo writes the whole image from its start.
                        page.CopyTo(sortie);
                    }
                    photos.ForEach(p => p.Dispose());
                }
            }
            catch (ImageException e)
            {
                // Only ImageException becomes exit code 1; any other exception, such as a missing
                // file, is not caught here.
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            return 0;
        }
    }
}
