/*
 * Holds the values of one bank operation message, which CoreApi.SendBankOpts passes to
 * FCRRequest.PrepareSendBankOperations to build the request.
 */
namespace IntegrationCore
{
    public class BankOperation
    {
        private int operationType;
        private int acquirerId;
        private int batchNo;
        private int stanNo;
        /// <summary>
        /// The reference number starts as an empty string rather than null, while the numeric
        /// fields start at 0 until set.
        /// </summary>
        private string referenceNr = "";


        public int OperationType
        {
            get { return operationType; }
            set { operationType = value; }
        }

        public int AcquirerId
    {
        get { return acquirerId; }
        set { acquirerId = value; }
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

        public string ReferenceNr
        {
            get { return referenceNr; }
            set { referenceNr = value; }
        }
    }
}
