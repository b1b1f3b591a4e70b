/*
 * Drives a fiscal cash register through IntegrationCore's CoreApi for a caller that sends string
 * arrays and an operation code. Islem is the entry point. It makes sure vendor settings are loaded
 * and the device is paired, then runs one of these jobs: settings download, cash or card sale, Z
 * or X report, receipt lookup, a fiscal reference dump or a Z detail dump. Replies are
 * '@'-separated strings, most of them starting with "VERA". Two static fields hold state across
 * calls: veraVendorInfo, which SetVendorInfo fills when Islem gets code 100, and veraCoreApi. The
 * private fill helpers turn ';'-separated lists of '&'-separated fields into a SettingData for the
 * download.
 */
using System;


using IntegrationCore;
using System.Text;

namespace ValneLio.Vera
{
  public class VeraIslem
  {

    /// <summary>
    /// Shared CoreApi handle used by every helper. veraPair replaces it with CoreApi.GetInstance()
    /// on each call, and the Z-report retry path replaces it again.
    /// </summary>
    public static CoreApi veraCoreApi;
    /// <summary>
    /// A null value here means no usable vendor record, and Islem then refuses every operation with
    /// "VERA@E@HATA@100".
    /// </summary>
    public static VendorInfo veraVendorInfo;

    /// <summary>
    /// Creates the CoreApi instance from serial number, company name and model, then asks for the
    /// last pairing record. If one exists, this counts as paired without contacting the register.
    /// If not, it pairs with the register at the stored IP and port, and succeeds only when
    /// ErrorCode is 0. It needs veraVendorInfo to be non-null, because it reads its fields straight
    /// away.
    /// </summary>
    public static bool veraPair()
    {
      CoreApi.CreateInstance(veraVendorInfo.HariciCihazSeriNo, veraVendorInfo.FirmaAdi, veraVendorInfo.HariciCihazModeli);
      veraCoreApi = CoreApi.GetInstance();
      LastPair lp = veraCoreApi.GetLastPairInfo();
      if (lp == null)
      {
        var pRes = veraCoreApi.PairWithCr(veraVendorInfo.YazarKasaIp, veraVendorInfo.YazarKasaPort, false);
        return pRes.ErrorCode == 0;
      }
      return true;
    }

