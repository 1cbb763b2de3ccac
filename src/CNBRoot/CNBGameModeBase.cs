/*
 * Contract each game mode fills: level setup, start, restart, pause and a reaction to small-brick
 * collisions.
 */
using UnityEngine;
namespace CNBRoot
{
    public abstract class CNBGameModeBase : MonoBehaviour
    {
        public abstract void Init();
        public abstract void StartLaunch();
        public abstract void ReStartLaunch();
        public abstract void StopLaunch();
        public abstract void AfterSmallBricksCrash();
    }
}
