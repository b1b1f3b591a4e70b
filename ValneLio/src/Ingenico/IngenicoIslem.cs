/*
 * Drives a fiscal cash register through static WinAPIs calls: it takes commands as string arrays
 * and answers with '@'-separated strings such as INGENICO@S@OK@.... Islem is the single entry
 * point. Type 100 loads the device settings and pairs, and every other type is refused until
 * pairing has succeeded, because PairEdildi lives in the shared static ingenicoInfo. A sale (types
 * 1 and 2) goes item by item through KalemSatis, which opens a ticket via StartTicket on the first
 * item, and then ends in GetPayment, which prints the totals and closes the ticket once the
 * payment covers the receipt. Type 0 takes a Z report and then rewrites the department table, type
 * 3 only takes the Z report, and all state is static and shared by every call.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using ValneLio.Ingenico;

namespace ValneLio.Ingenico
{
    public class IngenicoIslem
    {
        public const int TIMEOUT_DEFAULT = 10000;//Time out for communication over COM port;componetes use default value for timeout;
        /// <summary>
        /// Ten-byte buffer shared by the class. Pair allocates it, and it is zeroed after pairing,
        /// when a non-sale ticket is started, and after a fully paid receipt is closed. StartTicket
        /// is only reached after pairing, so the buffer is never null there.
        /// </summary>
        private static byte[] m_uniqueId;
        /// <summary>
        /// Stays null until SetIngenicoInfo gets exactly 12 fields. Every non-pairing command needs
        /// it non-null with PairEdildi set.
        /// </summary>
        public static IngenicoInfo ingenicoInfo;

        /// <summary>
        /// Expects exactly 12 fields. Any other count discards the current settings, and Islem then
        /// answers every call with HATA@100. Fields 0, 4, 6, 7 and 8 are not read.
        /// Pairing status always starts false.
        /// </summary>
        public static void SetIngenicoInfo(String[] info)
        {
            if (info.Length == 12)
            {
                ingenicoInfo = new IngenicoInfo();

                ingenicoInfo.In_DeviceSerialNum = info[1];
                ingenicoInfo.In_DeviceModel = info[2];
                ingenicoInfo.In_DeviceBrand = info[3];
                ingenicoInfo.In_DeviceRegisterNo = info[5];
                // Field 9 is stored as BCD bytes rather than text, the form in which Pair copies
                // it into the pairing request.
                ingenicoInfo.In_ProcOrderNum = ParserClass.GMP_AscToBcd(info[9]);
                ingenicoInfo.ComPortNo = info[10];
                ingenicoInfo.Password = info[11];
                ingenicoInfo.PairEdildi = false;
            }
            else
            {
                ingenicoInfo = null;
            }
        }
        /// <summary>
        /// Returns the answer string for one command; the layout of islemler depends on islemTipi,
        /// as described at each branch below.
        /// </summary>
        public static String Islem(String[] islemler, int islemTipi)
        {

            // Type 100 reads islemler as the 12 setting fields only while no settings are loaded.
            // Once they are loaded, later pairing calls keep the old settings and just call Pair,
            // which returns at once if already paired.
            if (islemTipi == 100)
            {
                if (ingenicoInfo == null)
                {
                    SetIngenicoInfo(islemler);
                }
                if (ingenicoInfo == null)
                {
                    return "INGENICO@E@HATA@100";
                }
                return Pair();
            }
            else if (ingenicoInfo == null || !ingenicoInfo.PairEdildi)
            {
                // Types 0 to 3 all talk to the device, so they are refused while unpaired; pairing
                // answers carry the E tag, while this refusal carries B.
                return "INGENICO@B@HATA@100";// yazar kasa eslesmedi
            }

            String sonuc = "";
            uint islemTutari = 0;

            // Defaults are for a cash sale in TL; types 1 and 2 below set the payment type and
            // subtype themselves.
            ushort cCurrencyId = (ushort)ECurrency.CURRENCY_TL;
            uint typeOfPayment = (uint)EPaymentTypes.PAYMENT_CASH_TL;//cash payment initial value
            uint cashPaymentType = 0;

            #region islemler
            // The department list is only sent after a successful Z report. islemler[1] holds
            // ';'-separated entries of three '&' parts, and the answer for this type is the bare
            // message from ErrorClass, without the INGENICO prefix.
            if (islemTipi == 0)//Departmanlari Z Raporu ve Günü Ac
            {
                int err = ZRaporuAl();
                if (err == EGmpErrors.GMPErrNone)
                {
                    string[] departmanlar = islemler[1].Split(';');
                    err = DepartmanTanimla(departmanlar);
                }

                sonuc = ErrorClass.DisplayErrorMessage(err);
            }
            if (islemTipi == 1)//Departmanlari Sat
            {
                typeOfPayment = (uint)EPaymentTypes.PAYMENT_CASH_TL;
                cashPaymentType = 0;
            }
            else if (islemTipi == 2)//V.P. ile Departmanlari Sat
            {
                typeOfPayment = (uint)EPaymentTypes.PAYMENT_BANKING_CARD;
                // For card sales islemler[3] gives the payment subtype as an unsigned number; text
                // that is not a non-negative integer throws.
                cashPaymentType = Convert.ToUInt32(islemler[3]);
            }
            else if (islemTipi == 3)//Z Raporu Al
            {
                int err = ZRaporuAl();
                if (err == EGmpErrors.GMPErrNone)
                {
                    sonuc = "INGENICO@Z@OK@Başarılı";
                }
                else
                    sonuc = "INGENICO@Z@HATA@" + ErrorClass.DisplayErrorMessage(err);
            }
            #endregion
            // islemler[2] lists items separated by ';', each as
            // 'department&quantity&price&barcode&name'. Entries without exactly five parts are
            // skipped silently.
            if (islemTipi == 1 || islemTipi == 2)
            {
                string[] stringsplit = islemler[2].Split(';');
                foreach (string items in stringsplit)
                {
                    string[] splitpart = items.Split('&');
                    if (splitpart.Length == 5)
                    {
                        int qty = Convert.ToInt32(splitpart[1]);
                        // Price is a decimal in whole units, parsed with the current culture, and
                        // is sent in hundredths: '12.50' becomes 1250. Convert.ToInt32 rounds a
                        // third decimal to the nearest even value, so 12.505 gives 1250.
                        Decimal price = Convert.ToDecimal(splitpart[2]);
                        int amount = Convert.ToInt32(price * 100);
                        int departman = Convert.ToInt32(splitpart[0]);
                        String barkod = splitpart[3];
                        String urunAdi = splitpart[4];

                        // StartTicket opens a ticket only when none is open, so every item of this
                        // loop lands on the same receipt. Only items the device sold are paid for.
                        // The total is in hundredths: 1250 × 3 = 3750.
                        if (KalemSatis(amount, qty, departman, barkod, urunAdi) == EGmpErrors.GMPErrNone)
                            islemTutari += ((uint)amount * (uint)qty);
                    }
                }

                // A single payment request carries the sum of the sold items. If no item sold,
                // payAmount is 0 and the payment is still attempted.
                ST_PAYMENT_REQUEST[] stPaymentRequest = new ST_PAYMENT_REQUEST[1];
                stPaymentRequest[0].typeOfPayment = typeOfPayment;
                stPaymentRequest[0].subtypeOfPayment = cashPaymentType;
                stPaymentRequest[0].payAmount = islemTutari;
                stPaymentRequest[0].payAmountCurrencyCode = cCurrencyId;
                sonuc = GetPayment(stPaymentRequest, 1);
                // islemler[0] is ';'-separated, and its third field is appended to every sale
                // answer, whether it reports success or failure.
                string[] islemid = islemler[0].Split(';');
                String leidid = islemid[2];//LE_ID

                sonuc += "@" + leidid;
            }

            // Only types 0 to 3 set sonuc, so any other type ends with an error message that names
            // the type number.
            if (sonuc == "")
            {
                sonuc = "INGENICO@B@HATA@" + islemTipi + " nolu tanımlanmamış işlem";
            }
            return sonuc;
        }

        private static String Pair()
        {
            // Pairing runs once per loaded settings; a repeat call answers success without
            // touching the device.
            if (ingenicoInfo.PairEdildi)
            {
                return "INGENICO@E@OK@Eslesme Basarili";
            }

            m_uniqueId = new byte[10];
            stGMPPair stPair = new stGMPPair();
            stPair.In_DeviceBrand = ingenicoInfo.In_DeviceBrand;
            stPair.In_DeviceModel = ingenicoInfo.In_DeviceModel;
            stPair.In_DeviceRegisterNo = ingenicoInfo.In_DeviceRegisterNo;
            stPair.In_DeviceSerialNum = ingenicoInfo.In_DeviceSerialNum;
            stPair.In_ProcOrderNum = ingenicoInfo.In_ProcOrderNum;

            // Date and time go to the device as BCD of six-digit strings, ddMMyy and HHmmss, so
            // 14:05:09 becomes 140509 before conversion.
            var dateNow = DateTime.Now.Date.ToString("ddMMyy");
            var timeNow = DateTime.Now.ToString("HHmmss");

            stPair.In_ProcDate = ParserClass.GMP_AscToBcd(dateNow);
            stPair.In_ProcTime = ParserClass.GMP_AscToBcd(timeNow);


            stGMPPairResp stResp = new stGMPPairResp();

            // The library's INI file path is set before the pairing call is made.
            string iniPath = @"C:\Windows\system\GMP.INI";
            WinAPIs.SetIniFilePath(iniPath);

            int err = WinAPIs.GMP_StartPairingInitEx(ref stPair, ref stResp);

            // The response is parsed only on success; on failure stResp is never read.
            if (err == EGmpErrors.GMPErrNone)
                ParserClass.PairingStructParser(stResp);

            Thread.Sleep(100);

            if (err != EGmpErrors.GMPErrNone)
            {
                return "INGENICO@E@HATA@" + ErrorClass.DisplayErrorMessage(err);
            }
            else
            {
                // After a successful pairing the connection is closed, and PairEdildi is set only
                // if that close also succeeds. A failed close returns HATA, and the next type-100
                // call pairs again.
                err = WinAPIs.FiscalPrinter_Close(TIMEOUT_DEFAULT);

                Array.Clear(m_uniqueId, 0, m_uniqueId.Length);

                if (err == EGmpErrors.GMPErrNone)
                {
                    ingenicoInfo.PairEdildi = true;
                    return "INGENICO@E@OK@Eslesme Basarili";
                }
                else
                {
                    return "INGENICO@E@HATA@" + ErrorClass.DisplayErrorMessage(err);
                }
            }
        }
        /// <summary>
        /// Sells one line on the current ticket and returns the device's result; errors also go to
        /// ErrorClass.HandleErrorCode.
        /// </summary>
        private static int KalemSatis(int SatisFiyat, int SatisMiktar, int departman, string barkod,string urunAdi)
        {
            int err;
            ushort cCurrencyId = (ushort)ECurrency.CURRENCY_TL;
            byte unitType = (byte)EItemUnitTypes.ITEM_NUMBER;


            // A negative quantity makes Convert.ToUInt32 throw OverflowException before any device
            // call.
            uint miktar = Convert.ToUInt32(SatisMiktar);
            byte countPrecision = 0;
            // A fresh ticket structure is used for each item; FiscalPrinter_ItemSale fills it with
            // the device's view of the receipt, which is only logged.
            ST_TICKET m_stTicket = new ST_TICKET();
            ST_ITEM stItem = new ST_ITEM();

            // A sale ticket is opened on the first item only, because for later items StartTicket
            // sees a handle and returns success at once. If it fails, the item is skipped, so the
            // caller leaves it out of the total.
            err = StartTicket(ETransactionFiscalType.TRANSACTION_FISCAL_TYPE_SALE, TTicketType.TSale);
            if (err != EGmpErrors.GMPErrNone)
                return err;

            // When the device still reports no handle, the empty ticket is logged before the sale
            // is attempted.
            if (WinAPIs.FiscalPrinter_GetHandle() == 0)
            {
                DisplayTransaction(m_stTicket, false);
            }

            stItem.type = (uint)EItemTypes.ITEM_SALE_SALE;
            stItem.subType = (uint)EItemSubTypes.ITEM_SALE_SUBTYPE_NORMALSALE;
            stItem.deptIndex = (byte)departman;
            // The unit price is in hundredths, and count is whole pieces because countPrecision is
            // 0.
            stItem.amount = (uint)SatisFiyat;
            stItem.currency = cCurrencyId;
            stItem.count = miktar;
            stItem.unitType = unitType;
            stItem.pluPriceIndex = 0;
            stItem.countPrecition = countPrecision;
            stItem.name = urunAdi;
            stItem.barcode = barkod;

            err = WinAPIs.FiscalPrinter_ItemSale(ref stItem, ref m_stTicket, TIMEOUT_DEFAULT);
            if (err != EGmpErrors.GMPErrNone)
                ErrorClass.HandleErrorCode(err);
            else
            {
                DisplayTransaction(m_stTicket, false);
                // HandleErrorCode is also called on success, after the ticket is logged.
                ErrorClass.HandleErrorCode(err);
            }
            return err;
        }
        private static int StartTicket(ETransactionFiscalType transactionFiscalType, TTicketType ticketType)
        {
            int err = EGmpErrors.GMPErrNone;
            ulong devHandle;
            devHandle = WinAPIs.FiscalPrinter_GetHandle();
            // A non-zero handle means a ticket is already open, so nothing is sent and success is
            // returned.
            if (devHandle == 0)
            {
                // The shared uniqueId is cleared only for non-sale transactions; sales keep it.
                if (transactionFiscalType != ETransactionFiscalType.TRANSACTION_FISCAL_TYPE_SALE)
                    Array.Clear(m_uniqueId, 0, m_uniqueId.Length);

                // CheckCihazStatus returns true after reloading or voiding a pending transaction,
                // and the header is then attempted again through recursion, whose result is returned.
                if (CheckCihazStatus())
                    return StartTicket(transactionFiscalType, ticketType);
                else
                {
                    err = WinAPIs.FiscalPrinter_TicketHeader(transactionFiscalType, ticketType, TIMEOUT_DEFAULT);
                }
            }
            // Any header failure closes the printer connection, so the next item starts again from
            // a zero handle.
            if (err != EGmpErrors.GMPErrNone)
            {
                ErrorClass.HandleErrorCode(err);
                WinAPIs.FiscalPrinter_Close(TIMEOUT_DEFAULT);
            }
            return err;
        }
        private static String GetPayment(ST_PAYMENT_REQUEST[] stPaymentRequest, int numberOfPayments)
        {
            string sonuc = "";
            int err;
            ST_TICKET m_stTicket = new ST_TICKET();

            string display = "";
            // Only the first request's type picks the call. Cash sends that single amount, while a
            // card sends the whole array with numberOfPayments. Voucher, other and unknown types
            // return an error before any device call.
            switch (stPaymentRequest[0].typeOfPayment)
            {
                case (uint)EPaymentTypes.PAYMENT_CASH_TL:
                case (uint)EPaymentTypes.PAYMENT_CASH_CURRENCY:
                    err = WinAPIs.FiscalPrinter_PaymentCash(stPaymentRequest[0].payAmount, stPaymentRequest[0].payAmountCurrencyCode, ref m_stTicket, TIMEOUT_DEFAULT);
                    break;
                case (uint)EPaymentTypes.PAYMENT_BANKING_CARD:
                    #region BANKING_CARD
                    err = WinAPIs.FiscalPrinter_PaymentBankingCard(stPaymentRequest, (ushort)numberOfPayments, ref m_stTicket, TIMEOUT_DEFAULT);
                    #endregion
                    break;
                case (uint)EPaymentTypes.PAYMENT_VOUCHER:
                case (uint)EPaymentTypes.PAYMENT_OTHER:
                default:
                    return "INGENICO@S@HATA@Tanımlanmamış Ödeme Tipi";

            }
            if (err == EGmpErrors.GMPErrNone)
            {
                // When the device leaves the receipt total at 0, the invoice amount is used
                // instead, both for the display and for the paid-in-full test below.
                if (m_stTicket.TotalReceiptAmount == 0)
                    m_stTicket.TotalReceiptAmount = m_stTicket.invoiceAmount;
                display += "TOPLAM : " + formatAmount(m_stTicket.TotalReceiptAmount, ECurrency.CURRENCY_TL);
                // Change is shown when the device reports any; otherwise the remaining amount is
                // shown as total minus paid, so 3750 and 2000 give 'KALAN : 17.50 TL'.
                if (m_stTicket.CashBackAmount != 0)
                    display += Environment.NewLine + "P.ÜSTÜ : " + formatAmount(m_stTicket.CashBackAmount, ECurrency.CURRENCY_TL);
                else
                    display += Environment.NewLine + "KALAN : " + formatAmount(m_stTicket.TotalReceiptAmount - m_stTicket.TotalReceiptPayment, ECurrency.CURRENCY_TL);

                if (stPaymentRequest[0].typeOfPayment == (uint)EPaymentTypes.PAYMENT_VOUCHER || stPaymentRequest[0].typeOfPayment == (uint)EPaymentTypes.PAYMENT_BANKING_CARD)
                {
                    // Card and voucher details come from the last recorded payment, at index
                    // totalNumberOfPayments - 1.
                    display += Environment.NewLine + m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.bankName;
                    display += Environment.NewLine + "ONAY KODU : " + System.Text.Encoding.Default.GetString(m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.authorizeCode);
                    display += Environment.NewLine + m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.stCard.pan + " / " + m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.stCard.expireDate;
                }

                Console.WriteLine("display = " + display);

                Console.WriteLine("m_stTicket.TotalReceiptPayment = " + m_stTicket.TotalReceiptPayment.ToString());
                Console.WriteLine("m_stTicket.TotalReceiptAmount = " + m_stTicket.TotalReceiptAmount.ToString());

                bool yazdirmaHatasi = false;
                // The receipt is finished only when it is paid in full. A partial payment skips
                // printing and leaves display filled, so the answer carries HATA with the totals
                // text even though err is success.
                if (m_stTicket.TotalReceiptPayment >= m_stTicket.TotalReceiptAmount)
                {
                    // Printing runs totals, pre-MF, user message and TMF in that order, each only
                    // after the previous step succeeded.
                    err = WinAPIs.FiscalPrinter_PrintTotalsAndPayments(TIMEOUT_DEFAULT);

                    if (err == EGmpErrors.GMPErrNone)
                        err = WinAPIs.FiscalPrinter_PrintBeforeMF(TIMEOUT_DEFAULT);

                    if (err == EGmpErrors.GMPErrNone)
                    {
                        Console.WriteLine("İşlem Yapılıyor");
                        ST_USER_MESSAGE[] stUserMessage = new ST_USER_MESSAGE[2];
                        // The message buffer is 49 bytes and len is the character count; only the
                        // first of the two array entries is sent.
                        stUserMessage[0].flag = 18;
                        var placeHolder = System.Text.Encoding.Default.GetBytes("Teşekkür Ederiz");
                        stUserMessage[0].message = new byte[49];
                        System.Array.Copy(placeHolder, stUserMessage[0].message, placeHolder.Length);
                        stUserMessage[0].len = (Byte)"Teşekkür Ederiz".Length;

                        // The user-message result is not checked, so err keeps the PrintBeforeMF
                        // result until PrintTMF sets it.
                        WinAPIs.FiscalPrinter_PrintUserMessage(stUserMessage, 1, ref m_stTicket, TIMEOUT_DEFAULT);

                        err = WinAPIs.FiscalPrinter_PrintTMF(TIMEOUT_DEFAULT);
                    }

                    if (err == EGmpErrors.GMPErrNone)
                    {
                        Array.Clear(m_uniqueId, 0, m_uniqueId.Length);

                        err = WinAPIs.FiscalPrinter_Close(TIMEOUT_DEFAULT);

                        // On success the answer body is FNo@ZNo@display, and display is then
                        // emptied so the final branch reports OK.
                        sonuc = m_stTicket.FNo.ToString() + "@" + m_stTicket.ZNo.ToString() + "@" + display;

                        display = "";
                    }
                    else
                        yazdirmaHatasi = true;
                }
                // On a print failure the error is not handled here. display stays filled, so the
                // answer is HATA with the totals text rather than the printer error.
                if (!yazdirmaHatasi)
                {
                    ErrorClass.HandleErrorCode(err);

                    DisplayTransaction(m_stTicket, false);
                }
            }
            else if (err == 2085)
            {

                // For result 2085 the ticket is only logged; display stays empty, so the answer is
                // the error message for err.
                DisplayTransaction(m_stTicket, false);
            }
            else if (err == 2086)
            {
                // For result 2086, card and voucher payments add the last payment's bank and
                // application error texts with their codes, and these become the HATA answer.
                DisplayTransaction(m_stTicket, false);
                if (stPaymentRequest[0].typeOfPayment == (uint)EPaymentTypes.PAYMENT_VOUCHER || stPaymentRequest[0].typeOfPayment == (uint)EPaymentTypes.PAYMENT_BANKING_CARD)
                {
                    display += Environment.NewLine + m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.ErrorMsg + "(" + m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.ErrorCode + ")";
                    display += Environment.NewLine + m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.AppErrorMsg + "(" + m_stTicket.stPayment[m_stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.AppErrorCode + ")";
                }
            }


            // Answer precedence: any display text wins, then a device error, then success with the
            // receipt numbers.
            if (display != "")
                sonuc = "INGENICO@S@HATA@" + display;
            else if (err != EGmpErrors.GMPErrNone)
                sonuc = "INGENICO@S@HATA@" + ErrorClass.DisplayErrorMessage(err);
            else
                sonuc = "INGENICO@S@OK@" + sonuc;


            return sonuc;
        }
        private static Boolean CheckCihazStatus()
        {
            byte[] uniqueId = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

            // A fresh local ID is passed to the start call. Only result 2080 leads to the operator
            // prompt; every other result, error or not, returns false, so StartTicket sends the
            // header.
            int err = WinAPIs.FiscalPrinter_Start_UniqueID(uniqueId, TIMEOUT_DEFAULT);
            if (err == 2080)
            {
                Console.WriteLine("ÖKC'de Tamamlanmamis Islem Var. Islemi IPTAL Etmek için IPTAL, Tekrar Yüklemek için Y değilne N ye basin Y/N");
                // Only an exact 'Y' reloads; any other line, including null at end of input, voids
                // the transaction. Both paths return true even when the reload or void failed, so
                // StartTicket checks the device again.
                String result = Console.ReadLine();
                if (result == "Y")
                {
                    YenidenYukle();
                    return true;
                }
                else
                {
                    IslemIptal();
                    return true;
                }
            }
            else
                return false;
        }
        private static void YenidenYukle()
        {
            int err = ReloadTransaction();
            if (err != EGmpErrors.GMPErrNone)
            {
                ErrorClass.HandleErrorCode(err);
            }
        }
        private static int ReloadTransaction()
        {
            Int32 err;

            ST_TICKET stResultTicket = new ST_TICKET();

            // GetTicket is repeated until one response holds every printer line, item and payment,
            // that is, until its totals no longer exceed its in-this counts. Any device error ends
            // the loop with that code.
            while (true)
            {
                err = WinAPIs.FiscalPrinter_GetTicket(ref stResultTicket, TIMEOUT_DEFAULT);
                if (err != EGmpErrors.GMPErrNone)
                {
                    return err;
                }

                if (stResultTicket.totalNumberOfPrinterLines > stResultTicket.numberOfPrinterLinesInThis ||
                 stResultTicket.totalNumberOfItems > stResultTicket.numberOfItemsInThis ||
                 stResultTicket.totalNumberOfPayments > stResultTicket.numberOfPaymentsInThis)
                    continue;
                else// we have all data 
                    break;
            }

            // The complete ticket is logged together with its item lines.
            DisplayTransaction(stResultTicket, true);

            return EGmpErrors.GMPErrNone;
        }
        private static void IslemIptal()
        {
            int err;

            ST_TICKET stResultTicket = new ST_TICKET();

            err = WinAPIs.FiscalPrinter_VoidAll(ref stResultTicket, TIMEOUT_DEFAULT);

            // On a void failure the connection is left open. Only a successful void is logged and
            // followed by Close, whose result is not checked.
            if (err != EGmpErrors.GMPErrNone)
            {
                ErrorClass.HandleErrorCode(err);
                return;
            }

            DisplayTransaction(stResultTicket, false);
            WinAPIs.FiscalPrinter_Close(TIMEOUT_DEFAULT);
        }
        private static void DisplayTransaction(ST_TICKET pTicket, Boolean itemDetail)
        {
            Console.WriteLine("FIS NO : " + pTicket.FNo + " Z NO : " + pTicket.ZNo);
            Console.WriteLine("TOPLAM : " + formatAmount(pTicket.TotalReceiptAmount, ECurrency.CURRENCY_TL));
            Console.WriteLine("ODENEN : " + formatAmount(pTicket.TotalReceiptPayment, ECurrency.CURRENCY_TL));
            if (itemDetail)
            {
                // Only the items and payments present in this response are printed, bounded by the
                // InThis counts.
                for (int i = 0; i < pTicket.numberOfItemsInThis; i++)
                {
                    ST_ITEM item = pTicket.SaleInfo[i];
                    Console.WriteLine("  " + item.name + " " + item.count + " x " + formatAmount(item.amount, (ECurrency)item.currency));
                }
            }
            for (int i = 0; i < pTicket.numberOfPaymentsInThis; i++)
            {
                ST_PAYMENT payment = pTicket.stPayment[i];
                Console.WriteLine("  ODEME " + (EPaymentTypes)payment.typeOfPayment + " " + formatAmount(payment.payAmount, (ECurrency)payment.payAmountCurrencyCode) + " " + payment.stBankPayment.bankName);
            }
        }
        private static string formatAmount(uint amount, ECurrency currency)
        {
            // Amounts are in hundredths: 3750 gives '37.50', and 5 gives '0.05' because D2 pads
            // the remainder.
            string strAmount = String.Format("{0}.{1:D2}", amount / 100, amount % 100);
            switch (currency)
            {
                case ECurrency.CURRENCY_NONE:
                    break;
                case ECurrency.CURRENCY_DOLAR:
                    strAmount += " $";
                    break;
                case ECurrency.CURRENCY_EU:
                    strAmount += " €";
                    break;
                case ECurrency.CURRENCY_TL:
                    strAmount += " TL";
                    break;
                default:
                    strAmount += " ?";
                    break;
            }
            return strAmount;
        }
        private static byte convertKdv(String kdvOrani)
        {
            // Maps the input tax code to a device tax index: '1' to 2, '2' to 3, and '3' or any
            // other text to 0.
            if (kdvOrani == "1")
                return 2;
            else if (kdvOrani == "2")
                return 3;
            else if (kdvOrani == "3")
                return 0;
            else
                return 0;
        }
        private static int DepartmanTanimla(string[] islemler)
        {
            int err = 0;
            int taxRatesCount = 0;// Number of Tax Rates could be read from device


            ST_TaxRate[] stTaxRates = new ST_TaxRate[8];

            int departmentsCount = 0;//Number of departments could be read from device
            ST_Department[] stDepartments = new ST_Department[12];
            int numberOfTaxRates = 0;
            int numberOfDepartments = 0;
            // Both reads must succeed before anything is written; a failure in either is handled
            // and its code returned.
            err = WinAPIs.FiscalPrinter_GetTaxRates(ref taxRatesCount, ref numberOfTaxRates, stTaxRates, 8);
            if (err != EGmpErrors.GMPErrNone)
            {
                ErrorClass.HandleErrorCode(err);
                return err;
            }
            err = WinAPIs.FiscalPrinter_GetDepartments(ref departmentsCount, ref numberOfDepartments, stDepartments, 12);
            if (err != EGmpErrors.GMPErrNone)
            {
                ErrorClass.HandleErrorCode(err);
                return err;
            }

            #region Departman Ayarlari
            // Valid entries overwrite slots from 0 upward in input order, and slots past the last
            // entry keep what the device returned, so all 12 slots are written back. The list can
            // fill at most 12 slots.
            Int32 currentDep = 0;

            foreach (string items in islemler)
            {
                string[] splitpart = items.Split('&');
                // Only entries with three '&' parts count: the first is the name, the second the
                // tax code, and the third is not read.
                if (splitpart.Length == 3)
                {
                    // New departments are in TL, sold by count, with price 0 and limit 99999999.
                    stDepartments[currentDep] = new ST_Department()
                    {
                        iCurrencyType = ECurrency.CURRENCY_TL,
                        iUnitType = EItemUnitTypes.ITEM_NUMBER,
                        szDeptName = splitpart[0],
                        u64Limit = 99999999,
                        u64Price = 0,
                        u8TaxIndex = convertKdv(splitpart[1]),
                    };
                    currentDep++;

                }
            }
            #endregion
            // The whole 12-slot array is sent along with the fixed string '0000'.
            err = WinAPIs.FiscalPrinter_SetDepartments(stDepartments, 12, "0000");

            return err;
        }
        private static int ZRaporuAl()
        {
            int err = EGmpErrors.GMPErrNone;

            ST_FunctionParameters functionParameters = new ST_FunctionParameters();
            FunctionFlags func = FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR;

            string supervisor = ingenicoInfo.Password;
            // The supervisor password from field 11 is copied into a 13-byte buffer, so it must
            // fit in 13 characters; Array.Copy takes the character count as the byte count.
            functionParameters.supervisor = new byte[13];
            Array.Copy(System.Text.Encoding.Default.GetBytes(supervisor), functionParameters.supervisor, supervisor.Length);

            // The Z report gets 120000 ms instead of the default 10000 ms.
            err = WinAPIs.FiscalPrinter_FunctionReports((int)func, ref functionParameters, 120000);//wait for 2 minutes

            return err;
        }
    }
}
