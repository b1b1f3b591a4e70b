/*
 * Drives EosYazarKasaService over UDP, sending text messages to port 11000 and reading answers on
 * one shared listener at port 11100. Each test gets its own StandInRegister to pair with. The
 * service and the listener are created only once per process and reused by later tests. The
 * constructor clears LastPair.xml, the cached pair info and the Vera and Ingenico static fields,
 * so every test starts unpaired. GmpTagList_EnumeratesItsTagsInOrder tests gmpTagList without the
 * service.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using IntegrationCore.Tests;
using ValneLio.Ingenico;
using ValneLio.Vera;
using Xunit;

namespace ValneLio.Tests
{
    /// <summary>
    /// Sends requests to the service's UDP port 11000 and reads the answers on port 11100, with the
    /// service started in this process as its OnStart starts it.
    /// </summary>
    public sealed class ServiceTests : IDisposable
    {
        /// <summary>
        /// Static because port 11100 can be bound only once per process, and the service started
        /// alongside it must not be started again by later test instances.
        /// </summary>
        private static UdpClient answers;
        private readonly StandInRegister register = new StandInRegister();
        private readonly StringWriter console = new StringWriter();

        public ServiceTests()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Without these resets, a pairing left by an earlier test would let through the calls
            // that Service_RefusesACallBeforePairing expects to be refused.
            File.Delete("LastPair.xml");
            typeof(IntegrationCore.CoreApi).Assembly.GetType("IntegrationCore.DllOperations")
                .GetField("lastPairInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            VeraIslem.veraVendorInfo = null;
            VeraIslem.veraCoreApi = null;
            IngenicoIslem.ingenicoInfo = null;
            // With an empty standard input, any console read by the service returns at once.
            Console.SetIn(TextReader.Null);

            if (answers == null)
            {
                answers = new UdpClient(new IPEndPoint(IPAddress.Loopback, 11100));
                // While the service starts, each VERSION probe waits one second, for at most 20
                // tries. After that, an answer may take up to a minute.
                answers.Client.ReceiveTimeout = 1000;
                new EosYazarKasaService().StartService();
                for (int i = 0; i < 20 && TrySend("VERSION") == null; i++) { }
                answers.Client.ReceiveTimeout = 60000;
            }
            // Console output is captured per test so Vera7_WritesTheZReportDetailsToTheConsole can
            // read what the service wrote.
            Console.SetOut(console);
        }

        public void Dispose()
        {
            // Restores a real standard output, because the StringWriter belongs to this test only.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            register.Dispose();
        }

        private static string TrySend(string message)
        {
            using (UdpClient sender = new UdpClient())
            {
                byte[] data = Encoding.ASCII.GetBytes(message);
                sender.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, 11000));
            }
            try
            {
                // A receive timeout raises SocketException, which becomes null so callers can tell
                // no answer apart from an empty one.
                IPEndPoint from = null;
                return Encoding.ASCII.GetString(answers.Receive(ref from));
            }
            catch (SocketException)
            {
                return null;
            }
        }

        private static string Send(string message)
        {
            string answer = TrySend(message);
            Assert.NotNull(answer);
            return answer;
        }

        private string VeraPair()
        {
            return Send("VERA;100@SN001@MODEL1@FIRMA@87654321@12345678@1@127.0.0.1@" + register.Port + "@@@");
        }

        private const string VeraSettings = "VERA;0@GIDA&1&0;GENEL&2&0@10;20@7&3.25&SU&1&100&0@MAGAZA;ADRES@AHMET&1234@USD&30.5@YEMEK KARTI@5;5;3;100";
        private const string VeraCashSale = "VERA;1;UUID-1@TESEKKURLER@1&12.50&2&EKMEK&A;2&30&1&DEFTER&B";

        private static void IngenicoPair()
        {
            Assert.Equal("INGENICO@E@OK@Eslesme Basarili", Send("INGENICO;100@SN001@MODEL1@BRAND@@REG001@@@@000001@COM1@0000"));
        }

        /// <summary>
        /// A '?' stands where the service's non-ASCII characters were, because Encoding.ASCII
        /// decodes each byte above 127 as '?'.
        /// </summary>
        [Theory]
        [InlineData("VERSION", "VERSION@1.0.0.2")]
        [InlineData("ACME;1@x", "HATA:G?nderdi?iniz Kasa T?r? Uyumlu De?ildir!")]
        [InlineData("VERA@x", "HATA:G?nderilen Mesaj Uygun Formatta De?ildir!")]
        public void Service_AnswersVersionUnknownTypeAndMalformedMessage(string message, string answer)
        {
            Assert.Equal(answer, Send(message));
        }

        [Fact]
        public void Service_IgnoresASenderThatIsNotAllowed()
        {
            IPEndPoint other = new IPEndPoint(IPAddress.Parse("127.0.0.2"), 11100);
            using (UdpClient otherAnswers = new UdpClient(other))
            using (UdpClient sender = new UdpClient(new IPEndPoint(other.Address, 0)))
            {
                otherAnswers.Client.ReceiveTimeout = 1000;
                byte[] data = Encoding.ASCII.GetBytes("VERSION");
                sender.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, 11000));

                Assert.Throws<SocketException>(() => otherAnswers.Receive(ref other));
            }
        }

        [Fact]
        public void Service_KeepsAnsweringAfterAMessageThatFails()
        {
            // The port field X makes pairing fail and may bring no answer, so the wait drops to
            // one second and any answer is ignored. The service must still answer VERSION
            // afterwards.
            answers.Client.ReceiveTimeout = 1000;
            TrySend("VERA;100@SN001@MODEL1@FIRMA@87654321@12345678@1@127.0.0.1@X@@@");
            answers.Client.ReceiveTimeout = 60000;

            Assert.Equal("VERSION@1.0.0.2", Send("VERSION"));
        }

        [Theory]
        [InlineData(VeraCashSale, "VERA@E@HATA@100")]
        [InlineData("INGENICO;1;LE1@@0&1&10&1&A", "INGENICO@B@HATA@100")]
        [InlineData("INGENICO;100@SN001", "INGENICO@E@HATA@100")]
        public void Service_RefusesACallBeforePairing(string message, string answer)
        {
            Assert.Equal(answer, Send(message));
        }

        [Fact]
        public void Vera100_Pairs()
        {
            Assert.Equal("VERA@E@OK@Eslesme Basarili", VeraPair());
        }

        [Fact]
        public void Vera0_DownloadsSettingsWithTheReceiptLimit()
        {
            VeraPair();

            // The message without its last @ segment is accepted too. The full message then makes
            // a 150.00 sale fail with ReceiptLimitExceeded, echoing the sale's UUID.
            Assert.StartsWith("VERA@B@OK@Bilgi", Send(VeraSettings.Substring(0, VeraSettings.LastIndexOf('@') + 1)));
            Assert.StartsWith("VERA@B@OK@Bilgi", Send(VeraSettings));
            Assert.Equal("VERA@S@HATA@ReceiptLimitExceeded@UUID-2", Send("VERA;1;UUID-2@@1&150&1&PASTA&A"));
        }

        [Fact]
        public void Vera0_TakesTheZReportTheRegisterAsksForAfterASale()
        {
            VeraPair();
            Send(VeraSettings);
            Send(VeraCashSale);

            // The register refuses settings after a sale until a Z report, yet this download
            // succeeds and Z 1 appears afterwards, so the service took the Z report itself.
            Assert.StartsWith("VERA@B@OK@Bilgi", Send(VeraSettings));
            Assert.Contains("Z No : 1\n", Send("VERA;6"));
        }

        [Fact]
        public void Vera1_SellsForCashAndAnswersTheReceipt()
        {
            VeraPair();
            Send(VeraSettings);

            string answer = Send(VeraCashSale);

            Assert.StartsWith("VERA@S@OK@1@0@TARIH : " + DateTime.Now.ToString("dd.MM.yyyy"), answer);
            Assert.Contains("FIS NO : 0001\n", answer);
            // 2 × 12.50 + 30 = 55.00, with VAT 2.27 + 5.00 = 7.27.
            Assert.Contains("TOPLAM : 55.00\nKDV : 7.27\nNAKIT : 55.00\n", answer);
            Assert.EndsWith("@UUID-1", answer);
        }

        [Fact]
        public void Vera2_SellsByCard()
        {
            VeraPair();
            Send(VeraSettings);

            string answer = Send("VERA;2;UUID-3@@1&12.50&2&EKMEK&A@1");

            Assert.StartsWith("VERA@S@OK@1@0@", answer);
            // Selling 2 × 12.50 by card gives 25.00, paid by bank 001 with the card number masked
            // down to its last four digits.
            Assert.Contains("KART : 25.00\n Banka Id : 001\n Tutar : 25.00\n Kart No : **** **** **** 0001\n", answer);
        }

        [Fact]
        public void Vera3And4_TakeZAndXReports()
        {
            VeraPair();
            Send(VeraSettings);

            Assert.StartsWith("VERA@X@OK@", Send("VERA;4"));
            Assert.StartsWith("VERA@Z@OK@", Send("VERA;3"));
            Assert.Contains("Z No : 1\n", Send("VERA;6"));
        }

        [Fact]
        public void Vera5_AnswersAReceiptByNumber()
        {
            VeraPair();
            Send(VeraSettings);
            Send(VeraCashSale);

            Assert.StartsWith("TARIH : ", Send("VERA;5@1"));
            Assert.Contains("TOPLAM : 55.00\n", Send("VERA;5@1"));
            // Receipt 2 was never printed, and a number that does not parse gets an error text of
            // its own.
            Assert.Equal("VERA@B@HATA@ReceiptNotFound", Send("VERA;5@2"));
            Assert.StartsWith("VERA@B@HATA@Fi? No", Send("VERA;5@X"));
        }

        [Fact]
        public void Vera6_AnswersTheFiscalInformation()
        {
            VeraPair();
            Send(VeraSettings);

            string answer = Send("VERA;6");

            Assert.Contains("Seri No: FI00000001\n", answer);
            Assert.Contains("Kdv Versiyon : 1\n", answer);
            Assert.Contains("Banka Ad?: TEST BANKASI\n", answer);
        }

        [Fact]
        public void Vera7_WritesTheZReportDetailsToTheConsole()
        {
            VeraPair();
            Send(VeraSettings);
            Send(VeraCashSale);
            Send("VERA;3");

            // This command answers with an empty string and writes the Z details to standard
            // output. The captured text shows the 55 total, the GIDA line for section 1 and Z
            // number 1.
            Assert.Equal("", Send("VERA;7"));

            string written = console.ToString();
            Assert.Contains("DailyTotal:55\n", written);
            Assert.Contains("No:1:GIDA 2 25\n", written);
            Assert.Contains("ZNo:1\n", written);
        }

        [Fact]
        public void Ingenico100_Pairs()
        {
            IngenicoPair();
        }

        [Fact]
        public void Ingenico0_TakesAZReportAndDefinesDepartments()
        {
            IngenicoPair();

            Assert.Equal("TRAN_RESULT_OK", Send("INGENICO;0@GIDA&1&0;GENEL&2&0"));
        }

        [Fact]
        public void Ingenico1_SellsForCashWithTwoDigitHundredths()
        {
            IngenicoPair();

            // 2 × 12.05 = 24.10, plus 30, gives 54.10. In the second message, the item whose first
            // field is 12 adds nothing to the 10.00 total.
            string answer = Send("INGENICO;1;LE42@@0&2&12.05&8690000000001&EKMEK;1&1&30&8690000000002&DEFTER");

            Assert.Matches("^INGENICO@S@OK@[0-9]+@[0-9]+@TOPLAM : 54.10 TL\r?\nKALAN : 0.00 TL@LE42$", answer);
            Assert.Matches("TOPLAM : 10.00 TL\r?\nKALAN : 0.00 TL@LE46$", Send("INGENICO;1;LE46@@0&1&10&8690000000001&EKMEK;12&1&30&8690000000002&DEFTER"));
        }

        [Fact]
        public void Ingenico2_SellsByCard()
        {
            IngenicoPair();

            string answer = Send("INGENICO;2;LE43@@0&1&30&8690000000002&DEFTER@3");

            Assert.StartsWith("INGENICO@S@OK@", answer);
            Assert.Contains("TOPLAM : 30.00 TL", answer);
            Assert.Contains("STANDIN BANK", answer);
            Assert.Contains("ONAY KODU : ", answer);
            Assert.Contains("************", answer);
        }

        [Fact]
        public void Ingenico3_TakesAZReportThatStartsReceiptNumbersAgain()
        {
            IngenicoPair();
            Send("INGENICO;1;LE44@@0&1&10&8690000000001&EKMEK");

            // After the Z report, the next sale gets receipt number 1 again.
            Assert.Equal("INGENICO@Z@OK@Ba?ar?l?", Send("INGENICO;3"));
            Assert.StartsWith("INGENICO@S@OK@1@", Send("INGENICO;1;LE45@@0&1&10&8690000000001&EKMEK"));
        }

        [Fact]
        public void GmpTagList_EnumeratesItsTagsInOrder()
        {
            gmpTag[] tags = { new gmpTag(0xDF01, 1, 0, "A"), new gmpTag(0xDF02, 2, 0, "B") };
            gmpTagList list = new gmpTagList(tags);
            // Setting the source array's first entry to null after construction does not change
            // what the list yields.
            tags[0] = null;

            string seen = "";
            foreach (gmpTag tag in list)
            {
                seen += tag.Desc;
            }

            Assert.Equal("AB", seen);
            // A fresh enumerator has no current item before MoveNext, so reading Current throws.
            Assert.Throws<InvalidOperationException>(() => list.GetEnumerator().Current);
        }
    }
}
