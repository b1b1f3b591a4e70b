namespace IntegrationCore
{
    /// <summary>
    /// Result of a request. The positive codes are the response codes the register answers with;
    /// CommError is set on this side when no reply arrives.
    /// </summary>
    public enum FcrError
    {
        None = 0,
        Success = None,
        InvalidMessagePacket = 1,
        MachineIsOutOfOrder = 2,
        ReceiptNotFound = 3,
        WrongPassword = 4,
        ItemNotFound = 5,
        PaymentNotEnough = 6,
        ReferenceNumberUsed = 7,
        InvalidAcquirer = 8,
        InvalidBlockNumber = 9,
        ReceiptLimitExceeded = 10,
        CommError = -1
    }

    public enum ActivePassive
    {
        Passive = 0,
        Active = 1
    }

    public enum LineStyle
    {
        Normal = 0,
        Bold = 1,
        DoubleHeight = 2
    }
}
