/*
 * Stand-in for the Ingenico register's native library (GMPSmartDLL.dll); it is not the maker's
 * library. It also stands in for the register itself, inside the calling process: it keeps one
 * ticket, the receipt and Z numbers, 12 departments and 8 tax rates, and works from what it is
 * sent. The structures mirror ValneLio/src/Ingenico/WinAPIs.cs, packed 1; amounts are in hundredths.
 *
 *   TicketHeader opens a ticket (GetHandle is non-zero until Close); ItemSale adds amount x count;
 *   PaymentCash and PaymentBankingCard add payments, with cash back over the total; the print calls
 *   need a fully paid ticket; Close ends a paid ticket and counts its receipt number, and leaves an
 *   unpaid one pending, so Start_UniqueID answers 2080 until GetTicket reloads it or VoidAll voids
 *   it (a voided ticket takes no receipt number); the Z report is refused while a ticket is open, raises the Z number and starts receipt
 *   numbers again.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#pragma pack(push, 1)
typedef struct { uint8_t In_ProcOrderNum[3], In_ProcDate[3], In_ProcTime[3];
                 char In_DeviceBrand[16], In_DeviceModel[16], In_DeviceSerialNum[16], In_DeviceRegisterNo[16]; } stGMPPair;
typedef struct { uint32_t ErrorCode; uint8_t ProcOrderNum[3], ProcDate[3], ProcTime[3];
                 char szEcrBrand[16], szEcrModel[16], szEcrSerialNum[16]; } stGMPPairResp;
typedef struct { uint32_t type, subType; uint8_t deptIndex; uint32_t amount; uint16_t currency; uint32_t count;
                 uint8_t unitType, pluPriceIndex, countPrecition; char name[41], barcode[21]; } ST_ITEM;
typedef struct { uint32_t typeOfPayment, subtypeOfPayment, payAmount; uint16_t payAmountCurrencyCode; } ST_PAYMENT_REQUEST;
typedef struct { char pan[20], expireDate[6]; } ST_CARD_INFO;
typedef struct { uint32_t ErrorCode; char ErrorMsg[41]; uint32_t AppErrorCode; char AppErrorMsg[41]; } ST_PAYMENT_ERR_MESSAGE;
typedef struct { char bankName[25]; uint8_t authorizeCode[7]; ST_CARD_INFO stCard; ST_PAYMENT_ERR_MESSAGE stPaymentErrMessage; } ST_BANK_PAYMENT_INFO;
typedef struct { uint32_t typeOfPayment, subtypeOfPayment, payAmount; uint16_t payAmountCurrencyCode; ST_BANK_PAYMENT_INFO stBankPayment; } ST_PAYMENT;
#define MAX_ITEMS 24
#define MAX_PAYMENTS 8
typedef struct { uint32_t FNo, ZNo, TotalReceiptAmount, invoiceAmount, CashBackAmount, TotalReceiptPayment;
                 uint16_t totalNumberOfItems, numberOfItemsInThis, totalNumberOfPayments, numberOfPaymentsInThis,
                          totalNumberOfPrinterLines, numberOfPrinterLinesInThis;
                 ST_ITEM SaleInfo[MAX_ITEMS]; ST_PAYMENT stPayment[MAX_PAYMENTS]; } ST_TICKET;
typedef struct { uint32_t flag; uint8_t len; uint8_t message[49]; } ST_USER_MESSAGE;
typedef struct { uint16_t taxRate; } ST_TaxRate;
typedef struct { char szDeptName[21]; uint8_t u8TaxIndex; int32_t iCurrencyType, iUnitType; uint64_t u64Price, u64Limit; } ST_Department;
typedef struct { uint8_t supervisor[13]; } ST_FunctionParameters;
#pragma pack(pop)

/* Error codes, named as ValneLio's ErrorClass names them. */
#define GMP_ERR_NONE 0
#define APP_ERR_FISCAL_DEPARTMENT_ENTRY_INCOMPLETE 2017
#define APP_ERR_TICKET_SALE_ITEM_LIMIT_EXCEED 2041
#define APP_ERR_APL_PAYMENT_MUST_COMPLETE 2046
#define APP_ERR_NO_ITEM 2068
#define APP_ERR_TICKET_HEADER_ALREADY_PRINTED 2078
#define APP_ERR_ALREADY_DONE 2080
#define APP_ERR_INVALID_PARAMETER_TAXINDEX 2081
#define APP_ERR_GMP3_UNDEFINED_CIHAZ_SERINO 2306
#define APP_ERR_GMP3_NO_HANDLE 2341
#define APP_ERR_GMP3_NO_FUNCTION 2413
#define APP_ERR_GMP3_TRANSACTION_IS_ACTIVE 2445

