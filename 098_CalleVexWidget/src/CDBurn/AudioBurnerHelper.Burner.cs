/*
 * Attaches this helper's progress, buffer, underrun, session-close and test-write handlers to the
 * burner in m_currentAudioBurner, and detaches the same six. Both methods act on whatever that
 * field holds when they are called. The detach must therefore run before the field is pointed at
 * another burner, or the old burner keeps calling these handlers.
 */
using RocketDivision.StarBurnX;

namespace CalleVex.Widget.CDBurn {
    public partial class AudioBurnerHelper {
        /// <summary>
        /// Hands the burner's callbacks of a burn to this helper's handlers.
        /// </summary>
        private void InitAudioBurner() {
            m_currentAudioBurner.OnProgress += OnProgress;
            m_currentAudioBurner.OnBuffer += OnBuffer;
            m_currentAudioBurner.OnBufferUnderrun += OnBufferUnderrun;
            m_currentAudioBurner.OnCloseSessionBegin += OnCloseSessionBegin;
            m_currentAudioBurner.OnCloseSessionEnd += OnCloseSessionEnd;
            m_currentAudioBurner.OnTestWriteDisabled += OnTestWriteDisabled;
        }

        private void UninitAudioBurner() {
            m_currentAudioBurner.OnProgress -= OnProgress;
            m_currentAudioBurner.OnBuffer -= OnBuffer;
            m_currentAudioBurner.OnBufferUnderrun -= OnBufferUnderrun;
            m_currentAudioBurner.OnCloseSessionBegin -= OnCloseSessionBegin;
            m_currentAudioBurner.OnCloseSessionEnd -= OnCloseSessionEnd;
            m_currentAudioBurner.OnTestWriteDisabled -= OnTestWriteDisabled;
        }
    }
}
