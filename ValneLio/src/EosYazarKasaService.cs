/*
 * Runs as a Windows service that listens for UDP text requests on port 11000 on a background
 * thread and answers each one with a UDP datagram sent to the sender's address on port 11100.
 * OnStart starts the worker thread, which runs StartListener. StartListener drops datagrams from
 * addresses not in the configured list and passes the ASCII text of the rest to PortDinle.
 * PortDinle picks a handler from the message's leading token and hands the reply string to
 * SonucGonder. The listener field is shared with OnStop, which closes it so the blocked Receive
 * ends, then waits up to three seconds for the thread before aborting it.
 */
using IntegrationCore;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text;
using System.Threading;

namespace ValneLio
{
    internal class EosYazarKasaService : ServiceBase
    {

        /// <summary>
        /// Port for incoming requests only; replies go to port 11100 in SonucGonder.
        /// </summary>
        private const int listenPort = 11000;
        // Addresses, separated by ';', whose requests are answered; the rest are ignored.
        private static readonly string[] izinliAdresler = (ConfigurationManager.AppSettings["IzinliAdresler"] ?? "127.0.0.1").Split(';');
        private System.Threading.Thread _thread;
        /// <summary>
        /// Created on the worker thread by StartListener and closed from OnStop on the service's
        /// own thread, so it can be closed twice.
        /// </summary>
        private UdpClient listener;

        private System.Threading.ManualResetEvent _shutdownEvent = new System.Threading.ManualResetEvent(false);

        private System.ComponentModel.IContainer components = null;

        public EosYazarKasaService()
        {
            InitializeComponent();
        }

        public void StartService()
        {
            _thread = new System.Threading.Thread(WorkerThreadFunc);
            _thread.Name = "My Worker Thread";
            // A background thread does not keep the process alive after the service stops.
            _thread.IsBackground = true;
            _thread.Start();
        }

        protected override void OnStart(string[] args)
        {
            this.StartService();
        }

        private void WorkerThreadFunc()
        {
            StartListener();
        }

        protected override void OnStop()
        {
            _shutdownEvent.Set();
            // Closing the socket ends the listener's blocked Receive.
            if (listener != null)
            {
                listener.Close();
            }

            // Block and wait for the thread to finish, but not forever.
            if (!_thread.Join(3000))
            {
                _thread.Abort();
            }
        }

        public void StartListener()
        {
            bool done = false;
            listener = new UdpClient(listenPort);
            // Receive overwrites this with each sender's endpoint, so after the call it holds who
            // sent the datagram.
            IPEndPoint groupEP = new IPEndPoint(IPAddress.Any, listenPort);
            try
            {
                while (!done)
                {
                    byte[] received_byte_array = listener.Receive(ref groupEP);
                    string ipAd = groupEP.ToString();
                    string []ips = ipAd.Split(':');
                    ipAd = ips[0];
                    // Entries are compared as exact strings, with no trimming or parsing.
                    if (Array.IndexOf(izinliAdresler, ipAd) < 0)
                    {
                        continue;
                    }
                    // A failure while handling one message is logged here so the receive loop
                    // keeps running.
                    try
                    {
                        PortDinle(Encoding.ASCII.GetString(received_byte_array, 0, received_byte_array.Length),ipAd);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }

                    Console.WriteLine("Received broadcast from {0} :\n {1}\n",
                      groupEP.ToString(),
                      Encoding.ASCII.GetString(received_byte_array, 0, received_byte_array.Length));
                }
            }
            catch (Exception e)
            {
                // Reached when Receive throws, for example after OnStop closes the socket, which
                // ends the loop.
                Console.WriteLine(e.ToString());
            }
            finally
            {
                listener.Close();
            }

          
        }

        /// <summary>
        /// The first '@'-separated part holds "TYPE;code". For example, "VERA;3@..." calls the VERA
        /// handler with code 3 and all the '@' parts. A first token of "VERSION" gets the version
        /// reply whatever follows it.
        /// </summary>
        private static void PortDinle(string Data, string ipAdress)
        {
            string sonuc = "";

            string[] dataParcalari = Data.Split('@');

            if (dataParcalari.Length > 0)
            {
                string[] islemTurParcalari = dataParcalari[0].Split(';');

                if (islemTurParcalari[0].Equals("VERSION"))
                {
                    sonuc = "VERSION@1.0.0.2";
                }
                else
                {

                    int islemTur;
                    // The second token must parse as an int, so "INGENICO;x" or a bare "VERA" gets
                    // the format error.
                    if (islemTurParcalari.Length >= 2 && int.TryParse(islemTurParcalari[1], out islemTur))
                    {
                        if (islemTurParcalari[0].Equals("VERA"))
                        {
                            sonuc = ValneLio.Vera.VeraIslem.Islem(dataParcalari, islemTur);
                        }
                        else if (islemTurParcalari[0].Equals("INGENICO"))
                        {
                            sonuc = ValneLio.Ingenico.IngenicoIslem.Islem(dataParcalari, islemTur);
                        }
                        else
                        {
                            sonuc = "HATA:Gönderdiğiniz Kasa Türü Uyumlu Değildir!";
                        }
                    }
                    else
                    {
                        sonuc = "HATA:Gönderilen Mesaj Uygun Formatta Değildir!";
                    }

                }
            }
            else
            {
                sonuc = "HATA:Gönderilen Mesaj Uygun Formatta Değildir!";
            }
         

            // Only the console log depends on this check; SonucGonder is called even for an empty
            // result.
            if (sonuc.Trim().Length > 0)
            {
                Console.WriteLine(sonuc);
            }

            SonucGonder(ipAdress, sonuc);

            Console.ReadLine();

        }

        private static void SonucGonder(string ipAdress, string sonuc)
        {
            // A new socket is used for each reply and disposed of once it is sent.
            using (Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // ipAdress is the dotted address string taken from the sender's endpoint in
                // StartListener.
                IPAddress adres = IPAddress.Parse(ipAdress);

                byte[] sendbuf = Encoding.ASCII.GetBytes(sonuc);
                IPEndPoint ep = new IPEndPoint(adres, 11100);

                sock.SendTo(sendbuf, ep);
            }
            Console.WriteLine("Message sent to the broadcast address");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ServiceName is the name under which the service control manager knows this service.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "EosYazarKasaService";
        }

    }
}
