/*
 * Holds the description of one device, read from the attributes of an XML element, and can write
 * it back as a new Device element under a given parent. The constructor copies each recognised
 * attribute that is present. Text attributes are copied verbatim, id and device id are parsed as
 * base-10 integers, and address, channel, IO card and preamble are parsed as base-10 bytes. Any
 * parse failure is ignored, so the field keeps its default. Properties expose the values read-only
 * except Address, and DeviceName and ManufacturerName fall back to other fields when empty.
 * AddToXmlDoc writes the fields out under the same attribute names.
 */
using System;
using System.Xml;

namespace VALVABEX
{
	public class CDeviceDescription
	{
		/// <summary>
		/// Element and attribute names shared by the constructor and AddToXmlDoc, so changing one
		/// alters both what is read and what is written.
		/// </summary>
		public const string CELEMENT_DEVICES = "Devices";
		public const string CELEMENT_DEVICE = "Device";
		public const string CATTR_ID = "id";
		public const string CATTR_MANUFACTURERID = "manufacturerid";
		public const string CATTR_MANUFACTURER = "manufacturer";
		public const string CATTR_DEVICEID = "deviceid";
		public const string CATTR_DEVICETYPE = "devicetype";
		public const string CATTR_DEVICE="device";
		public const string CATTR_NAME = "name";
		public const string CATTR_ADDRESS = "address";
		public const string CATTR_TAG = "tag";
		public const string CATTR_NEWTAG = "newTag";
		public const string CATTR_NEWADDRESS = "newAddress";
		public const string CATTR_CHANNEL = "channel";
		public const string CATTR_IOCARD = "iocard";
		public const string CATTR_STATE="state";
		public const string CATTR_LONGADDRESS="longaddress";
		public const string CATTR_UNIQUEID="uniqueid";
		public const string CATTR_CMDREV="commandrevision";
		public const string CATTR_SYSTEMTAG="systemtag";
		public const string CATTR_PREAMBLE="preamble";

		/// <summary>
		/// The state attribute is stored verbatim in Status, and nothing in this class checks it
		/// against these values.
		/// </summary>
		public const string CSTATE_OK="ok";
		public const string CSTATE_NOCOMMUNICATION="nocommunication";
		public const string CSTATE_TRANSIENT="transient";

		/// <summary>
		/// Each field starts at 0 or an empty string and keeps that value when its attribute is
		/// missing or, for numeric fields, fails to parse.
		/// </summary>
		private int m_Id=0;
		private string m_DeviceType="";
		private string m_DeviceName="";
		private string m_Manufacturer="";
		private string m_ManufacturerName="";
		private string m_Tag="";
		private byte m_Address=0;
		private byte m_Channel=0;
		private byte m_IOCard=0;
		private byte m_Preamble=0;
		private string m_Status="";
		private string m_LongAddress="";
		private string m_DtmName="";
		private string m_SystemTag="";
		private int m_DeviceId=0;
		private string m_UniqueId="";
		private string m_CmdRevision="";

        public CDeviceDescription(System.Xml.XmlElement element) 
		{
			if (element.HasAttribute(CATTR_ID)) 
			{
				try
				{
					// Base-10 parse: text such as "12a" or a number beyond the Int32 range throws,
					// and the empty catch leaves m_Id at 0.
					m_Id=System.Convert.ToInt32(element.Attributes[CATTR_ID].Value, 10);
				}
				catch
				{
				}
			}
			if (element.HasAttribute(CATTR_MANUFACTURERID)) 
			{
				m_Manufacturer=element.Attributes[CATTR_MANUFACTURERID].Value;
			}
			if (element.HasAttribute(CATTR_MANUFACTURER)) 
			{
				m_ManufacturerName=element.Attributes[CATTR_MANUFACTURER].Value;
			}
			if (element.HasAttribute(CATTR_DEVICE)) 
			{
				m_DeviceName=element.Attributes[CATTR_DEVICE].Value;
			}
			if (element.HasAttribute(CATTR_DEVICEID)) 
			{
				try
				{
					m_DeviceId=System.Convert.ToInt32(element.Attributes[CATTR_DEVICEID].Value, 10);
				}
				catch
				{
				}
			}
			if (element.HasAttribute(CATTR_DEVICETYPE)) 
			{
				m_DeviceType=element.Attributes[CATTR_DEVICETYPE].Value;
			}
			if (element.HasAttribute(CATTR_UNIQUEID)) 
			{
				m_UniqueId=element.Attributes[CATTR_UNIQUEID].Value;
			}
			if (element.HasAttribute(CATTR_TAG)) 
			{
				m_Tag=element.Attributes[CATTR_TAG].Value;
			}
			if (element.HasAttribute(CATTR_CMDREV)) 
			{
				m_CmdRevision=element.Attributes[CATTR_CMDREV].Value;
			}		
			if (element.HasAttribute(CATTR_ADDRESS)) 
			{
				try
				{
					// Convert.ToByte accepts only 0 to 255, so "300" or "-1" throws and is
					// swallowed, leaving the address at 0. Channel, IO card and preamble below
					// follow the same rule.
					m_Address=System.Convert.ToByte(element.Attributes[CATTR_ADDRESS].Value, 10);
				}
				catch
				{
				}
			}
			if (element.HasAttribute(CATTR_CHANNEL)) 
			{
				try
				{
					m_Channel=System.Convert.ToByte(element.Attributes[CATTR_CHANNEL].Value, 10);
				}
				catch
				{
				}
			}
			if (element.HasAttribute(CATTR_IOCARD)) 
			{
				try
				{
					m_IOCard=System.Convert.ToByte(element.Attributes[CATTR_IOCARD].Value, 10);
				}
				catch
				{
				}
			}
			if (element.HasAttribute(CATTR_PREAMBLE)) 
			{
				try
				{
					m_Preamble=System.Convert.ToByte(element.Attributes[CATTR_PREAMBLE].Value, 10);
				}
				catch
				{
				}
			}
			if (element.HasAttribute(CATTR_STATE)) 
			{
				m_Status=element.Attributes[CATTR_STATE].Value;
			}
			if (element.HasAttribute(CATTR_LONGADDRESS)) 
			{
				m_LongAddress=element.Attributes[CATTR_LONGADDRESS].Value;
			}
			// The name attribute is read only when a system tag is present, which matches
			// AddToXmlDoc writing name only alongside a non-empty system tag.
			if (element.HasAttribute(CATTR_SYSTEMTAG))
			{
				m_SystemTag=element.Attributes[CATTR_SYSTEMTAG].Value;
				if (element.HasAttribute(CATTR_NAME))
				{
					m_DtmName=element.Attributes[CATTR_NAME].Value;
				}
			}

		}
		
