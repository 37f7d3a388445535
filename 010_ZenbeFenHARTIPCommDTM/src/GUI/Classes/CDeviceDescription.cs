/*
 * Holds one device entry read from a Device XML element and writes it back as a Device child of a
 * given parent. The constructor reads each known attribute if present. Numbers that fail to parse
 * leave the default 0, and missing text attributes stay empty. AddToXmlDoc always writes all seven
 * attributes, so a missing attribute comes back with its default value.
 */
using System;
using System.Xml;
using System.Windows.Forms;


namespace ZenbeFen.HARTIPCommDTM.GUI.Classes
{
	public class CDeviceDescription
	{
		#region Private Members
		const string	CELEMENT_DEVICES	= "Devices";
		const string	CELEMENT_DEVICE		= "Device";

		const string CATTR_ID					= "id";
		const string CATTR_SYSTEMTAG			= "systemtag";
		const string CATTR_NAME					= "name";
		const string CATTR_ADDRESS				= "address";
		const string CATTR_TAG					= "tag";
		const string CATTR_UDP_ADDRESS          = "udp_address";
		const string CATTR_UDP_PORT				= "udp_port";

    
		/// <summary>
		/// Id, device name and system tag are set only by the constructor; the other fields also
		/// have public setters.
		/// </summary>
		private int m_Id			= 0;	
		private string m_DeviceName ="";
		private string m_Tag		="";
		private byte m_Address		= 0;
		private string m_UdpAddress		= "";	
		private int m_UdpPort		= 0;
		private string m_SystemTag		= "";


		#endregion

		#region Properties
		public int Id
		{
			get { return m_Id; }
		}		
		
		public string UdpAddress
		{
			get { return m_UdpAddress;  }
			set { m_UdpAddress = value; }
		}

		public string DeviceName
		{
			get { return m_DeviceName; }
		}
		
		public int UdpPort
		{
			get { return m_UdpPort;  }
			set { m_UdpPort = value; }
		}

		public string Tag
		{
			get { return m_Tag;  }
			set { m_Tag = value; }
		}
		
		public byte Address
		{
			get { return m_Address;  }
			set { m_Address = value; }
		}

		public string SystemTag
		{
			get { return m_SystemTag; }
		}
		#endregion

		#region CDeviceDescription
		/// <summary>
		/// Each attribute is read on its own, so one bad value does not stop the rest; for example,
		/// id="12" with udp_port="abc" gives Id 12 and UdpPort 0.
		/// </summary>
		public CDeviceDescription (XmlElement element)
		{
			// Retrieve id
			if (element.HasAttribute(CATTR_ID))
			{
                try
                {
                    m_Id = Convert.ToInt32(element.Attributes[CATTR_ID].Value, 10);
                }
                catch
                {
                }
			}

			// Retrieve address
			if (element.HasAttribute(CATTR_ADDRESS))
			{
                try
                {
                    // Convert.ToByte limits the address to 0 to 255; "256" throws and leaves 0.
                    m_Address = Convert.ToByte(element.Attributes[CATTR_ADDRESS].Value, 10);
                }
                catch
                {
                }
			}

			
			if (element.HasAttribute(CATTR_UDP_ADDRESS))
			{				
				m_UdpAddress = element.Attributes[CATTR_UDP_ADDRESS].Value;
			}
			
			// Retrieve device name
			if (element.HasAttribute(CATTR_NAME))
			{				
				m_DeviceName = element.Attributes[CATTR_NAME].Value;
			}

			// Retrieve device tag
			if (element.HasAttribute(CATTR_TAG))
			{				
				m_Tag = element.Attributes[CATTR_TAG].Value;
			}

			// Retrieve port number
			if (element.HasAttribute(CATTR_UDP_PORT))
			{				
                try
                {
                    m_UdpPort = Convert.ToInt32(element.Attributes[CATTR_UDP_PORT].Value, 10);
                }
                catch
                {
                }
			}

			// Retrieve SystemTag
			if (element.HasAttribute(CATTR_SYSTEMTAG))
			{
				m_SystemTag = element.Attributes[CATTR_SYSTEMTAG].Value;
			}
		}
		#endregion

		#region Serialization
		/// <summary>
		/// The element is created through xmldoc, which must also own pelement for AppendChild to
		/// accept it; the new element is returned to the caller.
		/// </summary>
		public XmlElement AddToXmlDoc (XmlDocument xmldoc, XmlElement pelement)
		{
			XmlElement element;

			// Add info element
			element = xmldoc.CreateElement (CELEMENT_DEVICE);
			element.SetAttribute (CATTR_ID, m_Id.ToString() );
			element.SetAttribute (CATTR_ADDRESS, m_Address.ToString() );
			element.SetAttribute (CATTR_UDP_ADDRESS, m_UdpAddress);			
			element.SetAttribute (CATTR_NAME, m_DeviceName);
			element.SetAttribute (CATTR_UDP_PORT, m_UdpPort.ToString() );
			element.SetAttribute (CATTR_TAG, m_Tag);
			element.SetAttribute (CATTR_SYSTEMTAG, m_SystemTag);
			pelement.AppendChild (element);
			
			return element;		
		}		
		#endregion		
	}
}
