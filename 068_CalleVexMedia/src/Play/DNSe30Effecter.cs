/*
 * Declares the entry points of the native DNSe.dll audio effects (clarity, equalizer, headphone
 * and speaker 3D, bass, reverb and upscaling) and drives them from one instance. DNSe_Init
 * configures every stage for a sample rate with default settings and switches them all off.
 * DNSe_Preset_SetParameters then sets the parameters of the stages a preset uses and pushes a
 * seven-entry on/off array with DNSe_SetAlg. TransForm runs the enabled stages over an interleaved
 * buffer. The instance keeps the equalizer gains and on/off flags between calls, and the static
 * lists give display names for presets and genres.
 */
using System.Runtime.InteropServices;
using CalleVex.Common.Resources;

namespace CalleVex.Media.Play
{
    public class DNSe30Effecter
    {
        #region DllImport

        /// <summary>
        /// Each stage has setup calls, such as a sample-rate or parameter setter, and a Process
        /// call taking separate left and right byte buffers; TransForm itself goes only through the
        /// interleaved entry point further down.
        /// </summary>
        [DllImport("DNSe.dll")]
        public static extern void DNSe_AudioUpscale_Init(int SamplingRate, int NumOfCh);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_AudioUpscale_Process(byte[] left, byte[] right, int size);
        [DllImport("DNSe.dll")]
        public static extern int DNSe_AudioUpscale_SetMode(int PSR_level, int PSR_cutoff);

        [DllImport("DNSe.dll")]
        public static extern void DNSe_3D_SetParam(int eff, int rev, int hrdel);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_3D_SetFs(int Fs);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_3D_Process(byte[] left, byte[] right, int n);

        [DllImport("DNSe.dll")]
        public static extern void DNSe_Bass_Init();
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Bass_SetFs(int Fs);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Bass_SetFc(int Fc);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Bass_SetEffect(int Effect);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Bass_Process(byte[] left, byte[] right, int n);

        [DllImport("DNSe.dll")]
        public static extern void DNSe_Clarity_SetEffect(int lev);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Clarity_SetFs(int Fs);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Clarity_Process(byte[] in_left, byte[] in_right, int blocklength);

        [DllImport("DNSe.dll")]
        public static extern void FastXdBReducer(byte[] inout, int db, int n);

        [DllImport("DNSe.dll")]
        public static extern void DNSe_EQ_ClearBuff();
        [DllImport("DNSe.dll")]
        public static extern void DNSe_EQ_GetCoeff(int[] Gain, int Fs);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_EQ_Process(byte[] x, byte[] y, int len);

        [DllImport("DNSe.dll")]
        public static extern void DNSe_InitReverb(int fs);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_DoReverb(byte[] x, byte[] y, int n);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_SetLevel(int level);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_SetRoomSize(int preset);

        [DllImport("DNSe.dll")]
        public static extern void DNSe_Spk3D_Init();
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Spk3D_SetEffect(int paramind);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Spk3D_Process(byte[] left, byte[] right, int n);

        /// <summary>
        /// Takes a raw pointer to the sample buffer, so the caller must keep that memory valid for
        /// the length of the call.
        /// </summary>
        [DllImport("DNSe.dll")]
        public static extern void DNSe_Process_Interleaved(System.IntPtr pbuf, int db, int n);

        /// <summary>
        /// Switches stages on and off from an int array; this class always passes its seven-entry
        /// _alg.
        /// </summary>
        [DllImport("DNSe.dll")]
        public static extern void DNSe_SetAlg(int[] flag);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_GetAlg(System.IntPtr flag);
        [DllImport("DNSe.dll")]
        public static extern void DNSe_SetInputMode(int flag);
        #endregion

        #region Member variable>
        /// <summary>
        /// Seven equalizer band gains, all 12 at construction. Presets overwrite them in place and
        /// they are never reset, so a later DNSe_Init computes coefficients from the last preset's
        /// gains; after MODE_ROCK, for example, band 2 is 7 rather than 12.
        /// </summary>
        private int[] _eqGain = new int[7] { 12, 12, 12, 12, 12, 12, 12 };
        /// <summary>
        /// On/off flags sent to DNSe_SetAlg, 0 off and 1 on. The indices follow _enumDNSeType, so 0
        /// is clarity, 1 equalizer, 2 headphone 3D, 3 speaker 3D, 4 bass, 5 reverb and 6 upscale,
        /// matching the setup calls each preset pairs with them.
        /// </summary>
        private int[] _alg = new int[7];
        #endregion

