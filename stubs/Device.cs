// Stand-in for the timer device, not the device itself: stubs/with-device joins its standard input
// and output to a pseudo-terminal, where it answers the settings protocol of NXKTCommunicator and
// the STK500 v1 bootloader of STKCommunicator, told apart by a command's first byte. It keeps in
// memory a model, version and serial number, the settings, three presets, a clock and 32 KiB of
// flash, and logs each command and its answer to standard error.
// Arguments: [model [version [serial in hex]]]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

static class Device
{
    const byte INSYNC = 0x14, OK = 0x10, NOSYNC = 0x15, EOP = 0x20;

    static Stream input = Console.OpenStandardInput();
    static Stream output = Console.OpenStandardOutput();

    static string model = "NXKT01", version = "1.02";
    static int serial = 0xC350;

    // keyBeepLength, keyBeepHz, alarmType, alarmDuration, idleTimer, idleType, flags0,
    // transitionType, shuffle_mode_0, shuffle_mode_1, and their widths in hex digits
    static int[] settings = { 0x32, 0x0FA0, 1, 5, 30, 1, 0x13, 0x11, 3, 7 };
    static readonly int[] widths = { 2, 4, 2, 2, 2, 2, 2, 2, 2, 2 };

    // Minutes and seconds of each preset
    static int[,] presets = { { 5, 0 }, { 10, 30 }, { 1, 15 } };

    // The clock, kept as its distance from this machine's time of day
    static TimeSpan clockOffset = TimeSpan.Zero;

    static byte[] flash = Enumerable.Repeat((byte)0xFF, 32 * 1024).ToArray();
    static int address;

    static void Main(string[] args)
    {
        if (args.Length > 0)
            model = args[0];
        if (args.Length > 1)
            version = args[1];
        if (args.Length > 2)
            serial = Convert.ToInt32(args[2], 16);

        int first;
        while ((first = input.ReadByte()) >= 0)
        {
            if ("HRWT".IndexOf((char)first) >= 0)
                SettingsCommand((char)first);
            else
                BootloaderCommand((byte)first);
        }
    }

    static byte[] Read(int count)
    {
        var buffer = new byte[count];
        for (int total = 0; total < count; )
        {
            int read = input.Read(buffer, total, count - total);
            if (read <= 0)
                Environment.Exit(0);
            total += read;
        }
        return buffer;
    }

    static string ReadText(int count)
    {
        return Encoding.ASCII.GetString(Read(count));
    }

    static void Reply(string command, byte[] answer, string shown)
    {
        output.Write(answer, 0, answer.Length);
        output.Flush();
        Console.Error.WriteLine("{0} -> {1}", command, shown);
    }

    static bool IsDigits(string text)
    {
        return text.All(c => c >= '0' && c <= '9');
    }

    // Settings protocol: fixed-length ASCII commands, answered with text and '*', or '!' if refused
    static void SettingsCommand(char first)
    {
        string command = first + ReadText(first == 'T' ? 6 : 1);
        string answer = null;

        if (first == 'T')
        {
            TimeSpan clock;
            if (TimeSpan.TryParseExact(command.Substring(1), "hhmmss", CultureInfo.InvariantCulture, out clock))
            {
                clockOffset = clock - DateTime.Now.TimeOfDay;
                Console.Error.WriteLine("clock: {0:hh\\:mm\\:ss}", DateTime.Now.TimeOfDay + clockOffset);
                answer = "";
            }
        }
        else if (command == "HH")
        {
            answer = model + ";" + version;
        }
        else if (command == "RN")
        {
            if (model == "NXKT01")
                answer = "00" + serial.ToString("X4");
        }
        else if (command == "RS")
        {
            answer = string.Concat(settings.Select((value, i) => value.ToString("X" + widths[i])));
        }
        else if (command == "WS")
        {
            string data = ReadText(24);
            command += data;
            if (data.All(Uri.IsHexDigit))
            {
                for (int i = 0, at = 0; i < settings.Length; at += widths[i], i++)
                    settings[i] = Convert.ToInt32(data.Substring(at, widths[i]), 16);
                answer = "";
            }
        }
        else if (command == "RP" || command == "WP")
        {
            command += ReadText(command == "RP" ? 2 : 6);
            int index = command[2] == '0' ? "012".IndexOf(command[3]) : -1;
            if (index >= 0 && command[0] == 'R')
            {
                answer = presets[index, 0].ToString("d2") + presets[index, 1].ToString("d2");
            }
            else if (index >= 0 && IsDigits(command.Substring(4)) && int.Parse(command.Substring(6)) <= 59)
            {
                presets[index, 0] = int.Parse(command.Substring(4, 2));
                presets[index, 1] = int.Parse(command.Substring(6));
                answer = "";
            }
        }

        string reply = answer == null ? "!" : answer + "*";
        Reply(command, Encoding.ASCII.GetBytes(reply), reply);
    }

    // STK500 v1 bootloader: each command ends with EOP and is answered INSYNC ... OK
    static void BootloaderCommand(byte command)
    {
        byte[] args = Read(command == 0x41 ? 1 : command == 0x55 ? 2 : command == 0x64 || command == 0x74 ? 3 : 0);
        int length = args.Length == 3 ? args[0] << 8 | args[1] : 0;
        byte[] data = command == 0x64 ? Read(length) : new byte[0];
        byte[] answer = null;

        if (Read(1)[0] == EOP)
        {
            switch (command)
            {
                case 0x30: // GET_SYNC
                case 0x50: // ENTER_PROGMODE
                case 0x51: // LEAVE_PROGMODE
                    answer = new byte[0];
                    break;
                case 0x41: // GET_PARAMETER: SW_MAJOR and SW_MINOR are 4, the others 0
                    answer = new byte[] { (byte)(args[0] == 0x81 || args[0] == 0x82 ? 4 : 0) };
                    break;
                case 0x75: // READ_SIGN
                    answer = new byte[] { 0x1E, 0x95, 0x0F };
                    break;
                case 0x55: // LOAD_ADDRESS, a word address, low byte first
                    address = (args[0] | args[1] << 8) * 2;
                    answer = new byte[0];
                    break;
                case 0x64: // PROG_PAGE
                    for (int i = 0; i < length; i++)
                        flash[(address + i) % flash.Length] = data[i];
                    answer = new byte[0];
                    break;
                case 0x74: // READ_PAGE
                    answer = Enumerable.Range(0, length).Select(i => flash[(address + i) % flash.Length]).ToArray();
                    break;
            }
        }

        string shown = BitConverter.ToString(new[] { command }.Concat(args).ToArray()) + (data.Length > 0 ? " +" + data.Length + " bytes" : "");
        byte[] reply = answer == null ? new[] { NOSYNC } : new[] { INSYNC }.Concat(answer).Concat(new[] { OK }).ToArray();
        Reply(shown, reply, BitConverter.ToString(reply));
    }
}