		public int Id 
		{
			get 
			{
				return m_Id;
			}
		}

		public string DeviceType 
		{
			get 
			{
				return m_DeviceType;
			}
		}

		/// <summary>
		/// Falls back to the device type when the device attribute is missing or empty, so
		/// devicetype="X" with no device attribute yields "X".
		/// </summary>
		public string DeviceName 
		{
			get 
			{
				if (m_DeviceName.Equals(String.Empty))
					return m_DeviceType;
				else
					return m_DeviceName;
			}
		}

		public string Manufacturer 
		{
			get 
			{
				return m_Manufacturer;
			}
		}

		/// <summary>
		/// Falls back to the manufacturer id text when the manufacturer attribute is missing or
		/// empty.
		/// </summary>
		public string ManufacturerName 
		{
			get 
			{
				if (m_ManufacturerName.Equals(String.Empty))
					return m_Manufacturer;
				else
					return m_ManufacturerName;
			}
		}
		
		public string Tag 
		{
			get 
			{
				return m_Tag;
			}
		}

		public byte Channel 
		{
			get 
			{
				return m_Channel;
			}
		}

		public byte IOCard 
		{
			get 
			{
				return m_IOCard;
			}
		}

		public byte Preamble 
		{
			get 
			{
				return m_Preamble;
			}
		} 
		
		/// <summary>
		/// Address is one of only two values that can change after construction; the other is the
		/// tag, through SetTag.
		/// </summary>
		public byte Address
		{
			get 
			{
				return m_Address;
			}
			set 
			{
				m_Address = value;
			}
		}

		public string Status 
		{
			get 
			{
				return m_Status;
			}
		}

		public string LongAddress 
		{
			get 
			{
				return m_LongAddress;
			}
		}

		public int DeviceId
		{
			get 
			{
				return m_DeviceId;
			}
		}

		public string UniqueId
		{
			get 
			{
				return m_UniqueId;
			}
		}
		
		public string CmdRevision
		{
			get 
			{
				return m_CmdRevision;
			}
		}

		/// <summary>
		/// Derived from Id in steps of 12. Id 1 gives 30013, Id 3 gives 30013 + 24 = 30037, and the
		/// default Id 0 gives 30001.
		/// </summary>
		public int ModbusRegister
		{
			get 
			{
				int reg = 30013 + 12*(m_Id-1);
				return reg;
			}
		}

		public string DTMName 
		{
			get 
			{
				return m_DtmName;
			}
		}

		public string SystemTag
		{
			get 
			{
				return m_SystemTag;
			}
		}

		/// <summary>
		/// Writes the raw fields rather than the fallback properties, so a missing device or
		/// manufacturer attribute is written back as an empty string. xmldoc must be the document
		/// that owns pelement, because AppendChild rejects a node created by another document.
		/// Returns the appended element.
		/// </summary>
		public XmlElement AddToXmlDoc(XmlDocument xmldoc, XmlElement pelement)
		{
			XmlElement element=null;
		    element=xmldoc.CreateElement(CELEMENT_DEVICE);
		    element.SetAttribute(CATTR_ID, m_Id.ToString());
		    element.SetAttribute(CATTR_ADDRESS, m_Address.ToString());
			element.SetAttribute(CATTR_CHANNEL, m_Channel.ToString());
			element.SetAttribute(CATTR_IOCARD, m_IOCard.ToString());
			element.SetAttribute(CATTR_PREAMBLE, m_Preamble.ToString());
			element.SetAttribute(CATTR_MANUFACTURERID, m_Manufacturer);
			element.SetAttribute(CATTR_MANUFACTURER, m_ManufacturerName);
			element.SetAttribute(CATTR_DEVICEID, m_DeviceId.ToString());
			element.SetAttribute(CATTR_DEVICETYPE, m_DeviceType);
			element.SetAttribute(CATTR_DEVICE, m_DeviceName);
			element.SetAttribute(CATTR_UNIQUEID, m_UniqueId);
			element.SetAttribute(CATTR_CMDREV, m_CmdRevision);
			element.SetAttribute(CATTR_LONGADDRESS, m_LongAddress);
			element.SetAttribute(CATTR_TAG, m_Tag);
			// With an empty system tag, neither systemtag nor name is written, so the DTM name
			// only round-trips together with a system tag.
			if (!m_SystemTag.Equals(String.Empty))
			{
				element.SetAttribute(CATTR_SYSTEMTAG, m_SystemTag);
				element.SetAttribute(CATTR_NAME, m_DtmName);
			}

			pelement.AppendChild(element);
			return element;
		}

		public void SetTag(string tag)
		{
			m_Tag=tag;		
		}

	}
}
