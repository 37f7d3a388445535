using System;

namespace DDFDTFrameWork
{
	/// <summary>
	/// ローカル定数
	/// </summary>
	public class LocalDefinitions
	{
		/// <summary>新規コンパイル日を取得する。</summary>
		internal static readonly DateTime CCOMPILEDATE =
			System.IO.File.GetLastWriteTime(
			System.Reflection.Assembly.GetExecutingAssembly().Location);

		/// <summary>デバイス名称定数</summary>
		public const string DEVICE_NAME_DDFDTFrameWork = "LBFBBackplanePFFdtFW";
		/// <summary>DTM CLASSID定数</summary>
		public const string DTM_CLASSID = "E623596B-EB74-4A54-A9EB-796F6FF7E9D8";
		/// <summary>DTM PROGID定数</summary>
		public const string DTM_PROGID = "DDFDTFrameWork.LBFBBackplanePFStandardCode";
		/// <summary>デバイスベンダ名称定数</summary>
		public const string DEVICEVENDORNAME = "DORDEVEL+QUADALIO GmbH";
		/// <summary>デバイスベンダ名称定数</summary>
		public const string VENDORNAME = "Dordevel+Quadalio";
		/// <summary>標準UI内部PROGID定数</summary>
		public const string CINNERPROGID_STANDARD_UI = "PFWHAADPSDKModule.PFWHAADPV02";
		/// <summary>Key定義</summary>
		public const string DEVELOPERKEY = "DORDEVEL_QUADALIO_LBFB_Backplane";
		/// <summary>デバイスグループ名定数定数</summary>
		public const string DEVICEGROUP_HART = "HART";

		/// <summary>シンプルコンテナのProgID</summary>
		public const string _cstrProgIdSimpleGUIContainer = "CWGC7SIMPLE.CWGC7SimpleCtrl.1";
		/// <summary>メーカー標準コンテナのProgID</summary>
		public const string _cstrProgIdCustomerGUIContainer = "CWGUICONTAINER.PFLBFBBackplaneGUIContainer";
		/// <summary>シンプルコンテナのGUID</summary>
		public const string _cstrGUIDSimpleGUIContainer = "B932E95E-6DD2-40E5-954B-52334E79E75F";
		/// <summary>メーカー標準コンテナのGUID</summary>
		public const string _cstrGUIDCustomerGUIContainer = "327C4DCF-4B55-4723-B524-0234B1B342A1";

		/// <summary>バージョン情報定数</summary>
		public const string ABOUT_BOX_DTM_PROGID = "ZenbeFen.AboutBox.LBFBModuleAboutBox";
		/// <summary>監査証跡ログ取得フラグ</summary>
		public const bool ENABLE_AUDIT_TRAIL_LOG = false;

		// **********************************************************************
		//  HARTデバイス情報定義
		// **********************************************************************
		/// <summary>メーカーIDの検索値</summary>
		public const string _ManufacturerId = "93";
		/// <summary>
		/// Either device type code is accepted through the alternation. The pattern has no ^ or $
		/// anchors, so an unanchored match also succeeds on any value that merely contains 224 or
		/// 24020. For example, 12240 would match. Anchor it before relying on an exact match.
		/// </summary>
		public const string _DeviceTypeRegExp = "(224|24020)";
		/// <summary>ハードウェアレベルリビジョン</summary>
		public const string _HardwareRevisionId = "1";
		/// <summary>ハードウェアレベルリビジョン正規表現</summary>
		public const string _HardwareRevisionIdRegExp = ".*";
		/// <summary>デバイスレベルリビジョン</summary>
		public const string _DeviceCommandRevisionLevel = "1";
		/// <summary>
		/// This is kept as a string like the other HART search values, so it is compared as text
		/// rather than as a number.
		/// </summary>
		public const string _DeviceFlag = "0";

		/// <summary>
		/// The private constructor stops instances from being created. It also stops classes
		/// outside this type from deriving from it. Every member is const or static, so consumers
		/// read them through the type name.
		/// </summary>
		private LocalDefinitions()
		{
		}
	}
}
