using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace CyraTro
{
    /// <summary>
    /// What ReprogramSpecificFirmware hands to the reprogramming BackgroundWorker.
    /// </summary>
    class ReporgramBWParams
    {
        public Stream fs;                   // The BF2 file.
        public SerialPort mySP;             // The open port to the boot loader.
        public long BF2BinaryOffset;        // Where the firmware binary starts in the file.
    }

	partial class Reprogram : Form
	{
        public Reprogram()
        {
            InitializeComponent();
        }

        /* ************************************************************************************ */
        /// <summary>
        /// Sends the firmware binary to the boot loader in blocks, then closes the port and the file.
        /// </summary>
        private void bwReprogramFirmware_DoWork(object sender, DoWorkEventArgs e)
        {
            ReporgramBWParams BWParms = (ReporgramBWParams)e.Argument;
            byte[] Block = new byte[1024];
            long BinaryLength = BWParms.fs.Length - BWParms.BF2BinaryOffset;
            long SentCount = 0;
            int Count;

            BWParms.fs.Seek(BWParms.BF2BinaryOffset, SeekOrigin.Begin);
            while ((Count = BWParms.fs.Read(Block, 0, Block.Length)) > 0)
            {
                BWParms.mySP.Write(Block, 0, Count);
                SentCount += Count;
                bwReprogramFirmware.ReportProgress((int)(SentCount * 100 / BinaryLength));
            }
            // The wait lets the last block leave the output buffer before the port is closed.
            do { } while (BWParms.mySP.BytesToWrite != 0);
            BWParms.mySP.Close();
            BWParms.fs.Close();
        }

        private void bwReprogramFirmware_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbReprogram.Value = e.ProgressPercentage;
        }

        private void bwReprogramFirmware_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Close();
        }
	}
}