    /// <summary>
    /// Accepts exactly 12 elements but reads only indices 1 to 8; indices 0 and 9 to 11 are ignored
    /// here. Any other length clears the record. The port must be an integer string, or
    /// Convert.ToInt32 throws after the new record has already been assigned.
    /// </summary>
    public static void SetVendorInfo(string[] info)
    {
      if(info.Length == 12)
      {
        veraVendorInfo = new VendorInfo();
        veraVendorInfo.HariciCihazSeriNo = info[1];
        veraVendorInfo.HariciCihazModeli = info[2];
        veraVendorInfo.FirmaAdi = info[3];
        veraVendorInfo.TerminalNo = info[4];
        veraVendorInfo.IsyeriNo = info[5];
        veraVendorInfo.KasaNo = info[6];
        veraVendorInfo.YazarKasaIp = info[7];
        veraVendorInfo.YazarKasaPort = Convert.ToInt32(info[8]);
      }
      else
      {
        veraVendorInfo = null;
      }
    }
    /// <summary>
    /// The islemTur codes are: 100 loads vendor info and tests pairing; 0 downloads settings; 1 is
    /// a cash sale; 2, or any other value below 3 including negatives, is a card sale; 3 is a Z
    /// report; 4 is an X report; 5 looks up a receipt; 6 dumps the fiscal reference; 7 prints Z
    /// details. Any other code returns an empty string after pairing.
    /// </summary>
    public static string Islem(string[] islemler, int islemTur)
    {
      string cevap = "";
      if(islemTur == 100){
        // For code 100 the whole islemler array is the 12-field vendor record, not an operation
        // payload.
        SetVendorInfo(islemler);
      }
      if(veraVendorInfo == null){
        return "VERA@E@HATA@100";//CoreApi nesnesi oluşturulamiyor hatasi
      }
      // veraPair creates and fetches the instance again, so this block only matters when
      // veraCoreApi is still unset.
      if(veraCoreApi == null)
      {
        CoreApi.CreateInstance(veraVendorInfo.HariciCihazSeriNo, veraVendorInfo.FirmaAdi, veraVendorInfo.HariciCihazModeli);
        veraCoreApi = CoreApi.GetInstance();
      }
      bool pairOK = veraPair();
      if(!pairOK)
      {
        return "VERA@E@HATA@Eslesme Yok";
      }
      // Code 100 ends here once pairing works, so it acts as a connection test.
      if(islemTur == 100)
      {
        return "VERA@E@OK@Eslesme Basarili"; //Baglanti testi başarılı
      }
      
      //BILGI GUNCELLEME
      if(islemTur == 0){
        // The settings download reads islemler[1] to islemler[8], so the array needs at least nine
        // elements, or an IndexOutOfRangeException follows.
        SettingData settingData = new SettingData();
        string[] altIslem = null;
        if(!veraVersiyonBilgisiDoldur(ref settingData)){ return "VERA@B@HATA@Versiyon bilgileri eksiksiz olmalıdır.";}
        if(!veraIsYeriBilgisiDoldur(ref settingData)){ return "VERA@B@HATA:İş yeri bilgileri eksiksiz olmalıdır.";}
        //BÖLÜM TANIMLARI
        altIslem = islemler[1].Split(';');
        // String.Split always returns at least one element, so checks like this one always pass.
        // An empty field gives a single empty entry, which each fill method then skips through its
        // own field-count or trim check.
        if(altIslem.Length > 0){
          veraKisimBilgileriDoldur(altIslem , ref settingData);
        }
        //KDV TANIMLARI
        altIslem = islemler[2].Split(';');
        if(altIslem.Length > 0){
          veraKDVBilgileriDoldur(altIslem, ref settingData);
        }
        //URUN TANIMLARI
        altIslem = islemler[3].Split(';');
        if(altIslem.Length > 0){
          veraUrunBilgileriDoldur(altIslem, ref settingData);
        }
        //FİS BASLIK TANIMLARI
        altIslem = islemler[4].Split(';');
        if(altIslem.Length > 0){
          veraFisBaslikBilgileriDoldur(altIslem, ref settingData);
        }
        //KASİYER TANIMLARI
        altIslem = islemler[5].Split(';');
        if(altIslem.Length > 0){
          veraKasiyerBilgileriDoldur(altIslem, ref settingData);
        }
        //DOVİZLER
        altIslem = islemler[6].Split(';');
        if(altIslem.Length > 0){
          veraDovizBilgileriDoldur(altIslem, ref settingData);
        }
        //DİGER ODEME TANIMLARI
        altIslem = islemler[7].Split(';');
        if(altIslem.Length > 0){
          veraDigerOdemeBilgileriDoldur(altIslem, ref settingData);
        }
        //DİGER AYAR TANIMLARI
        altIslem = islemler[8].Split(';');
        // Other settings are applied only with at least four entries, because indices 0 to 3 are
        // read. With fewer, OtherSettings is left as SettingData created it.
        if(altIslem.Length > 3){
          veraDigerAyarBilgileriDoldur(altIslem, ref settingData);
        }
        // If the register reports MachineIsOutOfOrder, a Z report is taken first. After a 200 ms
        // pause and a fresh instance, the download is tried once more. Any remaining error is
        // returned as its enum name after "VERA@B@HATA@".
        FcrError response = veraCoreApi.TrySettingDownload(settingData);
        if(response == FcrError.MachineIsOutOfOrder)
        {
          response = veraZRaporuAl();
          if(response == FcrError.Success){
            System.Threading.Thread.Sleep(200);

            veraCoreApi = CoreApi.GetInstance();

            response = veraCoreApi.TrySettingDownload(settingData);
          }
        }
        //SUREC SONUCU
        if(response == FcrError.Success)
        {
          cevap = "VERA@B@OK@Bilgi Güncelleme İşlemi Başarılıdır.";
        }else{
          cevap = "VERA@B@HATA@" + response;
        }
      }
      //SATIŞ - İPTAL - İADE 
      else if(islemTur < 3){
        // The fiscal reference supplies the product, section and VAT versions the register
        // currently holds, so the sale header matches them. RefNumber is the last sale reference
        // plus one, for example 41 becomes 42.
        FiscalReference fiscalRef = veraCoreApi.GetFiscalReference();

        SaleData saleData = new SaleData();
        saleData.HeadItems.ProductVersion = fiscalRef.ProductVersion;
        saleData.HeadItems.SectionVersion = fiscalRef.SectionVersion;
        saleData.HeadItems.VatGrpVersion = fiscalRef.VatGrpVersion;

        saleData.CashierStatus = ActivePassive.Passive;
        saleData.VoidOnPayFail = ActivePassive.Passive;
        saleData.VoidOnPowerFail = ActivePassive.Passive;
        // The cashier, merchant and terminal codes are parsed from the vendor strings on every
        // sale, and a non-numeric value throws here.
        saleData.HeadItems.CashierCode = Convert.ToInt32(veraVendorInfo.KasaNo);
        saleData.HeadItems.MerchantCode = Convert.ToInt32(veraVendorInfo.IsyeriNo);
        saleData.HeadItems.TerminalCode = Convert.ToInt32(veraVendorInfo.TerminalNo);
        saleData.RefNumber = fiscalRef.SaleReferenceNr + 1;
        // The optional islemler[1] holds ';'-separated custom messages, placed in slots numbered
        // from 1 in their given order.
        if(islemler[1].Trim().Length > 0)
        {
          string[] altIslem = islemler[1].Split(';');
          for(int i=0; i<altIslem.Length; i++)
          {
              saleData.PutCustomMessage(i + 1, altIslem[i]);
          }
        }
        SaleDetails saleDetails = new SaleDetails();
        // FiscalId comes from the last pairing record rather than from the fiscal reference
        // fetched above.
        var pairInfo = CoreApi.GetInstance().GetLastPairInfo();
        saleDetails.FiscalId = pairInfo.FiscalId;
        
        //SATIS BİLGİLERİ
        if(islemler[2].Trim().Length < 1)
        {
          return "VERA@B@HATA@Ürünler düzgün formatta değil";
        }
        decimal tutar = 0;
        // Each item is "id&amount&quantity&description&x" with exactly five fields, and the fifth
        // is not read. Items with another field count are skipped without an error. Amounts are
        // parsed with the current culture. For example, "7&12.50&2&BREAD&x" adds 12.50 × 2 = 25.00
        // to tutar.
        var allItems = islemler[2].Split(';');
        foreach(var item in allItems){
          string[] chmp = item.Split('&');
          if(chmp.Length == 5){
            int itemId = Convert.ToInt32(chmp[0]);
            decimal itemAmount = Convert.ToDecimal(chmp[1]);
            decimal itemQuantity = Convert.ToDecimal(chmp[2]);
            string itemDesc = chmp[3].Trim();
            // Descriptions longer than 20 characters are cut to their first 20.
            itemDesc = itemDesc.Length < 21 ? itemDesc : itemDesc.Substring(0,20);
            saleDetails.TransactionItems.Add(new TransactionItem(0, itemId, itemAmount, itemQuantity, itemDesc));
            tutar += itemAmount * itemQuantity;
          }
        }
        saleDetails.SubtotalDiscount = 0;
        saleDetails.SubtotalSurcharge = 0;
      	saleDetails.ExchangePayOld = new ExchangePayment(0, 0);
        // Cash sales put the whole total into CashPayment. Every other code below 3 becomes one
        // bank payment of the full total with zero installments. For those, islemler[3] must parse
        // as an integer or Convert.ToInt32 throws.
        if(islemTur == 1) //NAKİT
        {
          saleDetails.CashPayment = tutar;
        }else{//KART İŞLEMLERİ
          int kartTipi = Convert.ToInt32(islemler[3]);
          BankPayment bp = new BankPayment();
          bp.Amount = tutar;
          bp.Installment = 0;
          saleDetails.BankPayments.Add(bp);
          saleDetails.CardTotalPayment = tutar;
        }
        // Pads BankPayments with zeroed entries up to five. A cash sale starts at 0 and gets five;
        // a card sale starts at 1 and gets four more.
        int onceki = saleDetails.BankPayments.Count;
        for(int i = onceki; i<5; i++)
        {
          BankPayment bp = new BankPayment(0, 0, 0, 0, 0, 0);
          saleDetails.BankPayments.Add(bp);
        }
        //SALE DATAYI GONDER
        saleData.SaleBlock = saleDetails;
        ResultDetails result = IntegrationCore.CoreApi.GetInstance().TrySale(saleData,false);

        if(result.ResponseError == FcrError.Success)
        {
		  int counter = 0;
	      fiscalRef = veraCoreApi.GetFiscalReference();
		  // GetFiscalReference can return null right after a sale; this polls up to 25 more times,
		  // 200 ms apart. If all 25 attempts fail, fiscalRef is still null and the next line
		  // throws.
		  while(fiscalRef == null && counter < 25)
		  {
			  counter++;
			  System.Threading.Thread.Sleep(200);
			  fiscalRef = veraCoreApi.GetFiscalReference();
		  }
		  // A successful reply looks like "VERA@S@OK@42@7@" followed by the formatted receipt
		  // text. Here 42 is the sale reference and 7 the last Z number, read from the refreshed
		  // fiscal reference.
		  cevap = fiscalRef.SaleReferenceNr.ToString() + "@" + fiscalRef.LastZNo.ToString() + "@";
          result = veraFisSonucuGetir(fiscalRef.SaleReferenceNr, fiscalRef);
		  
		  cevap += veraResultToString(result);
          cevap = "VERA@S@OK@" + cevap;
        }else{
          cevap = "VERA@S@HATA@" + result.ResponseError;
        }
		//belge uuid değeri
		string[] belgeBilgi = islemler[0].Split(';');
		string belgeUuid = belgeBilgi[2];
		cevap = cevap + "@" + belgeUuid;

      }
      else if(islemTur == 3)
      {
        // Z report, using the fixed header built in veraZRaporuAl.
        var result = veraZRaporuAl();
        if(result == FcrError.Success)
        {
          cevap = "VERA@Z@OK@İşlem başarılı"; //ZRaporu
        }else{
          cevap = "VERA@Z@HATA@" + result;
        }
      }
      else if(islemTur == 4)
      {
        var result = veraXRaporuAl();
        if(result == FcrError.Success)
        {
          cevap = "VERA@X@OK@İşlem başarılı"; //XRaporu
        }else{
          cevap = "VERA@X@HATA@" + result;
        }
      }
      else if(islemTur == 5)
      {
        int fisNo = 0;
        // Code 5 takes the receipt number from islemler[1]. A successful lookup returns only the
        // formatted receipt text, with no "VERA@" prefix.
        if(Int32.TryParse(islemler[1], out fisNo))
        {
          FiscalReference fiscalRef = veraCoreApi.GetFiscalReference();
          ResultDetails result = veraFisSonucuGetir(fisNo, fiscalRef);
          if(result.ResponseError == FcrError.Success)
          {
            cevap = veraResultToString(result);
          }else{
              cevap = "VERA@B@HATA@" + result.ResponseError;
          }
        }
        else
        {
          cevap = "VERA@B@HATA@Fiş No sayısal bir değer olmalıdır.";
        }
      }
      else if(islemTur == 6)
      {
        // Code 6 returns the plain text from veraFiscalReferenceToString with no status prefix.
        var result = veraCoreApi.GetFiscalReference();
        cevap = veraFiscalReferenceToString(result);
      }
      else if(islemTur == 7)
      {
        // Code 7 walks every Z number from 0 to LastZNo inclusive. It writes each detail block to
        // the console and waits for a line of input before the next one. It returns an empty
        // string.
        var result = veraCoreApi.GetFiscalReference();
        if(result != null){
          for(int i = 0; i < result.LastZNo +1 ; i++){
            Console.WriteLine(veraZRaporuCek(i));
            Console.ReadLine();
          }
        }
      }
      return cevap;
    }
    
