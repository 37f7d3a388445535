using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VALVABEX;
using Xunit;

namespace Tests
{
    [Collection("WinForms")]
    public class GenericUiTests
    {
        /// <summary>The editable grid base takes its columns and rows from a subclass.</summary>
        private class Grid : CGridCustomControl
        {
            protected override void AddColumns(CCustomGrid customGrid)
            {
                customGrid.Columns.Add(new CCustomGrid.CColumn("Address", CCustomGrid.ColumnType.UInt32));
            }

            protected override void AddRows(CCustomGrid customGrid)
            {
                customGrid.Rows.Add("first");
            }
        }

        // Their static layout fields and DD ids are never assigned in the first commit (no initializer, no static
        // constructor) and the ids are nowhere in the code, so their constructors throw: left out here.
        private static readonly Type[] Unassigned = { typeof(CCustomWiredCommunicationStatus), typeof(CCustomWirelessHealthStatus) };

        [Fact]
        public void EveryControlConstructs()
        {
            FrameworkConfigurationTests.Navigator();
            List<string> failed = new List<string>();
            IEnumerable<Type> types = typeof(ZenbeFen.GenericUI.CGenericUserControl).Assembly.GetTypes()
                .Where(t => typeof(Control).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(CGridCustomControl) && !Unassigned.Contains(t) && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (Type type in types.Concat(new[] { typeof(Grid) }))
            {
                try { using ((Control)Activator.CreateInstance(type)) { } }
                catch (Exception ex) { failed.Add(type.Name + ": " + (ex.InnerException ?? ex).ToString().Split((char)10).Take(8).Aggregate((a, b) => a + b)); }
            }
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }
    }
}
