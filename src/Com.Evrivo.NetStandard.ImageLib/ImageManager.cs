/*
 * Turns photos into composed PNG pages. Images are loaded from streams or a zip archive and split
 * into batches that some page template can hold. Each batch is drawn onto a page from
 * ModelePageFactory and returned as a rewound PNG MemoryStream. The zip path writes one
 * Page_{i}.png entry per batch. Drawing a page disposes the images placed on it, so loaded images
 * cannot be reused once their batch is rendered.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.Formats.Png;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using System.IO.Compression;

namespace Com.Evrivo.NetStandard.ImageLib
{
    public static class ImageManager
    {
        /// <summary>
        /// Validates the inputs, loads every stream as an image and renders them with the given
        /// template instead of one picked from orientation counts. A null or empty list, or a null
        /// template, throws ImageException.
        /// </summary>
        private static Stream CreateImage(List<Stream> streams, ModelePage modelePage)
        {
            if(streams ==null || streams.Count ==0)
            {
                throw new ImageException("Aucune image détecté");
            }

            if (modelePage == null)
            {
                throw new ImageException("Aucun modèle détecté");
            }

            List<Image> images = new List<Image>();
            foreach (var stream in streams)
            {
                images.Add(Image.Load(stream));
            }

            return CreateImage(images, modelePage);

        }

        public static Stream CreateImage(List<Stream> streams)
        {
            List<Image> images = streams.Select(s => Image.Load(s)).ToList();
            // Rewinds each input stream after loading so the caller can read it again.
            streams.ForEach((s) => s.Position = 0);
            return CreateImage(images);
        }

        public static void CreateImageZipFromZip(Stream photosZipStream, Stream zipOutPut)
        {
            // Passing false for leaveOpen means disposing this archive also closes
            // photosZipStream.
            using (var photosZip = new ZipArchive(photosZipStream, ZipArchiveMode.Read, false))
            {
                // Va lire les images dans l'ordre du nom des fichiers
                List<Image> images = new List<Image>();
                // Directory entries have an empty Name and are skipped. Files are ordered by file
                // name alone, ignoring folders, so page order follows the names.
                foreach (var entry in photosZip.Entries.Where(e => e.Name != "").OrderBy(e =>e.Name))
                {
                    using (var s = entry.Open())
                    {
                        images.Add(Image.Load(s));
                    }
                }

                // Découpe des toutes les images en lot compatilble avec les modèles de page
                List<Image> lotImages = new List<Image>();
                List<Stream> lotStream = new List<Stream>();
                int nbrVertical = 0;
                int nbrHorisontal = 0;
                foreach (var img in images)
                {
                    if (img.IsVertical())
                        nbrVertical++;
                    else
                        nbrHorisontal++;

                    // The counters already include img. If img would make 3 of one orientation or
                    // 4 in total, the batch so far is rendered without it and img starts a new
                    // batch. Trace V,V,H,V: after V,V,H the counts are 2 and 1, and the next V
                    // makes 3 vertical. So [V,V,H] becomes a page and the new batch holds that V.
                    // Every batch thus has at most 3 images and at most 2 of each orientation.
                    if (nbrVertical == 3 || nbrHorisontal == 3 || nbrHorisontal + nbrVertical == 4)
                    {
                        lotStream.Add(CreateImage(lotImages));
                        lotImages.Clear();

                        if (img.IsVertical())
                        {
                            nbrVertical = 1;
                            nbrHorisontal = 0;
                        }
                        else
                        {
                            nbrVertical = 0;
                            nbrHorisontal = 1;
                        }
                    }

                    lotImages.Add(img);
                }
                // Renders the last batch. For an archive with no files this batch is empty,
                // matches no template and throws ImageException.
                lotStream.Add(CreateImage(lotImages));
                

                // Disposing the archive writes the zip directory and, with leaveOpen at its
                // default of false, also closes zipOutPut.
                using (var archive = new ZipArchive(zipOutPut, ZipArchiveMode.Create))
                {
                    int i =0;
                    foreach (var s in lotStream)
                    {
                        // Pages are numbered from Page_0.png in batch order, and each page stream
                        // is closed once copied.
                        var entry = archive.CreateEntry($"Page_{i}.png");
                        var newFile = entry.Open();
                        s.CopyTo(newFile);
                        newFile.Flush();
                        newFile.Close();
                        s.Flush();
                        s.Close();
                        i++;
                    }
                }
            }
            
        }
        private static Stream CreateImage(List<Image> images)
        {
            var modele = ModelePageFactory.GetModelePage(images);
            return CreateImage(images, modele);
        }
        private static Stream CreateImage(List<Image> images, ModelePage modelePage)
        {
            var page = modelePage.CreatePage(images);

            var stream = new MemoryStream();
            page.SaveAsPng(stream);
            
            stream.Position = 0;
            return stream;
        }
    }
}
