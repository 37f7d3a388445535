/*
 * Bit-enumeration status byte that also stamps the status timestamp variable with the current
 * local time of day each time bytes are written into it while it is not constant. The stamp is
 * written only when that variable is found as a CAttrVarValueTimeValue4.
 */
namespace DeviceDriver
{
    using System;
    using Types;

    public class CAttrVarValueBitEnum1DeviceSpecificStatus0 : CAttrVarValueBitEnum1
    {
        public CAttrVarValueBitEnum1DeviceSpecificStatus0(byte Value)
            : base(Value)
        {
        }

        public CAttrVarValueBitEnum1DeviceSpecificStatus0(CAttrVarValueBitEnum1DeviceSpecificStatus0 src)
            : base(src)
        {
        }

        public override CAttr Copy()
        {
            CAttr attrNew = new CAttrVarValueBitEnum1DeviceSpecificStatus0(this);
            return attrNew;
        }

        public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
        {
            bool bRet = base.SetValueBytes(bytes, ref iStartIndex);

            // Runs after the base has taken the bytes, whatever result the base returned. Example:
            // at 01:00:05 the stored value is 3605 seconds times 32000, which is 115,360,000.
            if (!Constant)
            {
                CAttrVarValueTimeValue4 Time = DataBase.GetAttrVarValue(OnOffline, DataBase.GetTLOId(enumTLO.var_timestamp_of_status, new int[0])) as CAttrVarValueTimeValue4;
                if (Time != null)
                {
                    DateTime Now = DateTime.Now;
                    Int64 value = (((((long)Now.Hour * 60) + Now.Minute) * 60) + Now.Second)
                        * 32000;

                    Time.SetValue(value);
                }
            }

            return bRet;
        }
    }
}
