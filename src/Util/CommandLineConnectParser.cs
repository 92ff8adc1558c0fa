/*
 * Splits a connection argument into serial settings or a plain address. A string such as
 * "COM3,57600,1" selects serial port COM3 at 57600 baud with flow control; anything else is kept
 * whole as the address.
 */
using System;

namespace Dratavia.BRABEVIO.Util
{
    public class CommandLineConnectParser
    {
        private bool isSerial;
        private string address = String.Empty;
        private string serialPort = "COM1";
        private int baudRate = 9600;
        private bool flowControl;

        public CommandLineConnectParser(string argument)
        {
            // The COM prefix is matched case-insensitively and the port number must be 1 to 256,
            // so "COM0", "COM" or "COMX" falls through to the address branch. SerialPort keeps the
            // text as given, so "com5" stays lowercase.
            if (argument.Length > 3 && argument.Substring(0, 3).ToUpper() == "COM")
            {
                String[] parameters = argument.Split(new Char[] { ',' });
                String atoiTest = parameters[0].Substring(3);
                int tmpNo;
                if (int.TryParse(atoiTest, out tmpNo) && tmpNo > 0 && tmpNo < 257)
                {
                    isSerial = true;
                    serialPort = parameters[0];
                    // A baud rate outside the listed values is ignored and leaves 9600. Flow
                    // control is read only after a listed rate, and only "1" turns it on; for
                    // example, "COM2,4800,1" gives 9600 baud with no flow control.
                    if (parameters.Length > 1 && int.TryParse(parameters[1], out tmpNo))
                    {
                        switch (tmpNo)
                        {
                            case 9600:
                            case 19200:
                            case 38400:
                            case 57600:
                            case 115200:
                                baudRate = tmpNo;
                                if (parameters.Length > 2 && int.TryParse(parameters[2], out tmpNo))
                                {
                                    flowControl = (tmpNo == 1);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // On the address branch the serial fields keep their defaults, COM1 and 9600.
            if (!isSerial)
            {
                address = argument;
            }
        }

        public bool IsSerial
        {
            get
            {
                return isSerial;
            }
        }

        public string Address
        {
            get
            {
                return address;
            }
        }

        public string SerialPort
        {
            get
            {
                return serialPort;
            }
        }

        public int BaudRate
        {
            get 
            {
                return baudRate;
            }
        }

        public bool FlowControl
        {
            get
            {
                return flowControl;
            }
        }


    }
}
