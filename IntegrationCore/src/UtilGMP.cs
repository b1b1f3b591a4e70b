/*
 * Converts between .NET values and the byte forms of device messages: packed BCD for numbers,
 * dates and times, TLV fields of tag, length and value, hex text and an XOR check byte. The BCD
 * and length builders feed GetNumberInTLV, GetTextInTLV, GetDataInTLV and the date helpers.
 * Readers take a buffer and a start index and return, through an out parameter, the index just
 * past what they consumed, so a TLV field can be read with GetTag and then GetLength or GetString
 * from the index each returns. None of the readers check bounds, so an index past the end of the
 * array throws IndexOutOfRangeException. All members are static and share only the code page 1254
 * encoding.
 */
namespace IntegrationCore
{
    // GMP protokolü için util sınıfı
    internal class UtilGMP
    {
        /// <summary>
        /// Used by GetTextInTLV and exposed through DefaultEncoding; created once when the class is
        /// first used.
        /// </summary>
        private static System.Text.Encoding defaultEncoding = System.Text.Encoding.GetEncoding(1254);
        // DateTime (Sale date/time) içindeki tarihi Cihazın beklediği BCD formatına çevirir.
        internal static byte[] GetDateTimeInBCD(System.DateTime dtToConvert, bool longYear, bool addSecond)
        {
            // The longest output is seven bytes, YYYY MM DD hh mm ss; with a short year and no
            // seconds it is five. The short year keeps only the last two year digits, because
            // ConvertIntToBCD with a length of one drops higher digits.
            System.Collections.Generic.List<byte> dtList = new System.Collections.Generic.List<byte>();

            if (longYear)
            {
                dtList.AddRange(ConvertIntToBCD(dtToConvert.Date.Year, 2)); // uzun komut yılı (YYYY)
            }
            else
            {
                dtList.AddRange(ConvertIntToBCD(dtToConvert.Date.Year, 1)); // kısa komut yılı (YY)
            }

            dtList.AddRange(ConvertIntToBCD(dtToConvert.Date.Month, 1)); // ay
            dtList.AddRange(ConvertIntToBCD(dtToConvert.Date.Day, 1)); // gün

            dtList.AddRange(ConvertIntToBCD(dtToConvert.Hour, 1)); // saat (24 saat)
            dtList.AddRange(ConvertIntToBCD(dtToConvert.Minute, 1)); // dakika
            if (addSecond)
            {
                dtList.AddRange(ConvertIntToBCD(dtToConvert.Second, 1)); // saniye
            }
            return dtList.ToArray();
        }

        internal static byte[] GetDateTimeInTLV(System.DateTime dtToConvert, int dateTag, int timeTag)
        {
            // Output is the date tag bytes, 0x03, YY MM DD, then the time tag bytes, 0x03, hh mm
            // ss, so one-byte tags give ten bytes. The year keeps only its last two digits.
            System.Collections.Generic.List<byte> dtList = new System.Collections.Generic.List<byte>();

            dtList.AddRange(HexToByteArray(dateTag)); // tarih

            // tag uzunluğu 3 (YYAAGG)
            dtList.Add(3);

            dtList.AddRange(ConvertIntToBCD(dtToConvert.Date.Year, 1)); // Yıl
            dtList.AddRange(ConvertIntToBCD(dtToConvert.Date.Month, 1)); // ay
            dtList.AddRange(ConvertIntToBCD(dtToConvert.Date.Day, 1)); // gün

            dtList.AddRange(HexToByteArray(timeTag)); // saat

            // tag uzunluğu 3 (HHMMSS)
            dtList.Add(3);

            dtList.AddRange(ConvertIntToBCD(dtToConvert.Hour, 1)); // saat(24 saat)
            dtList.AddRange(ConvertIntToBCD(dtToConvert.Minute, 1)); // dakika
            dtList.AddRange(ConvertIntToBCD(dtToConvert.Second, 1)); // saniye
            return dtList.ToArray();
        }


