/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using UnityEngine;

namespace Happy_BuYu.Miner
{ 
    public class UI_MinerMultiplayerMatching
    {
        public UI_MinerMultiplayerMatching()
        {
        }
    }
}
