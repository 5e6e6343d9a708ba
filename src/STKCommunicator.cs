/*
 * Drives a device over a serial port using the STK500 command set. STKCommunicator opens the port,
 * resets and syncs the device, reads its protocol version and signature, and writes or verifies a
 * flash image read from Intel HEX text. Its methods share one STKSerialPort held in _port, which
 * is null until Initiate succeeds and again after Close. The version, signature, burn and verify
 * methods return their failure value while the port is null or closed. BurnHex and VerifyHex enter
 * programming mode and hand the stream to HexParser, which groups records into 128-byte pages;
 * each page then gets one load-address command followed by a write or a read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;

namespace settingsapp
{
    class STKCommunicator
    {
        /// <summary>
        /// Port name handed to the serial port each time Initiate opens a session.
        /// </summary>
        private string _comportName;
        /// <summary>
        /// Left non-null only after a sync succeeds; every failure path in Initiate closes it and
        /// sets it back to null.
        /// </summary>
        private STKSerialPort _port;

        /// <summary>
        /// Only stores the name; nothing is opened until Initiate.
        /// </summary>
        public STKCommunicator(string comportName)
        {
            _comportName = comportName;
            _port = null;
        }

        /// <summary>
        /// Restart and sync with the device
        /// </summary>
        /// <returns>True if sesssion was initiated</returns>
        public bool Initiate()
        {
            // An existing session is reused as is, with no new reset or sync.
            if (_port != null)
                return true;

            try
            {
                // The one-second read timeout makes a silent device raise TimeoutException inside
                // DoMessage, which turns it into a null reply instead of a hang.
                _port = new STKSerialPort(_comportName, 57600);
                _port.ReadTimeout = 1000;
                _port.Open();

                System.Threading.Thread.Sleep(50);

                // Toggle DTR and RTS 5x to intiate a reset
                for (int i = 0; i < 5; i++)
                {
                    _port.DtrEnable = false;
                    _port.RtsEnable = false;
                    System.Threading.Thread.Sleep(100);
                    _port.DtrEnable = true;
                    _port.RtsEnable = true;
                    System.Threading.Thread.Sleep(100);
                }

                // Send a Sync command
                bool issynced = false;
                // Up to five sync attempts, 50 ms apart; the first reply with INSYNC and OK ends
                // the loop.
                for (int i = 0; i < 5; i++)
                {
                    if (_port.DoMessage_GetSync())
                    {
                        issynced = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(50);
                }

                if (!issynced)
                {
                    // Closing and nulling the port lets a later Initiate call start again from a
                    // fresh open.
                    _port.Close();
                    _port = null;
                    return false;
                }
            }
            catch
            {
                // The exception may come from the constructor, before _port is set, or from Open
                // or a write, after it is set, hence the null check.
                if (_port != null)
                {
                    _port.Close();
                    _port = null;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the bootloader version. Note: This will actually grab STK protocol version, not bootloader version.
        /// </summary>
        /// <returns>Version, or -1 if version could not be read.</returns>

        public int GetBootloaderVersion()
        {
            if (_port == null)
                return -1;
            if (!_port.IsOpen)
                return -1;

            int retval = -1;

            try
            {
                // Major and minor come back joined, e.g. major 2 and minor 10 give 0x020A, 522.
                retval = _port.DoMessage_GetSwVer();
            }
            catch
            {
                retval = -1;
            }

            return retval;
        }

        /// <summary>
        /// Get the device signature
        /// </summary>
        /// <returns>Signature, or -1 if device signature could not be read</returns>

        public int GetDeviceSign()
        {
            if (_port == null)
                return -1;
            if (!_port.IsOpen)
                return -1;

            try
            {
                byte[] devsign = _port.DoMessage_ReadSign();
                if (devsign == null)
                    return -1;

                // The three signature bytes are joined with the first byte highest, e.g. 12 34 56
                // gives 0x123456; only 24 bits are used, so a read signature is never negative.
                return (devsign[0] << 16) | (devsign[1] << 8) | devsign[2];
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Burn a HEX image
        /// </summary>
        /// <param name="hexstream">Hex file</param>
        /// <returns>True on success</returns>
        public bool BurnHex(Stream hexstream)
        {
            bool success = false;

            if (_port == null)
                return false;
            if (!_port.IsOpen)
                return false;

            // Programming mode is entered before the stream is parsed, so a failed parse still
            // reaches the leave-programming-mode command below.
            if (!_port.DoMessage_EnterProgMode())
                return false;

            HexParser parser = new HexParser(hexstream);

            // A parse error (-1) and zero pages both leave success false.
            if (parser.DoParse() > 0)
            {
                bool aborted = false;

                // Pages go out in the order the parser first met them, each a full 128 bytes;
                // bytes that no record covered are sent as zero.
                foreach (var page in parser.ParsedPages)
                {
                    // Halving the page's byte address gives the two-byte-word address the
                    // load-address command carries, e.g. byte 0x0100 becomes 0x0080.
                    if (!_port.DoMessage_LoadAddress(page.address >> 1))
                    {
                        aborted = true;
                        break;
                    }
                    if (!_port.DoMessage_ProgramPageFlash(page.data))
                    {
                        aborted = true;
                        break;
                    }
                }

                success = !aborted;
            }

            // Sent whenever programming mode was entered, whether or not every page went out; its
            // own result is not checked.
            _port.DoMessage_LeaveProgMode();

            return success;
        }

        /// <summary>
        /// Verify a HEX image on the device
        /// </summary>
        /// <param name="hexstream">Hex file</param>
        /// <returns>True if image is matched</returns>
        public bool VerifyHex(Stream hexstream)
        {
            bool success = false;

            if (_port == null)
                return false;
            if (!_port.IsOpen)
                return false;

            if (!_port.DoMessage_EnterProgMode())
                return false;

            HexParser parser = new HexParser(hexstream);

            if (parser.DoParse() > 0)
            {
                bool matched = true;

                foreach (var page in parser.ParsedPages)
                {
                    if (!_port.DoMessage_LoadAddress(page.address >> 1))
                    {
                        matched = false;
                        break;
                    }
                    // Reads back as many bytes as the page holds, which is always 128 here.
                    byte[] devbytes = _port.DoMessage_ReadPageFlash(page.data.Length);
                    if (devbytes == null)
                    {
                        matched = false;
                        break;
                    }
                    if (devbytes.Length != page.data.Length)
                    {
                        matched = false;
                        break;
                    }

                    for (int i = 0; i < devbytes.Length; i++)
                    {
                        // Only bytes set by some data record (mask 0xff) are compared, so gaps in
                        // the image never cause a mismatch.
                        if (page.dataMask[i] > 0)
                            if (devbytes[i] != page.data[i])
                            {
                                matched = false;
                                break;
                            }
                    }

                    // The inner break only leaves the byte loop; this one stops the page loop.
                    if (!matched)
                        break;
                }

                success = matched;
            }

            _port.DoMessage_LeaveProgMode();

            return success;
        }

        /// <summary>
        /// Close communication
        /// </summary>
        public void Close()
        {
            if (_port != null)
            {
                // Drops DTR and RTS for 100 ms and raises them again, the same pulse Initiate
                // sends, before releasing the port. Nulling _port makes the other methods fail
                // until Initiate runs again.
                _port.DtrEnable = false;
                _port.RtsEnable = false;
                System.Threading.Thread.Sleep(100);
                _port.DtrEnable = true;
                _port.RtsEnable = true;
                _port.Close();
                _port = null;
            }
        }

        /// <summary>
        /// Each DoMessage_ helper builds the command bytes, gives the exact reply length and
        /// unpacks the bytes between the INSYNC and OK markers.
        /// </summary>
        class STKSerialPort : SerialPort
        {
            /// <summary>
            /// Sequence number for DoV2Message frames. It is pre-incremented per frame, wraps from
            /// 255 to 0 as a byte, and must match the reply.
            /// </summary>
            private byte _seqnum;

            public STKSerialPort(String portname, int baud) :
                base(portname, baud)
            {
                _seqnum = 0;
            }

            public bool DoMessage_GetSync()
            {
                byte[] msg = new byte[] { (byte)STKCommand.GET_SYNC };

                // The reply is only INSYNC then OK, hence length 2.
                return DoMessage(msg, 2) != null;
            }

            public int DoMessage_GetSwVer()
            {
                int major = DoMessage_GetParameter(STKParam.SW_MAJOR);
                if (major < 0)
                    return -1;
                int minor = DoMessage_GetParameter(STKParam.SW_MINOR);
                if (minor < 0)
                    return -1;

                // Major goes in the high byte, e.g. 1 and 16 give 0x0110.
                return major << 8 | minor;
            }

            public int DoMessage_GetParameter(STKParam which)
            {
                byte[] msg = new byte[] { (byte)STKCommand.GET_PARAMETER, (byte)which };
                // The reply is INSYNC, the value, then OK; the middle byte is returned, so a read
                // value is 0 to 255 and -1 means failure.
                byte[] response = DoMessage(msg, 3);

                if (response == null)
                    return -1;

                return response[1];
            }

            public bool DoMessage_EnterProgMode()
            {
                byte[] msg = new byte[] { (byte)STKCommand.ENTER_PROGMODE };
                byte[] response = DoMessage(msg, 2);

                return response != null;
            }

            public bool DoMessage_LeaveProgMode()
            {
                byte[] msg = new byte[] { (byte)STKCommand.LEAVE_PROGMODE };
                byte[] response = DoMessage(msg, 2);

                return response != null;
            }

            public byte[] DoMessage_ReadSign()
            {
                byte[] msg = new byte[] { (byte)STKCommand.READ_SIGN };
                // The reply is INSYNC, three signature bytes, then OK.
                byte[] response = DoMessage(msg, 2 + 3);

                if (response == null)
                    return null;

                return response.Skip(1).Take(3).ToArray();
            }

            public bool DoMessage_LoadAddress(int addr)
            {
                // The address goes low byte first, and only its low 16 bits are sent; e.g. 0x0080
                // is sent as 80 00.
                byte[] msg = new byte[] { (byte)STKCommand.LOAD_ADDRESS, (byte)(addr & 0xff), (byte)((addr >> 8) & 0xff) };
                byte[] response = DoMessage(msg, 2);

                return response != null;
            }

            public bool DoMessage_ProgramPageFlash(byte[] data)
            {
                // The block size travels as a high byte fixed at 0 plus a low byte, so only 1 to
                // 255 bytes fit; 'F' selects flash memory.
                if (data.Length < 1 || data.Length > 255)
                    return false;

                byte[] msg = new byte[] { (byte)STKCommand.PROG_PAGE, 0, (byte)data.Length, (byte)'F' }.Concat(data).ToArray();
                byte[] response = DoMessage(msg, 2);

                return response != null;
            }

            public byte[] DoMessage_ReadPageFlash(int length)
            {
                if (length < 1 || length > 255)
                    return null;

                byte[] msg = new byte[] { (byte)STKCommand.READ_PAGE, 0, (byte)length, (byte)'F' };
                // The reply is INSYNC, the bytes read, then OK, so a 128-byte read expects 130
                // bytes.
                byte[] response = DoMessage(msg, 2 + length);

                if (response == null)
                    return null;

                return response.Skip(1).Take(length).ToArray();
            }

            public byte[] DoMessage(byte[] msg, int responselen)
            {
                // Sends msg and then the end-of-packet byte, and reads exactly responselen bytes.
                // The reply is returned only if it starts with INSYNC and ends with OK. A write
                // error, timeout or wrong marker gives null, which every caller treats as failure.
                if (msg.Length < 1 || responselen < 1)
                    return null;

                // Send the message
                try
                {
                    byte[] msg2 = new byte[] { (byte)STKConst.Sync_CRC_EOP };

                    Write(msg, 0, msg.Length);
                    Write(msg2, 0, msg2.Length);
                }
                catch
                {
                    return null;
                }

                // Wait for the response
                byte[] response = new byte[responselen];

                try
                {
                    int readtotal = 0;

                    do
                    {
                        // Read may return fewer bytes than asked, so the loop continues until the
                        // whole reply has arrived; a stalled device ends in a timeout exception.
                        int readlen = this.Read(response, readtotal, responselen - readtotal);
                        if (readlen < 0)
                            return null;
                        readtotal += readlen;
                    } while (readtotal < responselen);

                    if (response[0] != (byte)STKResponse.INSYNC)
                        return null;

                    // OK is checked at the exact expected position, so the length must fit the
                    // command: a shorter reply times out and a longer one leaves bytes unread.
                    if (response[responselen - 1] != (byte)STKResponse.OK)
                        return null;
                }
                catch
                {
                    return null;
                }

                return response;
            }

            /// <summary>
            /// Frames msg as a leading byte 0x1B, the sequence number, the body length as two bytes
            /// with the high byte first, the byte 0x0E, the body, then an XOR of every preceding
            /// byte. The reply must repeat 0x1B, the same sequence number and 0x0E, and its own XOR
            /// must match. Only the reply body is returned.
            /// </summary>
            public byte[] DoV2Message(byte[] msg)
            {
                // Check message length
                if (msg.Length < 1 || msg.Length > 65535)
                    return null;

                byte[] response = null; // The response message

                // Form the message
                var buffer = new List<byte>();
                buffer.Add(0x1B);
                buffer.Add(++_seqnum);
                buffer.Add((byte)((msg.Length >> 8) & 0xff));
                buffer.Add((byte)(msg.Length & 0xff));
                buffer.Add(0x0E);
                buffer.AddRange(msg); // Add the message

                // Example: for a one-byte body 30 with sequence 1, the bytes 1B 01 00 01 0E 30 XOR
                // to 0x25.
                byte chksum = 0;
                foreach (byte bytetosum in buffer)
                    chksum ^= bytetosum;

                buffer.Add(chksum);

                // Send the message
                try
                {
                    byte[] txbuffer = buffer.ToArray();
                    Write(txbuffer, 0, txbuffer.Length);
                }
                catch
                {
                    return null;
                }

                // Wait for response
                try
                {
                    List<byte> rxbuffer = new List<byte>();

                    int bytereadi = ReadByte();
                    if (bytereadi != 0x1B)
                        return null;

                    rxbuffer.Add((byte)bytereadi);

                    bytereadi = ReadByte();
                    // A reply carrying any other sequence number, such as one from an earlier
                    // frame, is rejected.
                    if (bytereadi != _seqnum)
                        return null;

                    rxbuffer.Add((byte)bytereadi);

                    bytereadi = ReadByte();
                    rxbuffer.Add((byte)bytereadi);
                    // The length comes with the high byte first, e.g. 01 02 gives 258.
                    int rxlen = (bytereadi & 0xff) << 8;

                    bytereadi = ReadByte();
                    rxbuffer.Add((byte)bytereadi);
                    rxlen |= bytereadi & 0xff;

                    bytereadi = ReadByte();
                    if (bytereadi != 0x0E)
                        return null;

                    rxbuffer.Add((byte)bytereadi);

                    // Read the data
                    response = new byte[rxlen];
                    int rxread = 0;
                    while (rxread < rxlen)
                        rxread += this.Read(response, rxread, rxlen - rxread);
                    rxbuffer.AddRange(response);

                    // Read the checksum
                    bytereadi = this.ReadByte();
                    chksum = 0;
                    // The check covers the header bytes kept in rxbuffer plus the body, the same
                    // span the outgoing checksum covered.
                    foreach (byte rcvedbyte in rxbuffer)
                        chksum ^= rcvedbyte;

                    if (bytereadi != chksum)
                        return null;
                }
                catch
                {
                    return null;
                }

                return response;
            }
        }

        #region HEX File Parser

        /// <summary>
        /// Turns Intel HEX text into 128-byte pages keyed by page-aligned byte address, and records
        /// which bytes were actually set.
        /// </summary>
        public class HexParser
        {
            public class HexPage
            {
                /// <summary>
                /// The page's first byte address, always a multiple of 128.
                /// </summary>
                public int address;
                public byte[] data;
                /// <summary>
                /// 0xff where a record wrote the matching data byte and 0 elsewhere; VerifyHex
                /// compares only the marked bytes.
                /// </summary>
                public byte[] dataMask;

                public HexPage()
                {
                    address = 0;
                    data = new byte[_c_pageSize];
                    dataMask = new byte[_c_pageSize];
                    Array.Clear(dataMask, 0, dataMask.Length);
                }
            }

            private const int _c_pageSize = 128;

            private Stream _instrm;
            private StreamReader _inrdr;

            /// <summary>
            /// Pages in the order their first byte appeared, with one entry per page address.
            /// </summary>
            private List<HexPage> _inPages;

            public HexParser(Stream instrm)
            {
                _instrm = instrm;
                _inrdr = new StreamReader(_instrm);

                _inPages = new List<HexPage>();
            }

            /// <summary>
            /// Parses the Hex file
            /// </summary>
            /// <returns>Number of pages parsed if successful, negative if error</returns>
            public int DoParse()
            {
                // parse the ihex file
                while (!_inrdr.EndOfStream)
                {
                    // Empty lines and lines not starting with ':' are skipped rather than
                    // rejected.
                    string line = _inrdr.ReadLine();
                    if (line.Length < 1)
                        continue;

                    if (line[0] != ':')
                        continue;

                    // convert to bytes
                    byte[] data;
                    try
                    {
                        data = StringToByteArray(line.Substring(1));
                    }
                    catch
                    {
                        return -1;
                    }
                    // The shortest record is length, two address bytes, type and checksum: five
                    // bytes.
                    if (data.Length < 5)
                        return -1;

                    int reclen = data[0];
                    // The record address is 16 bits with the high byte first.
                    int pageaddr = (data[1] << 8) | data[2];
                    int rectyp = data[3];
                    if (data.Length < (reclen + 5))
                        return -1;
                    byte[] recdata = data.Take(reclen + 4).Skip(4).ToArray();
                    int chksum = data[reclen + 4];
                    int calcchksum = 0;
                    // Example: ":0300300002337A1E" gives length 3, address 0x0030, type 0 and data
                    // 02 33 7A. The first seven bytes sum to 0xE2, and -0xE2 & 0xff is 0x1E, which
                    // matches the stored checksum.
                    for (int i = 0; i < (reclen + 4); i++)
                        calcchksum += data[i];
                    calcchksum &= 0xff;
                    calcchksum = -calcchksum;
                    calcchksum &= 0xff;

                    if (chksum != calcchksum)
                        return -1;

                    // Type 0 holds data and type 1 marks the end, though reading continues past
                    // it. Any other type, including extended-address records, fails the whole
                    // parse, so addresses stay within 16 bits.
                    switch (rectyp)
                    {
                        case 0:
                            _AddDataToPage(pageaddr, recdata);
                            break;
                        case 1:
                            break;
                        default:
                            return -1;
                    }
                }

                // An input with no data records returns 0, which the callers treat as a failure.
                return _inPages.Count;
            }

            public static byte[] StringToByteArray(String hex)
            {
                // This reads two hex digits per byte. An odd-length line makes the last Substring
                // throw, and a non-hex digit throws FormatException; DoParse returns -1 for both.
                return Enumerable.Range(0, hex.Length)
                                 .Where(x => x % 2 == 0)
                                 .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                                 .ToArray();
            }

            /// <summary>
            /// Spreads a record across pages as needed. Example: startaddr 126 with four bytes
            /// fills offsets 126 and 127 of page 0, then offsets 0 and 1 of page 128.
            /// </summary>
            private void _AddDataToPage(int startaddr, byte[] data)
            {
                int srci = 0;
                while (srci < data.Length)
                {
                    int currentaddr = startaddr + srci;
                    int pageaddr = currentaddr - (currentaddr % _c_pageSize);
                    int endpageaddr = pageaddr + _c_pageSize;

                    HexPage currpage = null;
                    // A linear search, so a page reached by several records is filled in place
                    // rather than added twice.
                    foreach (var pagesearch in _inPages)
                    {
                        if (pagesearch.address == pageaddr)
                        {
                            currpage = pagesearch;
                            break;
                        }
                    }

                    if (currpage == null)
                    {
                        currpage = new HexPage();
                        currpage.address = pageaddr;
                        _inPages.Add(currpage);
                    }

                    // Stops at the page end; the outer loop then looks up or creates the next
                    // page.
                    while ((srci < data.Length) && (currentaddr < endpageaddr))
                    {
                        currpage.data[currentaddr - pageaddr] = data[srci];
                        currpage.dataMask[currentaddr - pageaddr] = 0xff;

                        currentaddr++;
                        srci++;
                    }
                }
            }

            public List<HexPage> ParsedPages { get { return _inPages; } }
        }

        #endregion

        /// <summary>
        /// Command byte values; one starts every outgoing DoMessage command.
        /// </summary>
        private enum STKCommand : byte
        {
            GET_SYNC = 0x30,
            GET_SIGN_ON = 0x31,
            SET_PARAMETER = 0x40,
            GET_PARAMETER = 0x41,
            SET_DEVICE = 0x42,
            SET_DEVICE_EXT = 0x45,
            ENTER_PROGMODE = 0x50,
            LEAVE_PROGMODE = 0x51,
            CHIP_ERASE = 0x52,
            CHECK_AUTOINC = 0x53,
            LOAD_ADDRESS = 0x55,
            UNIVERSAL = 0x56,
            UNIVERSAL_MULTI = 0x57,
            PROG_FLASH = 0x60,
            PROG_DATA = 0x61,
            PROG_FUSE = 0x62,
            PROG_LOCK = 0x63,
            PROG_PAGE = 0x64,
            PROG_FUSE_EXT = 0x65,
            READ_FLASH = 0x70,
            READ_DATA = 0x71,
            READ_FUSE = 0x72,
            READ_LOCK = 0x73,
            READ_PAGE = 0x74,
            READ_SIGN = 0x75,
            READ_OSCCAL = 0x76,
            READ_FUSE_EXT = 0x77,
            READ_OSCCAL_EXT = 0x78,
        };

        /// <summary>
        /// Reply markers: DoMessage requires INSYNC first and OK last.
        /// </summary>
        private enum STKResponse : byte
        {
            OK = 0x10,
            FAILED = 0x11,
            UNKNOWN = 0x12,
            NODEVICE = 0x13,
            INSYNC = 0x14,
            NOSYNC = 0x15
        }

        /// <summary>
        /// Parameter ids for GET_PARAMETER; the version read uses SW_MAJOR and SW_MINOR.
        /// </summary>
        private enum STKParam : byte
        {
            HW_VER = 0x80,
            SW_MAJOR = 0x81,
            SW_MINOR = 0x82,
            LEDS = 0x83,
            VTARGET = 0x84,
            VADJUST = 0x85,
            OSC_PSCALE = 0x86,
            OSC_CMATCH = 0x87,
            RESET_DURATION = 0x88,
            SCK_DURATION = 0x89,
        }

        /// <summary>
        /// Appended after every DoMessage command to end it.
        /// </summary>
        private enum STKConst : byte
        {
            Sync_CRC_EOP = 0x20
        }
    }
}
