/*
 * Holds one device record read from the attributes of a "Device" XML element, and can write it
 * back out as a new element. The constructor fills private fields one attribute at a time. Every
 * attribute is optional, and each numeric one stays at 0 when it is missing or cannot be parsed.
 * Read-only properties expose the fields. AddToXmlDoc goes the other way with the same attribute
 * names, so an object built from its output has the same id, channel, IO card, ids, command
 * revision, long address and tag. ModbusRegister is the only derived value.
 */
using System;
using System.Xml;
using CommonDefinitions;

namespace DeviceDriver
{
	/// <summary>
	/// Values are set only by the constructor from the XML element; no member changes them
	/// afterwards.
	/// </summary>
	public class CDeviceDescription
	{
		const string _cstrELEMENT_DEVICES	= "Devices";
		const string _cstrELEMENT_DEVICE	= "Device";

		const string _cstrATTR_ID			= "id";
		const string _cstrATTR_MANUFACTURERID = "manufacturerid";
		const string _cstrATTR_MANUFACTURER = "manufacturer";
		const string _cstrATTR_DEVICEID     = "deviceid";
		const string _cstrATTR_DEVICETYPE   = "devicetype";
		const string _cstrATTR_DEVICE		= "device";
		const string _cstrATTR_NAME			= "name";
		const string _cstrATTR_ADDRESS		= "address";
		const string _cstrATTR_TAG			= "tag";
		const string _cstrATTR_NEWTAG		= "newTag";
		const string _cstrATTR_NEWADDRESS	= "newAddress";
		const string _cstrATTR_CHANNEL = "channel";
		const string _cstrATTR_IOCARD = "iocard";
		const string _cstrATTR_STATE = "state";
		const string _cstrATTR_LONGADDRESS = "longaddress";
		const string _cstrATTR_UNIQUEID = "uniqueid";
		const string _cstrATTR_CMDREV = "commandrevision";

		/// <summary>
		/// The stated range is not enforced during parsing: any int string is kept, and
		/// ModbusRegister is computed from it.
		/// </summary>
		int m_Id = 0;									//1-63
		ushort m_DeviceType = 0;						//HART Device type
		int m_DeviceId = 0;								//16 Bit
		ushort m_Manufacturer = 0;						//16 Bit

		string m_LongTag = "";

		byte m_Channel = 0;								// 0 - 15
		byte m_IOCard = 0;								// 0 -  3

		string m_Status = "";

		string m_LongAddress = "";

		string m_UniqueId = "";

		byte m_CmdRevision = 0;

		/// <summary>
		/// Each attribute is handled on its own, so one bad value does not stop the others from
		/// loading; element must not be null.
		/// </summary>
		public CDeviceDescription(XmlElement element)
		{
			if(element.HasAttribute(_cstrATTR_ID))
			{
				// The empty catch swallows parse and overflow errors and leaves the field at its
				// default of 0, so id="abc" gives Id 0.
				try
				{
					m_Id = Convert.ToInt32(element.Attributes[_cstrATTR_ID].Value, 10);
				}
				catch{}
			}
			
			if(element.HasAttribute(_cstrATTR_MANUFACTURERID))
			{
				try
				{
					// The manufacturer id is parsed as decimal, as AddToXmlDoc writes it.
					m_Manufacturer = Convert.ToUInt16(element.Attributes[_cstrATTR_MANUFACTURERID].Value, 10);
				}
				catch{}
			}

			if(element.HasAttribute(_cstrATTR_DEVICEID))
			{
				try
				{
					// Like manufacturer and device type, the device id is read as decimal.
					m_DeviceId = Convert.ToInt32(element.Attributes[_cstrATTR_DEVICEID].Value, 10);
				}
				catch{}
			}

			if(element.HasAttribute(_cstrATTR_DEVICETYPE))
			{
				try
				{
					// The device type is parsed as decimal, as AddToXmlDoc writes it; values above
					// 65535 overflow and leave it at 0.
					m_DeviceType = Convert.ToUInt16(element.Attributes[_cstrATTR_DEVICETYPE].Value, 10);
				}
				catch{}
			}

			if(element.HasAttribute(_cstrATTR_UNIQUEID))
			{
				// String attributes are taken verbatim, with no trimming or checks.
				m_UniqueId = element.Attributes[_cstrATTR_UNIQUEID].Value;
			}
			if(element.HasAttribute(_cstrATTR_TAG))
			{
				m_LongTag = element.Attributes[_cstrATTR_TAG].Value;
			}
			if(element.HasAttribute(_cstrATTR_CMDREV))
			{
				try
				{
					// Byte fields accept only 0 to 255; "300" overflows and the field stays 0.
					m_CmdRevision = Convert.ToByte(element.Attributes[_cstrATTR_CMDREV].Value, 10);
				}
				catch{}
			}

			if(element.HasAttribute(_cstrATTR_CHANNEL))
			{
				try
				{
					m_Channel = Convert.ToByte(element.Attributes[_cstrATTR_CHANNEL].Value, 10);
				}
				catch{}
			}

			if(element.HasAttribute(_cstrATTR_IOCARD))
			{
				try
				{
					m_IOCard = Convert.ToByte(element.Attributes[_cstrATTR_IOCARD].Value, 10);
				}
				catch{}
			}

			if(element.HasAttribute(_cstrATTR_STATE))
			{
				m_Status = element.Attributes[_cstrATTR_STATE].Value;
			}

			if(element.HasAttribute(_cstrATTR_LONGADDRESS))
			{
				m_LongAddress = element.Attributes[_cstrATTR_LONGADDRESS].Value;
			}
		}


