/*
 * Plain data holders for the register calls. PairResult carries the outcome of PairWithCr, and
 * HeadBlock carries the merchant, terminal and cashier codes and the data versions used to build
 * sale, sale-result and report requests.
 */
namespace IntegrationCore
{
    public class PairResult
    {
        /// <summary>
        /// 0 after a successful pairing; otherwise the library's error code.
        /// </summary>
        private int errorCode;
        /// <summary>
        /// Set only on success, and it may end in '\0' characters.
        /// </summary>
        private string fiscalId;

        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        public string FiscalId
        {
            get { return fiscalId; }
            set { fiscalId = value; }
        }
    }


    public class HeadBlock
    {
        /// <summary>
        /// These preset codes are used whenever the caller does not set its own, and every version
        /// field starts at 1.
        /// </summary>
        private int merchantCode = 12345678;
        private int terminalCode = 87654321;
        /// <summary>
        /// A waiting TrySale overwrites this with 1 on the caller's object.
        /// </summary>
        private int cashierCode = 1;
        private int productVersion = 1;
        private int sectionVersion = 1;
        private int vatGrpVersion = 1;

        public int MerchantCode
        {
            get { return merchantCode; }
            set { merchantCode = value; }
        }

        public int TerminalCode
        {
            get { return terminalCode; }
            set { terminalCode = value; }
        }

        public int CashierCode
        {
            get { return cashierCode; }
            set { cashierCode = value; }
        }

        public int ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; }
        }

        public int SectionVersion
        {
            get { return sectionVersion; }
            set { sectionVersion = value; }
        }

        public int VatGrpVersion
        {
            get { return vatGrpVersion; }
            set { vatGrpVersion = value; }
        }
    }


}
