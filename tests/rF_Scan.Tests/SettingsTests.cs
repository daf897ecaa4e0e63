/*
 * Checks that settings saved through Settings.Default are read back by a new Settings instance,
 * then restores the earlier values. Also checks that a new ScanForm holds six RoundedButtons and
 * one GradientProgressBar among its top-level controls.
 */
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SavedOptionsAreReadAgainByTheNextStart()
    {
        rF_Scan.Properties.Settings settings = rF_Scan.Properties.Settings.Default;
        string driver = settings.LastDriver;
        bool verbose = settings.VerboseScan;
        try
        {
            settings.LastDriver = "Test Driver";
            settings.VerboseScan = !verbose;
            settings.Save();

            rF_Scan.Properties.Settings next = new rF_Scan.Properties.Settings();
            Assert.Equal("Test Driver", next.LastDriver);
            Assert.Equal(!verbose, next.VerboseScan);
        }
        finally
        {
            settings.LastDriver = driver;
            settings.VerboseScan = verbose;
            settings.Save();
        }
    }
}

public class WindowTests
{
    [Fact]
    public void WindowIsBuiltWithItsOwnControls()
    {
        using (ScanForm form = new ScanForm())
        {
            // form.Controls lists only direct children, so buttons nested inside panels would not
            // be counted.
            Assert.Equal(6, System.Linq.Enumerable.Count(System.Linq.Enumerable.OfType<CustomControls.RoundedButton>(form.Controls)));
            Assert.Single(System.Linq.Enumerable.OfType<GradientProgressBar>(form.Controls));
        }
    }
}