        // Response tarafindaki TLV alanindan tarihi alir
        internal static System.DateTime GetDateFromBcd(byte[] blockData, int index, out int outIndex)
        {
            // Reads three BCD bytes as two-digit year, month and day and adds 2000 to the year;
            // outIndex ends at index + 3. The result is at midnight, and a month or day the
            // calendar rejects makes the DateTime constructor throw ArgumentOutOfRangeException.
            outIndex = index;
            int year = UtilGMP.ConvertBcdToInt(blockData, outIndex++, 1);
            year += 2000;

            int month = UtilGMP.ConvertBcdToInt(blockData, outIndex++, 1);
            int day = UtilGMP.ConvertBcdToInt(blockData, outIndex++, 1);

            System.DateTime retDt = new System.DateTime(year, month, day);

            return retDt;
        }

        //Response tarafindaki TLV alanindan tarih ve saat ekleme
        internal static System.DateTime AddTimeFromBcd(byte[] blockData, int index, out int outIndex, System.DateTime dtToAdd)
        {
            // Reads hh mm ss as BCD and adds them to dtToAdd, so a date at midnight plus these
            // fields gives the full time; outIndex ends at index + 3. Values are added rather than
            // set, so 0x25 hours rolls into the next day instead of failing.
            outIndex = index;
            int hour = UtilGMP.ConvertBcdToInt(blockData, outIndex++, 1);
            int mins = UtilGMP.ConvertBcdToInt(blockData, outIndex++, 1);
            int secs = UtilGMP.ConvertBcdToInt(blockData, outIndex++, 1);

            dtToAdd = dtToAdd.AddHours(hour);
            dtToAdd = dtToAdd.AddMinutes(mins);
            dtToAdd = dtToAdd.AddSeconds(secs);

            return dtToAdd;
        }


        // TLV içinde geçen length alanına bir uzunluk ekler
        // 0x81 - 0x82 öneklerini de ekler
        internal static byte[] AddLength(int len)
        {
            // Values up to 127 are written as one byte, 128 to 255 as 0x81 plus one byte, and
            // larger values as 0x82 plus their big-endian bytes: 200 gives 0x81 0xC8 and 300 gives
            // 0x82 0x01 0x2C. GetLength reads the same three forms back.
            System.Collections.Generic.List<byte> lenList = new System.Collections.Generic.List<byte>();

            if (len > 255)
            {
                lenList.Add(0x82);

            }
            else if (len > 127)
            {
                lenList.Add(0x81);
            }
            //else normal bir alan, bir şey eklemiyor
            lenList.AddRange(HexToByteArray(len));
            return lenList.ToArray();
        }

        // integer (hex) değeri için byte array oluşturur.
        internal static byte[] HexToByteArray(int hexNum)
        {
            // Writes the value big-endian with no leading zero bytes and always at least one byte:
            // 0x1234 gives 0x12 0x34, and 0 gives 0x00.
            System.Collections.Generic.List<byte> retArr = new System.Collections.Generic.List<byte>();

            do
            {
                retArr.Insert(0, (byte)(hexNum % 256));
                hexNum = hexNum / 256;
            }
            while (hexNum != 0);

            return retArr.ToArray();
        }
        // Byte[] tek hex sayıya çevirir
        internal static int ByteArrayToHex(byte[] bytesArray, int offset, int len)
        {
            // ret + ret * 0xFF equals ret * 256, so each step shifts left one byte and adds the
            // next, a big-endian read: 0x01 0x02 gives 258.
            int ret = 0;
            for (int i = 0; i < len; i++)
            {
                ret += ret * 0xFF + bytesArray[i + offset];
            }
            return ret;
        }

