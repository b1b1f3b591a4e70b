using System;

namespace ValneLio.Ingenico
{
    internal class ParserClass
    {
        /// <summary>
        /// Packs a digit string two digits a byte: "123456" gives 0x12 0x34 0x56. An odd count is
        /// read with a leading zero.
        /// </summary>
        public static byte[] GMP_AscToBcd(string digits)
        {
            if (digits.Length % 2 != 0)
            {
                digits = "0" + digits;
            }

            byte[] bcd = new byte[digits.Length / 2];
            for (int i = 0; i < bcd.Length; i++)
            {
                bcd[i] = Convert.ToByte(digits.Substring(i * 2, 2), 16);
            }
            return bcd;
        }

        /// <summary>
        /// Writes the register's pairing reply to the console.
        /// </summary>
        public static void PairingStructParser(stGMPPairResp pairResp)
        {
            Console.WriteLine("Eslesme Cevabi: " + ErrorClass.DisplayErrorMessage((int)pairResp.ErrorCode));
            Console.WriteLine("OKC Marka : " + pairResp.szEcrBrand);
            Console.WriteLine("OKC Model : " + pairResp.szEcrModel);
            Console.WriteLine("OKC Sicil No : " + pairResp.szEcrSerialNum);
            Console.WriteLine("Islem Sira No : " + BitConverter.ToString(pairResp.ProcOrderNum).Replace("-", ""));
            Console.WriteLine("Islem Tarih/Saat : " + BitConverter.ToString(pairResp.ProcDate).Replace("-", "")
                + " " + BitConverter.ToString(pairResp.ProcTime).Replace("-", ""));
        }
    }
}
