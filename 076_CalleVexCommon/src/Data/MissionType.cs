/*
 * Serializable mission outcome: None 0, Complete 1, Failure 2.
 */
using System;

namespace CalleVex.Common.Data
{
    [Serializable]
    public enum MissionType
    {
        None = 0,
        Complete = 1,
        Failure = 2,
    }
}