    /// <summary>
    /// Uses cashier code 1 and version numbers 1 instead of the device's fiscal reference. Only the
    /// merchant and terminal codes come from the vendor record.
    /// </summary>
    private static FcrError veraZRaporuAl()
    {
      HeadBlock headBlock = new HeadBlock();
      headBlock.CashierCode = 1;
      headBlock.MerchantCode = Convert.ToInt32(veraVendorInfo.IsyeriNo);
      headBlock.ProductVersion = 1;
      headBlock.SectionVersion = 1;
      headBlock.TerminalCode = Convert.ToInt32(veraVendorInfo.TerminalNo);
      headBlock.VatGrpVersion = 1;

      return veraCoreApi.PrintZReport(headBlock);

    }
    /// <summary>
    /// Builds the same fixed header as veraZRaporuAl, but asks for an X report.
    /// </summary>
    private static FcrError veraXRaporuAl()
    {
      HeadBlock headBlock = new HeadBlock();
      headBlock.CashierCode = 1;
      headBlock.MerchantCode = Convert.ToInt32(veraVendorInfo.IsyeriNo);
      headBlock.ProductVersion = 1;
      headBlock.SectionVersion = 1;
      headBlock.TerminalCode = Convert.ToInt32(veraVendorInfo.TerminalNo);
      headBlock.VatGrpVersion = 1;

      return veraCoreApi.PrintXReport(headBlock);

    }
    /// <summary>
    /// Fetches the Z detail for ZNO, passing it as both the first and third argument, and renders
    /// one "Name:value" line per field. A failed request returns an empty string.
    /// </summary>
    private static string veraZRaporuCek(int ZNO)
    {
      HeadBlock headBlock = new HeadBlock();
      headBlock.CashierCode = 1;
      headBlock.MerchantCode = Convert.ToInt32(veraVendorInfo.IsyeriNo);
      headBlock.ProductVersion = 1;
      headBlock.SectionVersion = 1;
      headBlock.TerminalCode = Convert.ToInt32(veraVendorInfo.TerminalNo);
      headBlock.VatGrpVersion = 1;
      
      ZResponse zResp =  veraCoreApi.GetZDetail(ZNO, headBlock, ZNO);
      if(zResp.ResponseError == FcrError.Success)
      {
        StringBuilder sb = new StringBuilder();
        // i numbers the cashier totals from 1 through the pre-increment. The later loops reset it
        // to 0 and print i + 1.
        int i=0;
        sb.Append("AllSaleAmount:" + zResp.ZBlock.AllSaleAmount +"\n");
        sb.Append("CashierTotals\n");
        foreach(decimal dec in zResp.ZBlock.CashierTotals)
        {
          sb.Append("No:" + ++i  + ":" + dec + "\n");
        }
        sb.Append("CashInDrawer:" + zResp.ZBlock.CashInDrawer + "\n");
        sb.Append("CashPayment:" + zResp.ZBlock.CashPayment + "\n");
        sb.Append("CorrectEntry.:" + zResp.ZBlock.CorrectEntry + "\n");
        sb.Append("CorrectTotal:" + zResp.ZBlock.CorrectTotal + "\n");
        sb.Append("CreditCardPayment:" + zResp.ZBlock.CreditCardPayment + "\n");
        sb.Append("CreditPayment:" + zResp.ZBlock.CreditPayment + "\n");
        sb.Append("DailyTotal:" + zResp.ZBlock.DailyTotal + "\n");
        sb.Append("DailyVat:" + zResp.ZBlock.DailyVat + "\n");
        sb.Append("DiscountEntry:" + zResp.ZBlock.DiscountEntry + "\n");
        sb.Append("DiscountTotal:" + zResp.ZBlock.DiscountTotal + "\n");
        sb.Append("DrawerOpenEntry:" + zResp.ZBlock.DrawerOpenEntry + "\n");
        sb.Append("EruNo:" + zResp.ZBlock.EruNo + "\n");
        sb.Append("ExchangeInCash:\n");
        // ExchangeNames, ExchangeInCash and ExchangePayments are read as parallel lists, with
        // ExchangeInCash.Count setting the length. The Section and VAT loops below follow the same
        // pattern with their first list.
        for(i=0; i<zResp.ZBlock.ExchangeInCash.Count; i++)
        {
          sb.Append("No:" + (i + 1) + ":" + zResp.ZBlock.ExchangeNames[i] + " " + zResp.ZBlock.ExchangeInCash[i] + " " + zResp.ZBlock.ExchangePayments[i] + "\n");
        }
        sb.Append("FiscalReceiptEntry:" + zResp.ZBlock.FiscalReceiptEntry + "\n");
        sb.Append("GrossTotal:" + zResp.ZBlock.GrossTotal + "\n");
        sb.Append("GrossVat:" + zResp.ZBlock.GrossVat + "\n");
        sb.Append("InvoiceEntry:" + zResp.ZBlock.InvoiceEntry + "\n");
        sb.Append("InvoiceTotal:" + zResp.ZBlock.InvoiceTotal + "\n");
        sb.Append("NonFiscalReceiptEntry:" + zResp.ZBlock.NonFiscalReceiptEntry + "\n");
        sb.Append("ReceiptNo:" + zResp.ZBlock.ReceiptNo + "\n");
        sb.Append("Sections:\n");
        for(i=0; i<zResp.ZBlock.SectionNames.Count; i++)
        {
          sb.Append("No:" + (i + 1) + ":" + zResp.ZBlock.SectionNames[i] + " " + zResp.ZBlock.SectionQuantities[i] + " " + zResp.ZBlock.SectionTotals[i] + "\n");
        }
        sb.Append("ServiceIntCnt:" + zResp.ZBlock.ServiceIntCnt + "\n");
        sb.Append("SurchargeEntry:" + zResp.ZBlock.SurchargeEntry + "\n");
        sb.Append("SurchargeTotal:" + zResp.ZBlock.SurchargeTotal + "\n");
        sb.Append("ValidSaleReceiptEntry:" + zResp.ZBlock.ValidSaleReceiptEntry + "\n");
        sb.Append("VATS:+\n");
        for(i=0; i<zResp.ZBlock.Vats.Count; i++)
        {
          sb.Append("No:" + (i + 1) + " " + zResp.ZBlock.Vats[i] + " " + zResp.ZBlock.VatRates[i] + " " + zResp.ZBlock.VatTotals[i] + "\n");
        }
        sb.Append("VoidAllRcptEntry:" + zResp.ZBlock.VoidAllRcptEntry + "\n");
        sb.Append("VoidItemEntry:" + zResp.ZBlock.VoidItemEntry + "\n");
        sb.Append("VoidItemTotal:" + zResp.ZBlock.VoidItemTotal + "\n");
        sb.Append("VoidReportEntry:" + zResp.ZBlock.VoidReportEntry + "\n");
        sb.Append("VoidSaleRcptEntry:" + zResp.ZBlock.VoidSaleRcptEntry + "\n");
        sb.Append("VoidSaleRcptTotal:" + zResp.ZBlock.VoidSaleRcptTotal + "\n");
        // Date and time use the current culture's short formats.
        sb.Append("ZDate:" + zResp.ZBlock.ZDate.ToShortDateString() + " " +  zResp.ZBlock.ZDate.ToShortTimeString() + "\n");
        sb.Append("ZNo:" + zResp.ZBlock.ZNo + "\n");
        return sb.ToString();
      }
      return "";
    }

