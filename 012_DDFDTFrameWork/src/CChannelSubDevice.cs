/*
 * Holds the identity of one device found on a channel: its channel, IO card, long address bytes
 * and long tag. These are set once in the constructor and exposed through read-only properties.
 */
using System;
using System.Configuration.Install;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using CWGenericBase;
using CWBaseDefinitions;

namespace DDFDTFrameWork
{
	[System.Runtime.InteropServices.ComVisible(false)]	
	public class CChannelSubDevice : IDisposable
	{
		int m_Disposed = 0;

		private byte m_IOCard = 0;
		private byte m_Channel = 0;
		private byte[] m_LongAddress = null;
		private string m_LongTag = "";

		internal CChannelSubDevice(
			byte channel,
			byte iocard,
			byte[] longaddress,
			string longtag )
		{
			m_Channel = channel;
			m_IOCard = iocard;
			// The array is kept by reference, so later changes to the caller's array show through
			// LongAddress.
			m_LongAddress = longaddress;
			m_LongTag = longtag;
		}

		// Destructor
		~CChannelSubDevice()
		{
			Dispose(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		public void Dispose()
		{
			if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				if (Dispose(true))
				{
					// Take yourself off the Finalization queue 
					// to prevent finalization code for this object
					// from executing a second time.
					GC.SuppressFinalize(this);
				}
			}
		}

		protected virtual bool Dispose( bool disposing )
		{
			bool _retDispose = false;
			if( disposing )
			{
				_retDispose = true;
			}
			else
			{
				_retDispose = true;
			}

			if (_retDispose)
			{
				// Only the long address is released; after Dispose, LongAddress returns null while
				// the other properties keep their values.
				m_LongAddress = null;
			}
			return _retDispose;
		}
        
        public byte IOCard { get { return m_IOCard; } }
        public byte Channel { get { return m_Channel; } }
        public byte[] LongAddress { get { return m_LongAddress; } }
        public string LongTag { get { return m_LongTag; } }

	}
}
