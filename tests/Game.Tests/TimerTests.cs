using System;
using System.Collections.Generic;
using Assets.scripts.Games;
using Assets.scripts.Timer;
using Models;
using Static;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The draw timer that every timed game rests on, driven frame by frame in game time.
    /// </summary>
    public class TimerTests : IDisposable
    {
        /// <summary>
        /// Records event names in the order the timer raises them. Spin-completed and no-result
        /// events are recorded too, so either one appearing would fail the sequence check.
        /// </summary>
        private class Recorder : GameEventHandler
        {
            public readonly List<string> Events = new List<string>();
            public override void Event_OnTimer_LastChance() => Events.Add("LastChance");
            public override void Event_OnTimer_NoMoreBet() => Events.Add("NoMoreBet");
            public override void Event_OnTimer_CollectResult() => Events.Add("CollectResult");
            public override void Event_OnTimer_CollectResultSecond() => Events.Add("CollectResultSecond");
            public override void Event_OnTimer_StartSpin() => Events.Add("StartSpin");
            public override void Event_OnTimer_StartNextDraw() => Events.Add("StartNextDraw");
            public override void Event_OnResultSpinCompleted() => Events.Add("SpinCompleted");
            public override void Event_OnNoResultFoundError() => Events.Add("NoResult");
        }

        public void Dispose()
        {
            StandInPlayer.Reset();
            Static_RuntimeVariable.Retailer_Data_clear();
        }

        [Fact]
        public void TheTimerFiresEachEventOnceInOrderAndLocksInputForTheLastSeconds()
        {
            Static_RuntimeVariable.Retailer_Data = new RetailerLogin_Response { Code = "R1", Balance = 100 };
            var recorder = new GameObject("Game").AddComponent<Recorder>();
            var bar = new GameObject("Timer").AddComponent<HealthBar>();
            // Fills the bar's fields the way the scene builder does, before the bar is used.
            Example.SceneBuilder.Fill(bar);
            bar.EventCompleteListener = recorder;
            StandInPlayer.RunFrame(0.02f);

            var now = DateTime.Now;
            // The draw is 20 s from now, the timer starts now, and the length is 20.
            bar.StartTimer(now.AddSeconds(20), now, 20);
            var locked = new List<bool>();
            var allowed = new List<bool>();
            // 100 frames of 0.25 s cover 25 s, past the draw time, so every expected event has its
            // chance to fire.
            for (int i = 0; i < 100; i++)
            {
                StandInPlayer.RunFrame(0.25f);
                locked.Add(Static_RuntimeVariable.LockUserInput);
                allowed.Add(bar.AllowBet());
            }

            Assert.Equal(new[] { "LastChance", "NoMoreBet", "CollectResult", "StartSpin", "CollectResultSecond" }, recorder.Events);
            // 21 s to go counted down by a quarter second a frame: open until 5 s are left.
            Assert.False(locked[0]);
            // Frame i ends after (i+1)·0.25 s. Of the 21 s, frame 62 leaves 5.25 s and frame 64
            // leaves 4.75 s, so the lock turns on between them. Frame 63, at exactly 5 s, is not
            // checked.
            Assert.False(locked[62]);
            Assert.True(locked[64]);
            Assert.True(locked[99]);
            // AllowBet must be the inverse of the lock on every one of the 100 frames.
            Assert.Equal(locked.ConvertAll(x => !x), allowed);
        }
    }
}
