using System;
using System.Drawing;
using System.Windows.Forms;
using CustomControls;
using Xunit;

// The window's own controls, drawn to bitmaps and checked by their pixels.
public class ControlDrawingTests
{
    private sealed class TestButton : RoundedButton
    {
        internal void Hover() { OnMouseEnter(EventArgs.Empty); }
        internal void Press() { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)); }
    }

    private static readonly Color Parent = Color.Magenta;

    private static TestButton MakeButton()
    {
        TestButton button = new TestButton();
        button.Size = new Size(94, 22);
        button.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Bold);
        button.ForeColor = Color.White;
        button.Text = "Start";
        button.SetBorderColor(Color.Lime);
        button.SetHoverBorderColor(Color.Cyan);
        button.SetHighlightColor(Color.Orange);
        button.SetShadowColor(Color.Black);
        button.SetTextShadowColor(Color.Black);
        button.SetGradientTop(Color.FromArgb(255, 0, 0));
        button.SetGradientBottom(Color.FromArgb(0, 0, 255));
        button.SetHoverTop(Color.FromArgb(0, 255, 0));
        button.SetHoverBottom(Color.FromArgb(255, 255, 0));
        button.SetCorners(Corners.TopLeft | Corners.BottomLeft);
        return button;
    }

    private static Bitmap Draw(Control control)
    {
        Panel panel = new Panel();
        panel.BackColor = Parent;
        panel.Size = new Size(control.Width + 10, control.Height + 10);
        panel.Controls.Add(control);
        Bitmap bitmap = new Bitmap(control.Width, control.Height);
        control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
        return bitmap;
    }

    private static int CountPixels(Bitmap bitmap, Color color)
    {
        int count = 0;
        for (int x = 0; x < bitmap.Width; x++)
            for (int y = 0; y < bitmap.Height; y++)
                if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                    count++;
        return count;
    }

    [Fact]
    public void ButtonDrawsGradientFaceOutlineShadowAndOnlyTheNamedRoundCorners()
    {
        Bitmap b = Draw(MakeButton());

        Color top = b.GetPixel(4, 1);
        Color bottom = b.GetPixel(4, 19);
        Assert.True(top.R > 200 && top.B < 50, "top of the face: " + top);
        Assert.True(bottom.B > 200 && bottom.R < 50, "bottom of the face: " + bottom);
        Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(47, 0).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(93, 10).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), b.GetPixel(47, 21).ToArgb());
        // Rounded on the left: the parent shows through; square on the right: the outline.
        Assert.Equal(Parent.ToArgb(), b.GetPixel(0, 0).ToArgb());
        Assert.Equal(Parent.ToArgb(), b.GetPixel(0, 20).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(93, 0).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(93, 20).ToArgb());
        Assert.True(CountPixels(b, Color.White) > 0, "the text is drawn in ForeColor");
    }

    [Fact]
    public void HoverAndPressChangeFaceAndOutline()
    {
        TestButton button = MakeButton();
        button.Hover();
        Bitmap hovered = Draw(button);
        Color top = hovered.GetPixel(4, 1);
        Color bottom = hovered.GetPixel(4, 19);
        Assert.True(top.G > 200 && top.R < 50, "top of the hover face: " + top);
        Assert.True(bottom.R > 200 && bottom.G > 200, "bottom of the hover face: " + bottom);
        Assert.Equal(Color.Cyan.ToArgb(), hovered.GetPixel(47, 0).ToArgb());

        button.Press();
        Assert.Equal(Color.Orange.ToArgb(), Draw(button).GetPixel(47, 0).ToArgb());
    }

    [Fact]
    public void DisabledButtonGreysItsText()
    {
        TestButton button = MakeButton();
        button.Enabled = false;
        Bitmap b = Draw(button);

        Assert.Equal(0, CountPixels(b, Color.White));
        Assert.True(CountPixels(b, SystemColors.GrayText) > 0);
    }

    [Fact]
    public void ProgressBarFillFollowsValue()
    {
        GradientProgressBar bar = new GradientProgressBar();
        bar.Size = new Size(100, 10);
        bar.Value = 30;
        Bitmap b = Draw(bar);
        Assert.True(b.GetPixel(20, 5).B > 150, "inside the filled part");
        Assert.True(b.GetPixel(60, 5).B < 100, "past the filled part");

        bar.Value = 80;
        b = Draw(bar);
        Assert.True(b.GetPixel(60, 5).B > 150, "the filled part grew with Value");
        Assert.True(b.GetPixel(90, 5).B < 100, "past the filled part");
    }
}
