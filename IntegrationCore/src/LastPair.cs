/*
 * Holds the address, port and fiscal id of the last successful pairing as three read/write
 * properties over private fields, with no checks, so any value, null included, is kept as given.
 */
namespace IntegrationCore
{
    /// <summary>
    /// Last successful pairing, saved by DllOperations as LastPair.xml.
    /// </summary>
    public class LastPair
    {
        private string deviceIp;
        private int port;
        private string fiscalId;

        public string DeviceIp
        {
            get { return deviceIp; }
            set { deviceIp = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public string FiscalId
        {
            get { return fiscalId; }
            set { fiscalId = value; }
        }
    }
}
