using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class StartTests
{
    private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    [Fact]
    public void StartTimerGivesTheControlsBackWhenNoScanRuns()
    {
        Process self = Process.GetCurrentProcess();
        using (ScanForm form = new ScanForm())
        {
            Control exit = (Control)typeof(ScanForm).GetField("buttonExit", Private).GetValue(form);

            // No process carries the game's name here, so the game that Start launched has exited.
            Set(form, "isScanning", true);
            Set(form, "gameProcessId", self.Id);
            Call(form, "SetControlsEnabled", false);
            Call(form, "OnStartTimerTick", null, EventArgs.Empty);
            Assert.True(exit.Enabled);

            // The game runs, but from another folder than the tool's root: the scan refuses it.
            Set(form, "gameName", self.ProcessName);
            Set(form, "requirePlugin", false);
            ComboBox drivers = (ComboBox)typeof(ScanForm).GetField("comboBoxDriver", Private).GetValue(form);
            drivers.SelectedIndexChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, typeof(ScanForm).GetMethod("OnDriverSelectedIndexChanged", Private));
            drivers.Items.AddRange(new object[] { "-", "Test Driver" });
            drivers.SelectedIndex = 1;
            Call(form, "SetControlsEnabled", false);
            Assert.Equal(1, MessageBoxesShownBy(() => Call(form, "OnStartTimerTick", null, EventArgs.Empty)));
            Assert.True(exit.Enabled);
        }
    }

    [Fact]
    public void ClosingBeforeAnyStartLeavesAGameThatRunsOutsideTheToolAlone()
    {
        using (ScanForm form = new ScanForm())
        {
            // As when loading ends on a driver name that matches no folder, while the game runs.
            Set(form, "isLoading", false);
            Set(form, "gameName", Process.GetCurrentProcess().ProcessName);
            FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            Assert.Equal(0, MessageBoxesShownBy(() => Call(form, "OnFormClosing", null, closing)));
            Assert.False(closing.Cancel);
        }
    }

    private static void Set(ScanForm form, string field, object value)
    {
        typeof(ScanForm).GetField(field, Private).SetValue(form, value);
    }

    private static void Call(ScanForm form, string method, params object[] arguments)
    {
        typeof(ScanForm).GetMethod(method, Private | BindingFlags.DeclaredOnly).Invoke(form, arguments);
    }

    // Closes each message box the action shows, which answers it with Cancel, and counts them.
    private static int MessageBoxesShownBy(Action action)
    {
        int shown = 0;
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.OfType<Form>().Where(open => open.GetType().Name == "MessageBoxForm").ToArray())
                {
                    shown++;
                    box.Close();
                }
            };
            timer.Start();
            action();
        }
        return shown;
    }
}
