/*
 * Turns integer result codes from the Ingenico device layer into their symbolic constant names for
 * display. DisplayErrorMessage holds one table that covers transaction results, the negative
 * DLL_RETCODE values, and the application and GMP3 error ranges. HandleErrorCode prints that
 * method's result to the console. A separate private table maps SQLite-style database result
 * codes. Both lookups are stateless and share no fields, so they can be called in any order. Any
 * code without an entry comes back as the same fallback string instead of throwing.
 */
namespace ValneLio.Ingenico
{
    /// <summary>
    /// Every member is static and the class has no fields, so nothing needs to be constructed or
    /// initialised before a lookup.
    /// </summary>
    internal class ErrorClass
    {
        /// <summary>
        /// Prints the name for errorCode on its own console line. It always goes through
        /// DisplayErrorMessage, never the database table, so 0 prints TRAN_RESULT_OK while 5 or 100
        /// print the fallback text rather than a SQLite name.
        /// </summary>
        public static void HandleErrorCode(int errorCode)
        {
            // No return value or exception reports an unknown code; the only signal is the
            // fallback text appearing in the output.
            System.Console.WriteLine(DisplayErrorMessage(errorCode));
        }

    
        /// <summary>
        /// Maps database result codes to names. Codes 0 to 26, 100 and 101 have entries, and
        /// anything else falls through to the shared fallback text.
        /// </summary>
        private static string DisplayDBErrorMessage(int errorCode)
        {
            // Each case returns directly, so no case can fall through into the next. C# rejects a
            // duplicate case label at compile time, so a new code cannot silently shadow an
            // existing entry.
            switch (errorCode)
            {
                // Codes 0 to 26 are contiguous, with 0 as the success value. The same integers
                // mean something else in DisplayErrorMessage, where 0 is TRAN_RESULT_OK and 1 is
                // TRAN_RESULT_NOT_ALLOWED, so a caller has to pick the table that matches where
                // the code came from.
                case (0): return "SQLITE_OK";
                case (1): return "SQLITE_ERROR";
                case (2): return "SQLITE_ERR_INTERNAL";
                case (3): return "SQLITE_ERR_PERM";
                case (4): return "SQLITE_ERR_ABORT";
                case (5): return "SQLITE_ERR_BUSY";
                case (6): return "SQLITE_ERR_LOCKED";
                case (7): return "SQLITE_ERR_NOMEM";
                case (8): return "SQLITE_ERR_READONLY";
                case (9): return "SQLITE_ERR_INTERRUPT";
                case (10): return "SQLITE_ERR_IOERR";
                case (11): return "SQLITE_ERR_CORRUPT";
                case (12): return "SQLITE_ERR_NOTFOUND";
                case (13): return "SQLITE_ERR_FULL";
                case (14): return "SQLITE_ERR_CANTOPEN";
                case (15): return "SQLITE_ERR_PROTOCOL";
                case (16): return "SQLITE_ERR_EMPTY";
                case (17): return "SQLITE_ERR_SCHEMA";
                case (18): return "SQLITE_ERR_TOOBIG";
                case (19): return "SQLITE_ERR_CONSTRAINT";
                case (20): return "SQLITE_ERR_MISMATCH";
                case (21): return "SQLITE_ERR_MISUSE";
                case (22): return "SQLITE_ERR_NOLFS";
                case (23): return "SQLITE_ERR_AUTH";
                case (24): return "SQLITE_ERR_FORMAT";
                case (25): return "SQLITE_ERR_RANGE";
                case (26): return "SQLITE_ERR_NOTADB";
                // In SQLite these two values are step outcomes rather than failures. Everything
                // from 27 to 99 has no entry here, so 27 or 99 returns the fallback text.
                case (100): return "SQLITE_ROW";
                case (101): return "SQLITE_DONE";

                // This is the same fallback text that DisplayErrorMessage uses. The returned
                // string alone therefore does not show which table was searched, or whether the
                // code was negative, very large or merely unlisted.
                default: return "Hata Kodu Bulunamadı...";
            }


        }