        #region Public

        /// <summary>
        /// The mode argument of DNSe_Preset_SetParameters is compared with these ordinals, and
        /// EqualizerList gives its names in the same order, so a list index can be passed as the
        /// mode.
        /// </summary>
        public enum _enumDNSePreset
        {
            MODE_NORMAL,
            MODE_STUDIO,
            MODE_ROCK,
            MODE_CLASSICAL,
            MODE_JAZZ,
            MODE_BALLAD,
            MODE_CLUB,
            MODE_RNB,
            MODE_DANCE,
            MODE_CAFE,
            MODE_CONCERT,
            MODE_CHURCH,
        }

        public enum _enumDNSeType
        {
            CLARITY,
            EQ,
            HP_3D,
            SPK_3D,
            BASS,
            REVERB,
            AUPSCALE,
        }

        public enum _enumDNSeStereo
        {
            MONO,
            STEREO,
        }

        /// <summary>
        /// Sets every stage up for sample rate fs: upscaling for two channels, clarity level 10,
        /// headphone 3D (9, 9, 16), speaker 3D effect 4, bass cutoff 15 with effect 12, and reverb
        /// room size 10 at level 10. Presets later replace some of these, but no preset changes the
        /// speaker 3D setting.
        /// </summary>
        public void DNSe_Init(int fs)
        {
            DNSe_AudioUpscale_Init(fs, 2);

            DNSe_Clarity_SetFs(fs);
            DNSe_Clarity_SetEffect(10);
            DNSe_EQ_ClearBuff();
            DNSe_EQ_GetCoeff(_eqGain, fs);
            DNSe_3D_SetFs(fs);
            DNSe_3D_SetParam(9, 9, 16);
            DNSe_Spk3D_Init();
            DNSe_Spk3D_SetEffect(4);

            DNSe_Bass_Init();
            DNSe_Bass_SetFs(fs);
            DNSe_Bass_SetFc(15);
            DNSe_Bass_SetEffect(12);
            DNSe_InitReverb(fs);
            DNSe_SetRoomSize(10);
            DNSe_SetLevel(10);    
            // Initialisation ends with every stage switched off, so no effect is heard until a
            // preset call turns some on.
            DNSe_Alg_Off();
            DNSe_SetInputMode(1);
        }

        /// <summary>
        /// Zeroes all seven flags and pushes them to the DLL at once, so the native side sees every
        /// stage off even before the caller sets new flags.
        /// </summary>
        private void DNSe_Alg_Off()
        {
            _alg[0] = 0;
            _alg[1] = 0;
            _alg[2] = 0;
            _alg[3] = 0;
            _alg[4] = 0;
            _alg[5] = 0;
            _alg[6] = 0;
            DNSe_SetAlg(_alg);
        }

        /// <summary>
        /// pSize is halved with integer division before the call, so 4096 gives 2048 and an odd
        /// 4097 also gives 2048; the fixed 6 goes to the db parameter.
        /// </summary>
        public void TransForm(System.IntPtr pBuf, int pSize)
        {
            DNSe_Process_Interleaved(pBuf, 6, pSize/2);
        }