		public int Id
		{
			get { return m_Id; }
		}

		public ushort DeviceType
		{
			get { return m_DeviceType; }
		}

		public ushort Manufacturer
		{
			get { return m_Manufacturer; }
		}

		public string LongTag
		{
			get { return m_LongTag; }
		}

		public byte Channel
		{
			get { return m_Channel; }
		}

		public byte IOCard
		{
			get { return m_IOCard; }
		}

		public string Status
		{
			get { return m_Status; }
		}

		public string LongAddress
		{
			get { return m_LongAddress; }
		}

		public int DeviceId
		{
			get { return m_DeviceId; }
		}

		public string UniqueId
		{
			get { return m_UniqueId; }
		}

		public byte CmdRevision
		{
			get { return m_CmdRevision; }
		}

		public int ModbusRegister
		{
			// Each device takes a block of 12 registers, starting at 30013 for Id 1; Id 3 gives
			// 30013 + 12*2 = 30037, and Id 0 gives 30001.
			get { return 30013 + (12 * (m_Id - 1)); }
		}
		
		/// <summary>
		/// Appends a new "Device" element under pelement. Manufacturer and device type are written
		/// in decimal, as the constructor reads them.
		/// </summary>
		public void AddToXmlDoc(XmlDocument xmldoc, XmlElement pelement)
		{
			System.Xml.XmlElement element = null;

			// The element is created through xmldoc so that it belongs to that document; pelement
			// must be in the same document for AppendChild to accept it.
			element = xmldoc.CreateElement(_cstrELEMENT_DEVICE);

			element.SetAttribute(_cstrATTR_ID, m_Id.ToString());
			element.SetAttribute(_cstrATTR_CHANNEL, m_Channel.ToString());
			element.SetAttribute(_cstrATTR_IOCARD, m_IOCard.ToString());

			element.SetAttribute(_cstrATTR_MANUFACTURERID, m_Manufacturer.ToString());
			element.SetAttribute(_cstrATTR_DEVICEID, m_DeviceId.ToString());
			element.SetAttribute(_cstrATTR_DEVICETYPE, m_DeviceType.ToString());
			// Empty strings are still written, as attributes with empty values, and the
			// constructor reads them back as empty strings.
			element.SetAttribute(_cstrATTR_UNIQUEID, m_UniqueId);
			element.SetAttribute(_cstrATTR_CMDREV, m_CmdRevision.ToString());

			element.SetAttribute(_cstrATTR_LONGADDRESS, m_LongAddress);
			element.SetAttribute(_cstrATTR_TAG, m_LongTag);

			// Every call appends a new element, so calling twice leaves two identical Device
			// children.
			pelement.AppendChild(element);
		}
	}
}
