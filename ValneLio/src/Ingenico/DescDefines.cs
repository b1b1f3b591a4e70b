/*
 * Holds string constants naming status and error results, laid out in blocks: DLL_RETCODE_ names,
 * TRAN_RESULT_ names, two APP_ERR_ blocks and SQLITE_ names. Each constant's value is its own
 * identifier spelled out, so the text of any value is also the name of the member that holds it.
 * For example, DescDefines.TRAN_RESULT_OK equals both "TRAN_RESULT_OK" and
 * nameof(DescDefines.TRAN_RESULT_OK). There are no methods, no mutable state and no call order to
 * respect. Because C# forbids two members with one name in a class, no two values here are equal
 * either.
 */
namespace ValneLio.Ingenico {
    /// <summary>
    /// Internal by default, so only code in the same assembly can name it. It is not static, so new
    /// DescDefines() compiles but gives an object with no members of its own. Constants must be
    /// reached through the type name, since C# rejects reading a const through an instance. Being
    /// const, every value is fixed at compile time and written into each place that uses it, and
    /// each can serve as a switch case label or an attribute argument.
    /// </summary>
    class DescDefines {

        //DLL_RETCODE defines...
        public const string DLL_RETCODE_PORT_NOT_OPEN = "DLL_RETCODE_PORT_NOT_OPEN";
        public const string DLL_RETCODE_ECR_DATA_ERR = "DLL_RETCODE_ECR_DATA_ERR";
        public const string DLL_RETCODE_POS_DATA_ERR = "DLL_RETCODE_POS_DATA_ERR";
        public const string DLL_RETCODE_TIMEOUT = "DLL_RETCODE_TIMEOUT";
        public const string DLL_RETCODE_DATA_SEND_ERR = "DLL_RETCODE_DATA_SEND_ERR";
        /// <summary>
        /// Its value repeats the identifier letter for letter, so text compared against it must use
        /// the same spelling. It is a separate string from DLL_RETCODE_LEN_TOO_LONG and
        /// DLL_RETCODE_LEN_TOO_SHORT, and matching one of the three never matches another.
        /// </summary>
        public const string DLL_RETCODE_LENGHT_ERR = "DLL_RETCODE_LENGHT_ERR";
        public const string DLL_RETCODE_SESSIONID_ERR = "DLL_RETCODE_SESSIONID_ERR";
        public const string DLL_RETCODE_DATA_RECV_ERR = "DLL_RETCODE_DATA_RECV_ERR";
        public const string DLL_RETCODE_RETRY_ERR = "DLL_RETCODE_RETRY_ERR";
        /// <summary>
        /// DLL_RETCODE_RECV_EOT, DLL_RETCODE_ERROR_EOT and DLL_RETCODE_REC_EOT_OK are three
        /// distinct strings that all contain EOT. An equality test picks exactly one, while
        /// Contains("EOT") would accept all three.
        /// </summary>
        public const string DLL_RETCODE_RECV_EOT = "DLL_RETCODE_RECV_EOT";
        public const string DLL_RETCODE_LEN_TOO_LONG = "DLL_RETCODE_LEN_TOO_LONG";
        public const string DLL_RETCODE_FAIL = "DLL_RETCODE_FAIL";
        public const string DLL_RETCODE_ERROR_STX = "DLL_RETCODE_ERROR_STX";
        public const string DLL_RETCODE_ERROR_ETX = "DLL_RETCODE_ERROR_ETX";
        /// <summary>
        /// DLL_RETCODE_ERROR_CRC differs from DLL_RETCODE_ERROR_LRC by one letter and shares no
        /// value with APP_ERR_APL_CRC_ERROR or APP_ERR_GMP3_CRC, so code handling one of these four
        /// names sees none of the others.
        /// </summary>
        public const string DLL_RETCODE_ERROR_CRC = "DLL_RETCODE_ERROR_CRC";
        public const string DLL_RETCODE_ERROR_MSGTYPE = "DLL_RETCODE_ERROR_MSGTYPE";
        public const string DLL_RETCODE_ERROR_ERR = "DLL_RETCODE_ERROR_ERR";
        public const string DLL_RETCODE_ERROR_SID = "DLL_RETCODE_ERROR_SID";
        public const string DLL_RETCODE_ERROR_EOT = "DLL_RETCODE_ERROR_EOT";
        public const string DLL_RETCODE_STATUS_CODE_ERR = "DLL_RETCODE_STATUS_CODE_ERR";
        public const string DLL_RETCODE_LEN_TOO_SHORT = "DLL_RETCODE_LEN_TOO_SHORT";
        public const string DLL_RETCODE_DEMO_VERSION = "DLL_RETCODE_DEMO_VERSION";
        public const string DLL_RETCODE_FILE_OPEN_ERR = "DLL_RETCODE_FILE_OPEN_ERR";
        public const string DLL_RETCODE_KEY_ERROR = "DLL_RETCODE_KEY_ERROR";
        public const string DLL_RETCODE_TERMSN_ERROR = "DLL_RETCODE_TERMSN_ERROR";
        public const string DLL_RETCODE_ERROR_LRC = "DLL_RETCODE_ERROR_LRC";
        public const string DLL_RETCODE_REC_EOT_OK = "DLL_RETCODE_REC_EOT_OK";
        /// <summary>
        /// DLL_RETCODE_RECV_ACK and DLL_RETCODE_ACK_NOT_RECEIVED both contain ACK, while
        /// DLL_RETCODE_RECV_NAK does not. A Contains("ACK") check would treat the first two alike
        /// and skip the third, so exact comparison is the only way to keep all three apart.
        /// </summary>
        public const string DLL_RETCODE_RECV_ACK = "DLL_RETCODE_RECV_ACK";
        public const string DLL_RETCODE_RECV_NAK = "DLL_RETCODE_RECV_NAK";
        public const string DLL_RETCODE_RECV_BUSY = "DLL_RETCODE_RECV_BUSY";
        public const string DLL_RETCODE_INTERCHAR_TIMEOUT = "DLL_RETCODE_INTERCHAR_TIMEOUT"; 
        /// <summary>
        /// Its wording matches the end of APP_ERR_GMP3_PAIRING_REQUIRED, but it is a different
        /// string. A value from one block never compares equal to a value from another, even when
        /// the suffixes match.
        /// </summary>
        public const string DLL_RETCODE_PAIRING_REQUIRED = "DLL_RETCODE_PAIRING_REQUIRED";
        public const string DLL_RETCODE_ACK_NOT_RECEIVED = "DLL_RETCODE_ACK_NOT_RECEIVED";
        public const string DLL_RETCODE_WORG_PING_RETURN = "DLL_RETCODE_WORG_PING_RETURN";


