/*
 * Checks that the ranking entries hand their URL to an outside browser. The constructor installs a
 * fake browser through the BROWSER variable that appends every URL it gets to a temp log, clears
 * that log and loads the game. Opened waits for the log and returns the URL it holds. Each test
 * compares that URL with the ranking page, or with a registration URL carrying the player name and
 * score.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using shanago_dash;
using Xunit;

namespace GameTests
{
    // ランキング：ページと登録をブラウザ (xdg-open の BROWSER) で開く
    public class RankingTests
    {
        /// <summary>
        /// The log is shared by the script and Opened.
        /// </summary>
        static readonly string Sログ = Path.Combine(Path.GetTempPath(), "shanago_browser.log");

        public RankingTests()
        {
            // 開いた URL をログに書くだけのブラウザ
            string sブラウザ = Path.Combine(Path.GetTempPath(), "shanago_browser.sh");
            // The script appends its first argument, the URL, as one line per launch.
            File.WriteAllText(sブラウザ, "echo \"$1\" >> " + Sログ + "\n");
            Environment.SetEnvironmentVariable("BROWSER", "sh " + sブラウザ);
            // Deleting the log makes Opened wait for this test's own launch instead of reading a
            // stale line.
            File.Delete(Sログ);
            Game.Load();
        }

        static string Opened()
        {
            // Polls up to 100 times at 100 ms, about ten seconds, because the browser runs as a
            // separate process; if the log never appears, ReadAllText throws and the test fails.
            for (int i = 0; i < 100 && !File.Exists(Sログ); i++)
            {
                Thread.Sleep(100);
            }
            // The extra pause gives the script time to finish writing after the file first
            // appears.
            Thread.Sleep(100);
            return File.ReadAllText(Sログ).Trim();
        }

        [Fact]
        public void ClearMenuEntry2_OpensTheRegistrationWithNameAndScoreAndStays()
        {
            // The raw bytes are kept and restored in finally, so the real player name survives the
            // test.
            byte[] ab元 = File.ReadAllBytes("player.txt");
            try
            {
                // The @ and angle brackets check that the name is cleaned before it goes into the
                // URL: the expected name has a full-width ＠ and no brackets.
                File.WriteAllText("player.txt", "車なご@<テスト>\r\n", Encoding.GetEncoding("Shift_JIS"));
                Game.Call("ReadPlayerData");
                Game.Call("ActInit");
                GAME.plプレイヤー.Init(Game.FindColumn(8, GAME.IＧＨブロック＿ゴール) * GAME.Iチップサイズ - 100, 512 - 60, 0);

                // ゴール後のメニューで上 (2:ランキング登録)、決定。結果画面のまま、上 (1:タイトルに戻る)、決定
                Assert.Equal(1, Game.Run("ActMain", Game.ToPlay, Game.Frames(4, 40), Game.Frames(0, 185), 8, 0, 16, 0, 8, 0, 16));

                string sURL = Opened();
                Assert.StartsWith(GAME.URLランキング登録 + "?", sURL);
                // The query is split on & and each part is unescaped, so name and score are
                // compared decoded and in that order.
                string[] as項目 = sURL.Substring(sURL.IndexOf('?') + 1).Split('&');
                Assert.Equal(new[] { "name=車なご＠テスト", "score=" + Game.Get<int>("iスコア") }, Array.ConvertAll(as項目, Uri.UnescapeDataString));
            }
            finally
            {
                File.WriteAllBytes("player.txt", ab元);
                Game.Call("ReadPlayerData");
            }
        }

        [Fact]
        public void TitleEntry2_OpensTheRankingPageAndTheTitleGoesOn()
        {
            Game.Call("TitleInit");

            // 上 ×2 で 2、決定。タイトルのまま、下で 3、決定
            Assert.Equal(3, Game.Run("TitleMain", 8, 0, 8, 0, 16, 0, 1, 0, 16));
            Assert.Equal(GAME.URLランキングページ, Opened());
        }
    }
}
