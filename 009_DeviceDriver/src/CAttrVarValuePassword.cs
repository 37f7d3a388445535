namespace DeviceDriver
{
	/// <summary>A text that is a password: kept for the session only, never stored with the project data.</summary>
	public class CAttrVarValuePassword : CAttrVarValueAsciiString
	{
		public CAttrVarValuePassword(string value, int iLength) : base(value, iLength)
		{
			SetNonPersistent();
		}

		public CAttrVarValuePassword(CAttrVarValuePassword src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValuePassword(this); }
	}
}
