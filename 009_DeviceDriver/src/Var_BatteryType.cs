/*
 * Battery figures are exposed as read-only properties over protected fields, and each derived
 * battery type fills those fields in its constructor. Nothing outside the class hierarchy can
 * change them once an instance exists.
 */
namespace DeviceDriver
{
	public class CBatteryType
	{
		#region c'tors and d'tors

		public CBatteryType()
		{
		}
		
		#endregion

			#region attributes

		/// <summary>
		/// Protected so derived constructors can assign them; a plain CBatteryType keeps all five
		/// at 0.
		/// </summary>
		protected float _fMaxCapacity;
		protected float _fMinCapacity;
		protected float _fIndicationLevelAt25C;
		protected float _fCutOffVoltage;
		protected float _fNominalCurrent;
		#endregion 

		#region properties
		public float MaxCapacity
		{
			get
			{
				return _fMaxCapacity;
			}
		}

		public float MinCapacity
		{
			get
			{
				return _fMinCapacity;
			}
		}

		public float IndicationLevelAt25C
		{
			get
			{
				return _fIndicationLevelAt25C;
			}
		}

		public float CutOffVoltage
		{
			get
			{
				return _fCutOffVoltage;
			}
		}

		public float NominalCurrent
		{
			get
			{
				return _fNominalCurrent;
			}
		}
		#endregion

	}
    public class CBatteryType1 : CBatteryType
    {
        public CBatteryType1()
        {
            // Each field here backs the property of matching name in the base class.
            _fMaxCapacity=19.5f;
            _fMinCapacity=8.0f;
            _fIndicationLevelAt25C=3.1f;
            _fCutOffVoltage=2.65f;
            _fNominalCurrent=1.0f;
        }
    }

    public class CBatteryType2 : CBatteryType
    {
        public CBatteryType2()
        {
            // Same five values as CBatteryType1.
            _fMaxCapacity = 19.5f;
            _fMinCapacity = 8.0f;
            _fIndicationLevelAt25C = 3.1f;
            _fCutOffVoltage = 2.65f;
            _fNominalCurrent = 1.0f;
        }
    }

}
