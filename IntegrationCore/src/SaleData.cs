/*
 * Holds the data of one sale: SaleData wraps a HeadBlock, a reference number, a SaleDetails with
 * payment totals and item lists, optional invoice and service details, cashier and void flags, and
 * up to five custom message lines. SaleDetails caps each of its four lists, and its Add methods
 * report a full list by returning -1 instead of throwing. ZNo, DocNo and ResponseError are
 * read-only to outside callers and change only through internal setters in this assembly.
 * InvoiceDetails, ServiceDetails and ExchangePayment are small holders filled through their
 * constructors.
 */
namespace IntegrationCore
{
    public class SaleData
    {
        /// <summary>
        /// Sets both the size of customMessage and the highest line number PutCustomMessage
        /// accepts.
        /// </summary>
        public const int MAXCNT_CUSTOM_MESSAGE = 5;
        /// <summary>
        /// Messages longer than this are cut to their first 48 characters rather than rejected.
        /// </summary>
        public const int MAXLEN_CUSTOM_MESSAGE = 48;
        /// <summary>
        /// Created eagerly, as is saleBlock, so a fresh SaleData never returns null for them,
        /// though the setters accept null.
        /// </summary>
        private HeadBlock headItems = new HeadBlock();
        /// <summary>
        /// Starts at 1; the setter stores any value without checks.
        /// </summary>
        private int refNumber = 1;
        private SaleDetails saleBlock = new SaleDetails();
        /// <summary>
        /// invoiceBlock and serviceBlock have no initializer and stay null until assigned.
        /// </summary>
        private InvoiceDetails invoiceBlock;
        private ServiceDetails serviceBlock;
        /// <summary>
        /// Without an initializer this holds the zero value of ActivePassive until set.
        /// </summary>
        private ActivePassive cashierStatus;
        /// <summary>
        /// Five slots, each null until PutCustomMessage fills it; the index is the line number
        /// minus one.
        /// </summary>
        private string[] customMessage = new string[MAXCNT_CUSTOM_MESSAGE];
        /// <summary>
        /// Both void flags start as Passive.
        /// </summary>
        private ActivePassive voidOnPayFail = ActivePassive.Passive;
        private ActivePassive voidOnPowerFail = ActivePassive.Passive;

        public HeadBlock HeadItems
        {
            get { return headItems; }
            set { headItems = value; }
        }
        public int RefNumber
        {
            get { return refNumber; }
            set { refNumber = value; }
        }
        public SaleDetails SaleBlock
        {
            get { return saleBlock; }
            set { this.saleBlock = value; }
        }
        /// <summary>
        /// Ödeme raporu mesajı ekleme.<br /><br />
        /// line : Mesajın eklenmesi istenen satır numarası.<br />
        /// message : Satıra eklenmek istenen mesaj.<br /><br />
        /// line numarası 1 ile 5 (bu sayılar dahil) arasında olmalıdır, aksi
        /// halde -1 değeri döner.<br />
        /// Satır uzunluğu 48 karakter maksimum olmalı, daha fazla olursa
        /// kesilerek dönülür.
        /// </summary>
        public int PutCustomMessage(int line, string message)
        {
            if ((line <= 0) || (line > MAXCNT_CUSTOM_MESSAGE))
            {
                return -1;
            }
            if (message.Length > MAXLEN_CUSTOM_MESSAGE)
            {
                // For example, a 60-character message keeps characters 0 to 47.
                message = message.Substring(0, MAXLEN_CUSTOM_MESSAGE);
            }
            // Writing the same line twice keeps only the later message.
            customMessage[line - 1] = message;
            return 0;
        }
        public string[] CustomMessages
        {
            // Returns the backing array itself, not a copy, so unset lines come back as null.
            get { return customMessage; }
        }
        public InvoiceDetails InvoiceBlock
        {
            get { return invoiceBlock; }
            set { invoiceBlock = value; }
        }
        public ServiceDetails ServiceBlock
        {
            get { return serviceBlock; }
            set { serviceBlock = value; }
        }
        public ActivePassive CashierStatus
        {
            get { return cashierStatus; }
            set { cashierStatus = value; }
        }
        public ActivePassive VoidOnPayFail
        {
            get { return voidOnPayFail; }
            set { voidOnPayFail = value; }
        }
        public ActivePassive VoidOnPowerFail
        {
            get { return voidOnPowerFail; }
            set { voidOnPowerFail = value; }
        }
    }
    /// <summary>
    /// Collects per-sale payment amounts, subtotal adjustments and four capped lists.
    /// </summary>
    public class SaleDetails
    {
        /// <summary>
        /// Caps checked by the Add methods: five bank payments, four exchange payments, four other
        /// payments and 99 transaction items.
        /// </summary>
        private const int MAXCNT_BANK_PAY = 5;
        private const int MAXCNT_EXCHANGE_PAY = 4;
        private const int MAXCNT_OTHER_PAY = 4;
        private const int MAXCNT_TRANS_ITEM = 99;
        private string fiscalId = "";
        /// <summary>
        /// zNo and docNo start at 1 and are exposed read-only; SetZNo and SetDocNo are their only
        /// writers.
        /// </summary>
        private int zNo = 1;
        private int docNo = 1;
        private decimal cashPayment = 0.0m;
        private decimal cardTotalPayment = 0.0m;
        private decimal foodCheckPayment = 0.0m;
        private decimal walletPayment = 0.0m;
        /// <summary>
        /// A single ExchangePayment kept apart from the exchangePayments list; null until set.
        /// </summary>
        private ExchangePayment exchangePayOld;
        private decimal subtotalDiscount = 0.0m;
        private decimal subtotalSurcharge = 0.0m;

