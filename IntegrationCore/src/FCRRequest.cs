/*
 * Turns sale, report, settings, cashier, slip, bitmap, transaction-file and bank-operation data
 * into nested TLV byte lists for the register. Each Prepare method gathers its fields into a body
 * list and wraps every grouped or repeated record in its own tag. It then passes the body to
 * GetMessage, which puts the sequence number, date and time first, adds the head block for some
 * messages, and wraps everything in the message tag. Sequence and SystemDate are instance state
 * read at that moment, so a caller sets them before each Prepare call. Numbers, amounts and text
 * are encoded through UtilGMP helpers.
 */
using System.Collections.Generic;

namespace IntegrationCore
{
    /// <summary>
    /// Builds the request messages; the layout of each is written beside its tag in InternalTagNames.
    /// </summary>
    internal class FCRRequest
    {
        /// <summary>
        /// Set through CoreApi.SetOldCrSale; applies to every request built afterwards.
        /// </summary>
        internal static bool OldCrSaleMode = false;

        /// <summary>
        /// Block size that PrepareSettingsRequest passes to GetProductBlock, so settings block 1
        /// carries products 0 to 24, block 2 products 25 to 49, and so on; the other settings lists
        /// are not split by it.
        /// </summary>
        internal const int PRODUCTS_PER_BLOCK = 25;
        /// <summary>
        /// Length given to UtilGMP.AdjustText for product names when PluNameConstant is set.
        /// </summary>
        private const int OLD_PLU_NAME_LENGTH = 20;
        /// <summary>
        /// Length given to UtilGMP.AdjustText for section names when SectionName11 is set.
        /// </summary>
        private const int OLD_SECTION_NAME_LENGTH = 11;

        /// <summary>
        /// Written into every message by GetMessage and never changed by this class, so successive
        /// messages carry the same number until the caller sets Sequence again.
        /// </summary>
        private int sequence;
        /// <summary>
        /// Supplies the date and time fields of every message; like sequence, it is read when
        /// GetMessage runs, not when it is set.
        /// </summary>
        private System.DateTime systemDate;

        internal int Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        internal System.DateTime SystemDate
        {
            get { return systemDate; }
            set { systemDate = value; }
        }

        /// <summary>
        /// Writes, in this order: the reference number, six payment and subtotal amounts and the
        /// fiscal id; one tagged record per transaction item and bank payment; the optional
        /// ExchangePayOld; exchange and other payments; custom messages; the optional invoice and
        /// service blocks; then three flags. SaleBlock and its lists are expected to be present,
        /// and an empty list adds no records.
        /// </summary>
        internal List<byte> PrepareSaleRequest(SaleData saleData)
        {
            SaleDetails sale = saleData.SaleBlock;
            List<byte> body = new List<byte>();

            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SaleRefNumber, 4, saleData.RefNumber));
            body.AddRange(GetAmountInTLV(InternalTagNames.CashPayment, sale.CashPayment, 2));
            body.AddRange(GetAmountInTLV(InternalTagNames.CardTotalPayment, sale.CardTotalPayment, 2));
            body.AddRange(GetAmountInTLV(InternalTagNames.FoodCheckPayment, sale.FoodCheckPayment, 2));
            body.AddRange(GetAmountInTLV(InternalTagNames.WalletPayment, sale.WalletPayment, 2));
            body.AddRange(GetAmountInTLV(InternalTagNames.SubtotalDiscount, sale.SubtotalDiscount, 2));
            body.AddRange(GetAmountInTLV(InternalTagNames.SubtotalSurcharge, sale.SubtotalSurcharge, 2));
            body.AddRange(GetText(InternalTagNames.FiscalId, sale.FiscalId));

