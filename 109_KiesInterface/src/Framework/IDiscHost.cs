/*
 * Contract for a cloneable optical disc drive plug-in, addressed by its drive letter.
 */
using System;

namespace Kies.Interface.Framework
{
    public interface IDiscHost : IPlugin, ICloneable
    {
        string DriveLetter { get; set; }

        bool IsAudioCD(string driveLetter);

        void Eject();
        void CanCel();
    }
}
