/*
 * Describes a slip for CoreApi.SendSlip as an ordered list of text lines, each with its own
 * LineStyle.
 */
using System.Collections.Generic;

namespace IntegrationCore
{
    public class SlipInfo
    {
        private List<SlipLine> lines;


        public List<SlipLine> Lines
        {
            get { return lines; }
            set { lines = value; }
        }

        public SlipInfo()
        {
            // Starts with an empty list so lines can be added right away; the setter can still
            // replace it, even with null.
            lines = new List<SlipLine>();
        }
    }


    public class SlipLine
    {
        /// <summary>
        /// A new line defaults to Normal style and empty text.
        /// </summary>
        private LineStyle textStyle = LineStyle.Normal;
        private string lineText = "";


        public LineStyle TextStyle
        {
            get { return textStyle; }
            set { textStyle = value; }
        }

        public string LineText
        {
            get { return lineText; }
            set { lineText = value; }
        }

        public SlipLine()
        {
        }

        public SlipLine(string text, LineStyle style)
        {
            lineText = text;
            textStyle = style;
        }
    }
}
