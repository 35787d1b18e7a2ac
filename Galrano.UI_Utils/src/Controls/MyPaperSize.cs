/*
 * Wraps a printer PaperSize so that a ComboBox, which shows items through ToString, lists it by
 * its PaperName.
 */
using System.Drawing.Printing;

namespace Galrano.UI_Utils.Controls
{
    public class MyPaperSize
    {
        PaperSize paperSize;
        public PaperSize PaperSize
        {
            get { return paperSize; }
            set { paperSize = value; }
        }
        public MyPaperSize(PaperSize paperSize)
        {
            this.paperSize = paperSize;
        }

        public override string ToString()
        {
            return paperSize.PaperName;
        }
    }
}
