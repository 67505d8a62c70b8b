/*
 * Prints a cancel receipt, a claim receipt, a sale report and a ticket through one WinPrint
 * instance. All four use the same fixed draw time and take the current time as the job time.
 */
using System;
using System.Collections.Generic;
using WinPrinting;

namespace Example
{
    /// <summary>
    /// Prints one of each WinPrint document to the default printer.
    /// </summary>
    class Program
    {
        static void Main()
        {
            WinPrint print = new WinPrint();
            DateTime drawTime = new DateTime(2026, 12, 11, 18, 30, 0);
            DateTime now = DateTime.Now;

            print.PrintCancel("Lucky Draw", "T-001", "Evening", 1001, 7, drawTime, 20m, now, "");
            print.PrintClaim("Lucky Draw", "T-001", "Evening", 1002, 7, drawTime, 20m, 180m, now, "");
            // Both report dates are the draw's date. The totals are printed as given, and 1025
            // here equals 1500 − 400 − 75.
            print.PrintSaleReport("Lucky Draw", "R-042", "Corner Shop", drawTime.Date, drawTime.Date, 1500m, 400m, 75m, 10m, 1025m, now, "");

            List<PrintItems> items = new List<PrintItems>
            {
                new PrintItems { Item = "12", Point = "10" },
                new PrintItems { Item = "34", Point = "5" },
                new PrintItems { Item = "56", Point = "5" }
            };
            print.PrintTicket("Lucky Draw", "T-001", "Evening", 7, drawTime, now, 20m, items, "0007001003", "", false);
        }
    }
}
