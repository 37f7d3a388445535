/*
 * Tests the generic UI framework's configuration and value helpers without a device or frame.
 * FrameworkConfigurationTests load the static CConfiguration from the folder the framework
 * assembly came from, then read its typed items through the navigator, the parameter-row
 * configuration and the control factory's init strings. A separate test runs the parser with the
 * shipped schema over a hand-written file. FrameworkValueTests check CVariableRanges interval
 * checks on numbers and on dates parsed by TimeHelper, and how CCommonUsed.VarEquals compares
 * boxed numbers, nulls and arrays. Each test that reads configuration calls Navigator first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Schema;
using SDKTYPELIBLib;
using Xunit;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.WinForms.Configuration;

namespace Tests
{
    public class FrameworkConfigurationTests
    {
        // The configuration is loaded once per process, from the UIConfiguration.xml shipped beside the framework.
        internal static string ShippedFolder()
        {
            // CodeBase, not Location: the test host runs shadow copies of the assemblies.
            return Path.GetDirectoryName(new Uri(typeof(CConfiguration).Assembly.CodeBase).LocalPath);
        }

        /// <summary>
        /// Initializes the configuration from the shipped folder and returns its navigator; the
        /// WinForms tests call it too, so a row is styled from the shipped file whatever order the
        /// tests run in.
        /// </summary>
        internal static CConfigurationNavigator Navigator()
        {
            CConfiguration.Initialize(ShippedFolder());
            return CConfiguration.Navigator;
        }

        [Fact]
        public void ShippedConfigurationGivesTypedColourFontIntBoolAndControlItems()
        {
            CConfigurationNavigator nav = Navigator();

            // Colours are compared by ARGB value, because Color equality also takes into account
            // whether a colour is named or was built from components.
            Assert.Equal(ColorTranslator.FromHtml("#4A7EBB").ToArgb(), nav._Header._MenuElementParameter.BorderColor.Value.Value.ToArgb());
            Font font = nav._Common.DefaultFont.Value.Value;
            Assert.Equal(8.25f, font.SizeInPoints);
            Assert.Equal(FontStyle.Regular, font.Style);
            // Typed value items carry their TypeCode beside the value, so the test checks both
            // that the file's type was read as Int32 and that the number is 300.
            Assert.Equal(TypeCode.Int32, nav._View._Display.MenuElementEditorMaxWidth.Value.TypeCode);
            Assert.Equal(300, nav._View._Display.MenuElementEditorMaxWidth.Value.Value);
            Assert.Equal(TypeCode.Boolean, nav._Common.EddMenuStyleAttributeSupported.Value.TypeCode);
            Assert.Equal(true, nav._Common.EddMenuStyleAttributeSupported.Value.Value);
            Assert.IsType<CControlItem>(nav._Footer.Control.Value);
            Assert.IsType<CControlItem>(nav._View.Control.Value);

            // The configuration styles the parameter rows: edit mode type and border from the file.
            CDeviceParameterConfiguration rows = CDeviceParameterConfiguration.GetMenuElementParameterConfiguration();
            Assert.Equal(ZenbeFen.GenericUI.Framework.Controls.enumDeviceParameterEditModeType.DirectModeA, rows.EditModeType);
            Assert.Equal(1, rows.BorderSize);
        }

        [Fact]
        public void FactoryBuildsInitStringsAndCreatesNothingForAnUnloadableClass()
        {
            // Called only to initialize the configuration before the factory is queried; its
            // navigator is not needed here.
            Navigator();

            Assert.Equal("Category=ASM|Configuration=diagnostic.xml", CControlFactory.BuildInitStringForCustomControl("MenuStyleCustomASMErrorStatusControl"));
            // The "_3" suffix of the style name comes back as "Index=3" in the init string.
            Assert.Equal("Index=3", CControlFactory.BuildInitStringForCustomControl("MenuStyleCustomBurstModeControl_3"));
            // An unknown style yields an empty init string and a null control rather than an
            // exception.
            Assert.Equal(string.Empty, CControlFactory.BuildInitStringForCustomControl("NoSuchStyle"));
            Assert.Null(CControlFactory.CreateCustomControl("NoSuchStyle"));
        }

        [Fact]
        public void ParserRejectsAFileThatBreaksTheSchema()
        {
            // A folder with a fresh GUID name keeps each run's file apart; the file takes the
            // shipped file's name.
            string dir = Path.Combine(Path.GetTempPath(), "uiconf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(dir, "UIConfiguration.xml");
            File.WriteAllText(xml, "<Configuration><Value Name=\"A\" Type=\"Int32\">1</Value><Colour Name=\"B\">Red</Colour></Configuration>");
            string xsd = Path.Combine(ShippedFolder(), "UIConfiguration.xsd");

            // The shipped schema must reject this file, and Parse must let the validation error
            // through as an XmlSchemaValidationException.
            Assert.Throws<XmlSchemaValidationException>(() => CConfigurationParser.Parse(xml, xsd));
        }
    }

    public class FrameworkValueTests
    {
        [Fact]
        public void RangesAcceptValuesInsideAnyIntervalIncludingOpenBounds()
        {
            // Bounds are read in pairs as intervals, here [1,5] and [10, open]: 3 and 5 lie in the
            // first (upper bound included), 7 falls in the gap, 0 lies below both, and 100000 lies
            // in the interval with a null upper bound.
            CVariableRanges ranges = new CVariableRanges(new object[] { 1, 5, 10, null });

            Assert.True(ranges.CheckValue((object)3));
            Assert.True(ranges.CheckValue((object)5));
            Assert.False(ranges.CheckValue((object)7));
            Assert.False(ranges.CheckValue((object)0));
            Assert.True(ranges.CheckValue((object)100000));
            // With no bounds at all, every value is accepted.
            Assert.True(new CVariableRanges(new object[0]).CheckValue((object)7));
        }

        [Fact]
        public void RangesWithAnOddNumberOfBoundsAreRejected()
        {
            // Three bounds leave the last interval without an end, so the constructor throws.
            Assert.Throws<InvalidOperationException>(() => new CVariableRanges(new object[] { 1, 5, 10 }));
        }

        [Fact]
        public void RangesCompareTimesThroughTimeHelper()
        {
            CVariableRanges ranges = new CVariableRanges(new object[] { new DateTime(2020, 1, 1), new DateTime(2020, 12, 31) });
            TimeHelper inside = new TimeHelper();
            TimeHelper outside = new TimeHelper();
            // Parse takes the date format, the time format, the time separator and the AM/PM
            // designators; it returns false for a date that does not match "yyyy-MM-dd", as shown
            // below.
            Assert.True(inside.Parse(enumSDKVariableType.enumSDKVariableType_DATE, "2020-06-15", "yyyy-MM-dd", "HH:mm:ss", ":", "AM", "PM"));
            Assert.True(outside.Parse(enumSDKVariableType.enumSDKVariableType_DATE, "2021-01-01", "yyyy-MM-dd", "HH:mm:ss", ":", "AM", "PM"));

            Assert.True(ranges.CheckValue(enumSDKVariableType.enumSDKVariableType_DATE, inside));
            Assert.False(ranges.CheckValue(enumSDKVariableType.enumSDKVariableType_DATE, outside));
            Assert.False(inside.Parse(enumSDKVariableType.enumSDKVariableType_DATE, "15.06.2020", "yyyy-MM-dd", "HH:mm:ss", ":", "AM", "PM"));
        }

        [Fact]
        public void VarEqualsComparesBoxedNumbersByValueAndArraysByElement()
        {
            // Numbers are compared by value across types (5 and 5.0, byte 200 and uint 200); null
            // equals only null; arrays are equal only with the same length and equal elements, and
            // an array never equals a scalar.
            Assert.True(CCommonUsed.VarEquals(5, 5));
            Assert.True(CCommonUsed.VarEquals(5, 5.0));
            Assert.True(CCommonUsed.VarEquals((byte)200, 200u));
            Assert.False(CCommonUsed.VarEquals(5, 6));
            Assert.True(CCommonUsed.VarEquals(null, null));
            Assert.False(CCommonUsed.VarEquals(null, 0));
            Assert.True(CCommonUsed.VarEquals(new object[] { 1, "a" }, new object[] { 1, "a" }));
            Assert.False(CCommonUsed.VarEquals(new object[] { 1, "a" }, new object[] { 1, "b" }));
            Assert.False(CCommonUsed.VarEquals(new int[] { 1, 2 }, new int[] { 1, 2, 3 }));
            Assert.False(CCommonUsed.VarEquals(new int[] { 1 }, 1));
        }
    }
}
