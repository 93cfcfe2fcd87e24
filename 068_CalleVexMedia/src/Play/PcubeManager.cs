/*
 * Wraps a single P3MPInterfaceClass player object for the whole process. Play and SetSource call
 * InitPcube when _isInit is false. Pause, Stop, the position, volume and string getters and the
 * spectrum method instead return early or return zero-like defaults. _playState is set at once by
 * Play, Pause and Stop, and is also updated by OnPlayStateChange. Positions are exchanged as a
 * 0.0–1.0 fraction of Duration, and time strings read CurrentPosition and Duration as seconds.
 * GetSpectrumBuffer turns the player's raw spectrum samples into bar heights clamped to a
 * caller-given maximum.
 */
using System;
using P3MPINTERFACECTRLLib;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

namespace CalleVex.Media.Play
{
	public partial class PcubeManager
	{
		#region Field
		private P3MPInterfaceClass _pcube = null;
		/// <summary>
		/// Created once during type initialization; the private constructor leaves Instance as the
		/// only way to reach it.
		/// </summary>
		private static PcubeManager _instance = new PcubeManager();

		/// <summary>
		/// Holds a _enumPlayState value as int. It starts as PCUBE_UNKNOWN until a play call or a
		/// state event changes it.
		/// </summary>
		public int _playState = (int)_enumPlayState.PCUBE_UNKNOWN;
		public bool _isInit = false;
		public enum _enumPlayState : int
		{
			PCUBE_UNKNOWN = 0,
			PCUBE_STOPPED = 1,
			PCUBE_PAUSED = 2,
			PCUBE_PLAYING = 3,
			PCUBE_FF2X_PLAYING = 4,
			PCUBE_BK2X_PLAYING = 5,
			PCUBE_BUFFERING = 6,
			PCUBE_WAITING = 7,
			PCUBE_COMPLETE = 8,
			PCUBE_CONVERTING = 9,
			PCUBE_SETTING = 10
		}
		public enum _enumOpenState : int
		{
			PCUBE_UNKNOWN = 0,
			PCUBE_CHANGED = 8,
			PCUBE_OPENED = 13
		}
		#endregion

