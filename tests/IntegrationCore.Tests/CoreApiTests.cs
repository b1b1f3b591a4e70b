/*
 * Exercises CoreApi end to end against a StandInRegister process created for each test instance,
 * so receipt numbers, Z numbers and setting versions start fresh in every test. The constructor
 * pairs with that register. Most tests then download settings built by Settings and sell with
 * sales built by Sale from the register's current fiscal reference. Text from OnDebugText is
 * collected for assertions, and OnDebugTlv handlers inspect the request bytes. An extdev_srv.cr
 * file in the working directory redirects requests to another server, and Dispose removes that
 * file and stops the register.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace IntegrationCore.Tests
{
    public sealed class CoreApiTests : IDisposable
    {
        private readonly StandInRegister register = new StandInRegister();
        private readonly CoreApi api;
        private readonly List<string> debugTexts = new List<string>();

        public CoreApiTests()
        {
            // Relative paths such as extdev_srv.cr resolve against the current directory, so it is
            // pinned to the test binaries' folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            api = CoreApi.CreateInstance("TEST01", "TEST", "MODEL1");
            api.OnDebugText += text => debugTexts.Add(text);
            // Every test starts paired. A failed pairing fails the test here, before its body
            // runs.
            Assert.Equal(0, api.PairWithCr("127.0.0.1", register.Port, false).ErrorCode);
        }

        public void Dispose()
        {
            // Turns off the mode that SetOldCrSale_SendsFixedLengthNamesAndCashier1111 switches on
            // and removes any redirect file, so neither carries into the next test.
            api.SetOldCrSale(false);
            File.Delete("extdev_srv.cr");
            register.Dispose();
        }

        private static SettingData Settings(int productCount)
        {
            SettingData settings = new SettingData();
            settings.VatGroups.Add(new CrVatGroup(1, 10));
            settings.VatGroups.Add(new CrVatGroup(2, 20));
            settings.Sections.Add(new CrSection(1, 1, "GIDA", 0));
            settings.Sections.Add(new CrSection(2, 2, "GENEL", 0));
            settings.Cashiers.Add(new CrCashier(1, "AHMET", "1234"));
            for (int i = 1; i <= productCount; i++)
            {
                // The last argument, 1 + i % 2, alternates between 2 and 1, matching the two
                // section and VAT group numbers defined above.
                settings.Products.Add(new CrProduct(i, "URUN " + i, i, 1 + i % 2));
            }
            return settings;
        }

        private SaleData Sale(decimal cash, params TransactionItem[] items)
        {
            // A fresh GetFiscalReference call on each use means every Sale reflects the sales and
            // downloads made earlier in the test.
            FiscalReference reference = api.GetFiscalReference();
            SaleData sale = new SaleData();
            sale.RefNumber = reference.SaleReferenceNr + 1;
            sale.HeadItems.ProductVersion = reference.ProductVersion;
            sale.HeadItems.SectionVersion = reference.SectionVersion;
            sale.HeadItems.VatGrpVersion = reference.VatGrpVersion;
            foreach (TransactionItem item in items)
            {
                sale.SaleBlock.AddTransactionItem(item);
            }
            sale.SaleBlock.CashPayment = cash;
            return sale;
        }

        // 2 x 12.50 in section 1 (VAT 10 %) and 30.00 in section 2 (VAT 20 %): 55.00, VAT 2.27 + 5.00.
        private SaleData TwoItemSale(decimal cash)
        {
            return Sale(cash, new TransactionItem(0, 1, 12.50m, 2, "EKMEK"), new TransactionItem(0, 2, 30m, 1, "DEFTER"));
        }

        private static void UseRedirect(int port)
        {
            // The file holds one host:port pair. While it exists, CoreApi sends requests to that
            // address instead of the paired one.
            File.WriteAllText("extdev_srv.cr", "127.0.0.1:" + port);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PairWithCr_SavesThePairingThatGetLastPairInfoReadsBackFromLastPairXml(bool olderGmp)
        {
            PairResult result = api.PairWithCr("127.0.0.1", register.Port, olderGmp);
            Assert.Equal(0, result.ErrorCode);
            Assert.Equal("FI00000001", result.FiscalId.TrimEnd('\0'));

            // Clearing the private static lastPairInfo cache forces GetLastPairInfo to load what
            // PairWithCr saved, not the value held in memory.
            typeof(CoreApi).Assembly.GetType("IntegrationCore.DllOperations")
                .GetField("lastPairInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            LastPair lastPair = api.GetLastPairInfo();

            Assert.Equal("127.0.0.1", lastPair.DeviceIp);
            Assert.Equal(register.Port, lastPair.Port);
            Assert.Equal("FI00000001", lastPair.FiscalId);
        }

        [Fact]
        public void GetFiscalReference_ReadsIdentityCountersVersionsAndBanks()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
            // After one download and one sale, every version is 1, the document and reference
            // counters are 1, and LastZNo is still 0 because no Z report has been taken.
            Assert.Equal(FcrError.None, api.TrySale(TwoItemSale(55m), false).ResponseError);

            FiscalReference reference = api.GetFiscalReference();

            Assert.Equal("FI00000001", reference.FiscalId);
            Assert.Equal(0, reference.LastZNo);
            Assert.Equal(1, reference.LastDocNo);
            Assert.Equal(1, reference.SaleReferenceNr);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { reference.ProductVersion, reference.SectionVersion, reference.VatGrpVersion });
            Assert.Equal("TEST BANKASI", reference.BankInfo.Single().BankName);
            Assert.Equal(1, reference.BankInfo.Single().AcqId);
        }

        [Fact]
        public void KeyLock_LocksAndUnlocks()
        {
            Assert.Equal(FcrError.None, api.KeyLock(true));
            Assert.Equal(FcrError.None, api.KeyLock(false));
        }

        [Fact]
        public void TrySettingDownload_SendsSixtyProductsInThreeBlocksAndTheLastBlockSells()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(60)));
            // This debug text is how the test sees that a third block was loaded.
            Assert.Contains("3 Nolu Paket Başarılı Yüklendi", debugTexts);

            // Sells one of product 60, the last one sent. At the 10 % rate of group 1, VAT on
            // 60.00 is 60 × 10 / 110 = 5.45.
            ResultDetails sale = api.TrySale(Sale(60m, new TransactionItem(60, 0, 0, 1, "")), true);

            Assert.Equal(FcrError.None, sale.ResponseError);
            Assert.Equal(60m, sale.SaleAmount);
            Assert.Equal(5.45m, sale.VatAmount);
        }

        [Fact]
        public void TrySale_CashWithoutWaiting_AnswersReceiptAndZNumber()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));

            // With false, TrySale does not wait for the full result. The cast shows the returned
            // object is a SaleDetails. ZNo 1 is the open day, while LastZNo stays 0 until a Z
            // report closes it.
            SaleDetails sale = (SaleDetails)api.TrySale(TwoItemSale(55m), false);

            Assert.Equal(FcrError.None, sale.ResponseError);
            Assert.Equal(1, sale.DocNo);
            Assert.Equal(1, sale.ZNo);
        }

        [Fact]
        public void TrySale_CardWaitingForTheResult_ReturnsTotalsAndTheCardPayment()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
            SaleData saleData = TwoItemSale(0m);
            saleData.SaleBlock.CardTotalPayment = 55m;
            // The card pays the whole 55.00 with acquirer 1 and 3 installments. The result echoes
            // these back, with a card number ending in 0001.
            saleData.SaleBlock.AddBankPayment(new BankPayment(1, 55m, 3, 0, 0, 0));

            ResultDetails sale = api.TrySale(saleData, true);

            Assert.Equal(FcrError.None, sale.ResponseError);
            Assert.Equal(55m, sale.SaleAmount);
            Assert.Equal(7.27m, sale.VatAmount);
            Assert.Equal(55m, sale.CardTotalPayment);
            BankPayment card = sale.BankPayments.Single();
            Assert.Equal(1, card.AcquirerId);
            Assert.Equal(3, card.Installment);
            Assert.EndsWith("0001", card.CardNo);

            SaleData offline = TwoItemSale(55m);
            // The next debug text, written after the first exchange with the register, kills the
            // register, so the waiting sale loses its connection. The 10 second limit checks that
            // TrySale then returns CommError instead of waiting forever.
            api.OnDebugText += text => register.Dispose();
            Task<ResultDetails> waiting = Task.Run(() => api.TrySale(offline, true));
            Assert.True(waiting.Wait(10000));
            Assert.Equal(FcrError.CommError, waiting.Result.ResponseError);
        }

        [Fact]
        public void TrySaleResult_ReturnsTheReceiptOfAReferenceAndRefusesAnUnknownOne()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
            SaleData saleData = TwoItemSale(60m);
            // Cash of 60 plus 5 in another payment exceeds the 55.00 total, and the stored receipt
            // keeps both amounts as given.
            saleData.SaleBlock.AddOtherPayment(new OtherPayment(2, 5m));
            api.TrySale(saleData, false);

            ResultDetails sale = api.TrySaleResult(saleData.HeadItems, saleData.RefNumber);

            Assert.Equal(FcrError.None, sale.ResponseError);
            Assert.Equal(1, sale.DocNo);
            Assert.Equal(DateTime.Now.Date, sale.ReceiptDate.Date);
            Assert.Equal(60m, sale.CashPayment);
            Assert.Equal(5m, sale.OtherPayments.Single().Amount);
            // Reference 99 was never used, so the register has no receipt for it.
            Assert.Equal(FcrError.ReceiptNotFound, api.TrySaleResult(saleData.HeadItems, 99).ResponseError);
        }

        [Fact]
        public void Reports_XLeavesTheDayOpenZClosesItAndGetZDetailCarriesItsFigures()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
            SaleData sale = TwoItemSale(55m);
            api.TrySale(sale, false);
            SlipInfo slip = new SlipInfo();
            slip.Lines.Add(new SlipLine("BILGI FISI", LineStyle.Bold));
            // This slip is the one non-fiscal receipt counted in the Z block below.
            Assert.Equal(FcrError.None, api.SendSlip(slip));

            // An X report leaves LastZNo at 0; only the Z report advances it to 1.
            Assert.Equal(FcrError.None, api.PrintXReport(sale.HeadItems));
            Assert.Equal(0, api.GetFiscalReference().LastZNo);
            Assert.Equal(FcrError.None, api.PrintZReport(sale.HeadItems));
            Assert.Equal(1, api.GetFiscalReference().LastZNo);

            // Section totals are 2 × 12.50 = 25 and 30. VAT is 25 × 10 / 110 = 2.27 and 30 × 20 /
            // 120 = 5.00, 7.27 in all. Z number 2 does not exist yet, so that lookup fails.
            ZResponse z = api.GetZDetail(1, sale.HeadItems, 1);
            Assert.Equal(FcrError.None, z.ResponseError);
            Assert.Equal(1, z.ZBlock.ZNo);
            Assert.Equal(55m, z.ZBlock.DailyTotal);
            Assert.Equal(7.27m, z.ZBlock.DailyVat);
            Assert.Equal(1, z.ZBlock.FiscalReceiptEntry);
            Assert.Equal(1, z.ZBlock.NonFiscalReceiptEntry);
            Assert.Equal(new[] { "GIDA", "GENEL" }, z.ZBlock.SectionNames);
            Assert.Equal(new[] { 25m, 30m }, z.ZBlock.SectionTotals);
            Assert.Equal(new[] { 10, 20 }, z.ZBlock.VatRates);
            Assert.Equal(new[] { 2.27m, 5m }, z.ZBlock.Vats);
            Assert.Equal(FcrError.ReceiptNotFound, api.GetZDetail(2, sale.HeadItems, 2).ResponseError);
        }

        [Fact]
        public void TrySettingDownload_IsRefusedAfterASaleUntilTheZReport()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
            SaleData sale = TwoItemSale(55m);
            api.TrySale(sale, false);

            // After a sale, the register refuses both downloads and removals until a Z report
            // closes the day. The download after the Z report raises the section version from 1 to
            // 2.
            Assert.Equal(FcrError.MachineIsOutOfOrder, api.TrySettingDownload(Settings(0)));
            Assert.Equal(FcrError.MachineIsOutOfOrder, api.RemoveSettings(1));
            api.PrintZReport(sale.HeadItems);
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
            Assert.Equal(2, api.GetFiscalReference().SectionVersion);
        }

        [Fact]
        public void LogIn_AcceptsTheDownloadedPasswordOnlyAndLogOutSucceeds()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));

            // Only the password downloaded with cashier 1 is accepted.
            Assert.Equal(FcrError.WrongPassword, api.LogIn(1, "0000"));
            Assert.Equal(FcrError.None, api.LogIn(1, "1234"));
            Assert.Equal(FcrError.None, api.LogOut());
        }

        [Fact]
        public void RemoveSettings_RemovesTheSectionsSoTheyNoLongerSell()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));

            // Removing settings also raises the section version to 2. The two-item sale then fails
            // because its sections no longer exist.
            Assert.Equal(FcrError.None, api.RemoveSettings(2));

            Assert.Equal(2, api.GetFiscalReference().SectionVersion);
            Assert.Equal(FcrError.ItemNotFound, api.TrySale(TwoItemSale(55m), false).ResponseError);
        }

        [Fact]
        public void SendGraphicsLogo_SendsTheFileIn1024ByteBlocks()
        {
            string path = Path.GetTempFileName();
            // 1500 zero bytes take two 1024-byte blocks: 1024 bytes, then 476.
            File.WriteAllBytes(path, new byte[1500]);
            List<string> sequences = new List<string>();
            // The regex captures the three bytes after 01 03 in each request that starts with DF
            // 09. These must read 00 00 01 and 00 00 02, one per block.
            api.OnDebugTlv += lines => sequences.Add(Regex.Match(string.Concat(lines), "^DF 09 (?:.. ){1,3}01 03 (.. .. ..)").Groups[1].Value);

            Assert.Equal(FcrError.None, api.SendGraphicsLogo(path));
            Assert.Contains("2 Nolu Paket Başarılı Yüklendi", debugTexts);
            Assert.Equal(new[] { "00 00 01", "00 00 02" }, sequences);
            File.Delete(path);
        }

        [Fact]
        public void GetTranFile_ListsTheReceiptsOfAZNumber()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
            api.TrySale(TwoItemSale(55m), false);

            string tranFile = api.GetTranFile(1);

            Assert.Contains("FIS SAYISI 1", tranFile);
            Assert.Contains("FIS 0001 REF 1", tranFile);
            Assert.Contains("TOPLAM 55.00", tranFile);
        }

        [Fact]
        public void SendBankOpts_SendsTheOperation()
        {
            BankOperation operation = new BankOperation();
            operation.OperationType = 1;
            operation.AcquirerId = 1;

            Assert.Equal(FcrError.None, api.SendBankOpts(operation));
        }

        [Fact]
        public void SendBulk_LoadsProductsWithTheGivenVersion()
        {
            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));

            // The bulk load sets the product version to the given 7 rather than 2, and product 30
            // then sells at 30.00.
            Assert.Equal(FcrError.None, api.SendBulk(Settings(30).Products, 7));

            Assert.Equal(7, api.GetFiscalReference().ProductVersion);
            Assert.Equal(30m, api.TrySale(Sale(30m, new TransactionItem(30, 0, 0, 1, "")), true).SaleAmount);
        }

        [Fact]
        public void SetOldCrSale_SendsFixedLengthNamesAndCashier1111()
        {
            List<string> tlv = new List<string>();
            api.OnDebugTlv += lines => tlv.Add(string.Concat(lines));
            // In this mode, names go out padded with zero bytes to a fixed length. TrySale also
            // writes cashier code 1111 into the sale's header in place of the downloaded cashier.
            api.SetOldCrSale(true);

            Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(1)));
            Assert.Contains("1E 0B 47 49 44 41 00 00 00 00 00 00 00 ", tlv.Last());
            Assert.Contains("1E 14 55 52 55 4E 20 31 00 ", tlv.Last());
            SaleData sale = TwoItemSale(55m);
            Assert.Equal(FcrError.None, api.TrySale(sale, false).ResponseError);
            Assert.Equal(1111, sale.HeadItems.CashierCode);
        }

        [Fact]
        public void DebugEvents_ReportTheRequestBytesAndTheOutcome()
        {
            List<string> tlv = new List<string>();
            api.OnDebugTlv += lines => tlv.AddRange(lines);

            // One KeyLock call produces exactly one request dump and one result text.
            api.KeyLock(true);

            Assert.StartsWith("DF 0C 05 DF 0D 02 00 FF", tlv.Single());
            Assert.Equal("İşlem Başarılı", debugTexts.Single());
        }

        [Fact]
        public void ExtdevSrvCr_RedirectsRequestsToTheNamedServer()
        {
            // The second register receives the settings, so version 1 is read from it. Once the
            // redirect file is gone, the query reaches the paired register, which never got
            // settings and reports version 0.
            using (StandInRegister other = new StandInRegister())
            {
                UseRedirect(other.Port);
                Assert.Equal(FcrError.None, api.TrySettingDownload(Settings(0)));
                Assert.Equal(1, api.GetFiscalReference().ProductVersion);

                File.Delete("extdev_srv.cr");
                Assert.Equal(0, api.GetFiscalReference().ProductVersion);
            }
        }

        [Fact]
        public void NoRegisterListening_GivesCommErrorAndFailsPairing()
        {
            // With the register gone, each call below fails to connect. PairWithCr reports this as
            // ErrorCode 1.
            register.Dispose();

            Assert.Equal(FcrError.CommError, api.KeyLock(true));
            Assert.Equal(FcrError.CommError, api.LogOut());
            Assert.Equal(FcrError.CommError, ((SaleDetails)api.TrySale(new SaleData(), false)).ResponseError);
            Assert.Equal(1, api.PairWithCr("127.0.0.1", register.Port, false).ErrorCode);
        }

        [Fact]
        public void UnreadableReply_IsInvalidMessagePacket()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The server accepts two connections, one per call below. On each it reads the request
            // and answers with the same five bytes, which CoreApi rejects as an invalid packet.
            Task server = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        client.GetStream().Read(new byte[4096], 0, 4096);
                        client.GetStream().Write(new byte[] { 0xDF, 0x0C, 0x09, 0x0B, 0x02 }, 0, 5);
                    }
                }
            });
            // The redirect sends both calls to this listener instead of the register.
            UseRedirect(((IPEndPoint)listener.LocalEndpoint).Port);

            Assert.Equal(FcrError.InvalidMessagePacket, api.KeyLock(true));
            Assert.Equal(FcrError.InvalidMessagePacket, api.LogOut());
            // Waiting on the server confirms that both connections were made.
            server.Wait();
            listener.Stop();
        }
    }
}
