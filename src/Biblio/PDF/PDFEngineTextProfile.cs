/*
 * Named text styles that PDFEngineField.putText looks up by name. The table is built on the first
 * get call and shared by all callers. Each profile gives the fitting mode, starting or fixed font
 * size, alignment, option flags and offsets. Unset fields keep the defaults declared at the end of
 * the class.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Basket2.Biblio.PDF
{
    public class PDFEngineTextProfile
    {


        /// <summary>
        /// Bit flags, combined by adding them (h2.opaque uses 3) and tested with &amp;.
        /// </summary>
        public static readonly int ADD_H_MARGIN = 1;
        public static readonly int WHITE_BACKGROUND = 2;

        /// <summary>
        /// ADAPT_SIZE shrinks and wraps text to fit. MONOSPACE spaces characters evenly. SIMPLE
        /// writes one line at a fixed size.
        /// </summary>
        public static readonly int MODE_ADAPT_SIZE = 0;
        public static readonly int MODE_MONOSPACE = 1;
        public static readonly int MODE_SIMPLE = 3;


        /// <summary>
        /// Static, created once and used by every profile that does not set font.
        /// </summary>
        public static readonly BaseFont defaultFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, BaseFont.EMBEDDED);
        
        /// <summary>
        /// Null until the first get call, which builds the whole table.
        /// </summary>
        private static Dictionary<string, PDFEngineTextProfile> profiles = null;
        private static void init() {
            
            profiles = new Dictionary<string, PDFEngineTextProfile>()
            {
                { "default",    new PDFEngineTextProfile() },
                { "center",     new PDFEngineTextProfile(){hAlign = PdfContentByte.ALIGN_CENTER} },
                { "right",      new PDFEngineTextProfile(){hAlign = PdfContentByte.ALIGN_RIGHT} },
                { "tableau",    new PDFEngineTextProfile(){vAlign=Element.ALIGN_MIDDLE, flags= PDFEngineTextProfile.ADD_H_MARGIN} },
                { "smallTableau",    new PDFEngineTextProfile(){fontSize=7, vAlign=Element.ALIGN_MIDDLE, flags= PDFEngineTextProfile.ADD_H_MARGIN} },
                { "tableauCenter",    new PDFEngineTextProfile(){hAlign=PdfContentByte.ALIGN_CENTER, vAlign=Element.ALIGN_MIDDLE, flags= PDFEngineTextProfile.ADD_H_MARGIN} },
                { "smallTableauCenter",    new PDFEngineTextProfile(){fontSize=7, hAlign = PdfContentByte.ALIGN_CENTER, vAlign=Element.ALIGN_MIDDLE, flags= PDFEngineTextProfile.ADD_H_MARGIN} },
                { "titleCenter",    new PDFEngineTextProfile(){fontSize = 15, hAlign = PdfContentByte.ALIGN_CENTER} },
                { "titleLeft",    new PDFEngineTextProfile(){fontSize = 15} },
                { "titleRight",    new PDFEngineTextProfile(){fontSize = 15, hAlign = PdfContentByte.ALIGN_RIGHT} },
                { "subTitleCenter",    new PDFEngineTextProfile(){fontSize=15, hAlign = PdfContentByte.ALIGN_CENTER} },
                { "jalsaviaCenter",    new PDFEngineTextProfile(){fontSize=15, hAlign = PdfContentByte.ALIGN_CENTER} },
                { "subTitleLeft",    new PDFEngineTextProfile() },
                { "subTitleRight",    new PDFEngineTextProfile(){fontSize=15, hAlign = PdfContentByte.ALIGN_RIGHT} },
                { "monospaced",    new PDFEngineTextProfile(){mode = PDFEngineTextProfile.MODE_MONOSPACE} },
                { "h2.opaque", new PDFEngineTextProfile(){flags= PDFEngineTextProfile.ADD_H_MARGIN + PDFEngineTextProfile.WHITE_BACKGROUND,mode = PDFEngineTextProfile.MODE_SIMPLE,xOffset = 3, yOffset = -4} },
                { "smallTopRight", new PDFEngineTextProfile(){fontSize=5, hAlign = PdfContentByte.ALIGN_RIGHT, vAlign=Element.ALIGN_TOP} }
            };
        }
        /// <summary>
        /// Returns the shared profile instance, so a change to its fields affects every later
        /// lookup. An unknown name returns null, which putText replaces with the default profile.
        /// </summary>
        public static PDFEngineTextProfile get(String name) {
            if(profiles == null)
            {
                init();
            }
            return profiles.ContainsKey(name) ? profiles[name]:null;
        }
        /// <summary>
        /// Fixed size for MONOSPACE and SIMPLE; for ADAPT_SIZE it is the first size tried before
        /// shrinking.
        /// </summary>
        public float fontSize = 10;
        public float mode = MODE_ADAPT_SIZE;
        public BaseFont font = defaultFont;
        /// <summary>
        /// putText checks only for ALIGN_MIDDLE; every other value places text from the top of the
        /// column.
        /// </summary>
        public int vAlign = Element.ALIGN_BOTTOM;
        /// <summary>
        /// Defaults to 0, the iText left alignment.
        /// </summary>
        public int hAlign;
        public int flags;
        /// <summary>
        /// Used only in SIMPLE mode to shift the text anchor from the field's left edge and
        /// mid-height.
        /// </summary>
        public float xOffset;
        public float yOffset;
    }
}
