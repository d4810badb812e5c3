/*
 * Exercises start-up and the first screens. Main runs with an empty input queue and must load
 * every listed graphic handle, the BGM and the first sound effects, plus the player name.
 * ReadPlayerData cleans the first line of player.txt. TitleMain moves a wrapping cursor and
 * changes the car. KeyConfigMain assigns keys and saves them to a CSV that a fresh KEYCONFIG reads
 * back. Tests that change files restore them in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DxLibDLL;
using shanago_dash;
using Xunit;

namespace GameTests
{
    // 起動・タイトル・キーコンフィグ
    public class StartTests
    {
        static readonly Encoding SJIS = Encoding.GetEncoding("Shift_JIS");

        [Fact]
        public void Main_LoadsEveryResourceThenEndsWhenTheWindowCloses()
        {
            Game.Load();
            // The empty queue gives Main no key presses; it is set only for this call and reset to
            // null afterwards.
            DX.InputQueue = new Queue<int>();
            try
            {
                Game.Call("Main", (object)new string[0]);
            }
            finally
            {
                DX.InputQueue = null;
            }

            // 読んだハンドルの数 (-1 は読めなかったファイル)
            var d読込数 = new Dictionary<string, int>
            {
                { "i優先ＧＨ", 2 }, { "i汎用ＧＨ", 10 }, { "i背景ＧＨ", 1 }, { "iＳメーターＧＨ", 21 }, { "iＰ表情ＧＨ", 4 },
                { "iブロックＧＨ", 13 }, { "i煙ＧＨ", 3 }, { "iプレイヤーＧＨ", 45 }, { "i数字ＧＨ", 20 },
            };
            foreach (var kv in d読込数)
            {
                // Each field is an array of unknown element type, cast to int. The check demands
                // no -1 and exactly the expected number of positive handles, so unused zero slots
                // are allowed.
                int[] ai = Game.Get<System.Array>(kv.Key).Cast<int>().ToArray();
                Assert.DoesNotContain(-1, ai);
                Assert.Equal(kv.Value, ai.Count(i => i > 0));
            }
            Assert.True(Game.Field<int[]>(GAME.bgmＢＧＭ, "iＢＧＭＳＨ")[GAME.IＢＧＭ＿ＢＧＭ１] > 0);
            // Only the first five sound-effect handles must be loaded.
            Assert.All(Game.Field<int[]>(GAME.seＳＥ, "iＳＥＳＨ").Take(5), i => Assert.True(i > 0));
            Assert.Equal("シャナゴ＠ドライバー", Game.Get<string>("sプレイヤー名"));
        }

        [Fact]
        public void ReadPlayerData_ReplacesAtAndRemovesMarkupCharacters()
        {
            byte[] ab元 = File.ReadAllBytes("player.txt");
            try
            {
                // Only the first line should count: @ becomes ＠ and <, >, / and \ are dropped, so
                // "a@b<c>d/e\f" gives "a＠bcdef".
                File.WriteAllText("player.txt", "a@b<c>d/e\\f\r\n2行目\r\n", SJIS);
                Assert.Equal(0, Game.Call("ReadPlayerData"));
                Assert.Equal("a＠bcdef", Game.Get<string>("sプレイヤー名"));
            }
            finally
            {
                File.WriteAllBytes("player.txt", ab元);
                Game.Call("ReadPlayerData");
            }
        }

        [Fact]
        public void TitleMain_WrapsTheCursorChangesTheCarAndReturnsTheEntry()
        {
            Game.Load();
            Game.Call("TitleInit");
            // Starting from car 0, left wraps to 8 and right goes 8→0→1, so the final ID is 1.
            Game.Set("i使用キャラＩＤ", 0);

            // ジャンプ (X) では動かない。上で 0→3、下で 3→0、上で 3、左で車 0→8、右で 8→0→1、決定
            Assert.Equal(3, Game.Run("TitleMain", 32, 0, 8, 0, 1, 0, 8, 0, 2, 0, 4, 0, 4, 0, 16));
            Assert.Equal(1, Game.Get<int>("i使用キャラＩＤ"));
        }

        [Fact]
        public void KeyConfigMain_AssignsAButtonResetsAndSavesForTheNextStart()
        {
            Game.Load();
            const string Sファイル = "other\\KeyConfig.csv";
            // Deleting the CSV and calling init starts the run without a saved file.
            File.Delete(Sファイル);
            KEYCONFIG kc = GAME.kcキーコンフィグ;
            kc.init();
            try
            {
                // 決定に A、下 ×4 (方向だけでは何も入らない)、A で初期状態に戻す、
                // 上でポーズの行に D、下 ×2 で戻る、Z で保存
                Assert.Equal(0, Game.Run("KeyConfigMain", 128, 0, 1, 0, 1, 0, 1, 0, 1, 0, 128, 0, 8, 0, 512, 0, 1, 0, 1, 0, 16));
                // After the reset back to defaults, only the pause row takes D, so the first four
                // keys read 16, 16, 32, 512.
                Assert.Equal(new[] { 16, 16, 32, 512 }, kc.iキー.Take(4));

                // A new KEYCONFIG reads the file that Z saved, and all of its keys must match the
                // edited ones.
                KEYCONFIG kc次 = new KEYCONFIG();
                Assert.Equal(0, kc次.init());
                Assert.Equal(kc.iキー, kc次.iキー);
            }
            finally
            {
                // Removing the file and calling init again leaves the shared config without the
                // keys saved by this test.
                File.Delete(Sファイル);
                kc.init();
            }
        }
    }
}
