/*
 * In-memory fixtures for the tests: solid-colour images, PNG streams, zip archives of PNG entries,
 * and a pixel colour assertion. Each stream returned is rewound to position 0, so it can be read
 * straight away.
 */
using System.IO;
using System.IO.Compression;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace Com.Evrivo.NetStandard.ImageLib.Tests
{
    // Photos unies faites en mémoire pour les tests
    internal static class Photos
    {
        public static Image<Rgba32> Unie(int largeur, int hauteur, Color couleur)
        {
            // Every pixel is set to the given colour, so any point inside a scaled copy of it
            // shows that exact colour.
            return new Image<Rgba32>(largeur, hauteur, couleur.ToPixel<Rgba32>());
        }

        public static MemoryStream Png(Image image)
        {
            var stream = new MemoryStream();
            image.SaveAsPng(stream);
            stream.Position = 0;
            return stream;
        }

        public static MemoryStream Zip(params (string nom, Image image)[] photos)
        {
            var stream = new MemoryStream();
            // The archive is opened with leaveOpen true, so disposing it writes the zip's central
            // directory but leaves the MemoryStream usable for the tests.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var (nom, image) in photos)
                {
                    using (var entry = archive.CreateEntry(nom).Open())
                    {
                        // A null image leaves the entry empty; tests use this for directory
                        // entries such as "photos/".
                        image?.SaveAsPng(entry);
                    }
                }
            }
            stream.Position = 0;
            return stream;
        }

        public static void AssertCouleur(Image<Rgba32> page, Color couleur, params (int x, int y)[] points)
        {
            foreach (var (x, y) in points)
            {
                // The failure message gives the coordinates and the pixel actually found there.
                Assert.True(couleur.ToPixel<Rgba32>() == page[x, y], $"({x}, {y}) : {page[x, y]}");
            }
        }
    }
}
