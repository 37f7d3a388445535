/*
 * Holds one attribute id and the latest value delivered for it. Typed getters each try a single
 * interface cast on that value and fall back to a default when the value is null or of another
 * type. SetValue stores the value and reports whether it was the first one, after which Done stays
 * true.
 */
using Types;
using System.Runtime.InteropServices;

namespace DDFDTFrameWork
{
	#region CParameterObserverHelper
	[ComVisible(false)]
	internal class CParameterObserverHelper
	{
		#region Privat variables
		/// <summary>
		/// Null until SetValue runs, so every getter returns its fallback until then.
		/// </summary>
		private object	_value	=	null;
		private bool	_bDone	=	false;
		private int		_iAttrId	=	0;
		#endregion

		#region Constructor/Destructor
		public CParameterObserverHelper( int iAttrId )
		{
			_iAttrId = iAttrId;
		}
		#endregion

		#region Public properties
		/// <summary>AttributeID id</summary>
		public int AttrId
		{
			get
			{
				return( _iAttrId );
			}
			set
			{
				_iAttrId = value;
			}
		}

		/// <summary>Value id</summary>
		public object Value
		{
			get
			{
				return( _value );
			}
		}

		/// <summary>true, once a value was set</summary>
		public bool Done
		{
			get
			{
				return( _bDone );
			}
		}

		/// <summary>Device Tag id</summary>
		public string ShortTag
		{
			get
			{
				string strRet = null;
				// Returns null when there is no packed-ASCII value, unlike LongTag, which falls
				// back to an empty string.
				IParamValueStringPackedAscii pvsta = _value as IParamValueStringPackedAscii;
				if( null != pvsta )
				{
					strRet = pvsta.GetValueString ();
				}
				return( strRet );
			}
		}

		/// <summary>device short address id</summary>
		public int ShortAddress
		{
			get
			{
				// GetValue here feeds a byte in ByteValue, so real values are 0 to 255 and -1
				// marks a missing value.
				int iRet = -1;
				IAttrValueUnsignedInteger1 iau1 = _value as IAttrValueUnsignedInteger1;
				if( null != iau1 )
				{
					iRet = iau1.GetValue ();
				}
				return( iRet );
			}
		}

		/// <summary>Device Tag id</summary>
		public string LongTag
		{
			get
			{
				string strRet = string.Empty;
				IParamValueStringAscii psta = _value as IParamValueStringAscii;
				if( null != psta )
				{
					strRet = psta.GetValueString ();
				}
				return( strRet );
			}
		}

		/// <summary>Device type id</summary>
		public int DeviceType
		{
			get
			{
				int iRet = -1;
				IAttrValueUnsignedInteger2 iau2 = _value as IAttrValueUnsignedInteger2;
				if( null != iau2 )
				{
					iRet = iau2.GetValue ();
				}
				return( iRet );
			}
		}

		/// <summary>device id</summary>
		public uint DeviceId
		{
			get
			{
				// Yields 0 both when no three-byte value is stored and when the stored value is
				// zero.
				uint iRet = 0;
				IAttrValueUnsignedInteger3 iau3 = _value as IAttrValueUnsignedInteger3;
				if( null != iau3 )
				{
					iRet = iau3.GetValue ();
				}
				return( iRet );
			}
		}
	
		/// <summary>
		/// IoCard and Channel both read this same value, so each needs its own helper instance; it
		/// returns 0 when no one-byte value is stored.
		/// </summary>
		private byte ByteValue
		{
			get
			{
				byte btRet = 0;
				IAttrValueUnsignedInteger1 iau1 = _value as IAttrValueUnsignedInteger1;
				if( null != iau1 )
				{
					btRet = iau1.GetValue();
				}
				return( btRet );
			}
		}

		/// <summary>IOCard id</summary>
		public byte IoCard
		{
			get
			{
				return( ByteValue );
			}
		}

		/// <summary>Channel id</summary>
		public byte Channel
		{
			get
			{
				return( ByteValue );
			}
		}


		#endregion
		#region Public
		/// <summary>Set the value</summary>
		/// <param name="value">the parameter value</param>
		/// <returns>yes, if it was the first time</returns>
		public bool SetValue( object value )
		{
			_value = value;
			// For example, the first call returns true and a second returns false, but both
			// overwrite the value.
			bool	bRet = !_bDone;
			_bDone = true;
			return( bRet );
		}

		#endregion
	}
	#endregion
}
