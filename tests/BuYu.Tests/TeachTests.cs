using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.Game;
using Happy_BuYu.NewComerTeach;
using UnityEngine;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>
    /// The new player's tutorial, played as a person plays it: the Player starts, the login's
    /// first-run question offers the tutorial (UI_LoginBase.AlertNewPlayerTeach), and the tutorial room runs
    /// its steps (UI_NewPlayerTeach, panel 215) against the server stand-in. The tutorial room steps its
    /// fish and shots on the wall clock (Teach_GameContain.FixedUpdate), so under the load of the other
    /// Players the scripted step-two shot can miss the fish that ends the step: the class runs alone.
    /// </summary>
    [Collection("tutorial")]
    public class TeachTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string Teach = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_NewPlayerTeach";
        const string Question = PlayerRun.Alert + "/messageContent";
        const string Content = Teach + "/Teach_Display/Lab_Content";
        const string Finger = Teach + "/Obj_Finger/Finger_Area";
        const string Room = "HappyUI_li/UICamera";
        const string Bet = Room + "/CenterAnchor/BY_PlaneInfoPanel/gun_score_bg_spr_0/gun_score_lab_0";
        const string Operation = Room + "/TopRightAnchor/BY_OperationPanel";
        const string Lottery = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_ChooseLotteryPanel";

        readonly string home = PlayerRun.NewHome();

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        string Prefs { get { return File.ReadAllText(Path.Combine(home, "BuYu", "PlayerPrefs.json")); } }

        [Fact]
        public void DecliningGoesStraightToTheLobbyAndIsNotAskedAgain()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.Until(() => (p.Label(Question) ?? "").Contains("捕鱼")), p.Log);
                // "played before": the confirm button.
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.Null(p.Tree("NewLoad"));
                Assert.Contains("\"NewPlayerTeach\":1", Prefs);
            }
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.Until(() => p.Tree(PlayerRun.LoginPanel + "/btn_QQ") != null), p.Log);
                Assert.Null(p.Tree(PlayerRun.Alert));
            }
        }

        [Fact]
        public void AcceptingPlaysTheTutorialToItsEndAndTheLobby()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                List<string> steps = new List<string>();
                Accept(p, steps);
                p.Wait(3.5f);
                p.Click(Finger);
                // 2: a tap on the finger fires at the fish it shows; the catch lands and the step ends.
                Next(p, steps);
                p.Wait(3.5f);
                p.Click(Finger);
                // 3: holding the finger down fires on; the eighth shot catches.
                Next(p, steps);
                p.Wait(3.5f);
                p.Command("press " + Finger + " down");
                p.Command("mouse 640 360 down");
                // 4: the higher bet is unlocked with the gems the tutorial gave.
                Next(p, steps);
                p.Command("mouse 640 360 up");
                p.Command("press " + Finger + " up");
                Assert.Equal("1", p.Label(Bet));
                p.Wait(3.5f);
                p.Click(Finger);
                // 5: the lock prop it gave; 6: auto fire (a tap on the screen starts it). Step 6 hides
                // the text box: only the finger, on the auto fire button, shows it (its arrow hidden).
                Next(p, steps);
                Assert.Equal("2", p.Label(Bet));
                p.Wait(3.5f);
                p.Click(Finger);
                Assert.True(p.Until(() => p.Tree(Teach + "/Teach_Display") == null && p.Tree(Teach + "/Obj_Finger/Obj_Effect") != null
                    && p.Tree(Teach + "/Obj_Finger/Obj_Effect/arrow_spr") == null), p.Log);
                steps.Add("6");
                p.Wait(3.5f);
                Tap(p);
                // 7: locked auto fire catches the award-pool fish; 8: the draw.
                Next(p, steps);
                p.Wait(3.5f);
                Tap(p);
                Next(p, steps);
                p.Wait(3.5f);
                p.Click(Finger);
                p.Wait(1);
                p.Click(Finger);
                Assert.True(p.Until(() => p.Tree(Lottery + "/confirm_btn") != null), p.Log);
                p.Click(Lottery + "/confirm_btn");
                p.Wait(3);
                p.Click(Lottery + "/pai_all/pai_3/pai");
                // 9: the end, then back to the login and on to the lobby.
                Next(p, steps);
                Assert.Equal(9, steps.Distinct().Count());
                Assert.True(p.GuestLogIn(), p.Log);
            }
        }

        [Fact]
        public void AStepWaitsForTheActionItAsksFor()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                List<string> steps = new List<string>();
                Accept(p, steps);
                // Step 2 asks for a tap on the fish the finger shows: a tap elsewhere and the room's
                // prop button leave it waiting.
                Next(p, steps);
                p.Wait(3.5f);
                p.Command("mouse 100 650 down");
                p.Command("mouse 100 650 up");
                p.Click(Operation + "/prop_1_btn");
                p.Wait(6);
                Assert.Equal(steps[1], p.Label(Content));
                p.Click(Finger);
                Next(p, steps);
            }
        }

        /// <summary>
        /// A locked shot that reaches the aim marker after its fish has gone (not among the fish it
        /// is tested against) bursts into an empty net: no other fish is hit or put in the net
        /// (Teach_ShotBase.CollisionObject).
        /// </summary>
        [Fact]
        public void ALockedShotWhoseFishHasGoneHitsNoOtherFish()
        {
            Teach_PlayerNode player = new Teach_PlayerNode();
            player.m_iLockFishMainId[0] = 5;
            player.m_iLockFishSubId[0] = 1;
            Teach_UIMediator.CreateInstance().m_dropPanel = new GameObject("BY_DropPanel").AddComponent<Happy_BuYu.NewComerTeach.BY_DropPanel>();
            Teach_UIMediator.Instance.m_dropPanel.aimFish0 = new GameObject("aimFish0").AddComponent<UISprite>();
            Teach_GameContain contain = new GameObject("GameContain").AddComponent<Teach_GameContain>();
            contain.m_gunCamera = new GameObject("FishGunCamera").AddComponent<Camera>();
            contain.m_uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            Teach_GameContain.SetInstance(contain);
            try
            {
                LockedShot shot = new LockedShot();
                StillFish other = new StillFish { m_iMainID = 7, m_iSubID = 1 };
                Assert.True(shot.CollisionObject(new List<BY_IBumped> { other }));
                Assert.True(shot.exploded);
                Assert.Null(shot.netFish);
                Assert.False(other.hit);
            }
            finally
            {
                Teach_GameContain.SetInstance(null);
                Teach_UIMediator.ReleaseInstance();
                Teach_PlayerNode.m_instance = null;
            }
        }

        /// <summary>The player's own bullet, locked on fish 5/1 (seat 0) and already at the aim marker.</summary>
        class LockedShot : Teach_ShotBase
        {
            public bool exploded;
            public Teach_FishBase netFish;

            public LockedShot()
            {
                m_bSelf = true;
                m_bLockShot = true;
                m_iInitFishMainId = 5;
                m_iInitFishSubId = 1;
                m_iVirtualPos = 0;
                m_shotObj = new GameObject("shot");
                m_lisCollisionPoint.Add(new CollisionPoint());
            }

            public override void Explosion(Teach_FishBase fishBase)
            {
                exploded = true;
                netFish = fishBase;
            }
        }

        class StillFish : Teach_FishBase
        {
            public bool hit;

            public override void Hit()
            {
                hit = true;
            }
        }

        /// <summary>Answers the first-run question with "never played" and waits for the first step.</summary>
        static void Accept(PlayerRun p, List<string> steps)
        {
            Assert.True(p.Until(() => (p.Label(Question) ?? "").Contains("捕鱼")), p.Log);
            p.Click(PlayerRun.Alert + "/alert_cancel2_btn");
            Next(p, steps);
        }

        /// <summary>Waits for the next step's text (panel 215) and notes it.</summary>
        static void Next(PlayerRun p, List<string> steps)
        {
            string last = steps.LastOrDefault();
            string seen = null;
            Assert.True(p.Until(() => !string.IsNullOrEmpty(seen = p.Label(Content)) && seen != last), p.Log);
            steps.Add(seen);
        }

        /// <summary>A tap on the finger: the panel's click and the touch the guns read.</summary>
        static void Tap(PlayerRun p)
        {
            p.Click(Finger);
            p.Command("mouse 640 360 down");
            p.Command("mouse 640 360 up");
        }
    }

    [CollectionDefinition("tutorial", DisableParallelization = true)]
    public class TutorialCollection
    {
    }
}