        //TRAN_RESULT defines...
        public const string TRAN_RESULT_OK = "TRAN_RESULT_OK";
        public const string TRAN_RESULT_NOT_ALLOWED = "TRAN_RESULT_NOT_ALLOWED";
        /// <summary>
        /// One of four distinct timeout names, alongside DLL_RETCODE_TIMEOUT,
        /// DLL_RETCODE_INTERCHAR_TIMEOUT and APP_ERR_GMP3_TIMEOUT. An EndsWith("TIMEOUT") test
        /// matches all four, while an equality test matches only this one.
        /// </summary>
        public const string TRAN_RESULT_TIMEOUT = "TRAN_RESULT_TIMEOUT";
        public const string TRAN_RESULT_USER_ABORT = "TRAN_RESULT_USER_ABORT";
        public const string TRAN_RESULT_EKU_PROBLEM = "TRAN_RESULT_EKU_PROBLEM";
        public const string TRAN_RESULT_CONTINUE = "TRAN_RESULT_CONTINUE";
        /// <summary>
        /// Distinct from APP_ERR_APL_NO_PAPER even though both end in NO_PAPER, so a check against
        /// one constant does not cover the other.
        /// </summary>
        public const string TRAN_RESULT_NO_PAPER = "TRAN_RESULT_NO_PAPER";


