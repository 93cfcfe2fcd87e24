/* Stand-in for the BASS audio engine's bass.dll, as far as the code calls it directly (068 and 106
   BassLibrary, BassManager: BASS_SetConfig; the rest goes through stubs/Bass.Net). There is no engine
   to configure: the setting is taken and has no effect. */

void BASS_SetConfig(unsigned int option, unsigned int value)
{
    (void)option;
    (void)value;
}
