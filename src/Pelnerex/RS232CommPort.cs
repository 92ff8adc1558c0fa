/*
 * Configures a serial-port communication port. The attribute store holds the port name, baud rate
 * and flow control; ApplySettings reads them to build the transport, choose file-transfer block
 * sizes, pick a metering period from the baud rate and publish a settings summary.
 * SetFlushDataOnNextConnect arms a one-shot flush. When the Online attribute next turns true, the
 * port pings, waits, flushes the serial transport and pings again.
 */
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Data;
using System.Threading;
using System.ComponentModel;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public class RS232CommPort : CommPortImpl
	{
        private bool flushData = false;
        private int meterPeriod = 70;

		public RS232CommPort()
		{
			AttributeStore.AddAttribute("PortName", "COM1");
			AttributeStore.AddAttribute("BaudRate", 9600);
			AttributeStore.AddAttribute("FlowControl", false);
			AttributeStore.SetValue("DisplayName", "Serial Port");
		}

        public override void ApplySettings()
		{
			string portName = (string)AttributeStore.GetValue("PortName");
			int baudRate = (int)AttributeStore.GetValue("BaudRate");
			bool flowControl = (bool)AttributeStore.GetValue("FlowControl");

			SetTransport(new RS232Transport(portName, baudRate, flowControl), defaultEncoding);

            int blockCount = 10;
            int blockSize;

            // Rates at or below 9600 use 240-byte blocks, and any faster rate, such as 115200,
            // uses 307. Ten blocks of that size then apply to file receive, file send and firmware
            // send alike.
            if (baudRate <= 9600)
                blockSize = 240;
            else
                blockSize = 307;

            FileReceiverBlockCount = blockCount;
            FileReceiverBlockSize = blockSize;
            FileSenderBlockCount = blockCount;
            FileSenderBlockSize = blockSize;
            FirmwareFileSenderBlockCount = blockCount;
            FirmwareFileSenderBlockSize = blockSize;
            

            //
            // improve metering associated with higher baud rates
            switch (baudRate) {
              case 9600: 
                meterPeriod = 70;
                break;
              case 19200:
                meterPeriod = 35;
                break;
              case 38400:
                meterPeriod = 18;
                break;
              case 57600: 
                meterPeriod = 12;
                break;
              case 115200:
                meterPeriod = 6;
                break;
              default:
                meterPeriod = 70;
                break;
            }

            // For example, COM1 at 9600 without flow control gives "COM1,9600,none".
            AttributeStore.SetValue("SettingsText", portName + "," + baudRate + "," + (flowControl?"RTS/CTS":"none"));
            
            base.ApplySettings();
		}

        public override int MeterPeriod
        {
          get {
            return meterPeriod;
          }
        }

        protected override void AttributeStore_AttributeChanged(IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate)
        {
            if (att.Name == "Online")
            {
                // The flag is cleared before flushing, so only the first change to online after
                // arming triggers the flush. Every attribute change is still passed on to the base
                // handler afterwards.
                if ((bool)att.Value.PrimitiveValue && flushData)
                {
                    flushData = false;
                    FlushData();
                }
            }
            base.AttributeStore_AttributeChanged(attributeStore, att, isDeviceUpdate);
        }

        private void FlushData()
        {
            
            if (Online)
            {
                /*
                 * To guarantee that the client and platform are synchronized:
                 * 
                 * 1,"ping",1
                 * 2,<< Wait Status return >>
                 * 3,"ping",1
                 * 
                 */

                SendCommand("ping");
                // A half-second pause separates the two pings, standing in for the status wait in
                // the sequence above, before the serial transport is flushed.
                System.Threading.Thread.Sleep(500);
                ((RS232Transport)onlineTransport).Flush();
                SendCommand("ping");
            }
        }

        public void SetFlushDataOnNextConnect()
        {
            flushData = true;
        }
	}
}
