/*
 * Checks each WinPrint document by reading back the PDF that the default printer writes to a PDF
 * folder under HOME. Print snapshots that folder, runs one job, and waits for a new file and an
 * empty print queue. It then extracts the text lines, an image count and the top of the first
 * text. Fixed times and the invariant culture keep every expected string constant, and the shared
 * folder and queue require the tests to run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using WinPrinting;
using Xunit;

namespace WinPrinting.Tests
{
    /// <summary>
    /// Prints through WinPrint to the default printer (cups-pdf, see stubs/pdf-printer.sh) and reads the PDF it leaves.
    /// One class, so the jobs print one after another.
    /// </summary>
    public class WinPrintTests
    {
        /// <summary>
        /// Path.Combine throws if HOME is unset, which fails the type initializer and so every
        /// test.
        /// </summary>
        private static readonly string PdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
        /// <summary>
        /// Draw time 18:30 is expected as 06:30 PM and job time 09:05 as 09:05 AM.
        /// </summary>
        private static readonly DateTime DrawTime = new DateTime(2026, 12, 11, 18, 30, 0);
        private static readonly DateTime JobTime = new DateTime(2026, 12, 11, 9, 5, 0);

        private readonly WinPrint _print = new WinPrint();

        public WinPrintTests()
        {
            // The expected strings assume invariant culture formatting. It is set per test because
            // xUnit builds a new instance for each one.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void PrintCancel_PrintsCancelReceipt()
        {
            Page page = Print(() => _print.PrintCancel("Lucky Draw", "T-001", "Evening", 1001, 7, DrawTime, 20m, JobTime, ""));

            Assert.Equal(new[] { "FOR AMUSEMENT ONLY", "Lucky Draw", "CANCEL RECEIPT", "Terminal Name: T-001", "Draw Name: Evening",
                "Ticket ID: 1001", "Game ID: 7", "Draw Time: 11-12-26 06:30 PM", "Play Point: 20", "Cancel Time: 11-12-26 09:05 AM" }, page.Lines);
        }

        [Fact]
        public void PrintClaim_PrintsClaimReceipt()
        {
            Page page = Print(() => _print.PrintClaim("Lucky Draw", "T-001", "Evening", 1002, 7, DrawTime, 20m, 180m, JobTime, ""));

            Assert.Equal("CLAIM RECEIPT", page.Lines[2]);
            Assert.Contains("Claim Point: 180", page.Lines);
            Assert.Contains("Claim Time: 11-12-26 09:05 AM", page.Lines);
        }

        [Fact]
        public void PrintSaleReport_PrintsReportWithBonusPoint()
        {
            Page page = Print(() => _print.PrintSaleReport("Lucky Draw", "R-042", "Corner Shop", new DateTime(2026, 12, 1), new DateTime(2026, 12, 10),
                1500m, 400m, 75m, 10m, 1025m, JobTime, ""));

            Assert.Equal(new[] { "FOR AMUSEMENT ONLY", "Lucky Draw", "RETAILER SALE REPORT", "Retailer Code: R-042", "Retailer Name: Corner Shop",
                "Date from : 01-12-2026", "Date To: 10-12-2026", "Total Sale Point: 1500", "Total Claim Point: 400", "Total Commi Point: 75",
                "Total Bonus Point: 10", "Total NTP: 1025", "Report Time: 11-12-26 09:05 AM" }, page.Lines);
        }

        [Fact]
        public void PrintSaleReport_WithoutOptrCommi_LeavesOutBonusPoint()
        {
            Page page = Print(() => _print.PrintSaleReport("Lucky Draw", "R-042", "Corner Shop", new DateTime(2026, 12, 1), new DateTime(2026, 12, 10),
                1500m, 400m, 75m, 10m, 1025m, JobTime, "", false));

            Assert.DoesNotContain(page.Lines, line => line.StartsWith("Total Bonus Point"));
            Assert.Contains("Total NTP: 1025", page.Lines);
        }

        [Fact]
        public void PrintTicket_PrintsItemsInTwoColumnsAndBarcode()
        {
            Page page = Print(() => _print.PrintTicket("Lucky Draw", "T-001", "Evening", 7, DrawTime, JobTime, 20m, Items(), "0007001003", "", false));

            // Three items fill two columns row by row: 12/10 and 34/5 share a row and 56/5 stands
            // alone. Whitespace collapsing turns each row into single-spaced words, and the
            // barcode text follows as its own line.
            Assert.Equal(new[] { "FOR AMUSEMENT ONLY", "Lucky Draw", "Draw Name: Evening", "Terminal Name: T-001", "Game ID: 7",
                "Draw Time: 11-12-26 06:30 PM", "Ticket Time: 11-12-26 09:05 AM", "Total Point: 20", "Item Point Item Point",
                "12 10 34 5", "56 5", "0007001003", "**Ticket not for sale**" }, page.Lines);
            Assert.Equal(1, page.Images);
        }

        [Fact]
        public void PrintTicket_SingleRowDuplicateWithoutBarcode()
        {
            Page page = Print(() => _print.PrintTicket("Lucky Draw", "T-001", "Evening", 7, DrawTime, JobTime, 20m, Items(), "", "", true, false));

            // Skip(8) drops the two title lines and the six detail lines up to Total Point. Here
            // each item gets its own row, and a Duplicate line closes the ticket.
            Assert.Equal(new[] { "Item Point", "12 10", "34 5", "56 5", "**Ticket not for sale**", "**Duplicate**" }, page.Lines.Skip(8));
            Assert.Equal(0, page.Images);
        }

        [Fact]
        public void Logo_PrintedOnlyWhenGiven_TextBelowIt()
        {
            // A solid 40 by 60 logo is written to a temp file, and its 60-unit height is what the
            // offset check at the end measures.
            string logo = Path.Combine(Path.GetTempPath(), "winprint-logo.png");
            using (Bitmap bitmap = new Bitmap(40, 60))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.FillRectangle(Brushes.Black, 0, 0, 40, 60);
                }
                bitmap.Save(logo, ImageFormat.Png);
            }

            Page withLogo = Print(() => _print.PrintCancel("Lucky Draw", "T-001", "Evening", 1001, 7, DrawTime, 20m, JobTime, logo));
            Page withoutLogo = Print(() => _print.PrintCancel("Lucky Draw", "T-001", "Evening", 1001, 7, DrawTime, 20m, JobTime, ""));

            Assert.Equal(1, withLogo.Images);
            Assert.Equal("FOR AMUSEMENT ONLY", withLogo.Lines[0]);
            Assert.Equal(0, withoutLogo.Images);
            // Under Mono a page unit is one point in the PDF: the text starts the logo's 60 units lower.
            Assert.Equal(60, Math.Round(withLogo.Top - withoutLogo.Top));
        }

        private static List<PrintItems> Items()
        {
            return new List<PrintItems>
            {
                new PrintItems { Item = "12", Point = "10" },
                new PrintItems { Item = "34", Point = "5" },
                new PrintItems { Item = "56", Point = "5" }
            };
        }

        /// <summary>
        /// Lines holds the non-empty, whitespace-collapsed text lines, Images the embedded image
        /// count and Top the upper edge of the first word in PDF points.
        /// </summary>
        private class Page
        {
            public string[] Lines;
            public int Images;
            public double Top;
        }

        /// <summary>
        /// Runs a print job and waits for its new PDF and for CUPS' queue to empty, then reads the page.
        /// </summary>
        private static Page Print(Action job)
        {
            Directory.CreateDirectory(PdfFolder);
            // Files present before the job are remembered so the loop can pick out the one the job
            // adds.
            HashSet<string> before = new HashSet<string>(Directory.GetFiles(PdfFolder));
            job();

            string pdf = null;
            Stopwatch clock = Stopwatch.StartNew();
            // The loop keeps going after the file appears until lpstat -o prints nothing, so the
            // PDF is read only once no job is left in the queue.
            while (pdf == null || Run("lpstat", "-o") != "")
            {
                // The time check runs before each sleep, so a job that never produces a file fails
                // after about 60 seconds instead of hanging.
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(60), "no new PDF in " + PdfFolder);
                Thread.Sleep(200);
                pdf = Directory.GetFiles(PdfFolder).FirstOrDefault(file => !before.Contains(file));
            }

            // pdftotext -layout keeps the column spacing, so rows are trimmed, runs of spaces
            // become one and blank lines are dropped. pdfimages -list prints two header lines
            // before one row per image. Top parses the first yMin, and double.Parse throws if none
            // matches.
            return new Page
            {
                Lines = Run("pdftotext", "-layout \"" + pdf + "\" -").Split('\n')
                    .Select(line => Regex.Replace(line.Trim(), @"\s+", " ")).Where(line => line != "").ToArray(),
                Images = Run("pdfimages", "-list \"" + pdf + "\"").Split('\n').Skip(2).Count(line => line.Trim() != ""),
                Top = double.Parse(Regex.Match(Run("pdftotext", "-bbox \"" + pdf + "\" -"), "yMin=\"([0-9.]+)\"").Groups[1].Value, CultureInfo.InvariantCulture)
            };
        }

        private static string Run(string command, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(command, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // Reading the whole output before WaitForExit keeps a child with large output from
                // blocking on a full pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
