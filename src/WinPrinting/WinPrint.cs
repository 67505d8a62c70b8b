/*
 * Prints one of four fixed-layout slips on the default printer: a cancel receipt, a claim receipt,
 * a retailer sale report or a ticket with an item list and an optional Code128 barcode. Each
 * public Print method copies its arguments into instance fields and records the layout in
 * _SelectedReport. It then runs a PrintDocument whose PrintPage event is handled by printHandler,
 * which reads those same fields back. The fields are therefore the only channel between caller and
 * handler, and they must all be set before Print() is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;

namespace WinPrinting
{
    /// <summary>
    /// A utility wrapper class for windows printing.
    /// This class contains printing handlers.
    /// </summary>
    public class WinPrint
    {
        #region Fields

        /// <summary>
        /// Chooses which branch of printHandler's switch draws the body; it is set by each public
        /// Print method just before printing.
        /// </summary>
        private enum ReportType
        {
            CancelPrint,
            ClaimPrint,
            ReportPrint,
            TicketPrint
        }

        #region NewGame

        /// <summary>
        /// Font sizes fix the visual hierarchy: 12 bold brand, 10 report title, 9 for data lines
        /// and bold 9 for totals and column headings, and 7 bold for the small centred notices and
        /// the barcode caption.
        /// </summary>
        private Font _printFontHeader = new Font("Arial", 12, FontStyle.Bold);
        private Font _printFontReportName = new Font("Arial", 10, FontStyle.Regular);
        private Font _printFontReportDatas = new Font("Arial", 9, FontStyle.Regular);
        private Font _printFontReportDatasBold = new Font("Arial", 9, FontStyle.Bold);
        private Font _printFontSmall = new Font("Arial", 7, FontStyle.Bold);

        /// <summary>
        /// Used both as the PrintDocument margin on all four sides and as the starting x and y of
        /// the drawing cursor in printHandler.
        /// </summary>
        private int intMargin = 10;
        /// <summary>
        /// Width that every centred element is centred in: x = (200 - width) / 2, so a 120-wide
        /// logo starts at x = 40 whatever the real paper width is.
        /// </summary>
        private int intDocumentSize = 200;
        /// <summary>
        /// Vertical step after each data line (18), after headings (25) and the height requested
        /// for the barcode image (25).
        /// </summary>
        private int intOffset_Small = 18;
        private int intOffset_Medium = 25;
        private int intOffset_Large = 40;
        private int intBarcodeHeight = 25;
        /// <summary>
        /// Starts true but is overwritten by every PrintTicket call, so only the ticket layout
        /// reads it.
        /// </summary>
        private bool _DoubleRow = true;

        /// <summary>
        /// Per-call print data. Each public method sets every field its own layout reads, while
        /// fields from earlier calls of another type keep their old values unread.
        /// </summary>
        string _printBrandName;
        string _retailerCode;
        string _terminalName;
        string _drawName;
        int _ticketID;
        int _gameID;
        DateTime _drawTime;
        decimal _playPoint;
        DateTime _cancelTime;
        decimal _claimPoint;
        DateTime _claimTime;
        DateTime _reportDateFrom;
        DateTime _reportDateTo;
        DateTime _reportTime;
        decimal _totalSalePoint;
        decimal _totalCommiPoint;
        decimal _totalBonusPoint;
        decimal _totalNTP;
        DateTime _ticketTime;
        string _barcode;
        string _logo;
        bool _DuplicatePrint;
        bool _PrintOptrCommi;
        /// <summary>
        /// Ticket lines drawn in order by the TicketPrint branch; the list reference is stored, not
        /// copied.
        /// </summary>
        List<PrintItems> _details;
        /// <summary>
        /// Read once per page by printHandler to pick the layout, so it must be assigned before
        /// Print().
        /// </summary>
        ReportType _SelectedReport;
        #endregion NewGame

        #endregion Fields

        /// <summary>
        /// Prints a cancel receipt: brand header, then terminal, draw, ticket ID, game ID, draw
        /// time, play point and cancel time, each on its own line.
        /// </summary>
        public void PrintCancel(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, DateTime cancelTime, string logo)
        {
            _printBrandName = printBrandName;
            _terminalName = terminalName;
            _drawName = drawName;
            _ticketID = ticketID;
            _gameID = gameID;
            _drawTime = drawtime;
            _playPoint = playPoint;
            _cancelTime = cancelTime;

            _logo = logo;

            // Set before the PrintDocument is created, because printHandler reads it when the page
            // is drawn.
            _SelectedReport = ReportType.CancelPrint;
            // Disposed at the end of the using block, after Print() has been called.
            using (PrintDocument oPrintDoc = new PrintDocument())
            {
                // Margins are set for the document, but printHandler positions everything from
                // intMargin itself and does not read e.MarginBounds.
                oPrintDoc.DefaultPageSettings.Margins.Left = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Right = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Top = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Bottom = intMargin;

                // The handler never sets e.HasMorePages, so each job prints exactly one page.
                oPrintDoc.PrintPage += new PrintPageEventHandler(printHandler);
                oPrintDoc.Print();
            }
        }

        /// <summary>
        /// Prints a claim receipt; it has the same lines as the cancel receipt except that cancel
        /// time is replaced by claim point and claim time.
        /// </summary>
        public void PrintClaim(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime, string logo)
        {
            _printBrandName = printBrandName;
            _terminalName = terminalName;
            _drawName = drawName;
            _ticketID = ticketID;
            _gameID = gameID;
            _drawTime = drawtime;
            _playPoint = playPoint;
            _claimPoint = claimPoint;
            _claimTime = ClaimTime;

            _logo = logo;

            _SelectedReport = ReportType.ClaimPrint;
            using (PrintDocument oPrintDoc = new PrintDocument())
            {
                oPrintDoc.DefaultPageSettings.Margins.Left = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Right = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Top = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Bottom = intMargin;

                oPrintDoc.PrintPage += new PrintPageEventHandler(printHandler);
                oPrintDoc.Print();
            }
        }

        /// <summary>
        /// Prints a retailer sale totals report. The retailer name and total claim are stored in
        /// the fields the receipts use for terminal name and claim point, because printHandler
        /// reads those fields in this layout too.
        /// </summary>
        public void PrintSaleReport(string printBrandName, string retailerCode, string retailerName, DateTime reportDateFrom, DateTime reportDateTo, decimal totalSalePoint, decimal totalClaimPoint, decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime, string logo, bool PrintOptrCommi = true)
        {
            _printBrandName = printBrandName;
            _retailerCode = retailerCode;
            // The report prints this under "Retailer Name".
            _terminalName = retailerName;
            _reportDateFrom = reportDateFrom;
            _reportDateTo = reportDateTo;
            _totalSalePoint = totalSalePoint;
            // Printed as "Total Claim Point" by the ReportPrint branch.
            _claimPoint = totalClaimPoint;
            _totalCommiPoint = totalCommiPoint;
            _totalBonusPoint = totalBonusPoint;
            _totalNTP = totalNTP;
            _reportTime = reportTime;

            _logo = logo;

            _SelectedReport = ReportType.ReportPrint;
            // When false, the Total Bonus Point line is left out and the lines after it move up by
            // one 18-unit step.
            _PrintOptrCommi = PrintOptrCommi;
            using (PrintDocument oPrintDoc = new PrintDocument())
            {
                oPrintDoc.DefaultPageSettings.Margins.Left = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Right = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Top = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Bottom = intMargin;

                oPrintDoc.PrintPage += new PrintPageEventHandler(printHandler);
                oPrintDoc.Print();
            }
        }

        /// <summary>
        /// Prints a sale ticket: header fields, bold total, an Item/Point table in one or two
        /// column pairs, an optional barcode, and the closing notices. The totalPoint argument is
        /// stored in _totalSalePoint, which the ticket branch prints as "Total Point".
        /// </summary>
        public void PrintTicket(string printBrandName, string terminalName, string drawName, int gameID, DateTime drawTime, DateTime TicketTime, decimal totalPoint, List<PrintItems> Details, string barcode, string logo, bool Duplicate, bool DoubleRow = true)
        {
            _printBrandName = printBrandName;
            _terminalName = terminalName;
            _drawName = drawName;
            _gameID = gameID;
            _drawTime = drawTime;
            _ticketTime = TicketTime;
            _totalSalePoint = totalPoint;
            // Details must be non-null when printHandler runs, because its Count is read without a
            // check.
            _details = Details;
            _barcode = barcode;
            _logo = logo;
            _DuplicatePrint = Duplicate;

            _SelectedReport = ReportType.TicketPrint;
            // Chooses between two item pairs per printed row (true) and one pair per row (false).
            _DoubleRow = DoubleRow;
            using (PrintDocument oPrintDoc = new PrintDocument())
            {
                oPrintDoc.DefaultPageSettings.Margins.Left = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Right = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Top = intMargin;
                oPrintDoc.DefaultPageSettings.Margins.Bottom = intMargin;

                oPrintDoc.PrintPage += new PrintPageEventHandler(printHandler);
                oPrintDoc.Print();
            }
        }

        /// <summary>
        /// Draws the single page top to bottom by moving cursor y down after each element. The
        /// common header (logo, notice, brand) comes first, then the body for _SelectedReport.
        /// </summary>
        void printHandler(object sender, PrintPageEventArgs e)
        {
            // x stays fixed for the left-aligned data lines; only y advances.
            int x = intMargin, y = intMargin;

            // A null or empty _logo skips the image and adds no vertical space.
            if (!String.IsNullOrEmpty(_logo))
            {
                Image objLogo = Image.FromFile(_logo);
                // The logo is drawn at its own pixel size, centred horizontally in the 200-wide
                // area.
                e.Graphics.DrawImage(objLogo, (intDocumentSize - objLogo.Width) / 2, y, objLogo.Width, objLogo.Height);
                // Advances by at least 18, so a 10-high logo still moves y by 18 while a 60-high
                // logo moves it by 60.
                y += Math.Max(objLogo.Height, intOffset_Small);
            }

            // Each centred string is measured first, and its width is used in (200 - width) / 2.
            SizeF sz = e.Graphics.MeasureString("FOR AMUSEMENT ONLY", _printFontSmall);
            e.Graphics.DrawString("FOR AMUSEMENT ONLY", _printFontSmall, Brushes.Black, (intDocumentSize - sz.Width) / 2, y);
            y += intOffset_Small;

            SizeF szBrand = e.Graphics.MeasureString(_printBrandName, _printFontHeader);
            e.Graphics.DrawString(_printBrandName, _printFontHeader, Brushes.Black, (intDocumentSize - szBrand.Width) / 2, y);
            y += intOffset_Medium;

            // Exactly one case runs; an unrecognised value draws only the common header.
            switch (_SelectedReport)
            {
                case ReportType.CancelPrint:
                    SizeF szReport = e.Graphics.MeasureString("CANCEL RECEIPT", _printFontReportName);
                    e.Graphics.DrawString("CANCEL RECEIPT", _printFontReportName, Brushes.Black, (intDocumentSize - szReport.Width) / 2, y);
                    y += intOffset_Medium;
                    e.Graphics.DrawString("Terminal Name:   " + _terminalName, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Draw Name:   " + _drawName, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Ticket ID:   " + _ticketID, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Game ID:   " + _gameID, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    // "dd-MM-yy hh:mm tt" gives a two-digit year and a 12-hour clock with the
                    // culture's AM/PM designator. Decimals are concatenated using current-culture
                    // formatting.
                    e.Graphics.DrawString("Draw Time:   " + _drawTime.ToString("dd-MM-yy hh:mm tt"), _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Play Point:   " + _playPoint, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Cancel Time:   " + _cancelTime.ToString("dd-MM-yy hh:mm tt"), _printFontReportDatas, Brushes.Black, x, y);
                    break;
                case ReportType.ClaimPrint:
                    SizeF szReport1 = e.Graphics.MeasureString("CLAIM RECEIPT", _printFontReportName);
                    e.Graphics.DrawString("CLAIM RECEIPT", _printFontReportName, Brushes.Black, (intDocumentSize - szReport1.Width) / 2, y);
                    y += intOffset_Medium;
                    e.Graphics.DrawString("Terminal Name:   " + _terminalName, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Draw Name:   " + _drawName, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Ticket ID:   " + _ticketID, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Game ID:   " + _gameID, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Draw Time:   " + _drawTime.ToString("dd-MM-yy hh:mm tt"), _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Play Point:   " + _playPoint, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Claim Point:   " + _claimPoint, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Claim Time:   " + _claimTime.ToString("dd-MM-yy hh:mm tt"), _printFontReportDatas, Brushes.Black, x, y);
                    break;
                // Report dates use "dd-MM-yyyy" with no time, while the report time keeps the
                // 12-hour timestamp.
                case ReportType.ReportPrint:
                    SizeF szReport2 = e.Graphics.MeasureString("RETAILER SALE REPORT", _printFontReportName);
                    e.Graphics.DrawString("RETAILER SALE REPORT", _printFontReportName, Brushes.Black, (intDocumentSize - szReport2.Width) / 2, y);
                    y += intOffset_Medium;
                    e.Graphics.DrawString("Retailer Code:   " + _retailerCode, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Retailer Name:   " + _terminalName, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Date from :   " + _reportDateFrom.ToString("dd-MM-yyyy"), _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Date To:   " + _reportDateTo.ToString("dd-MM-yyyy"), _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Total Sale Point:   " + _totalSalePoint, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Total Claim Point:   " + _claimPoint, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Total Commi Point:   " + _totalCommiPoint, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    // Only the bonus line depends on the flag; the commission line above it is
                    // always printed.
                    if (_PrintOptrCommi)
                    {
                        e.Graphics.DrawString("Total Bonus Point:   " + _totalBonusPoint, _printFontReportDatas, Brushes.Black, x, y);
                        y += intOffset_Small;
                    }
                    e.Graphics.DrawString("Total NTP:   " + _totalNTP, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Report Time:   " + _reportTime.ToString("dd-MM-yy hh:mm tt"), _printFontReportDatas, Brushes.Black, x, y);
                    break;
                // Unlike the receipts, the ticket has no centred title; its data lines start right
                // under the brand.
                case ReportType.TicketPrint:
                    e.Graphics.DrawString("Draw Name:   " + _drawName, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Terminal Name:   " + _terminalName, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Game ID:   " + _gameID, _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Draw Time:   " + _drawTime.ToString("dd-MM-yy hh:mm tt"), _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    e.Graphics.DrawString("Ticket Time:   " + _ticketTime.ToString("dd-MM-yy hh:mm tt"), _printFontReportDatas, Brushes.Black, x, y);
                    y += intOffset_Small;
                    // The total uses the bold data font to set it apart from the plain lines
                    // above.
                    e.Graphics.DrawString("Total Point:   " + _totalSalePoint, _printFontReportDatasBold, Brushes.Black, x, y);
                    y += intOffset_Small;

                    // Columns are 50 units apart, so two-pair rows put Item/Point/Item/Point at x,
                    // x+50, x+100 and x+150. MiniOffset is declared but not read.
                    int ColWidth = 50;
                    int MiniOffset = 15;

                    // The heading row matches the data rows below: two Item/Point pairs in double
                    // mode, or one Item with Point at x+100 in single mode.
                    if (_DoubleRow)
                    {
                        e.Graphics.DrawString("Item", _printFontReportDatasBold, Brushes.Black, x, y);
                        e.Graphics.DrawString("Point", _printFontReportDatasBold, Brushes.Black, x + ColWidth, y);

                        e.Graphics.DrawString("Item", _printFontReportDatasBold, Brushes.Black, x + (ColWidth * 2), y);
                        e.Graphics.DrawString("Point", _printFontReportDatasBold, Brushes.Black, x + (ColWidth * 3), y);
                    }
                    else
                    {
                        e.Graphics.DrawString("Item", _printFontReportDatasBold, Brushes.Black, x, y);
                        e.Graphics.DrawString("Point", _printFontReportDatasBold, Brushes.Black, x + ColWidth + ColWidth, y);
                    }
                    y += intOffset_Small;

                    // An empty list draws only the heading row before the barcode.
                    int itemCount = _details.Count;

                    if (_DoubleRow)
                    {
                        // Steps by two, filling the left pair from item and the right pair from
                        // item + 1, so five items print three rows: (0,1), (2,3), (4).
                        for (int item = 0; item < itemCount; item += 2)
                        {
                            e.Graphics.DrawString(_details[item].Item, _printFontReportDatas, Brushes.Black, x, y);
                            e.Graphics.DrawString(_details[item].Point, _printFontReportDatas, Brushes.Black, x + ColWidth, y);

                            // Guards the last row when the count is odd; with 5 items, item 4 is
                            // not below 4, so the right pair stays blank.
                            if (item < itemCount - 1)
                            {
                                e.Graphics.DrawString(_details[item + 1].Item, _printFontReportDatas, Brushes.Black, x + (ColWidth * 2), y);
                                e.Graphics.DrawString(_details[item + 1].Point, _printFontReportDatas, Brushes.Black, x + (ColWidth * 3), y);
                            }
                            y += intOffset_Small;
                        }
                    }
                    else
                    {
                        // One item per row, with Point at x+100 to match the single-mode heading.
                        for (int item = 0; item < itemCount; item++)
                        {
                            e.Graphics.DrawString(_details[item].Item, _printFontReportDatas, Brushes.Black, x, y);
                            e.Graphics.DrawString(_details[item].Point, _printFontReportDatas, Brushes.Black, x + ColWidth + ColWidth, y);
                            y += intOffset_Small;
                        }
                    }


                    // A null or empty barcode omits both the bars and the caption, and the notices
                    // move up.
                    if (!String.IsNullOrEmpty(_barcode))
                    {
                        Zen.Barcode.BarcodeDraw barcode = Zen.Barcode.BarcodeDrawFactory.GetSymbology(Zen.Barcode.BarcodeSymbology.Code128);
                        // The Zen.Barcode Code128 drawer is given intBarcodeHeight as the bar
                        // height; the image width depends on the encoded text.
                        Image img = barcode.Draw(_barcode, intBarcodeHeight);
                        e.Graphics.DrawImage(img, (intDocumentSize - img.Width) / 2, y, img.Width, img.Height);
                        // y advances by the requested height of 25, not by img.Height, and the
                        // caption is placed directly below.
                        y += intBarcodeHeight;
                        SizeF barcodeSize = e.Graphics.MeasureString(_barcode, _printFontSmall);
                        e.Graphics.DrawString(_barcode, _printFontSmall, Brushes.Black, (intDocumentSize - barcodeSize.Width) / 2, y);
                        y += intOffset_Small;
                    }

                    // This notice is printed on every ticket, whether or not there is a barcode or
                    // the Duplicate flag is set.
                    SizeF szNoSale = e.Graphics.MeasureString("**Ticket not for sale**", _printFontSmall);
                    e.Graphics.DrawString("**Ticket not for sale**", _printFontSmall, Brushes.Black, (intDocumentSize - szNoSale.Width) / 2, y);
                    y += intOffset_Small;
                    // The duplicate stamp is the last element, so y is not advanced after it.
                    if (_DuplicatePrint)
                    {
                        SizeF szDuplicate = e.Graphics.MeasureString("**Duplicate**", _printFontSmall);
                        e.Graphics.DrawString("**Duplicate**", _printFontSmall, Brushes.Black, (intDocumentSize - szDuplicate.Width) / 2, y);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// One row of the ticket table. Both values are strings and are drawn exactly as given, with no
    /// number formatting.
    /// </summary>
    public class PrintItems
    {
        public string Item { get; set; }
        public string Point { get; set; }
    }
}
