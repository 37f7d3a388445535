extern alias module;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CWGuiControls;
using Jigfdt.Fdt100;
using Xunit;
using ZenbeFen.GenericUI;

namespace Tests
{
    /// <summary>014's functions as the frame stand-in offers and opens them.</summary>
    public class ModuleAddressTests
    {
        [Fact]
        public void FunctionListOffersTheParameterAndAddressFunctionsOnTheGenericPage()
        {
            var frame = new FdtFrame.Frame(new List<string>().Add);
            IDtm dtm = frame.Open(typeof(module::DDFDTFrameWork.DDFDTFrameWorkMain).Assembly.Location, "DDFDTFrameWork.DDFDTFrameWorkMain", "MOD-3", null);
            string functions = dtm.GetFunctions("");
            Assert.Matches("functionId=\"34\" label=\"Set Device Addresses\"", functions);
            string progId = Regex.Match(functions, "functionId=\"4\"[^>]*progId=\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(typeof(CGenericUserControl), GUIContainer.FindClass(progId, dtm.GetType().Assembly));
            dtm.ReleaseDtm();
        }
    }
}
