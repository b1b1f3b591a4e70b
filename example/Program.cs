/*
 * Drives one full session with a register over TCP through CoreApi: it pairs, downloads settings,
 * makes a cash sale and prints an X report, writing each outcome to the console. Pairing must
 * succeed before anything else is sent. The sale takes its reference number and version fields
 * from GetFiscalReference, and the X report reuses the sale's header. The exit code is 0 only when
 * both the sale and the X report return FcrError.None.
 */
using System;
using IntegrationCore;

namespace Example
{
    /// <summary>
    /// Pairs with the register at 127.0.0.1:PORT (the stand-in, stubs/register), downloads settings,
    /// sells two items for cash and prints an X report.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // The first argument, if given, is the register's TCP port; Convert.ToInt32 throws if
            // it is not an integer. Without arguments the port is 4444.
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 4444;
            CoreApi api = CoreApi.CreateInstance("EXAMPLE01", "EXAMPLE", "MODEL1");

            PairResult pair = api.PairWithCr("127.0.0.1", port, false);
            // Trailing NUL characters are trimmed from FiscalId before printing. The
            // null-conditional prints an empty value when no ID comes back.
            Console.WriteLine("Pair: error {0}, fiscal ID {1}", pair.ErrorCode, pair.FiscalId?.TrimEnd('\0'));
            // Any non-zero pairing error ends the run with exit code 1 before anything else is
            // sent.
            if (pair.ErrorCode != 0)
            {
                return 1;
            }

            SettingData settings = new SettingData();
            settings.VatGroups.Add(new CrVatGroup(1, 10));
            settings.VatGroups.Add(new CrVatGroup(2, 20));
            settings.Sections.Add(new CrSection(1, 1, "GIDA", 0));
            settings.Sections.Add(new CrSection(2, 2, "GENEL", 0));
            settings.Cashiers.Add(new CrCashier());
            Console.WriteLine("Settings: {0}", api.TrySettingDownload(settings));

            FiscalReference reference = api.GetFiscalReference();
            SaleData sale = new SaleData();
            // The sale uses the reference number right after the register's last one, plus the
            // product, section and VAT group versions the register currently holds.
            sale.RefNumber = reference.SaleReferenceNr + 1;
            sale.HeadItems.ProductVersion = reference.ProductVersion;
            sale.HeadItems.SectionVersion = reference.SectionVersion;
            sale.HeadItems.VatGrpVersion = reference.VatGrpVersion;
            sale.SaleBlock.AddTransactionItem(new TransactionItem(0, 1, 12.50m, 2, "EKMEK"));
            sale.SaleBlock.AddTransactionItem(new TransactionItem(0, 2, 30.00m, 1, "DEFTER"));
            sale.SaleBlock.CashPayment = 55.00m;

            // Passing true makes TrySale wait for the register's result, so the printed document
            // number, Z number and totals come from the finished receipt.
            ResultDetails receipt = api.TrySale(sale, true);
            Console.WriteLine("Sale: {0}, receipt {1}, Z {2}, total {3:0.00}, VAT {4:0.00}, cash {5:0.00}",
                receipt.ResponseError, receipt.DocNo, receipt.ZNo, receipt.SaleAmount, receipt.VatAmount, receipt.CashPayment);

            FcrError xReport = api.PrintXReport(sale.HeadItems);
            Console.WriteLine("X report: {0}", xReport);

            return xReport == FcrError.None && receipt.ResponseError == FcrError.None ? 0 : 1;
        }
    }
}
