/*
 * Holds the HART frame constants shared by the receive filter, which parses incoming frames, and
 * the generator, which builds request frames.
 */
namespace ZenbeFen.HARTIPCommDTM.HART
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class CHARTGlobals
	{
		// protocol frame definitions
		public const byte _cbyPreambleChar = 0xff;
		public const byte _cbyLongFrameFlag = 0x80;
		public const byte _cbyM2SFlag = 0x02;
		public const byte _cbyS2MFlags = 0x06;
		public const byte _cbyBurstFlag = 0x01;
		public const byte _cbyBurstAddrFlag = 0x40;
		public const byte _cbyPMasterAddrFlag = 0x80;
        public const byte _cbyAddrFlags = 0xC0;
		public const byte _cbyStartByteFlags = 0x87;
		public const int _ciLongFrameAddrLength = 5;
		public const int _ciStatusLength = 2;

		/// <summary>
		/// Marks a frame section whose start position has not been found yet.
		/// </summary>
		public const int _ciStartNotSet = -1;

		public const int _ciCommand0 = 0;
		public const int _ciCommand11 = 11;
		public const int _ciLongAddressLength = 5;
	}
}
