/*
 * Sends one fixed binary frame to the receiver on COM3 at two baud rates in turn. Main runs the
 * 19200 routine, waits half a second, then runs the 4800 routine. Each routine opens its own port,
 * writes the same frame twice, closes the port and returns a bool. The routines share no state, so
 * the frame goes out at both rates whatever the first attempt reports.
 */
using System.Threading;
using System.IO.Ports;

namespace RecoverNMEA
{
    class Program
    {
        /// <summary>
        /// Both results are ignored, so the 4800 attempt always runs; the 500 ms sleep keeps the
        /// two COM3 sessions apart.
        /// </summary>
        static void Main(string[] args)
        {
            SwitchToNMEA_19200();
            Thread.Sleep(500);
            SwitchToNMEA_4800();
        }

        /// <summary>
        /// Returns true after two writes and a close; any exception from setting the rate, opening
        /// COM3 or writing is swallowed and gives false.
        /// </summary>
        static bool SwitchToNMEA_19200()
        {
            // Only the name and rate are set, so parity, data bits, stop bits and handshake keep
            // their SerialPort defaults.
            SerialPort port = new SerialPort();
            port.NewLine = "\r\n";
            port.PortName = "COM3";
            try
            {
                port.BaudRate = 19200;
                port.Open();

                // After the length bytes come 129, 2 and eleven byte pairs: 1 + 1 + 22 = 24
                // payload bytes, which matches the length field; with start, checksum and end
                // pairs the frame is 32 bytes.
                byte[] switchToGSAWithWrongChecksumCommand = new byte[] { 0xA0, 0xA2,   //Leading bytes
                                                                          0,    24,     //payload length
                                                                          129,          //Set NMEA output command
                                                                          2,
                                                                          1,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          75,   0,
                                                                          0,    0xD9,   //Checksum
                                                                          0xB0, 0xB3 };

                // The frame is written twice, each time followed by a 200 ms pause before the next
                // step, so the port stays open 200 ms after the last write.
                port.Write(switchToGSAWithWrongChecksumCommand, 0, switchToGSAWithWrongChecksumCommand.Length);
                Thread.Sleep(200);

                port.Write(switchToGSAWithWrongChecksumCommand, 0, switchToGSAWithWrongChecksumCommand.Length);
                Thread.Sleep(200);

                port.Close();
                port.Dispose();

                return true;
            }
            catch
            {
                // The port may never have opened, so it is only disposed here; no retry follows.
                port.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same steps as SwitchToNMEA_19200 at 4800 baud; each method builds its own array, so any
        /// change to the frame must be made in both.
        /// </summary>
        static bool SwitchToNMEA_4800()
        {
            SerialPort port = new SerialPort();
            port.NewLine = "\r\n";
            port.PortName = "COM3";
            try
            {
                port.BaudRate = 4800;
                port.Open();

                byte[] switchToGSAWithWrongChecksumCommand = new byte[] { 0xA0, 0xA2,   //Leading bytes
                                                                          0,    24,     //payload length
                                                                          129,          //Set NMEA output command
                                                                          2,
                                                                          1,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          0,    1,
                                                                          75,   0,
                                                                          0,    0xD9,   //Checksum
                                                                          0xB0, 0xB3 };

                port.Write(switchToGSAWithWrongChecksumCommand, 0, switchToGSAWithWrongChecksumCommand.Length);
                Thread.Sleep(200);

                port.Write(switchToGSAWithWrongChecksumCommand, 0, switchToGSAWithWrongChecksumCommand.Length);
                Thread.Sleep(200);

                port.Close();
                port.Dispose();

                return true;
            }
            catch
            {
                // Main discards this false too, so the program prints nothing on success or
                // failure.
                port.Dispose();
                return false;
            }
        }

    }
}
