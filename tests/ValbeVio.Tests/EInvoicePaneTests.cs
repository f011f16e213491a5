using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AddinRibbon.Interfaces;
using Alvavex.Wrappers.BrewerApi;
using Microsoft.Office.Tools;
using Xunit;

namespace ValbeVio.Tests
{
    /// <summary>
    /// The e-invoice pane of an Excel window, opened and driven through the ribbon: its title, the
    /// format chosen on it, and the lock while it reports errors.
    /// </summary>
    public class EInvoicePaneTests
    {
        private static ExcelHost OpenInvoice()
        {
            ExcelHost host = new ExcelHost();
            host.Open(part => ExcelHost.AddSheet(part, "Invoice", new[] { new object[] { "Total", 42 } }));
            return host;
        }

        [Fact]
        public void ViewEInvoice_OpensThePaneWithItsTitle()
        {
            using (ExcelHost host = OpenInvoice())
            {
                host.Ribbon.ViewEInvoicePress(new ExcelHost.Control("Ribbon_ViewEInvoiceButton"), true);

                CustomTaskPane pane = Assert.Single(host.AddIn.CustomTaskPanes);
                Assert.Equal("E-invoice assistant", pane.Title);
                Assert.True(pane.Visible);
                Assert.True(host.Ribbon.GetEInvoicePress(new ExcelHost.Control("Ribbon_ViewEInvoiceButton")));
            }
        }

        /// <summary>
        /// The helper of the active window's pane, as SetCurrentEInvoiceFormat and
        /// ReportEInvoiceErrors read it from EInvoicePanes before they change it. (Both methods
        /// call Dispatcher.Invoke(Action), which Mono's WindowsBase lacks, so Mono cannot run them:
        /// the test makes their change on the helper they read.)
        /// </summary>
        private static ThisAddIn.EInvoicePaneHelper ActivePane(ExcelHost host)
        {
            var panes = (Dictionary<int, ThisAddIn.EInvoicePaneHelper>)typeof(ThisAddIn)
                .GetField("EInvoicePanes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host.AddIn);
            Assert.True(panes.TryGetValue(host.Application.ActiveWindow.Hwnd, out ThisAddIn.EInvoicePaneHelper helper));
            return helper;
        }

        [Fact]
        public void FormatSetOnThePane_IsReadBackByTheAddInAndTheRibbon()
        {
            using (ExcelHost host = OpenInvoice())
            {
                host.Ribbon.ViewEInvoicePress(new ExcelHost.Control("Ribbon_ViewEInvoiceButton"), true);
                Assert.Equal(host.AddIn.BrewerSettings.InvoiceType, host.AddIn.GetCurrentEInvoiceFormat());

                ActivePane(host).Format = EInvoiceFormat.XRechnung231;

                Assert.Equal(EInvoiceFormat.XRechnung231, host.AddIn.GetCurrentEInvoiceFormat());
                Assert.Equal(EInvoiceFormat.XRechnung231.GetDescription(), host.Ribbon.GetButtonLabel(new ExcelHost.Control("Ribbon_SelectTabMenu")));
            }
        }

        [Fact]
        public void ErrorReport_LocksTheEInvoiceControlsUntilTheWorkflowStops()
        {
            using (ExcelHost host = OpenInvoice())
            {
                host.Ribbon.ViewEInvoicePress(new ExcelHost.Control("Ribbon_ViewEInvoiceButton"), true);
                string[] controls = { "Ribbon_ViewEInvoiceButton", "Ribbon_SelectTabMenu", "Ribbon_EInvoicesToggle" };
                Assert.All(controls, id => Assert.True(host.Ribbon.GetButtonEnabled(new ExcelHost.Control(id))));

                ActivePane(host).ReportingErrors = true;

                Assert.True(host.AddIn.IsWizardActive());
                Assert.All(controls, id => Assert.False(host.Ribbon.GetButtonEnabled(new ExcelHost.Control(id))));
                // While errors are reported, the view button leaves the pane as it is.
                host.Ribbon.ViewEInvoicePress(new ExcelHost.Control("Ribbon_ViewEInvoiceButton"), false);
                Assert.True(host.AddIn.CustomTaskPanes.Single().Visible);

                host.AddIn.StopEInvoiceWorkflow();
                Assert.False(host.AddIn.IsWizardActive());
                Assert.False(host.AddIn.CustomTaskPanes.Single().Visible);
                Assert.All(controls, id => Assert.True(host.Ribbon.GetButtonEnabled(new ExcelHost.Control(id))));
            }
        }
    }
}