#define PAYMENT_CASH_TL 1
#define PAYMENT_BANKING_CARD 4
#define FUNC_BIT_Z_RAPOR 0x02
#define DEPARTMENT_COUNT 12
#define TAX_RATE_COUNT 8

static char iniFilePath[260];
static int ticketOpen, ticketPending;
static ST_TICKET ticket;
static uint32_t lastFNo, zNo = 1, approvalCounter;
static ST_TaxRate taxRates[TAX_RATE_COUNT] = { {0}, {100}, {1000}, {2000} };
static ST_Department departments[DEPARTMENT_COUNT];

static void InitDepartments(void)
{
    int i;
    if (departments[0].szDeptName[0])
        return;
    for (i = 0; i < DEPARTMENT_COUNT; i++)
    {
        snprintf(departments[i].szDeptName, sizeof(departments[i].szDeptName), "KISIM %d", i + 1);
        departments[i].iCurrencyType = 949;
        departments[i].u64Limit = 99999999;
    }
}

int SetIniFilePath(const char *path)
{
    strncpy(iniFilePath, path ? path : "", sizeof(iniFilePath) - 1);
    return GMP_ERR_NONE;
}

/* The reply carries the pairing's order number, date and time back with the register's identity. */
int GMP_StartPairingInitEx(stGMPPair *pair, stGMPPairResp *resp)
{
    memset(resp, 0, sizeof(*resp));
    if (pair->In_DeviceSerialNum[0] == 0)
        return resp->ErrorCode = APP_ERR_GMP3_UNDEFINED_CIHAZ_SERINO;
    memcpy(resp->ProcOrderNum, pair->In_ProcOrderNum, 3);
    memcpy(resp->ProcDate, pair->In_ProcDate, 3);
    memcpy(resp->ProcTime, pair->In_ProcTime, 3);
    strcpy(resp->szEcrBrand, "STANDIN");
    strcpy(resp->szEcrModel, "GMP3");
    snprintf(resp->szEcrSerialNum, sizeof(resp->szEcrSerialNum), "ST%.13s", pair->In_DeviceRegisterNo);
    return GMP_ERR_NONE;
}

uint64_t FiscalPrinter_GetHandle(void)
{
    return ticketOpen ? 1 : 0;
}

int FiscalPrinter_Start_UniqueID(const uint8_t *uniqueId, int timeout)
{
    (void)uniqueId;
    (void)timeout;
    return ticketPending ? APP_ERR_ALREADY_DONE : GMP_ERR_NONE;
}

int FiscalPrinter_TicketHeader(int transactionFiscalType, int ticketType, int timeout)
{
    (void)transactionFiscalType;
    (void)ticketType;
    (void)timeout;
    if (ticketOpen)
        return APP_ERR_TICKET_HEADER_ALREADY_PRINTED;
    if (ticketPending)
        return APP_ERR_ALREADY_DONE;
    memset(&ticket, 0, sizeof(ticket));
    ticket.FNo = lastFNo + 1;
    ticket.ZNo = zNo;
    ticketOpen = 1;
    return GMP_ERR_NONE;
}

