/*
 * Plain data holders for one sale: the items sold, the card payments and the other payments. Each
 * property reads and writes its own private field with no checks, so ranges and null handling are
 * left to whatever encodes these values.
 */
namespace IntegrationCore
{
    /// <summary>
    /// One sale line. PluNo 0 sells by section; otherwise the register takes the product's section.
    /// </summary>
    public class TransactionItem
    {
        /// <summary>
        /// PluNo travels as N(3), six BCD digits, so it fits 0 to 999999; a section number is N(1),
        /// 0 to 99.
        /// </summary>
        private int pluNo;
        private int section;
        private decimal price;
        private decimal quantity;
        /// <summary>
        /// Starts as the empty string, but the constructor assigns its argument as is, so passing
        /// null leaves Name null.
        /// </summary>
        private string name = "";

        public int PluNo
        {
            get { return pluNo; }
            set { pluNo = value; }
        }

        public int Section
        {
            get { return section; }
            set { section = value; }
        }

        /// <summary>
        /// A Price field is A(6,2): 12 BCD digits holding the value times 100, so 12.50 goes as
        /// 1250.
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        /// <summary>
        /// A Quantity field is A(6,3), three decimals, so 1.5 goes as 1500.
        /// </summary>
        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public TransactionItem(int pluNo, int section, decimal price, decimal quantity, string name)
        {
            this.pluNo = pluNo;
            this.section = section;
            this.price = price;
            this.quantity = quantity;
            this.name = name;
        }
    }

    /// <summary>
    /// Card payment. The register fills CardNo, BatchNo, StanNo and ProvisionNo in the sale result.
    /// </summary>
    public class BankPayment
    {
        private int acquirerId;
        private decimal amount;
        private int installment;
        private int batchNo;
        private int stanNo;
        private int provisionNo;
        /// <summary>
        /// Starts empty, and neither constructor sets it, so it holds a card number only once
        /// assigned.
        /// </summary>
        private string cardNo = "";

        public int AcquirerId
        {
            get { return acquirerId; }
            set { acquirerId = value; }
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public int Installment
        {
            get { return installment; }
            set { installment = value; }
        }

        public int BatchNo
        {
            get { return batchNo; }
            set { batchNo = value; }
        }

        public int StanNo
        {
            get { return stanNo; }
            set { stanNo = value; }
        }

        public int ProvisionNo
        {
            get { return provisionNo; }
            set { provisionNo = value; }
        }

        public string CardNo
        {
            get { return cardNo; }
            set { cardNo = value; }
        }

        /// <summary>
        /// Leaves every number at 0 and CardNo empty, so the payment can be filled property by
        /// property.
        /// </summary>
        public BankPayment()
        {
        }

        public BankPayment(int acquirerId, decimal amount, int installment, int batchNo, int stanNo, int provisionNo)
        {
            this.acquirerId = acquirerId;
            this.amount = amount;
            this.installment = installment;
            this.batchNo = batchNo;
            this.stanNo = stanNo;
            this.provisionNo = provisionNo;
        }
    }

    /// <summary>
    /// A payment known only by a numeric Id and an amount; it has no parameterless constructor, so
    /// both must be given at creation.
    /// </summary>
    public class OtherPayment
    {
        private int id;
        private decimal amount;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public OtherPayment(int id, decimal amount)
        {
            this.id = id;
            this.amount = amount;
        }
    }
}
