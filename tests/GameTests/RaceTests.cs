/*
 * Checks ActMain and the rules it relies on: the start event, score items, the goal and its time
 * bonus, falling into a gap, pausing, jump height, road chips, walls and ceilings, the score cap
 * and map scrolling. GAME keeps its state in static fields shared by all tests, so the
 * constructor, which xUnit runs afresh for each test, reloads through Game.Load and calls ActInit.
 * The input lists given to Game.Run read as pad bit masks as in DX (4 right, 8 up, 1 down), with
 * Frames(k, n) used for k held over n frames; from the test comments, 16 acts as decide and 64 as
 * pause. When the inputs run out, ActMain returns -1.
 */
using System;
using shanago_dash;
using Xunit;

namespace GameTests
{
    // レース (ActMain) と、それが拠るプレイヤー・スコア・スクロールの決まり
    public class RaceTests
    {
        const int IＹ = 512 - 60;      // 道路の上に立つ車の中心
        /// <summary>
        /// The shared static player; tests that call Init overwrite the start position ActInit gave
        /// it.
        /// </summary>
        PLAYER pl = GAME.plプレイヤー;

        public RaceTests()
        {
            Game.Load();
            Game.Call("ActInit");
        }

        [Fact]
        public void StartEvent_ShowsTheTextWaitsForDecideThenCountsDownToPlay()
        {
            // 決定を押さなければ ▼ で待つ
            Assert.Equal(-1, Game.Run("ActMain", Game.Frames(0, 60)));
            // With no decide press the text stops at its B mark, so after 60 frames the stage is
            // still in the event and the first buffer line holds the text typed before the mark.
            Assert.Equal(GAME.I状態＿イベント, GAME.iゲーム状態);
            Assert.True(Game.Get<bool>("bキーウェイトフラグ"));
            Assert.Equal("スタートの文章", Game.Get<string[]>("sテキストバッファ")[0]);

            // 決定でイベントが終わり、カウントダウンの後プレイ、時間が進む
            Game.Call("ActInit");
            // After the countdown, 60 idle frames advance the clock by exactly one second, since
            // ActMain counts 60 frames per second.
            Assert.Equal(-1, Game.Run("ActMain", Game.ToPlay, Game.Frames(0, 60)));
            Assert.Equal(GAME.I状態＿プレイ, GAME.iゲーム状態);
            Assert.Equal(1, Game.Get<int>("i時間秒"));
        }

        [Fact]
        public void Play_RunningOverAScoreItemScoresWithAPopupAndTopSpeed()
        {
            // Holding right, P_Act is stepped until the score changes, with a cap of 120 frames.
            int iＸ = Game.FindColumn(7, GAME.IＧＨブロック＿スコア);
            GAME.iゲーム状態 = GAME.I状態＿プレイ;
            Game.Set("i入力", 4);
            for (int i = 0; i < 120 && Game.Get<int>("iスコア") == 0; i++)
            {
                Game.Call("P_Act");
            }

            int iスコア = Game.Get<int>("iスコア");
            // The item's value varies, so only its range and step of 1000 are checked; the chip
            // must then be blank, one popup used, and the top speed raised to 10.1, above the
            // road's 10.0 in the theory rows below.
            Assert.True(iスコア >= 1000 && iスコア <= 5000 && iスコア % 1000 == 0, iスコア.ToString());
            Assert.Equal(GAME.IＧＨブロック＿空白, GAME.GetMapData(iＸ, 7, 1));
            Assert.Equal(1, Game.Get<int>("iポップ使用数"));
            Assert.Equal(10.1, pl.GetMaxVelocity(), 6);
        }

        [Fact]
        public void Play_ReachingTheGoalClearsWithATimeBonusThenTheMenuReturnsToTitle()
        {
            // The car starts 100 px left of the goal column on row 8.
            pl.Init(Game.FindColumn(8, GAME.IＧＨブロック＿ゴール) * GAME.Iチップサイズ - 100, IＹ, 0);

            // 右でゴール、３秒後のメニューで下 (タイトルに戻る)、決定
            Assert.Equal(1, Game.Run("ActMain", Game.ToPlay, Game.Frames(4, 40), Game.Frames(0, 185), 1, 0, 16));
            // Right for 40 frames reaches the goal, 185 idle frames outlast the clear delay, then
            // down (1), release and decide pick entry 1, returned unchanged as title.
            Assert.Equal(GAME.I状態＿ゲームクリア, GAME.iゲーム状態);
            // Time in hundredths: for example 0 min, 1 s, 50.0 gives 0 + 100 + 50 = 150.
            int i時間 = Game.Get<int>("i時間分") * 6000 + Game.Get<int>("i時間秒") * 100 + (int)Game.Get<double>("d時間秒以下");
            Assert.InRange(i時間, 1, 200);
            // Bonus (18000 - time) * 10, where 18000 hundredths is 180 s; a time of 150 gives
            // 178500.
            Assert.Equal((18000 - i時間) * 10, Game.Get<int>("iスコア"));
        }

