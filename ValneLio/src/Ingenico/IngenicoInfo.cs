/*
 * Holds connection and identity settings for one device: brand, model, register and serial
 * numbers, a byte-array order number, the serial port name, a password and a paired flag. Each
 * property only reads or writes its private backing field with no checks. The strings and the
 * array therefore start as null, and PairEdildi starts as false until a caller sets them.
 */
namespace ValneLio.Ingenico
{
  public   class IngenicoInfo
    {
        private string _In_DeviceBrand;
        public string In_DeviceBrand {
            get
            {
                return _In_DeviceBrand;
            }
            set
            {
                _In_DeviceBrand = value;
            }
        }    

        private string _In_DeviceModel;

        public string In_DeviceModel
        {
            get
            {
                return _In_DeviceModel;
            }
            set
            {
                _In_DeviceModel = value;
            }
        } 

        private string _In_DeviceRegisterNo;
        public string In_DeviceRegisterNo {
            get
            {
                return _In_DeviceRegisterNo;
            }
            set
            {
                _In_DeviceRegisterNo = value;
            }
        }


        private string _In_DeviceSerialNum;

        public string In_DeviceSerialNum
        {
            get
            {
                return _In_DeviceSerialNum;
            }
            set
            {
                _In_DeviceSerialNum = value;
            }
        } 

        private byte[] _In_ProcOrderNum;

        /// <summary>
        /// The getter returns the stored array itself, not a copy. Changing its elements through
        /// any reference changes what later reads see.
        /// </summary>
        public byte[] In_ProcOrderNum
        {
            get
            {
                return _In_ProcOrderNum;
            }
            set
            {
                _In_ProcOrderNum = value;
            }
        } 

        private string _ComPortNo;

        public string ComPortNo
        {
            get
            {
                return _ComPortNo;
            }
            set
            {
                _ComPortNo = value;
            }
        } 

        private string _Password;

        /// <summary>
        /// The value is kept as an ordinary string in memory and returned unchanged to any caller.
        /// </summary>
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
            }
        }

        private bool _PairEdildi;

        public bool PairEdildi
        {
            get
            {
                return _PairEdildi;
            }
            set
            {
                _PairEdildi = value;
            }
        }



    }
}
