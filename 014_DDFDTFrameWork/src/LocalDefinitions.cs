using System;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Global definition for LBFBModuleDTM
    /// </summary>
    public class LocalDefinitions
    {
        ///<summary>
        ///DTM name
        ///</summary>
        public const string DEVICE_NAME_DDFDTFrameWork = "LBFBModuleFdtFramework";

        /// <summary>
        /// DTM class ID (used also for setup)
        /// </summary>
        public const string DTM_CLASSID = "FA9D6D92-4DC1-4E4E-979A-95F34D339B2D";
        /// <summary>
        /// DTM prog ID (used also for setup)
        /// </summary>
        public const string DTM_PROGID = "DDFDTFrameWork.LBFBModuleStdCode";
        /// <summary>
        /// DTM vendor name
        /// </summary>
        public const string VENDORNAME = "Dordevel+Quadalio GmbH";
        /// <summary>
        /// constant string for the DK
        /// </summary>
        public const string DEVELOPERKEY = "DORDEVEL_QUADALIO_LBFBModule";
        ///<summary>
        ///Prog ID of the default GUI container
        ///</summary>
        public const string _cstrProgIdSimpleGUIContainer = "CWGC7SIMPLE.CWGC7SimpleCtrl.1"; 
        
        ///<summary>
        ///Prog ID of the DordevelQuadalio GUI container
        ///</summary>
        public const string _cstrProgIdCustomerGUIContainer = "CWGUICONTAINER.PFLBFBModuleGUIContainer"; 

        ///<summary>
        ///GUID of the GUI container CLSID
        ///</summary>
        public const string _cstrGUIDSimpleGUIContainer = "B932E95E-6DD2-40E5-954B-52334E79E75F";
        
        ///<summary>
        ///GUID of the GUI container CLSID
        ///</summary>
        public const string _cstrGUIDCustomerGUIContainer = "ABB8DE4B-8874-48D2-8CD4-BD7A50823766";
        
        ///<summary>
        ///Prog ID of the common GUI container used for the device dtm and the gateway dtm
        ///</summary>      
        public const string _cstrInnerProgIdCommon = "PFWHAADPSDKModule.PFWHAADPV02";
        
        ///<summary>
        ///Prog ID of the GUI container creating the specific about window
        ///</summary>
        public const string _cstrInnerProgIdAbout = "ZenbeFen.AboutBox.LBFBModuleAboutBox";   
 
 
        /// <summary>
        /// Const indicates if audit trail logging shall be performed
        /// </summary>
        public const bool ENABLE_AUDIT_TRAIL_LOG = false;



        //manufacturer
        public const string _ManufacturerId = "93";
        public const string _DeviceTypeRegExp = "0";

        public const string _HardwareRevisionId = "0";

        public const string _HardwareRevisionIdRegExp = "0";

        /// <summary>
        /// The date is parsed in the day.month.year form it is written in, whatever the current
        /// culture.
        /// </summary>
        internal static readonly System.DateTime CCOMPILEDATE = System.DateTime.ParseExact("22.08.2006 07:00:00", "dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        private LocalDefinitions()
        {
        }
    }
}