        // Response tarafindaki TLV alanindan istenen tag'i alir
        internal static int GetTag(byte[] bytesArray, int offset, out int outOffset)
        {
            // Reads one to three bytes with the same base-256 step; a byte below 0x7F ends the
            // tag, while 0x7F and above ask for another byte. For 0x9F 0x02 the result is 0x9F02,
            // and outOffset moves two places.
            int ret = 0;
            outOffset = offset;
            for (int i = 0; i < 3; i++)
            {
                ret += ret * 0xFF + bytesArray[i + offset];
                outOffset++;
                if (bytesArray[i + offset] < 0x7F)
                {
                    break;
                }
            }
            return ret;
        }

        // Byte[] bir BCD değeri integera çevirir
        internal static int ConvertBcdToInt(byte[] bytesBCD, int offset, int len)
        {
            // Each byte's high nibble is the tens digit and its low nibble the units, and bytes
            // stack in base 100: 0x12 0x34 gives 12 and then 1234.
            int ret = 0;
            for (int i = 0; i < len; i++)
            {
                int bcdToNormal = bytesBCD[i + offset];
                bcdToNormal = bcdToNormal / 16 * 10 + (bcdToNormal % 16);
                ret = ret * 100 + bcdToNormal;
            }
            return ret;
        }

        // Byte[] bir BCD değeri Decimal'e çevirir
        internal static decimal ConvertBcdToDecimal(byte[] data, int index, int len, int decCount)
        {
            // Uses the same digit packing as ConvertBcdToInt and then divides by 10^decCount: 0x00
            // 0x12 0x50 with decCount 2 gives 1250 and then 12.5.
            decimal ret = 0;
            for (int i = 0; i < len; i++)
            {
                int bcdToNormal = data[i + index];
                bcdToNormal = bcdToNormal / 16 * 10 + (bcdToNormal % 16);
                ret = ret * 100 + bcdToNormal;
            }
            ret = ret / (int)(System.Math.Pow(10, decCount));
            return ret;
        }

        // Byte[] bir BCD değeri stringe çevirir
        internal static string ConvertBcdToString(byte[] bytesBCD, int offset, int len)
        {
            // Keeps leading zeros, two digits per byte: 0x00 0x07 gives "0007".
            string ret = "";
            for (int i = 0; i < len; i++)
            {
                int bcdToNormal = bytesBCD[i + offset];
                bcdToNormal = bcdToNormal / 16 * 10 + (bcdToNormal % 16);
                ret += string.Format("{0:D2}", bcdToNormal);
            }
            return ret;
        }
        
        // Byte[] bir string çevirir
        internal static string ByteArrayToString(byte[] bytesArray, int offset, int len)
        {
            // Copies len bytes from offset and decodes them as ASCII, unlike GetString, which
            // takes its length from the buffer and its encoding from the caller.
            System.Collections.Generic.List<byte> subStr = new System.Collections.Generic.List<byte>();
            for (int i = 0; i < len; i++)
            {
                subStr.Add(bytesArray[i + offset]);
            }
            return (System.Text.Encoding.ASCII.GetString(subStr.ToArray()));
        }

        // TLV formatlı byte arrayden string alır
        internal static string GetString(byte[] bytesArray, int index, out int outIndex, System.Text.Encoding encoding)
        {
            // The length field at index is read first and may take one to three bytes; outIndex
            // then ends just past the string's last byte, at the next tag.
            outIndex = index;
            int strLen = GetLength(bytesArray, outIndex, out outIndex);
            System.Collections.Generic.List<byte> subStr = new System.Collections.Generic.List<byte>();
            for (int i = 0; i < strLen; i++)
            {
                subStr.Add(bytesArray[outIndex]);
                outIndex++;
            }
            return encoding.GetString(subStr.ToArray());
        }

