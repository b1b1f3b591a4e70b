/*
 * Groups configuration records into one SettingData: lists of products, sections, VAT groups,
 * receipt header lines, cashiers, exchange rates and other payment types, plus one optional
 * CROtherSettings block, two flags, a HeadBlock and a block count and number. Every list starts
 * empty and can be swapped whole through its setter. The Cr classes are plain records, each with a
 * parameterless constructor that keeps the field defaults and one or two constructors that fill
 * the common fields. They refer to each other by number only: CrProduct.Section holds a section id
 * and CrSection.VatGroup a VAT group number, and nothing here checks that the referenced record
 * exists.
 */
namespace IntegrationCore
{
    public class SettingData
    {
        /// <summary>
        /// Created eagerly so a new SettingData has a HeadBlock before any is assigned.
        /// </summary>
        private HeadBlock headItems = new HeadBlock();
        /// <summary>
        /// Both start at 1 and are stored as given; nothing here ties BlockNumber to BlockCount.
        /// </summary>
        private int blockCount = 1;
        private int blockNumber = 1;

        /// <summary>
        /// Each list starts empty rather than null; assigning null through a setter makes the
        /// matching getter return null afterwards.
        /// </summary>
        private System.Collections.Generic.List<CrProduct> products = new System.Collections.Generic.List<CrProduct>();
        private System.Collections.Generic.List<CrSection> sections = new System.Collections.Generic.List<CrSection>();
        private System.Collections.Generic.List<CrVatGroup> vatGroups = new System.Collections.Generic.List<CrVatGroup>();
        private System.Collections.Generic.List<CrReceiptHeader> receipHeaders = new System.Collections.Generic.List<CrReceiptHeader>();
        private System.Collections.Generic.List<CrCashier> cashiers = new System.Collections.Generic.List<CrCashier>();
        private System.Collections.Generic.List<CrExchange> exchanges = new System.Collections.Generic.List<CrExchange>();
        private System.Collections.Generic.List<CrOtherPayType> otherPayTypes = new System.Collections.Generic.List<CrOtherPayType>();
        /// <summary>
        /// Unlike the lists, this has no initializer and stays null until assigned.
        /// </summary>
        private CROtherSettings otherSettings;

        /// <summary>
        /// Both flags default to false and are only stored here.
        /// </summary>
        private bool pluNameConstant;
        private bool sectionName11;

        public HeadBlock HeadItems
        {
            get { return headItems; }
            set { this.headItems = value; }
        }
        public int BlockCount
        {
            get { return blockCount; }
            set { this.blockCount = value; }
        }
        public int BlockNumber
        {
            get { return blockNumber; }
            set { this.blockNumber = value; }
        }
        /// <summary>
        /// The setter replaces the list reference, so a list fetched earlier is no longer the one
        /// held.
        /// </summary>
        public System.Collections.Generic.List<CrProduct> Products
        {
            get { return products; }
            set { this.products = value; }
        }
        public System.Collections.Generic.List<CrSection> Sections
        {
            get { return sections; }
            set { this.sections = value; }
        }
        public System.Collections.Generic.List<CrVatGroup> VatGroups
        {
            get { return vatGroups; }
            set { this.vatGroups = value; }
        }
        public System.Collections.Generic.List<CrReceiptHeader> ReceipHeaders
        {
            get { return receipHeaders; }
            set { this.receipHeaders = value; }
        }
        public System.Collections.Generic.List<CrCashier> Cashiers
        {
            get { return cashiers; }
            set { this.cashiers = value; }
        }
        public System.Collections.Generic.List<CrExchange> Exchanges
        {
            get { return exchanges; }
            set { this.exchanges = value; }
        }
        public System.Collections.Generic.List<CrOtherPayType> OtherPayTypes
        {
            get { return otherPayTypes; }
            set { this.otherPayTypes = value; }
        }
        public CROtherSettings OtherSettings
        {
            get { return otherSettings; }
            set { otherSettings = value; }
        }
        public bool PluNameConstant
        {
            get { return pluNameConstant; }
            set { this.pluNameConstant = value; }
        }
        public bool SectionName11
        {
            get { return sectionName11; }
            set { this.sectionName11 = value; }
        }

    }
    /// <summary>
    /// One product record; its PLU number lives in the field id and is exposed as PluNo.
    /// </summary>
    public class CrProduct
    {
        private int id;
        private int section;
        private int subCategory;
        private decimal stock;
        /// <summary>
        /// Reachable only inside this assembly through the internal StockControl property, and
        /// stored as any int with no check on its value.
        /// </summary>
        private int stockControl;
        private decimal price;
        private string barcode = "";
        private string productName = "";
        /// <summary>
		///  Barcode bilgisi.<br /><br />
		/// Default değeri "" olarak ayarlanmıştır.
		/// </summary>
		public string Barcode
        {
            get { return barcode; }
            set { this.barcode = value; }
        }

