/*
 * Holds the fixed set of page templates and picks one by counting vertical and horizontal images.
 * The list is built once when the type initializes, and every call returns a shared ModelePage
 * instance whose slot counts equal the image counts exactly. All templates share one 3400x3400
 * white background. Landscape slots are 1920x1080 and portrait slots 1080x1920, placed by their
 * centres because Positionnement defaults to Centré.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using System.Collections.Generic;
using System.Linq;

namespace Com.Evrivo.NetStandard.ImageLib
{
    public static class ModelePageFactory
    {
        static List<ModelePage> modelePages = IntialiseModelePages();

        /// <summary>
        /// Classifies each image with IsVertical, so squares count as vertical, then returns the
        /// first template whose two counts both equal the tallies.
        /// </summary>
        public static ModelePage GetModelePage(List<Image> images)
        {
            int nbrHorisontal = 0;
            int nbrVertical = 0;

            foreach (Image img in images)
            {
                if (img.IsVertical())
                {
                    nbrVertical++;
                }
                else
                {
                    nbrHorisontal++;
                }
            }

            var modelePage = modelePages.FirstOrDefault(m => m.NbrHorizontal == nbrHorisontal && m.NbrVertical == nbrVertical);
            if (modelePage != null)
                return modelePage;

            // Reached for any mix without a template, such as an empty list or three images of one
            // orientation.
            throw new ImageException("Aucun modèle ne correspond à cette configuration d'images");
        }

        private static List<ModelePage> IntialiseModelePages()
        {
            // A single white image is the background of every template, so it must not be drawn on
            // directly.
            Image defaultImage = new Image<Rgb24>(3400, 3400, (Rgb24)Color.White);

            List<ModelePage> modelePages = new List<ModelePage>();

            // Two landscapes are stacked in a left column beside one portrait on the right. For
            // slot-sized images the landscapes span columns 133..2053 (1093 minus and plus 960)
            // and the portrait spans 2186..3266, leaving about 133 pixels at the sides and between
            // them.
            ModelePage model = new ModelePage()
            {
                Fond = defaultImage,
                NbrHorizontal = 2,
                NbrVertical = 1,
                Positionnements = new List<Positionnement>()
                    {
                        new Positionnement()
                        {
                            // Slots fill in list order, so the first landscape image lands in this
                            // upper left slot.
                            X = 1093,
                            Y = 953,
                            MaxHeight = 1080,
                            MaxWidth = 1920
                        },
                        new Positionnement()
                        {
                            X = 1093,
                            Y = 2446,
                            MaxHeight = 1080,
                            MaxWidth = 1920
                        },
                        new Positionnement()
                        {
                            X = 2726,
                            Y = 1700,
                            MaxHeight = 1920,
                            MaxWidth = 1080
                        },
                    }
            };
            modelePages.Add(model);

            // One landscape is centred along the top (rows 133..1213) above two portraits side by
            // side starting at row 1346, again with a 133-pixel gap.
            model = new ModelePage()
            {
                Fond = defaultImage,
                NbrHorizontal = 1,
                NbrVertical = 2,
                Positionnements = new List<Positionnement>()
                    {
                        new Positionnement()
                        {
                            X = 1700,
                            Y = 673,
                            MaxHeight = 1080,
                            MaxWidth = 1920
                        },
                        new Positionnement()
                        {
                            X = 953,
                            Y = 2306,
                            MaxHeight = 1920,
                            MaxWidth = 1080
                        },
                        new Positionnement()
                        {
                            X = 2446,
                            Y = 2306,
                            MaxHeight = 1920,
                            MaxWidth = 1080
                        },
                    }
            };
            modelePages.Add(model);

            // Two landscapes are stacked and centred horizontally, on rows 413..1493 and
            // 1906..2986 for slot-sized images.
            model = new ModelePage()
            {
                Fond = defaultImage,
                NbrHorizontal = 2,
                NbrVertical = 0,
                Positionnements = new List<Positionnement>()
                    {
                        new Positionnement()
                        {
                            X = 1700,
                            Y = 953,
                            MaxHeight = 1080,
                            MaxWidth = 1920
                        },
                        new Positionnement()
                        {
                            X = 1700,
                            Y = 2446,
                            MaxHeight = 1080,
                            MaxWidth = 1920
                        },
                    }
            };
            modelePages.Add(model);

            // Two portraits sit side by side, centred vertically, mirroring the layout above.
            model = new ModelePage()
            {
                Fond = defaultImage,
                NbrHorizontal = 0,
                NbrVertical = 2,
                Positionnements = new List<Positionnement>()
                    {
                        new Positionnement()
                        {
                            X = 953,
                            Y = 1700,
                            MaxHeight = 1920,
                            MaxWidth = 1080
                        },
                        new Positionnement()
                        {
                            X = 2446,
                            Y = 1700,
                            MaxHeight = 1920,
                            MaxWidth = 1080
                        },
                    }
            };
            modelePages.Add(model);

            // A portrait on top (rows 133..2053) sits above a landscape (rows 2186..3266), both
            // centred horizontally. CreatePage matches slots by orientation, so the input order of
            // the two images does not change where they land.
            model = new ModelePage()
            {
                Fond = defaultImage,
                NbrHorizontal = 1,
                NbrVertical = 1,
                Positionnements = new List<Positionnement>()
                    {
                        new Positionnement()
                        {
                            X = 1700,
                            Y = 1093,
                            MaxHeight = 1920,
                            MaxWidth = 1080
                        },
                        new Positionnement()
                        {
                            X = 1700,
                            Y = 2726,
                            MaxHeight = 1080,
                            MaxWidth = 1920
                        }
                    }
            };
            modelePages.Add(model);

            // A single landscape, or a single portrait in the next template, is centred on the
            // page at (1700,1700).
            model = new ModelePage()
            {
                Fond = defaultImage,
                NbrHorizontal = 1,
                NbrVertical = 0,
                Positionnements = new List<Positionnement>() 
                    {
                        new Positionnement()
                        {
                            X = 1700,
                            Y = 1700,
                            MaxHeight = 1080,
                            MaxWidth = 1920
                        }
                    }
            };
            modelePages.Add(model);

            model = new ModelePage()
            {
                Fond = defaultImage,
                NbrHorizontal = 0,
                NbrVertical = 1,
                Positionnements = new List<Positionnement>()
                    {
                        new Positionnement()
                        {
                            X = 1700,
                            Y = 1700,
                            MaxHeight = 1920,
                            MaxWidth = 1080
                        }
                    }
            };
            modelePages.Add(model);
            // Together the templates cover every mix of at most two images per orientation and at
            // most three in total, which is exactly what the zip batching in ImageManager
            // produces.
            return modelePages;
        }
    }
}
