/*
 * Page template that composes one page. CreatePage copies the background, then gives each image
 * the first free slot whose orientation matches. It scales the image to fit that slot and draws it
 * at the slot's point. Slots are taken in list order, so input order decides placement among slots
 * of the same orientation, and each image is disposed once drawn.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Processing;
using System.Collections.Generic;
using System.Linq;

namespace Com.Evrivo.NetStandard.ImageLib
{
    public class ModelePage
    {
        public Image Fond { get; set; }

        public int NbrImages { get => Positionnements.Count; }

        public int NbrHorizontal { get; set; }

        public int NbrVertical { get; set; }

        public List<Positionnement> Positionnements { get; set; }

        public ModelePage()
        {
    }

        public Image CreatePage(List<Image> images)
        {
            // Fewer images than slots is allowed and leaves the extra slots blank.
            if (images.Count > NbrImages)
                throw new ImageException("Le nombre d'images est supérieur à la capacité du modèle de page");


            Image page;
            // Drawing happens on a PNG round-trip copy, which leaves Fond unchanged; the factory
            // shares one Fond object across all its templates.
            using (System.IO.MemoryStream s = new System.IO.MemoryStream())
            {
                Fond.SaveAsPng(s);
                s.Position = 0;
                page = Image.Load(s);
            }

            List<Positionnement> dispo = new List<Positionnement>(Positionnements);
            foreach (var img in images)
            {
                var position = dispo.FirstOrDefault(p => p.IsVertical == img.IsVertical());
                if (position == null)
                {
                    throw new ImageException("Le format des images ne correspond pas au modèle");
                }

                AjoutImage(page, img, position);
                dispo.Remove(position);
            }

            return page;
        }


        private void AjoutImage(Image page, Image img, Positionnement positionnement)
        {
            using (img)
            {
                Redimentionne(img, positionnement.MaxWidth, positionnement.MaxHeight);

                page.Mutate(x => x.DrawImage(img, positionnement.GetPoint(img), 1f));
            }        
        }

        /// <summary>
        /// Divides both sides by the larger ratio so the image fits inside the slot with its aspect
        /// ratio kept, and smaller images are enlarged. Example: 4000x3000 into 1920x1080 gives
        /// ratios of about 2.08 and 2.78, so the image becomes about 1440x1080.
        /// </summary>
        private void Redimentionne(Image img, int maxWidth, int maxHeight)
        {
            double ratioX = (double)img.Width / maxWidth;
            double ratioY = (double)img.Height / maxHeight;
            double ratio = System.Math.Max(ratioX, ratioY); // Utiliser le plus grand ratio pour redimensionner uniformément
            int newWidth = (int)System.Math.Floor(img.Width / ratio);
            int newHeight = (int)System.Math.Floor(img.Height / ratio);

            img.Mutate(x => x.Resize(newWidth, newHeight));
        }
    }
}