int FiscalPrinter_ItemSale(ST_ITEM *item, ST_TICKET *out, int timeout)
{
    uint64_t divisor = 1;
    int i;
    (void)timeout;
    if (!ticketOpen)
        return APP_ERR_GMP3_NO_HANDLE;
    if (ticket.numberOfItemsInThis == MAX_ITEMS)
        return APP_ERR_TICKET_SALE_ITEM_LIMIT_EXCEED;
    if (item->deptIndex >= DEPARTMENT_COUNT)
        return APP_ERR_FISCAL_DEPARTMENT_ENTRY_INCOMPLETE;
    for (i = 0; i < item->countPrecition; i++)
        divisor *= 10;
    ticket.SaleInfo[ticket.numberOfItemsInThis++] = *item;
    ticket.totalNumberOfItems = ticket.numberOfItemsInThis;
    ticket.TotalReceiptAmount += (uint32_t)((uint64_t)item->amount * item->count / divisor);
    *out = ticket;
    return GMP_ERR_NONE;
}

static ST_PAYMENT *AddPayment(uint32_t type, uint32_t subtype, uint32_t amount, uint16_t currency)
{
    ST_PAYMENT *payment = &ticket.stPayment[ticket.numberOfPaymentsInThis++];
    memset(payment, 0, sizeof(*payment));
    payment->typeOfPayment = type;
    payment->subtypeOfPayment = subtype;
    payment->payAmount = amount;
    payment->payAmountCurrencyCode = currency;
    ticket.totalNumberOfPayments = ticket.numberOfPaymentsInThis;
    ticket.TotalReceiptPayment += amount;
    if (ticket.TotalReceiptPayment > ticket.TotalReceiptAmount)
        ticket.CashBackAmount = ticket.TotalReceiptPayment - ticket.TotalReceiptAmount;
    return payment;
}

static int CheckPayable(void)
{
    if (!ticketOpen)
        return APP_ERR_GMP3_NO_HANDLE;
    if (ticket.numberOfItemsInThis == 0)
        return APP_ERR_NO_ITEM;
    if (ticket.numberOfPaymentsInThis == MAX_PAYMENTS)
        return APP_ERR_APL_PAYMENT_MUST_COMPLETE;
    return GMP_ERR_NONE;
}

int FiscalPrinter_PaymentCash(uint32_t payAmount, uint16_t currency, ST_TICKET *out, int timeout)
{
    int err = CheckPayable();
    (void)timeout;
    if (err != GMP_ERR_NONE)
        return err;
    AddPayment(PAYMENT_CASH_TL, 0, payAmount, currency);
    *out = ticket;
    return GMP_ERR_NONE;
}

/* Each card payment gets the bank's name, an approval code and a masked card number. */
int FiscalPrinter_PaymentBankingCard(ST_PAYMENT_REQUEST *requests, uint16_t numberOfPayments, ST_TICKET *out, int timeout)
{
    int i, err;
    (void)timeout;
    for (i = 0; i < numberOfPayments; i++)
    {
        ST_PAYMENT *payment;
        char code[8];
        if ((err = CheckPayable()) != GMP_ERR_NONE)
            return err;
        payment = AddPayment(PAYMENT_BANKING_CARD, requests[i].subtypeOfPayment, requests[i].payAmount,
                             requests[i].payAmountCurrencyCode);
        approvalCounter++;
        strcpy(payment->stBankPayment.bankName, "STANDIN BANK");
        snprintf(code, sizeof(code), "%06u", approvalCounter % 1000000);
        memcpy(payment->stBankPayment.authorizeCode, code, 6);
        snprintf(payment->stBankPayment.stCard.pan, sizeof(payment->stBankPayment.stCard.pan), "************%04u", approvalCounter % 10000);
        strcpy(payment->stBankPayment.stCard.expireDate, "12/30");
    }
    *out = ticket;
    return GMP_ERR_NONE;
}

static int CheckPaid(void)
{
    if (!ticketOpen)
        return APP_ERR_GMP3_NO_HANDLE;
    if (ticket.numberOfItemsInThis == 0 || ticket.TotalReceiptPayment < ticket.TotalReceiptAmount)
        return APP_ERR_APL_PAYMENT_MUST_COMPLETE;
    return GMP_ERR_NONE;
}

int FiscalPrinter_PrintTotalsAndPayments(int timeout)
{
    (void)timeout;
    return CheckPaid();
}

int FiscalPrinter_PrintBeforeMF(int timeout)
{
    (void)timeout;
    return CheckPaid();
}

