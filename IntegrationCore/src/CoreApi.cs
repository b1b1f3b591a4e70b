/*
 * Gives a host application the cash-register commands, from pairing and sales to reports,
 * downloads, slips and bank operations. Most commands follow one pattern: FCRRequest builds a byte
 * list stamped with the shared sequenceNr and the local time, OnDebugTlv may receive a dump of it,
 * DllOperations sends it, and FCRResponse parses the reply only when the returned length is
 * positive. A failed exchange becomes CommError, and outcomes are reported as text through
 * OnDebugText. CreateInstance must run first, because its constructor registers the vendor's
 * terminal details with the native library. The static FCRRequest.OldCrSaleMode flag, set through
 * SetOldCrSale, changes how sales, settings and bulk product data are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Text;
using System.IO;

namespace IntegrationCore
{
    /// <summary>
    /// Provides the functions to communicate with the cash register
    /// </summary>
    public class CoreApi
    {
        #region Events
        /// <summary>
        /// Delegate function which can be used to deliver the debug informations from dll to dependent applications
        /// </summary>
        /// <param name="debugText"></param>
        public delegate void DebugEventHandler(string debugText);
        /// <summary>
        /// Receives plain status text from DebugText and DebugError; with no handler attached,
        /// those messages are dropped.
        /// </summary>
        public event DebugEventHandler OnDebugText;

        /// <summary>
        /// Delegate function which can be used to deliver the debug tlv packages from dll to dependent applications
        /// </summary>
        /// <param name="debugDataSegments"></param>
        public delegate void TlvEventHandler(List<string> debugDataSegments);
        /// <summary>
        /// Receives UtilGMP.DebugMessage's dump of each outgoing packet; the dump is only built
        /// when a handler is attached.
        /// </summary>
        public event TlvEventHandler OnDebugTlv;

        #endregion

        /// <summary>
        /// Constructor of Core API
        /// </summary>
        CoreApi(string vendorSerial, string vendorName, string vendorModel)
        {
            // Registers the vendor serial, name and model with the native library before any
            // pairing or message exchange takes place.
            DllOperations.Instance().InitTerminalInfo(vendorSerial, vendorName, vendorModel);
        }

        #region Singleton
        /// <summary>
        /// Holds the instance made by the last CreateInstance call; null until it is first called.
        /// </summary>
        static CoreApi thisInstance;

        /// <summary>
        /// Each call builds a new CoreApi and replaces the stored one, so event handlers and the
        /// sequence counter of an earlier instance are not carried over.
        /// </summary>
        public static CoreApi CreateInstance(string vendorSerial, string vendorName, string vendorModel)
        {
            thisInstance = new CoreApi(vendorSerial, vendorName, vendorModel);
            return thisInstance;
        }

        /// <summary>
        /// Returns null if CreateInstance has not run yet.
        /// </summary>
        public static CoreApi GetInstance()
        {
            return thisInstance;
        }
        #endregion


        /// <summary>
        /// On success the pairing is kept in memory and in a file, and every later SendRecv and
        /// SendBulkData call reuses it; olderGmp selects the server-side pairing call instead of
        /// the client-side one.
        /// </summary>
        public PairResult PairWithCr(string ip, int port, bool olderGmp)
        {
            return DllOperations.Instance().PairWithCr(ip, port, olderGmp);
        }



        /// <summary>
        /// Per-instance counter stamped into each request built here and incremented after each
        /// exchange, whether it succeeded or not; KeyLock and SendBulk neither use nor advance it.
        /// </summary>
        int sequenceNr = 1;

        /// <summary>
        /// Standart function to get FCR (Fiscal Cihaz Kimliği) from cash register
        /// </summary>
        public FiscalReference GetFiscalReference()
        {
            // Stays null when the exchange fails, so callers must check for null rather than for
            // an error code.
            FiscalReference response = null;
            byte[] recvData = new byte[2048];

            List<byte> requestData = new List<byte>();
            // The request body is only the sequence number, put into a numeric TLV under
            // SequenceNumberTag with a size argument of 3.
            requestData.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SequenceNumberTag, 3, sequenceNr));

            List<byte> sendData = new List<byte>();
            // Wraps that TLV inside an FCRGetMessage TLV, giving the packet that is sent encrypted
            // below.
            sendData.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.FCRGetMessage, requestData));


            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            // A positive return is the number of bytes written into recvData; zero or a negative
            // value means the exchange failed.
            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), recvData, true);

            if (returnVal > 0)
            {
                FCRResponse theResponse = new FCRResponse();
                response = theResponse.ParseFiscalReference(recvData, returnVal);
            }

            sequenceNr++;
            return response;
        }


        /// <summary>
        /// Standart function to lock the keyboard of cash register
        /// </summary>
        public FcrError KeyLock(bool isLocking)
        {
            FcrError response = FcrError.None;
            byte[] recvData = new byte[2048];

            List<byte> requestData = new List<byte>();

            byte proc = 0;

            // 0xFF is sent when locking and 0x00 when unlocking.
            if (isLocking) { proc = 0xFF; }

            // The payload is two bytes, a leading 0x00 followed by the flag, for example {0x00,
            // 0xFF} to lock.
            requestData.Add(0x00);
            requestData.Add(proc);

            List<byte> data = new List<byte>();
            data.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.LockKeyboard, requestData));


            List<byte> sendData = new List<byte>();
            // The LockKeyboard TLV is nested inside a DisplayMessage TLV, so the packet is
            // DisplayMessage(LockKeyboard(00 flag)).
            sendData.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.DisplayMessage, data));


            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            //KeyLock hiç NSQ göndermeden direk gönderiliyor şu an

            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), recvData, false);

            // The send above used the clear, unencrypted transmit. A positive length is parsed, a
            // parse exception becomes InvalidMessagePacket, and a failed exchange becomes
            // CommError.
            if (returnVal > 0)
            {
                try
                {
                    FCRResponse theResponse = new FCRResponse();
                    response = theResponse.ParseKeyLock(recvData, returnVal);
                }
                catch
                {
                    response = FcrError.InvalidMessagePacket;
                }
            }
            else
            {           
                response = FcrError.CommError;
            }

            // Reports the outcome text on OnDebugText.
            DebugError(response);

            return response;
        }


        #region Sale (Open/Check/Extend/Close/Reject)
        /// <summary>
        /// Standart function to send a sale message to the cash register
        /// </summary>
        /// <param name="saleData">Sales details to send</param>
        /// <returns></returns>
        public ResultDetails TrySale(SaleData saleData, bool waitUntilSaleResult)
        {
            // Starts as an empty result so the CommError branch has an object to mark; a
            // successful parse replaces it.
            ResultDetails response = new ResultDetails();
            byte[] recvData = new byte[2048];

            FCRRequest request = new FCRRequest();
            // Stamps the shared counter and the local clock into the request before FCRRequest
            // builds the packet.
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;

            List<byte> sendData = request.PrepareSaleRequest(saleData);

            if (FCRRequest.OldCrSaleMode)
            {
                // This writes into the caller's HeadItems object after sendData has been built
                // above.
                saleData.HeadItems.CashierCode = 1111;
            }


            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            // Sale messages go through the encrypted transmit.
            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), recvData, true);

            if (returnVal > 0)
            {
                //read response message
                FCRResponse theResponse = new FCRResponse();
                response = theResponse.ParseSaleRequest(recvData, returnVal);
            }
            else
            {         
                response.SetResponseError(FcrError.CommError);
            }

            //increment all pairs by each rquest
            sequenceNr++;


            // ResponseError holds either the parsed reply's error or CommError.
            DebugError(response.ResponseError);



            //do we want the result?
            if (FcrError.None == response.ResponseError)
            {
                // Polls the sale result every 500 ms until the register reports no error, the
                // register cannot be reached (CommError), or 100 polls have failed; the last reply
                // is returned.
                if (waitUntilSaleResult)
                {
                    //waiting until the result of the ticket
                    HeadBlock headBlock = saleData.HeadItems;
                    // headBlock is the same object as saleData.HeadItems, so the caller's cashier
                    // code becomes 1, replacing the 1111 that old-register mode set above.
                    headBlock.CashierCode = 1;
                    // Cleared so that once polling starts, only a TrySaleResult reply is returned
                    // and never the acceptance reply of the sale itself.
                    response = null;
                    // Allows at most 100 TrySaleResult calls, each unsuccessful one followed by a
                    // 500 ms sleep, so the caller can be blocked for about 50 seconds.
                    int tries = 0;


                    do
                    {
                        response = TrySaleResult(headBlock, saleData.RefNumber);
                        // A null reply is treated like any other error and polled again.
                        if (response != null && (FcrError.None == response.ResponseError || FcrError.CommError == response.ResponseError)) { break; }
                        System.Threading.Thread.Sleep(500);
                    }
                    while (++tries < 100);
                }
            }


            // Without waiting, or when the sale itself was refused, the sale's own reply is
            // returned.
            return response;
        }


        /// <summary>
        /// Standart function to get the sale result from cash register for a specific sale message
        /// </summary>
        /// <param name="headItems">Merchant and terminal codes</param>
        /// <param name="refNumber">Sale refernce number</param>
        /// <returns></returns>
        public ResultDetails TrySaleResult(HeadBlock headItems, int refNumber)
        {
            ResultDetails response = new ResultDetails();
            byte[] recvData = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;

            // The query names the sale by headItems and refNumber, the same reference number that
            // TrySale passes from saleData.RefNumber.
            List<byte> sendData = request.PrepareSaleResult(headItems, refNumber);


            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            // Sale-result queries also use the encrypted transmit.
            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), recvData, true);


            if (returnVal > 0)
            {
                FCRResponse theResponse = new FCRResponse();
                response = theResponse.ParseSaleResult(recvData, returnVal);
            }
            else
            {
                response.SetResponseError(FcrError.CommError);
            }

            // Each poll uses its own sequence number, so a waiting TrySale advances the counter by
            // one plus the number of polls; a sale answered on the third poll moves it from 7 to
            // 11.
            sequenceNr++;


            DebugError(response.ResponseError);

            return response;
        }
        #endregion



        #region X and Z Reports
        /// <summary>
        /// Standart function to get reports like X/Z or detailed Z by Type and z number
        /// </summary>
        /// <param name="headItems">Merchant and terminal codes</param>
        /// <param name="reportType">Report type</param>
        /// <param name="zNumber">Z number</param>
        /// <returns></returns>
        ZResponse TryXZ(HeadBlock headItems, int reportType, int zNumber)
        {
            // Only its error is set if the exchange fails; otherwise ParseXZReport's result
            // replaces this object.
            ZResponse response = new ZResponse();
            byte[] recvData = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;

            // reportType selects the report: PrintXReport passes 1, PrintZReport passes 2 and
            // GetZDetail passes 0. The Z number is 0 for X and Z printing.
            List<byte> sendData = request.PrepareXZReport(headItems, reportType, zNumber);

            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), recvData, true);

            if (returnVal > 0)
            {
                FCRResponse theResponse = new FCRResponse();
                response = theResponse.ParseXZReport(recvData, returnVal);
            }
            else
            {
                response.SetResponseError(FcrError.CommError);
            }

            sequenceNr++;


            DebugError(response.ResponseError);

            return response;
        }


        /// <summary>
        /// Standart function to print X report
        /// </summary>
        /// <param name="headItems">Merchant and terminal codes</param>
        /// <returns></returns>
        public FcrError PrintXReport(HeadBlock headItems)
        {
            ZResponse response = TryXZ(headItems, 1, 0);
            return response.ResponseError;
        }



        /// <summary>
        /// Standart function to print Z report
        /// </summary>
        /// <param name="headItems">Merchant and terminal codes</param>
        /// <returns></returns>
        public FcrError PrintZReport(HeadBlock headItems)
        {
            ZResponse response = TryXZ(headItems, 2, 0);
            return response.ResponseError;
        }


        /// <summary>
        /// Standart function to get detailed Z report
        /// </summary>
        public ZResponse GetZDetail(int zNumber, HeadBlock headItems, int zNum)
        {
            // Report type 0 asks for the detailed Z report of the given number and returns the
            // whole parsed ZResponse, not just its error.
            return TryXZ(headItems, 0, zNum);
        }
        #endregion





        #region Card Settings
        /// <summary>
        /// Standart Function to download parameters to terminal
        /// </summary>
        /// <param name="settingData">List of parameters to send. Function handle the count per package.</param>
        /// <returns></returns>
        public FcrError TrySettingDownload(SettingData settingData)
        {
            FcrError result = FcrError.None;

            // BlockNumber and BlockCount travel inside settingData into PrepareSettingsRequest on
            // each round, and blocks are numbered from 1.
            settingData.BlockNumber = 1;
            // Rounds the block count up: 25 products at 10 per block give 2 + 1 = 3 blocks, while
            // 20 products give exactly 2.
            settingData.BlockCount = (settingData.Products.Count / FCRRequest.PRODUCTS_PER_BLOCK) + ((settingData.Products.Count % FCRRequest.PRODUCTS_PER_BLOCK) > 0 ? 1 : 0);

            // An empty product list still yields one block, so the do-while below always sends at
            // least one request.
            if (settingData.BlockCount == 0)
            {
                settingData.BlockCount += 1;
            }

            do
            {
                // Reset on each round so that only the current block's result decides whether to
                // continue.
                result = FcrError.None;

                byte[] receiveBuffer = new byte[2048];
                FCRRequest request = new FCRRequest();
                request.Sequence = sequenceNr;
                request.SystemDate = DateTime.Now;


                // In old-register mode both flags are forced on before each block's request is
                // built.
                if (FCRRequest.OldCrSaleMode)
                { 
                    settingData.PluNameConstant = true;
                    settingData.SectionName11 = true;
                }

                List<byte> sendData = request.PrepareSettingsRequest(settingData);
             

                if (OnDebugTlv != null)
                {
                    List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                    OnDebugTlv(debugInfo);
                }

                // Setting blocks go out through the clear transmit, not the encrypted one.
                int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), receiveBuffer, false);

                if (returnVal > 0)
                {
                    FCRResponse response = new FCRResponse();
                    result = response.ParseSettingDownload(receiveBuffer, returnVal);
                }
                else
                {
                    result = FcrError.CommError;
                }

                sequenceNr++;


                // The first failed block stops the loop and its error is returned, and later
                // blocks are not sent; after all BlockCount rounds succeed, None is returned.
                if (FcrError.None == result)
                {
                    DebugText(settingData.BlockNumber + " Nolu Paket Başarılı Yüklendi");
                }
                else
                {
                    DebugError(result);
                    break;
                }

                settingData.BlockNumber++;
            }
            while (settingData.BlockNumber <= settingData.BlockCount);


            return result;
        }
        #endregion



        #region Bulk Transfer
        /// <summary>
        /// Using for sending bulk plu datas
        /// </summary>
        public FcrError SendBulk(List<CrProduct> products, int version)
        {
            FcrError response = FcrError.None;

            try
            {
                int errorCode = 0;
                bool oldGmpMode = false;

                FCRRequest request = new FCRRequest();

                // Copies the static OldCrSaleMode flag for GetProductBlock.
                if (FCRRequest.OldCrSaleMode)
                {
                    oldGmpMode = true;
                }


                // Builds one product payload for the whole list, unlike TrySettingDownload, which
                // splits products into numbered blocks.
                List<byte> sendData = request.GetProductBlock(products, 1, products.Count, oldGmpMode);

                // Each InsertRange at index 0 pushes the earlier bytes back, so the final layout
                // is the tag bytes, then the BCD version, then the product data.
                sendData.InsertRange(0, UtilGMP.ConvertIntToBCD(version, 3));
                sendData.InsertRange(0, UtilGMP.HexToByteArray(InternalTagNames.BulkProductData));


                if (OnDebugTlv != null)
                {
                    int debugLength = sendData.Count;
                    // The dump is capped at the first 100 bytes so that a large product list does
                    // not flood the handler.
                    if (debugLength > 100) { debugLength = 100; }
                    List<string> debugInfo = UtilGMP.DebugMessage(sendData, debugLength * 2);
                    OnDebugTlv(debugInfo);
                }


                // Sent unencrypted through the native bulk call; errorCode is 0 on success, and
                // recvData is null whenever the call failed or no pairing exists.
                byte[] recvData = DllOperations.Instance().SendBulkData(sendData.ToArray(), out errorCode, false);


                if (0 == errorCode)
                {
                    FCRResponse theResponse = new FCRResponse();
                    // If recvData comes back null while errorCode is 0, reading its Length throws,
                    // and the catch below turns that into CommError.
                    response = theResponse.ParseBulkResponse(recvData, recvData.Length);
                }
                else
                {
                    response = FcrError.CommError;
                }

            }
            catch 
            {
                // Any exception in building, sending or parsing is reported to the caller as
                // CommError.
                response = FcrError.CommError;
                DebugText("Hata oluştu");
            }



            if (FcrError.None == response)
            {
                DebugText("İşlem Başarılı");
            }
            else
            {
                DebugError(response);
            }

            return response;
        }
        #endregion

        /// <summary>
        /// Forwards text to OnDebugText when a handler is attached and drops it otherwise.
        /// </summary>
        private void DebugText(string strMsg)
        {
            if (OnDebugText != null)
            {
                OnDebugText(strMsg);
            }
        }


        /// <summary>
        /// Get last paired device info
        /// </summary>
        /// <returns></returns>
        public LastPair GetLastPairInfo()
        {
            // Returns the cached or saved pairing, or null if none could be loaded.
            return DllOperations.Instance().GetLastPair();
        }

        #region Debug Actions
        /// <summary>
        /// Not used for now
        /// </summary>
        /// <param name="exception"></param>
        internal static void OnException(Exception exception)
        { 
        }

        /// <summary>
        /// Turns an FcrError into status text for OnDebugText: a success message for None,
        /// otherwise the enum name after a failure prefix.
        /// </summary>
        private void DebugError(FcrError fcrError)
        {
            if (OnDebugText != null)
            {
                if (FcrError.None == fcrError)
                {
                    OnDebugText("İşlem Başarılı");
                }
                else
                {
                    OnDebugText("İşlem Başarısız: " + fcrError.ToString());
                }
            }
        }
        #endregion

        #region LogIn / Out

        /// <summary>
        /// Shared by LogIn and LogOut; the request carries the user id and the password exactly as
        /// given.
        /// </summary>
        FcrError ApplyCashierOps(int userId, string password)
        {
            FcrError result = FcrError.None;

            byte[] receiveBuffer = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;

            List<byte> sendData = request.PrepareCashierOps(userId, password);

            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            // Cashier requests use the encrypted transmit.
            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), receiveBuffer, true);

            if (returnVal > 0)
            {
                FCRResponse response = new FCRResponse();
                result = response.ParseCashier(receiveBuffer, returnVal);
            }
            else
            {
                result = FcrError.CommError;
            }

            sequenceNr++;
            DebugError(result);

            return result;
        }

        public FcrError LogIn(int userId, string strPassword)
        {
            return ApplyCashierOps(userId, strPassword);
        }


        public FcrError LogOut()
        {
            // Log-out is sent as the cashier request with user 0 and an empty password.
            return ApplyCashierOps(0, "");
        }
        #endregion

        #region Slips
        /// <summary>
        /// Send a list of strings to cash registers printer
        /// </summary>
        /// <param name="slipInfo">List of messages to send</param>
        public FcrError SendSlip(SlipInfo slipInfo)
        {
            FcrError result = FcrError.None;

            byte[] receiveBuffer = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;

            // The whole slip is sent as a single request, however many lines it holds.
            List<byte> sendData = request.PrepareSlipMessage(slipInfo);


            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), receiveBuffer, true);

            if (returnVal > 0)
            {
                FCRResponse response = new FCRResponse();
                result = response.ParseSlipMsg(receiveBuffer, returnVal);
            }
            else
            {
                result = FcrError.CommError;
            }


            sequenceNr++;


            DebugError(result);

            return result;
        }

        #endregion


        /// <summary>
        /// setValue is passed unchanged to PrepareRemoveSettings; the send, parse, counter and
        /// debug steps match the other single-message commands.
        /// </summary>
        public FcrError RemoveSettings(int setValue)
        {
            FcrError result = FcrError.None;

            byte[] receiveBuffer = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;


            List<byte> sendData = request.PrepareRemoveSettings(setValue);

            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), receiveBuffer, true);

            if (returnVal > 0)
            {
                FCRResponse response = new FCRResponse();
                result = response.ParseRemoveSettings(receiveBuffer, returnVal);
            }
            else
            {
                result = FcrError.CommError;
            }


            sequenceNr++;


            DebugError(result);

            return result;
        }




        public FcrError SendGraphicsLogo(string path)
        {
            FcrError result = FcrError.None;

            byte[] receiveBuffer = new byte[2048];

            // The whole file is read into memory first, and a missing file throws to the caller
            // before anything is sent.
            byte[] fileData = System.IO.File.ReadAllBytes(path);

            int blockNr = 1;
            // Counts 1024-byte blocks, rounded up: a 2500-byte file gives 2 + 1 = 3 blocks. An
            // empty file gives 0, yet the do-while below still sends block 1 once.
            int blockTotalCount = (fileData.Length / 1024) + ((fileData.Length % 1024) > 0 ? 1 : 0);


            // One request object is reused for every block, and SystemDate is stamped once, so all
            // blocks carry the same time.
            FCRRequest request = new FCRRequest();
            request.SystemDate = DateTime.Now;

            do
            {
                // Each block carries its own sequence number.
                request.Sequence = sequenceNr;

                // PrepareSendBitmap receives the whole file together with blockNr and
                // blockTotalCount, rather than a slice cut here.
                List<byte> sendData = request.PrepareSendBitmap(blockNr, blockTotalCount, fileData);


                if (OnDebugTlv != null)
                {
                    List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                    OnDebugTlv(debugInfo);
                }

                int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), receiveBuffer, true);

                if (returnVal > 0)
                {
                    FCRResponse response = new FCRResponse();
                    result = response.ParseBitmapResponse(receiveBuffer, returnVal);
                }
                else
                {
                    result = FcrError.CommError;
                }


                sequenceNr++;


                if (FcrError.None == result)
                {
                    DebugText(blockNr + " Nolu Paket Başarılı Yüklendi");

                    // Pauses 500 ms after each accepted block before the next one is sent.
                    System.Threading.Thread.Sleep(500);
                }
                else
                {
                    DebugError(result);
                    // The first rejected block ends the upload and its error is returned.
                    break;
                }

                blockNr++;
            }
            while (blockNr <= blockTotalCount);



            return result;
        }




        public string GetTranFile(int zNumber)
        {
            // Returned as an empty string on any failure; errors reach the caller only through
            // OnDebugText.
            string tranText = "";

            FCRRequest request = new FCRRequest();
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;


            List<byte> sendData = request.PrepareTranFileRequest(zNumber);


            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            int errorCode = 0;

            // The transaction file comes back through the bulk path, which returns a reply of
            // whatever size the register sends instead of filling a 2048-byte buffer.
            byte[] recvData = DllOperations.Instance().SendBulkData(sendData.ToArray(), out errorCode, false);


            if (0 == errorCode && recvData != null)
            {
                // The raw reply is the file text, decoded with UtilGMP.DefaultEncoding.
                tranText = UtilGMP.DefaultEncoding.GetString(recvData);
            }
            else if (recvData == null)
            {
                DebugError(FcrError.CommError);
            }
            else
            {
                // Otherwise the reply is parsed only to get an error for the debug output.
                FCRResponse theResponse = new FCRResponse();

                FcrError fcrError = theResponse.ParseTranFileResponse(recvData, recvData.Length);
                DebugError(fcrError);
            }


            sequenceNr++;
          
     

            return tranText;
        }



        public void SetOldCrSale(bool oldCrSale)
        {
            // The flag is static, so it applies to every FCRRequest and every CoreApi instance
            // until it is changed again.
            FCRRequest.OldCrSaleMode = oldCrSale;
        }

        /// <summary>
        /// Standart function to send a bank operation message to the cash register
        /// </summary>
        /// <param name="bankOptions">Bank Operation details to send</param>
        /// <returns></returns>
        public FcrError SendBankOpts(BankOperation bankOptions)
        {
            FcrError response = FcrError.None;

            FCRRequest request = new FCRRequest();
            request.Sequence = sequenceNr;
            request.SystemDate = DateTime.Now;

            byte[] recvData = new byte[2048];
            // The BankOperation values are turned into the request bytes by
            // PrepareSendBankOperations.
            List<byte> sendData = request.PrepareSendBankOperations(bankOptions);


            if (OnDebugTlv != null)
            {
                List<string> debugInfo = UtilGMP.DebugMessage(sendData, sendData.Count * 2);
                OnDebugTlv(debugInfo);
            }

            int returnVal = DllOperations.Instance().SendRecv(sendData.ToArray(), recvData, true);

            if (returnVal > 0)
            {
                // A parse exception becomes InvalidMessagePacket instead of reaching the caller.
                try
                {
                    FCRResponse theResponse = new FCRResponse();
                    response = theResponse.ParseBankOptions(recvData, returnVal);
                }
                catch
                {
                    response = FcrError.InvalidMessagePacket;
                }
            }
            else
            {
                response = FcrError.CommError;
            }

            DebugError(response);

            sequenceNr++;

            return response;
        }
    }
}
