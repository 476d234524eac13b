/*
 * Tests ImageManager through its two entry points, using in-memory solid PNG photos and zips built
 * by Photos. A shared helper checks the page layout for two horizontal photos and one vertical
 * photo. It samples pixels just inside each photo's scaled area and just outside it, where the
 * page must stay white. The tests pin down several behaviours: which slot each photo gets, that
 * streams are rewound, that zip entries are sorted by name with directory entries skipped, that
 * photos are split into several pages, and that empty input is rejected.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using static Com.Evrivo.NetStandard.ImageLib.Tests.Photos;

namespace Com.Evrivo.NetStandard.ImageLib.Tests
{
    public class ImageManagerTests
    {
        // Modèle 2 horizontales + 1 verticale : horizontales centrées sur (1093, 953) et (1093, 2446)
        // dans 1920x1080, verticale centrée sur (2726, 1700) dans 1080x1920
        private static void AssertPageDeuxHorizontalesUneVerticale(Image<Rgba32> page, Color h1, Color h2, Color v)
        {
            Assert.Equal(3400, page.Width);
            Assert.Equal(3400, page.Height);
            // 400x200 devient 1920x960, 100x300 devient 640x1920
            AssertCouleur(page, h1, (1093, 953), (134, 474), (2052, 1432));
            AssertCouleur(page, h2, (1093, 2446), (134, 1967));
            // Vertical 640x1920 centred at (2726, 1700) spans x 2406..3045 and y 740..2659, so
            // (2405, 1700) and (2726, 739) fall just outside it.
            AssertCouleur(page, v, (2726, 1700), (2407, 741), (3045, 2659));
            AssertCouleur(page, Color.White, (132, 953), (1093, 472), (1093, 1700), (2405, 1700), (2726, 739));
        }

        [Fact]
        public void CreateImage_PlaceLesPhotosSurLeModèleCorrespondant()
        {
            var streams = new List<Stream>
            {
                Png(Unie(400, 200, Color.Red)),
                Png(Unie(100, 300, Color.Blue)),
                Png(Unie(400, 200, Color.Green)),
            };

            var page = ImageManager.CreateImage(streams);

            // Both the returned page and every input stream must be back at position 0 after
            // CreateImage.
            Assert.Equal(0, page.Position);
            Assert.All(streams, s => Assert.Equal(0, s.Position));
            // Red and green are the first and third inputs, so the horizontal slots are expected
            // to be filled in input order, with blue in the vertical slot.
            AssertPageDeuxHorizontalesUneVerticale(Image.Load<Rgba32>(page), Color.Red, Color.Green, Color.Blue);
        }

        [Fact]
        public void CreateImageZipFromZip_FaitLesPagesDansLOrdreDesNoms()
        {
            // The directory entry has no image and must not yield a photo. Sorted by name, a, b
            // and c fill page 0, and d goes alone onto page 1.
            var photos = Zip(
                ("photos/", null),
                ("d.png", Unie(400, 200, Color.Yellow)),
                ("b.png", Unie(100, 300, Color.Blue)),
                ("a.png", Unie(400, 200, Color.Red)),
                ("c.png", Unie(400, 200, Color.Green)));
            var sortie = new MemoryStream();

            ImageManager.CreateImageZipFromZip(photos, sortie);

            using (var pages = new ZipArchive(new MemoryStream(sortie.ToArray())))
            {
                Assert.Equal(new[] { "Page_0.png", "Page_1.png" }, pages.Entries.Select(e => e.Name));
                AssertPageDeuxHorizontalesUneVerticale(Image.Load<Rgba32>(pages.Entries[0].Open()), Color.Red, Color.Green, Color.Blue);
                var page1 = Image.Load<Rgba32>(pages.Entries[1].Open());
                // A lone 400x200 photo becomes 1920x960 centred at (1700, 1700): x starts at 740
                // and y at 1220, so (741, 1221) is yellow and (739, 1700) is white.
                AssertCouleur(page1, Color.Yellow, (1700, 1700), (741, 1221));
                AssertCouleur(page1, Color.White, (739, 1700));
            }
        }

        [Theory]
        [InlineData("VVV", 2)]
        [InlineData("HVHV", 2)]
        public void CreateImageZipFromZip_DécoupeEnLotsAcceptésParLesModèles(string orientations, int nbrPages)
        {
            // 'V' gives a 100x300 blue photo and any other letter gives a 400x200 red one, with
            // entries named by index.
            var photos = Zip(orientations.Select((o, i) => ($"{i}.png", (Image)(o == 'V' ? Unie(100, 300, Color.Blue) : Unie(400, 200, Color.Red)))).ToArray());
            var sortie = new MemoryStream();

            ImageManager.CreateImageZipFromZip(photos, sortie);

            using (var pages = new ZipArchive(new MemoryStream(sortie.ToArray())))
            {
                // Neither three verticals nor two horizontals with two verticals appear among the
                // accepted layouts in ModelePageTests, so each input must be split over two pages.
                Assert.Equal(nbrPages, pages.Entries.Count);
            }
        }

        [Fact]
        public void ImageManager_RefuseUneEntréeVide()
        {
            Assert.Throws<ImageException>(() => ImageManager.CreateImage(new List<Stream>()));
            // An empty list and a zip with no entries must both raise ImageException.
            Assert.Throws<ImageException>(() => ImageManager.CreateImageZipFromZip(Zip(), new MemoryStream()));
        }
    }
}