        // Byte[] gerektiği kadarını alır başka bir Byte[] döner
        internal static byte[] GetBytesFromOffset(byte[] bytesArray, int offset, int len)
        {
            // Returns a new array of len bytes copied from offset.
            System.Collections.Generic.List<byte> subArr = new System.Collections.Generic.List<byte>();
            for (int i = 0; i < len; i++)
            {
                subArr.Add(bytesArray[i + offset]);
            }
            return subArr.ToArray();
        }


        // Byte[] cihaza gönderilecek byteların LRCsini bulur
        internal static byte CalculateLRC(System.Collections.Generic.List<byte> reqPacket)
        {
            // XOR of every byte: an empty list gives 0x00, and 0x02 0x03 gives 0x01.
            byte bLRC = 0x00;
            for (int i = 0; i < reqPacket.Count; i++)
            {
                bLRC = (byte)(bLRC ^ reqPacket[i]);
            }
            return bLRC;
        }

        // Sayı değerini BCD formatına çevirir
        internal static byte[] ConvertIntToBCD(int value, int bcdLen)
        {
            // Always writes exactly bcdLen bytes, most significant first, padding with 0x00 and
            // dropping digits that do not fit: (7, 2) gives 0x00 0x07, and (1234, 1) gives only
            // 0x34. A bcdLen of zero or less still yields one byte because the loop runs at least
            // once.
            System.Collections.Generic.List<byte> bcdNum = new System.Collections.Generic.List<byte>();
            uint remain = (uint)value;
            int i = 0;
            do
            {
                uint val = remain % 100;
                val = val / 10 * 16 + (val % 10);

                bcdNum.Insert(0, (byte)val);

                remain = remain / 100;
                i++;
            }
            while (i < bcdLen);
            return bcdNum.ToArray();
        }

        // Long değerini BCD formatına çevirir
        internal static byte[] ConvertLongToBCD(long value, int bcdLen)
        {
            // Same as ConvertIntToBCD, for values longer than an int can hold.
            System.Collections.Generic.List<byte> bcdNum = new System.Collections.Generic.List<byte>();
            ulong remain = (ulong)value;
            int i = 0;
            do
            {
                uint val = (uint)(remain % 100);
                val = val / 10 * 16 + (val % 10);

                bcdNum.Insert(0, (byte)val);

                remain = remain / 100;
                i++;
            }
            while (i < bcdLen);
            return bcdNum.ToArray();
        }

        // Ondalıklı bir değeri BCD formatına çevirir
        internal static byte[] ConvertDecimalToBCD(decimal value, int decimalCnt, int bcdLen)
        {
            // The value is scaled by 10^decimalCnt and cast to uint, which drops any remaining
            // fraction and throws OverflowException for negative results or ones above uint's
            // range: 12.345 with two decimals becomes 1234.
            System.Collections.Generic.List<byte> bcdNum = new System.Collections.Generic.List<byte>();
            uint remain = (uint)(value * (int)(System.Math.Pow(10, decimalCnt)));
            int i = 0;
            do
            {
                uint val = remain % 100u;
                val = val / 10 * 16 + (val % 10);

                bcdNum.Insert(0, (byte)val);

                remain = remain / 100u;

                // kalan sıfırsa döngüden çık
                if (remain == 0)
                {
                    break;
                }
                i++;
            }
            while (i < bcdLen);

            // Stopping early can leave fewer bytes than bcdLen, so zero bytes are added in front:
            // 12.5 with two decimals and bcdLen 3 gives 0x50, then 0x12, then is padded to 0x00
            // 0x12 0x50. A zero value gives one 0x00 and then padding.
            if (bcdNum.Count < bcdLen)
            {
                i = bcdNum.Count;
                for (; i < bcdLen; i++)
                {
                    bcdNum.Insert(0, 0);
                }
            }

            return bcdNum.ToArray();
        }