        /// <summary>
		/// Plu no bilgisi.<br /><br />
		/// Default değer 0 olarak ayarlanmıştır.
		/// </summary>
		public int PluNo
        {
            get { return id; }
            set { this.id = value; }
        }

        /// <summary>
		/// Plu kayıtlı olduğu bölüm id.<br /><br />
		/// Default değer 0 olarak ayarlanmıştır.<br /><br />
		/// <example>
		/// <code>
		/// int section = 1;
		/// CrProduct product = new CrProduct();
		/// product.Section = section;
		/// </code>
		/// </example>
		/// </summary>
		public int Section
        {
            get { return section; }
            set { this.section = value; }
        }

        /// <summary>
		/// Plu alt kategori kimlik bilgisi.<br /><br />
		/// Default değeri 0 olarak ayarlanmıştır.<br /><br />
		/// <example>
		/// <code>
		/// int subcategory = 0;
		/// CrProduct product = new CrProduct();
		/// product.SubCategory = subcategory;
		/// </code>
		/// </example>
		/// </summary>
		public int SubCategory
        {
            get { return subCategory; }
            set { this.subCategory = value; }
        }

        /// <summary>
		/// Plu stok bilgisi.<br /><br />
		/// Default değer 0 olarak ayarlanmıştır.
		/// </summary>
		public decimal Stock
        {
            get { return stock; }
            set { this.stock = value; }
        }

        /// <summary>
		/// Plu Stok takip bilgisi.<br /><br />
		/// Default değeri 0 olarak ayarlanmıştır.
		/// - 0 : Plu stoğu takip edilmez.<br />
		/// - 1 : Plu stoğu takip edilir.
		/// </summary>
		internal int StockControl
        {
            get { return stockControl; }
            set { this.stockControl = value; }
        }

        /// <summary>
		/// Plu Adı bilgisi.<br /><br />
		/// Default değeri "" olarak ayarlanmıştır.
		/// </summary>
		public string ProductName
        {
            get { return productName; }
            set { this.productName = value; }
        }

        /// <summary>
		/// Plu fiyat bilgisi.<br /><br />
		/// Default değer 0 olarak ayarlanmıştır.
		/// </summary>
		public decimal Price
        {
            get { return price; }
            set { this.price = value; }
        }
        /// <summary>
        /// Leaves all fields at their defaults of zero numbers and empty strings.
        /// </summary>
        public CrProduct()
        {
        }
        /// <summary>
        /// Sets PLU number, name, price and section; subCategory, stock, stockControl and barcode
        /// keep their defaults of 0 or "".
        /// </summary>
        public CrProduct(int pluNo, string prodName, decimal price, int section)
        {
            id = pluNo;
            productName = prodName;
            this.price = price;
            this.section = section;
        }

        /// <summary>
        /// Runs the four-argument constructor first and then sets the barcode, so the two overloads
        /// differ only in barcode.
        /// </summary>
        public CrProduct(int pluNo, string prodName, decimal price, int section, string barcode)
            : this(pluNo, prodName, price, section)
        {
            this.barcode = barcode;
        }



    }
    /// <summary>
    /// One section record whose id is exposed as SectionId.
    /// </summary>
    public class CrSection
    {
        private int id;
        private int vatGrp;
        private decimal price;
        /// <summary>
        /// limit has no public access and stays 0 unless code in this assembly sets Limit.
        /// </summary>
        private decimal limit;
        private string name = "";

