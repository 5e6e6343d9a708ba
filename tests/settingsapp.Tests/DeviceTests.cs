/*
 * Tests NXKTCommunicator and STKCommunicator against the device program reached through
 * DEVICE_PORT, and STKCommunicator once against a pseudo-terminal that never answers. The assembly
 * attribute below makes the tests run one at a time, because they all share one device whose
 * settings, presets and flash memory last from one test to the next. The write test therefore puts
 * back the values it read first. HexImage and HexText build Intel HEX input that HexParserTests
 * also uses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace settingsapp.Tests
{
    // The jobs of the program, through the real classes on the device stand-in at DEVICE_PORT
    // (stubs/with-device), the way the main window uses them.
    public class DeviceTests
    {
        /// <summary>
        /// Null when the variable is unset, and every test that uses Port then depends on what the
        /// communicators do with a null name.
        /// </summary>
        private static readonly string Port = Environment.GetEnvironmentVariable("DEVICE_PORT");

        // An Intel HEX image with one data record at the given address, then the end record
        internal static Stream HexImage(int address, params byte[] data)
        {
            // The layout is byte count, address high byte, address low byte, record type, data,
            // checksum. Record type stays 0, a data record.
            var record = new byte[data.Length + 5];
            record[0] = (byte)data.Length;
            record[1] = (byte)(address >> 8);
            record[2] = (byte)address;
            data.CopyTo(record, 4);
            int sum = 0;
            for (int i = 0; i < record.Length - 1; i++)
                sum += record[i];
            // The checksum is the low byte of the two's complement of all earlier bytes. For
            // example, 04 01 00 00 0C 94 5C 00 sums to 0x101, so the checksum is 0xFF and the
            // whole record sums to 0x200, whose low byte is 0.
            record[record.Length - 1] = (byte)-sum;
            return HexText(":" + BitConverter.ToString(record).Replace("-", "") + "\n:00000001FF\n");
        }

        internal static Stream HexText(string text)
        {
            return new MemoryStream(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// This puts the fields in the same order as the device's settings array, so one
        /// Assert.Equal compares all ten.
        /// </summary>
        private static object[] Fields(NXKTCommunicator.DeviceSettings s)
        {
            return new object[] { s.keyBeepLength, s.keyBeepHz, s.alarmType, s.alarmDuration, s.idleTimer, s.idleType, s.flags0, s.transitionType, s.shuffle_mode_0, s.shuffle_mode_1 };
        }

        [Fact]
        public void ConnectReadsModelVersionAndSerial()
        {
            var comm = new NXKTCommunicator(Port);
            Assert.True(comm.Connect());
            // The model, version and serial are checked after Disconnect, which shows that Connect
            // stored them.
            comm.Disconnect();

            Assert.Equal("NXKT01", comm.ModelString);
            Assert.Equal("1.02", comm.VersionString);
            // The stand-in's serial C350 is above 7FFF
            Assert.Equal("50000", comm.SerialString);
        }

        [Fact]
        public void ConnectToMissingPortFails()
        {
            // A port that cannot be opened must give false, not an exception.
            Assert.False(new NXKTCommunicator("/dev/ttyUSB-missing").Connect());
        }

        [Fact]
        public void ReadDeviceSettingsReadsSettingsAndPresets()
        {
            var comm = new NXKTCommunicator(Port);
            var settings = new NXKTCommunicator.DeviceSettings();
            Assert.True(comm.Connect());
            Assert.True(comm.ReadDeviceSettings(ref settings));

            // The stand-in's own values
            Assert.Equal(new object[] { 0x32, 0x0FA0, 1, 5, 30, 1, (NXKTCommunicator.DeviceSettings.Flags0)0x13, (NXKTCommunicator.DeviceSettings.TransitionType)0x11, 3, 7 }, Fields(settings));
            // The presets are flattened as minutes then seconds, and they match the device's table
            // of 5:00, 10:30 and 1:15.
            Assert.Equal(new[] { 5, 0, 10, 30, 1, 15 }, new[] { settings.presets[0].min, settings.presets[0].sec, settings.presets[1].min, settings.presets[1].sec, settings.presets[2].min, settings.presets[2].sec });
        }

        [Fact]
        public void WrittenSettingsAndPresetsReadBackEqual()
        {
            var comm = new NXKTCommunicator(Port);
            var before = new NXKTCommunicator.DeviceSettings();
            Assert.True(comm.Connect());
            Assert.True(comm.ReadDeviceSettings(ref before));

            var written = new NXKTCommunicator.DeviceSettings();
            written.keyBeepLength = 200;
            // Each value is the largest, or close to it, that fits the field's hex width on the
            // device. 40000 is 9C40 in 4 digits, and 200 and 255 fit in 2.
            written.keyBeepHz = 40000;
            written.alarmType = 3;
            written.alarmDuration = 9;
            written.idleTimer = 255;
            written.idleType = 7;
            written.flags0 = NXKTCommunicator.DeviceSettings.Flags0.PresetStartImmediate | (NXKTCommunicator.DeviceSettings.Flags0)0x84;
            written.transitionType = NXKTCommunicator.DeviceSettings.TransitionType.ClickSound;
            written.shuffle_mode_0 = 1;
            written.shuffle_mode_1 = 2;
            // 99:59 is the largest preset: minutes take two decimal digits, and the device refuses
            // seconds above 59.
            written.presets[0].min = 99;
            written.presets[0].sec = 59;
            written.presets[2].sec = 5;
            Assert.True(comm.WriteDeviceSettings(written));

            var read = new NXKTCommunicator.DeviceSettings();
            Assert.True(comm.ReadDeviceSettings(ref read));
            // This writes back the values read at the start, so later tests see the device as it
            // was.
            Assert.True(comm.WriteDeviceSettings(before));

            Assert.Equal(Fields(written), Fields(read));
            Assert.Equal(written.presets, read.presets);
        }

        [Fact]
        public void WriteTimeSetsTheClock()
        {
            var comm = new NXKTCommunicator(Port);
            Assert.True(comm.Connect());
            // The device reads six hhmmss digits after T and logs the new clock. The test checks
            // only the return value.
            Assert.True(comm.WriteTime(new DateTime(2026, 12, 13, 14, 5, 9)));
        }

        [Fact]
        public void FirmwareBurnsAndVerifies()
        {
            var stk = new STKCommunicator(Port);
            try
            {
                Assert.True(stk.Initiate());
                // GET_PARAMETER answers 4 for both SW_MAJOR and SW_MINOR, which gives 0x0404.
                Assert.Equal(0x0404, stk.GetBootloaderVersion());
                Assert.Equal(0x1E950F, stk.GetDeviceSign());

                Assert.True(stk.BurnHex(HexImage(0x0100, 0x0C, 0x94, 0x5C, 0x00)));
                Assert.True(stk.VerifyHex(HexImage(0x0100, 0x0C, 0x94, 0x5C, 0x00)));
                // One changed byte (5C becomes 5D) must make verification fail against the image
                // just burned.
                Assert.False(stk.VerifyHex(HexImage(0x0100, 0x0C, 0x94, 0x5D, 0x00)));
            }
            finally
            {
                // Closing the port in finally leaves it free for the next test, even after a
                // failed assert.
                stk.Close();
            }
        }

        [Fact]
        public void FirmwareUpdateGivesUpWhereNothingAnswers()
        {
            // A pseudo-terminal that takes what is written to it and never answers
            string silent = Path.Combine(Path.GetTempPath(), "ttySilent" + Guid.NewGuid().ToString("N"));
            // The -u option makes socat copy only from the pty to /dev/null, so nothing ever comes
            // back. The link name is unique for each run.
            var info = new ProcessStartInfo("socat", "-u pty,raw,echo=0,wait-slave,link=" + silent + " /dev/null") { UseShellExecute = false };
            using (var socat = Process.Start(info))
            {
                try
                {
                    // This waits at most 50 × 100 ms, or 5 s, for socat to create the link.
                    for (int i = 0; i < 50 && !File.Exists(silent); i++)
                        System.Threading.Thread.Sleep(100);

                    var stk = new STKCommunicator(silent);
                    // Running Initiate on a task lets a hang fail the test after 30 s instead of
                    // blocking the whole run.
                    var initiate = Task.Run(() => stk.Initiate());
                    Assert.True(initiate.Wait(TimeSpan.FromSeconds(30)), "Initiate hangs");
                    Assert.False(initiate.Result);
                    // A failed sync leaves no session behind for the next call to reuse
                    Assert.False(stk.Initiate());
                }
                finally
                {
                    if (!socat.HasExited)
                        socat.Kill();
                }
            }
        }

        [Fact]
        public void EmptyImageNeitherBurnsNorVerifies()
        {
            var stk = new STKCommunicator(Port);
            try
            {
                Assert.True(stk.Initiate());
                // An image with only the end record has no data to send, so both calls must report
                // failure.
                Assert.False(stk.BurnHex(HexText(":00000001FF\n")));
                Assert.False(stk.VerifyHex(HexText(":00000001FF\n")));
            }
            finally
            {
                stk.Close();
            }
        }
    }
}
