/*
 * Named box, top-left at x, y, whose span and top lineToFinScores search.
 */
namespace Basket2.Biblio.PDF
{
    public class PDFEngineRepere
    {
        public float x, y, w, h;
        public string name;
    }
}