        [Fact]
        public void ResultReady_GivesNoBonusPast180SecondsAndOnlyOnce()
        {
            // 3 min plus 0.01 s is 18001 hundredths, past 180 s, so no bonus; the second call at
            // 0.01 s would earn one if it were given again, and the score must stay 0.
            Game.Set("i時間分", 3);
            Game.Set("d時間秒以下", 1.0);
            GAME.ResultReady();
            Assert.Equal(GAME.I状態＿ゲームクリア, GAME.iゲーム状態);
            Assert.Equal(0, Game.Get<int>("iスコア"));

            Game.Set("i時間分", 0);
            GAME.ResultReady();
            Assert.Equal(0, Game.Get<int>("iスコア"));
        }

        [Fact]
        public void Play_FallingIntoTheGapIsGameOverThenRetry()
        {
            // The car starts 60 px left of the first blank column on row 8.
            pl.Init(Game.FindColumn(8, GAME.IＧＨブロック＿空白) * GAME.Iチップサイズ - 60, IＹ, 0);

            // 右で穴へ、１秒後のメニューで決定 (リトライ)
            Assert.Equal(0, Game.Run("ActMain", Game.ToPlay, Game.Frames(4, 40), Game.Frames(0, 150), 16));
            // Right for 40 frames drops the car into the gap; 150 idle frames outlast the
            // game-over delay and decide on entry 0 returns 0, retry.
            Assert.Equal(GAME.I状態＿ゲームオーバー, GAME.iゲーム状態);
            Assert.True(pl.GetY() > GAME.Iマップ高 * GAME.Iチップサイズ);
        }

        [Fact]
        public void Pause_StopsTheWorldAndItsEntriesResumeRetryAndGoToTitle()
        {
            // ポーズ中は右を押しても動かない。0 で戻って 10 フレーム走り、再びポーズして 1 (リトライ)
            Assert.Equal(0, Game.Run("ActMain", Game.ToPlay, 64, Game.Frames(4, 30), 0, 16, Game.Frames(4, 10), 64, Game.Frames(4, 30), 0, 1, 0, 16));
            // Only the 10 running frames between pauses may move the car, so it ends 5 to 20 px
            // past two chip widths; the 30 right frames held during each pause add nothing.
            Assert.InRange(pl.GetX(), GAME.Iチップサイズ * 2 + 5, GAME.Iチップサイズ * 2 + 20);

            // 上で 0 から 2 (タイトルに戻る)
            Game.Call("ActInit");
            // Pause, then up from entry 0 must land on entry 2, and decide returns 2 - 1 = 1, the
            // title.
            Assert.Equal(1, Game.Run("ActMain", Game.ToPlay, 64, 0, 8, 0, 16));
        }

        [Fact]
        public void Player_JumpsHigherWhileTheKeyIsHeld()
        {
            // Smaller Y is higher, so holding the key must top out more than 50 px above a tap.
            Assert.True(JumpTop(true) < JumpTop(false) - 50);
        }

        // 跳んで降りるまでの一番高いＹ
        double JumpTop(bool b押し続け)
        {
            // The first Move with the jump flag starts the jump; the loop tracks the smallest Y
            // while the state is at or above IＧＨＰ＿上昇, and the car must have landed within 200
            // frames.
            pl.Init(GAME.Iチップサイズ * 2, IＹ, 0);
            pl.Move(0, 0, true);
            double dＹ = pl.GetY();
            for (int i = 0; i < 200 && pl.GetState() >= GAME.IＧＨＰ＿上昇; i++)
            {
                pl.Move(0, 0, b押し続け);
                dＹ = Math.Min(dＹ, pl.GetY());
            }
            Assert.True(pl.GetState() < GAME.IＧＨＰ＿上昇);
            return dＹ;
        }

