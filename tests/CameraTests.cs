/*
 * Checks the serial module against the camera script that Camera starts afresh for each test: the
 * link, exposures, image transfer and its recovery, star finding, the heater and the camera's
 * identity. Options to Camera make the script misbehave in one way, such as a wrong baud rate, a
 * spoiled packet or silence, and each test asserts how SerialCommunication copes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace CyraTro.Tests
{
    public class CameraTests
    {
        [Fact]
        public void OpensAndClosesTheLink()
        {
            using (new Camera())
            {
                Assert.True(Camera.Open());
                Assert.False(Camera.Open()); // Already open.
                // Closing frees the link, so Open must succeed again.
                SerialCommunication.CloseCommunication();
                Assert.True(Camera.Open());
            }
        }

        [Fact]
        public void OpenFailsWhenNothingAnswers()
        {
            // The script talks at 9600 baud while Open uses the rate in the settings, so Open must
            // fail.
            using (new Camera("--baud 9600"))
            {
                Assert.False(Camera.Open());
            }
        }

        [Fact]
        public void ChangesTheBaudRate()
        {
            using (new Camera())
            {
                Assert.True(Camera.Open());
                // A rate of 12345 must be refused; the heater call after each change checks that
                // the link still answers.
                Assert.False(SerialCommunication.ChangeBaudRate(12345));
                Assert.True(SerialCommunication.EnableHeater(true));
                Assert.True(SerialCommunication.ChangeBaudRate(460800));
                Assert.True(SerialCommunication.EnableHeater(true));
            }
        }

        [Fact]
        public void ExposesAndStops()
        {
            using (new Camera())
            {
                Assert.True(Camera.Open());
                // The statuses must be two or more E, one R, then D, and nothing else.
                Assert.Matches("^EE+RD$", Camera.Expose(500, 0));

                Stopwatch Watch = Stopwatch.StartNew();
                byte Status = 0;
                SerialCommunication.StartExposure(60000, 0, 1);
                Assert.Equal(SerialCommunication.ExposureStatus.Exposure160msElapsed, SerialCommunication.GetExposureStatus(ref Status));
                // Stopping a 60 s exposure must bring ExposureDone within 5 s.
                SerialCommunication.StopExposure();
                while (SerialCommunication.GetExposureStatus(ref Status) != SerialCommunication.ExposureStatus.ExposureDone)
                    Assert.True(Watch.ElapsedMilliseconds < 5000);
            }
        }

        [Fact]
        public void TransfersTheFullFrame()
        {
            using (Camera Camera = new Camera())
            {
                Assert.True(Camera.Open());
                Camera.Expose(100, 0);
                Assert.True(Camera.Transfer());
                // The buffer must equal, byte for byte, the image the script wrote to COM1.raw.
                Assert.Equal(Camera.Image, SerialCommunication.myBBuffer);
            }
        }

        /// <summary>
        /// Each option makes the script spoil one packet; the transfer must still succeed.
        /// </summary>
        [Theory]
        [InlineData("--bad-packet 3")]
        [InlineData("--lost-check-sum 3")]
        public void ResendsABrokenPacket(string Options)
        {
            using (Camera Camera = new Camera(Options))
            {
                Assert.True(Camera.Open());
                Camera.Expose(100, 2);
                Assert.True(Camera.Transfer());
                Assert.Equal(320, SerialCommunication.NumXPixels());
                Assert.Equal(240, SerialCommunication.NumYPixels());
                // At two bytes per pixel, the first 153600 bytes of the buffer must equal the
                // image.
                Assert.Equal(Camera.Image, SerialCommunication.myBBuffer.Take(320 * 240 * 2));
            }
        }

        [Fact]
        public void CancelsDuringTheRestartWait()
        {
            using (new Camera("--silent-from 3"))
            {
                Assert.True(Camera.Open());
                Camera.Expose(100, 0);
                Stopwatch Watch = new Stopwatch();
                // Three timeouts of about 0.6 s, then a 30 s wait before the restart.
                Assert.False(Camera.Transfer(bw => { Thread.Sleep(5000); bw.CancelAsync(); Watch.Start(); }));
                // The watch starts at the cancel, so the transfer must end within 2 s of
                // CancelAsync rather than wait out the restart delay.
                Assert.True(Watch.ElapsedMilliseconds < 2000);
            }
        }

        [Fact]
        public void FindsAndFollowsAStar()
        {
            using (Camera Camera = new Camera())
            {
                Assert.True(Camera.Open());
                Camera.Expose(1000, 0);
                ushort X = 0, Y = 0;
                SerialCommunication.FindStar(ref X, ref Y);
                byte[] Image = Camera.Image;
                // The first brightest pixel in row order must sit at Y * 640 + X; X = 10, Y = 2
                // gives index 1290.
                ushort[] Pixels = Enumerable.Range(0, 640 * 480).Select(i => BitConverter.ToUInt16(Image, i * 2)).ToArray();
                Assert.Equal(Array.IndexOf(Pixels, Pixels.Max()), Y * 640 + X);

                // With binning 3 the 32-pixel sub-frame must read as 32 pixels wide, with its
                // centroid within one pixel of the star.
                SerialCommunication.SetSubFrame(X, Y, 32);
                Camera.Expose(1000, 3);
                Assert.True(Camera.Transfer());
                Assert.Equal(32, SerialCommunication.NumXPixels());
                float XCenter = 0, YCenter = 0;
                SerialCommunication.GetCentroid(ref XCenter, ref YCenter);
                Assert.InRange(XCenter, X - 1, X + 1);
                Assert.InRange(YCenter, Y - 1, Y + 1);
            }
        }

        [Fact]
        public void SetsHeaterAndShutterChopping()
        {
            using (Camera Camera = new Camera())
            {
                Assert.True(Camera.Open());
                SerialCommunication.SetShutterChopping(20);
                Assert.True(SerialCommunication.EnableHeater(true));

                // SIGSTOP suspends the script without ending it, so the heater call gets no reply
                // and must return false.
                Process.Start("kill", "-STOP " + Camera.myProcess.Id).WaitForExit(); // The camera stops answering.
                Assert.False(SerialCommunication.EnableHeater(false));
            }
        }

        [Theory]
        [InlineData("0x0115", "V1.21")]
        [InlineData("0x8203", "T2.03")]
        public void IdentifiesTheCamera(string Version, string VersionText)
        {
            using (new Camera("--version " + Version + " --serial SN98765432"))
            {
                Assert.True(Camera.Open());
                // 0x0115 must read as V1.21 and 0x8203 as T2.03.
                Assert.Equal(VersionText, SerialCommunication.VersionNumberString());
                Assert.Equal("SN98765432", SerialCommunication.SerialNumber);
            }
        }

        [Fact]
        public void SerialNumberFailsOnAShortReply()
        {
            using (new Camera("--serial SN123"))
            {
                Assert.True(Camera.Open());
                Task<string> Read = Task.Run(() => SerialCommunication.SerialNumber);
                // Wait throws AggregateException only if the getter threw within 5 s; a hang would
                // make Wait return false and fail this assertion.
                Assert.Throws<AggregateException>(() => Read.Wait(5000));
            }
        }
    }
}
