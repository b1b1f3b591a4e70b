/*
 * Decodes the register's reply bytes into result objects or a bare error code. Every Parse method
 * calls ReadReply, which checks the outer tag against the expected message and checks that the
 * stated length fits within dataLength. It then walks the fields with ReadFields, keeping the
 * ResponseCode field itself and passing every other field to a FieldReader callback. Nested blocks
 * such as bank payments, exchange payments or Z report rows are read by calling ReadFields again
 * on the block's own byte range. Malformed data, including an exception inside a callback, stops
 * the walk and gives InvalidMessagePacket; fields with unknown tags are ignored.
 */
namespace IntegrationCore
{
    /// <summary>
    /// Reads the register's replies; the layout of each is written beside its tag in
    /// InternalTagNames. A reply that cannot be read gives InvalidMessagePacket.
    /// </summary>
    internal class FCRResponse
    {
        /// <summary>
        /// Callback for one field: its tag, the whole reply buffer, the offset where its value
        /// starts and the value's length. Readers work on offsets into the shared buffer, not on a
        /// copy.
        /// </summary>
        private delegate void FieldReader(int tag, byte[] data, int index, int length);

        /// <summary>
        /// Fills a FiscalReference from a reply under the FCRGetMessage tag and returns it only
        /// when the response code is None. Any other code, or a reply that cannot be read, gives
        /// null even if some fields were already filled.
        /// </summary>
        internal FiscalReference ParseFiscalReference(byte[] data, int dataLength)
        {
            FiscalReference reference = new FiscalReference();

            FcrError error = ReadReply(data, dataLength, InternalTagNames.FCRGetMessage, (tag, d, i, l) =>
            {
                switch (tag)
                {
                    case InternalTagNames.FiscalId: reference.FiscalId = GetText(d, i, l); break;
                    case InternalTagNames.ZNo: reference.LastZNo = UtilGMP.ConvertBcdToInt(d, i, l); break;
                    case InternalTagNames.DocNo: reference.LastDocNo = UtilGMP.ConvertBcdToInt(d, i, l); break;
                    case InternalTagNames.SaleRefNumber: reference.SaleReferenceNr = UtilGMP.ConvertBcdToInt(d, i, l); break;
                    case InternalTagNames.VatGrpVersion: reference.VatGrpVersion = UtilGMP.ConvertBcdToInt(d, i, l); break;
                    case InternalTagNames.SectionVersion: reference.SectionVersion = UtilGMP.ConvertBcdToInt(d, i, l); break;
                    case InternalTagNames.ProductVersion: reference.ProductVersion = UtilGMP.ConvertBcdToInt(d, i, l); break;
                    // Each BankInfoTag block adds one BankInfo, read from the block's own
                    // sub-range; a sub-field that is missing is simply not set.
                    case InternalTagNames.BankInfoTag:
                        BankInfo bank = new BankInfo();
                        ReadFields(d, i, i + l, (t, bd, bi, bl) =>
                        {
                            if (t == InternalTagNames.BankName) { bank.BankName = GetText(bd, bi, bl); }
                            if (t == InternalTagNames.AcquirerId) { bank.AcqId = UtilGMP.ConvertBcdToInt(bd, bi, bl); }
                        });
                        reference.BankInfo.Add(bank);
                        break;
                }
            });

            return FcrError.None == error ? reference : null;
        }

        /// <summary>
        /// Key-lock replies are expected under the DisplayMessage tag; only the response code is
        /// returned, and every other field is skipped.
        /// </summary>
        internal FcrError ParseKeyLock(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.DisplayMessage, null);
        }

        /// <summary>
        /// The error from ReadReply is stored on details, which is returned in every case, so
        /// callers check that error; fields decoded before a failure stay set.
        /// </summary>
        internal ResultDetails ParseSaleRequest(byte[] data, int dataLength)
        {
            ResultDetails details = new ResultDetails();
            details.SetResponseError(ReadReply(data, dataLength, InternalTagNames.SaleRequest, (tag, d, i, l) => ReadSaleField(details, tag, d, i, l)));
            return details;
        }

