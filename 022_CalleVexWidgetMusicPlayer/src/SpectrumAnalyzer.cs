/*
 * Renders a spectrum bar graph as a DrawingImage, seven cells per band, with a peak marker that
 * falls slowly. Nine frozen images are loaded once: seven lit levels, a peak cap and an unlit
 * background. Each GetSpectrumImage call first decays the stored peaks, then draws every band from
 * the new values, so frames must be passed in order to the same instance.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;

namespace CalleVex.Widget.MusicPlayer
{
    class SpectrumAnalyzer
    {
        /// <summary>
        /// Indexes 0 to 6 are lit levels, 7 the peak cap and 8 the unlit cell.
        /// </summary>
        readonly BitmapImage[] _EQArray;
        /// <summary>
        /// Held peak per band; its 20 entries cap bandCount at 20, and spBuffer must hold at least
        /// bandCount values.
        /// </summary>
        readonly int[] _prevSpectrumValue;

        public SpectrumAnalyzer()
        {
            _EQArray = new BitmapImage[9];
            _prevSpectrumValue = new int[20];

            _EQArray[0] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_1.png"));
            _EQArray[1] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_2.png"));
            _EQArray[2] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_3.png"));
            _EQArray[3] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_4.png"));
            _EQArray[4] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_5.png"));
            _EQArray[5] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_6.png"));
            _EQArray[6] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_7.png"));
            _EQArray[7] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_top.png"));
            _EQArray[8] = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/player_eq_back.png"));

            // Frozen bitmaps can be shared by every drawing built later.
            for (int i = 0; i < 9; i++)
                _EQArray[i].Freeze();
        }

        public DrawingImage GetSpectrumImage(int bandCount, int[] spBuffer)
		{
            DrawingGroup group = new DrawingGroup();

			for(int i = 0; i < bandCount; i++)
			{
				// Peaks drop by 3 per frame unless the new value is higher; a band that jumps to
				// 80 and then reads 0 keeps its peak at 77, 74 and so on, never below the current
				// value.
				_prevSpectrumValue[i] -= 3;
				if(spBuffer[i] > _prevSpectrumValue[i])
					_prevSpectrumValue[i] = spBuffer[i];
			}

			// Each cell is 6 by 2 with a 2-pixel gap, so band b starts at x = 8b and row s at y =
			// 4s.
			int width = 6, height = 2;

			for(int band = 0; band < bandCount; band++)
			{
				bool isPeakEq = true;

				for(int step = 0; step < 7; step++)
				{
					// Row s lights when the value exceeds 100 - 15(s+1), giving thresholds 85, 70,
					// 55, 40, 25, 10 and -5 from top row 0 down; a value of 60 lights rows 2 to 6.
					if(spBuffer[band] > 100 - (step + 1) * 15)
					{
						// The topmost lit cell becomes the peak cap only when the band is at its
						// held peak in this frame.
						if(isPeakEq && spBuffer[band] == _prevSpectrumValue[band])
						{
							ImageDrawing imageDraw = new ImageDrawing();
							imageDraw.Rect = new Rect(band * (width + 2), step * (height + 2), width, height);
							imageDraw.ImageSource = _EQArray[7];
							group.Children.Add(imageDraw);
							isPeakEq = false;
						}
						else
						{
							ImageDrawing imageDraw = new ImageDrawing();
							imageDraw.Rect = new Rect(band * (width + 2), step * (height + 2), width, height);

							// The image index is 6 minus the row, so the top row uses image 6 and
							// the bottom row image 0.
							if(step == 0)
								imageDraw.ImageSource = _EQArray[6-0];
							else if(step == 1)
								imageDraw.ImageSource = _EQArray[6-1];
							else if(step == 2)
								imageDraw.ImageSource = _EQArray[6-2];
							else if(step == 3)
								imageDraw.ImageSource = _EQArray[6-3];
							else if(step == 4)
								imageDraw.ImageSource = _EQArray[6-4];
							else if(step == 5)
								imageDraw.ImageSource = _EQArray[6-5];
							else if(step == 6)
								imageDraw.ImageSource = _EQArray[6-6];

							group.Children.Add(imageDraw);
						}
					}
					else
					{
						ImageDrawing imageDraw = new ImageDrawing();
						imageDraw.Rect = new Rect(band * (width + 2), step * (height + 2), width, height);
						imageDraw.ImageSource = _EQArray[8];
						group.Children.Add(imageDraw);
					}
				}

				// Row of the held peak: a peak of 60 gives (100-60)/15 = 2, drawn at y = 8; a peak
				// of 0 lands on bottom row 6.
				int count = (100 - (int)_prevSpectrumValue[band]) / 15;
				ImageDrawing imageDrawPeakEq = new ImageDrawing();
				imageDrawPeakEq.Rect = new Rect(band * (width + 2), count * (height + 2), width, height);
				imageDrawPeakEq.ImageSource = _EQArray[7];
				group.Children.Add(imageDrawPeakEq);
			}

			DrawingImage drawingImage = new DrawingImage(group);

			return drawingImage;
		}
    }
}
