/*
 * Tests how ModelePageFactory chooses a page model from the number of horizontal and vertical
 * photos, and how ModelePage.CreatePage places photos on hand-built models. By default a
 * Positionnement's X and Y are the centre of its frame, while CoinSupérieurGauche makes them the
 * top-left corner. The factory tests check that every frame fits in a 3400x3400 page, that no two
 * frames overlap and that three horizontals are refused. The CreatePage tests check where each
 * photo lands, that the background is left untouched, and the error message for each kind of photo
 * that cannot be placed.
 */
using System.Collections.Generic;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using static Com.Evrivo.NetStandard.ImageLib.Tests.Photos;

namespace Com.Evrivo.NetStandard.ImageLib.Tests
{
    public class ModelePageTests
    {
        [Theory]
        [InlineData(1, 0)]
        [InlineData(0, 1)]
        [InlineData(2, 0)]
        [InlineData(0, 2)]
        [InlineData(1, 1)]
        [InlineData(2, 1)]
        [InlineData(1, 2)]
        public void GetModelePage_DonneLeModèleDesPhotos(int nbrHorizontal, int nbrVertical)
        {
            // Une photo carrée compte comme verticale
            var images = Enumerable.Range(0, nbrHorizontal).Select(i => (Image)Unie(200, 100, Color.Red))
                .Concat(Enumerable.Range(0, nbrVertical).Select(i => (Image)Unie(100, 100, Color.Blue))).ToList();

            var modele = ModelePageFactory.GetModelePage(images);

            Assert.Equal(nbrHorizontal, modele.NbrHorizontal);
            Assert.Equal(nbrVertical, modele.NbrVertical);
            Assert.Equal(nbrVertical, modele.Positionnements.Count(p => p.IsVertical));
            Assert.Equal(nbrHorizontal, modele.Positionnements.Count(p => !p.IsVertical));
            // A frame is rebuilt from its centre, so a slot at (50, 50) sized 40x20 gives a
            // rectangle starting at (30, 40).
            var cadres = modele.Positionnements.Select(p => new Rectangle(p.X - p.MaxWidth / 2, p.Y - p.MaxHeight / 2, p.MaxWidth, p.MaxHeight)).ToList();
            Assert.All(cadres, c => Assert.True(new Rectangle(0, 0, 3400, 3400).Contains(c), c.ToString()));
            // Each frame may intersect only itself, which proves that no two frames overlap.
            Assert.All(cadres, c => Assert.Single(cadres, autre => autre.IntersectsWith(c)));
        }

        [Fact]
        public void GetModelePage_RefuseTroisHorizontales()
        {
            var images = Enumerable.Range(0, 3).Select(i => (Image)Unie(200, 100, Color.Red)).ToList();

            Assert.Throws<ImageException>(() => ModelePageFactory.GetModelePage(images));
        }

        private static ModelePage Modele(params Positionnement[] positionnements)
        {
            // The background is a 200x200 white image shared by the model, and the test below
            // checks it afterwards.
            return new ModelePage { Fond = Unie(200, 200, Color.White), Positionnements = positionnements.ToList() };
        }

        [Fact]
        public void CreatePage_PlaceChaquePhotoSurLaPremièrePositionLibreDeSonFormat()
        {
            // The red 10x20 photo is vertical, so it skips the first slot and takes the second. It
            // is scaled to 20x40 from (100, 100), covering x 100..119 and y 100..139.
            var modele = Modele(
                new Positionnement { X = 50, Y = 50, MaxWidth = 40, MaxHeight = 20 },
                new Positionnement { X = 100, Y = 100, MaxWidth = 20, MaxHeight = 40, TypePosition = TypePosition.CoinSupérieurGauche },
                new Positionnement { X = 50, Y = 150, MaxWidth = 40, MaxHeight = 20 });

            // CloneAs gives an Rgba32 image so that AssertCouleur can index its pixels.
            var page = modele.CreatePage(new List<Image> { Unie(10, 20, Color.Red), Unie(20, 10, Color.Blue), Unie(20, 10, Color.Green) })
                .CloneAs<Rgba32>();

            AssertCouleur(page, Color.Red, (100, 100), (119, 139));
            // Blue takes the first horizontal slot, 40x20 centred at (50, 50): x 30..69, y 40..59.
            AssertCouleur(page, Color.Blue, (30, 40), (69, 59));
            AssertCouleur(page, Color.Green, (30, 140), (69, 159));
            AssertCouleur(page, Color.White, (99, 99), (120, 140), (29, 39), (70, 60));
            // The model's background must still be white where photos were drawn, so CreatePage
            // must not draw onto it.
            AssertCouleur(((Image<Rgba32>)modele.Fond), Color.White, (100, 100), (50, 50));
        }

        [Fact]
        public void CreatePage_RefuseCeQueLeModèleNePeutPlacer()
        {
            var horizontale = new Positionnement { X = 50, Y = 50, MaxWidth = 40, MaxHeight = 20 };
            var verticale = new Positionnement { X = 100, Y = 100, MaxWidth = 20, MaxHeight = 40 };

            // Two photos against a single slot must fail on capacity.
            Assert.Contains("capacité", Assert.Throws<ImageException>(() => Modele(horizontale).CreatePage(new List<Image> { Unie(20, 10, Color.Red), Unie(20, 10, Color.Red) })).Message);
            // The photo count matches here, but two horizontal photos cannot fill a vertical slot,
            // so it must fail on format.
            Assert.Contains("format", Assert.Throws<ImageException>(() => Modele(horizontale, verticale).CreatePage(new List<Image> { Unie(20, 10, Color.Red), Unie(20, 10, Color.Red) })).Message);
            // A TypePosition set to 0 is expected to be rejected with a message about
            // positionnement.
            Assert.Contains("positionnement", Assert.Throws<ImageException>(() => Modele(new Positionnement { MaxWidth = 40, MaxHeight = 20, TypePosition = 0 }).CreatePage(new List<Image> { Unie(20, 10, Color.Red) })).Message);
        }
    }
}
