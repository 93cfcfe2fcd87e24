/*
 * Turns per-band levels into a small LED-style bar picture, using nine bitmaps that are loaded
 * once. The constructor loads and freezes the images. Each GetSpectrumImage call first updates a
 * falling peak for each band, then lays out a seven-row grid of cells per band plus a peak marker,
 * all in one DrawingImage. The peaks persist between calls, so calls should come in frame order.
 */
#region

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

#endregion

namespace CalleVex.Widget.Onlineshop
{
    internal class SpectrumAnalyzer
    {
        /// <summary>
        /// Indices 0 to 6 are the lit cell images, picked by row; 7 is the top or peak cell and 8
        /// is the unlit background cell.
        /// </summary>
        private readonly BitmapImage[] _EQArray = new BitmapImage[9];
        /// <summary>
        /// Holds the peak for each band from one call to the next; its length limits bandCount to
        /// at most 20.
        /// </summary>
        private readonly int[] _prevSpectrumValue = new int[20];

        public SpectrumAnalyzer()
        {
            _EQArray[0] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_1.png"));
            _EQArray[1] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_2.png"));
            _EQArray[2] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_3.png"));
            _EQArray[3] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_4.png"));
            _EQArray[4] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_5.png"));
            _EQArray[5] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_6.png"));
            _EQArray[6] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_7.png"));
            _EQArray[7] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_top.png"));
            _EQArray[8] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/player_eq_back.png"));
            for (var i = 0; i < 9; i++)
            {
                // Frozen bitmaps are read-only, so every drawing built later can share these same
                // instances.
                _EQArray[i].Freeze();
            }
        }

        /// <summary>
        /// spBuffer must hold at least bandCount levels, and the row thresholds read them on a
        /// scale of about 0 to 100.
        /// </summary>
        public DrawingImage GetSpectrumImage(int bandCount, int[] spBuffer)
        {
            var loImgDrawObj = new DrawingGroup();
            int i;

            for (i = 0; i < bandCount; i++)
            {
                // A peak falls by 3 per call unless the new level is higher: a peak of 50 becomes
                // 47 with input 40, but 60 with input 60.
                _prevSpectrumValue[i] -= 3;
                if (spBuffer[i] > _prevSpectrumValue[i])
                {
                    _prevSpectrumValue[i] = spBuffer[i];
                }
            }

            // Each cell is 6 by 2 with a 2-unit gap, so band i sits at x = 8i and row j at y = 4j.
            const int barWidth = 6;
            const int barHeight = 2;
            for (i = 0; i < bandCount; i++)
            {
                var blImageDraw = true;
                int j;
                for (j = 0; j < 7; j++)
                {
                    // Row j lights when the level exceeds 85, 70, 55, 40, 25, 10 or -5 for j = 0
                    // to 6, so row 0 is the top and a level of 60 lights rows 2 to 6.
                    if (spBuffer[i] > (100 - ((j + 1) * 15)))
                    {
                        // When the level equals its peak, the highest lit cell uses the top image;
                        // the flag keeps this to that one cell.
                        if (blImageDraw && spBuffer[i] == _prevSpectrumValue[i])
                        {
                            var imgDraw = new ImageDrawing
                            {
                                Rect = new Rect((i * (barWidth + 2)), (j * (barHeight + 2)), barWidth, barHeight),
                                ImageSource = _EQArray[7]
                            };
                            loImgDrawObj.Children.Add(imgDraw);
                            blImageDraw = false;
                        }
                        else
                        {
                            var imgDraw = new ImageDrawing
                            {
                                Rect = new Rect((i * (barWidth + 2)), (j * (barHeight + 2)), barWidth, barHeight),
                                ImageSource = _EQArray[6 - j]
                            };
                            loImgDrawObj.Children.Add(imgDraw);
                        }
                    }
                    else
                    {
                        var imgDraw = new ImageDrawing
                        {
                            Rect = new Rect((i * (barWidth + 2)), (j * (barHeight + 2)), barWidth, barHeight),
                            ImageSource = _EQArray[8]
                        };
                        loImgDrawObj.Children.Add(imgDraw);
                    }
                }

                // Integer division maps the peak to a row: a peak of 47 gives (100 - 47) / 15 = 3,
                // so the marker is drawn at y = 12, over the cell already there.
                var nPrevYPos = (100 - _prevSpectrumValue[i]) / 15;

                var imgTop = new ImageDrawing
                {
                    Rect = new Rect((i * (barWidth + 2)), (nPrevYPos * (barHeight + 2)), barWidth, barHeight),
                    ImageSource = _EQArray[7]
                };
                loImgDrawObj.Children.Add(imgTop);
            }
            return new DrawingImage(loImgDrawObj);
        }
    }
}
