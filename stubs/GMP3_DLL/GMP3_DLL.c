/*
 * Stand-in for the register maker's native transport library (GMP3_DLL.dll), which
 * IntegrationCore loads as "extra/GMP3_DLL.dll". It is not the maker's library: it carries the
 * request bytes over plain TCP (no encryption) to COMPARAM.ip:port, closes its sending side, and
 * reads the reply up to the end of the connection. The register at the other end is
 * stubs/register/register.py. Pairing sends the PairDevice message that InternalTagNames
 * describes and takes the fiscal ID from the reply.
 *
 * Error codes that GetErrorCode returns after a failed call:
 *   1 no connection, 2 sending failed, 3 no reply in time, 4 reply longer than the caller's
 *   buffer, 5 pairing refused or its reply unreadable.
 * COMPARAM.timeout is in seconds for pairing and messages and in milliseconds for Client_SendData.
 */
#include <arpa/inet.h>
#include <errno.h>
#include <netinet/in.h>
#include <poll.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

#pragma pack(push, 1)
typedef struct
{
    char ip[16];
    int port;
    unsigned char commType;
    int timeout;
} COMPARAM;
#pragma pack(pop)

#define ERR_NO_CONNECTION 1
#define ERR_SEND 2
#define ERR_NO_REPLY 3
#define ERR_REPLY_TOO_LONG 4
#define ERR_PAIRING 5

/* IntegrationCore hands a 2048-byte buffer to the message calls. */
#define RECV_BUFFER_SIZE 2048

#define TAG_PAIR_DEVICE_1 0xDF
#define TAG_PAIR_DEVICE_2 0x0F
#define TAG_RESPONSE_CODE 0x0B
#define TAG_FISCAL_ID 0x0C
#define TAG_TERMINAL_SERIAL 0x5D

static int lastError = 0;
static char terminalSerial[64] = "";

int SetTerminalInfo(const char *serialNumber, const char *ecrVendorName, const char *model)
{
    (void)ecrVendorName;
    (void)model;
    strncpy(terminalSerial, serialNumber ? serialNumber : "", sizeof(terminalSerial) - 1);
    return 0;
}

int GetErrorCode(void)
{
    return lastError;
}

/* A connect interrupted by a signal goes on in the background: wait for it and read its result. */
static int ConnectInterrupted(int sock, int timeoutMs)
{
    struct pollfd pfd = { sock, POLLOUT, 0 };
    int error = 0, polled;
    socklen_t len = sizeof(error);
    if (errno != EINTR)
        return 0;
    while ((polled = poll(&pfd, 1, timeoutMs)) < 0 && errno == EINTR)
        ;
    return polled == 1 && getsockopt(sock, SOL_SOCKET, SO_ERROR, &error, &len) == 0 && error == 0;
}

/* Sends the request and reads the whole reply into a new buffer; returns 0 or an error code. */
static int Exchange(const COMPARAM *comParam, const unsigned char *sendBuf, int sendLen,
                    unsigned char **reply, int *replyLen, int timeoutMs)
{
    struct sockaddr_in address;
    struct timeval tv;
    int sock, sent = 0, capacity = 4096, got;

    *reply = NULL;
    *replyLen = 0;

    memset(&address, 0, sizeof(address));
    address.sin_family = AF_INET;
    address.sin_port = htons((unsigned short)comParam->port);
    if (inet_pton(AF_INET, comParam->ip, &address.sin_addr) != 1)
        return ERR_NO_CONNECTION;

    sock = socket(AF_INET, SOCK_STREAM, 0);
    if (sock < 0)
        return ERR_NO_CONNECTION;

    tv.tv_sec = timeoutMs / 1000;
    tv.tv_usec = (timeoutMs % 1000) * 1000;
    setsockopt(sock, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof(tv));
    setsockopt(sock, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof(tv));

    /* The host runtime's signals interrupt blocking calls (EINTR); they are waited out. */
    if (connect(sock, (struct sockaddr *)&address, sizeof(address)) != 0 && !ConnectInterrupted(sock, timeoutMs))
    {
        close(sock);
        return ERR_NO_CONNECTION;
    }

    while (sent < sendLen)
    {
        int n = (int)send(sock, sendBuf + sent, sendLen - sent, MSG_NOSIGNAL);
        if (n < 0 && errno == EINTR)
            continue;
        if (n <= 0)
        {
            close(sock);
            return ERR_SEND;
        }
        sent += n;
    }
    shutdown(sock, SHUT_WR);

    *reply = malloc(capacity);
    while ((got = (int)recv(sock, *reply + *replyLen, capacity - *replyLen, 0)) > 0 || (got < 0 && errno == EINTR))
    {
        if (got < 0)
            continue;
        *replyLen += got;
        if (*replyLen == capacity)
        {
            capacity *= 2;
            *reply = realloc(*reply, capacity);
        }
    }
    close(sock);

    if (got < 0 || *replyLen == 0)
    {
        free(*reply);
        *reply = NULL;
        *replyLen = 0;
        return ERR_NO_REPLY;
    }
    return 0;
}