        /// <summary>
        /// This block has no heading of its own, and its names share the APP_ERR_ prefix with the
        /// block that follows. StartsWith("APP_ERR_") therefore cannot tell the two blocks apart;
        /// only their position in the source separates them.
        /// </summary>
        public const string APP_ERR_FISCAL_EXCHANGE_RATES_NOT_FOUND = "APP_ERR_FISCAL_EXCHANGE_RATES_NOT_FOUND";
        public const string APP_ERR_FISCAL_ALREADY_CANCELED_ITEM = "APP_ERR_FISCAL_ALREADY_CANCELED_ITEM";
        public const string APP_ERR_FISCAL_INVALID_DISCOUNT_RATE = "APP_ERR_FISCAL_INVALID_DISCOUNT_RATE";
        public const string APP_ERR_FISCAL_DISCOUNT_RATE_NOT_SET = "APP_ERR_FISCAL_DISCOUNT_RATE_NOT_SET";
        public const string APP_ERR_FISCAL_INVALID_INCREASE_RATE = "APP_ERR_FISCAL_INVALID_INCREASE_RATE";
        public const string APP_ERR_FISCAL_INCREASE_RATE_NOT_SET = "APP_ERR_FISCAL_INCREASE_RATE_NOT_SET";
        public const string APP_ERR_FISCAL_DISCOUNT_ALREADY_DONE = "APP_ERR_FISCAL_DISCOUNT_ALREADY_DONE";
        public const string APP_ERR_FISCAL_INCREASE_ALREADY_DONE = "APP_ERR_FISCAL_INCREASE_ALREADY_DONE";
        public const string APP_ERR_FISCAL_NO_PRETOTAL = "APP_ERR_FISCAL_NO_PRETOTAL";
        public const string APP_ERR_FISCAL_INVALID_ENTRY = "APP_ERR_FISCAL_INVALID_ENTRY";
        public const string APP_ERR_FISCAL_KDV_RATE_NOT_FOUND = "APP_ERR_FISCAL_KDV_RATE_NOT_FOUND";
        public const string APP_ERR_FISCAL_TICKET_LIMIT_EXCEED = "APP_ERR_FISCAL_TICKET_LIMIT_EXCEED";
        /// <summary>
        /// Differs from APP_ERR_TICKET_SALE_ITEM_LIMIT_EXCEED only in the word after APP_ERR_, so
        /// the two never compare equal.
        /// </summary>
        public const string APP_ERR_FISCAL_SALE_ITEM_LIMIT_EXCEED = "APP_ERR_FISCAL_SALE_ITEM_LIMIT_EXCEED";
        /// <summary>
        /// Its value ends in EXCED, exactly as the identifier does, unlike the EXCEED in
        /// neighbouring names. An EndsWith("LIMIT_EXCEED") test therefore misses this constant.
        /// </summary>
        public const string APP_ERR_FISCAL_CASH_ENTRY_LIMIT_EXCED = "APP_ERR_FISCAL_CASH_ENTRY_LIMIT_EXCED";
        public const string APP_ERR_FISCAL_INVALID_CURRENCY = "APP_ERR_FISCAL_INVALID_CURRENCY";
        /// <summary>
        /// This value begins with the full text of APP_ERR_NOT_ALLOWED, so
        /// StartsWith(DescDefines.APP_ERR_NOT_ALLOWED) is true for both values, while == keeps them
        /// apart.
        /// </summary>
        public const string APP_ERR_NOT_ALLOWED_BEFORE_GIB_CONNECTION = "APP_ERR_NOT_ALLOWED_BEFORE_GIB_CONNECTION";
        public const string APP_ERR_KISIM_FIYAT_LIMITI_ASILAMAZ = "APP_ERR_KISIM_FIYAT_LIMITI_ASILAMAZ";
        public const string APP_ERR_FISCAL_DEPARTMENT_ENTRY_INCOMPLETE = "APP_ERR_FISCAL_DEPARTMENT_ENTRY_INCOMPLETE";
        /// <summary>
        /// Differs from APP_ERR_FISCAL_EXCHANGE_RATES_NOT_FOUND only by the S after RATE. The two
        /// are separate values, and a handler written for one does not catch the other.
        /// </summary>
        public const string APP_ERR_FISCAL_EXCHANGE_RATE_NOT_FOUND = "APP_ERR_FISCAL_EXCHANGE_RATE_NOT_FOUND";
        public const string APP_ERR_APL_CRC_ERROR = "APP_ERR_APL_CRC_ERROR";
        public const string APP_ERR_APL_VERS_ERROR = "APP_ERR_APL_VERS_ERROR";
        public const string APP_ERR_APL_COMPLETE_PAYMENT = "APP_ERR_APL_COMPLETE_PAYMENT";
        public const string APP_ERR_APL_CREDIT_CANNOT_BIGGER_THAN_REMAIN_AMOUNT = "APP_ERR_APL_CREDIT_CANNOT_BIGGER_THAN_REMAIN_AMOUNT";
        public const string APP_ERR_APL_CREDIT_PAID_AMOUNT_MISSING = "APP_ERR_APL_CREDIT_PAID_AMOUNT_MISSING";
        public const string APP_ERR_APL_CREDIT_PAID_ONLY_ONE_TIME_ALLOWED = "APP_ERR_APL_CREDIT_PAID_ONLY_ONE_TIME_ALLOWED";
        public const string APP_ERR_FISCAL_INVALID_DATE_TIME = "APP_ERR_FISCAL_INVALID_DATE_TIME";
        public const string APP_ERR_MAX_RECEIPT_COUNTER_REACHED = "APP_ERR_MAX_RECEIPT_COUNTER_REACHED";
        public const string APP_ERR_APL_NO_PAPER = "APP_ERR_APL_NO_PAPER";
        public const string APP_ERR_APL_PARAMETRE_NOT_FOUND = "APP_ERR_APL_PARAMETRE_NOT_FOUND";
        public const string APP_ERR_EKU_SOFTWARE_VERSION = "APP_ERR_EKU_SOFTWARE_VERSION";
        public const string APP_ERR_FISCAL_SOFTWARE_VERSION = "APP_ERR_FISCAL_SOFTWARE_VERSION";
        public const string APP_ERR_CIHAZ_GECICI_OLARAK_KAPATILDI = "APP_ERR_CIHAZ_GECICI_OLARAK_KAPATILDI";
        public const string APP_ERR_CIHAZ_ACIL_MODA_ALINMIS = "APP_ERR_CIHAZ_ACIL_MODA_ALINMIS";
        public const string APP_ERR_APL_DAILY_MEMORY_DELETED = "APP_ERR_APL_DAILY_MEMORY_DELETED";
        public const string APP_ERR_APL_CUMULATIVE_COUNTER_FULL = "APP_ERR_APL_CUMULATIVE_COUNTER_FULL";
        public const string APP_ERR_APL_OUT_OF_SERVICE = "APP_ERR_APL_OUT_OF_SERVICE";
        public const string APP_ERR_APL_OUT_OF_SERVICE_WARNING = "APP_ERR_APL_OUT_OF_SERVICE_WARNING";
        public const string APP_ERR_APL_FONT_FILE_LOAD = "APP_ERR_APL_FONT_FILE_LOAD";
        public const string APP_ERR_APL_FONT_POLICY_NOT_FOUND = "APP_ERR_APL_FONT_POLICY_NOT_FOUND";
        public const string APP_ERR_APL_CREDIT_PAY_AMOUNT_ZERO = "APP_ERR_APL_CREDIT_PAY_AMOUNT_ZERO";
        public const string APP_ERR_APL_DB_ERROR = "APP_ERR_APL_DB_ERROR";
        public const string APP_ERR_TICKET_SALE_ITEM_LIMIT_EXCEED = "APP_ERR_TICKET_SALE_ITEM_LIMIT_EXCEED";
        public const string APP_ERR_APL_PIN_ERROR = "APP_ERR_APL_PIN_ERROR";
        public const string APP_ERR_PAYMENT_APPL_MESSAGE = "APP_ERR_PAYMENT_APPL_MESSAGE";
        public const string APP_ERR_APL_DB_DUBLICATE_RECORD = "APP_ERR_APL_DB_DUBLICATE_RECORD";
        public const string APP_ERR_APL_TRANSACTION_CORRUPTED = "APP_ERR_APL_TRANSACTION_CORRUPTED";
        public const string APP_ERR_APL_PAYMENT_MUST_COMPLETE = "APP_ERR_APL_PAYMENT_MUST_COMPLETE";
        public const string APP_ERR_TRANSACTION_NOT_SAVED = "APP_ERR_TRANSACTION_NOT_SAVED";
        public const string APP_ERR_INVOICE_NO_ENTRY = "APP_ERR_INVOICE_NO_ENTRY";
        public const string APP_ERR_INACTIVE_PERIPHERAL = "APP_ERR_INACTIVE_PERIPHERAL";
        public const string APP_ERR_DEVICE_CLOSED = "APP_ERR_DEVICE_CLOSED";
        public const string APP_ERR_TEST_REQUIRED = "APP_ERR_TEST_REQUIRED";
        public const string APP_ERR_CASHIER_ENTRY_REQUIRED = "APP_ERR_CASHIER_ENTRY_REQUIRED";
        public const string APP_ERR_FLIGHT_MODE = "APP_ERR_FLIGHT_MODE";
        public const string APP_ERR_NO_PARAM = "APP_ERR_NO_PARAM";
        public const string APP_ERR_NOT_FISCAL = "APP_ERR_NOT_FISCAL";
        public const string APP_ERR_FISCAL_RECORD_NOT_AVAILABLE = "APP_ERR_FISCAL_RECORD_NOT_AVAILABLE";
        public const string APP_ERR_CITIZEN_NUMBER_ENTRY = "APP_ERR_CITIZEN_NUMBER_ENTRY";
        public const string APP_ERR_INVALID_USER_MODE = "APP_ERR_INVALID_USER_MODE";
        public const string APP_ERR_PAYMENT_NOT_ALLOWED = "APP_ERR_PAYMENT_NOT_ALLOWED";
        public const string APP_ERR_NO_CASH = "APP_ERR_NO_CASH";
        public const string APP_ERR_PARAMETER_DW_ERROR_FOR_TEST = "APP_ERR_PARAMETER_DW_ERROR_FOR_TEST";
        public const string APP_ERR_MAX_TRY_COUNTER_EXCEED = "APP_ERR_MAX_TRY_COUNTER_EXCEED";
        /// <summary>
        /// One of several values ending in NOT_ALLOWED, along with TRAN_RESULT_NOT_ALLOWED,
        /// APP_ERR_PAYMENT_NOT_ALLOWED, APP_ERR_INVOICE_NOT_ALLOWED, APP_ERR_GMP3_ISLEM_NOT_ALLOWED
        /// and APP_ERR_GMP3_FIS_ITEM_NOT_ALLOWED. EndsWith("NOT_ALLOWED") matches them all;
        /// equality matches only this one.
        /// </summary>
        public const string APP_ERR_NOT_ALLOWED = "APP_ERR_NOT_ALLOWED";
        /// <summary>
        /// Has a counterpart, APP_ERR_GMP3_RESOURCE_PROBLEM, in the next block. The two strings
        /// differ by the GMP3_ segment and never compare equal.
        /// </summary>
        public const string APP_ERR_RESOURCE_PROBLEM = "APP_ERR_RESOURCE_PROBLEM";