        /// <summary>
        /// Looks up errorCode in one switch grouped by range: small non-negative transaction
        /// results, -1 to -34 for the DLL_RETCODE entries, 2000 to 2086 for application errors, and
        /// 2301 to 2341, 2400 to 2445 and 2480 for GMP3 errors. Values in the gaps between ranges,
        /// such as 33, -35, 2087, 2300, 2342 or 2446, return the fallback text.
        /// </summary>
        public static string DisplayErrorMessage(int errorCode)
        {
            // Matching is by exact value only, with no masking or range arithmetic, so each new
            // code has to be added as its own case.
            switch (errorCode)
            {

                    //DLL
                case (0): return "TRAN_RESULT_OK";
                // Apart from 0, the transaction results are single powers of two: 1, 2, 4, 8, 16
                // and 32. The switch does not split a combined value into bits, so 3 (1 | 2) or 6
                // (2 | 4) matches no case and returns the fallback text, and 64 is also unlisted.
                case (1): return "TRAN_RESULT_NOT_ALLOWED";
                case (2): return "TRAN_RESULT_TIMEOUT";
                case (4): return "TRAN_RESULT_USER_ABORT";
                case (8): return "TRAN_RESULT_EKU_PROBLEM";
                case (16): return "TRAN_RESULT_CONTINUE";
                case (32): return "TRAN_RESULT_NO_PAPER";

                // The negative values form a contiguous block from -1 down to -34 with no gaps.
                // Any negative code outside it, for example -35 or int.MinValue, falls to the
                // default.
                case (-1): return "DLL_RETCODE_PORT_NOT_OPEN";
                case (-2): return "DLL_RETCODE_ECR_DATA_ERR";
                case (-3): return "DLL_RETCODE_POS_DATA_ERR";
                case (-4): return "DLL_RETCODE_TIMEOUT";

                case (-5): return "DLL_RETCODE_DATA_SEND_ERR";
                case (-6): return "DLL_RETCODE_LENGHT_ERR";
                case (-7): return "DLL_RETCODE_SESSIONID_ERR";
                case (-8): return "DLL_RETCODE_DATA_RECV_ERR";
                case (-9): return "DLL_RETCODE_RETRY_ERR";
                case (-10): return "DLL_RETCODE_RECV_EOT";
                case (-11): return "DLL_RETCODE_LEN_TOO_LONG";

                case (-12): return "DLL_RETCODE_FAIL";
                case (-13): return "DLL_RETCODE_ERROR_STX";
                case (-14): return "DLL_RETCODE_ERROR_ETX";
                case (-15): return "DLL_RETCODE_ERROR_CRC";
                case (-16): return "DLL_RETCODE_ERROR_MSGTYPE";
                case (-17): return "DLL_RETCODE_ERROR_ERR";
                case (-18): return "DLL_RETCODE_ERROR_SID";
                case (-19): return "DLL_RETCODE_ERROR_EOT";
                case (-20): return "DLL_RETCODE_STATUS_CODE_ERR";
                case (-21): return "DLL_RETCODE_LEN_TOO_SHORT";
                case (-22): return "DLL_RETCODE_DEMO_VERSION";
                case (-23): return "DLL_RETCODE_FILE_OPEN_ERR";
                case (-24): return "DLL_RETCODE_KEY_ERROR";
                case (-25): return "DLL_RETCODE_TERMSN_ERROR";
                case (-26): return "DLL_RETCODE_ERROR_LRC";

                // Codes -27 to -33 are looked up the same way as the failures above. The method
                // attaches no severity, so whether a value such as -30 counts as an error is left
                // to the caller.
                case (-27): return "DLL_RETCODE_REC_EOT_OK";
                case (-28): return "DLL_RETCODE_ACK_NOT_RECEIVED";
                case (-29): return "DLL_RETCODE_RECV_BUSY";
                case (-30): return "DLL_RETCODE_RECV_ACK";
                case (-31): return "DLL_RETCODE_RECV_NAK";
                case (-32): return "DLL_RETCODE_INTERCHAR_TIMEOUT";
                case (-33): return "DLL_RETCODE_PAIRING_REQUIRED";

                // -34 closes the negative block. A further DLL_RETCODE entry needs -35 or lower to
                // stay distinct, since a repeated label will not compile.
                case (-34): return "DLL_RETCODE_WORG_PING_RETURN";

                //APP
                case (2000): return "APP_ERR_FISCAL_EXCHANGE_RATES_NOT_FOUND";
                // Every number from 2000 to 2086 has an entry, so within this range no code falls
                // through to the default.
                case (2001): return "APP_ERR_FISCAL_ALREADY_CANCELED_ITEM";
                case (2002): return "APP_ERR_FISCAL_INVALID_DISCOUNT_RATE";
                case (2003): return "APP_ERR_FISCAL_DISCOUNT_RATE_NOT_SET";
                case (2004): return "APP_ERR_FISCAL_INVALID_INCREASE_RATE";
                case (2005): return "APP_ERR_FISCAL_INCREASE_RATE_NOT_SET";
                case (2006): return "APP_ERR_FISCAL_DISCOUNT_ALREADY_DONE";
                case (2007): return "APP_ERR_FISCAL_INCREASE_ALREADY_DONE";
                case (2008): return "APP_ERR_FISCAL_NO_PRETOTAL";
                case (2009): return "APP_ERR_FISCAL_INVALID_ENTRY";
                case (2010): return "APP_ERR_FISCAL_KDV_RATE_NOT_FOUND";
                case (2011): return "APP_ERR_FISCAL_TICKET_LIMIT_EXCEED";
                case (2012): return "APP_ERR_FISCAL_SALE_ITEM_LIMIT_EXCEED";
                case (2013): return "APP_ERR_FISCAL_CASH_ENTRY_LIMIT_EXCED";
                case (2014): return "APP_ERR_FISCAL_INVALID_CURRENCY";
                case (2015): return "APP_ERR_NOT_ALLOWED_BEFORE_GIB_CONNECTION";
                case (2016): return "APP_ERR_KISIM_FIYAT_LIMITI_ASILAMAZ";
                case (2017): return "APP_ERR_FISCAL_DEPARTMENT_ENTRY_INCOMPLETE";
                // 2018 and 2000 differ only by a plural in their names but are separate codes.
                // Compare the integer rather than the returned string when telling them apart.
                case (2018): return "APP_ERR_FISCAL_EXCHANGE_RATE_NOT_FOUND";
                case (2019): return "APP_ERR_APL_CRC_ERROR";
                case (2020): return "APP_ERR_APL_VERS_ERROR";
                case (2021): return "APP_ERR_APL_COMPLETE_PAYMENT";
                case (2022): return "APP_ERR_APL_CREDIT_CANNOT_BIGGER_THAN_REMAIN_AMOUNT";
                case (2023): return "APP_ERR_APL_CREDIT_PAID_AMOUNT_MISSING";
                case (2024): return "APP_ERR_APL_CREDIT_PAID_ONLY_ONE_TIME_ALLOWED";
                case (2025): return "APP_ERR_FISCAL_INVALID_DATE_TIME";
                case (2026): return "APP_ERR_MAX_RECEIPT_COUNTER_REACHED";
                case (2027): return "APP_ERR_APL_NO_PAPER";
                case (2028): return "APP_ERR_APL_PARAMETRE_NOT_FOUND";
                case (2029): return "APP_ERR_EKU_SOFTWARE_VERSION";
                case (2030): return "APP_ERR_FISCAL_SOFTWARE_VERSION";
                case (2031): return "APP_ERR_CIHAZ_GECICI_OLARAK_KAPATILDI";
                case (2032): return "APP_ERR_CIHAZ_ACIL_MODA_ALINMIS";
                case (2033): return "APP_ERR_APL_DAILY_MEMORY_DELETED";
                case (2034): return "APP_ERR_APL_CUMULATIVE_COUNTER_FULL";
                case (2035): return "APP_ERR_APL_OUT_OF_SERVICE";
                case (2036): return "APP_ERR_APL_OUT_OF_SERVICE_WARNING";
                case (2037): return "APP_ERR_APL_FONT_FILE_LOAD";
                case (2038): return "APP_ERR_APL_FONT_POLICY_NOT_FOUND";
                case (2039): return "APP_ERR_APL_CREDIT_PAY_AMOUNT_ZERO";
                // This application-level database code is not passed on to DisplayDBErrorMessage,
                // so the returned text carries no SQLite detail.
                case (2040): return "APP_ERR_APL_DB_ERROR";
                case (2041): return "APP_ERR_TICKET_SALE_ITEM_LIMIT_EXCEED";
                case (2042): return "APP_ERR_APL_PIN_ERROR";
                case (2043): return "APP_ERR_PAYMENT_APPL_MESSAGE";
                case (2044): return "APP_ERR_APL_DB_DUBLICATE_RECORD";
                case (2045): return "APP_ERR_APL_TRANSACTION_CORRUPTED";
                case (2046): return "APP_ERR_APL_PAYMENT_MUST_COMPLETE";
                case (2047): return "APP_ERR_INVOICE_LIMIT_EXCEED";
                case (2048): return "APP_ERR_TRANSACTION_NOT_SAVED";
                case (2049): return "APP_ERR_INVOICE_NO_ENTRY";
                case (2050): return "APP_ERR_INACTIVE_PERIPHERAL";
                case (2051): return "APP_ERR_DEVICE_CLOSED";
                case (2052): return "APP_ERR_TEST_REQUIRED";
                case (2053): return "APP_ERR_CASHIER_ENTRY_REQUIRED";
                case (2054): return "APP_ERR_FLIGHT_MODE";
                case (2055): return "APP_ERR_NO_PARAM";
                case (2056): return "APP_ERR_NOT_FISCAL";
                case (2057): return "APP_ERR_FISCAL_RECORD_NOT_AVAILABLE";
                case (2058): return "APP_ERR_CITIZEN_NUMBER_ENTRY";
                case (2059): return "APP_ERR_INVALID_USER_MODE";
                case (2060): return "APP_ERR_PAYMENT_NOT_ALLOWED";
                case (2061): return "APP_ERR_NO_CASH";
                case (2062): return "APP_ERR_PARAMETER_DW_ERROR_FOR_TEST";
                case (2063): return "APP_ERR_MAX_TRY_COUNTER_EXCEED";
                case (2064): return "APP_ERR_NOT_ALLOWED";
                case (2065): return "APP_ERR_RESOURCE_PROBLEM";
                case (2066): return "APP_ERR_ITEM_PRICE_NOT_EXISTS";
                case (2067): return "APP_ERR_FIS_LIMITI_ASILAMAZ";
                case (2068): return "APP_ERR_NO_ITEM";
                case (2069): return "APP_ERR_PAYMENT_FOUND";
                case (2070): return "APP_ERR_MATRAHSIZ_FOUND";
                case (2071): return "APP_ERR_NOT_APPROVED";
                case (2072): return "APP_ERR_ONLY_COUPON";
                case (2073): return "APP_ERR_NO_AMOUNT";
                case (2074): return "APP_ERR_CURRENCY_NOT_SUPPORTED";
                case (2075): return "APP_ERR_TICKET_TOTAL_CANNOT_BE_ZERO";
                case (2076): return "APP_ERR_INVOICE_NOT_ALLOWED";
                case (2077): return "APP_ERR_TICKET_HEADER_NOT_PRINTED";
                case (2078): return "APP_ERR_TICKET_HEADER_ALREADY_PRINTED";
                case (2079): return "APP_ERR_PLU_NOT_FOUND";
                case (2080): return "APP_ERR_ALREADY_DONE";
                case (2081): return "APP_ERR_INVALID_PARAMETER_TAXINDEX";
                case (2082): return "APP_ERR_INVALID_PARAMETER_TAXRATE";
                case (2083): return "APP_ERR_MISSING_PARAMETER";
                case (2084): return "APP_ERR_MISMATCH_PARAMETER";
                case (2085): return "APP_ERR_PAYMENT_NOT_SUCCESSFUL_AND_NO_MORE_ERROR_CODE";
                // 2085 and 2086 differ only in whether further error codes follow. This lookup
                // returns the one name and reads nothing further.
                case (2086): return "APP_ERR_PAYMENT_NOT_SUCCESSFUL_AND_MORE_ERROR_CODE";

                //GMP3
                case (2301): return "APP_ERR_GMP3_UNDEFINED_OKC_MODEL";
                // The first GMP3 block runs from 2301 to 2341 without gaps. 2300 itself has no
                // entry and returns the fallback text.
                case (2302): return "APP_ERR_GMP3_UNDEFINED_OKC_VENDOR";
                case (2303): return "APP_ERR_GMP3_UNDEFINED_OKC_SICILNO";
                case (2304): return "APP_ERR_GMP3_UNDEFINED_CIHAZ_MODEL";
                case (2305): return "APP_ERR_GMP3_UNDEFINED_CIHAZ_VENDOR";
                case (2306): return "APP_ERR_GMP3_UNDEFINED_CIHAZ_SERINO";
                case (2307): return "APP_ERR_GMP3_UNDEFINED_MSG_TYPE";
                case (2308): return "APP_ERR_GMP3_UNDEFINED_MISSING_PARAMETER";
                case (2309): return "APP_ERR_GMP3_INVALID_SEQUENCE_NUMBER";
                case (2310): return "APP_ERR_GMP3_INVALID_DATE_TIME";
                case (2311): return "APP_ERR_GMP3_MISSING_TDES_KEY";
                case (2312): return "APP_ERR_GMP3_INVALID_KCV";
                case (2313): return "APP_ERR_GMP3_TEST_NOT_SUCCESSFULLY_COMPLETED";
                case (2314): return "APP_ERR_GMP3_TIMEOUT";
                case (2315): return "APP_ERR_GMP3_CERTIFICATE";
                case (2316): return "APP_ERR_GMP3_VERIFY";
                case (2317): return "APP_ERR_GMP3_INVALID_HANDLE";
                case (2318): return "APP_ERR_GMP3_CRC";
                case (2319): return "APP_ERR_GMP3_LEN";
                case (2320): return "APP_ERR_GMP3_STX";
                case (2321): return "APP_ERR_GMP3_ETX";
                case (2322): return "APP_ERR_GMP3_NACK";
                case (2323): return "APP_ERR_GMP3_ACK";
                case (2324): return "APP_ERR_GMP3_RECEIVE";
                case (2325): return "APP_ERR_GMP3_SEND";
                case (2326): return "APP_ERR_GMP3_PARSE";
                case (2327): return "APP_ERR_GMP3_USER_BREAK";
                case (2328): return "APP_ERR_GMP3_PROTOCOL";
                case (2329): return "APP_ERR_GMP3_PAIRING_REQUIRED";
                case (2330): return "APP_ERR_GMP3_UNKNOWN_DEVICE";
                case (2331): return "APP_ERR_GMP3_VERSION_MISMATCH";
                case (2332): return "APP_ERR_GMP3_NO_PRIME_NUMBER";
                case (2333): return "APP_ERR_GMP3_PERMISSION";
                case (2334): return "APP_ERR_GMP3_INCORRECT_DEVICE";
                case (2335): return "APP_ERR_GMP3_MEMORY_READ_ERROR";
                case (2336): return "APP_ERR_GMP3_MEMORY_WRITE_ERROR";
                case (2337): return "APP_ERR_GMP3_MEMORY_ERASE_ERROR";
                case (2338): return "APP_ERR_GMP3_APP_CHECKSUM_MISMATCH";
                case (2339): return "APP_ERR_GMP3_APP_DATE_EXPIRED";
                case (2340): return "APP_ERR_GMP3_TCP_RECEIVE_ERROR";
                case (2341): return "APP_ERR_GMP3_NO_HANDLE";
                // The second GMP3 block starts at 2400 and is contiguous up to 2445, which leaves
                // 2342 to 2399 unmapped.
                case (2400): return "APP_ERR_GMP3_PAYMENT_KDV_NOT_AVAILABLE";
                case (2401): return "APP_ERR_GMP3_ITEM_NOT_AVAILABLE"; 
                case (2402): return "APP_ERR_GMP3_OKC_KISIM_UNKNOWN";
                case (2403): return "APP_ERR_GMP3_DOVIZ_UNKNOWN";
                case (2404): return "APP_ERR_GMP3_KASIYER_UNKNOWN";
                case (2405): return "APP_ERR_GMP3_FUNC_OKC_PARAMETRE";
                case (2406): return "APP_ERR_GMP3_FATURA_ODEME_PARAMETRE";
                case (2407): return "APP_ERR_GMP3_Z_RAPOR";
                case (2408): return "APP_ERR_GMP3_X_RAPOR";
                case (2409): return "APP_ERR_GMP3_BATTERY_LEVEL";
                case (2410): return "APP_ERR_GMP3_EKU_RAPOR_TYPE";
                case (2411): return "APP_ERR_GMP3_EKU_STATE";
                case (2412): return "APP_ERR_GMP3_ECR_NOT_FISCAL";
                case (2413): return "APP_ERR_GMP3_NO_FUNCTION";
                case (2414): return "APP_ERR_GMP3_MALI_KUMULATIF_RAPOR";
                case (2415): return "APP_ERR_GMP3_SINEMA_BILET_DESTEGI";
                case (2416): return "APP_ERR_GMP3_PARAMETRE_HATASI";
                case (2417): return "APP_ERR_GMP3_Z_REQUIRED";
                case (2418): return "APP_ERR_GMP3_UNSUPPORTED";
                case (2419): return "APP_ERR_GMP3_SINEMA_URUN_SAYISI";
                case (2420): return "APP_ERR_GMP3_PAYMENT_CANCELLED";
                case (2421): return "APP_ERR_GMP3_ITEM_URUN_SAYISI";
                case (2422): return "APP_ERR_GMP3_RESOURCE_PROBLEM";
                case (2423): return "APP_ERR_GMP3_PLU_NOT_FOUND";
                case (2424): return "APP_ERR_GMP3_NOT_PROPER_DISCOUNT";
                case (2425): return "APP_ERR_GMP3_BIRIM_NOT_FOUND";
                case (2426): return "APP_ERR_GMP3_MIKTAR_NOT_FOUND";
                case (2427): return "APP_ERR_GMP3_URUN_ADI_NOT_FOUND";
                case (2428): return "APP_ERR_GMP3_TUTAR_NOT_FOUND";
                case (2429): return "APP_ERR_GMP3_UNKNOWN_ISLEM_TIPI";
                case (2430): return "APP_ERR_GMP3_VERGI_NOT_AVAILABLE";
                case (2431): return "APP_ERR_GMP3_ISLEM_NOT_ALLOWED";
                case (2432): return "APP_ERR_GMP3_CURRENCY_NOT_AVAILABLE";
                case (2433): return "APP_ERR_GMP3_FIS_ITEM_NOT_ALLOWED";
                case (2434): return "APP_ERR_GMP3_FATURA_PARAMETER_MISSING";
                case (2435): return "APP_ERR_GMP3_FATURA_TARIHI_MISSING";
                case (2436): return "APP_ERR_GMP3_TUTAR_NOT_REQUIRED";
                case (2437): return "APP_ERR_GMP3_TUTAR_REQUIRED";
                case (2438): return "APP_ERR_GMP3_INCORRECT_PASSWORD";
                case (2439): return "APP_ERR_GMP3_INACTIVE_CASHIER_INDEX";
                case (2440): return "APP_ERR_GMP3_APPLICATION_NOT_FOUND";
                case (2441): return "APP_ERR_GMP3_UNDEFINED_TAG";
                case (2442): return "APP_ERR_GMP3_SAVE_ECR_HEADER";
                case (2443): return "APP_ERR_GMP3_INVALID_RECIPT_LIMIT";
                case (2444): return "APP_ERR_GMP3_PAYMENT";
                case (2445): return "APP_ERR_GMP3_TRANSACTION_IS_ACTIVE";
                // 2480 stands alone. Every value from 2446 to 2479 and every value above 2480, for
                // example 2450 or 2481, returns the fallback text.
                case (2480): return "APP_ERR_GMP3_NO_EMPTY_KEY_SLOT";

                // The default catches every int not listed above, so the method never throws and
                // never returns null.
                default: return "Hata Kodu Bulunamadı...";
            }
        }
    }
}
