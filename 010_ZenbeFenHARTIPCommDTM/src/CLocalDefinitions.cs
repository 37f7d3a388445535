using System.Drawing;

namespace ZenbeFen.HARTIPCommDTM
{
	/// <summary>
	///		local definitions.
	/// </summary>
	internal class CLocalDefinitions
	{
		public const string	CSTRONGNAMEFILE				= "..\\..\\HARTIPCommDTM.SNK";

		/// <summary>
		/// COM identities of the DTM; changing them breaks registrations already in projects.
		/// </summary>
		public const string CDTM_CLASSID				= "93E7FC2C-BA07-46C4-9D5B-F40392F60963";
		public const string CDTM_PROGID					= "PFFDTCOMM.HARTIPCommDTM";
		
		public const string CUI_CONFIGURATION_CLASSID	= "D47F5676-A6D6-4C96-A99B-04451804BABB";
		public const string CUI_CONFIGURATION_PROGID	= "PFFDTCOMM.HARTIPCommDTM.ConfigurationControl";
		public const string CUI_DTM_ADDRESS_CLASSID		= "E541BB02-0F26-412A-97C8-BF15C3B60FBE";
		public const string CUI_DTM_ADDRESS_PROGID		= "PFFDTCOMM.HARTIPCommDTM.DtmAddressControl";

		public const string CGUI_PROGID					= "CWGUICONTAINER.HARTIPCommGUIContainer";
		public const string CGUI_CLASSID				= "8389F49F-1166-4B2C-81A8-93F6C338B2E1";
				
		public const string CUI_ABOUTBOX_PROGID			= "ZenbeFen.AboutBox.HARTIPCommAboutBox";
		public const string CUI_LOGMODULE_PROGID		= "NorraNiaSDKModule.LogCtrl";

		public const string CDTM_DEVICENAME				= "HART IP Communication V2";
		public const string CDTM_PROJECTTAG				= "HART IP Communication V2";
		public const string CDTM_CHANNELNAME			= "HARTCH";
		public const string CDTM_VENDOR					= "Dordevel+Quadalio";
		public const string CDEVICE_VENDOR				= "DORDEVEL+QUADALIO GmbH";
		public static readonly Color CCOLOR_DEFBACKCOLOR = Color.FromArgb(255, 255, 255);

		//license develop key
		
		//0=no device dependant UI's shall be visible
		//1="Address 1" device connection allowed
		//2=all functionality available
		public static string CLICENCEDEVELOPEKEY			= "";

		//vendorname which is allowed to run the dtm in the first place
		public static string CLICENCEALLOWEDVENDOR		= "DORDEVEL+QUADALIO GmbH";

		//the large icon of the dtm device which is shown in enduser programs
		public static string CDEVICEICON					= "Device.ico";
	}
}