        /// <summary>
        /// Uses the same field reader as ParseSaleRequest, but the reply must carry the SaleResult
        /// tag.
        /// </summary>
        internal ResultDetails ParseSaleResult(byte[] data, int dataLength)
        {
            ResultDetails details = new ResultDetails();
            details.SetResponseError(ReadReply(data, dataLength, InternalTagNames.SaleResult, (tag, d, i, l) => ReadSaleField(details, tag, d, i, l)));
            return details;
        }

        /// <summary>
        /// z refers to the ZReportBlock the response already holds, so the callback fills it in
        /// place; top-level fields other than ZBlockTag are ignored.
        /// </summary>
        internal ZResponse ParseXZReport(byte[] data, int dataLength)
        {
            ZResponse response = new ZResponse();
            ZReportBlock z = response.ZBlock;

            response.SetResponseError(ReadReply(data, dataLength, InternalTagNames.XZReport, (tag, d, i, l) =>
            {
                if (tag == InternalTagNames.ZBlockTag)
                {
                    ReadFields(d, i, i + l, (t, zd, zi, zl) => ReadZField(z, t, zd, zi, zl));
                }
            }));

            return response;
        }

        /// <summary>
        /// These methods need only the response code, so they pass no reader, and every other field
        /// is skipped once the outer tag is checked.
        /// </summary>
        internal FcrError ParseSettingDownload(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.SettingsDownload, null);
        }

        internal FcrError ParseBulkResponse(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.BulkProductData, null);
        }

        internal FcrError ParseCashier(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.CashierOps, null);
        }

        internal FcrError ParseSlipMsg(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.SlipMessage, null);
        }

        internal FcrError ParseRemoveSettings(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.RemoveSettings, null);
        }

        internal FcrError ParseBitmapResponse(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.SendBitmap, null);
        }

        internal FcrError ParseTranFileResponse(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.TranFileRequest, null);
        }

        internal FcrError ParseBankOptions(byte[] data, int dataLength)
        {
            return ReadReply(data, dataLength, InternalTagNames.BankOperations, null);
        }

        /// <summary>
        /// Maps one top-level field of a sale reply into details; nested records are decoded from
        /// their own sub-range, and one object is added per block.
        /// </summary>
        private static void ReadSaleField(ResultDetails details, int tag, byte[] d, int i, int l)
        {
            switch (tag)
            {
                case InternalTagNames.FiscalId: details.FiscalId = GetText(d, i, l); break;
                case InternalTagNames.ZNo: details.SetZNo(UtilGMP.ConvertBcdToInt(d, i, l)); break;
                case InternalTagNames.DocNo: details.SetDocNo(UtilGMP.ConvertBcdToInt(d, i, l)); break;
                case InternalTagNames.EruNo: details.EruNo = UtilGMP.ConvertBcdToInt(d, i, l); break;
                // Date and time are read from offset i without using l. The out argument only
                // reassigns this method's copy of i, so ReadFields still moves on by the field's
                // length.
                case InternalTagNames.DateTag: details.ReceiptDate = UtilGMP.GetDateFromBcd(d, i, out i); break;
                // AddTimeFromBcd builds on the ReceiptDate read so far, so the result depends on
                // the date field arriving before the time field.
                case InternalTagNames.TimeTag: details.ReceiptDate = UtilGMP.AddTimeFromBcd(d, i, out i, details.ReceiptDate); break;
                case InternalTagNames.SaleAmount: details.SaleAmount = GetAmount(d, i, l, 2); break;
                case InternalTagNames.VatAmount: details.VatAmount = GetAmount(d, i, l, 2); break;
                case InternalTagNames.CashPayment: details.CashPayment = GetAmount(d, i, l, 2); break;
                case InternalTagNames.CardTotalPayment: details.CardTotalPayment = GetAmount(d, i, l, 2); break;
                case InternalTagNames.FoodCheckPayment: details.FoodCheckPayment = GetAmount(d, i, l, 2); break;
                case InternalTagNames.WalletPayment: details.WalletPayment = GetAmount(d, i, l, 2); break;
                case InternalTagNames.SubtotalDiscount: details.SubtotalDiscount = GetAmount(d, i, l, 2); break;
                case InternalTagNames.SubtotalSurcharge: details.SubtotalSurcharge = GetAmount(d, i, l, 2); break;
                // Each BankPaymentTag block becomes one BankPayment, added in reply order; a
                // sub-field that is missing is not set.
                case InternalTagNames.BankPaymentTag:
                    BankPayment bank = new BankPayment();
                    ReadFields(d, i, i + l, (t, bd, bi, bl) =>
                    {
                        switch (t)
                        {
                            case InternalTagNames.AcquirerId: bank.AcquirerId = UtilGMP.ConvertBcdToInt(bd, bi, bl); break;
                            case InternalTagNames.Amount: bank.Amount = GetAmount(bd, bi, bl, 2); break;
                            case InternalTagNames.Installment: bank.Installment = UtilGMP.ConvertBcdToInt(bd, bi, bl); break;
                            case InternalTagNames.BatchNo: bank.BatchNo = UtilGMP.ConvertBcdToInt(bd, bi, bl); break;
                            case InternalTagNames.StanNo: bank.StanNo = UtilGMP.ConvertBcdToInt(bd, bi, bl); break;
                            case InternalTagNames.ProvisionNo: bank.ProvisionNo = UtilGMP.ConvertBcdToInt(bd, bi, bl); break;
                            case InternalTagNames.CardNo: bank.CardNo = GetText(bd, bi, bl); break;
                        }
                    });
                    details.AddBankPayment(bank);
                    break;
                // ExchangePayOld holds a single value, so a repeated tag keeps the last one, while
                // each ExchangePaymentTag block is added to the list.
                case InternalTagNames.ExchangePayOldTag: details.ExchangePayOld = GetExchangePayment(d, i, l); break;
                case InternalTagNames.ExchangePaymentTag: details.AddExchangePayment(GetExchangePayment(d, i, l)); break;
                // Created with the arguments (0, 0); a sub-field that is missing leaves the value
                // the constructor set.
                case InternalTagNames.OtherPaymentTag:
                    OtherPayment other = new OtherPayment(0, 0);
                    ReadFields(d, i, i + l, (t, od, oi, ol) =>
                    {
                        if (t == InternalTagNames.PaymentId) { other.Id = UtilGMP.ConvertBcdToInt(od, oi, ol); }
                        if (t == InternalTagNames.Amount) { other.Amount = GetAmount(od, oi, ol, 2); }
                    });
                    details.AddOtherPayment(other);
                    break;
            }
        }

        /// <summary>
        /// Maps one field of the Z block into z. Counts are read as integers and totals as
        /// two-decimal amounts; section quantities are the one exception, using three decimals.
        /// </summary>
        private static void ReadZField(ZReportBlock z, int tag, byte[] d, int i, int l)
        {
            switch (tag)
            {
                case InternalTagNames.ZNo: z.ZNo = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.DocNo: z.ReceiptNo = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.EruNo: z.EruNo = UtilGMP.ConvertBcdToInt(d, i, l); break;
                // As in ReadSaleField, the time is added to the date already held in ZDate, so the
                // date field must come before the time field.
                case InternalTagNames.DateTag: z.ZDate = UtilGMP.GetDateFromBcd(d, i, out i); break;
                case InternalTagNames.TimeTag: z.ZDate = UtilGMP.AddTimeFromBcd(d, i, out i, z.ZDate); break;
                case InternalTagNames.CashPayment: z.CashPayment = GetAmount(d, i, l, 2); break;
                case InternalTagNames.CardTotalPayment: z.CreditCardPayment = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZAllSaleAmount: z.AllSaleAmount = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZCashInDrawer: z.CashInDrawer = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZCreditPayment: z.CreditPayment = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZDailyTotal: z.DailyTotal = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZDailyVat: z.DailyVat = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZGrossTotal: z.GrossTotal = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZGrossVat: z.GrossVat = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZCorrectEntry: z.CorrectEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZCorrectTotal: z.CorrectTotal = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZDiscountEntry: z.DiscountEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZDiscountTotal: z.DiscountTotal = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZSurchargeEntry: z.SurchargeEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZSurchargeTotal: z.SurchargeTotal = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZDrawerOpenEntry: z.DrawerOpenEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZFiscalReceiptEntry: z.FiscalReceiptEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZNonFiscalReceiptEntry: z.NonFiscalReceiptEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZValidSaleReceiptEntry: z.ValidSaleReceiptEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZInvoiceEntry: z.InvoiceEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZInvoiceTotal: z.InvoiceTotal = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZServiceIntCnt: z.ServiceIntCnt = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZVoidAllRcptEntry: z.VoidAllRcptEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZVoidItemEntry: z.VoidItemEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZVoidItemTotal: z.VoidItemTotal = GetAmount(d, i, l, 2); break;
                case InternalTagNames.ZVoidReportEntry: z.VoidReportEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZVoidSaleRcptEntry: z.VoidSaleRcptEntry = UtilGMP.ConvertBcdToInt(d, i, l); break;
                case InternalTagNames.ZVoidSaleRcptTotal: z.VoidSaleRcptTotal = GetAmount(d, i, l, 2); break;
                // Each ZCashierTotal field appends one total, so the position of a cashier total
                // follows reply order.
                case InternalTagNames.ZCashierTotal: z.CashierTotals.Add(GetAmount(d, i, l, 2)); break;
                // Exchange, section and VAT rows are each kept in three parallel lists. A row is
                // first added to all three with placeholder values, and its index is captured
                // before the sub-fields are read, so the lambda writes into that row; the second
                // ZSectionTag, for example, gets index 1. A missing sub-field leaves "" or 0, so
                // the three lists keep the same length.
                case InternalTagNames.ZExchangeTag:
                    z.ExchangeNames.Add(""); z.ExchangeInCash.Add(0); z.ExchangePayments.Add(0);
                    int exchange = z.ExchangeNames.Count - 1;
                    ReadFields(d, i, i + l, (t, ed, ei, el) =>
                    {
                        if (t == InternalTagNames.Name) { z.ExchangeNames[exchange] = GetText(ed, ei, el); }
                        if (t == InternalTagNames.ZExchangeInCash) { z.ExchangeInCash[exchange] = GetAmount(ed, ei, el, 2); }
                        if (t == InternalTagNames.Amount) { z.ExchangePayments[exchange] = GetAmount(ed, ei, el, 2); }
                    });
                    break;
                case InternalTagNames.ZSectionTag:
                    z.SectionNames.Add(""); z.SectionQuantities.Add(0); z.SectionTotals.Add(0);
                    int section = z.SectionNames.Count - 1;
                    ReadFields(d, i, i + l, (t, sd, si, sl) =>
                    {
                        if (t == InternalTagNames.Name) { z.SectionNames[section] = GetText(sd, si, sl); }
                        // Section quantities use three decimals and section totals use two.
                        if (t == InternalTagNames.Quantity) { z.SectionQuantities[section] = GetAmount(sd, si, sl, 3); }
                        if (t == InternalTagNames.ZSectionTotal) { z.SectionTotals[section] = GetAmount(sd, si, sl, 2); }
                    });
                    break;
                case InternalTagNames.ZVatTag:
                    z.Vats.Add(0); z.VatRates.Add(0); z.VatTotals.Add(0);
                    int vat = z.Vats.Count - 1;
                    ReadFields(d, i, i + l, (t, vd, vi, vl) =>
                    {
                        if (t == InternalTagNames.ZVatAmount) { z.Vats[vat] = GetAmount(vd, vi, vl, 2); }
                        if (t == InternalTagNames.VatRate) { z.VatRates[vat] = UtilGMP.ConvertBcdToInt(vd, vi, vl); }
                        if (t == InternalTagNames.ZVatTotal) { z.VatTotals[vat] = GetAmount(vd, vi, vl, 2); }
                    });
                    break;
            }
        }

        /// <summary>
        /// Checks the outer tag and length, hands every field but the response code to the reader
        /// and returns the response code; a reply without one, or one that runs past its data, is
        /// InvalidMessagePacket.
        /// </summary>
        private static FcrError ReadReply(byte[] data, int dataLength, int messageTag, FieldReader reader)
        {
            // Starts as InvalidMessagePacket, so a reply that parses but has no ResponseCode field
            // is still reported invalid; if several ResponseCode fields appear, the last one wins.
            FcrError error = FcrError.InvalidMessagePacket;

            try
            {
                int index = 0;
                // The outer tag must match the request this reply answers; a reply to a different
                // message is rejected before its length is read.
                if (UtilGMP.GetTag(data, index, out index) != messageTag)
                {
                    return FcrError.InvalidMessagePacket;
                }

                int length = UtilGMP.GetLength(data, index, out index);
                // The check uses dataLength, the count of received bytes, not data.Length, and
                // bytes after the outer block are ignored. If the value starts at index 3 and its
                // length is 40, dataLength must be at least 43.
                if (index + length > dataLength)
                {
                    return FcrError.InvalidMessagePacket;
                }

                ReadFields(data, index, index + length, (tag, d, i, l) =>
                {
                    if (tag == InternalTagNames.ResponseCode)
                    {
                        // The number is cast straight to FcrError, so any value the register sends
                        // becomes an FcrError, even one with no named member.
                        error = (FcrError)UtilGMP.ConvertBcdToInt(d, i, l);
                    }
                    else if (reader != null)
                    {
                        reader(tag, d, i, l);
                    }
                });
            }
            catch
            {
                // Any exception turns the whole reply into InvalidMessagePacket, even after a
                // response code was read. This covers the overrun check in ReadFields, the UtilGMP
                // readers and any reader callback.
                error = FcrError.InvalidMessagePacket;
            }

            return error;
        }

        /// <summary>
        /// Walks consecutive tag-length-value fields from index up to end. After each callback it
        /// moves on by the field's length itself, so a reader cannot shift the walk. A value that
        /// would pass end throws FormatException, which ReadReply catches, and an empty range never
        /// calls the reader.
        /// </summary>
        private static void ReadFields(byte[] data, int index, int end, FieldReader reader)
        {
            while (index < end)
            {
                int tag = UtilGMP.GetTag(data, index, out index);
                int length = UtilGMP.GetLength(data, index, out index);
                if (index + length > end)
                {
                    throw new System.FormatException("TLV field runs past its block");
                }

                reader(tag, data, index, length);
                index += length;
            }
        }

        private static string GetText(byte[] data, int index, int length)
        {
            // Decodes with UtilGMP.DefaultEncoding and strips trailing NUL characters, so
            // zero-padded text comes back without its padding; leading or embedded NULs are kept.
            return UtilGMP.DefaultEncoding.GetString(data, index, length).TrimEnd('\0');
        }

        /// <summary>
        /// decimalCount is passed through to ConvertBcdToDecimal and matches the count
        /// GetAmountInTLV uses for the same field on the request side.
        /// </summary>
        private static decimal GetAmount(byte[] data, int index, int length, int decimalCount)
        {
            return UtilGMP.ConvertBcdToDecimal(data, index, length, decimalCount);
        }

        /// <summary>
        /// Shared by the ExchangePayOld and ExchangePaymentTag cases; it starts from a payment
        /// built with (0, 0), so a sub-field that is missing keeps that starting value.
        /// </summary>
        private static ExchangePayment GetExchangePayment(byte[] data, int index, int length)
        {
            ExchangePayment payment = new ExchangePayment(0, 0);
            ReadFields(data, index, index + length, (t, d, i, l) =>
            {
                if (t == InternalTagNames.CurrencyId) { payment.CurrencyId = UtilGMP.ConvertBcdToInt(d, i, l); }
                if (t == InternalTagNames.Amount) { payment.Amount = GetAmount(d, i, l, 2); }
            });
            return payment;
        }
    }
}
