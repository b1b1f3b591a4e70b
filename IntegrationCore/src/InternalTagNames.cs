namespace IntegrationCore
{
    /// <summary>
    /// Tags of the messages exchanged with the register.
    ///
    /// Every message is a TLV: the tag (UtilGMP.HexToByteArray; each byte but the last is 0x80 or
    /// more, so UtilGMP.GetTag knows where it ends), the length (UtilGMP.AddLength: one byte up to
    /// 127, 0x81 LL up to 255, 0x82 LL LL above), then the value. A constructed (C) value is a row of
    /// TLVs in any order. Field types:
    ///   N(n)   number, n bytes of BCD (UtilGMP.GetNumberInTLV)
    ///   A(n,d) amount, n bytes of BCD holding the value times 10^d (UtilGMP.ConvertDecimalToBCD)
    ///   T      text in code page 1254, the length is the byte count
    ///   B      bytes as they are
    ///
    /// Requests built by FCRRequest: the outer tag, then SequenceNumberTag N(3), DateTag and TimeTag
    /// (UtilGMP.GetDateTimeInTLV: YY MM DD and HH MM SS in BCD), then HeadBlockTag for the messages
    /// that take a head block, then the body below.
    ///   HeadBlockTag C: MerchantCode N(4), TerminalCode N(4), CashierCode N(2), ProductVersion N(2),
    ///   SectionVersion N(2), VatGrpVersion N(2).
    /// Every reply carries the request's outer tag with ResponseCode N(2) first (an FcrError value,
    /// 0 is success), then the reply fields below.
    /// </summary>
    internal class InternalTagNames
    {
        #region Messages
        /// <summary>
        /// Request: SequenceNumberTag only. Reply: FiscalId, ZNo (last Z report), DocNo (last receipt
        /// of the day), SaleRefNumber (last sale), VatGrpVersion, SectionVersion, ProductVersion,
        /// then one BankInfoTag C (BankName T, AcquirerId) per bank application.
        /// </summary>
        internal const int FCRGetMessage = 0xDF01;

        /// <summary>
        /// Request (head block): SaleRefNumber; CashPayment, CardTotalPayment, FoodCheckPayment,
        /// WalletPayment, SubtotalDiscount, SubtotalSurcharge; FiscalId; a TransactionItemTag C
        /// (PluNo, SectionNo, Price, Quantity, Name) per item; a BankPaymentTag C (AcquirerId, Amount,
        /// Installment, BatchNo, StanNo, ProvisionNo) per bank payment; ExchangePayOldTag C
        /// (CurrencyId, Amount) when set; an ExchangePaymentTag C (CurrencyId, Amount) and an
        /// OtherPaymentTag C (PaymentId, Amount) per payment; a CustomMessageTag C (LineNo, Text) per
        /// message set; InvoiceBlockTag C (SsnNumber, InvoiceSerial, InvoiceNr) and ServiceBlockTag C
        /// (Amount, SerialNumber, FirmName) when set; CashierStatus, VoidOnPayFail, VoidOnPowerFail.
        /// Reply: SaleRefNumber, DocNo, ZNo.
        /// </summary>
        internal const int SaleRequest = 0xDF02;

        /// <summary>
        /// Request (head block): SaleRefNumber. Reply: the receipt of that sale: FiscalId, ZNo, DocNo,
        /// EruNo, DateTag and TimeTag, SaleAmount, VatAmount, the payment amounts of the sale request,
        /// ExchangePayOldTag when the sale had one, a BankPaymentTag C per card payment with CardNo T
        /// added, ExchangePaymentTag and OtherPaymentTag per payment.
        /// </summary>
        internal const int SaleResult = 0xDF03;

        /// <summary>
        /// Request (head block): ReportType N(1) (0 Z detail, 1 X report, 2 Z report), ZNo. Reply:
        /// ZBlockTag C with the figures of the day reported (the open day for X, the day just closed
        /// for Z, day ZNo for a detail): ZNo, DocNo (last receipt), EruNo, DateTag and TimeTag, the
        /// Z... tags below, CashPayment, CardTotalPayment, a ZCashierTotal per cashier, a
        /// ZExchangeTag C (Name, ZExchangeInCash, Amount) per currency, a ZSectionTag C (Name,
        /// Quantity, ZSectionTotal) per section and a ZVatTag C (VatGroupNo, VatRate, ZVatAmount,
        /// ZVatTotal) per VAT group.
        /// </summary>
        internal const int XZReport = 0xDF04;

        /// <summary>
        /// Request (head block): BlockNumber, BlockCount, the ProductTag C (PluNo, SectionNo,
        /// SubCategory, Price, Stock, Barcode, Name) of this block's products (25 at most), then in
        /// every block the SectionTag C (SectionNo, VatGroupNo, Price, Limit, Name), VatGroupTag C
        /// (VatGroupNo, VatRate), ReceiptHeaderTag C (LineNo, Text), CashierTag C (CashierId, Name,
        /// Password), ExchangeTag C (CurrencyId, Name, ExchangeRate), OtherPayTypeTag C (PaymentId,
        /// Name) rows, OtherSettingsTag C (ReceiptLimit, PrinterQuality, DefaultDiscount,
        /// DefaultSurcharge, StockControl) when set, PluNameConstant and SectionName11. With
        /// PluNameConstant product names are 20 bytes, with SectionName11 section names 11 bytes,
        /// padded with zero bytes. The register keeps the settings once the last block arrives.
        /// Reply: nothing more.
        /// </summary>
        internal const int SettingsDownload = 0xDF05;

        /// <summary>
        /// Request: CashierId, Password (cashier 0 with an empty password logs out). Reply: nothing
        /// more.
        /// </summary>
        internal const int CashierOps = 0xDF06;

        /// <summary>
        /// Request: a SlipLineTag C (LineStyle, Text) per line. Reply: nothing more.
        /// </summary>
        internal const int SlipMessage = 0xDF07;

        /// <summary>
        /// Request: SettingType N(1), a bit set: 1 products, 2 sections, 4 VAT groups, 8 receipt
        /// headers, 16 cashiers, 32 currencies, 64 other payment types. Reply: nothing more.
        /// </summary>
        internal const int RemoveSettings = 0xDF08;

        /// <summary>
        /// Request: BlockNumber, BlockCount, BitmapData B (block BlockNumber of the file, 1024 bytes
        /// at most). Reply: nothing more.
        /// </summary>
        internal const int SendBitmap = 0xDF09;

        /// <summary>
        /// Request: ZNo. Sent as bulk data; the reply is the transaction file itself, text in code
        /// page 1254, one line per receipt of that Z number.
        /// </summary>
        internal const int TranFileRequest = 0xDF0A;

        /// <summary>
        /// Request: OperationType N(1), AcquirerId, BatchNo, StanNo, ReferenceNr T. Reply: nothing
        /// more.
        /// </summary>
        internal const int BankOperations = 0xDF0B;

        /// <summary>
        /// Request: LockKeyboard B(2) inside, 00 FF locks and 00 00 unlocks. No sequence number.
        /// Reply: ResponseCode.
        /// </summary>
        internal const int DisplayMessage = 0xDF0C;
        internal const int LockKeyboard = 0xDF0D;

        /// <summary>
        /// Sent as bulk data with no length: the tag, the product version N(3), then ProductTag C
        /// rows up to the end of the data. Reply: ResponseCode.
        /// </summary>
        internal const int BulkProductData = 0xDF0E;

        /// <summary>
        /// Sent by the native library when pairing: TerminalSerial T. Reply: ResponseCode, FiscalId.
        /// </summary>
        internal const int PairDevice = 0xDF0F;
        #endregion

        #region Common fields
        internal const int SequenceNumberTag = 0x01;    // N(3)
        internal const int DateTag = 0x02;              // YY MM DD
        internal const int TimeTag = 0x03;              // HH MM SS
        internal const int HeadBlockTag = 0x04;         // C
        internal const int MerchantCode = 0x05;         // N(4)
        internal const int TerminalCode = 0x06;         // N(4)
        internal const int CashierCode = 0x07;          // N(2)
        internal const int ProductVersion = 0x08;       // N(2)
        internal const int SectionVersion = 0x09;       // N(2)
        internal const int VatGrpVersion = 0x0A;        // N(2)
        internal const int ResponseCode = 0x0B;         // N(2)
        internal const int FiscalId = 0x0C;             // T
        internal const int ZNo = 0x0D;                  // N(2)
        internal const int DocNo = 0x0E;                // N(2)
        internal const int SaleRefNumber = 0x0F;        // N(4)
        internal const int BankInfoTag = 0x10;          // C
        internal const int BankName = 0x11;             // T
        internal const int AcquirerId = 0x12;           // N(2)
        internal const int Name = 0x1E;                 // T
        internal const int Text = 0x2D;                 // T
        internal const int LineNo = 0x2C;               // N(1)
        internal const int TerminalSerial = 0x5D;       // T
        #endregion

        #region Sale
        internal const int CashPayment = 0x13;          // A(6,2)
        internal const int CardTotalPayment = 0x14;     // A(6,2)
        internal const int FoodCheckPayment = 0x15;     // A(6,2)
        internal const int WalletPayment = 0x16;        // A(6,2)
        internal const int SubtotalDiscount = 0x17;     // A(6,2)
        internal const int SubtotalSurcharge = 0x18;    // A(6,2)
        internal const int TransactionItemTag = 0x19;   // C
        internal const int PluNo = 0x1A;                // N(3)
        internal const int SectionNo = 0x1B;            // N(1)
        internal const int Price = 0x1C;                // A(6,2)
        internal const int Quantity = 0x1D;             // A(6,3)
        internal const int BankPaymentTag = 0x1F;       // C
        internal const int Amount = 0x20;               // A(6,2)
        internal const int Installment = 0x21;          // N(1)
        internal const int BatchNo = 0x22;              // N(3)
        internal const int StanNo = 0x23;               // N(3)
        internal const int ProvisionNo = 0x24;          // N(3)
        internal const int CardNo = 0x25;               // T
        internal const int ExchangePaymentTag = 0x26;   // C
        internal const int CurrencyId = 0x27;           // N(1)
        internal const int ExchangePayOldTag = 0x28;    // C
        internal const int OtherPaymentTag = 0x29;      // C
        internal const int PaymentId = 0x2A;            // N(1)
        internal const int CustomMessageTag = 0x2B;     // C
        internal const int InvoiceBlockTag = 0x2E;      // C
        internal const int SsnNumber = 0x2F;            // T
        internal const int InvoiceSerial = 0x30;        // T
        internal const int InvoiceNr = 0x31;            // T
        internal const int ServiceBlockTag = 0x32;      // C
        internal const int SerialNumber = 0x33;         // T
        internal const int FirmName = 0x34;             // T
        internal const int CashierStatus = 0x35;        // N(1), ActivePassive
        internal const int VoidOnPayFail = 0x36;        // N(1), ActivePassive
        internal const int VoidOnPowerFail = 0x37;      // N(1), ActivePassive
        internal const int SaleAmount = 0x38;           // A(6,2)
        internal const int VatAmount = 0x39;            // A(6,2)
        internal const int EruNo = 0x3A;                // N(2)
        #endregion

        #region Reports
        internal const int ReportType = 0x3B;           // N(1)
        internal const int ZBlockTag = 0x3C;            // C
        internal const int ZAllSaleAmount = 0xDF20;     // A(6,2)
        internal const int ZCashInDrawer = 0xDF21;      // A(6,2)
        internal const int ZCreditPayment = 0xDF22;     // A(6,2)
        internal const int ZDailyTotal = 0xDF23;        // A(6,2)
        internal const int ZDailyVat = 0xDF24;          // A(6,2)
        internal const int ZGrossTotal = 0xDF25;        // A(6,2)
        internal const int ZGrossVat = 0xDF26;          // A(6,2)
        internal const int ZCorrectEntry = 0xDF27;      // N(3)
        internal const int ZCorrectTotal = 0xDF28;      // A(6,2)
        internal const int ZDiscountEntry = 0xDF29;     // N(3)
        internal const int ZDiscountTotal = 0xDF2A;     // A(6,2)
        internal const int ZSurchargeEntry = 0xDF2B;    // N(3)
        internal const int ZSurchargeTotal = 0xDF2C;    // A(6,2)
        internal const int ZDrawerOpenEntry = 0xDF2D;   // N(3)
        internal const int ZFiscalReceiptEntry = 0xDF2E;    // N(3)
        internal const int ZNonFiscalReceiptEntry = 0xDF2F; // N(3)
        internal const int ZValidSaleReceiptEntry = 0xDF30; // N(3)
        internal const int ZInvoiceEntry = 0xDF31;      // N(3)
        internal const int ZInvoiceTotal = 0xDF32;      // A(6,2)
        internal const int ZServiceIntCnt = 0xDF33;     // N(3)
        internal const int ZVoidAllRcptEntry = 0xDF34;  // N(3)
        internal const int ZVoidItemEntry = 0xDF35;     // N(3)
        internal const int ZVoidItemTotal = 0xDF36;     // A(6,2)
        internal const int ZVoidReportEntry = 0xDF37;   // N(3)
        internal const int ZVoidSaleRcptEntry = 0xDF38; // N(3)
        internal const int ZVoidSaleRcptTotal = 0xDF39; // A(6,2)
        internal const int ZCashierTotal = 0xDF3A;      // A(6,2), one per cashier
        internal const int ZExchangeTag = 0xDF3B;       // C
        internal const int ZExchangeInCash = 0xDF3C;    // A(6,2)
        internal const int ZSectionTag = 0xDF3D;        // C
        internal const int ZSectionTotal = 0xDF3E;      // A(6,2)
        internal const int ZVatTag = 0xDF3F;            // C
        internal const int ZVatAmount = 0xDF40;         // A(6,2)
        internal const int ZVatTotal = 0xDF41;          // A(6,2)
        #endregion

        #region Settings and other requests
        internal const int BlockNumber = 0x3D;          // N(2)
        internal const int BlockCount = 0x3E;           // N(2)
        internal const int ProductTag = 0x3F;           // C
        internal const int SubCategory = 0x40;          // N(1)
        internal const int Stock = 0x41;                // A(6,3)
        internal const int Barcode = 0x42;              // T
        internal const int SectionTag = 0x43;           // C
        internal const int VatGroupNo = 0x44;           // N(1)
        internal const int Limit = 0x45;               // A(6,2)
        internal const int VatGroupTag = 0x46;          // C
        internal const int VatRate = 0x47;              // N(1)
        internal const int ReceiptHeaderTag = 0x48;     // C
        internal const int CashierTag = 0x49;           // C
        internal const int CashierId = 0x4A;            // N(1)
        internal const int Password = 0x4B;             // T
        internal const int ExchangeTag = 0x4C;          // C
        internal const int ExchangeRate = 0x4D;         // A(6,4)
        internal const int OtherPayTypeTag = 0x4E;      // C
        internal const int OtherSettingsTag = 0x4F;     // C
        internal const int ReceiptLimit = 0x50;         // A(6,2)
        internal const int PrinterQuality = 0x51;       // N(1)
        internal const int DefaultDiscount = 0x52;      // N(1)
        internal const int DefaultSurcharge = 0x53;     // N(1)
        internal const int StockControl = 0x54;         // N(1), 1 on
        internal const int PluNameConstant = 0x55;      // N(1), 1 on
        internal const int SectionName11 = 0x56;        // N(1), 1 on
        internal const int SlipLineTag = 0x57;          // C
        internal const int LineStyle = 0x58;            // N(1)
        internal const int SettingType = 0x59;          // N(1)
        internal const int BitmapData = 0x5A;           // B
        internal const int OperationType = 0x5B;        // N(1)
        internal const int ReferenceNr = 0x5C;          // T
        #endregion
    }
}
