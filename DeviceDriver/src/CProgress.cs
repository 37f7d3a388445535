using SDKTYPELIBLib;

namespace DeviceDriver
{
	/// <summary>
	/// class for calling the progress bar
	/// </summary>
	public class CProgress
	{
		private CDataBase	_db = null;
        
        private	string		_sProgressText = string.Empty;

		private int			_iProgressPercentBottom = 0;
		private int			_iProgressPercentTop = 0;
	    private int			_iProgressCounter = 0;
	    private int			_iProgressCounterSteps = 0;
	    
        private	string		_sProgressLastText = null;

        internal const int  _ciPercent = 100;

        private short       _shProgressLastValue = _ciPercent;

		/// <summary>
		/// initalize the object
		/// </summary>
		/// <param name="dataBase">the database</param>
		public CProgress( CDataBase dataBase )
		{
			_db = dataBase;
		}


		/// <summary>
		/// start displaying the progress bar
		/// </summary>
		/// <param name="sText">text to write, language specific</param>
		public void Start( string sText )
		{
            // Start keeps the earlier range's top and steps; callers normally follow with
            // RangeStart.
            _iProgressPercentBottom = 1;
            _sProgressText = sText;
            ProgressCall(false);
		}


		/// <summary>
		/// set the progress bar to a fixed percentage
		/// </summary>
		public void Set( int iPercent )
		{
			_iProgressPercentBottom = iPercent;
			_iProgressPercentTop = iPercent;
	 		_iProgressCounterSteps = 0;
			_iProgressCounter = 0;
            ProgressCall(false);
		}


		/// <summary>
		/// starts a new percentage range
        /// on different counter range values and counter steps
		/// </summary>
		/// <param name="iBottom">start value</param>
		/// <param name="iTop">end value</param>
		/// <param name="iSteps">number of steps</param>
		public void RangeStart( int iBottom, int iTop, int iSteps )
		{
			_iProgressPercentBottom = iBottom;
			_iProgressPercentTop = iTop;
		 	_iProgressCounterSteps = iSteps;
			_iProgressCounter = 0;
            ProgressCall(false);
		}


		/// <summary>
		/// starts a new percentage range
		/// </summary>
		/// <param name="iSteps">number of steps</param>
		public void RangeStart( int iSteps )
		{
			RangeStart( 0, _ciPercent, iSteps );
		}


		/// <summary>
		/// starts a new percentage range on the same counter range value
		/// </summary>
		/// <param name="iTop">end value</param>
		/// <param name="iSteps">number of steps</param>
		public void RangeStart( int iTop, int iSteps )
		{
			_iProgressPercentTop = iTop;
		 	_iProgressCounterSteps = iSteps;
			_iProgressCounter = 0;
            ProgressCall(false);
		}


		/// <summary>
		/// set the current position of the counter
		/// </summary>
		/// <param name="iCounter">position</param>
		public void RangePosition( int iCounter )
		{
			_iProgressCounter = iCounter;
			
		    if ( _iProgressCounter > _iProgressCounterSteps )
			{
				_iProgressCounter = _iProgressCounterSteps;
			}
            
			ProgressCall(false);
		}


		/// <summary>
		/// increase the current position of the counter
		/// </summary>
		public void RangeStep()
		{
		    // The counter is capped at the step count, so extra steps keep the bar at the top of
		    // the range.
		    if ( (++_iProgressCounter) > _iProgressCounterSteps )
			{
				_iProgressCounter = _iProgressCounterSteps;
			}
			ProgressCall(false);
		}


		/// <summary>
		/// stop displaying the progress bar
		/// </summary>
		public void Stop()
		{
			// Bottom becomes 101. That is outside 0..100, so the bar is hidden instead of being
			// shown at 100.
			_iProgressPercentBottom = _ciPercent;
			_iProgressPercentTop = 0;
			_iProgressPercentBottom++;			// setting the position a litle bit behind the end will stop the displaying
			ProgressCall(false);
		}


        /// <summary>
		/// Recall the progress bar callback. 
		/// </summary>
        public void ProgressRecall()
        {
            ProgressCall(true);
        }


		/// <summary>
		/// calls the milestone progress function with the calculated percentage value
		/// </summary>
        /// <param name="bForce">update even if text and value are unchanged</param>
		private void ProgressCall(bool bForce)
		{
			// The usable span leaves one percent off the top. For bottom 0 and top 100, 5 of 10
			// steps gives 50*99/100 = 49.
			int iPercentMax = (_iProgressPercentTop - _iProgressPercentBottom) - 1;
			int iPercent = 0;
	
            if ( (iPercentMax > 0) && (_iProgressCounter > 0) )
            {
                if ( _iProgressCounterSteps > 0 )
                {
                    iPercent = (_ciPercent * _iProgressCounter) / _iProgressCounterSteps;
                    iPercent = (iPercent * iPercentMax) / _ciPercent;     // change relation to new percent value range
                }
            }
			int iPercentValue = _iProgressPercentBottom + iPercent;
			// 101 means hidden. Any value outside 0..100 is sent as 0 with visible false.
			short shValue = _ciPercent + 1;							// not allowed value by default

            if ( iPercentValue >= 0 && iPercentValue <= _ciPercent )
            {
                shValue = (short)iPercentValue;
            }
			CDataBase db = _db;

            if ( db != null && db.SDKManager != null )
            {

                // Updates go out only when the text or value change, which avoids repeated UI
                // calls; ProgressRecall forces one.
                if ( _sProgressLastText != _sProgressText || _shProgressLastValue != shValue || bForce )
                {
                    _sProgressLastText = _sProgressText;
                    _shProgressLastValue = shValue;

                    bool bVisible = ( shValue >= 0 &&  shValue <= _ciPercent );

                    if (!bVisible)
                    {
                        shValue = 0;
                    }

                    (db.SDKManager as ISDKUserInteraction).ProgressBar( db.ModuleID,
                                               CAttrVarLabel.LangText(_sProgressText, db.LanguageId),
											   shValue,
                                               bVisible );
                }
            }

		}
	}	
}
