/*
 * Declares the eight callbacks a game script must implement: six stages of the draw timer, the end
 * of the result spin and a missing result. All are abstract, so each game subclass supplies its
 * own handling.
 */
using UnityEngine;

namespace Assets.scripts.Games
{
    /// <summary>
    /// Receives the draw timer's events and the result windows' completion.
    /// </summary>
    public abstract class GameEventHandler : MonoBehaviour
    {
        public abstract void Event_OnTimer_LastChance();

        public abstract void Event_OnTimer_NoMoreBet();

        public abstract void Event_OnTimer_CollectResult();

        public abstract void Event_OnTimer_CollectResultSecond();

        public abstract void Event_OnTimer_StartSpin();

        public abstract void Event_OnTimer_StartNextDraw();

        public abstract void Event_OnResultSpinCompleted();

        public abstract void Event_OnNoResultFoundError();
    }
}
