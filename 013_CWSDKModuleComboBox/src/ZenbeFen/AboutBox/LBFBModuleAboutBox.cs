/*
 * Adds ActiveX control registry entries under the class's CLSID key when the type is registered
 * for COM, and removes that whole key when it is unregistered. The registration hooks run on their
 * own during COM registration; the metadata override supplies the about box's text, with a year
 * taken from the compilation time.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;


using Microsoft.Win32;

using ZenbeFen.AboutBox;

namespace ZenbeFen.AboutBox
{
	/// <summary>
	/// Summary description for LBFBModuleAboutBox.
	/// </summary>
	//##ModelId=49D3A4FA0372
	public class LBFBModuleAboutBox : ZenbeFen.GenericAboutBox.GenericAboutBox
	{
		//##ModelId=49D3A4FA0375
		public LBFBModuleAboutBox()
		{
		}

		//##ModelId=49D3A4FA0377
		[ComRegisterFunctionAttribute]
		static void ComRegister( Type t )
		{
			string subKey = @"CLSID\" +t.GUID.ToString("B");
			// Opens the class key for writing, so the key must already exist when this runs; the
			// subkeys below are added under it.
			using (RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(subKey, true))
			{
				//Sets Control key
				regKey.CreateSubKey("Control").Close();	


				using (RegistryKey miscStatus = regKey.CreateSubKey("MiscStatus"))
				{
					miscStatus.SetValue("", "131457");
				}

				using (RegistryKey tmp = regKey.CreateSubKey("TypeLib"))
				{
					Guid g = Marshal.GetTypeLibGuidForAssembly( t.Assembly );
					tmp.SetValue("", g.ToString("B"));
				}
				using (RegistryKey tmp = regKey.CreateSubKey("Version"))
				{
					Version v = t.Assembly.GetName().Version;
					string ver = String.Format("{0}.{1}",v.Major,v.Minor);
					if ( ver == "0.0" )
					{
						ver = "1.0";
					}
					tmp.SetValue("", ver);
				}
			}
		}

		//##ModelId=49D3A4FA0380
		protected override bool GetMetaInfo(out string strMeta1, out string strMeta2, out string strMeta3) 
		{
			string strYear = "2019";
			try
			{
				// Any parse failure, including a null or malformed compilation time, is swallowed
				// and the default year is kept.
				strYear = System.DateTime.Parse(base.SDKDDInformation.CompilationTime).Year.ToString();
			}
			catch
			{
			}
			strMeta1 = "This DTM was developed by ZenbeFen GmbH " + strYear;
			strMeta2 = "";
			strMeta3 = "";
			return true;
		}

		//##ModelId=49D3A4FA038F
		private void InitializeComponent()
		{
			this.Name = "LBFBModuleAboutBox";
		}

		//##ModelId=49D3A4FA0390
		[ComUnregisterFunctionAttribute]
		static void ComUnregister( Type t )
		{
			string subKey = @"CLSID\" +t.GUID.ToString("B");
			// Deletes the whole class key tree, including every subkey that ComRegister added.
			Registry.ClassesRoot.DeleteSubKeyTree(subKey);
		}
	}
}
