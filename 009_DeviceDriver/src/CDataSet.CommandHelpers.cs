using System;
 
namespace DeviceDriver
{
	public partial class CDataSet : CDataSetBase
	{
		/////////////////////////////////////////////////////////////////////
		/// handle indexed variables
		/////////////////////////////////////////////////////////////////////
		private void AddIndexedCmds(UInt16 index, CTLOvariable var)
		{
			// Read Command
			CAttrVarHandling varHandlingAttr = var.GetAttr((short)DeviceDriverAccess.Functions.eAttrVariable.Handling) as CAttrVarHandling;
			// The read command is added unless the handling attribute is constant and has bit 1
			// clear; a missing attribute always gets both commands.
			if(varHandlingAttr == null || ((int)varHandlingAttr.GetValue() & 1) != 0 || !varHandlingAttr.Constant)
			{
				AddCmd(new CCmdIndexed(_cusIdxCmdRead, index, null, new CTLOvariable[] {var}, _cCmd172RspCodes));
			}

			// Write Command
			if(varHandlingAttr == null || ((int)varHandlingAttr.GetValue() & 2) != 0 || !varHandlingAttr.Constant)
			{
				// The same variable is both request and response, so a write also reads the stored
				// value back.
				AddCmd(new CCmdIndexed(_cusIdxCmdWrite, index, new CTLOvariable[] {var}, new CTLOvariable[] {var}, _cCmd173RspCodes));
			}
		}

		private void AddIndexedCmds(UInt16 index, enumTLO etlo)
		{
			// The cast yields null when the TLO is not a variable, and that TLO is then skipped
			// without commands.
			CTLOvariable var = GetTlo(etlo) as CTLOvariable; // to handle both situations: full or only documentation
			if(var != null)
			{
				AddIndexedCmds(index, var);
			}
		}

		private void AddReadCmd(CCmd cmd, enumTLO etlo, params int[] index)
		{
			// Throws if the attribute lookup returns null; the TLO and index must exist in the
			// data set.
			CAttrVarValue attr = GetAttrVarValue(etlo, index);
			attr.AddReadCmd(cmd);
		}

		private void AddWriteCmd(CCmd cmd, enumTLO etlo, params int[] index)
		{
			CAttrVarValue attr = GetAttrVarValue(etlo, index);
			attr.AddWriteCmd(cmd);
		}

		/////////////////////////////////////////////////////////////////////
		/// more variable handling
		/////////////////////////////////////////////////////////////////////
		private void AddFormat(CTLOvariable variable, string format)
		{
			// The same format string drives both display and editing, so shown and edited values
			// stay consistent.
			variable.SetDisplayFormat(new CAttrVarDisplayFormat(format));
			variable.SetEditFormat(new CAttrVarEditFormat(format));
		}

		/////////////////////////////////////////////////////////////////////
		// without code below the FDT default variable protocol would be used
		/////////////////////////////////////////////////////////////////////
		private void FixNotJoinedResponse(ref bool bRun, ref bool bSucc, ref byte byRspCode, ref string sResponseCodeMessage)
		{
			// These two response codes are treated as success, so the user sees no error dialog.
			if(byRspCode == _crc2InvalidSelection.ResponseCode || byRspCode == _crc16AccRestr.ResponseCode)
			{
				// The command engine runs online: the count the page observes is the online one.
				CAttrVarValue attr = GetAttrVarValue(enumTLO.var_total_number_of_neighbors);
				attr = attr.DataBase.GetAttrVarValue(Types.eOnOfflineIdx.online, attr.TloId);
				int iStartIdx = 0;
				// A single zero byte is written from offset 0; iStartIdx is advanced by the call,
				// so it must be a local.
				attr.SetValueBytes(new Byte[1], ref iStartIdx); // sets value to NULL
				byRspCode = 0;
				bSucc = true;
				// A null message suppresses the message box, so the user need not confirm with OK.
				sResponseCodeMessage = null; // no message box button <OK> needed!
			}
		}
	}
}
