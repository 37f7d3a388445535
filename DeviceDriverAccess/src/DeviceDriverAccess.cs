using System;
using System.Collections;
using Types;

//-------------------------------------------------------------------------
// The interfaces a device driver offers its host (the DTM), and the numbers
// both sides use to address a TLO and the attributes inside it.
//-------------------------------------------------------------------------
namespace DeviceDriverAccess
{
	/// <summary>Attribute observation.</summary>
	public interface ISimpleObserve
	{
		IAttributeValueBase StartObserve(int attr, eOnOfflineIdx onOffline, tObserverCallBack observer, out tAttributeFlags attrFlags, out tParamFlags paramFlags);
		IAttributeValueBase TriggerObserve(int attr, eOnOfflineIdx onOffline, tObserverCallBack observer, out tAttributeFlags attrFlags, out tParamFlags paramFlags);
		void StopObserve(int attr, eOnOfflineIdx onOffline, tObserverCallBack observer);
	}

	/// <summary>Methods, menu scopes and value writes.</summary>
	public interface IControlManagement
	{
		void MethodMenuItemExecute(int item, eOnOfflineIdx onOffline, tMethodExecCallBack callback);
		void AnyMenuItemEnterScope(int item, eOnOfflineIdx onOffline, tChangeScopeCallback callback);
		void AnyMenuItemExitScope(int item, eOnOfflineIdx onOffline, tChangeScopeCallback callback);
		void ValueMenuItemSetValue(int item, eOnOfflineIdx onOffline, object value, tSetValueCallBack callback);
	}

	/// <summary>Life cycle, persistence and up/download of the driver.</summary>
	public interface IDriverManagement
	{
		void StartDeviceDriver();
		void StopDeviceDriver();
		void CancelUpDownload();
		bool ReadPersistency(object data);
		object CreatePersistency();
		void TransactionEnd(object state);
		bool PerformUploadFromDevice();
		bool PerformDownloadToDevice();
		void StopTransactionCreation();
	}

	/// <summary>Debugger instructions a driver supports.</summary>
	public interface IDebugger
	{
		void SingleStep();
		void BreakPoint();
		void Modify();
		void Query();
		void Continue();
	}

	/// <summary>Identity of the device type and its TLO table.</summary>
	public interface IDeviceType
	{
		uint ManufacturerId { get; }
		string ClassificationName { get; }
		string SubDeviceType { get; }
		string VendorName { get; }
		string Information { get; }
		string DeviceName { get; }
		int ClassificationId { get; }
		uint DeviceTypeId { get; }
		uint DDRevisionId { get; }
		DateTime CompileDate { get; }
		uint DeviceRevisionId { get; }
		string DeviceTypeVersion { get; }
		eTLOKind GetTLOKind(short tlo);
		short GetTLOId(string tloName);
		string GetTLOName(short tlo);
		IEnumerator GetTLOEnumerator();
	}

	/// <summary>Attribute id of an attribute slot of a TLO.</summary>
	public interface IAttributeIDTable
	{
		int GetTLOAttributeId(short tlo, short attributeTypeId);
	}

	/// <summary>Marks a driver that takes communication from its host.</summary>
	public interface ICommunicationCallback
	{
	}

	/// <summary>The device driver as its host (the DTM) sees it.</summary>
	public interface IDeviceDriver : IAttributeIDTable, ISimpleObserve, IControlManagement, IDriverManagement, IDeviceType
	{
		IAttributeValueBase TriggerObserve(int attr, eOnOfflineIdx onOffline, out tAttributeFlags attrFlags, out tParamFlags paramFlags);
		bool PerformUploadFromDevice(bool copyToOffline);
	}

	public enum DDUIObjectIdx : short
	{
		/// <summary>No such TLO.</summary>
		INVALID = 0
	}

	/// <summary>The attribute slots of a TLO, one enum per TLO kind.</summary>
	public static class Functions
	{
		public enum eAttrVariable : short
		{
			Label = 0,
			Help = 1,
			Handling = 2,
			Validity = 3,
			Range_Min = 4,
			Represent_Unit = 5,
			Represent_ValueClass = 6,
			Value = 7,
			Enums = 8,
			enAttrId_DisplayFormat = 9,
			enAttrId_EditFormat = 10,
			Range_Max = 11
		}

		public enum eAttrMenu : short
		{
			attrMenuLabel = 0,
			attrMenuHelp = 1,
			attrMenuItems = 2,
			attrtype_menu_validity = 3,
			attrtype_menu_style = 4
		}

		public enum eAttrMethod : short
		{
			attrMethodLabel = 0,
			attrMethodHelp = 1,
			attrtype_method_execution = 2,
			attrtype_method_validity = 3
		}
	}
}
