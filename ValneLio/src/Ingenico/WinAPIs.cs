/*
 * Declares the entry points of the register's native library and the structures and enums passed
 * through them, so managed code can pair with the register, build and pay a sale ticket, print,
 * and read or set tax rates and departments. Each call is stdcall with ANSI strings, and each
 * structure is packed without padding, so field order, types and SizeConst values fix the byte
 * layout the library reads and writes. Parameters passed by ref and arrays marked Out are copied
 * back after the call; arrays marked only In are not, so any change the library makes to them is
 * lost.
 */
using System.Runtime.InteropServices;

namespace ValneLio.Ingenico
{
    /// <summary>
    /// The register's native library. Every structure is sequential and packed 1, so its layout
    /// must match the library's byte for byte.
    /// </summary>
    internal class WinAPIs
    {
        /// <summary>
        /// Resolved by the normal DLL search when a method below is first called; if the file
        /// cannot be found the call throws DllNotFoundException instead of returning an error code.
        /// </summary>
        private const string DllName = "GMPSmartDLL.dll";

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int SetIniFilePath(string iniFilePath);

        /// <summary>
        /// Both structures are marshalled in and copied back, so the fields of pairingResp are
        /// readable once the call returns.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int GMP_StartPairingInitEx(ref stGMPPair pairing, ref stGMPPairResp pairingResp);

        /// <summary>
        /// Non-zero while a ticket is open.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern ulong FiscalPrinter_GetHandle();

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_TicketHeader(ETransactionFiscalType transactionFiscalType, TTicketType ticketType, int timeout);

        /// <summary>
        /// Both structures are copied back, so after the call ticket holds the ticket state the
        /// library returned; item's name is cut to 40 characters and its barcode to 20.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_ItemSale(ref ST_ITEM item, ref ST_TICKET ticket, int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_PaymentCash(uint payAmount, ushort currencyCode, ref ST_TICKET ticket, int timeout);

        /// <summary>
        /// The array is copied in only, and numberOfPayments says how many entries the library
        /// reads, so it must not exceed the array length.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_PaymentBankingCard([In] ST_PAYMENT_REQUEST[] paymentRequests, ushort numberOfPayments, ref ST_TICKET ticket, int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_PrintTotalsAndPayments(int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_PrintBeforeMF(int timeout);

        /// <summary>
        /// numberOfMessages says how many ST_USER_MESSAGE entries are read; each carries a fixed
        /// 49-byte message buffer.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_PrintUserMessage([In] ST_USER_MESSAGE[] userMessages, ushort numberOfMessages, ref ST_TICKET ticket, int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_PrintTMF(int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_Close(int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_Start_UniqueID([In] byte[] uniqueId, int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_GetTicket(ref ST_TICKET ticket, int timeout);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_VoidAll(ref ST_TICKET ticket, int timeout);

        /// <summary>
        /// The array is In, Out, so entries the library fills are visible after the call, and both
        /// counts come back through the ref parameters.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_GetTaxRates(ref int numberOfTotalRecords, ref int numberOfRecordsInThis, [In, Out] ST_TaxRate[] taxRates, int maxNumberOfRecords);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_GetDepartments(ref int numberOfTotalRecords, ref int numberOfRecordsInThis, [In, Out] ST_Department[] departments, int maxNumberOfRecords);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_SetDepartments([In] ST_Department[] departments, int numberOfDepartments, string password);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int FiscalPrinter_FunctionReports(int functionFlags, ref ST_FunctionParameters functionParameters, int timeout);
    }