int FiscalPrinter_PrintUserMessage(ST_USER_MESSAGE *messages, uint16_t numberOfMessages, ST_TICKET *out, int timeout)
{
    int i, err = CheckPaid();
    (void)timeout;
    if (err != GMP_ERR_NONE)
        return err;
    for (i = 0; i < numberOfMessages; i++)
        ticket.numberOfPrinterLinesInThis++;
    ticket.totalNumberOfPrinterLines = ticket.numberOfPrinterLinesInThis;
    (void)messages;
    *out = ticket;
    return GMP_ERR_NONE;
}

int FiscalPrinter_PrintTMF(int timeout)
{
    (void)timeout;
    return CheckPaid();
}

int FiscalPrinter_Close(int timeout)
{
    (void)timeout;
    if (!ticketOpen)
        return GMP_ERR_NONE;
    ticketOpen = 0;
    if (ticket.numberOfItemsInThis > 0 && ticket.TotalReceiptPayment >= ticket.TotalReceiptAmount)
        lastFNo = ticket.FNo;
    else
        ticketPending = 1;
    return GMP_ERR_NONE;
}

/* Reloads the pending ticket: it is open again and comes back whole. */
int FiscalPrinter_GetTicket(ST_TICKET *out, int timeout)
{
    (void)timeout;
    if (!ticketOpen && !ticketPending)
        return APP_ERR_GMP3_NO_HANDLE;
    ticketPending = 0;
    ticketOpen = 1;
    *out = ticket;
    return GMP_ERR_NONE;
}

int FiscalPrinter_VoidAll(ST_TICKET *out, int timeout)
{
    (void)timeout;
    if (!ticketOpen && !ticketPending)
        return APP_ERR_GMP3_NO_HANDLE;
    ticketPending = 0;
    ticketOpen = 0;
    *out = ticket;
    return GMP_ERR_NONE;
}

int FiscalPrinter_GetTaxRates(int *numberOfTotalRecords, int *numberOfRecordsInThis, ST_TaxRate *rates, int maxNumberOfRecords)
{
    int count = maxNumberOfRecords < TAX_RATE_COUNT ? maxNumberOfRecords : TAX_RATE_COUNT;
    memcpy(rates, taxRates, count * sizeof(ST_TaxRate));
    *numberOfTotalRecords = TAX_RATE_COUNT;
    *numberOfRecordsInThis = count;
    return GMP_ERR_NONE;
}

int FiscalPrinter_GetDepartments(int *numberOfTotalRecords, int *numberOfRecordsInThis, ST_Department *out, int maxNumberOfRecords)
{
    int count = maxNumberOfRecords < DEPARTMENT_COUNT ? maxNumberOfRecords : DEPARTMENT_COUNT;
    InitDepartments();
    memcpy(out, departments, count * sizeof(ST_Department));
    *numberOfTotalRecords = DEPARTMENT_COUNT;
    *numberOfRecordsInThis = count;
    return GMP_ERR_NONE;
}

int FiscalPrinter_SetDepartments(const ST_Department *in, int numberOfDepartments, const char *password)
{
    int i;
    (void)password;
    InitDepartments();
    if (numberOfDepartments > DEPARTMENT_COUNT)
        numberOfDepartments = DEPARTMENT_COUNT;
    for (i = 0; i < numberOfDepartments; i++)
        if (in[i].u8TaxIndex >= TAX_RATE_COUNT)
            return APP_ERR_INVALID_PARAMETER_TAXINDEX;
    memcpy(departments, in, numberOfDepartments * sizeof(ST_Department));
    return GMP_ERR_NONE;
}

int FiscalPrinter_FunctionReports(int functionFlags, ST_FunctionParameters *parameters, int timeout)
{
    (void)parameters;
    (void)timeout;
    if (!(functionFlags & FUNC_BIT_Z_RAPOR))
        return APP_ERR_GMP3_NO_FUNCTION;
    if (ticketOpen || ticketPending)
        return APP_ERR_GMP3_TRANSACTION_IS_ACTIVE;
    zNo++;
    lastFNo = 0;
    return GMP_ERR_NONE;
}
