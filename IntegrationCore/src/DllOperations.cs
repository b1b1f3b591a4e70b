/*
 * Wraps the native register library for pairing, encrypted and clear message exchange, bulk
 * transfer, and keeping the last pairing. Pairing stores the device IP, port and fiscal id both in
 * the static lastPairInfo and in LastPair.xml. GetCommParam later rebuilds the connection
 * parameters from that record, or marks them with commType 0xFF when there is none, in which case
 * sends fail with -1. SendRecv returns a positive reply length or a non-positive error, while
 * SendBulkData returns a new array and an out error code. When the file extdev_srv.cr exists,
 * SendRecv instead talks plain TCP to the ip:port written in it.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using IntegrationCore;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace IntegrationCore
{
    internal class DllOperations
    {
        #region Singleton
        /// <summary>
        /// Created on the first Instance() call and then shared by all callers in the process.
        /// </summary>
        static DllOperations thisInstance = null;
        /// <summary>
        /// Static cache of the pairing, filled by PairWithCr or by the first successful GetLastPair
        /// read; the send methods read FiscalId from it once GetCommParam has found a pairing.
        /// </summary>
        static LastPair lastPairInfo = null;

        internal static DllOperations Instance()
        {
            if (thisInstance == null)
            {
                thisInstance = new DllOperations();
            }

            return thisInstance;
        }
        #endregion



        internal void InitTerminalInfo(string vendorSerial, string vendorName, string vendorModel)
        {
            SetTerminalInfo(vendorSerial, vendorName, vendorModel);
        }

        /// <summary>
        /// Loads LastPair.xml only while nothing is cached. A missing or unreadable file is ignored
        /// and null is returned, and the file is tried again on the next call.
        /// </summary>
        internal LastPair GetLastPair()
        {
            if (lastPairInfo == null)
            {
                System.IO.StreamReader sr = null;

                try
                {
                    sr = new System.IO.StreamReader(lastPairPath);
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(LastPair));
                    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                    // The reader is set to refuse DTDs and resolve no external resources while it
                    // reads the file.
                    settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    lastPairInfo = (LastPair)xs.Deserialize(System.Xml.XmlReader.Create(sr, settings));
                }
                catch
                {
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }

            return lastPairInfo;
        }

        #region FROM DLL
        /// <summary>
        /// Relative path of the native library that every DllImport below binds to.
        /// </summary>
        private const string dllPath = "extra/GMP3_DLL.dll";

        /// <summary>
        /// Passed as COMPARAM.timeout for pairing and ordinary exchanges.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 30;
        /// <summary>
        /// Used as COMPARAM.timeout for bulk transfers, and as the read timeout in milliseconds on
        /// the TCP path.
        /// </summary>
        private const int LONG_TIMEOUT = 2000;
        /// <summary>
        /// Relative file name, so the saved pairing is read from and written to the working
        /// directory.
        /// </summary>
        private const string lastPairPath = "LastPair.xml";
        /// <summary>
        /// Log appends to this file, relative to the working directory.
        /// </summary>
        private static string logPath = "log.txt";

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetTerminalInfo(
            [In] string serialNumber,
            [In] string strEcrVendorName,
            [In] string model
        );

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct COMPARAM
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string ip;
            [MarshalAs(UnmanagedType.I4)]
            public int port;
            [MarshalAs(UnmanagedType.I1)]
            public byte commType;
            [MarshalAs(UnmanagedType.I4)]
            public int timeout;
        };


        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Server_PairDevice
        (
            [In] byte[] szSerialNo,
            ref COMPARAM comParam
        );

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Client_PairDevice
        (
            [In] byte[] szSerialNo,
            ref COMPARAM comParam
        );

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Server_Receive
        (
           [In] string szSerialNo,
           ref COMPARAM comParam,
           [In, Out] byte[] rcvBuf,
           [In, Out] short[] rcvLen,
           byte bEnc
        );

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Server_Send
        (
            [In] string szSerialNo,
            ref COMPARAM comParam,
            [In] byte[] sendBuf,
            [In] int sendLen,
            byte bEnc
        );

        /// <summary>
        /// The clear and encrypted transmits take the same arguments; SendRecv reads the reply
        /// length from rcvLen[0].
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Client_TransmitMsgClear
        (
           [In] string szSerialNo,
           ref COMPARAM comParam,
           [In] byte[] sendBuf,
           [In] int sendLen,
           [In, Out] byte[] recvBuf,
           [In, Out] short[] rcvLen
       );

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Client_TransmitMsg
       (
          [In] string szSerialNo,
          ref COMPARAM comParam,
          [In] byte[] sendBuf,
          [In] int sendLen,
          [In, Out] byte[] recvBuf,
          [In, Out] short[] rcvLen
      );

        /// <summary>
        /// Returns the reply through a pointer that the library allocates; SendBulkData copies the
        /// reply out and then releases it with DLL_FreeMem.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public unsafe static extern int Client_SendData
        (
           string szSerialNo,
           ref COMPARAM comParam,
           byte[] sendBuf,
           int sendLen,
           byte** recvBuf,
           int[] rcvLen,
           byte bEnc
       );

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Disconnect(int iCommType);

        /// <summary>
        /// Called after a native call returns nonzero, to get the library's detailed error code.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int GetErrorCode();

        [DllImport(dllPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public unsafe static extern int DLL_FreeMem(byte* bBlock);

        #endregion


        internal PairResult PairWithCr(string ip, int port, bool olderGmp)
        {
            PairResult pairResult = new PairResult();
            COMPARAM cp = new COMPARAM();

            // commType 1 marks a paired connection, the same value GetCommParam uses.
            cp.commType = 1;
            cp.ip = ip;
            cp.port = port;
            cp.timeout = DEFAULT_TIMEOUT;

            // A 13-byte output buffer for the fiscal id written by the pairing call; bytes the
            // call leaves untouched stay zero.
            byte[] fiscalId = new byte[13];

            if (olderGmp)
            {
                pairResult.ErrorCode = DllOperations.Server_PairDevice(fiscalId, ref cp);
            }
            else
            {
                pairResult.ErrorCode = DllOperations.Client_PairDevice(fiscalId, ref cp);
            }

            // A nonzero return is replaced by the library's detailed error code.
            if (pairResult.ErrorCode != 0)
            {
                pairResult.ErrorCode = DllOperations.GetErrorCode();
            }
            else
            {
                // All 13 bytes are decoded as ASCII, so a shorter id keeps trailing '\0'
                // characters in the returned PairResult.
                pairResult.FiscalId = System.Text.Encoding.ASCII.GetString(fiscalId);

                //remember last pair
                lastPairInfo = new LastPair();
                // The in-memory record is replaced before the file is written, so later sends use
                // this pairing even if saving fails.
                lastPairInfo.DeviceIp = ip;
                lastPairInfo.Port = port;
                lastPairInfo.FiscalId = pairResult.FiscalId;


                System.IO.StreamWriter sw = null;

                try
                {
                    // Only the cached copy is trimmed of trailing NULs, and that copy is what the
                    // send methods pass as the serial number.
                    lastPairInfo.FiscalId = lastPairInfo.FiscalId.TrimEnd(new char[] { '\0' });

                    sw = new System.IO.StreamWriter(lastPairPath);
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(LastPair));
                    // Write errors are swallowed, and the pairing still counts as successful.
                    xs.Serialize(sw, lastPairInfo);
                }
                catch (System.Exception exception)
                {
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                    }
                }
            }


            return pairResult;
        }

        internal int SendRecvSim(byte[] sendData, byte[] recvData)
        {
            int returnVal = 0;
            TcpClient client = null;
            NetworkStream ns = null;

            try
            {
                //read IP and port from file
                string strConn = File.ReadAllText("extdev_srv.cr");
                // Expects "ip:port"; a missing or non-numeric port throws, and the method then
                // returns -1.
                string[] arrConn = strConn.Split(':');

                string ipAdress = arrConn[0];
                int port = System.Convert.ToInt32(arrConn[1]);

                client = new TcpClient(ipAdress, port);
                ns = client.GetStream();

                ns.Write(sendData, 0, sendData.Length);
                ns.Flush();

                // Waits in 100 ms steps, up to 50 seconds, for the first reply bytes; if none
                // arrive, the Read below still runs, bounded by ReadTimeout.
                int waitMillisec = 50000;

                do
                {
                    System.Threading.Thread.Sleep(100);

                    if (ns.DataAvailable)
                    {
                        break;
                    }

                    waitMillisec -= 100;
                }
                while (waitMillisec > 0);


                ns.ReadTimeout = LONG_TIMEOUT;
                // A single Read returns the bytes available at that moment, up to recvData.Length,
                // as the reply length.
                returnVal = ns.Read(recvData, 0, recvData.Length);
            }
            catch
            {
                returnVal = -1;
            }

            // Errors while closing are ignored so the read result is still returned.
            try
            {
                if (ns != null) 
                {
                    ns.Close(); 
                }

                if (client != null) 
                { 
                    client.Close(); 
                }
            }
            catch
            {
            }


            return returnVal;
        }

        /// <summary>
        /// Calls GetLastPair, which also loads lastPairInfo from the file if needed; the send
        /// methods depend on this before they read lastPairInfo.FiscalId.
        /// </summary>
        private COMPARAM GetCommParam()
        {
            COMPARAM cp = new COMPARAM();

            if (GetLastPair() == null)
            {
                cp.commType = 0xFF;
            }
            else
            {
                cp.commType = 1;
                cp.ip = lastPairInfo.DeviceIp;
                cp.port = lastPairInfo.Port;
                cp.timeout = DEFAULT_TIMEOUT;
            }

            return cp;
        }

        internal int SendRecv(byte[] sendData, byte[] recvData, bool encrypted)
        {
            int returnVal = 0;
            // Only element 0 is read, as the reply length.
            short[] responseLen = new short[5];
            

            //read IP and port from file
            if (File.Exists("extdev_srv.cr"))
            {
                // The mere presence of extdev_srv.cr in the working directory sends every SendRecv
                // down the TCP path, which bypasses the pairing and does not use the encrypted
                // flag.
                return SendRecvSim(sendData, recvData);
            }
            



            COMPARAM comParam = GetCommParam();

            if (0xFF == comParam.commType)
            {
                // -1 means no pairing is known; callers treat any value of 0 or below as a failed
                // exchange.
                return -1;
            }

            if (encrypted)
            {
                returnVal = Client_TransmitMsg(lastPairInfo.FiscalId, ref comParam, sendData, sendData.Length, recvData, responseLen);
            }
            else
            {
                returnVal = Client_TransmitMsgClear(lastPairInfo.FiscalId, ref comParam, sendData, sendData.Length, recvData, responseLen);
            }
         

            // Native calls return 0 on success; otherwise the detailed code is fetched and made
            // negative, so 12 becomes -12 and cannot be mistaken for a reply length.
            if (returnVal != 0)
            {
                returnVal = GetErrorCode();

                if (returnVal > 0)
                {
                    //bulk gonderimlerde negative deger donuyor
                    returnVal *= -1;
                }
            }


            if (returnVal == 0)
            {
                // On success the reply length reported by the library is returned; a length of 0
                // is also treated as failure by callers.
                returnVal = responseLen[0];
            }

            return returnVal;
        }

        public static void Log(string strLog)
        {
            // Each entry starts with day.month.year hour:minute and ends with a newline;
            // AppendAllText creates the file if it is missing.
            string strL = string.Format("{0:dd.MM.yyyy HH:mm} {1}\n", DateTime.Now, strLog);

            System.IO.File.AppendAllText(logPath, strL);
        }


        internal unsafe byte[] SendBulkData(byte[] sendData, out int errorCode, bool encrypted)
        {
            COMPARAM comParam = GetCommParam();

            byte* reply = null;
            byte[] recvData = null;
            // Element 0 receives the reply length from Client_SendData.
            int[] responseLen = new int[3];

            errorCode = 0;


            try
            {            
                if (0xFF == comParam.commType)
                {
                    //not connected
                    errorCode = -1;
                    return null;
                }

                // Bulk transfers use LONG_TIMEOUT instead of DEFAULT_TIMEOUT.
                comParam.timeout = LONG_TIMEOUT;

                byte bCrypted = 0;

                if (encrypted)
                {
                    bCrypted = 1;
                }


                // The library allocates the reply, stores its address in reply, and puts its
                // length into responseLen[0].
                errorCode = Client_SendData(lastPairInfo.FiscalId, ref comParam, sendData, sendData.Length, &reply, responseLen, bCrypted);

                if (0 == errorCode)
                {
                    //success
                    int dataLength = responseLen[0];
                    // The reply is copied byte by byte into managed memory before the native block
                    // is freed, since reply is no longer valid after DLL_FreeMem.
                    recvData = new byte[dataLength];

                    for (int i = 0; i < dataLength; i++)
                    {
                        recvData[i] = reply[i];
                    }

                    DLL_FreeMem(reply);
                }
                else
                {
                    // On failure recvData stays null and errorCode holds the library's detailed
                    // code.
                    errorCode = GetErrorCode();
                }
            }
            catch
            {
            }

            // Exceptions are swallowed, so the caller sees null along with whatever errorCode was
            // last assigned.
            return recvData;
        }
    }
}
