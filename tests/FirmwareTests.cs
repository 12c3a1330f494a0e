/*
 * Feeds ReprogramSpecificFirmware a BF2 file built in memory and checks it against the camera
 * script: a newer firmware for the right product is written and reported, a file for another
 * product is refused, and an unexpected boot loader reply still leaves the file closed.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace CyraTro.Tests
{
    public class FirmwareTests
    {
        /// <summary>A BF2 file: the header as ReprogramSpecificFirmware reads it, the binary at 256.</summary>
        static byte[] Bf2File(string Product, ushort Version)
        {
            byte[] File = new byte[256 + 4096];
            // The binary is filled with (byte)(i * 7) so that COM1.bin can be compared with it; i
            // = 257 gives 1799, stored as 7.
            for (int i = 256; i < File.Length; i++) File[i] = (byte)(i * 7);
            Encoding.ASCII.GetBytes("FileFormat     =\"LANTATIX BF2\"    \r\nProduct        =\"" + Product + "\"\r\nBinaryOffset   =256\r\nEnd\r\n").CopyTo(File, 0);
            // The version is stored high byte first at 1536 into the binary: 0x0120 becomes 0x01,
            // 0x20.
            File[256 + 1536] = (byte)(Version >> 8);
            File[256 + 1537] = (byte)Version;
            return File;
        }

        [Fact]
        public void ReprogramsANewerFirmware()
        {
            using (Camera Camera = new Camera("--version 0x0115"))
            using (Form Owner = new Form())
            {
                byte[] File = Bf2File("SG-4", 0x0120);
                Assert.True(Camera.Open());
                // Port 1 matches the COM1 link the script serves.
                SerialCommunication.ReprogramSpecificFirmware(Owner, 1, new MemoryStream(File));
                Assert.True(Camera.Open());
                // 0x0120 must now read as V1.32, and the script must have received the binary from
                // offset 256 unchanged.
                Assert.Equal("V1.32", SerialCommunication.VersionNumberString());
                Assert.Equal(File.Skip(256), System.IO.File.ReadAllBytes(Path.Combine(Camera.Folder, "COM1.bin")));
            }
        }

        /// <summary>Closes each message box that ReprogramSpecificFirmware shows, as a user would.</summary>
        static Timer MessageBoxCloser()
        {
            Timer CloseMessageBox = new Timer { Interval = 200 };
            CloseMessageBox.Tick += (sender, e) =>
            {
                // The matches are copied with ToList before closing, since closing changes
                // Application.OpenForms during the loop.
                foreach (Form Open in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    Open.Close();
            };
            CloseMessageBox.Start();
            return CloseMessageBox;
        }

        [Fact]
        public void RefusesAFileForAnotherProduct()
        {
            using (new Camera("--version 0x0115"))
            using (Form Owner = new Form())
            using (MessageBoxCloser())
            {
                Assert.True(Camera.Open());
                SerialCommunication.ReprogramSpecificFirmware(Owner, 1, new MemoryStream(Bf2File("XX-9", 0x0120)));
                // The version is still the script's own, so nothing was written.
                Assert.Equal("V1.21", SerialCommunication.VersionNumberString());
            }
        }

        [Fact]
        public void ReleasesTheFileOnAnUnexpectedBootLoaderReply()
        {
            using (new Camera("--boot-char ?"))
            using (Form Owner = new Form())
            using (MessageBoxCloser())
            {
                MemoryStream File = new MemoryStream(Bf2File("SG-4", 0x0120));
                Assert.True(Camera.Open());
                SerialCommunication.ReprogramSpecificFirmware(Owner, 1, File);
                // The stream must be closed even though reprogramming stopped early.
                Assert.False(File.CanRead);
            }
        }
    }
}
