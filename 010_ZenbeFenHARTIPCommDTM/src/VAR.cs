namespace ZenbeFen.HARTIPCommDTM
{
	/// <summary>
	///		update variable
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	enum VAR
	{
		/*
		automation interface variables
		*/

		//these variables are mapped behind the automation interface.
		//else(not alive) a dtm is not a dtm module.
		DeviceName													= 2,
		DtmVersion													= 3,
		DtmManufacturer												= 4,
		VarDevicePicture											= 5,
		VarManufacturerPicture										= 6,
		DtmCopyright												= 7,
		DtmInstallPath												= 8,
		MenuAbout													= 9,
		MenuConfiguration											= 10,
		MenuDtmAddress												= 11,

		/*
		general config variables
		*/
		VarProjectTag												= 12,
		VarSocketTimeout											= 13,
		VarRetries													= 14,


		/*
		button texts
		*/
		BtnCancel													= 15,
		BtnApply													= 16,
		BtnClose													= 17,
		BtnHelp														= 18,
		ButtonDtmAddressDownload									= 26,


		
		/*
		device address scan variables
		*/
		AddressData													= 19,	
		AddressDataUpdate											= 20,

	
		/*
		license state
		*/
		LicenseState												= 21,	//0=no license found, 1=address 1 state, 2=fully licensed
		NOLicense													= 22,	//indicates no develop key and license file
		RestrictedLicense											= 23,	//indicates that some functions are not fully available eg.: address scan
		SerialNumber												= 24,

		/*
		dtm address online/offline state
		*/
		VarDTMOnline												= 25,

		/*
		address dialog: column header
		*/
		ColDeviceName												= 27,
		ColTag														= 28,
		ColAddress													= 29,
		ColUdpAddress												= 30,
		ColUdpPort													= 31,
	}
}
