/*
 * Builds a WPF spectrum picture from per-band values, drawing one column of seven cells per band.
 * Nine images are loaded once and frozen: indices 0–6 are level cells, 7 the peak marker and 8 the
 * unlit background. _prevSpectrumValue keeps a held peak per band across calls. Each
 * GetSpectrumImage call lowers the held peaks, raises them to the new values and redraws every
 * cell, so bandCount must not exceed 20 or the length of spBuffer.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalleVex.Media.Play
{
	public class SpectrumAnalyzer
	{
		private readonly BitmapImage[] _EQArray;
		private readonly int[] _prevSpectrumValue;

		public SpectrumAnalyzer()
		{
			this._EQArray = new BitmapImage[9];
			this._prevSpectrumValue = new int[20];

			this._EQArray[0] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_1.png"));
			this._EQArray[1] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_2.png"));
			this._EQArray[2] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_3.png"));
			this._EQArray[3] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_4.png"));
			this._EQArray[4] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_5.png"));
			this._EQArray[5] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_6.png"));
			this._EQArray[6] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_7.png"));
			this._EQArray[7] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_top.png"));
			this._EQArray[8] = new BitmapImage(new System.Uri("pack://application:,,,/CalleVex.UI;component/image/SpectrumAnalyzer/player_eq_back.png"));

			// Frozen images are read-only and can be shared by every drawing built later.
			for (int i = 0; i < 9; i++)
			{
				this._EQArray[i].Freeze();
			}
		}

		public DrawingImage GetSpectrumImage(int bandCount, int[] spBuffer)
		{
			DrawingGroup dgroup = new DrawingGroup();

			// Spectrum의 최대값 더하기
			for (int i = 0; i < bandCount; i++)
			{
				// The held peak falls 3 units per call unless the current value is higher. A peak
				// of 70 with quiet input reaches 40 after ten calls.
				this._prevSpectrumValue[i] -= 3;

				if (spBuffer[i] > this._prevSpectrumValue[i])
				{
					this._prevSpectrumValue[i] = spBuffer[i];
				}
			}

			// 이미지 기본 길이
			int imgWidth = 6;
			int imgHeight = 3;

			// 최대값 표시 라인의 수
			for (int i = 0; i < bandCount; i++)
			{
				bool isAddTop = true;

				for (int j = 0; j < 7; j++)
				{
					// Row j, counted from the top, lights when the value exceeds 85, 70, 55, 40,
					// 25, 10 or −5. A value of 50 lights rows 3–6, and row 6 lights for any value
					// of 0 or more. Lit row j uses image 6 − j, and the topmost lit row shows the
					// peak marker when the value equals the held peak.
					if (spBuffer[i] > 100 - ((j + 1) * 15))
					{
						// 스펙트럼의 최대값이 최대값 표시 라인보다 높이 올라가지 않았을 경우!
						if (isAddTop && spBuffer[i] == this._prevSpectrumValue[i])
						{
							// 최대값이 눈금상의 경계에 걸릴 때(최대값이 눈금을 넘지 않을 때!)
							ImageDrawing spectrumDrawing = new ImageDrawing();
							// Cells are 6×3 with a 2-pixel gap, so columns step 8 pixels and rows
							// 5.
							spectrumDrawing.Rect = new Rect(i * (imgWidth + 2), j * (imgHeight + 2), imgWidth, imgHeight);
							spectrumDrawing.ImageSource = this._EQArray[7];
							dgroup.Children.Add(spectrumDrawing);

							isAddTop = false;
						}
						else
						{
							ImageDrawing spectrumDrawing = new ImageDrawing();
							spectrumDrawing.Rect = new Rect(i * (imgWidth + 2), j * (imgHeight + 2), imgWidth, imgHeight);
							spectrumDrawing.ImageSource = this._EQArray[6 - j];
							dgroup.Children.Add(spectrumDrawing);
						}
					}
					else
					{
						ImageDrawing spectrumDrawing = new ImageDrawing();
						spectrumDrawing.Rect = new Rect(i * (imgWidth + 2), j * (imgHeight + 2), imgWidth, imgHeight);
						spectrumDrawing.ImageSource = this._EQArray[8];
						dgroup.Children.Add(spectrumDrawing);
					}
				}

				// 최대값 표시
				int MaxSpectrum = (100 - this._prevSpectrumValue[i]) / 15;
				// The marker row is (100 − peak) / 15 in integer division. A peak of 50 lands on
				// row 3, 100 on row 0 and 0 on row 6.
				ImageDrawing spectrumDrawing2 = new ImageDrawing();
				spectrumDrawing2.Rect = new Rect(i * (imgWidth + 2), MaxSpectrum * (imgHeight + 2), imgWidth, imgHeight);
				spectrumDrawing2.ImageSource = this._EQArray[7];
				dgroup.Children.Add(spectrumDrawing2);
			}

			DrawingImage drawingImage = new DrawingImage(dgroup);

			return drawingImage;
		}
	}
}
