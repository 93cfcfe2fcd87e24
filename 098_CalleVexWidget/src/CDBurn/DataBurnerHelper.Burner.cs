/*
 * Attaches the helper's progress, verify, buffer, test-write and name-collision handlers to
 * m_currentBurner, and removes the same five. Both methods use the burner the field holds when
 * they are called, so the removal must come before the field changes.
 */
namespace CalleVex.Widget.CDBurn
{
    internal partial class DataBurnerHelper
    {
        /// <summary>
        /// Hands the burner's callbacks of a burn to this helper's handlers.
        /// </summary>
        private void InitCurrentBurnner()
        {
            m_currentBurner.OnProgress += OnProgress;
            m_currentBurner.OnVerify += OnVerify;
            m_currentBurner.OnBuffer += OnBuffer;
            m_currentBurner.OnTestWriteDisabled += OnTestWriteDisabled;
            m_currentBurner.OnNameCollision += OnNameCollision;
        }

        private void UnInitCurrentBurnner()
        {
            m_currentBurner.OnProgress -= OnProgress;
            m_currentBurner.OnVerify -= OnVerify;
            m_currentBurner.OnBuffer -= OnBuffer;
            m_currentBurner.OnTestWriteDisabled -= OnTestWriteDisabled;
            m_currentBurner.OnNameCollision -= OnNameCollision;
        }
    }
}