        /// <summary>
		/// Bölüm numara bilgisi.<br /><br />
		/// Default değeri 0 olarak ayarlanmıştır.
		/// </summary>
		public int SectionId
        {
            get { return id; }
            set { this.id = value; }
        }

        /// <summary>
		/// KDV grup bilgisi.<br /><br />
		/// Default değeri 0 olarak ayarlanmıştır.<br /><br />
		/// <example>
		/// <code>
		/// int vatGroup = 2;
		/// CrSection section = new CrSection();
		/// section.VatGroup = vatGroup;
		/// </code>
		/// </example>
		/// </summary>
		public int VatGroup
        {
            get { return vatGrp; }
            set { this.vatGrp = value; }
        }

        /// <summary>
		/// Bölüm ismi bilgisi.<br /><br />
		/// Default değeri "" olarak ayarlanmıştır.
		/// </summary>
		public string Name
        {
            get { return name; }
            set { this.name = value; }
        }

        /// <summary>
		/// Bölüm fiyat bilgisi.<br /><br />
		/// Default değeri 0 olarak ayarlanmıştır.
		/// </summary>
		public decimal Price
        {
            get { return price; }
            set { this.price = value; }
        }

        /// <summary>
		/// Bölüm stok limiti bilgisi.<br /><br />
		/// Default değeri 0 olarak ayarlanmıştır.
		/// </summary>
		internal decimal Limit
        {
            get { return limit; }
            set { this.limit = value; }
        }
        public CrSection()
        {
        }

        /// <summary>
        /// Parameters come in the order id, VAT group, name, price: new CrSection(3, 1, "A", 5m)
        /// gives SectionId 3, VatGroup 1, Name "A" and Price 5, with Limit left at 0.
        /// </summary>
        public CrSection(int sectionId, int vatGroup, string name, decimal price)
        {
            this.id = sectionId;
            this.name = name;
            this.price = price;
            this.vatGrp = vatGroup;
        }

    }
    /// <summary>
    /// A VAT group number and its rate; the number lives in the field id and is exposed as No.
    /// </summary>
    public class CrVatGroup
    {
        private int id;
        /// <summary>
        /// Stored as an int, so only whole-number rates can be held.
        /// </summary>
        private int vatRate;
        /// <summary>
		/// KDV grup numara bilgisi.<br /><br />
		/// - 0: KDV yok<br />
		/// - 1: 1. KDV grubu<br />
		/// - 2: 2. KDV grubu<br />
		/// - 3: 3. KDV grubu<br />
		/// - 4: 4. KDV grubu<br />
		/// Default değeri 0 olarak ayarlanmıştır.
		/// </summary>
		public int No
        {
            get { return id; }
            set { this.id = value; }
        }

        /// <summary>
		/// KDV oranı bilgisi.<br /><br />
		/// Default değeri 0 olarak ayarlanmıştır.
		/// </summary>
		public int VatRate
        {
            get { return vatRate; }
            set { this.vatRate = value; }
        }
        public CrVatGroup()
        {
        }

        /// <summary>
        /// Both values are taken as given; nothing checks the group number against the range listed
        /// for No.
        /// </summary>
        public CrVatGroup(int vatGrpNo, int vatRate)
        {
            this.id = vatGrpNo;
            this.vatRate = vatRate;
        }

    }
    /// <summary>
    /// One receipt header line, numbered from a default of 1 with empty text.
    /// </summary>
    public class CrReceiptHeader
    {
        private int lineNo = 1;
        private string lineText = "";

        /// <summary>
		/// Başlık satırı numarası.<br /><br />
		/// Default değeri 1 olarak belirlenmiştir.
		/// </summary>
		public int LineNo
        {
            get { return lineNo; }
            set { this.lineNo = value; }
        }

