/*
 * Wraps a native audio effect library. DNSe_Init sets up every effect module for a sample rate and
 * leaves them all disabled, DNSe_Preset_SetParameters turns chosen effects on for a preset number,
 * and TransForm runs the enabled chain over an interleaved buffer. Which modules run is held in
 * the seven-entry _alg flag array, indexed as in _enumDNSeType, and sent to the library with
 * DNSe_SetAlg after each change. Equalizer gains live in _eqGain and are copied to unmanaged
 * memory whenever coefficients are recomputed. Presets pass the sample rate only to the equalizer,
 * so the other modules keep the rate given to DNSe_Init.
 */
namespace Kies.Common.MediaPlay
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class DNSe30Effecter
    {
        /// <summary>
        /// One on/off flag per effect, indexed like _enumDNSeType: 0 clarity, 1 EQ, 2 headphone 3D,
        /// 3 speaker 3D, 4 bass, 5 reverb, 6 upscale. Index 3 is only ever set to 0, by
        /// DNSe_Alg_Off.
        /// </summary>
        private int[] _alg = new int[7];
        /// <summary>
        /// Seven equalizer band gains, all 12 at start. Presets overwrite them and the values
        /// persist, so a later DNSe_Init computes coefficients from the last preset's gains rather
        /// than these defaults.
        /// </summary>
        private int[] _eqGain = new int[] { 12, 12, 12, 12, 12, 12, 12 };

        /// <summary>
        /// Clears every flag and sends the whole array at once, so the library sees all effects off
        /// immediately.
        /// </summary>
        private void DNSe_Alg_Off()
        {
            this._alg[0] = 0;
            this._alg[1] = 0;
            this._alg[2] = 0;
            this._alg[3] = 0;
            this._alg[4] = 0;
            this._alg[5] = 0;
            this._alg[6] = 0;
            DNSe_SetAlg(this._alg);
        }

        /// <summary>
        /// Sets the sample rate fs on each module it initialises and loads fixed starting
        /// parameters, then disables all effects, so nothing is applied until a preset enables
        /// flags. The EQ buffer is cleared before coefficients are computed from _eqGain.
        /// </summary>
        public void DNSe_Init(int fs)
        {
            DNSe_AudioUpscale_Init(fs, 2);
            DNSe_Clarity_SetFs(fs);
            DNSe_Clarity_SetEffect(10);
            // Each gain is marshalled as a 4-byte int, so seven gains need 28 bytes; the block is
            // freed right after the coefficient call.
            IntPtr destination = Marshal.AllocHGlobal((int) (this._eqGain.Length * 4));
            Marshal.Copy(this._eqGain, 0, destination, this._eqGain.Length);
            DNSe_EQ_ClearBuff();
            DNSe_EQ_GetCoeff(destination, fs);
            Marshal.FreeHGlobal(destination);
            DNSe_3D_SetFs(fs);
            DNSe_3D_SetParam(9, 9, 0x10);
            DNSe_Spk3D_Init();
            DNSe_Spk3D_SetEffect(4);
            DNSe_Bass_Init();
            DNSe_Bass_SetFs(fs);
            DNSe_Bass_SetFc(15);
            DNSe_Bass_SetEffect(12);
            DNSe_InitReverb(fs);
            DNSe_SetRoomSize(10);
            DNSe_SetLevel(10);
            this.DNSe_Alg_Off();
            DNSe_SetInputMode(1);
        }

        public void TransForm(IntPtr pBuf, int pSize)
        {
            // The byte count is halved before the call, so a 4096-byte buffer is passed as 2048;
            // the second argument is fixed at 6.
            DNSe_Process_Interleaved(pBuf, 6, pSize / 2);
        }

        public void DNSe_Preset_SetParameters(int mode, bool isClarity, bool isUpscale, int fs)
        {
            // Starts from all effects off so flags from an earlier preset never carry over; the
            // library receives this cleared state before the final DNSe_SetAlg sends the new one.
            this.DNSe_Alg_Off();
            if (isClarity)
            {
                this._alg[0] = 1;
                DNSe_Clarity_SetEffect(10);
            }
            else
            {
                this._alg[0] = 0;
            }
            // Clarity and upscale are chosen by the caller regardless of mode; an unlisted mode,
            // such as 0 or 12, leaves only these two flags.
            this._alg[6] = isUpscale ? 1 : 0;
            // Allocated for every mode, including the reverb modes and unlisted modes that never
            // use it, and freed after the switch.
            IntPtr gainBuffer = Marshal.AllocHGlobal((int) (this._eqGain.Length * 4));
            switch (mode)
            {
                // Modes 1 to 4 and 8 enable EQ, headphone 3D and bass together, differing only in
                // gains and parameters.
                case 1:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 12, 14, 12, 14, 12, 12, 14 });
                    this.Apply3DAndBass(true, 6, 1, 0, 4);
                    break;

                case 2:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 15, 14, 7, 5, 15, 17, 15 });
                    this.Apply3DAndBass(true, 6, 1, 2, 8);
                    break;

                case 3:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 11, 11, 11, 13, 15, 15, 16 });
                    this.Apply3DAndBass(true, 8, 1, 0, 4);
                    break;

                case 4:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 12, 10, 16, 12, 14, 12, 10 });
                    this.Apply3DAndBass(true, 8, 1, 0, 4);
                    break;

                // Modes 5 to 7 enable EQ but pass false, so the 3D and bass flags stay off even
                // though their parameters are still sent to the library.
                case 5:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 12, 10, 16, 12, 14, 12, 10 });
                    this.Apply3DAndBass(false, 8, 1, 4, 10);
                    break;

                case 6:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 19, 17, 9, 7, 15, 19, 18 });
                    this.Apply3DAndBass(false, 8, 1, 4, 10);
                    break;

                case 7:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 13, 19, 15, 13, 13, 15, 11 });
                    this.Apply3DAndBass(false, 8, 1, 4, 10);
                    break;

                case 8:
                    this.ApplyEqGain(gainBuffer, fs, new int[] { 13, 16, 7, 5, 14, 13, 9 });
                    this.Apply3DAndBass(true, 8, 2, 0, 10);
                    break;

                // Modes 9 to 11 enable reverb only: EQ, 3D and bass stay off, and _eqGain keeps
                // the gains of whichever equalizer preset ran before.
                case 9:
                    this.ApplyReverb(1, 7);
                    break;

                case 10:
                    this.ApplyReverb(5, 7);
                    break;

                case 11:
                    this.ApplyReverb(10, 9);
                    break;
            }
            Marshal.FreeHGlobal(gainBuffer);
            // Flags are sent once, after every parameter call, so the library switches to the new
            // effect set in one step.
            DNSe_SetAlg(this._alg);
        }

        /// <summary>
        /// Overwrites _eqGain element by element from the preset, so gains must not hold more than
        /// seven entries. It then copies them into the caller's 28-byte buffer and recomputes
        /// coefficients for fs.
        /// </summary>
        private void ApplyEqGain(IntPtr gainBuffer, int fs, int[] gains)
        {
            this._alg[1] = 1;
            for (int i = 0; i < gains.Length; i++)
            {
                this._eqGain[i] = gains[i];
            }
            Marshal.Copy(this._eqGain, 0, gainBuffer, this._eqGain.Length);
            DNSe_EQ_GetCoeff(gainBuffer, fs);
        }

        /// <summary>
        /// A single flag drives both headphone 3D and bass. The last 3D argument is always the same
        /// value DNSe_Init uses.
        /// </summary>
        private void Apply3DAndBass(bool enabled, int effect, int reverb, int bassFc, int bassEffect)
        {
            this._alg[2] = enabled ? 1 : 0;
            DNSe_3D_SetParam(effect, reverb, 0x10);
            this._alg[4] = enabled ? 1 : 0;
            DNSe_Bass_SetFc(bassFc);
            DNSe_Bass_SetEffect(bassEffect);
        }

        /// <summary>
        /// Turns reverb on and sets its room size and level; reverb was initialised for the sample
        /// rate in DNSe_Init.
        /// </summary>
        private void ApplyReverb(int roomSize, int level)
        {
            this._alg[5] = 1;
            DNSe_SetRoomSize(roomSize);
            DNSe_SetLevel(level);
        }

        /// <summary>
        /// Every entry point loads from the same native library under External/MediaModules, and
        /// arrays are passed as pointers to their elements.
        /// </summary>
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_AudioUpscale_Init(int SamplingRate, int NumOfCh);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_AudioUpscale_Process(byte[] left, byte[] right, int size);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern int DNSe_AudioUpscale_SetMode(int PSR_level, int PSR_cutoff);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_3D_Process(byte[] left, byte[] right, int n);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_3D_SetFs(int Fs);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_3D_SetParam(int eff, int rev, int hrdel);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Bass_Init();
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Bass_Process(byte[] left, byte[] right, int n);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Bass_SetEffect(int Effect);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Bass_SetFc(int Fc);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Bass_SetFs(int Fs);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Clarity_Process(byte[] in_left, byte[] in_right, int blocklength);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Clarity_SetEffect(int lev);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Clarity_SetFs(int Fs);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_EQ_ClearBuff();
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_EQ_GetCoeff(IntPtr Gain, int Fs);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_EQ_Process(byte[] x, byte[] y, int len);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_DoReverb(byte[] x, byte[] y, int n);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_InitReverb(int fs);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_SetLevel(int level);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_SetRoomSize(int preset);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Spk3D_Init();
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Spk3D_Process(byte[] left, byte[] right, int n);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Spk3D_SetEffect(int paramind);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_Process_Interleaved(IntPtr pbuf, int db, int n);
        /// <summary>
        /// Takes the seven flags in _alg order.
        /// </summary>
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_SetAlg(int[] flag);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_GetAlg(IntPtr flag);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void DNSe_SetInputMode(int flag);
        [DllImport(@"External/MediaModules/DNSe.dll")]
        public static extern void FastXdBReducer(byte[] inout, int db, int n);

        /// <summary>
        /// Builds a new list on each read, so callers may change it freely. The first entry is the
        /// localized empty-menu text, followed by 27 fixed genre names.
        /// </summary>
        public static List<string> GenreList
        {
            get
            {
                List<string> list = new List<string>();
                list.Add(Kies.Locale.Resources.Res.MNU_Empty);
                list.Add("Alternative/Indie");
                list.Add("Blues");
                list.Add("Children's");
                list.Add("Classical");
                list.Add("Comedy/Spoken");
                list.Add("Country");
                list.Add("Dance");
                list.Add("Easy Listening");
                list.Add("Electronica");
                list.Add("Folk");
                list.Add("Religious");
                list.Add("House");
                list.Add("Holiday");
                list.Add("Jazz");
                list.Add("Latin");
                list.Add("Others");
                list.Add("Soundtrack");
                list.Add("New Age");
                list.Add("Pop");
                list.Add("R&B/Soul");
                list.Add("Rap/Hip Hop");
                list.Add("Reggae");
                list.Add("Rock");
                list.Add("Trance");
                list.Add("Unknown");
                list.Add("Vocal");
                list.Add("World");
                return list;
            }
        }

        public enum _enumDNSeStereo
        {
            MONO = 0,
            STEREO = 1
        }

        /// <summary>
        /// Values match the _alg indexes used by the flag writes above.
        /// </summary>
        public enum _enumDNSeType
        {
            CLARITY = 0,
            EQ = 1,
            HP_3D = 2,
            SPK_3D = 3,
            BASS = 4,
            REVERB = 5,
            AUPSCALE = 6
        }
    }
}
