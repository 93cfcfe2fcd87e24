/*
 * Loads every frame resource class by name and checks it has the thumbnail, eight border pieces
 * and three start points that a frame view reads. It also checks two shared resources.
 */
using System;
using System.Drawing;
using System.Resources;
using Xunit;

public class FrameResourceTests
{
    // What the image editor's frame view reads for frame N: its thumbnail, eight pieces and the start points.
    [Fact]
    public void EveryFrameHasWhatTheFrameEditorReads()
    {
        // Frames 01 to 20.
        for (int n = 1; n <= 20; n++)
        {
            // The class name pads to two digits and the thumbnail property does not: for n = 5
            // that gives Frame05 and frame5_thumb.
            Type frame = typeof(ImageWidgetResource.NoFrame).Assembly.GetType(string.Format("ImageWidgetResource.Frame{0:00}", n));
            Assert.IsType<Bitmap>(frame.GetProperty(string.Format("frame{0}_thumb", n)).GetValue(null));
            ResourceManager rm = (ResourceManager)frame.GetProperty("ResourceManager").GetValue(null);
            foreach (string piece in new[] { "left_top", "center_top", "right_top", "right_middle", "right_bottom", "center_bottom", "left_bottom", "left_middle" })
                Assert.IsType<Bitmap>(rm.GetObject(piece));
            foreach (string start in new[] { "left_top_start", "right_top_start", "left_bottom_start" })
                Assert.Contains(",", (string)rm.GetObject(start));
        }
        // Resources of the shared resource class, outside the frame classes.
        Assert.IsType<Bitmap>(ImageWidgetResource.ImageWidgetResource.ResourceManager.GetObject("sticker35"));
        Assert.NotNull(ImageWidgetResource.ImageWidgetResource.easy_frame);
    }
}
