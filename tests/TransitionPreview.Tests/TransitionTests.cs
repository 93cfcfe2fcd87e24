using System.Drawing;
using TransitionPreview;
using Xunit;

public class TransitionTests
{
    static Bitmap Solid(int v)
    {
        var b = new Bitmap(27, 20);
        using (var g = Graphics.FromImage(b)) g.Clear(Color.FromArgb(v, v, v));
        return b;
    }

    [Fact]
    public void DissolveDarkensThePreviousImageThenBringsInTheNext()
    {
        var dissolve = new TransImgDissolve(new Point(27, 20));
        var frame = Solid(0);
        dissolve.Diffusion(Solid(100), Solid(200), frame, -30, 10);
        Assert.Equal(70, frame.GetPixel(13, 10).R);

        // Past -255 the next image comes in, darkened by the folded-back value (-480 gives -30).
        dissolve.FadeOutIn(Solid(100), Solid(200), frame, -480);
        Assert.Equal(170, frame.GetPixel(13, 10).G);
    }

    [Fact]
    public void ClockWipeSweepsTheTopEdgeUntilTheHandReachesTheCorner()
    {
        TransImgWipe.nEndSpinScale_1 = TransImgWipe.nEndSpinScale_2 = TransImgWipe.nEndSpinScale_3 = TransImgWipe.nEndSpinScale_4 = 0;
        var wipe = new TransImgWipe(new Point(270, 200));
        // Stepped as the preview does on its 270x200 canvas; the hand's last stop on the top edge
        // is 135 + 120 = 255, and nEndSpinScale_1 keeps the last frame of that phase.
        for (int n = 20; n <= 200; n += 20) wipe.ClockWipe(Solid(100), Solid(200), Solid(0), n);
        Assert.Equal(120, TransImgWipe.nEndSpinScale_1);
    }

    [Fact]
    public void ImageTooWideForANarrowScreenIsCentredInsideIt()
    {
        int x = 0, y = 0, w = 0, h = 0;
        new TransImgPosCalculate(100, 480, 300, 400).GetImgPos(ref x, ref y, ref w, ref h);
        Assert.Equal(100, w);
        Assert.InRange(y, 1, 480 - h);
        Assert.InRange(2 * y - (480 - h), -1, 1);
    }
}