static int Fail(int errorCode)
{
    lastError = errorCode;
    return errorCode;
}

/* Asks the register for its fiscal ID and copies it into szSerialNo (13 bytes). */
static int PairDevice(unsigned char *szSerialNo, COMPARAM *comParam)
{
    unsigned char request[80];
    unsigned char *reply;
    int serialLen = (int)strlen(terminalSerial), replyLen, index, end, code = -1, err;

    request[0] = TAG_PAIR_DEVICE_1;
    request[1] = TAG_PAIR_DEVICE_2;
    request[2] = (unsigned char)(serialLen + 2);
    request[3] = TAG_TERMINAL_SERIAL;
    request[4] = (unsigned char)serialLen;
    memcpy(request + 5, terminalSerial, serialLen);

    err = Exchange(comParam, request, serialLen + 5, &reply, &replyLen, comParam->timeout * 1000);
    if (err != 0)
        return Fail(err);

    /* DF 0F, a one-byte length, then one-byte tags with one-byte lengths. */
    if (replyLen < 3 || reply[0] != TAG_PAIR_DEVICE_1 || reply[1] != TAG_PAIR_DEVICE_2 || reply[2] + 3 > replyLen)
    {
        free(reply);
        return Fail(ERR_PAIRING);
    }
    end = 3 + reply[2];
    for (index = 3; index + 2 <= end && index + 2 + reply[index + 1] <= end; index += 2 + reply[index + 1])
    {
        int len = reply[index + 1];
        if (reply[index] == TAG_RESPONSE_CODE && len == 2)
            code = (reply[index + 2] >> 4) * 1000 + (reply[index + 2] & 0x0F) * 100 + (reply[index + 3] >> 4) * 10 + (reply[index + 3] & 0x0F);
        if (reply[index] == TAG_FISCAL_ID)
            memcpy(szSerialNo, reply + index + 2, len < 13 ? len : 13);
    }
    free(reply);

    if (code != 0)
        return Fail(ERR_PAIRING);
    lastError = 0;
    return 0;
}

int Client_PairDevice(unsigned char *szSerialNo, COMPARAM *comParam)
{
    return PairDevice(szSerialNo, comParam);
}

int Server_PairDevice(unsigned char *szSerialNo, COMPARAM *comParam)
{
    return PairDevice(szSerialNo, comParam);
}

int Client_TransmitMsgClear(const char *szSerialNo, COMPARAM *comParam, const unsigned char *sendBuf,
                            int sendLen, unsigned char *recvBuf, short *rcvLen)
{
    unsigned char *reply;
    int replyLen, err;
    (void)szSerialNo;

    err = Exchange(comParam, sendBuf, sendLen, &reply, &replyLen, comParam->timeout * 1000);
    if (err != 0)
        return Fail(err);
    if (replyLen > RECV_BUFFER_SIZE)
    {
        free(reply);
        return Fail(ERR_REPLY_TOO_LONG);
    }
    memcpy(recvBuf, reply, replyLen);
    rcvLen[0] = (short)replyLen;
    free(reply);
    lastError = 0;
    return 0;
}

int Client_TransmitMsg(const char *szSerialNo, COMPARAM *comParam, const unsigned char *sendBuf,
                       int sendLen, unsigned char *recvBuf, short *rcvLen)
{
    return Client_TransmitMsgClear(szSerialNo, comParam, sendBuf, sendLen, recvBuf, rcvLen);
}

/* The reply is allocated here; the caller frees it with DLL_FreeMem. */
int Client_SendData(const char *szSerialNo, COMPARAM *comParam, const unsigned char *sendBuf, int sendLen,
                    unsigned char **recvBuf, int *rcvLen, unsigned char bEnc)
{
    int err;
    (void)szSerialNo;
    (void)bEnc;

    err = Exchange(comParam, sendBuf, sendLen, recvBuf, rcvLen, comParam->timeout);
    if (err != 0)
        return Fail(err);
    lastError = 0;
    return 0;
}

int DLL_FreeMem(unsigned char *bBlock)
{
    free(bBlock);
    return 0;
}