            // Each item becomes one TransactionItemTag record with PLU number, section, price,
            // quantity and name, written in list order.
            foreach (TransactionItem item in sale.TransactionItems)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.PluNo, 3, item.PluNo));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SectionNo, 1, item.Section));
                data.AddRange(GetAmountInTLV(InternalTagNames.Price, item.Price, 2));
                // Quantity is encoded with three decimal places, unlike the two used for the price
                // above and for every payment amount.
                data.AddRange(GetAmountInTLV(InternalTagNames.Quantity, item.Quantity, 3));
                data.AddRange(GetText(InternalTagNames.Name, item.Name));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.TransactionItemTag, data));
            }

            foreach (BankPayment payment in sale.BankPayments)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.AcquirerId, 2, payment.AcquirerId));
                data.AddRange(GetAmountInTLV(InternalTagNames.Amount, payment.Amount, 2));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.Installment, 1, payment.Installment));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.BatchNo, 3, payment.BatchNo));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.StanNo, 3, payment.StanNo));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.ProvisionNo, 3, payment.ProvisionNo));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.BankPaymentTag, data));
            }

            // ExchangePayOld is written only when set, under its own tag and before the
            // ExchangePayments records; both use the layout built by GetExchangePayment.
            if (sale.ExchangePayOld != null)
            {
                body.AddRange(GetExchangePayment(InternalTagNames.ExchangePayOldTag, sale.ExchangePayOld));
            }

            foreach (ExchangePayment payment in sale.ExchangePayments)
            {
                body.AddRange(GetExchangePayment(InternalTagNames.ExchangePaymentTag, payment));
            }

            foreach (OtherPayment payment in sale.OtherPayments)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.PaymentId, 1, payment.Id));
                data.AddRange(GetAmountInTLV(InternalTagNames.Amount, payment.Amount, 2));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.OtherPaymentTag, data));
            }

            for (int i = 0; i < saleData.CustomMessages.Length; i++)
            {
                if (saleData.CustomMessages[i] != null)
                {
                    List<byte> data = new List<byte>();
                    data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.LineNo, 1, i + 1));
                    data.AddRange(GetText(InternalTagNames.Text, saleData.CustomMessages[i]));
                    body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.CustomMessageTag, data));
                }
            }

            // The invoice and service blocks are optional and are written only when their objects
            // are set.
            if (saleData.InvoiceBlock != null)
            {
                List<byte> data = new List<byte>();
                data.AddRange(GetText(InternalTagNames.SsnNumber, saleData.InvoiceBlock.SsnNumber));
                data.AddRange(GetText(InternalTagNames.InvoiceSerial, saleData.InvoiceBlock.InvoiceSerial));
                data.AddRange(GetText(InternalTagNames.InvoiceNr, saleData.InvoiceBlock.InvoiceNr));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.InvoiceBlockTag, data));
            }

            if (saleData.ServiceBlock != null)
            {
                List<byte> data = new List<byte>();
                data.AddRange(GetAmountInTLV(InternalTagNames.Amount, saleData.ServiceBlock.TransferringAmount, 2));
                data.AddRange(GetText(InternalTagNames.SerialNumber, saleData.ServiceBlock.SerialNumber));
                data.AddRange(GetText(InternalTagNames.FirmName, saleData.ServiceBlock.FirmName));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.ServiceBlockTag, data));
            }

            // The three status values are enums cast to int and written with width 1, so their
            // numeric enum values are what is sent.
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.CashierStatus, 1, (int)saleData.CashierStatus));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.VoidOnPayFail, 1, (int)saleData.VoidOnPayFail));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.VoidOnPowerFail, 1, (int)saleData.VoidOnPowerFail));

            return GetMessage(InternalTagNames.SaleRequest, saleData.HeadItems, body);
        }

        /// <summary>
        /// Result message for a sale: only the reference number in the body, with the head block
        /// attached.
        /// </summary>
        internal List<byte> PrepareSaleResult(HeadBlock headItems, int refNumber)
        {
            List<byte> body = UtilGMP.GetNumberInTLV(InternalTagNames.SaleRefNumber, 4, refNumber);

            return GetMessage(InternalTagNames.SaleResult, headItems, body);
        }

        /// <summary>
        /// reportType and zNumber are passed straight through; their ranges are not checked here.
        /// </summary>
        internal List<byte> PrepareXZReport(HeadBlock headItems, int reportType, int zNumber)
        {
            List<byte> body = new List<byte>();
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.ReportType, 1, reportType));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.ZNo, 2, zNumber));

            return GetMessage(InternalTagNames.XZReport, headItems, body);
        }

        /// <summary>
        /// Builds one block of a settings download. Only products are split into blocks; sections,
        /// VAT groups, receipt headers, cashiers, currencies and other payment types are written in
        /// full in every block, so a download of several blocks repeats them. The two name-length
        /// flags are written at the end of each block.
        /// </summary>
        internal List<byte> PrepareSettingsRequest(SettingData settingData)
        {
            List<byte> body = new List<byte>();
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.BlockNumber, 2, settingData.BlockNumber));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.BlockCount, 2, settingData.BlockCount));
            // PluNameConstant also acts as the name switch for products: when true, each product
            // name passes through UtilGMP.AdjustText with OLD_PLU_NAME_LENGTH.
            body.AddRange(GetProductBlock(settingData.Products, settingData.BlockNumber, PRODUCTS_PER_BLOCK, settingData.PluNameConstant));

            foreach (CrSection section in settingData.Sections)
            {
                string name = section.Name;
                // With SectionName11 set, only the local copy of the name is passed through
                // AdjustText with length 11; the section object itself is left as it is.
                if (settingData.SectionName11)
                {
                    name = UtilGMP.AdjustText(name, OLD_SECTION_NAME_LENGTH);
                }

                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SectionNo, 1, section.SectionId));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.VatGroupNo, 1, section.VatGroup));
                data.AddRange(GetAmountInTLV(InternalTagNames.Price, section.Price, 2));
                data.AddRange(GetAmountInTLV(InternalTagNames.Limit, section.Limit, 2));
                data.AddRange(GetText(InternalTagNames.Name, name));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.SectionTag, data));
            }

            foreach (CrVatGroup vatGroup in settingData.VatGroups)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.VatGroupNo, 1, vatGroup.No));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.VatRate, 1, vatGroup.VatRate));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.VatGroupTag, data));
            }

            foreach (CrReceiptHeader header in settingData.ReceipHeaders)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.LineNo, 1, header.LineNo));
                data.AddRange(GetText(InternalTagNames.Text, header.LineText));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.ReceiptHeaderTag, data));
            }

            foreach (CrCashier cashier in settingData.Cashiers)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.CashierId, 1, cashier.Id));
                data.AddRange(GetText(InternalTagNames.Name, cashier.Name));
                data.AddRange(GetText(InternalTagNames.Password, cashier.Password));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.CashierTag, data));
            }

            foreach (CrExchange exchange in settingData.Exchanges)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.CurrencyId, 1, exchange.Id));
                data.AddRange(GetText(InternalTagNames.Name, exchange.Name));
                // Exchange rates keep four decimal places, while prices and limits keep two.
                data.AddRange(GetAmountInTLV(InternalTagNames.ExchangeRate, exchange.Rate, 4));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.ExchangeTag, data));
            }

            foreach (CrOtherPayType payType in settingData.OtherPayTypes)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.PaymentId, 1, payType.Id));
                data.AddRange(GetText(InternalTagNames.Name, payType.Name));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.OtherPayTypeTag, data));
            }

            CROtherSettings other = settingData.OtherSettings;
            // Other settings form an optional block, and StockControl's bool is written as 1 or 0.
            if (other != null)
            {
                List<byte> data = new List<byte>();
                data.AddRange(GetAmountInTLV(InternalTagNames.ReceiptLimit, other.ReceiptLimit, 2));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.PrinterQuality, 1, other.PrinterQuality));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.DefaultDiscount, 1, other.DefaultDiscount));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.DefaultSurcharge, 1, other.DefaultSurcharge));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.StockControl, 1, other.StockControl ? 1 : 0));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.OtherSettingsTag, data));
            }

            // Both flags are written as 1 or 0 after all the records, matching the name handling
            // applied above.
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.PluNameConstant, 1, settingData.PluNameConstant ? 1 : 0));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SectionName11, 1, settingData.SectionName11 ? 1 : 0));

            return GetMessage(InternalTagNames.SettingsDownload, settingData.HeadItems, body);
        }

        /// <summary>
        /// The products of block blockNr (from 1) when the list is cut into blocks of blockSize.
        /// </summary>
        internal List<byte> GetProductBlock(List<CrProduct> products, int blockNr, int blockSize, bool oldGmpMode)
        {
            List<byte> block = new List<byte>();

            // Walks indices (blockNr - 1) * blockSize up to blockNr * blockSize - 1 and stops
            // early at the end of the list. With 30 products and blockSize 25, block 2 covers
            // indices 25 to 29, which is five products, and block 3 gives an empty list.
            for (int i = (blockNr - 1) * blockSize; i < products.Count && i < blockNr * blockSize; i++)
            {
                CrProduct product = products[i];
                string name = product.ProductName;
                // oldGmpMode only changes the name, which goes through AdjustText with
                // OLD_PLU_NAME_LENGTH; the other fields are written unchanged.
                if (oldGmpMode)
                {
                    name = UtilGMP.AdjustText(name, OLD_PLU_NAME_LENGTH);
                }

                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.PluNo, 3, product.PluNo));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SectionNo, 1, product.Section));
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SubCategory, 1, product.SubCategory));
                data.AddRange(GetAmountInTLV(InternalTagNames.Price, product.Price, 2));
                // Stock uses three decimal places, like sale quantities.
                data.AddRange(GetAmountInTLV(InternalTagNames.Stock, product.Stock, 3));
                data.AddRange(GetText(InternalTagNames.Barcode, product.Barcode));
                data.AddRange(GetText(InternalTagNames.Name, name));
                block.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.ProductTag, data));
            }

            return block;
        }

        /// <summary>
        /// Cashier message holding only the id and the password; it carries no head block.
        /// </summary>
        internal List<byte> PrepareCashierOps(int userId, string password)
        {
            List<byte> body = new List<byte>();
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.CashierId, 1, userId));
            body.AddRange(GetText(InternalTagNames.Password, password));

            return GetMessage(InternalTagNames.CashierOps, null, body);
        }

        /// <summary>
        /// Each slip line becomes one record holding its style enum value and its text, in list
        /// order; the message carries no head block.
        /// </summary>
        internal List<byte> PrepareSlipMessage(SlipInfo slipInfo)
        {
            List<byte> body = new List<byte>();

            foreach (SlipLine line in slipInfo.Lines)
            {
                List<byte> data = new List<byte>();
                data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.LineStyle, 1, (int)line.TextStyle));
                data.AddRange(GetText(InternalTagNames.Text, line.LineText));
                body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.SlipLineTag, data));
            }

            return GetMessage(InternalTagNames.SlipMessage, null, body);
        }

        /// <summary>
        /// setValue is written as the single SettingType field; which settings it selects is not
        /// interpreted here.
        /// </summary>
        internal List<byte> PrepareRemoveSettings(int setValue)
        {
            return GetMessage(InternalTagNames.RemoveSettings, null, UtilGMP.GetNumberInTLV(InternalTagNames.SettingType, 1, setValue));
        }

        /// <summary>
        /// Carries block blockNr (from 1) of the file, 1024 bytes or what is left of the file.
        /// </summary>
        internal List<byte> PrepareSendBitmap(int blockNr, int blockTotalCount, byte[] fileData)
        {
            // Byte offset of the requested block: block 1 starts at 0 and block 3 at 2048.
            int offset = (blockNr - 1) * 1024;
            // The length is clamped to the bytes left and never goes below zero. For a 2500-byte
            // file, block 3 takes min(1024, 452) = 452 bytes, and block 4 gives max(0, -572) = 0,
            // so a block past the end asks GetBytesFromOffset for zero bytes.
            int length = System.Math.Max(0, System.Math.Min(1024, fileData.Length - offset));

            List<byte> body = new List<byte>();
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.BlockNumber, 2, blockNr));
            // blockTotalCount is sent as given and is not checked against the file size.
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.BlockCount, 2, blockTotalCount));
            body.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.BitmapData, new List<byte>(UtilGMP.GetBytesFromOffset(fileData, offset, length))));

            return GetMessage(InternalTagNames.SendBitmap, null, body);
        }

        /// <summary>
        /// Asks for the transaction file of one Z number; the message carries no head block.
        /// </summary>
        internal List<byte> PrepareTranFileRequest(int zNumber)
        {
            return GetMessage(InternalTagNames.TranFileRequest, null, UtilGMP.GetNumberInTLV(InternalTagNames.ZNo, 2, zNumber));
        }

        /// <summary>
        /// Bank operation fields are written in fixed order, and ReferenceNr goes through GetText,
        /// so a null is sent as empty text.
        /// </summary>
        internal List<byte> PrepareSendBankOperations(BankOperation bankOperation)
        {
            List<byte> body = new List<byte>();
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.OperationType, 1, bankOperation.OperationType));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.AcquirerId, 2, bankOperation.AcquirerId));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.BatchNo, 3, bankOperation.BatchNo));
            body.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.StanNo, 3, bankOperation.StanNo));
            body.AddRange(GetText(InternalTagNames.ReferenceNr, bankOperation.ReferenceNr));

            return GetMessage(InternalTagNames.BankOperations, null, body);
        }

        /// <summary>
        /// Outer tag, sequence number, date and time, the head block when given, then the body.
        /// </summary>
        private List<byte> GetMessage(int tag, HeadBlock headItems, List<byte> body)
        {
            // The sequence number and the date and time always come first, read from the instance
            // fields at this moment.
            List<byte> data = new List<byte>();
            data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SequenceNumberTag, 3, sequence));
            data.AddRange(UtilGMP.GetDateTimeInTLV(systemDate, InternalTagNames.DateTag, InternalTagNames.TimeTag));

            // Callers that pass null get no head block: the cashier, slip, remove-settings,
            // bitmap, transaction-file and bank-operation messages.
            if (headItems != null)
            {
                List<byte> head = new List<byte>();
                head.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.MerchantCode, 4, headItems.MerchantCode));
                head.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.TerminalCode, 4, headItems.TerminalCode));
                head.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.CashierCode, 2, headItems.CashierCode));
                head.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.ProductVersion, 2, headItems.ProductVersion));
                head.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.SectionVersion, 2, headItems.SectionVersion));
                head.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.VatGrpVersion, 2, headItems.VatGrpVersion));
                data.AddRange(UtilGMP.GetDataInTLV(InternalTagNames.HeadBlockTag, head));
            }

            // The body is appended after the header fields, and the whole content is wrapped once
            // in the message tag, so the outer length covers both header and body.
            data.AddRange(body);
            return UtilGMP.GetDataInTLV(tag, data);
        }

        /// <summary>
        /// Every amount goes through ConvertDecimalToBCD with its own decimal count and the fixed
        /// argument 6, and is then wrapped in its tag.
        /// </summary>
        private static List<byte> GetAmountInTLV(int tag, decimal value, int decimalCount)
        {
            return UtilGMP.GetDataInTLV(tag, new List<byte>(UtilGMP.ConvertDecimalToBCD(value, decimalCount, 6)));
        }

        private static List<byte> GetText(int tag, string text)
        {
            // Null text becomes empty, so an optional string still produces its tag.
            text = text ?? "";
            // The length is the byte count in UtilGMP.DefaultEncoding, which can differ from
            // text.Length when a character takes more than one byte.
            return UtilGMP.GetTextInTLV(tag, UtilGMP.DefaultEncoding.GetByteCount(text), text);
        }

        /// <summary>
        /// Shared by the ExchangePayOld and ExchangePayments records: a currency id and a
        /// two-decimal amount under the caller's tag.
        /// </summary>
        private static List<byte> GetExchangePayment(int tag, ExchangePayment payment)
        {
            List<byte> data = new List<byte>();
            data.AddRange(UtilGMP.GetNumberInTLV(InternalTagNames.CurrencyId, 1, payment.CurrencyId));
            data.AddRange(GetAmountInTLV(InternalTagNames.Amount, payment.Amount, 2));
            return UtilGMP.GetDataInTLV(tag, data);
        }
    }
}