        // baslangıcı verilen yerdeki length alanını okur, uzunluğu döner
        // 0x81 07 > 7
        // 0x82 00 01 > 1
        // 0x07 > 7
        internal static int GetLength(byte[] msgBytes, int offset, out int outIndex)
        {
            // outIndex moves past the length field itself, by two, three or one bytes for the
            // three forms, so it points at the first value byte.
            int tLen = 0;
            outIndex = offset;
            switch (msgBytes[offset])
            {
                case 0x81:
                    tLen = msgBytes[outIndex + 1];
                    outIndex = outIndex + 2;
                    break;
                case 0x82:
                    tLen = msgBytes[outIndex + 1] * 256 + msgBytes[outIndex + 2];
                    outIndex = outIndex + 3;
                    break;
                default:
                    tLen = msgBytes[outIndex];
                    outIndex = outIndex + 1;
                    break;
            }
            return tLen;
        }

        // Byte [] Hexadecimal stringe çevirir.
        internal static string BytesToHexString(System.Collections.Generic.List<byte> bytesArr)
        {
            // Two uppercase hex digits per byte with no separators; an empty list gives "".
            string result = "";
            for (int i = 0; i < bytesArr.Count; i++) // liste kadar dönen döngü
            {
                result += string.Format("{0:X2}", bytesArr[i]);
            }
            return result;
        }

        // Hexadecimal olarak verilmiş bir komutu, Byte[]'a çevirir.
        internal static System.Collections.Generic.List<byte> HexStringToBytes(string strBytes)
        {
            // Reads two characters at a time as hex, so "0A1B" gives 0x0A 0x1B; a trailing odd
            // character is ignored, and a non-hex pair throws FormatException.
            System.Collections.Generic.List<byte> byteList = new System.Collections.Generic.List<byte>();
            int length = strBytes.Length / 2;
            for (int i = 0; i < length; i++)
            {
                byteList.Add(System.Convert.ToByte(strBytes.Substring(i * 2, 2), 16));
            }
            return byteList;
        }

        // Tarih değerini BCD formatına çevirir
        internal static System.Collections.Generic.List<byte> DateToBCD(System.DateTime date, bool longYear)
        {
            // The short year is taken modulo 100 before encoding, and the long year takes two
            // bytes.
            System.Collections.Generic.List<byte> dateList = new System.Collections.Generic.List<byte>();
            if (longYear)
            {
                dateList.AddRange(ConvertIntToBCD(date.Year, 2));
            }
            else
            {
                dateList.AddRange(ConvertIntToBCD(date.Year % 100, 1));
            }
            dateList.AddRange(ConvertIntToBCD(date.Month, 1));
            dateList.AddRange(ConvertIntToBCD(date.Day, 1));

            return dateList;
        }

        // Zaman değerini BCD formatına çevirir
        internal static System.Collections.Generic.List<byte> TimeToBCD(System.DateTime date, bool includeSeconds)
        {
            // Gives two or three bytes, hh mm and optional ss, on a 24-hour clock.
            System.Collections.Generic.List<byte> BCDList = new System.Collections.Generic.List<byte>();
            BCDList.AddRange(ConvertIntToBCD(date.Hour, 1));
            BCDList.AddRange(ConvertIntToBCD(date.Minute, 1));
            if (includeSeconds)
            {
                BCDList.AddRange(ConvertIntToBCD(date.Second, 1));
            }

            return BCDList;
        }

        // String formatlı bir değeri BCD'ye çevirir
        // "801007070000" -> 0x80 0x10 0x07 0x07 0x00 0x00
        internal static byte[] StringToBcd(string strValue, int len)
        {
            // Each pair of characters is parsed as a decimal number and packed into one BCD byte;
            // characters beyond 2 * len are ignored, and a pair that is not a number makes
            // Convert.ToInt32 throw FormatException.
            if (strValue.Length < 2 * len)
            {
                throw new System.Exception("Invalid string value (strValue) for given length (len)");
            }

            System.Collections.Generic.List<byte> bytList = new System.Collections.Generic.List<byte>();

            for (int i = 0; i < len; i++)
            {
                int num = System.Convert.ToInt32(strValue.Substring(i * 2, 2)); // iki haneli değeri stringden ayırır
                bytList.AddRange(ConvertIntToBCD(num, 1));
            }

            return (bytList.ToArray());
        }