    /// <summary>
    /// Index 3 must parse as a decimal.
    /// </summary>
    private static void veraDigerAyarBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Indices 0 to 2 must be integers and index 3 a decimal in the current culture. Stock
      // control is always switched off.
      CROtherSettings croSettings = new CROtherSettings();
      croSettings.DefaultDiscount = Convert.ToInt32(altIslem[0]);
      croSettings.DefaultSurcharge = Convert.ToInt32(altIslem[1]);
      croSettings.PrinterQuality = Convert.ToInt32(altIslem[2]);
      croSettings.ReceiptLimit = Convert.ToDecimal(altIslem[3]);
      croSettings.StockControl = false;
      settingData.OtherSettings = croSettings;
    }
    private static void veraDigerOdemeBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Ids follow list position, so skipped blank entries leave gaps: "CEK;;HAVALE" gives ids 1
      // and 3. Names are upper-cased with the current culture's rules.
      for(int i = 0; i<altIslem.Length; i++)
      {
        if(altIslem[i].Trim().Length > 0)
        {
          CrOtherPayType row = new CrOtherPayType(){ Id = (i+1), Name = altIslem[i].ToUpper()};
          settingData.OtherPayTypes.Add(row);
        }
      }
    }
    private static void veraDovizBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Ids count only accepted "name&rate" entries, so they stay contiguous: "USD&30;bad;EUR&32"
      // gives ids 1 and 2.
      int i = 0;
      foreach (var item in altIslem){
        var itemGroup = item.Split('&');
        if(itemGroup.Length == 2)
        {
          CrExchange row = new CrExchange(){
            Id = ++i, 
            Name = itemGroup[0].ToUpper(), 
            Rate = Convert.ToDecimal(itemGroup[1])
          };
          settingData.Exchanges.Add(row);
        }
      }
    }
    private static void veraKasiyerBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Like the exchanges, cashier ids count only valid "name&password" pairs. Passwords keep
      // their case, while names are upper-cased.
      int i = 0;
      foreach (var item in altIslem){
        var itemGroup = item.Split('&');
        if(itemGroup.Length == 2)
        {
          CrCashier row = new CrCashier(){
            Id = ++i, 
            Name = itemGroup[0].ToUpper(), 
            Password = itemGroup[1]
          };
          settingData.Cashiers.Add(row);
        }
      }
    }
    private static void veraFisBaslikBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Header line numbers follow list position, so a blank entry leaves an unused line number.
      for(int i = 0; i<altIslem.Length; i++)
      {
        if(altIslem[i].Trim().Length > 0)
        {
          CrReceiptHeader row = new CrReceiptHeader();
          row.LineNo = (i+1);
          row.LineText = altIslem[i].ToUpper();
          settingData.ReceipHeaders.Add(row);
        }
      }
    }
    private static void veraUrunBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Products need exactly six fields: PLU, price, name, section, stock and subcategory. The
      // PLU number is taken from the input rather than counted.
      foreach (var item in altIslem){
        var itemGroup = item.Split('&');
        if(itemGroup.Length == 6)
        {
          CrProduct row = new CrProduct();
          row.PluNo = Convert.ToInt32(itemGroup[0]);
          row.Price = Convert.ToDecimal(itemGroup[1]);
          row.ProductName = itemGroup[2].ToUpper();
          row.Section = Convert.ToInt32(itemGroup[3]);
          row.Stock = Convert.ToDecimal(itemGroup[4]);
          row.SubCategory = Convert.ToInt32(itemGroup[5]);
          settingData.Products.Add(row);
        }
      }
    }
    private static void veraKDVBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Each non-blank entry is an integer VAT rate, and its group number is its position in the
      // list plus one.
      for(int i = 0; i<altIslem.Length; i++)
      {
        if(altIslem[i].Trim().Length > 0)
        {
          settingData.VatGroups.Add(new CrVatGroup(){
            No = (i+1), VatRate = Convert.ToInt32(altIslem[i])
          });
        }
      }
    }
    private static void veraKisimBilgileriDoldur(string[] altIslem, ref SettingData settingData)
    {
      // Sections need "name&vatGroup&price". Section ids count only accepted entries, starting
      // from 1.
      int i = 0;
      string[] itemGroup = null;
      foreach (var item in altIslem){
        itemGroup = item.Split('&');
        if(itemGroup.Length == 3)
        {
          var row = new CrSection(){
            SectionId = ++i, 
            Name = itemGroup[0].ToUpper(), 
            VatGroup = Convert.ToInt32(itemGroup[1]), 
            Price = Convert.ToDecimal(itemGroup[2])
          };
          settingData.Sections.Add(row);
        }
      }
    }
    /// <summary>
    /// Always returns true, so the matching check in Islem never fails. Non-numeric vendor codes
    /// instead throw from Convert.ToInt32.
    /// </summary>
    private static bool veraIsYeriBilgisiDoldur(ref SettingData settingData)
    {
      settingData.HeadItems.CashierCode = Convert.ToInt32(veraVendorInfo.KasaNo);
      settingData.HeadItems.MerchantCode = Convert.ToInt32(veraVendorInfo.IsyeriNo);
      settingData.HeadItems.TerminalCode = Convert.ToInt32(veraVendorInfo.TerminalNo);

      return true;
    }
    /// <summary>
    /// All three version numbers are fixed at 1 for the download. Sales instead read the versions
    /// back from the device.
    /// </summary>
    private static bool veraVersiyonBilgisiDoldur(ref SettingData settingData){
      settingData.HeadItems.ProductVersion = 1;
      settingData.HeadItems.SectionVersion = 1;
      settingData.HeadItems.VatGrpVersion = 1;

      return true;
    }


    /// <summary>
    /// Anything other than a successful sale gives an empty string.
    /// </summary>
    private static string veraResultToString(ResultDetails resultDetails){
      // Formats a successful result as receipt-style lines. DocNo, ZNo and EruNo are zero-padded
      // to four digits (42 becomes "0042"), and amounts use two decimals.
      if(resultDetails == null || resultDetails.ResponseError != FcrError.Success)
      {
        return "";
      }
      StringBuilder sb = new StringBuilder();
      sb.Append(string.Format("TARIH : {0:dd.MM.yyyy}\n", resultDetails.ReceiptDate));
      sb.Append(string.Format("SAAT : {0:HH:mm}\n", resultDetails.ReceiptDate));
      sb.Append(string.Format("FIS NO : {0:D4}\n", resultDetails.DocNo));
      sb.Append(string.Format("\n"));

      sb.Append(string.Format("ARA. INDIRIM: {0:0.00}\n", resultDetails.SubtotalDiscount));
      sb.Append(string.Format("TOPLAM : {0:0.00}\n", resultDetails.SaleAmount));
      sb.Append(string.Format("KDV : {0:0.00}\n", resultDetails.VatAmount));
      sb.Append(string.Format("NAKIT : {0:0.00}\n", resultDetails.CashPayment));
      sb.Append(string.Format("KART : {0:0.00}\n", resultDetails.CardTotalPayment));
      if(resultDetails.BankPayments != null)
      {
          for (int i = 0; i < resultDetails.BankPayments.Count; i++)
          {
            var bp = resultDetails.BankPayments[i];
            sb.Append(string.Format(" Banka Id : {0:D3}\n", bp.AcquirerId));
            sb.Append(string.Format(" Tutar : {0:0.00}\n", bp.Amount));
            sb.Append(string.Format(" Kart No : {0}\n", bp.CardNo));
            sb.Append(string.Format(" Taksit : {0}\n", bp.Installment));
          }
      }
      if(resultDetails.ExchangePayOld != null)
      {
        // ExchangePayments is iterated whenever ExchangePayOld is non-null, so both are expected
        // together.
        sb.Append(string.Format("DOVIZ : {0:0.00}\n",resultDetails.ExchangePayOld.Amount));
        for (int i = 0; i < resultDetails.ExchangePayments.Count; i++)
        {
            ExchangePayment ep = resultDetails.ExchangePayments[i];
            sb.Append(string.Format(" Doviz Id : {0:D3}\n", ep.CurrencyId));
            sb.Append(string.Format(" Tutar : {0:0.00}\n", ep.Amount));
        }
      }
      if (resultDetails.OtherPayments != null)
      {
          // Totals the other payments so a summary line follows the per-payment lines, for example
          // 10.00 + 5.50 prints 15.50.
          decimal total = 0;
          for (int i = 0; i < resultDetails.OtherPayments.Count; i++)
          {
              OtherPayment op = resultDetails.OtherPayments[i];
              sb.Append(string.Format(" Diger Odeme Id : {0:D3}\n", op.Id));
              sb.Append(string.Format(" Tutar : {0:0.00}\n", op.Amount));
              total += op.Amount;
          }
          sb.Append(string.Format("DIGER ODEME : {0:0.00}\n", total));
      }

      sb.Append(string.Format("\n"));

      sb.Append(string.Format("Z NO : {0:D4}\n", resultDetails.ZNo));
      sb.Append(string.Format("EKU NO : {0:D4}\n", resultDetails.EruNo));
      return sb.ToString();
    }



    /// <summary>
    /// Builds the header from the given fiscal reference's versions and the vendor codes, then asks
    /// the register for the result of receipt FisID. fiscalRef must not be null.
    /// </summary>
    private static ResultDetails veraFisSonucuGetir(int FisID, FiscalReference fiscalRef)
    {
      HeadBlock headBlock = new HeadBlock();
      headBlock.ProductVersion = fiscalRef.ProductVersion;
      headBlock.SectionVersion = fiscalRef.SectionVersion;
      headBlock.VatGrpVersion = fiscalRef.VatGrpVersion;
      headBlock.CashierCode = Convert.ToInt32(veraVendorInfo.KasaNo);
      headBlock.MerchantCode = Convert.ToInt32(veraVendorInfo.IsyeriNo);
      headBlock.TerminalCode = Convert.ToInt32(veraVendorInfo.TerminalNo);
      return veraCoreApi.TrySaleResult(headBlock, FisID);
    }

    private static string veraFiscalReferenceToString(FiscalReference fiscalRef)
    {
      StringBuilder sb = new StringBuilder();
      int i = 0;
      // If fiscalRef is null, or a field access throws, the text written so far is kept and the
      // error marker is appended. For a null reference the output is only the heading followed by
      // the marker.
      try
      {
          sb.Append("Mali Bilgiler: \n");
          sb.Append("Seri No: " + fiscalRef.FiscalId + "\n");
          sb.Append("Z No : " + fiscalRef.LastZNo + "\n");
          sb.Append("Fiş No : " + fiscalRef.LastDocNo + "\n");
          sb.Append("\n");
          sb.Append("Version Bilgileri: \n");
          sb.Append("Kdv Versiyon : " + fiscalRef.VatGrpVersion + "\n");
          sb.Append("Kısım Versiyon : " + fiscalRef.SectionVersion + "\n");
          sb.Append("Ürün Versiyon : " + fiscalRef.ProductVersion + "\n");
          sb.Append("\n");
          sb.Append("Satış Referans Numarası: " + fiscalRef.SaleReferenceNr + "\n");
          sb.Append("\n");
          sb.Append("Banka Bilgileri: \n");
          for(i=0; i < fiscalRef.BankInfo.Count; i++)
          {
            sb.Append("Banka Adı: " + fiscalRef.BankInfo[i].BankName + "\n");
            sb.Append("\n");
            sb.Append("Acquirer Id: " + fiscalRef.BankInfo[i].AcqId + "\n\n");
          }
      }
      catch
      {
          sb.Append("\n Hata Oluştu");
      }
      return sb.ToString();
    }
  }
}
