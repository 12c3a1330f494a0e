/*
 * Drives a camera over a serial link: it opens and probes the port, sends short commands that each
 * carry a one-byte checksum the camera must echo, and reads back exposure status, centroids, star
 * positions, version and serial number. All methods share one static port plus the last binning
 * code and subframe size, so StartExposure and SetSubFrame must run before NumXPixels, NumYPixels
 * or TransferImage, which use those values to size the frame. TransferImage pulls the image in
 * fixed packets into the shared buffer, acknowledging, re-requesting or restarting each packet
 * according to timeouts and checksums. Firmware reprogramming reads a firmware file header, puts
 * the camera into its boot loader, compares versions on a second 9600 baud port and hands the rest
 * to a background worker.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;                  // For the BackgroundWorker in the TransferImage routine.
using System.IO;                              // For the Firmware loader.
using System.IO.Ports;
using System.Windows.Forms;                        // For the message boxes, and the Firmware loader.

namespace CyraTro
{
	/// <summary>
	/// Static-only class: every method works on the one shared port, so only one camera link can
	/// exist at a time.
	/// </summary>
	class SerialCommunication
	{
        /// <summary>
        /// Status codes decoded by GetExposureStatus from the single byte the camera sends while
        /// exposing.
        /// </summary>
        public enum ExposureStatus : int {     // The different states possible for status report while exposing.
            Exposure160msElapsed = 0,          // Chopped every 160 ms.
            ReadoutInProgress,
            ExposureDone,
            Unknown,                           // Don't know what's going on.
            NoStatus                           // No status currently available.
        };

        /// <summary>
        /// Image buffer sized for the largest frame, 640 x 480 pixels at 2 bytes each, which is
        /// 614400 bytes; TransferImage fills it from offset 0 for every binning mode.
        /// </summary>
        public static byte[] myBBuffer = new byte[640 * 480 * 2]; // Maximum size is full frame binning 0.

        /// <summary>
        /// Milliseconds used for reads and writes after the link is up; transfer and probe code
        /// change the timeouts and set them back to this.
        /// </summary>
        const int DefaultTimeOut = 2000;
        /// <summary>
        /// Null until OpenCommunication first runs, so every other method assumes it has been
        /// called.
        /// </summary>
        private static SerialPort mySerialPort;
        /// <summary>
        /// Last binning code sent by StartExposure: 0, 1 and 2 select fixed frame sizes, any other
        /// value means the square subframe.
        /// </summary>
        private static byte myBinning = 0;
        /// <summary>
        /// Edge length in pixels of the square subframe, replaced by SetSubFrame and used for any
        /// binning code above 2.
        /// </summary>
        private static byte mySubFrameSize = 31;

        /* ************************************************************************************ */

        /// <summary>
        /// This routine opens a serial communication channel with the camera,
        /// and tests the camera for proper communication (ECHO command).
        /// </summary>
        /// <returns>Returns true if communication was established.</returns>
        public static bool OpenCommunication(byte COMPort, int BaudRate, bool NoMessages)
        {
            // On the very first call the port field is still null, so reading IsOpen throws and
            // the empty catch lets the open go ahead.
            try 
            {
                if (mySerialPort.IsOpen) 
                {
                    BackgroundLogger.LogMessage("Error: SerialComm.Open - Serial port is already open!\n");
                    return false;
                }
            }
            catch {}
            // The port number becomes a name such as COM3; framing is fixed at 8 data bits, no
            // parity and one stop bit.
            mySerialPort = new SerialPort("COM" + COMPort.ToString(), BaudRate, Parity.None, 8, StopBits.One);

            // Short 100 ms timeouts keep the echo probe from hanging long when no camera answers;
            // they are raised to the default once the probe succeeds.
            mySerialPort.ReadTimeout = 100;
            mySerialPort.WriteTimeout = 100;
			mySerialPort.ReadBufferSize = 8192;
            try { mySerialPort.Open(); }
            catch (Exception E)
            { 
                if (!NoMessages)
                {
                    MessageBox.Show("Error opening the serial port.", "COM Setup", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                BackgroundLogger.LogMessage("Error: SerialComm.Open - Error opening serial port.\n");
                BackgroundLogger.LogMessage(E.Message+"\n");
                BackgroundLogger.LogMessage(E.Source+"\n");
                if (E.InnerException != null) 
                {
                    BackgroundLogger.LogMessage(E.InnerException.Message+"\n");
                } 
                BackgroundLogger.LogMessage(E.StackTrace+"\n");
                return false;
            }

            // The echo command goes through the checksum exchange first; the camera is then
            // expected to send the letter O, which is read next.
            WriteWCheckSum("E"); // Echo command.
            int i;
            try
            {
                i = mySerialPort.ReadByte();
                // Any reply other than O means the device is not talking the expected protocol, so
                // the port is closed again and the caller gets false.
                if (i != 'O') 
                {
                    BackgroundLogger.LogMessage("Error: SerialComm.Open - Error talking to camera.\n");
                    BackgroundLogger.LogMessage("ReadByte = "+i+"\n");
                    mySerialPort.Close();
                    return false;
                }
            }
            catch (Exception E)
            {
                BackgroundLogger.LogMessage("Error: SerialComm.Open - Error talking to camera.\n");
                BackgroundLogger.LogMessage(E.Message+"\n");
                BackgroundLogger.LogMessage(E.Source+"\n");
                if (E.InnerException != null) 
                {
                    BackgroundLogger.LogMessage(E.InnerException.Message+"\n");
                } 
                BackgroundLogger.LogMessage(E.StackTrace+"\n");
                mySerialPort.Close();
                return false;
            }
            mySerialPort.ReadTimeout = DefaultTimeOut;
            mySerialPort.WriteTimeout = DefaultTimeOut;
            return true;
        }

        /* ************************************************************************************ */

        /// <summary>
        /// This routine empties the receive buffer and closes the serial communication link.
        /// </summary>
        /// <remarks>
        /// Normally should only get closed at the end of the session.
        /// </remarks>
        public static void CloseCommunication()
        {
            // Reads and drops whatever is still buffered before closing; any read error just ends
            // the draining and the close still happens.
            try{
                while (mySerialPort.BytesToRead != 0) mySerialPort.ReadByte(); // Empty the buffer.
            } catch { }
            mySerialPort.Close();
        }

        /* ************************************************************************************ */


        /// <summary>
        /// This routine changes the baud rate of the serial line.
        /// </summary>
        /// <param name="NewBaudRate">SERIALBAUD_CONST RATE</param>
        /// <returns>return = true if all is well.</returns>
        public static bool ChangeBaudRate(int NewBaudRate)
        {
            // Counts reply characters across several Read calls, since one Read may return fewer
            // than asked for.
            int ReceivedCharCount = 0;
            string BaudString;

            try
            {
                // Only seven rates are known to the camera, each sent as B followed by a digit,
                // for example 115200 becomes B4; any other rate returns false before anything is
                // sent.
                switch (NewBaudRate)
                {
                    default:
                        return false; // Unsupported baud rate.
                    case 9600:
                        BaudString = "B0";
                        break;
                    case 19200:
                        BaudString = "B1";
                        break;
                    case 38400:
                        BaudString = "B2";
                        break;
                    case 57600:
                        BaudString = "B3";
                        break;
                    case 115200:
                        BaudString = "B4";
                        break;
                    case 230400:
                        BaudString = "B5";
                        break;
                    case 460800:
                        BaudString = "B6";
                        break;
                }

                // The rate command is sent at the old rate, then the port is reopened at the new
                // rate so both ends switch together.
                WriteWCheckSum(BaudString); //Set camera to new baud rate.
                mySerialPort.Close();
                mySerialPort.BaudRate = NewBaudRate;
                mySerialPort.Open();
                // The camera is expected to answer Test with the six characters TestOk at the new
                // rate.
                mySerialPort.Write("Test");

                char[] receivedChars = new char[6];
                do
                {
                    // Keeps reading into the remaining space until all six characters are in; a
                    // read timeout throws and ends up in the catch below.
                    ReceivedCharCount += mySerialPort.Read(receivedChars, ReceivedCharCount, 6 - ReceivedCharCount);
                } while (ReceivedCharCount != 6);

                String TestString = new String(receivedChars);
                if (!TestString.Equals("TestOk"))
                {
                    MessageBox.Show("Error receiving TestOk reply.\nReply = " + TestString, "COM Setup", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // One extra character is written after the test succeeds.
                mySerialPort.Write("k"); // Send dummy character to test port.

            }
            catch (Exception E)
            {
                BackgroundLogger.LogMessage("Error: SerialComm.ChangeBaudRate.\n");
                BackgroundLogger.LogMessage(E.Message + "\n");
                BackgroundLogger.LogMessage(E.Source + "\n");
                if (E.InnerException != null)
                {
                    BackgroundLogger.LogMessage(E.InnerException.Message + "\n");
                }
                BackgroundLogger.LogMessage(E.StackTrace + "\n");
                // Any failure while switching leaves the port closed, so the caller must reopen it
                // before sending more commands.
                mySerialPort.Close();
                return false;
            }
            return true;
        }
        /* ************************************************************************************ */

        /// <summary>
        /// Start Camera Exposure
        /// </summary>
        /// <param name="ExposureTime">EXPOSURETIME_CONST TIME</param>
        public static void StartExposure(int ExposureTime, byte Binning, byte LightFrame)
        {
            // Command T carries the exposure time as three bytes, most significant first, then the
            // binning code and the light frame flag; bits above the low 24 of the time are
            // dropped, e.g. 100000 goes out as 0x01, 0x86, 0xA0.
            byte[] WriteAray = {(byte)'T',
				(byte)(ExposureTime >> 16),
				(byte)(ExposureTime >> 8),
				(byte)(ExposureTime & 255),
				Binning,
				LightFrame};

            // Stored so that the later pixel count and image transfer calls know what frame size
            // the camera will send.
            myBinning = Binning;
            WriteWCheckSum(WriteAray,6);
        }

        /* ************************************************************************************ */
        /// <summary>
        /// This command aborts or terminates an exposure in progress.
        /// </summary>
		public static void StopExposure()
		{
			// Single-letter command, sent through the same checksum handshake as all others.
			WriteWCheckSum("A");  //Abort Pre-Exposure
		}

        /* ************************************************************************************ */
        /// <summary>
        /// This command enables or disables the exposure status reports.
        /// After sending the command, the receive buffer is discarded.
        /// </summary>
        /// <param name="Enabled">true = Status reporting enabled.</param>
        public static void ExposureStatusReporting(bool Enabled)
		{
			// Command t with a second byte of 0xFF turns status reports on and 0 turns them off.
			byte[] WriteData = {(byte)'t',0};
            if (Enabled) WriteData[1] = 0xFF;
			WriteWCheckSum(WriteData,2);
            // Input is dropped after the command so status bytes read later start clean.
            mySerialPort.DiscardInBuffer();
        }

        /* ************************************************************************************ */
        /// <summary>
        /// This command sets the subFrame used for low noise modes.
        /// </summary>
        /// <param name="YCenter">Center Y coordinate in full frame pixels.</param>
        /// <param name="XCenter">Center X coordinate in full frame pixels.</param>
        /// <param name="Size">Width of SubFrame in pixels.  Always square.</param>
        public static void SetSubFrame(int XCenter, int YCenter, byte Size)
        {
            int StartX, StartY;

            // The subframe is centred on the given point: with a center of 100 and size 31, 31 / 2
            // is 15 in integer division, giving a start of 85.
            StartX = XCenter - Size / 2;
            StartY = YCenter - Size / 2;
            // Starts below 4 are raised to 4, so a center of 10 with size 31 gives 4 rather than
            // -5; the upper edge of the frame is not limited here.
            if (StartX < 4) StartX = 4;
            if (StartY < 4) StartY = 4;

			// Command S sends each start coordinate as two bytes, high byte first, followed by the
			// size.
			byte[] WriteData = {(byte)'S',
				(byte)(StartX >> 8),
				(byte)StartX,
				(byte)(StartY >> 8),
				(byte)StartY,
				Size};
			WriteWCheckSum(WriteData,6);
            // Saved after sending so NumXPixels, NumYPixels and TransferImage size the subframe
            // from it.
            mySubFrameSize = Size;
		}
        /* ************************************************************************************ */
        /// <summary>
        /// Set shutter chopping.
        /// </summary>
        /// <param name="ShutterChop">Chop in milliseconds</param>
        public static void SetShutterChopping(byte ShutterChop)
        {
            // Command U followed by the chop value in one byte, so the range is 0 to 255.
            byte[] WriteData = { (byte)'U', ShutterChop };
            WriteWCheckSum(WriteData, 2);
        }

        /* ************************************************************************************ */
        /// <summary>
        /// This function reads one status byte from the camera while exposing
        /// and returns the corresponding exposure status.
        /// </summary>
        /// <returns>Camera Exposure Status.</returns>
        public static ExposureStatus GetExposureStatus(ref byte RecivedByte)
		{
            // Reads at most one byte; if the read throws or returns nothing, the count stays 0 and
            // NoStatus is returned without touching the caller's byte.
            byte[] ReadData = new byte[1];
            int Count = 0;
			try { Count = mySerialPort.Read(ReadData,0,1); }
			catch {}
			if (Count != 1) return ExposureStatus.NoStatus;
            // The raw byte is handed back so the caller can see values that map to Unknown.
            RecivedByte = ReadData[0];
            // E, R and D are the only status letters recognised; anything else is Unknown.
            if (ReadData[0] == 'E') return ExposureStatus.Exposure160msElapsed;
            if (ReadData[0] == 'R') return ExposureStatus.ReadoutInProgress;
            if (ReadData[0] == 'D') return ExposureStatus.ExposureDone;
            return ExposureStatus.Unknown;
		}

        /* ************************************************************************************ */
        /// <summary>
        /// This function tells the camera to jump to the boot loader to reprogram firmware.
        /// After calling, the camera will be in an unknown state, and the communication
        /// link will have been closed.
        /// </summary>
        public static void JumpToBootLoader()
        {
            // Command P switches the camera to its boot loader, after which the normal protocol no
            // longer applies.
            WriteWCheckSum("P"); // Boot loader command.
            // Spins until the output buffer is empty, so the command has been handed to the driver
            // before the port is closed.
            do { } while (mySerialPort.BytesToWrite != 0);
            mySerialPort.Close();
        }

        /* ************************************************************************************ */
        /// <summary>
        /// This function computes the number of pixels in the X direction.
        /// </summary>
        /// <returns>Number of X pixels</returns>
        public static int NumXPixels()
        {
            // Widths follow the binning code: 0 gives 640, 1 gives 512, 2 gives 320 and any other
            // code gives the subframe size.
            if (myBinning == 0) return 640;
            if (myBinning == 1) return 512;
            if (myBinning == 2) return 320;
            return mySubFrameSize;
        }
        /* ************************************************************************************ */
        /// <summary>
        /// This function computes the number of pixels in the Y direction.
        /// </summary>
        /// <returns>Number of Y pixels</returns>
        public static int NumYPixels()
        {
            // Heights follow the binning code: 0 and 1 both give 480, 2 gives 240 and any other
            // code gives the subframe size.
            if (myBinning == 0) return 480;
            if (myBinning == 1) return 480;
            if (myBinning == 2) return 240;
            return mySubFrameSize;
        }

        /* ************************************************************************************ */
        /// <summary>
        /// This transfers the data from the exposure.
        /// </summary>
        public static bool TransferImage(BackgroundWorker bw)
        {
            // Runs on a background worker: it reports percent progress, stops when cancellation is
            // requested, and returns true only when the full image is in the shared buffer.
            int PacketBytes, TotalCount, MaxTotalBytes;
            BackgroundLogger.LogMessage("Starting Image Transfer");
            if (myBinning == 0)
            {
                // Each frame size divides into whole packets: 614400 / 8192 is 75 packets, 491520
                // / 8192 is 60, 153600 / 2048 is 75, and a subframe of N pixels is N packets of
                // one row each; the checksum loop below relies on this.
                MaxTotalBytes = 640 * 480 * 2;
                PacketBytes = 4096*2;
            }
            else if (myBinning == 1)
            {
                MaxTotalBytes = 512 * 480 * 2;
                PacketBytes = 4096*2;
            }
            else
            if (myBinning == 2)
            {
                MaxTotalBytes = 320 * 240 * 2;
                PacketBytes = 1024*2;
            }
            else
            {
                MaxTotalBytes = mySubFrameSize * mySubFrameSize * 2;
                PacketBytes = mySubFrameSize * 2;
            }

            // Time for one packet at 8 bits per byte, e.g. 8192 * 8000 / 115200 gives 568 ms.
            mySerialPort.ReadTimeout = (PacketBytes * 8000) / mySerialPort.BaudRate; // ms to completely read packet.
            // At high rates the computed time is tiny, e.g. 2048 bytes at 460800 baud gives 35 ms,
            // so it is raised to at least 250 ms.
            if (mySerialPort.ReadTimeout < 250) mySerialPort.ReadTimeout = 250; // At least 250 ms
            
            FlushReceiveBuffer();
            // Command X starts the camera sending packets once stale input has been dropped.
            WriteWCheckSum("X");
            
            bool ReadTimeout;
            int NumConsecutiveTimeouts, NumConsecutiveChecksums, ByteCount, NumAttempts;
            Stopwatch TransferTimer = new Stopwatch();
            TransferTimer.Start();
            // NumAttempts counts full restarts, NumConsecutiveTimeouts and NumConsecutiveChecksums
            // count failures since the last good packet or restart, and CheckSumError notes that a
            // retry happened so the next good packet is logged.
            NumConsecutiveTimeouts = 0;
            TotalCount = 0;
            NumConsecutiveChecksums = 0;
            NumAttempts = 0;
            bool CheckSumError = false;
            do
            {
                // Each pass of the outer loop reads one packet into the buffer starting at
                // TotalCount.
                ByteCount = 0;
                ReadTimeout = false;
                do
                {
                    try
                    {
                        // Reads land right after the bytes already held, asking only for what the
                        // packet still lacks.
                        ByteCount += mySerialPort.Read(myBBuffer, TotalCount+ByteCount, PacketBytes-ByteCount);
                    }
                    catch
                    {
                        // A read timeout or any other read exception abandons this packet and
                        // counts toward the restart limit.
                        ReadTimeout = true;
                        NumConsecutiveTimeouts++;
                        break;
                    }
                    // Percent of the whole image, e.g. half a full frame gives 307200 * 100 /
                    // 614400 = 50.
                    bw.ReportProgress((TotalCount+ByteCount) * 100 / MaxTotalBytes);
                } while ((ByteCount != PacketBytes) && (TotalCount + ByteCount != MaxTotalBytes));
                
                int ByteCheckSum = 0, RecivedCheckSum = 0;
                if (!ReadTimeout)
                {
                    NumConsecutiveTimeouts = 0;

                    // The packet is counted as received before the checksum is known, so a bad
                    // checksum later must take it back off.
                    TotalCount += ByteCount;

                    // The checksum is the XOR of every byte in the packet, compared with the one
                    // byte the camera sends after it.
                    for (int i = 0; i < PacketBytes; i++)
                        ByteCheckSum ^= myBBuffer[TotalCount - PacketBytes + i];
                    try
                    {
                        RecivedCheckSum = mySerialPort.ReadByte();
                    }
                    catch
                    {
                        ReadTimeout = true;
                        // Without the checksum byte the packet cannot be trusted, so the count is
                        // rolled back and the timeout path asks for it again.
                        TotalCount -= ByteCount; // The packet is asked for again, into the same place.
                    }
                }
                else
                {
                    // After a timeout, leftover input is dropped; if even that fails the port is
                    // closed and reopened.
                    if (mySerialPort.IsOpen)
                    {
                        try
                        {
                            mySerialPort.DiscardInBuffer();
                        }
                        catch
                        {
                            mySerialPort.Close();
                        }
                    }
                    if (!mySerialPort.IsOpen)
                    {
                        try
                        {
                            mySerialPort.Open();
                        }
                        catch
                        {
                            BackgroundLogger.LogMessage("Image transfer - unable to open serial port.  Giving up.");
                            return false;
                        }
                    }
                }

                // Cancellation is checked once per packet; S tells the camera to stop sending, and
                // the default timeout is restored before returning.
                if (bw.CancellationPending) // StopTransfer.
                {
                    mySerialPort.Write("S");
                    mySerialPort.ReadTimeout = DefaultTimeOut;
                    BackgroundLogger.LogMessage("Stopping image transfer.");
                    return false;
                }

                // Check for a number of consecutive unsucessful retransfers.
                if (ReadTimeout && (NumAttempts > 1))
                {
                    mySerialPort.ReadTimeout = DefaultTimeOut;
                    BackgroundLogger.LogMessage("Serious problem with image transfer. ????");
                    return false;
                }
                // Check for a number of consecutive read timeouts
                if (ReadTimeout && (NumConsecutiveTimeouts > 2))
                {
                    BackgroundLogger.LogMessage("Problem with image transfer - attempting to restart.");
                    for (int i = 0; i < 30; i++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        if (bw.CancellationPending) break;
                    }
                    if (bw.CancellationPending) { mySerialPort.Write("S"); mySerialPort.ReadTimeout = DefaultTimeOut; BackgroundLogger.LogMessage("Stopping image transfer."); return false; }
                    WriteWCheckSum("X");
                    TotalCount = 0;
                    NumConsecutiveTimeouts = 0;
                    NumConsecutiveChecksums = 0;
                    NumAttempts++;
                }
                else if (ReadTimeout)
                {
                    // For one or two timeouts in a row the camera is asked with R to send the
                    // packet again; TotalCount was not advanced, so it lands in the same place.
                    mySerialPort.Write("R");
                    BackgroundLogger.LogMessage("Packet transfer failed, retrying.");
                }
                else if (ByteCheckSum != RecivedCheckSum)
                {
                    // Up to three checksum failures in a row are handled by clearing input,
                    // sending R and stepping TotalCount back one packet; the fourth forces a full
                    // restart after a pause of up to 5 seconds.
                    NumConsecutiveChecksums++;
                    CheckSumError = true;
                    if (NumConsecutiveChecksums < 4)
                    {
                        if (mySerialPort.IsOpen)
                        {
                            try
                            {
                                mySerialPort.DiscardInBuffer();
                            }
                            catch
                            {
                                mySerialPort.Close();
                            }
                        }
                        if (!mySerialPort.IsOpen)
                        {
                            try
                            {
                                mySerialPort.Open();
                            }
                            catch
                            {
                                BackgroundLogger.LogMessage("Image transfer - unable to open serial port.  Giving up.");
                                return false;
                            }
                        }
                        mySerialPort.Write("R");
                        TotalCount -= PacketBytes;
                        BackgroundLogger.LogMessage("Checksum failed @ TotalByteCount = " + TotalCount + ". Computed Check Sum = " + ByteCheckSum + ", Received Check Sum = " + RecivedCheckSum + " - Retrying.");
                    }
                    else
                    {
                        BackgroundLogger.LogMessage("Bad checksums indicate problem with image transfer - attempting to restart.");
                        for (int i = 0; i < 5; i++)
                        {
                            System.Threading.Thread.Sleep(1000);
                            if (bw.CancellationPending) break;
                        }
                        if (bw.CancellationPending) { mySerialPort.Write("S"); mySerialPort.ReadTimeout = DefaultTimeOut; BackgroundLogger.LogMessage("Stopping image transfer."); return false; }
                        if (mySerialPort.IsOpen)
                        {
                            try
                            {
                                mySerialPort.DiscardInBuffer();
                            }
                            catch
                            {
                                mySerialPort.Close();
                            }
                        }
                        if (!mySerialPort.IsOpen)
                        {
                            try
                            {
                                mySerialPort.Open();
                            }
                            catch
                            {
                                BackgroundLogger.LogMessage("Image transfer - unable to open serial port.  Giving up.");
                                return false;
                            }
                        }
                        WriteWCheckSum("X");
                        TotalCount = 0;
                        NumConsecutiveTimeouts = 0;
                        NumConsecutiveChecksums = 0;
                        NumAttempts++;
                    }
                }
                else
                {
                    // K acknowledges a good packet so the camera sends the next one; the checksum
                    // streak is cleared here.
                    mySerialPort.Write("K");
                    if (CheckSumError || NumConsecutiveTimeouts > 0)
                        BackgroundLogger.LogMessage("TotalByteCount = "+(TotalCount-PacketBytes)+", Checksum = "+ByteCheckSum);
                    CheckSumError = false;
                    NumConsecutiveChecksums = 0;
                }
            } while (TotalCount != MaxTotalBytes);

            TransferTimer.Stop();
            // Rate over the whole transfer including retries, e.g. 614400 bytes in 60 s gives
            // 10240 bytes and 81920 bits per second.
            double BytesPerSecond = MaxTotalBytes / TransferTimer.Elapsed.TotalSeconds;
            double BitsPerSecond = BytesPerSecond * 8;
            String TransferString;
            TransferString = "Transfer completed in "+ TransferTimer.Elapsed.TotalSeconds +" seconds.\n";
            TransferString +="Transfer rate of "+BytesPerSecond+" bytes/second.\n";
            TransferString +="Transfer rate of "+BitsPerSecond+" bits/second.\n";
            TransferString +="Total Bytes = "+TotalCount;
            BackgroundLogger.LogMessage(TransferString);
            // The read timeout was changed for packet timing, so it is set back before a normal
            // command runs.
            mySerialPort.ReadTimeout = DefaultTimeOut;
            return true;
        }

        /* ************************************************************************************ */

        /// <summary>
        /// This command gets the current star centroid.
        /// </summary>
        /// <param name="XCenter">X centroid in floating point pixels.  Note 0,0 is the center of the pixel.</param>
        /// <param name="YCenter">Y centroid in floating point pixels.  Note 0,0 is the center of the pixel.</param>
        public static unsafe void GetCentroid(ref float XCenter, ref float YCenter)
        {
            // The reply is two 4-byte single precision floats, X then Y.
            byte[] ReceivedData = new byte[8];

			WriteWCheckSum("D"); // CentroidOutput command.
			// Waits until the command is out, then reads until all 8 bytes are in; a read timeout
			// throws to the caller.
			do {} while (mySerialPort.BytesToWrite != 0);
			int ByteCount = 0;
			do
			{
				ByteCount += mySerialPort.Read(ReceivedData, ByteCount, 8-ByteCount);
			} while (ByteCount != 8);

			float TempX, TempY;
            // Each float arrives most significant byte first and is written into memory in reverse
            // order, which gives the right value on a little-endian machine.
            byte* tmpptr = (byte*)(&TempX);
			*tmpptr++ = ReceivedData[3];
			*tmpptr++ = ReceivedData[2];
			*tmpptr++ = ReceivedData[1];
			*tmpptr++ = ReceivedData[0];
			tmpptr = (byte*)(&TempY);
			*tmpptr++ = ReceivedData[7];
			*tmpptr++ = ReceivedData[6];
			*tmpptr++ = ReceivedData[5];
			*tmpptr++ = ReceivedData[4];
			XCenter = TempX;
			YCenter = TempY;
		}

        /* ************************************************************************************ */

        /// <summary>
        /// This routine finds a star and the coordinates.  Currently finds brightest.
        /// </summary>
        /// <param name="X">Brightest X coordinate.</param>
        /// <param name="Y">Brightest Y coordinate.</param>
        public static unsafe void FindStar(ref ushort X, ref ushort Y)
        {
            // The reply is two 16-bit coordinates, X then Y, each high byte first.
            byte[] ReceivedData = new byte[4];

			WriteWCheckSum("F"); // FindStar command.
			do {} while (mySerialPort.BytesToWrite != 0);
			int ByteCount = 0;
			do
			{
				ByteCount += mySerialPort.Read(ReceivedData, ByteCount, 4-ByteCount);
			} while (ByteCount != 4);

			ushort TempX, TempY;
            // The bytes are swapped into the ushort in the same way as the centroid floats.
            byte* tmpptr = (byte*)(&TempX);
			*tmpptr++ = ReceivedData[1];
			*tmpptr++ = ReceivedData[0];
			tmpptr = (byte*)(&TempY);
			*tmpptr++ = ReceivedData[3];
			*tmpptr++ = ReceivedData[2];
			X = TempX;
			Y = TempY;
		}
        /* ************************************************************************************ */
        /// <summary>
        /// This command returns the firmware version number.
        /// </summary>
        /// <returns>The version number</returns>
        public static ushort VersionNumber()
		{
			WriteWCheckSum("V"); // VERSION_COMMAND.
			do {} while (mySerialPort.BytesToWrite != 0);
			// The version arrives as two bytes, high byte first; read timeouts throw to the
			// caller.
			ushort TempV = (ushort)(mySerialPort.ReadByte() << 8);
			TempV += (ushort)mySerialPort.ReadByte();
			return TempV;
		}
		public static string VersionNumberString()
		{ return VersionNumberToString(VersionNumber());
		}
		/// <summary>
		/// Builds a version label: bit 15 selects a T prefix instead of V and is then cleared, the
		/// high byte is the major number and the low byte is a two-digit minor, so 0x0102 gives
		/// V1.02 and 0x8105 gives T1.05.
		/// </summary>
		private static string VersionNumberToString(ushort VNum)
		{
			string VString;
			if ((VNum & 0x8000) == 0x8000)
			{
				VString = "T";
				VNum &= 0x7FFF;
			}
			else
			{ VString = "V";
			}
			byte hival = (byte)(VNum >> 8);
			VString += hival.ToString();
			VString += ".";
			byte lobyte = (byte)(VNum & 0xFF);
			VString += lobyte.ToString("00");
			return VString;
		}
        /* ************************************************************************************ */
        /// <summary>
        /// This command writes to the camera and computes a check sum.  The
        /// check sum is sent after the command, and the camera echoes it back
        /// for error checking.
        /// </summary>
        /// <param name="WriteData">The string to send.</param>
        /// <returns>true if the camera echoed the check sum.</returns>
        private static bool WriteWCheckSum(string WriteData)
        {
            // Each character is cast to a byte, keeping only its low 8 bits.
            byte[] codes = new byte[WriteData.Length];
            for (int i = 0; i < WriteData.Length; i++)
                codes[i] = (byte)WriteData[i];
            return WriteWCheckSum(codes, WriteData.Length);
        }
        /// <summary>
        /// Sends the bytes and then a checksum, retrying up to 5 times until the camera echoes the
        /// checksum; returns whether the last echo matched.
        /// </summary>
        private static bool WriteWCheckSum(byte[] WriteData, int Count)
        {
            byte[] CheckSum = new byte[1];

            // Starts at 0x100, which no single byte read can equal, so a failed read never counts
            // as a match.
            int Response = 0x100;
            CheckSum[0] = 0x00;
            int i = 0;
            
            // Compute the checksum
            for (; i < Count; i++)
            {
                // Each byte is inverted, XORed in and masked to 7 bits, so the checksum stays in 0
                // to 127; for E (0x45) the inverted byte 0xBA masked gives 0x3A.
                CheckSum[0] ^= (byte)~WriteData[i];
                CheckSum[0] &= 0x7F;
            }
            // Issue the commands.
            i = 0;
            do
            {
                bool Err = false;

                // Before each attempt stale input is dropped, and a port that errors or is closed
                // is reopened; if reopening fails the method gives up at once.
                if (mySerialPort.IsOpen)
                {
                    try
                    {
                        mySerialPort.DiscardInBuffer();
                    }
                    catch
                    {
                        mySerialPort.Close();
                    }
                }
                if (!mySerialPort.IsOpen)
                {
                    try
                    {
                        mySerialPort.Open();
                    }
                    catch
                    {
                        BackgroundLogger.LogMessage("WriteWCheckSum - unable to open serial port.");
                        return false;
                    }
                }
                try
                {
                    mySerialPort.Write(WriteData, 0, Count);
                    // Input that came in while the command bytes were going out is dropped, so the
                    // next byte read is taken as the echo of the checksum.
                    mySerialPort.DiscardInBuffer();
                    mySerialPort.Write(CheckSum, 0, 1);
                }
                catch
                {
                    // A write failure closes the port, waits 100 ms and reopens it, then the
                    // attempt is counted without reading an echo.
                    mySerialPort.Close();
                    System.Threading.Thread.Sleep(100);
                    mySerialPort.Open();
                    Err = true;
                }

                if (!Err)
                {
                    try
                    {
                        Response = mySerialPort.ReadByte();
                    }
                    catch
                    {
                        // A missing echo also resets the port and puts the response back to the
                        // no-match value.
                        mySerialPort.Close();
                        System.Threading.Thread.Sleep(100);
                        mySerialPort.Open();
                        Response = 0x100;
                    }
                }

                i++;
            } while ((CheckSum[0] != Response) && (i < 5));
            return (CheckSum[0] == Response);
        }

        /* ************************************************************************************ */
        /// <summary>
        /// Does exactly what it says.
        /// </summary>
        public static void FlushReceiveBuffer()
        {
            mySerialPort.DiscardInBuffer();
        }
		/* ************************************************************************************ */

        /// <summary>
        /// This routine sets the state of the heater.
        /// When the heater is On, it is ON ALL THE TIME.
        /// </summary>
        /// <param name="State">On = true.</param>
		public static bool EnableHeater(bool State)
        {
            // Command g with 1 turns the heater on and 0 turns it off; the result is whether the
            // checksum was echoed.
            byte[] WriteData = new byte[2];

            WriteData[0] = (byte)'g';
            if (State) WriteData[1] = 1;
            else WriteData[1] = 0;
			if (!WriteWCheckSum(WriteData,2))
			{	return false;
			}
			return true;
		}
		/* ************************************************************************************ */

        /// <summary>
        /// This routine returns the serial number of the camera.
        /// </summary>
        /// <returns>String containing serial number.</returns>
        public static string SerialNumber
		{ get
			{ WriteWCheckSum("r");
				// The wait measures time against ReadTimeout but blocks the calling thread the
				// whole time.
				do  {} while (mySerialPort.BytesToWrite != 0); // Wait until the command is sent.
				// This waits, up to the read timeout, until at least 10 bytes have arrived, then
				// returns everything buffered.
				Stopwatch ReplyTimer = Stopwatch.StartNew();
				do  { if (ReplyTimer.ElapsedMilliseconds > mySerialPort.ReadTimeout) throw new TimeoutException(); } while (mySerialPort.BytesToRead < 10); // Wait for the complete reply.
				return mySerialPort.ReadExisting();
			}
		}

		/* ************************************************************************************ */
		public static void ReprogramFirmware(IWin32Window owner, byte COMPort)
		{
            // Lets the user pick a firmware file and passes the open stream on; a cancelled dialog
            // or an error opening the file returns without touching the camera.
            System.IO.Stream fs = null;
			try 
			{ 
		    	OpenFileDialog ofd1 = new OpenFileDialog();
				ofd1.CheckFileExists = true;
				ofd1.CheckPathExists = true;

				ofd1.DefaultExt = "bf2";
				ofd1.Filter = "LANTATIX Binary Firmware File (*.bf2)|*.bf2";
				ofd1.InitialDirectory = Application.StartupPath;
				ofd1.FilterIndex = 1;
				ofd1.Multiselect = false;
				ofd1.Title = "Select SG-4 Firmware File...";
				ofd1.ValidateNames = true;

				if (ofd1.ShowDialog(owner) == DialogResult.OK) 
				{
					fs = ofd1.OpenFile();
				}
				else
					return;
			}
			catch (Exception E) { MessageBox.Show(owner, E.Message, "SG-4 Reprogram Firmware", MessageBoxButtons.OK, MessageBoxIcon.Stop); return; }
            ReprogramSpecificFirmware(owner, COMPort, fs);
        }

        public static void ReprogramSpecificFirmware(IWin32Window owner, byte COMPort, System.IO.Stream fs)
        { 
			// The owner must be a Form, since the cast is used to centre the progress window over
			// it.
			Form OwnerForm = (Form)owner;
			Reprogram RB = new Reprogram();
			RB.StartPosition = FormStartPosition.Manual;
			RB.Top = OwnerForm.Top + OwnerForm.Height / 2 - RB.Height / 2;
			RB.Left = OwnerForm.Left + OwnerForm.Width / 2 - RB.Width / 2;  
			RB.Show(OwnerForm);

            string s;
            // The file begins with text header lines; the first must match the expected format
            // line exactly, including its spacing.
            TextReader tr = new StreamReader(fs);
            s = tr.ReadLine();
            if (s != "FileFormat     =\"LANTATIX BF2\"    ")
            {
                MessageBox.Show(owner, "Invalid file format.", "SG-4 Reprogram Firmware", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                fs.Close();
                RB.Hide();
                return;
            }
            long binOffset = 0;
            do
            {
                s = tr.ReadLine();
                // Header values start at column 16; BinaryOffset gives where the binary part is
                // placed and Product must match the expected quoted name.
                if (s.StartsWith("BinaryOffset"))
                {
                    binOffset = Convert.ToInt64(s.Substring(16));
                }
                else if (s.StartsWith("Product"))
                {
                    if (s.Substring(16, 6) != "\"SG-4\"")
                    {
                        MessageBox.Show(owner, "BF2 file not for the SG-4.", "SG-4 Reprogram Firmware", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        fs.Close();
                        RB.Hide();
                        return;
                    }
                }
            } while (!s.StartsWith("End"));
            // The firmware version is stored as two bytes, high byte first, 1536 bytes past the
            // binary offset.
            fs.Seek(1536 + binOffset, SeekOrigin.Begin);
            ushort newVer = (ushort)((fs.ReadByte() << 8) + fs.ReadByte());

            bool OpenComm;

            // The normal link is opened if needed so the camera can be told to enter the boot
            // loader; failure here is allowed and falls back to a manual power-on.
            if (!mySerialPort.IsOpen)
            {
                OpenComm = OpenCommunication(COMPort, mySerialPort.BaudRate, true);
            }
            else
            {
                OpenComm = true;
            }

            // The boot loader is spoken to on a separate port object at a fixed 9600 baud with a 5
            // second read timeout.
            SerialPort SP = new SerialPort("COM" + COMPort.ToString(), 9600, Parity.None, 8, StopBits.One);
            SP.ReadTimeout = 5000;
            SP.WriteTimeout = 1000;

            if (OpenComm)
            {
                JumpToBootLoader();
            }
            else
            {
                if (mySerialPort.IsOpen) CloseCommunication();
                // With no working link the user must power the camera on within the 5 second read
                // timeout of the boot loader port.
                if (MessageBox.Show(owner, "Ready to start programming.\nClick the Ok button, then turn on the camera within 5 seconds.", "SG-4 Reprogram Firmware", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                { RB.Hide(); return; }
            }

            char c;
            ushort EchoRet;
            try
            {
                SP.Open();
                // The boot loader is expected to send # first; any other character ends the
                // reprogram.
                c = (char)SP.ReadByte();
                if (c != '#')
                {
                    MessageBox.Show(owner, "Unexpected character "+c);
                    SP.Close();
                    fs.Close();
                    RB.Hide();
                    return;
                }
                // Command 5 makes the boot loader reply with the installed version, high byte
                // first.
                SP.Write("5"); // Test command
                EchoRet = (ushort)(SP.ReadByte() << 8);
                EchoRet += (ushort)SP.ReadByte();
                if (EchoRet == newVer)
                {
                    if (MessageBox.Show(owner, "Camera version same as file version: " + VersionNumberToString(EchoRet) + "\nDo you want to overwrite?", "SG-4 Reprogram Firmware", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        SP.Write("N");
                        SP.Close();
                        fs.Close();
                        RB.Hide();
                        return;
                    }
                }
                else
                    if ((((EchoRet & 0x7FFF) > (newVer & 0x7FFF))) || ((EchoRet & 0x7FFF) == (newVer & 0x7FFF) && (EchoRet & 0x8000) != 0x8000 && (newVer & 0x8000) == 0x8000))
                    {
                        if (MessageBox.Show(owner, "Camera version newer than file version.  Camera version: " + VersionNumberToString(EchoRet) + " File version: " + VersionNumberToString(newVer) + "\nDo you want to overwrite?", "SG-4 Reprogram Firmware", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            SP.Write("N");
                            SP.Close();
                            fs.Close();
                            RB.Hide();
                            return;
                        }
                    }
            }
            catch
            { MessageBox.Show(owner, "Cannot talk to camera.  Please check your serial port setup.", "SG-4 Reprogram Firmware", MessageBoxButtons.OK); SP.Close(); fs.Close(); RB.Hide(); return; }

            // Y tells the boot loader to go ahead with programming.
            SP.Write("Y");

            // The file stream, the boot loader port and the binary offset are passed to the
            // worker, which now owns them.
            ReporgramBWParams BWParms = new ReporgramBWParams();
            BWParms.fs = fs; BWParms.mySP = SP;
            BWParms.BF2BinaryOffset = binOffset;
			RB.bwReprogramFirmware.RunWorkerAsync(BWParms);
            // Sleeps and pumps window messages until the worker is done, so the interface stays
            // responsive while this call blocks.
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
            }
            while (RB.bwReprogramFirmware.IsBusy);
            // Closes the normal link after programming and waits one second before returning.
            CloseCommunication();
            System.Threading.Thread.Sleep(1000);
        }
    }
}