        // TLV formatında sayı değeri döner
        // $67, 02 17 70
        internal static System.Collections.Generic.List<byte> GetNumberInTLV(int tag, int len, int val)
        {
            // The value is written as exactly len BCD bytes, matching the length field:
            // GetNumberInTLV(0x10, 3, 5) gives 0x10 0x03 0x00 0x00 0x05.
            System.Collections.Generic.List<byte> retList = new System.Collections.Generic.List<byte>();
            retList.AddRange(HexToByteArray(tag));
            retList.AddRange(AddLength(len));
            byte[] numb = ConvertIntToBCD(val, len);
            retList.AddRange(numb);
            return retList;
        }

        // TLV formatında string değer döner
        // $74, 04 33372020
        internal static System.Collections.Generic.List<byte> GetTextInTLV(int tag, int len, string strVal)
        {
            // The length field comes from len, not from the encoded bytes, so it matches the value
            // only when strVal encodes to exactly len bytes; AdjustText brings a string to a given
            // character count.
            System.Collections.Generic.List<byte> retList = new System.Collections.Generic.List<byte>();
            retList.AddRange(HexToByteArray(tag));
            retList.AddRange(AddLength(len));
            retList.AddRange(defaultEncoding.GetBytes(strVal));
            return retList;
        }

        // TLV formatında byte array değeri döner
        // $7B, 30 3030303030303030000000000000
        internal static System.Collections.Generic.List<byte> GetDataInTLV(int tag, System.Collections.Generic.List<byte> data)
        {
            // Unlike the number and text builders, this takes the length field from data.Count, so
            // it always matches the value bytes.
            System.Collections.Generic.List<byte> retArr = new System.Collections.Generic.List<byte>();
            retArr.AddRange(HexToByteArray(tag));
            retArr.AddRange(AddLength(data.Count));
            retArr.AddRange(data);
            return retArr;
        }

        //response ve request packetlarını byteInLine'a göre satırlara bölüp listeye alıp döner.
        internal static System.Collections.Generic.List<string> DebugMessage(System.Collections.Generic.List<byte> resPacket, int byteInLine)
        {
            // Each byte takes three characters, "XX ", so a line is flushed once it holds
            // byteInLine bytes: 20 bytes with 16 per line give one line of 16 and one of 4. An
            // empty packet yields an empty list.
            System.Collections.Generic.List<string> debugList = new System.Collections.Generic.List<string> { };
            // Starting from null works because string concatenation treats null as empty.
            string strLine = null;
            foreach (byte bt in resPacket)
            {
                strLine += string.Format("{0:X2}", bt) + " ";
                if (strLine.Length >= 3 * byteInLine)
                {
                    debugList.Add(strLine);
                    strLine = "";
                }
            }
            // kalanlar
            if (!string.IsNullOrEmpty(strLine))
            {
                debugList.Add(strLine);
            }
            return debugList;
        }

        // gelen texti belirtilen uzunlukta doldut/keser
        internal static string AdjustText(string strVal, int length)
        {
            // Pads with '\0' or cuts to return exactly length characters: ("AB", 4) gives "AB"
            // plus two '\0', and ("ABCDE", 4) gives "ABCD".
            if (strVal.Length < length)
            {
                strVal = strVal.PadRight(length, '\0');
            }
            if (strVal.Length > length)
            {
                strVal = strVal.Substring(0, length);
            }
            return strVal;
        }

        /// <summary>
        /// The same code page 1254 instance that GetTextInTLV uses for its value bytes.
        /// </summary>
        internal static System.Text.Encoding DefaultEncoding // 1254
        {
            get
            { return defaultEncoding; }
        }

    }

}