        /// <summary>
        /// The getters hand out these live lists; only the Add methods below check the caps, and
        /// adding straight to a list does not.
        /// </summary>
        private System.Collections.Generic.List<BankPayment> bankPayments;
        private System.Collections.Generic.List<TransactionItem> transactionItems;
        private System.Collections.Generic.List<ExchangePayment> exchangePayments;
        private System.Collections.Generic.List<OtherPayment> otherPayments;
        /// <summary>
        /// Stays at its default until SetResponseError is called.
        /// </summary>
        private FcrError responseError;
        public string FiscalId
        {
            get { return this.fiscalId; }
            set { this.fiscalId = value; }
        }
        public int ZNo
        {
            get
            {
                return zNo;
            }
        }
        internal void SetZNo(int saleZNo)
        {
            zNo = saleZNo;
        }
        public int DocNo
        {
            get { return docNo; }
        }
        internal void SetDocNo(int saleDocNo)
        {
            this.docNo = saleDocNo;
        }
        public decimal CashPayment
        {
            get { return cashPayment; }
            set { this.cashPayment = value; }

        }
        public decimal CardTotalPayment
        {
            get { return cardTotalPayment; }
            set { this.cardTotalPayment = value; }

        }
        public decimal FoodCheckPayment
        {
            get { return this.foodCheckPayment; }
            set { this.foodCheckPayment = value; }
        }
        public decimal WalletPayment
        {
            get { return this.walletPayment; }
            set { this.walletPayment = value; }
        }
        public ExchangePayment ExchangePayOld
        {
            get { return exchangePayOld; }
            set { this.exchangePayOld = value; }
        }
        public decimal SubtotalDiscount
        {
            get { return subtotalDiscount; }
            set { this.subtotalDiscount = value; }
        }
        public decimal SubtotalSurcharge
        {
            get { return this.subtotalSurcharge; }
            set { this.subtotalSurcharge = value; }
        }
        public System.Collections.Generic.List<BankPayment> BankPayments
        {
            get { return bankPayments; }
        }
        public System.Collections.Generic.List<TransactionItem> TransactionItems
        {
            get { return transactionItems; }
        }
        public System.Collections.Generic.List<ExchangePayment> ExchangePayments
        {
            get { return exchangePayments; }
        }
        public System.Collections.Generic.List<OtherPayment> OtherPayments
        {
            get { return otherPayments; }
        }
        /// <summary>
        /// All four lists are created here, so the list getters never return null.
        /// </summary>
        public SaleDetails()
        {
            bankPayments = new System.Collections.Generic.List<BankPayment>();
            transactionItems = new System.Collections.Generic.List<TransactionItem>();
            exchangePayments = new System.Collections.Generic.List<ExchangePayment>();
            otherPayments = new System.Collections.Generic.List<OtherPayment>();
        }

