using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DxLibDLL;
using shanago_dash;
using Xunit;

// GAME は static の状態を共有するので、テストは１つずつ
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // ゲームの private static を名前で読み書き・呼び出しし、ループに入力を渡す
    static class Game
    {
        /// <summary>
        /// Includes Instance so Field&lt;T&gt; can read fields of objects such as the player. Get,
        /// Set and Call pass a null target, so they reach statics only.
        /// </summary>
        const BindingFlags F = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
        static bool b読込済 = false;

        // 決定を押してスタートイベントを終え、カウントダウンの後プレイになるまでの入力
        public static readonly int[] ToPlay = Frames(0, 30).Concat(new[] { 16 }).Concat(Frames(0, 250)).ToArray();

        static Game()
        {
            // リソースは exe の横 (xunit が写したほうではなく元の場所)
            Directory.SetCurrentDirectory(Path.GetDirectoryName(new System.Uri(typeof(GAME).Assembly.CodeBase).LocalPath));
        }

        public static T Get<T>(string s名前)
        {
            return (T)typeof(GAME).GetField(s名前, F).GetValue(null);
        }

        public static void Set(string s名前, object o値)
        {
            typeof(GAME).GetField(s名前, F).SetValue(null, o値);
        }

        public static T Field<T>(object o, string s名前)
        {
            return (T)o.GetType().GetField(s名前, F).GetValue(o);
        }

        public static object Call(string s名前, params object[] ao引数)
        {
            return typeof(GAME).GetMethod(s名前, F).Invoke(null, ao引数);
        }

        // Main の始めと同じ読み込み (一度だけ)
        public static void Load()
        {
            // Static flag, so loading runs once per test process even though each test class calls
            // Load.
            if (!b読込済)
            {
                Call("GAMELoad");
                Call("KeyConfigInit");
                Call("ReadPlayerData");
                b読込済 = true;
            }
        }

        // 入力 (int か int[]) を１フレーム１件で渡してループを回す。入力が尽きると窓を閉じたのと同じ
        public static int Run(string sループ, params object[] ao入力)
        {
            // Flattens mixed arguments into one queue, one entry per frame: (8, Frames(0, 2))
            // gives 8, 0, 0.
            DX.InputQueue = new Queue<int>(ao入力.SelectMany(o => o as int[] ?? new[] { (int)o }));
            try
            {
                return (int)Call(sループ);
            }
            finally
            {
                // Cleared even on failure, so the next Run or direct call never sees this queue or
                // a held key.
                DX.InputQueue = null;
                Set("i入力", 0);
            }
        }

        public static int[] Frames(int i入力, int iフレーム数)
        {
            return Enumerable.Repeat(i入力, iフレーム数).ToArray();
        }

        // マップの行 iY で最初にチップ iチップ がある列 (type 0:当たり 1:グラフィック)
        public static int FindColumn(int iY, int iチップ, int type = 1)
        {
            int iX = 0;
            // The row must contain the chip; nothing here limits the column.
            while (GAME.GetMapData(iX, iY, type) != iチップ)
            {
                iX++;
            }
            return iX;
        }
    }
}