        // GMP3 error statuses
        public const string APP_ERR_ITEM_PRICE_NOT_EXISTS="APP_ERR_ITEM_PRICE_NOT_EXISTS";
        public const string APP_ERR_FIS_LIMITI_ASILAMAZ = "APP_ERR_FIS_LIMITI_ASILAMAZ";
        public const string APP_ERR_NO_ITEM = "APP_ERR_NO_ITEM";
        public const string APP_ERR_PAYMENT_FOUND = "APP_ERR_PAYMENT_FOUND";
        public const string APP_ERR_MATRAHSIZ_FOUND = "APP_ERR_MATRAHSIZ_FOUND";
        public const string APP_ERR_NOT_APPROVED = "APP_ERR_NOT_APPROVED";
        public const string APP_ERR_ONLY_COUPON = "APP_ERR_ONLY_COUPON";
        public const string APP_ERR_NO_AMOUNT = "APP_ERR_NO_AMOUNT";
        public const string APP_ERR_CURRENCY_NOT_SUPPORTED = "APP_ERR_CURRENCY_NOT_SUPPORTED";
        public const string APP_ERR_TICKET_TOTAL_CANNOT_BE_ZERO = "APP_ERR_TICKET_TOTAL_CANNOT_BE_ZERO";
        public const string APP_ERR_INVOICE_NOT_ALLOWED = "APP_ERR_INVOICE_NOT_ALLOWED";
        public const string APP_ERR_TICKET_HEADER_NOT_PRINTED = "APP_ERR_TICKET_HEADER_NOT_PRINTED";
        public const string APP_ERR_TICKET_HEADER_ALREADY_PRINTED = "APP_ERR_TICKET_HEADER_ALREADY_PRINTED";
        /// <summary>
        /// APP_ERR_GMP3_PLU_NOT_FOUND further down this block carries the same ending under a
        /// longer prefix. They are separate values, so code that handles one does not handle the
        /// other.
        /// </summary>
        public const string APP_ERR_PLU_NOT_FOUND = "APP_ERR_PLU_NOT_FOUND";
        public const string APP_ERR_ALREADY_DONE = "APP_ERR_ALREADY_DONE";
        public const string APP_ERR_INVALID_PARAMETER_TAXINDEX = "APP_ERR_INVALID_PARAMETER_TAXINDEX";
        public const string APP_ERR_INVALID_PARAMETER_TAXRATE = "APP_ERR_INVALID_PARAMETER_TAXRATE";
        public const string APP_ERR_GMP3_INVALID_HANDLE = "APP_ERR_GMP3_INVALID_HANDLE";
        public const string APP_ERR_MISSING_PARAMETER = "APP_ERR_MISSING_PARAMETER";
        public const string APP_ERR_MISMATCH_PARAMETER = "APP_ERR_MISMATCH_PARAMETER";
        /// <summary>
        /// This value and the next differ only by NO_ in the middle, yet both end in
        /// MORE_ERROR_CODE. EndsWith("MORE_ERROR_CODE") cannot distinguish them; only an exact
        /// comparison tells which of the two was given.
        /// </summary>
        public const string APP_ERR_PAYMENT_NOT_SUCCESSFUL_AND_NO_MORE_ERROR_CODE = "APP_ERR_PAYMENT_NOT_SUCCESSFUL_AND_NO_MORE_ERROR_CODE";
        public const string APP_ERR_PAYMENT_NOT_SUCCESSFUL_AND_MORE_ERROR_CODE = "APP_ERR_PAYMENT_NOT_SUCCESSFUL_AND_MORE_ERROR_CODE";
        public const string APP_ERR_GMP3_UNDEFINED_OKC_MODEL = "APP_ERR_GMP3_UNDEFINED_OKC_MODEL";
        public const string APP_ERR_GMP3_UNDEFINED_OKC_VENDOR = "APP_ERR_GMP3_UNDEFINED_OKC_VENDOR";
        public const string APP_ERR_GMP3_UNDEFINED_OKC_SICILNO = "APP_ERR_GMP3_UNDEFINED_OKC_SICILNO";
        public const string APP_ERR_GMP3_UNDEFINED_CIHAZ_MODEL = "APP_ERR_GMP3_UNDEFINED_CIHAZ_MODEL";
        public const string APP_ERR_GMP3_UNDEFINED_CIHAZ_VENDOR = "APP_ERR_GMP3_UNDEFINED_CIHAZ_VENDOR";
        public const string APP_ERR_GMP3_UNDEFINED_CIHAZ_SERINO = "APP_ERR_GMP3_UNDEFINED_CIHAZ_SERINO";
        public const string APP_ERR_GMP3_UNDEFINED_MSG_TYPE = "APP_ERR_GMP3_UNDEFINED_MSG_TYPE";
        public const string APP_ERR_GMP3_UNDEFINED_MISSING_PARAMETER = "APP_ERR_GMP3_UNDEFINED_MISSING_PARAMETER";
        public const string APP_ERR_GMP3_INVALID_SEQUENCE_NUMBER = "APP_ERR_GMP3_INVALID_SEQUENCE_NUMBER";
        /// <summary>
        /// Separate from APP_ERR_FISCAL_INVALID_DATE_TIME in the block above; the shared
        /// INVALID_DATE_TIME ending does not make them equal.
        /// </summary>
        public const string APP_ERR_GMP3_INVALID_DATE_TIME = "APP_ERR_GMP3_INVALID_DATE_TIME";
        public const string APP_ERR_GMP3_MISSING_TDES_KEY = "APP_ERR_GMP3_MISSING_TDES_KEY";
        public const string APP_ERR_GMP3_INVALID_KCV = "APP_ERR_GMP3_INVALID_KCV";
        public const string APP_ERR_GMP3_UNDEFINED_STATUS = "APP_ERR_GMP3_UNDEFINED_STATUS";
        public const string APP_ERR_GMP3_TIMEOUT = "APP_ERR_GMP3_TIMEOUT";
        public const string APP_ERR_GMP3_CERTIFICATE = "APP_ERR_GMP3_CERTIFICATE";
        public const string APP_ERR_GMP3_VERIFY = "APP_ERR_GMP3_VERIFY";
        public const string APP_ERR_GMP3_CRC = "APP_ERR_GMP3_CRC";
        public const string APP_ERR_GMP3_LEN = "APP_ERR_GMP3_LEN";
        public const string APP_ERR_GMP3_STX = "APP_ERR_GMP3_STX";
        public const string APP_ERR_GMP3_ETX = "APP_ERR_GMP3_ETX";
        /// <summary>
        /// APP_ERR_GMP3_NACK ends with ACK, so EndsWith("ACK") is true both for it and for
        /// APP_ERR_GMP3_ACK on the next line. An exact comparison is needed to tell them apart.
        /// </summary>
        public const string APP_ERR_GMP3_NACK = "APP_ERR_GMP3_NACK";
        public const string APP_ERR_GMP3_ACK = "APP_ERR_GMP3_ACK";
        public const string APP_ERR_GMP3_RECEIVE = "APP_ERR_GMP3_RECEIVE";
        public const string APP_ERR_GMP3_SEND = "APP_ERR_GMP3_SEND";
        public const string APP_ERR_GMP3_PARSE = "APP_ERR_GMP3_PARSE";
        public const string APP_ERR_GMP3_USER_BREAK = "APP_ERR_GMP3_USER_BREAK";
        public const string APP_ERR_GMP3_PROTOCOL = "APP_ERR_GMP3_PROTOCOL";
        public const string APP_ERR_GMP3_PAIRING_REQUIRED = "APP_ERR_GMP3_PAIRING_REQUIRED";
        public const string APP_ERR_GMP3_UNKNOWN_DEVICE = "APP_ERR_GMP3_UNKNOWN_DEVICE";
        public const string APP_ERR_GMP3_VERSION_MISMATCH = "APP_ERR_GMP3_VERSION_MISMATCH";
        public const string APP_ERR_GMP3_NO_PRIME_NUMBER = "APP_ERR_GMP3_NO_PRIME_NUMBER";
        public const string APP_ERR_GMP3_PERMISSION = "APP_ERR_GMP3_PERMISSION";
        public const string APP_ERR_GMP3_INCORRECT_DEVICE = "APP_ERR_GMP3_INCORRECT_DEVICE";
        public const string APP_ERR_GMP3_MEMORY_READ_ERROR = "APP_ERR_GMP3_MEMORY_READ_ERROR";
        public const string APP_ERR_GMP3_MEMORY_WRITE_ERROR = "APP_ERR_GMP3_MEMORY_WRITE_ERROR";
        public const string APP_ERR_GMP3_MEMORY_ERASE_ERROR = "APP_ERR_GMP3_MEMORY_ERASE_ERROR";
        public const string APP_ERR_GMP3_APP_CHECKSUM_MISMATCH = "APP_ERR_GMP3_APP_CHECKSUM_MISMATCH";
        public const string APP_ERR_GMP3_APP_DATE_EXPIRED = "APP_ERR_GMP3_APP_DATE_EXPIRED";
        public const string APP_ERR_GMP3_TCP_RECEIVE_ERROR = "APP_ERR_GMP3_TCP_RECEIVE_ERROR";
        public const string APP_ERR_GMP3_NO_HANDLE = "APP_ERR_GMP3_NO_HANDLE";
        public const string APP_ERR_GMP3_PAYMENT_KDV_NOT_AVAILABLE = "APP_ERR_GMP3_PAYMENT_KDV_NOT_AVAILABLE";
        public const string APP_ERR_GMP3_ITEM_NOT_AVAILABLE = "APP_ERR_GMP3_ITEM_NOT_AVAILABLE";
        public const string APP_ERR_GMP3_OKC_KISIM_UNKNOWN = "APP_ERR_GMP3_OKC_KISIM_UNKNOWN";
        public const string APP_ERR_GMP3_DOVIZ_UNKNOWN = "APP_ERR_GMP3_DOVIZ_UNKNOWN";
        public const string APP_ERR_GMP3_KASIYER_UNKNOWN = "APP_ERR_GMP3_KASIYER_UNKNOWN";
        public const string APP_ERR_GMP3_FUNC_OKC_PARAMETRE = "APP_ERR_GMP3_FUNC_OKC_PARAMETRE";
        public const string APP_ERR_GMP3_FATURA_ODEME_PARAMETRE = "APP_ERR_GMP3_FATURA_ODEME_PARAMETRE";
        public const string APP_ERR_GMP3_Z_RAPOR = "APP_ERR_GMP3_Z_RAPOR";
        public const string APP_ERR_GMP3_X_RAPOR = "APP_ERR_GMP3_X_RAPOR";
        public const string APP_ERR_GMP3_BATTERY_LEVEL = "APP_ERR_GMP3_BATTERY_LEVEL";
        public const string APP_ERR_GMP3_EKU_RAPOR_TYPE = "APP_ERR_GMP3_EKU_RAPOR_TYPE";
        public const string APP_ERR_GMP3_EKU_STATE = "APP_ERR_GMP3_EKU_STATE";
        public const string APP_ERR_GMP3_ECR_NOT_FISCAL = "APP_ERR_GMP3_ECR_NOT_FISCAL";
        public const string APP_ERR_GMP3_NO_FUNCTION = "APP_ERR_GMP3_NO_FUNCTION";
        public const string APP_ERR_GMP3_MALI_KUMULATIF_RAPOR = "APP_ERR_GMP3_MALI_KUMULATIF_RAPOR";
        public const string APP_ERR_GMP3_SINEMA_BILET_DESTEGI = "APP_ERR_GMP3_SINEMA_BILET_DESTEGI";
        public const string APP_ERR_GMP3_PARAMETRE_HATASI = "APP_ERR_GMP3_PARAMETRE_HATASI";
        public const string APP_ERR_GMP3_Z_REQUIRED = "APP_ERR_GMP3_Z_REQUIRED";
        public const string APP_ERR_GMP3_UNSUPPORTED = "APP_ERR_GMP3_UNSUPPORTED";
        public const string APP_ERR_GMP3_SINEMA_URUN_SAYISI = "APP_ERR_GMP3_SINEMA_URUN_SAYISI";
        public const string APP_ERR_GMP3_PAYMENT_CANCELLED = "APP_ERR_GMP3_PAYMENT_CANCELLED";
        public const string APP_ERR_GMP3_ITEM_URUN_SAYISI = "APP_ERR_GMP3_ITEM_URUN_SAYISI";
        public const string APP_ERR_GMP3_RESOURCE_PROBLEM = "APP_ERR_GMP3_RESOURCE_PROBLEM";
        public const string APP_ERR_GMP3_PLU_NOT_FOUND = "APP_ERR_GMP3_PLU_NOT_FOUND";
        public const string APP_ERR_GMP3_NOT_PROPER_DISCOUNT = "APP_ERR_GMP3_NOT_PROPER_DISCOUNT";
        public const string APP_ERR_GMP3_BIRIM_NOT_FOUND = "APP_ERR_GMP3_BIRIM_NOT_FOUND";
        public const string APP_ERR_GMP3_MIKTAR_NOT_FOUND = "APP_ERR_GMP3_MIKTAR_NOT_FOUND";
        public const string APP_ERR_GMP3_URUN_ADI_NOT_FOUND = "APP_ERR_GMP3_URUN_ADI_NOT_FOUND";
        public const string APP_ERR_GMP3_TUTAR_NOT_FOUND = "APP_ERR_GMP3_TUTAR_NOT_FOUND";
        public const string APP_ERR_GMP3_UNKNOWN_ISLEM_TIPI = "APP_ERR_GMP3_UNKNOWN_ISLEM_TIPI";
        public const string APP_ERR_GMP3_VERGI_NOT_AVAILABLE = "APP_ERR_GMP3_VERGI_NOT_AVAILABLE";
        public const string APP_ERR_GMP3_ISLEM_NOT_ALLOWED = "APP_ERR_GMP3_ISLEM_NOT_ALLOWED";
        public const string APP_ERR_GMP3_CURRENCY_NOT_AVAILABLE = "APP_ERR_GMP3_CURRENCY_NOT_AVAILABLE";
        public const string APP_ERR_GMP3_FIS_ITEM_NOT_ALLOWED = "APP_ERR_GMP3_FIS_ITEM_NOT_ALLOWED";
        public const string APP_ERR_GMP3_FATURA_PARAMETER_MISSING = "APP_ERR_GMP3_FATURA_PARAMETER_MISSING";
        public const string APP_ERR_GMP3_FATURA_TARIHI_MISSING = "APP_ERR_GMP3_FATURA_TARIHI_MISSING";
        public const string APP_ERR_GMP3_TUTAR_NOT_REQUIRED = "APP_ERR_GMP3_TUTAR_NOT_REQUIRED";
        public const string APP_ERR_GMP3_TUTAR_REQUIRED = "APP_ERR_GMP3_TUTAR_REQUIRED";
        public const string APP_ERR_GMP3_INCORRECT_PASSWORD = "APP_ERR_GMP3_INCORRECT_PASSWORD";
        public const string APP_ERR_GMP3_INACTIVE_CASHIER_INDEX = "APP_ERR_GMP3_INACTIVE_CASHIER_INDEX";
        public const string APP_ERR_GMP3_APPLICATION_NOT_FOUND = "APP_ERR_GMP3_APPLICATION_NOT_FOUND";
        public const string APP_ERR_GMP3_UNDEFINED_TAG = "APP_ERR_GMP3_UNDEFINED_TAG";
        public const string APP_ERR_GMP3_SAVE_ECR_HEADER = "APP_ERR_GMP3_SAVE_ECR_HEADER";
        public const string APP_ERR_GMP3_INVALID_RECIPT_LIMIT = "APP_ERR_GMP3_INVALID_RECIPT_LIMIT";
        public const string APP_ERR_GMP3_ADVANCE = "APP_ERR_GMP3_ADVANCE";
        public const string APP_ERR_GMP3_PAYMENT = "APP_ERR_GMP3_PAYMENT";
        public const string APP_ERR_GMP3_TRANSACTION_IS_ACTIVE = "APP_ERR_GMP3_TRANSACTION_IS_ACTIVE";
        public const string APP_ERR_GMP3_NO_EMPTY_KEY_SLOT = "APP_ERR_GMP3_NO_EMPTY_KEY_SLOT";
        /// <summary>
        /// The block ends with a name lacking GMP3. It shares the APP_ERR_INVOICE_ opening with
        /// APP_ERR_INVOICE_NO_ENTRY and APP_ERR_INVOICE_NOT_ALLOWED but equals neither.
        /// </summary>
        public const string APP_ERR_INVOICE_LIMIT_EXCEED = "APP_ERR_INVOICE_LIMIT_EXCEED";


