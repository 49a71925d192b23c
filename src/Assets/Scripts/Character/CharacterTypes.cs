using UnityEngine;

namespace SyneDor.Character
{
    /// <summary>
    /// Describes different character types.
    /// </summary>
    public enum CharacterTypes
    {
        // Unknown / No Character
        None = 0,
        // Main Boss
        RaidBoss,
        // Main Character
        Hero,
        // Spawnables Minions
        Minion
    }
}