        /// <summary>
        /// Returns 0 after adding and -1 when five bank payments are already held; for example, the
        /// sixth call returns -1 and the list keeps its first five. A null argument is added and
        /// counts toward the cap.
        /// </summary>
        public int AddBankPayment(BankPayment bankPayment)
        {
            if (bankPayments.Count < MAXCNT_BANK_PAY)
            {
                bankPayments.Add(bankPayment);
            }
            else
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Same pattern with a cap of four, so the fifth exchange payment is refused with -1.
        /// </summary>
        public int AddExchangePayment(ExchangePayment exchngePayment)
        {
            if (exchangePayments.Count < MAXCNT_EXCHANGE_PAY)
            {
                exchangePayments.Add(exchngePayment);
            }
            else
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Same pattern with a cap of four other payments.
        /// </summary>
        public int AddOtherPayment(OtherPayment otherPayment)
        {
            if (otherPayments.Count < MAXCNT_OTHER_PAY)
            {
                otherPayments.Add(otherPayment);
            }
            else
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Accepts items until 99 are held; the 100th call returns -1 and adds nothing.
        /// </summary>
        public int AddTransactionItem(TransactionItem trnsItem)
        {
            if (transactionItems.Count < MAXCNT_TRANS_ITEM)
            {
                transactionItems.Add(trnsItem);
            }
            else
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
		/// Cihaz cevabı sonrası değerlendirilen hata bilgisini döner.
		/// </summary>
		public FcrError ResponseError
        {
            get { return responseError; }
        }
        /// <summary>
        /// Internal, so only code in this assembly can record the error.
        /// </summary>
        internal void SetResponseError(FcrError errorCode)
        {
            this.responseError = errorCode;
        }
    }
        /// <summary>
        /// All three values must be given at construction because there is no parameterless
        /// constructor, though the setters allow later changes.
        /// </summary>
        public class InvoiceDetails
    {
        private string ssnNumber = "";
        private string invoiceSerial = "";
        private string invoiceNr = "";
        /// <summary>
        /// The constructor overwrites the "" field defaults with whatever is passed, null included.
        /// </summary>
        public InvoiceDetails(string ssnNumber, string invoiceSerial, string invoiceNumber)
        {
            this.ssnNumber = ssnNumber;
            this.invoiceSerial = invoiceSerial;
            this.invoiceNr = invoiceNumber;
        }
        /// <summary>
		/// Alıcı TC kimlik numarası bilgisi.<br /><br />
		/// </summary>
		public string SsnNumber
        {
            get { return this.ssnNumber; }
            set { this.ssnNumber = value; }
        }
        /// <summary>
		/// Alıcı faturası seri numarası bilgisi.<br /><br />
		/// </summary>
		public string InvoiceSerial
        {
            get { return this.invoiceSerial; }
            set { this.invoiceSerial = value; }
        }
        /// <summary>
		/// Alıcı faturası No bilgisi.<br /><br />
		/// </summary>
		public string InvoiceNr
        {
            get { return this.invoiceNr; }
            set { this.invoiceNr = value; }
        }
    }
    /// <summary>
    /// Serial number and firm name are fixed after construction since they have getters only; the
    /// transfer amount can still be changed.
    /// </summary>
    public class ServiceDetails
    {
        private decimal transferAmount = 0.00m;
        private string serialNumber = "";
        private string firmName = "";


        public ServiceDetails(decimal transferringAmount, string serial, string firm)
        {
            transferAmount = transferringAmount;
            serialNumber = serial;
            firmName = firm;
        }
        /// <summary>
		/// Seri numara bilgisi.<br /><br />
		/// </summary>
		public string SerialNumber
        {
            get { return serialNumber; }
        }
        /// <summary>
		/// Firma adı.<br /><br />
		/// </summary>
		public string FirmName
        {
            get { return firmName; }
        }
        public decimal TransferringAmount
        {
            get
            { return transferAmount; }
            set
            { transferAmount = value; }
        }
    }
    /// <summary>
    /// Pairs a currency id with an amount; the constructor's index argument becomes CurrencyId.
    /// </summary>
    public class ExchangePayment
    {
        private int currencyId;
        private decimal amount = 0.0m;
        public ExchangePayment(int index, decimal amount)
        {
            currencyId = index;
            this.amount = amount;
        }
        public int CurrencyId
        {
            get { return currencyId; }
            set { this.currencyId = value; }
        }
        public decimal Amount
        {
            get { return amount; }
            set { this.amount = value; }
        }
    }

}
