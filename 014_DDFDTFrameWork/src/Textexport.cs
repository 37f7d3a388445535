/*
 * Writes a text dump of a browsed menu tree to a file and reports progress through the DTM
 * module's events. The expected order is BeginBrowsing, FoundRootMenus, nested EnterMenu,
 * FoundVariable and ExitMenu calls, then EndBrowsing, with Release closing the file last. The
 * indentation prefix is the state shared between calls: EnterMenu deepens it and ExitMenu restores
 * the parent level.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using CWGenericBase;
using DDFDTFrameWork;

namespace DDFDTFrameWork
{
    [ComVisible(false)]
    public class TextExport : CWGenericBase.IBrowseModuleEvents
    {
        private StreamWriter _streamWriter = null;
        private int _nRootMenus = 0;
        private int _nMenusDone = 0;
        private int _iCurrentLevel = 0;
        private string _strPrefix = "";
        private CWGenericBase.CWBaseDTM _DTMModule;

        public TextExport(string strFileName, CWGenericBase.CWBaseDTM DTMModule)
        {
            // CreateText replaces any existing file, and the writer stays open until Release.
            _streamWriter = File.CreateText(strFileName);
            _DTMModule = DTMModule;
        }
        public void Release()
        {
            _streamWriter.Close();
            _streamWriter = null;
        }

        public void BeginBrowsing()
        {
            _DTMModule.Events.OnProgress("Export ...", 0, true);
        }

        public void FoundRootMenus(string[] strRootMenus)
        {
            // Only the count is kept, as the divisor for progress in ExitMenu, so it must be
            // nonzero before a level-0 menu exits.
            _nRootMenus = strRootMenus.Length;
        }
        public void FoundVariable(string strVarId, string strVarLabel, string strVarDescription, string strValue, string strUnit)
        {
            _streamWriter.WriteLine(_strPrefix + strVarLabel + ": " + strValue + " " + strUnit);
        }
        public void EnterMenu(string strMenuId, string strMenuName, int iLevel)
        {
            // The header uses the enclosing prefix, and items inside then get two spaces per
            // level, e.g. four at level 2.
            _streamWriter.WriteLine(_strPrefix + "--- " + strMenuName + "---");
            _strPrefix = "";
            for (int iCount = 0; iCount < iLevel; iCount++)
            {
                _strPrefix += "  ";
            }
            _iCurrentLevel = iLevel;
        }
        public void FoundMethod(string strMethodId, string strMethodLabel, string strMethodDescription)
        {
        }
        public void ExitMenu(string strMenuId, string strMenuName, int iLevel)
        {
            _strPrefix = "";
            for (int iCount = 0; iCount < iLevel-1; iCount++)
            {
                _strPrefix += "  ";
            }
            _streamWriter.WriteLine("  ");
            _iCurrentLevel = iLevel-1;
            if (iLevel == 0)
            {
                _nMenusDone++;
                // Integer percentage: after 3 of 4 root menus, 300 / 4 gives 75.
                _DTMModule.Events.OnProgress("Export ...",
                                                       Convert.ToInt16((_nMenusDone * 100) / _nRootMenus), true);
            }
        }
        public void EndBrowsing()
        {
            _DTMModule.Events.OnProgress("Export ...", 100, false);
        }
    }
}
