/*
 * Describes one slot on a page: an anchor point, a maximum size, and an orientation taken from
 * that size, with squares counting as vertical like IsVertical on images.
 */
using SixLabors.ImageSharp;

namespace Com.Evrivo.NetStandard.ImageLib
{
    public class Positionnement
    {
        public int X { get; set; }

        public int Y { get; set; }

        public TypePosition TypePosition { get; set; } = TypePosition.Centré;

        public bool IsVertical { get => MaxHeight >= MaxWidth; }

        public int MaxWidth { get; set; }

        public int MaxHeight { get; set; }
               
        public Point GetPoint(Image image)
        {
            switch(TypePosition)
            {
                case TypePosition.CoinSupérieurGauche:
                    return new Point(X, Y);
                case TypePosition.Centré:
                    // Integer halves turn the centre into the top-left drawing point: a 1440x1080
                    // image centred at (1700,1700) is drawn from (980,1160).
                    return new Point(X - image.Width/2,  Y - image.Height/2);
                default:
                    throw new ImageException("Type de positionnement non trouvé");
            }
        }
    }
    public enum TypePosition
    {
        CoinSupérieurGauche = 1,
        Centré = 2
    }
}
