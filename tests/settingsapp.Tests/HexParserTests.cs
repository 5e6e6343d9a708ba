/*
 * Checks how STKCommunicator.HexParser turns Intel HEX records into pages, and that any bad line
 * makes DoParse return -1.
 */
using Xunit;

namespace settingsapp.Tests
{
    public class HexParserTests
    {
        [Fact]
        public void RecordAcrossPageBoundarySplitsIntoTwoPages()
        {
            // Six bytes at 0x017C–0x0181 cross the boundary at 0x0180. Four of them land in the
            // page at 0x0100 and two in the page at 0x0180.
            var parser = new STKCommunicator.HexParser(DeviceTests.HexImage(0x017C, 1, 2, 3, 4, 5, 6));

            Assert.Equal(2, parser.DoParse());
            var first = parser.ParsedPages[0];
            var second = parser.ParsedPages[1];
            Assert.Equal(0x0100, first.address);
            Assert.Equal(0x0180, second.address);
            // dataMask is 0xFF where a byte was written and 0 elsewhere. Offset 0x7B (address
            // 0x017B) comes before the record, so its mask is 0.
            Assert.Equal(new byte[] { 0, 1, 2, 3, 4 }, new[] { first.dataMask[0x7B], first.data[0x7C], first.data[0x7D], first.data[0x7E], first.data[0x7F] });
            Assert.Equal(0xFF, first.dataMask[0x7C]);
            Assert.Equal(new byte[] { 5, 6 }, new[] { second.data[0], second.data[1] });
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0 }, new[] { second.dataMask[0], second.dataMask[1], second.dataMask[2] });
        }

        [Theory]
        [InlineData(":0401000001020304F2")] // checksum one off
        [InlineData(":020000040000FA")] // extended linear address record
        [InlineData(":0401000001020304F")] // odd length
        [InlineData(":04010000010203G4F2")] // not hex
        public void BadLineFailsTheParse(string line)
        {
            Assert.Equal(-1, new STKCommunicator.HexParser(DeviceTests.HexText(line + "\n")).DoParse());
        }
    }
}
