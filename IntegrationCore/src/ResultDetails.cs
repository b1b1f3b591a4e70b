/*
 * Result types handed back to callers: a sale's receipt figures on top of SaleDetails, a report
 * reply with the day's figures, and the register's identity with its bank list. Nothing here can
 * be set from outside the assembly, because every setter is internal or absent. Until set, numbers
 * stay 0, dates DateTime.MinValue, strings null and lists empty.
 */
using System.Collections.Generic;

namespace IntegrationCore
{
    /// <summary>
    /// Result of a sale or a sale-result request: the register's reply as a SaleDetails, with the
    /// receipt's date, totals and ERU number.
    /// </summary>
    public class ResultDetails : SaleDetails
    {
        /// <summary>
        /// Stays DateTime.MinValue if never set, so an unfilled result shows year 1 rather than
        /// failing.
        /// </summary>
        private System.DateTime receiptDate;
        private decimal saleAmount;
        private decimal vatAmount;
        private int eruNo;

        public System.DateTime ReceiptDate
        {
            get { return receiptDate; }
            internal set { receiptDate = value; }
        }

        public decimal SaleAmount
        {
            get { return saleAmount; }
            internal set { saleAmount = value; }
        }

        public decimal VatAmount
        {
            get { return vatAmount; }
            internal set { vatAmount = value; }
        }

        public int EruNo
        {
            get { return eruNo; }
            internal set { eruNo = value; }
        }
    }

    /// <summary>
    /// Reply to an X, Z or Z detail report; ZBlock holds the figures of the day the register reported.
    /// </summary>
    public class ZResponse
    {
        /// <summary>
        /// Defaults to None, which equals Success, so a ZResponse whose error was never set reads
        /// as successful.
        /// </summary>
        private FcrError responseError;
        /// <summary>
        /// Created with the response and never replaced, so ZBlock is never null and callers always
        /// get the same instance.
        /// </summary>
        private ZReportBlock zBlock = new ZReportBlock();

        public FcrError ResponseError
        {
            get { return responseError; }
        }

        /// <summary>
        /// The only way to change ResponseError, open only inside the assembly.
        /// </summary>
        internal void SetResponseError(FcrError errorCode)
        {
            responseError = errorCode;
        }

        public ZReportBlock ZBlock
        {
            get { return zBlock; }
        }
    }

    /// <summary>
    /// Figures of one day. Each list holds one entry per cashier, currency, section or VAT group,
    /// and the lists of one group have the same length.
    /// </summary>
    public class ZReportBlock
    {
        /// <summary>
        /// Counters start at 0 and ZDate at DateTime.MinValue until filled.
        /// </summary>
        public int ZNo { get; internal set; }
        public System.DateTime ZDate { get; internal set; }
        public int ReceiptNo { get; internal set; }
        public int EruNo { get; internal set; }
        public decimal AllSaleAmount { get; internal set; }
        public decimal CashInDrawer { get; internal set; }
        public decimal CashPayment { get; internal set; }
        public decimal CreditCardPayment { get; internal set; }
        public decimal CreditPayment { get; internal set; }
        public decimal DailyTotal { get; internal set; }
        public decimal DailyVat { get; internal set; }
        public decimal GrossTotal { get; internal set; }
        public decimal GrossVat { get; internal set; }
        public int CorrectEntry { get; internal set; }
        public decimal CorrectTotal { get; internal set; }
        public int DiscountEntry { get; internal set; }
        public decimal DiscountTotal { get; internal set; }
        public int SurchargeEntry { get; internal set; }
        public decimal SurchargeTotal { get; internal set; }
        public int DrawerOpenEntry { get; internal set; }
        public int FiscalReceiptEntry { get; internal set; }
        public int NonFiscalReceiptEntry { get; internal set; }
        public int ValidSaleReceiptEntry { get; internal set; }
        public int InvoiceEntry { get; internal set; }
        public decimal InvoiceTotal { get; internal set; }
        public int ServiceIntCnt { get; internal set; }
        public int VoidAllRcptEntry { get; internal set; }
        public int VoidItemEntry { get; internal set; }
        public decimal VoidItemTotal { get; internal set; }
        public int VoidReportEntry { get; internal set; }
        public int VoidSaleRcptEntry { get; internal set; }
        public decimal VoidSaleRcptTotal { get; internal set; }

        /// <summary>
        /// Each list is created empty and has no setter, so it is never null; callers can add to it
        /// or clear it but not replace it. Under the class rule, index i of ExchangeNames,
        /// ExchangeInCash and ExchangePayments belongs to one currency, as SectionNames,
        /// SectionQuantities and SectionTotals do for a section, and Vats, VatRates and VatTotals
        /// for a VAT group.
        /// </summary>
        public List<decimal> CashierTotals { get; } = new List<decimal>();
        public List<string> ExchangeNames { get; } = new List<string>();
        public List<decimal> ExchangeInCash { get; } = new List<decimal>();
        public List<decimal> ExchangePayments { get; } = new List<decimal>();
        public List<string> SectionNames { get; } = new List<string>();
        public List<decimal> SectionQuantities { get; } = new List<decimal>();
        public List<decimal> SectionTotals { get; } = new List<decimal>();
        public List<decimal> Vats { get; } = new List<decimal>();
        /// <summary>
        /// Whole numbers, unlike the other two VAT lists; a VatRate field is N(1), one BCD byte, so
        /// 0 to 99.
        /// </summary>
        public List<int> VatRates { get; } = new List<int>();
        public List<decimal> VatTotals { get; } = new List<decimal>();
    }

    /// <summary>
    /// The register's identity, counters and setting versions, as GetFiscalReference reads them.
    /// </summary>
    public class FiscalReference
    {
        /// <summary>
        /// Null until set; the numbers start at 0.
        /// </summary>
        public string FiscalId { get; internal set; }
        public int LastZNo { get; internal set; }
        public int LastDocNo { get; internal set; }
        public int VatGrpVersion { get; internal set; }
        public int SectionVersion { get; internal set; }
        public int ProductVersion { get; internal set; }
        public int SaleReferenceNr { get; internal set; }
        /// <summary>
        /// Getter only and created empty, so it is never null; it gets one entry per bank
        /// application reported.
        /// </summary>
        public List<BankInfo> BankInfo { get; } = new List<BankInfo>();
    }

    public class BankInfo
    {
        public string BankName { get; internal set; }
        /// <summary>
        /// An AcquirerId field is N(2), two BCD bytes, so 0 to 9999.
        /// </summary>
        public int AcqId { get; internal set; }
    }
}
