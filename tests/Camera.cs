using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace CyraTro.Tests
{
    /// <summary>
    /// Starts the camera stand-in (stubs/camera.py) in a folder of its own, linked as COM1, and makes
    /// that folder the current one, where the serial port "COM1" is opened.
    /// </summary>
    sealed class Camera : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public readonly Process myProcess;
        private readonly string myOldFolder = Environment.CurrentDirectory;

        public Camera(string Options = "")
        {
            Directory.CreateDirectory(Folder);
            string Script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/camera.py");
            myProcess = Process.Start(new ProcessStartInfo("python3", "\"" + Script + "\" COM1 " + Options) { WorkingDirectory = Folder, UseShellExecute = false });
            while (!File.Exists(Path.Combine(Folder, "COM1")) && !myProcess.HasExited) Thread.Sleep(20);
            Environment.CurrentDirectory = Folder;
        }

        /// <summary>The last image the camera sent, as it wrote it beside the link.</summary>
        public byte[] Image { get { return File.ReadAllBytes(Path.Combine(Folder, "COM1.raw")); } }

        /// <summary>Opens the link as the program does, from the settings.</summary>
        public static bool Open()
        {
            return SerialCommunication.OpenCommunication(Properties.Settings.Default.COMPort, Properties.Settings.Default.BaudRate, true);
        }

        /// <summary>Takes an exposure with status reports on; returns the statuses, one letter each.</summary>
        public static string Expose(int ExposureTime, byte Binning)
        {
            string Statuses = "";
            byte Status = 0;
            SerialCommunication.ExposureStatusReporting(true);
            SerialCommunication.StartExposure(ExposureTime, Binning, 1);
            while (SerialCommunication.GetExposureStatus(ref Status) != SerialCommunication.ExposureStatus.NoStatus)
            {
                Statuses += (char)Status;
                if (Status == 'D') break;
            }
            return Statuses;
        }

        /// <summary>Runs TransferImage on a BackgroundWorker, as the program does; While runs meanwhile.</summary>
        public static bool Transfer(Action<BackgroundWorker> While = null)
        {
            BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            bool Result = false;
            ManualResetEvent Done = new ManualResetEvent(false);
            bw.DoWork += (sender, e) => { Result = SerialCommunication.TransferImage(bw); Done.Set(); };
            bw.RunWorkerAsync();
            if (While != null) While(bw);
            Assert.True(Done.WaitOne(60000));
            return Result;
        }

        public void Dispose()
        {
            try { SerialCommunication.CloseCommunication(); } catch { }
            myProcess.Kill();
            myProcess.WaitForExit();
            Environment.CurrentDirectory = myOldFolder;
            Directory.Delete(Folder, true);
        }
    }
}
