using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyraTro
{
    /// <summary>
    /// One short example of the camera module, used as its program uses it: the link from the
    /// settings, the camera's identity, an exposure read out, a star found and followed. With the
    /// argument "firmware" it reprograms the camera's firmware instead.
    /// </summary>
    class Example
    {
        [STAThread]
        static int Main(string[] args)
        {
            byte COMPort = Properties.Settings.Default.COMPort;
            int BaudRate = Properties.Settings.Default.BaudRate;

            if (!SerialCommunication.OpenCommunication(COMPort, BaudRate, false))
            {
                Console.WriteLine("Cannot talk to the camera on COM" + COMPort + ".");
                return 1;
            }
            Console.WriteLine("Serial number: " + SerialCommunication.SerialNumber);
            Console.WriteLine("Firmware version: " + SerialCommunication.VersionNumberString());

            if (args.Length > 0 && args[0] == "firmware")
            {
                // The file dialog lets the user pick the BF2 file; the link is closed afterwards.
                SerialCommunication.ReprogramFirmware(new Form(), COMPort);
                SerialCommunication.OpenCommunication(COMPort, BaudRate, true);
                Console.WriteLine("Firmware version now: " + SerialCommunication.VersionNumberString());
            }
            else
            {
                if (!ExposeAndTransfer(1000, 0)) return 1;
                Console.WriteLine("Frame size: " + SerialCommunication.NumXPixels() + " x " + SerialCommunication.NumYPixels());

                ushort X = 0, Y = 0;
                SerialCommunication.FindStar(ref X, ref Y);
                Console.WriteLine("Star at: " + X + ", " + Y);
                SerialCommunication.SetSubFrame(X, Y, 32);
                if (!ExposeAndTransfer(1000, 3)) return 1;
                float XCenter = 0, YCenter = 0;
                SerialCommunication.GetCentroid(ref XCenter, ref YCenter);
                Console.WriteLine("Centroid: " + XCenter + ", " + YCenter);
            }
            SerialCommunication.CloseCommunication();
            return 0;
        }

        /* ************************************************************************************ */
        /// <summary>
        /// Takes a light exposure with status reports on, printing the statuses as they come,
        /// then reads the image out on a BackgroundWorker.
        /// </summary>
        /// <returns>true if the image was read out.</returns>
        static bool ExposeAndTransfer(int ExposureTime, byte Binning)
        {
            byte ReceivedByte = 0;
            SerialCommunication.ExposureStatus Status;

            SerialCommunication.ExposureStatusReporting(true);
            SerialCommunication.StartExposure(ExposureTime, Binning, 1);
            do
            {
                Status = SerialCommunication.GetExposureStatus(ref ReceivedByte);
                Console.WriteLine("Status: " + Status);
            } while (Status != SerialCommunication.ExposureStatus.ExposureDone && Status != SerialCommunication.ExposureStatus.NoStatus);

            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bool Transferred = false;
            bw.DoWork += delegate { Transferred = SerialCommunication.TransferImage(bw); };
            bw.RunWorkerAsync();
            while (bw.IsBusy) System.Threading.Thread.Sleep(50);
            if (!Transferred) Console.WriteLine("The image transfer failed.");
            return Transferred;
        }
    }
}