    /// <summary>
    /// 73 bytes: three 3-byte arrays, then four 16-byte texts. Give each array exactly its
    /// SizeConst length, because an embedded array of another length can fail to marshal; each text
    /// keeps at most 15 characters plus its terminating zero.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct stGMPPair
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] In_ProcOrderNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] In_ProcDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] In_ProcTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string In_DeviceBrand;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string In_DeviceModel;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string In_DeviceSerialNum;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string In_DeviceRegisterNo;
    }

    /// <summary>
    /// 61 bytes: the 4-byte ErrorCode, three 3-byte arrays and three 16-byte texts, each read back
    /// as at most 15 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct stGMPPairResp
    {
        public uint ErrorCode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] ProcOrderNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] ProcDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] ProcTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEcrBrand;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEcrModel;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEcrSerialNum;
    }

    /// <summary>
    /// 84 bytes with Pack 1: the single-byte fields sit between the 4-byte ones with no padding, so
    /// reordering or retyping any field shifts everything after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_ITEM
    {
        public uint type;
        public uint subType;
        public byte deptIndex;
        public uint amount;
        public ushort currency;
        public uint count;
        public byte unitType;
        public byte pluPriceIndex;
        public byte countPrecition;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string barcode;
    }

    /// <summary>
    /// 14 bytes, with the same leading fields as ST_PAYMENT, which adds the bank details after
    /// them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_PAYMENT_REQUEST
    {
        public uint typeOfPayment;
        public uint subtypeOfPayment;
        public uint payAmount;
        public ushort payAmountCurrencyCode;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_CARD_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string pan;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string expireDate;
    }

    /// <summary>
    /// 90 bytes; each 41-byte text comes back as at most 40 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_PAYMENT_ERR_MESSAGE
    {
        public uint ErrorCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string ErrorMsg;
        public uint AppErrorCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string AppErrorMsg;
    }

    /// <summary>
    /// 148 bytes: 25 for the bank name, 7 for the authorize code, then the 26-byte ST_CARD_INFO and
    /// the 90-byte ST_PAYMENT_ERR_MESSAGE, nested in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_BANK_PAYMENT_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
        public string bankName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public byte[] authorizeCode;
        public ST_CARD_INFO stCard;
        public ST_PAYMENT_ERR_MESSAGE stPaymentErrMessage;
    }

    /// <summary>
    /// 162 bytes: 14 bytes laid out as in ST_PAYMENT_REQUEST, then the 148-byte bank block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_PAYMENT
    {
        public uint typeOfPayment;
        public uint subtypeOfPayment;
        public uint payAmount;
        public ushort payAmountCurrencyCode;
        public ST_BANK_PAYMENT_INFO stBankPayment;
    }

    /// <summary>
    /// Amounts are in hundredths. SaleInfo and stPayment hold numberOfItemsInThis and
    /// numberOfPaymentsInThis entries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_TICKET
    {
        /// <summary>
        /// The whole ticket is 3348 bytes: 24 bytes of uint amounts, 12 of ushort counts, 24 items
        /// of 84 bytes and 8 payments of 162. As uint hundredths an amount tops out at
        /// 42,949,672.95; both arrays must hold exactly 24 and 8 entries when marshalled.
        /// </summary>
        public uint FNo;
        public uint ZNo;
        public uint TotalReceiptAmount;
        public uint invoiceAmount;
        public uint CashBackAmount;
        public uint TotalReceiptPayment;
        public ushort totalNumberOfItems;
        public ushort numberOfItemsInThis;
        public ushort totalNumberOfPayments;
        public ushort numberOfPaymentsInThis;
        public ushort totalNumberOfPrinterLines;
        public ushort numberOfPrinterLinesInThis;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public ST_ITEM[] SaleInfo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public ST_PAYMENT[] stPayment;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_USER_MESSAGE
    {
        /// <summary>
        /// 54 bytes; message is a fixed 49-byte array that must be 49 long when marshalled,
        /// whatever len holds.
        /// </summary>
        public uint flag;
        public byte len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 49)]
        public byte[] message;
    }

    /// <summary>
    /// The rate in hundredths of a percent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_TaxRate
    {
        /// <summary>
        /// For example, 1800 means 18.00% and 800 means 8.00%.
        /// </summary>
        public ushort taxRate;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_Department
    {
        /// <summary>
        /// 46 bytes: the name keeps up to 20 characters, the two enum fields marshal as 4-byte ints
        /// and the two prices as 8-byte ulongs.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string szDeptName;
        public byte u8TaxIndex;
        public ECurrency iCurrencyType;
        public EItemUnitTypes iUnitType;
        public ulong u64Price;
        public ulong u64Limit;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ST_FunctionParameters
    {
        /// <summary>
        /// A fixed 13-byte array; give it exactly 13 bytes when marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public byte[] supervisor;
    }

    /// <summary>
    /// ISO 4217 currency numbers.
    /// </summary>
    public enum ECurrency
    {
        /// <summary>
        /// 0 marks no currency; the others fit the ushort currency fields of ST_ITEM and
        /// ST_PAYMENT_REQUEST.
        /// </summary>
        CURRENCY_NONE = 0,
        CURRENCY_DOLAR = 840,
        CURRENCY_TL = 949,
        CURRENCY_EU = 978
    }

    public enum EItemUnitTypes
    {
        ITEM_NUMBER = 0
    }

    public enum EItemTypes
    {
        ITEM_SALE_SALE = 1
    }

    public enum EItemSubTypes
    {
        ITEM_SALE_SUBTYPE_NORMALSALE = 0
    }

    public enum ETransactionFiscalType
    {
        TRANSACTION_FISCAL_TYPE_SALE = 1
    }

    public enum TTicketType
    {
        TSale = 1
    }

    public enum EPaymentTypes
    {
        /// <summary>
        /// Each value is its own bit, 1 through 16, so values can be combined or tested with a mask
        /// without clashing.
        /// </summary>
        PAYMENT_CASH_TL = 1,
        PAYMENT_CASH_CURRENCY = 2,
        PAYMENT_BANKING_CARD = 4,
        PAYMENT_VOUCHER = 8,
        PAYMENT_OTHER = 16
    }

    public enum FunctionFlags
    {
        /// <summary>
        /// Bit 0x02 of the functionFlags argument of FiscalPrinter_FunctionReports.
        /// </summary>
        GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR = 0x02
    }

    public class EGmpErrors
    {
        public const int GMPErrNone = 0;
    }
}