        /// <summary>
        /// Everything is switched off first. Clarity and upscaling are then set from the two flags
        /// whatever the mode, and the switch enables and configures the stages of the chosen
        /// preset. The flags reach the DLL only in the final DNSe_SetAlg. A mode outside the enum
        /// matches no case, leaving just clarity and upscaling on if requested. fs is used only to
        /// recompute equalizer coefficients.
        /// </summary>
        public void DNSe_Preset_SetParameters(int mode, bool isClarity, bool isUpscale, int fs)
        {
            DNSe_Alg_Off();

            if (isClarity)
            {
                _alg[0] = 1;
                // Clarity's level is put back to 10, the value DNSe_Init uses.
                DNSe_Clarity_SetEffect(10);
            }
            else
                _alg[0] = 0;

            if (isUpscale)
                _alg[6] = 1;
            else
                _alg[6] = 0;
                
            switch (mode)
            {
                // Studio, Rock, Classical, Jazz and Dance each load seven gains, recompute the
                // equalizer coefficients and enable the equalizer, headphone 3D and bass stages
                // with preset-specific settings.
                case (int) _enumDNSePreset.MODE_STUDIO:
                {
                    _alg[1] = 1;
                    _eqGain[0] = 12;
                    _eqGain[1] = 14;
                    _eqGain[2] = 12;
                    _eqGain[3] = 14;
                    _eqGain[4] = 12;
                    _eqGain[5] = 12;
                    _eqGain[6] = 14;
                    DNSe_EQ_GetCoeff(_eqGain, fs);
                    _alg[2] = 1;
                    // The three values go to DNSe_3D_SetParam unchanged; across the presets only
                    // the first two vary, and the third stays at 16.
                    DNSe_3D_SetParam(6, 1, 16);
                    _alg[4] = 1;
                    DNSe_Bass_SetFc(0);
                    DNSe_Bass_SetEffect(4);
                    break;
                }
                case (int)_enumDNSePreset.MODE_ROCK:
                {
                            _alg[1] = 1;
                            _eqGain[0] = 15;
                            _eqGain[1] = 14;
                            _eqGain[2] = 7;
                            _eqGain[3] = 5;
                            _eqGain[4] = 15;
                            _eqGain[5] = 17;
                            _eqGain[6] = 15;
                            DNSe_EQ_GetCoeff(_eqGain, fs);
                            _alg[2] = 1;
                            DNSe_3D_SetParam(6, 1, 16);
                            _alg[4] = 1;
                            DNSe_Bass_SetFc(2);
                            DNSe_Bass_SetEffect(8);
                    break;
                }
                case (int)_enumDNSePreset.MODE_CLASSICAL:
                {
                            _alg[1] = 1;
                            _eqGain[0] = 11;
                            _eqGain[1] = 11;
                            _eqGain[2] = 11;
                            _eqGain[3] = 13;
                            _eqGain[4] = 15;
                            _eqGain[5] = 15;
                            _eqGain[6] = 16;
                            DNSe_EQ_GetCoeff(_eqGain, fs);
                            _alg[2] = 1;
                            DNSe_3D_SetParam(8, 1, 16);
                            _alg[4] = 1;
                            DNSe_Bass_SetFc(0);
                            DNSe_Bass_SetEffect(4);
                    break;
                }
                case (int)_enumDNSePreset.MODE_JAZZ:
                {
                            _alg[1] = 1;
                            _eqGain[0] = 12;
                            _eqGain[1] = 10;
                            _eqGain[2] = 16;
                            _eqGain[3] = 12;
                            _eqGain[4] = 14;
                            _eqGain[5] = 12;
                            _eqGain[6] = 10;
                            DNSe_EQ_GetCoeff(_eqGain, fs);
                            _alg[2] = 1;
                            DNSe_3D_SetParam(8, 1, 16);
                            _alg[4] = 1;
                            DNSe_Bass_SetFc(0);
                            DNSe_Bass_SetEffect(4);
                    break;
                }
                // Ballad, Club and RNB set gains and enable the equalizer but leave the 3D and
                // bass flags at 0, so their 3D and bass calls only change stored settings while
                // those stages stay off; Ballad's gains equal Jazz's.
                case (int)_enumDNSePreset.MODE_BALLAD:
                {
                            _alg[1] = 1;
                            _eqGain[0] = 12;
                            _eqGain[1] = 10;
                            _eqGain[2] = 16;
                            _eqGain[3] = 12;
                            _eqGain[4] = 14;
                            _eqGain[5] = 12;
                            _eqGain[6] = 10;
                            DNSe_EQ_GetCoeff(_eqGain, fs);
                            _alg[2] = 0;
                            DNSe_3D_SetParam(8, 1, 16);
                            _alg[4] = 0;
                            DNSe_Bass_SetFc(4);
                            DNSe_Bass_SetEffect(10);
                    break;
                }
                case (int)_enumDNSePreset.MODE_CLUB:
                {
                            _alg[1] = 1;
                            _eqGain[0] = 19;
                            _eqGain[1] = 17;
                            _eqGain[2] = 9;
                            _eqGain[3] = 7;
                            _eqGain[4] = 15;
                            _eqGain[5] = 19;
                            _eqGain[6] = 18;
                            DNSe_EQ_GetCoeff(_eqGain, fs);
                            _alg[2] = 0;
                            DNSe_3D_SetParam(8, 1, 16);
                            _alg[4] = 0;
                            DNSe_Bass_SetFc(4);
                            DNSe_Bass_SetEffect(10);
                    break;
                }
                case (int)_enumDNSePreset.MODE_RNB:
                {
                            _alg[1] = 1;
                            _eqGain[0] = 13;
                            _eqGain[1] = 19;
                            _eqGain[2] = 15;
                            _eqGain[3] = 13;
                            _eqGain[4] = 13;
                            _eqGain[5] = 15;
                            _eqGain[6] = 11;
                            DNSe_EQ_GetCoeff(_eqGain, fs);
                            _alg[2] = 0;
                            DNSe_3D_SetParam(8, 1, 16);
                            _alg[4] = 0;
                            DNSe_Bass_SetFc(4);
                            DNSe_Bass_SetEffect(10);
                    break;
                }
                case (int)_enumDNSePreset.MODE_DANCE:
                {
                            _alg[1] = 1;
                            _eqGain[0] = 13;
                            _eqGain[1] = 16;
                            _eqGain[2] = 7;
                            _eqGain[3] = 5;
                            _eqGain[4] = 14;
                            _eqGain[5] = 13;
                            _eqGain[6] = 9;
                            DNSe_EQ_GetCoeff(_eqGain, fs);
                            _alg[2] = 1;
                            DNSe_3D_SetParam(8, 2, 16);
                            _alg[4] = 1;
                            DNSe_Bass_SetFc(0);
                            DNSe_Bass_SetEffect(10);
                    break;
                }
                // Cafe, Concert and Church enable only reverb, choosing room sizes 1, 5 and 10
                // with levels 7, 7 and 9. The equalizer gains stay as the last equalizer preset
                // left them, but the equalizer is off.
                case (int)_enumDNSePreset.MODE_CAFE:
                {
                            _alg[5] = 1;
                            DNSe_SetRoomSize(1);
                            DNSe_SetLevel(7);
                            break;
                }
                case (int)_enumDNSePreset.MODE_CONCERT:
                {
                            _alg[5] = 1;
                            DNSe_SetRoomSize(5);
                            DNSe_SetLevel(7);
                            break;
                }
                case (int)_enumDNSePreset.MODE_CHURCH:
                {
                            _alg[5] = 1;
                            DNSe_SetRoomSize(10);
                            DNSe_SetLevel(9);
                            break;
                }
                // Normal enables nothing beyond the clarity and upscaling flags chosen above.
                case (int)_enumDNSePreset.MODE_NORMAL:
                {
                            break;
                }
            }
            // One push of the finished flags, so the DLL receives the whole preset in a single
            // call.
            DNSe_SetAlg(_alg);
        }
        #endregion