		#region Property
		/// <summary>
		/// Singleton 패턴
		/// </summary>
		public static PcubeManager Instance
		{
			get { return PcubeManager._instance; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Singleton 패턴
		/// </summary>
		private PcubeManager()
		{
		}
		#endregion

		#region Pcube Handler
		/// <summary>
		/// Pcube 컨트롤의 PlayStateChange 이벤트 핸들러
		/// </summary>
		/// <param name="newState"></param>
		private void OnPlayStateChange(int newState)
		{
			OBRARENLogger.Log("[PcubeManager] OnPlayStateChange : _playState = " + newState.ToString());

			// Only playing, paused, stopped and complete are recorded. Buffering, seeking-speed
			// and other states are logged and leave _playState as it was.
			switch (newState)
			{
				case (int)_enumPlayState.PCUBE_PLAYING:
				case (int)_enumPlayState.PCUBE_PAUSED:
				case (int)_enumPlayState.PCUBE_STOPPED:
				case (int)_enumPlayState.PCUBE_COMPLETE:
					{
						this._playState = newState;
						break;
					}
				default:
					{
						break;
					}
			}
		}

		/// <summary>
		/// Pcube 컨트롤의 OpenStateChange 이벤트 핸들러
		/// </summary>
		/// <param name="newState"></param>
		private void OnOpenStateChange(int newState)
		{
			OBRARENLogger.Log("[PcubeManager] OnOpenStateChange : _OpenState = " + newState.ToString());
		}

		#endregion

		#region Pcube Func
		/// <summary>
		/// Play function
		/// </summary>
		public void Play()
		{
			// Pcube Control null Exception 처리
			if (!_isInit)
			{
				InitPcube();
			}

			// The state is recorded before the player call, so it reads PCUBE_PLAYING even before
			// an event confirms it.
			this._playState = (int)PcubeManager._enumPlayState.PCUBE_PLAYING;
			this._pcube.Play();
		}

		/// <summary>
		/// Pause function
		/// </summary>
		public void Pause()
		{
			if (!_isInit)
			{
				return;
			}

			this._playState = (int)PcubeManager._enumPlayState.PCUBE_PAUSED;
			this._pcube.Pause();
		}

		/// <summary>
		/// Stop function
		/// </summary>
		public void Stop()
		{
			if (!_isInit)
			{
				return;
			}

			this._playState = (int)PcubeManager._enumPlayState.PCUBE_STOPPED;
			this._pcube.Stop();
		}

		/// <summary>
		/// Position을 설정한다.
		/// </summary>
		/// <param name="position">position (1.0 - 0.0)</param>
		public void SetPosition(double position)
		{
			if (_isInit)
			{
				// Scales the fraction by the current Duration; 0.25 on a 200-second item sets
				// CurrentPosition to 50.
				this._pcube.CurrentPosition = position * this._pcube.Duration;
			}
		}

		/// <summary>
		/// 현재 재생 위치를 가져온다.
		/// </summary>
		public long GetElapsed()
		{
			if (!_isInit)
			{
				return 0;
			}

			if (this._pcube.CurrentPosition == 0)
			{
				return 0;
			}

			// The fractional part of CurrentPosition is dropped.
			return (long)this._pcube.CurrentPosition;
		}

		public double GetPosition()
		{
			if (!_isInit)
			{
				return 0;
			}

			// When Duration is 0, this is NaN for position 0 or infinity otherwise. Infinity is
			// clamped to 1.0 below, but NaN passes both comparisons, so it is caught by the Equals
			// check.
			double result = this._pcube.CurrentPosition / this._pcube.Duration;

			if (result < 0)
			{
				result = 0.0;
			}

			if (result > 1.0)
			{
				result = 1.0;
			}

			if (result.Equals(double.NaN))
			{
				result = 0;
			}

			return result;
		}

		/// <summary>
		/// SetVolume function
		/// </summary>
		/// <param name="volume">Volume (1.0 - 0.0)</param>
		public void SetVolume(double volume)
		{
			if (!_isInit)
			{
				return;
			}

			// Squaring gives a curved volume scale: 0.5 becomes 0.25, sent as 25, and 1.0 is sent
			// as 100.
			volume = Math.Pow(volume, 2);
			this._pcube.Volume = (int)(volume * 100);
		}

		/// <summary>
		/// 파일 URL을 설정한다.
		/// </summary>
		/// <param name="url">FilePath</param>
		public void SetSource(string url)
		{
			if (!_isInit)
			{
				InitPcube();
			}

			this._pcube.URL = url;
		}

		/// <summary>
		/// 전체 재생시간을 분:초 형태로 가져온다.
		/// </summary>
		/// <returns>분:초 형태의 문자열</returns>
		public string GetDurationString()
		{
			if (!_isInit)
			{
				return string.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(0).Minutes, TimeSpan.FromSeconds(0).Seconds);
			}

			TimeSpan pcubeDur = TimeSpan.FromSeconds(this._pcube.Duration);

			// Hours are shown only for items an hour or longer: 3725 seconds prints 01:02:05,
			// while 245 seconds prints 04:05.
			if (pcubeDur.Hours > 0)
			{
				return string.Format("{0:00}:{1:00}:{2:00}",
					TimeSpan.FromSeconds(this._pcube.Duration).Hours,
					TimeSpan.FromSeconds(this._pcube.Duration).Minutes,
					TimeSpan.FromSeconds(this._pcube.Duration).Seconds);
			}
			else
			{
				return string.Format("{0:00}:{1:00}",
					TimeSpan.FromSeconds(this._pcube.Duration).Minutes,
					TimeSpan.FromSeconds(this._pcube.Duration).Seconds);
			}

		}

		/// <summary>
		/// 현재 재생시간을 분:초 형태로 가져온다.
		/// </summary>
		/// <returns>분:초 형태의 문자열</returns>
		public string GetPositionString()
		{
			if (!_isInit)
			{
				return string.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(0).Minutes, TimeSpan.FromSeconds(0).Seconds);
			}

			TimeSpan pcubeDur = TimeSpan.FromSeconds(this._pcube.Duration);

			// The layout follows the duration, not the position, so position 65 s in a two-hour
			// item prints 00:01:05 to match the duration string.
			if (pcubeDur.Hours > 0)
			{
				return string.Format("{0:00}:{1:00}:{2:00}",
					TimeSpan.FromSeconds(this._pcube.CurrentPosition).Hours,
					TimeSpan.FromSeconds(this._pcube.CurrentPosition).Minutes,
					TimeSpan.FromSeconds(this._pcube.CurrentPosition).Seconds);
			}
			else
			{
				return string.Format("{0:00}:{1:00}",
				TimeSpan.FromSeconds(this._pcube.CurrentPosition).Minutes,
					TimeSpan.FromSeconds(this._pcube.CurrentPosition).Seconds);
			}

		}
		#endregion

		/// <summary>
		/// 스펙트럼 밴드 값을 가져온다.
		/// </summary>
		/// <param name="bands"></param>
		/// <returns></returns>
		public int[] GetSpectrumBuffer(int bands, int specHeight)
		{
			if (!_isInit)
			{
				return null;
			}

			// Always 20 slots, regardless of bands. Slots at or beyond bands stay 0.
			int[] result = new int[20];

			_pcube.SampleSpectrum();

			double MaxSpectrum = Math.Pow(2, 16);

			for (int i = 0; i < bands; i++)
			{
				long value = _pcube.sp_val(i);

				if (value < 1)
				{
					value = 1;
				}
				else if (value > MaxSpectrum)
				{
					value = (long)MaxSpectrum;
				}

				// Maps raw values 1–65536 onto 0–1 logarithmically, then boosts higher bands more.
				// A full-scale value gives (1.5 − 0.9) × 11 = 6 at band 0, squared and divided by
				// 1.5 to 24. At band 10 it gives 14, which becomes 130 before the specHeight cap.
				float tmp = (float)(Math.Log10(value) / Math.Log10(MaxSpectrum));

				if (tmp > 1.0f)
				{
					tmp = 1.0f;
				}

				result[i] = (int)((tmp * (1.5f + (i * 0.07f)) - 0.9f) * 11f);

				if (result[i] < 0)
				{
					result[i] = 0;
				}

				result[i] = (int)((result[i] * result[i]) / 1.5f);

				if (result[i] > specHeight)
				{
					result[i] = specHeight;
				}
			}

			// When slots 16–19 all sit at specHeight, every requested band is reset to 0.
			if (result[19] == specHeight && result[18] == specHeight && result[17] == specHeight && result[16] == specHeight)
			{
				for (int i = 0; i < bands; i++)
				{
					result[i] = 0;
				}
			}

			return result;
		}
	}
}