        [Theory]
        [InlineData(GAME.IＧＨブロック＿道路, 1, 0.2, 10.0)]
        [InlineData(GAME.IＧＨブロック＿カーブ, 1, 0.05, 5.0)]
        [InlineData(GAME.IＧＨブロック＿上り坂, 1, 0.2 / 6, 10.0 / 3)]
        [InlineData(GAME.IＧＨブロック＿上り坂, -1, -0.3, 20.0)]
        [InlineData(GAME.IＧＨブロック＿下り坂, 1, 0.3, 20.0)]
        [InlineData(GAME.IＧＨブロック＿下り坂, -1, -0.2 / 6, 10.0 / 3)]
        public void Player_RoadChipsChangeAccelerationAndTopSpeed(int iチップ, int i左右, double d速度, double d最高速度)
        {
            // The extra 40 px puts the car inside the chosen chip; after one Move frame VX must
            // equal the row's acceleration, so reversing on an uphill (-0.3, top 20) acts like
            // driving down a slope and reversing on a downhill like climbing one (0.2 / 6, top 10
            // / 3).
            pl.Init(Game.FindColumn(8, iチップ) * GAME.Iチップサイズ + 40, IＹ, 0);
            pl.Move(i左右, 0, false);
            Assert.Equal(d速度, pl.GetVX(), 6);
            Assert.Equal(d最高速度, Game.Field<double>(pl, "d現在最高速度"), 6);
        }

        [Fact]
        public void Player_StopsAtAWallAndBouncesOffTheCeilingWithTheCrashSound()
        {
            // 宙で高架の横にぶつかると止まる
            int i壁 = Game.FindColumn(4, 1, 0) * GAME.Iチップサイズ;
            // The car is placed in the air one pixel short of the wall, measured with the hit
            // width of the falling state.
            pl.Init(i壁 - GAME.IＰ実ＨサイズＸ[GAME.IＧＨＰ＿下降] - 1, 4 * GAME.Iチップサイズ + 32, 0);
            for (int i = 0; i < 10; i++)
            {
                pl.Move(1, 0, false);
            }
            // After 10 frames pushing right, speed must stay below 0.5 and the hit box must still
            // be left of the wall.
            Assert.True(pl.GetVX() < 0.5, pl.GetVX().ToString());
            Assert.True(pl.GetX() + GAME.IＰ実ＨサイズＸ[GAME.IＧＨＰ＿下降] < i壁);

            // 高架の下で跳ぶと天井で下向きに跳ね返り、衝突音
            GAME.seＳＥ.Play();
            // Starting one chip right of the wall column, under the overpass, the jump must turn
            // downward (VY > 0) within 20 frames and set the crash sound flag.
            pl.Init((Game.FindColumn(4, 1, 0) + 1) * GAME.Iチップサイズ, IＹ, 0);
            int iフレーム = 0;
            while (iフレーム < 30 && pl.GetVY() <= 0)
            {
                pl.Move(0, 0, true);
                iフレーム++;
            }
            Assert.True(iフレーム < 20, iフレーム.ToString());
            Assert.True(Game.Field<bool[]>(GAME.seＳＥ, "bＳＥフラグ")[GAME.IＳＥ＿衝突]);
        }

        [Fact]
        public void ScoreAdd_CapsAtEightDigitsAndKeepsTheHighScore()
        {
            // The high score follows the score: after 5000, resetting the score and adding 1000
            // leaves the high score at 5000.
            Game.Set("iハイスコア", 0);
            GAME.ScoreAdd(5000);
            Game.Set("iスコア", 0);
            GAME.ScoreAdd(1000);
            Assert.Equal(5000, Game.Get<int>("iハイスコア"));

            // Adding 200000000 caps both values at eight digits, 99999999.
            GAME.ScoreAdd(200000000);
            Assert.Equal(99999999, Game.Get<int>("iスコア"));
            Assert.Equal(99999999, Game.Get<int>("iハイスコア"));
        }

        [Fact]
        public void MapScroll_FollowsThePlayerPastMidScreenAndWrapsTheBackground()
        {
            // At x 1000 the base moves to the requested -900 and the background offset becomes 900
            // - I背景画像幅; at x 300 the base goes back to 0.0 even though -10 was asked.
            pl.Init(1000, IＹ, 0);
            GAME.MapScroll(-900);
            Assert.Equal(-900.0, GAME.getMapBaseX());
            Assert.Equal(900 - GAME.I背景画像幅, Game.Get<int>("i背景スクロールＸ"));

            pl.Init(300, IＹ, 0);
            GAME.MapScroll(-10);
            Assert.Equal(0.0, GAME.getMapBaseX());
        }
    }
}
