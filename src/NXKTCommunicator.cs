/*
 * Talks to a timer device over a serial port at 9600 baud, using short ASCII commands and reading
 * replies that end in '*' (success) or '!' (failure). Connect opens the port, identifies the model
 * and version, and reads the serial number. The read and write methods go through
 * ConnectAndDoCommand, which opens a fresh connection, repeats that handshake, sends one command
 * and closes the port again. DeviceSettings is the in-memory image that ReadDeviceSettings fills
 * from hex replies and WriteDeviceSettings encodes back. Preset times travel as separate commands,
 * one per preset index.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace settingsapp
{
    internal class NXKTCommunicator
    {
        private string _portname;
        private SerialPort _port;
        /// <summary>
        /// Set only by Connect; all four identity strings keep their last values after Disconnect.
        /// </summary>
        private string _modelstring;
        private string _versionstring;
        private string _serialstring;
        /// <summary>
        /// The whole "RN" reply, stored only for the NXKT01 model; for other models it keeps
        /// whatever it held before, null if never set.
        /// </summary>
        private string _rawserialstring;

        public NXKTCommunicator(string portname)
        {
            _portname = portname;
            _port = null;
        }

        /// <summary>
        /// Closes a port that was left open if the object is collected without Disconnect.
        /// </summary>
        ~NXKTCommunicator()
        {
            if (_port != null)
            {
                _port.Close();
                _port = null;
            }
        }

        // Connect to the device and get the model, version, serial number
        // To communicate with a device, we first have to use this
        public bool Connect()
        {
            try
            {
                // If Open throws, _port is left holding a closed port; ConnectAndDoCommand
                // disposes of it through Disconnect, so the next call starts with a new one.
                _port = new SerialPort(_portname);
                _port.BaudRate = 9600;
                _port.ReadTimeout = 1000;
                _port.Open();
            }
            catch
            {
                return false;
            }

            try
            {
                // Get the model
                // Sometimes we fail to talk to the device the first time.
                // We're going to retry a few times before giving up.
                string modelandver = null;
                // Up to four "HH" attempts with 250 ms pauses, so a silent device costs about 4 ×
                // (1 s read timeout + 0.25 s) before giving up.
                for (var tryagain = 0; tryagain < 4; ++tryagain)
                {
                    char[] cmdarray = { 'H', 'H' };
                    modelandver = _DoCommand(cmdarray);
                    if (modelandver != null)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(250);
                }

                if (modelandver == null)
                {
                    return false;
                }

                // The reply is split at the first ';' into model and version. With no ';' both
                // stay null, and the model comparison below throws and is caught as a failed
                // connect.
                _modelstring = null;
                _versionstring = null;
                for (var i = 0; i < modelandver.Length; ++i)
                {
                    if (modelandver[i] == ';')
                    {
                        _modelstring = modelandver.Substring(0, i);
                        _versionstring = modelandver.Substring(i + 1);
                        break;
                    }
                }

                // Get the serial number
                // Note that this is only valid for the NX-KT-01
                if (_modelstring.Equals("NXKT01"))
                {
                    char[] cmdarray = { 'R', 'N' };
                    var serial = _DoCommand(cmdarray);
                    if (serial == null)
                    {
                        return false;
                    }

                    // The serial reply must start with "00"; the next four hex digits are the
                    // serial, e.g. "0001F4..." gives 0x01F4 = 500.
                    if (!serial.Substring(0, 2).Equals("00"))
                    {
                        return false;
                    }

                    _rawserialstring = serial;
                    // The four hex digits become a decimal string; a reply shorter than six
                    // characters makes Substring throw, and the catch turns it into a failed
                    // connect.
                    _serialstring = Convert.ToUInt16(serial.Substring(2, 4), 16).ToString("d");
                }
                else
                {
                    // Other models don't have this command
                    _serialstring = "n/a";
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        public void Disconnect()
        {
            if (_port != null)
            {
                _port.Close();
            }

            _port = null;
        }

        /// <summary>
        /// Plain field container; the int fields hold raw device values, with their hex field
        /// widths fixed by ReadDeviceSettings and WriteDeviceSettings.
        /// </summary>
        public class DeviceSettings
        {
            public int
                keyBeepLength,
                keyBeepHz,
                alarmType,
                alarmDuration,
                idleTimer,
                idleType,
                shuffle_mode_0,
                shuffle_mode_1;

            public Flags0 flags0;

            [Flags]
            public enum Flags0
            {
                ZeroSuppress = 1 << 0,
                Brighter = 1 << 1,

                // Bit 2 is unused
                StartFromNonInput = 1 << 3,
                RestoreLastTimer = 1 << 4,
                PresetStartImmediate = 1 << 5,
                Display100thSecsForUnder1min = 1 << 6,
            }

            public TransitionType transitionType;

            /// <summary>
            /// Only bits 0 and 4 are named; other bits read from the device are kept in the value
            /// and written back unchanged.
            /// </summary>
            [Flags]
            public enum TransitionType
            {
                Crossfade = 1 << 0,
                ClickSound = 1 << 4,
            }

            public struct PresetTime
            {
                public int min, sec;
            }

            public PresetTime[] presets;

            public DeviceSettings()
            {
                keyBeepLength = 0;
                keyBeepHz = 0;
                alarmType = 0;
                alarmDuration = 0;
                idleTimer = 0;
                idleType = 0;
                flags0 = 0;
                transitionType = 0;
                shuffle_mode_0 = 0;
                shuffle_mode_1 = 0;
                // Three slots, matching the three preset indices that the read and write loops
                // use.
                presets = new PresetTime[3];
            }
        }

        // Get the settings of device
        public bool ReadDeviceSettings(ref DeviceSettings dst)
        {
            char[] cmdarray = { 'R', 'S' };
            // Each ConnectAndDoCommand call reconnects, so this read plus the three preset reads
            // run the model handshake four times.
            var data = ConnectAndDoCommand(cmdarray);
            if (data == null)
            {
                return false;
            }

            try
            {
                // Reply layout: fixed-width hex fields at offsets 0,2,6,8,10,12,14,16,18,20, with
                // keyBeepHz four digits wide, e.g. "03E8" gives 1000. A short reply throws and
                // returns false, leaving dst partly updated.
                dst.keyBeepLength = Convert.ToInt16(data.Substring(0, 2), 16);
                dst.keyBeepHz = Convert.ToUInt16(data.Substring(2, 4), 16);
                dst.alarmType = Convert.ToInt16(data.Substring(6, 2), 16);
                dst.alarmDuration = Convert.ToInt16(data.Substring(8, 2), 16);
                dst.idleTimer = Convert.ToInt16(data.Substring(10, 2), 16);
                dst.idleType = Convert.ToInt16(data.Substring(12, 2), 16);
                dst.flags0 = (DeviceSettings.Flags0)Convert.ToInt16(data.Substring(14, 2), 16);
                dst.transitionType = (DeviceSettings.TransitionType)Convert.ToInt16(data.Substring(16, 2), 16);
                dst.shuffle_mode_0 = Convert.ToInt16(data.Substring(18, 2), 16);
                dst.shuffle_mode_1 = Convert.ToInt16(data.Substring(20, 2), 16);
            }
            catch
            {
                return false;
            }

            for (var i = 0; i < 3; ++i)
            {
                // ref is needed because PresetTime is a struct, so ReadPreset fills the array
                // element in place rather than a copy. A failure stops the loop with earlier
                // presets already overwritten.
                if (ReadPreset(ref dst.presets[i], i) == false)
                {
                    return false;
                }
            }

            return true;
        }

        public bool WriteDeviceSettings(DeviceSettings src)
        {
            // Presets are written first; if one fails, the main settings are never sent.
            for (var i = 0; i < 3; ++i)
            {
                if (WritePreset(src.presets[i], i) == false)
                {
                    return false;
                }
            }

            var buf = new List<char>();
            buf.Add('W');
            buf.Add('S');
            // Each value is written as lowercase hex; it must fit in two digits (0–255), or four
            // for keyBeepHz, or the fields shift out of line with the layout ReadDeviceSettings
            // expects.
            buf.AddRange(src.keyBeepLength.ToString("x2").ToCharArray());
            buf.AddRange(src.keyBeepHz.ToString("x4").ToCharArray());
            buf.AddRange(src.alarmType.ToString("x2").ToCharArray());
            buf.AddRange(src.alarmDuration.ToString("x2").ToCharArray());
            buf.AddRange(src.idleTimer.ToString("x2").ToCharArray());
            buf.AddRange(src.idleType.ToString("x2").ToCharArray());
            buf.AddRange(((int)src.flags0).ToString("x2").ToCharArray());
            buf.AddRange(((int)src.transitionType).ToString("x2").ToCharArray());
            buf.AddRange(src.shuffle_mode_0.ToString("x2").ToCharArray());
            buf.AddRange(src.shuffle_mode_1.ToString("x2").ToCharArray());

            // Two '0' characters follow the ten settings fields and complete the "WS" command.
            buf.Add('0');
            buf.Add('0');

            if (ConnectAndDoCommand(buf.ToArray()) == null)
            {
                return false;
            }

            return true;
        }

        public bool WriteTime(DateTime dt)
        {
            var buf = new List<char>();
            buf.Add('T');
            // Only the time of day is sent, as decimal digits; 09:05:07 becomes "T090507" and the
            // date is ignored.
            buf.AddRange(dt.Hour.ToString("d2").ToCharArray());
            buf.AddRange(dt.Minute.ToString("d2").ToCharArray());
            buf.AddRange(dt.Second.ToString("d2").ToCharArray());

            return ConnectAndDoCommand(buf.ToArray()) != null;
        }

        // Private methods
        private bool ReadPreset(ref DeviceSettings.PresetTime dst, int index)
        {
            // Index 0–2 becomes a digit, so index 1 sends "RP01"; an index above 9 would produce a
            // non-digit character.
            char[] cmdarray = { 'R', 'P', '0', (char)('0' + index) };
            var data = ConnectAndDoCommand(cmdarray);
            if (data == null)
            {
                return false;
            }

            try
            {
                // Each byte is read as hex, then decoded as BCD: "0130" gives 0x01 → 1 minute and
                // 0x30 → 30 seconds.
                dst.min = bcd2dec(Convert.ToInt16(data.Substring(0, 2), 16));
                dst.sec = bcd2dec(Convert.ToInt16(data.Substring(2, 2), 16));
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool WritePreset(DeviceSettings.PresetTime src, int index)
        {
            var buf = new List<char>();
            buf.Add('W');
            buf.Add('P');
            buf.Add('0');
            buf.Add((char)('0' + index));

            // Minutes and seconds are sent as two decimal digits each, so 5:30 at index 2 becomes
            // "WP020530"; values above 99 produce three digits.
            buf.AddRange(src.min.ToString("d2").ToCharArray());
            buf.AddRange(src.sec.ToString("d2").ToCharArray());

            return ConnectAndDoCommand(buf.ToArray()) != null;
        }

        // Connect, do the command, disconnect
        private string ConnectAndDoCommand(char[] cmdarray)
        {
            // A port object that exists but is closed is discarded, so that Connect below creates
            // a new one.
            if (_port != null)
            {
                if (_port.IsOpen == false)
                {
                    // Port is closed, disconnect
                    Disconnect();
                }
            }

            if (_port == null)
            {
                if (Connect() == false)
                {
                    // Connect can fail with the port still open, so it is closed here before
                    // returning.
                    Disconnect();
                    return null;
                }
            }

            var result = _DoCommand(cmdarray);

            // The port is closed after every command, even on success, so each public call is
            // independent.
            Disconnect();
            return result;
        }

        // Do a command
        private string _DoCommand(char[] cmdarray)
        {
            var success = true;

            try
            {
                // The first character goes out alone, followed by a 20 ms pause before the rest of
                // the command.
                _port.Write(cmdarray, 0, 1);
                System.Threading.Thread.Sleep(20);
                _port.Write(cmdarray, 1, cmdarray.Length - 1);

                var resppacket = new List<char>();

                // Reads one character at a time. The 1 s ReadTimeout makes Read throw if the
                // device goes silent, and the catch returns null instead of hanging.
                while (true)
                {
                    char[] respchr = { ' ' };
                    _port.Read(respchr, 0, 1);
                    if (respchr[0] == '*')
                    {
                        break;
                    }
                    else if (respchr[0] == '!')
                    {
                        // A '!' ends the reply as a failure; any characters gathered before it are
                        // dropped.
                        success = false;
                        break;
                    }

                    resppacket.Add(respchr[0]);
                }

                string data = new string(resppacket.ToArray());

                return success ? data : null;
            }
            catch
            {
                return null;
            }
        }

        // Conversion methods
        int bcd2dec(int val)
        {
            var hi = val >> 4;
            var lo = val & 0x0f;
            if (hi > 9)
            {
                hi = 9;
            }

            if (lo > 9)
            {
                lo = 9;
            }

            return hi * 10 + lo;
        }

        int dec2bcd(int val)
        {
            // Keeps only the last two decimal digits: 45 gives (4 << 4) | 5 = 0x45, and 145 also
            // gives 0x45.
            return ((val / 10) % 10) << 4 | (val % 10);
        }

        // Accessors
        public string ModelString
        {
            get { return _modelstring; }
        }

        public string VersionString
        {
            get { return _versionstring; }
        }

        public string SerialString
        {
            get { return _serialstring; }
        }

        public string RawSerialString
        {
            get { return _rawserialstring; }
        }
    };
}