        /// <summary>
		/// Başlık satırı bilgisi.<br /><br />
		/// Default değeri "" olarak atanmıştır.
		/// </summary>
		public string LineText
        {
            get { return lineText; }
            set { this.lineText = value; }
        }
        public CrReceiptHeader()
        {
        }
        /// <summary>
        /// Stores the line number and text as given, without range or length checks.
        /// </summary>
        public CrReceiptHeader(int lineNr, string strLine)
        {
            lineNo = lineNr;
            lineText = strLine;
        }
    }
    /// <summary>
    /// Without constructor arguments a cashier gets id 1 and the preset name and password from the
    /// field initializers.
    /// </summary>
    public class CrCashier
    {
        private int id = 1;
        private string name = "KASİYER 01";
        private string password = "1111";
        public int Id
        {
            get { return id; }
            set { this.id = value; }
        }
        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }
        public string Password
        {
            get { return password; }
            set { this.password = value; }
        }
        public CrCashier()
        {

        }
        /// <summary>
        /// Id is set through its property and the other two through their fields; the setters only
        /// store, so the result is the same.
        /// </summary>
        public CrCashier(int cashierId, string cashierName, string cashierPwd)
        {
            Id = cashierId;
            name = cashierName;
            password = cashierPwd;
        }
    }
    /// <summary>
    /// An exchange entry with id, name and rate, defaulting to id 1, an empty name and a zero rate.
    /// </summary>
    public class CrExchange
    {
        private int id = 1;
        private string name = "";
        /// <summary>
        /// The literal 0.0000m keeps a scale of four, so an unset rate prints as 0.0000.
        /// </summary>
        private decimal rate = 0.0000m;
        public int Id
        {
            get { return id; }
            set { this.id = value; }
        }
        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }
        public decimal Rate
        {
            get { return rate; }
            set { this.rate = value; }
        }
        public CrExchange()
        {

        }
        /// <summary>
        /// Copies the three arguments without checks.
        /// </summary>
        public CrExchange(int exchangeId, string exchangeName, decimal exchangeRate)
        {
            Id = exchangeId;
            name = exchangeName;
            rate = exchangeRate;
        }
    }
    /// <summary>
    /// A named payment type; id defaults to 1 and name to "".
    /// </summary>
    public class CrOtherPayType
    {

        private int id = 1;
        private string name = "";
        public int Id
        {
            get { return id; }
            set { this.id = value; }
        }
        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }
        public CrOtherPayType()
        {

        }
        /// <summary>
        /// Copies id and name as given.
        /// </summary>
        public CrOtherPayType(int payId, string payName)
        {
            Id = payId;
            name = payName;
        }
    }
    /// <summary>
    /// General settings with non-zero defaults: receipt limit 850.00, printer quality 3, default
    /// discount and surcharge 5, and stock control off.
    /// </summary>
    public class CROtherSettings
    {
        private decimal receiptLimit = 850.00m;
        private int printerQuality = 3;
        private int defaultDiscount = 5;
        private int defaultSurcharge = 5;
        /// <summary>
        /// A bool here, unlike CrProduct's int stock control field.
        /// </summary>
        private bool stockControl = false;
        // Settings
        public decimal ReceiptLimit
        {
            get { return receiptLimit; }
            set { this.receiptLimit = value; }
        }
        public int PrinterQuality
        {
            get { return printerQuality; }
            set { this.printerQuality = value; }
        }
        public int DefaultDiscount
        {
            get { return defaultDiscount; }
            set { this.defaultDiscount = value; }
        }
        public int DefaultSurcharge
        {
            get { return defaultSurcharge; }
            set { this.defaultSurcharge = value; }
        }
        /// <summary>
		/// Stok takip özelliği.<br /><br />
		/// Default değer false olarak ayarlanmıştır.
		/// </summary>
		public bool StockControl
        {
            get { return stockControl; }
            set { this.stockControl = value; }
        }

        /// <summary>
        /// Keeps every default from the field initializers.
        /// </summary>
        public CROtherSettings()
        {
        }

        /// <summary>
        /// Parameter order differs from field order: new CROtherSettings(100m, 2, 3, true, 1) gives
        /// ReceiptLimit 100, DefaultDiscount 2, DefaultSurcharge 3, StockControl true and
        /// PrinterQuality 1.
        /// </summary>
        public CROtherSettings(decimal receiptLimit, int defaultDiscount,
                     int defaultSurcharge, bool stockControl, int printerQuality)
        {
            this.receiptLimit = receiptLimit;
            this.defaultDiscount = defaultDiscount;
            this.defaultSurcharge = defaultSurcharge;
            this.printerQuality = printerQuality;
            this.stockControl = stockControl;
        }

    }
}