        /// <summary>
        /// These hold names only, with no numeric code beside any of them, so nothing in this class
        /// turns a numeric result into one of these strings. SQLITE_OK, SQLITE_ROW and SQLITE_DONE
        /// lack the ERR_ segment, so StartsWith("SQLITE_ERR_") is false for those three and true
        /// for every other SQLITE_ name.
        /// </summary>
        public const string SQLITE_OK = "SQLITE_OK";
        public const string SQLITE_ERR_INTERNAL = "SQLITE_ERR_INTERNAL";
        public const string SQLITE_ERR_PERM = "SQLITE_ERR_PERM";
        public const string SQLITE_ERR_ABORT = "SQLITE_ERR_ABORT";
        public const string SQLITE_ERR_BUSY = "SQLITE_ERR_BUSY";
        public const string SQLITE_ERR_LOCKED = "SQLITE_ERR_LOCKED";
        public const string SQLITE_ERR_NOMEM = "SQLITE_ERR_NOMEM";
        public const string SQLITE_ERR_READONLY = "SQLITE_ERR_READONLY";
        public const string SQLITE_ERR_INTERRUPT = "SQLITE_ERR_INTERRUPT";
        public const string SQLITE_ERR_IOERR = "SQLITE_ERR_IOERR";
        public const string SQLITE_ERR_CORRUPT = "SQLITE_ERR_CORRUPT";
        public const string SQLITE_ERR_NOTFOUND = "SQLITE_ERR_NOTFOUND";
        public const string SQLITE_ERR_FULL = "SQLITE_ERR_FULL";
        public const string SQLITE_ERR_CANTOPEN = "SQLITE_ERR_CANTOPEN";
        /// <summary>
        /// Differs from APP_ERR_GMP3_PROTOCOL in prefix, so the two are independent values.
        /// </summary>
        public const string SQLITE_ERR_PROTOCOL = "SQLITE_ERR_PROTOCOL";
        public const string SQLITE_ERR_EMPTY = "SQLITE_ERR_EMPTY";
        public const string SQLITE_ERR_SCHEMA = "SQLITE_ERR_SCHEMA";
        public const string SQLITE_ERR_TOOBIG = "SQLITE_ERR_TOOBIG";
        public const string SQLITE_ERR_CONSTRAINT = "SQLITE_ERR_CONSTRAINT";
        public const string SQLITE_ERR_MISMATCH = "SQLITE_ERR_MISMATCH";
        public const string SQLITE_ERR_MISUSE = "SQLITE_ERR_MISUSE";
        public const string SQLITE_ERR_NOLFS = "SQLITE_ERR_NOLFS";
        public const string SQLITE_ERR_AUTH = "SQLITE_ERR_AUTH";
        public const string SQLITE_ERR_FORMAT = "SQLITE_ERR_FORMAT";
        public const string SQLITE_ERR_RANGE = "SQLITE_ERR_RANGE";
        public const string SQLITE_ERR_NOTADB = "SQLITE_ERR_NOTADB";

        /// <summary>
        /// SQLITE_ROW and SQLITE_DONE are set apart from the SQLITE_ERR_ names by a blank line and
        /// by the missing ERR_ segment, so they fall outside any test written against that prefix.
        /// </summary>
        public const string SQLITE_ROW = "SQLITE_ROW";
        /// <summary>
        /// When adding a constant, keeping its value equal to its identifier keeps every value in
        /// the class distinct. A duplicated value would make two case labels in one switch collide
        /// and fail to compile.
        /// </summary>
        public const string SQLITE_DONE = "SQLITE_DONE";

    }
}
