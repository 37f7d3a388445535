namespace ZenbeFen.HARTIPCommDTM
{
	/// <summary>
	///		consts
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	internal class CConsts
	{
		/// <summary>
		///		no license found
		/// </summary>
		public const int	CLICENSESTATE_NO			= 0;
		
		/// <summary>
		///		address one mode software key for A&D found
		/// </summary>
		public const int	CLICENSESTATE_ADDRESS1		= 1;

		/// <summary>
		///		full license found
		/// </summary>
		public const int	CLICENSESTATE_FULL			= 2;



		/// <summary>
		///		device picture filenname
		/// </summary>
		public const string	CPICTURE_DEVICE				= "DEVICE.PNG";
		
		/// <summary>
		///		manufacturer picture filename
		/// </summary>
		public const string	CPICTURE_MANUFACTURER		= "MANUFACTURER.PNG";
		

		
		/// <summary>
		///		trace scope erroer
		/// </summary>
		public const string CSCOPE_ERRORS				= "ERRORS";

		/// <summary>
		///		error message
		/// </summary>
		public const string	CMSG_NO_LICENSE_NO_CONNECT	= "NoLicenseNoConnect";
		/// <summary>
		///		error message
		/// </summary>
		public const string	CMSG_ONLY_ADDRESS_1_SUPPORTED= "OnlyAddressOneSupported";

		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CELEMENT_DEVICES	= "Devices";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CELEMENT_DEVICE		= "Device";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_SYSTEMTAG		= "systemtag";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_NAME			= "name";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_ADDRESS		= "address";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_TAG			= "tag";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_UDP_ADDRESS	= "udp_address";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_UDP_PORT		= "udp_port";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_NEWADDRESS	= "newaddress";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_NEWTAG		= "newtag";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_NEWUDP_ADDRESS= "newudp_address";
		/// <summary>
		///		devices data strings
		/// </summary>
		public const string	CATTR_NEWUDP_PORT	= "newudp_port";
	}
}