        #region Public Property
        /// <summary>
        /// Builds a new list on every read, holding the localized preset names in _enumDNSePreset
        /// order.
        /// </summary>
        public static System.Collections.Generic.List<string> EqualizerList
        {
            get
            {
                return new System.Collections.Generic.List<string>
                {
                    Res.CTM_EqualizerNormal,
                    Res.CTM_EqualizerStudio,
                    Res.CTM_EqualizerRock,
                    Res.CTM_EqualizeClassical,
                    Res.CTM_EqualizeJazz,
                    Res.CTM_EqualizerBalad,
                    Res.CTM_EqualizerClub,
                    Res.CTM_EqualizerRNB,
                    Res.CTM_EqualizerDance,
                    Res.CTM_EqualizerCafe,
                    Res.CTM_EqualizerConcert,
                    Res.CTM_EqualizerChurch
                };
            }
        }

        /// <summary>
        /// Also rebuilt on every read; index 0 is a localized not-available entry and the rest are
        /// fixed English genre names.
        /// </summary>
        public static System.Collections.Generic.List<string> GenreList
        {
            get
            {
                return new System.Collections.Generic.List<string>
                {
                    Res.CTM_NotAvailable,
                    "Alternative/Indie",
                    "Blues",
                    "Children's",
                    "Classical",
                    "Comedy/Spoken",
                    "Country",
                    "Dance",
                    "Easy Listening",
                    "Electronica",
                    "Folk",
                    "Religious",
                    "House",
                    "Holiday",
                    "Jazz",
                    "Latin",
                    "Others",
                    "Soundtrack",
                    "New Age",
                    "Pop",
                    "R&B/Soul",
                    "Rap/Hip Hop",
                    "Reggae",
                    "Rock",
                    "Trance",
                    "Unknown",
                    "Vocal",
                    "World"
                };
            }
        }
        #endregion
    }
}
