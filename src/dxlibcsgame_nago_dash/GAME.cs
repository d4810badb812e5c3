/*
 * Runs the whole game as one static class on DxLib. Main sets up the window and library, then
 * loads graphics, sound, key settings and the player name. After that it loops between a title
 * menu, a key-configuration screen and stage play until the player quits or a step returns -1.
 * Each screen has its own loop that calls FrameInput once per frame to pace the game and refresh
 * the held and newly pressed input bits, then updates state, draws to the back buffer and flips.
 * All state lives in static fields, and some are reached through public static helpers such as
 * ScoreAdd, GetItem, MapScroll and GetMapData. The map is a 10-by-1000 grid of 64-pixel chips kept
 * as a hit layer plus two graphic layers, one drawn before the player and one after.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using DxLibDLL;

namespace shanago_dash
{
    partial class GAME
    {
        //定数
        public const int Iウインドウ幅=800;
        public const int Iウインドウ高=600;

        public const int I枠ベースＸ = 0;
        public const int I枠ベースＹ = 0;
        public const int IマップベースＸ = 0;
        public const int IマップベースＹ = 0;
        public const int I画面幅=800;
        public const int I画面高=600;
        public const int I背景画像幅=832;
        public const int I背景画像高=600;
        public const int I窓ベースＸ=125;
        public const int I窓ベースＹ=250;
        public const int I結果窓ベースＸ=250;
        public const int I結果窓ベースＹ=50;
        public const int Iポーズ窓ベースＸ=250;
        public const int Iポーズ窓ベースＹ=200;

        /// <summary>
        /// Chips are 64-pixel squares, so the map spans 64,000 by 640 pixels. The 13 display
        /// columns cover 832 pixels, the same width as the background image.
        /// </summary>
        public const int Iチップサイズ=64;
        public const int Iマップ幅=1000;
        public const int Iマップ高=10;
        public const int I表示マップ幅=13;
        

        public const int IＰＣサイズ = 128;
        public const int IＰＣＨサイズ = 64;
        public const int IＰＣＱサイズ = 32;
        /// <summary>
        /// Indexed by the value PLAYER.GetState returns, as ActInit does with the Y table; the five
        /// entries match the five pose indices 0 to 4 defined below.
        /// </summary>
        public static readonly int[] IＰ実ＨサイズＸ = { 30, 30, 30, 36, 36 };
        public static readonly int[] IＰ実ＨサイズＹ = { 60, 60, 60, 50, 50 };

        public static double DＰ重力加速度 = 0.2;
        public const double DＰ移動速度 = 0.2;
        public const double DＰ最高速度上限 = 20.0;
        public const double DＰ最高速度基本 = 10.0;
        public const double DＰジャンプ力 = 11.0;
        /// <summary>
        /// These three tables are indexed by tile id 0 to 12, the IＧＨブロック values below. They give a
        /// draw Y offset in pixels, whether the chip enters the hit layer (1), and whether it goes
        /// to the foreground layer (1). For example tile 6 has offset -32, hit 1 and foreground 1.
        /// </summary>
        public static readonly int[] IＧチップオフセットＹ = { 0, -32, 0, -32, -32, -32, -32, -32, -32, -32, 0, -32, -32};
        public static readonly int[] Iマップヒットフラグ = { 0, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 1, 1 };
        public static readonly int[] Iマップ前景フラグ = { 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 0, 0, 0 };
        /// <summary>
        /// Highest character id, inclusive: ids run 0 to 8, matching the first dimension of
        /// iプレイヤーＧＨ.
        /// </summary>
        public const int IＰ最大キャラＩＤ = 8;
        public const int IＰ最大走カウンタ = 20;

        
        // ポップと煙
        private const int Iポップ最大数 = 50;
        public static int Iポップ最大カウンタ = 30;
        private const int I煙最大数 = 50;
        public static int I煙最大カウンタ = 30;
        public const int I煙出現最大カウンタ = 10;
        public const int I煙Ｈサイズ = 32;


        
        // スコア
        private const int Iスコア桁数=8;
        /// <summary>
        /// Base value of one score chip; GetItem multiplies it by 1 to 5.
        /// </summary>
        private const int Iスコア基準 = 1000;

        // 時間
        private const int I表示分桁数 = 2;
        private const int I表示秒桁数 = 2;
        private const int I表示秒以下桁数 = 2;
        private const int I最大時間カウンタ = 60;           // 1/UPS で求められる時間。　60で１秒を意味する。

        // オーバー
        private const int I最大オーバーカウンタ = 60;

        // プレイ前
        private const int I最大プレイ前カウンタ = 240;


        // クリア
        private const int I最大クリアカウンタ = 180;
        
        // 汎用
        public const int I最大アニメカウンタ = 20;

        /// <summary>
        /// Shared key settings: iキー holds the pad bit mask for each Iキー＿ role and is tested against
        /// iエッジ入力 or i入力.
        /// </summary>
        public static KEYCONFIG kcキーコンフィグ = new KEYCONFIG();
        public static BGM bgmＢＧＭ = new BGM();
        public const int IＢＧＭＳＨ最大数=2;
        public const int IＢＧＭ＿ＢＧＭ１=0;
        public const int IＢＧＭ＿ＢＧＭ２=1;
        public static SE seＳＥ = new SE();
        public const int IＳＥＳＨ最大数=10;
        public const int IＳＥ＿セレクト=0;
        public const int IＳＥ＿決定=1;
        public const int IＳＥ＿取得=2;
        public const int IＳＥ＿衝突=3;
        public const int IＳＥ＿ゴール=4;

        // グラフィックハンドル配列
        private static int[] i優先ＧＨ = new int[10];
        private static int[] i汎用ＧＨ = new int[20];
        private static int[] i背景ＧＨ = new int[10];
        private static int[] iＳメーターＧＨ = new int[25];
        /// <summary>
        /// Indexed [character id, pose] and filled for ids 0 to 8 and poses 0 to 4 in GAMELoad.
        /// </summary>
        public static int[,] iプレイヤーＧＨ = new int[9,10];
        private static int[] iＰ表情ＧＨ = new int[4];
        public static int[] iブロックＧＨ = new int[20];
        public static int[] i煙ＧＨ = new int[10];
        /// <summary>
        /// Whole digit sheets; GAMELoad cuts them into the ten per-digit handles in i数字ＧＨ, with row
        /// 0 small and row 1 large.
        /// </summary>
        private static int i数字一括ＧＨ = 0;
        private static int i数字大一括ＧＨ = 0;
        private static int[,] i数字ＧＨ = new int[2, 10];
        public const int IＧＨ先＿ロード１ = 0;
        public const int IＧＨ先＿ロード２ = 1;
        public const int IＧＨ汎＿タイトル = 0;
        public const int IＧＨ汎＿汎用窓 = 1;
        public const int IＧＨ汎＿枠上 = 2;
        public const int IＧＨ汎＿結果窓 = 3;
        public const int IＧＨ汎＿ゴール = 4;
        public const int IＧＨ汎＿ＣＤ３ = 5;
        public const int IＧＨ汎＿ＣＤ２ = 6;
        public const int IＧＨ汎＿ＣＤ１ = 7;
        public const int IＧＨ汎＿ＣＤ０ = 8;
        public const int IＧＨ汎＿カーソル = 9;
        public const int IＧＨ汎＿ポーズ窓 = 10;
        public const int IＧＨ汎＿画面ヘッダ = 11;
        public const int IＧＨ背＿背景 = 0;
        public const int IＧＨＰ＿棒立ち = 0;
        public const int IＧＨＰ＿走り１ = 1;
        public const int IＧＨＰ＿走り２ = 2;
        public const int IＧＨＰ＿上昇 = 3;
        public const int IＧＨＰ＿下降 = 4;
        public const int IＧＨ表情＿笑顔 = 0;
        public const int IＧＨ表情＿得意 = 1;
        public const int IＧＨ表情＿動揺 = 2;
        public const int IＧＨ表情＿泣顔 = 3;
        
        // ブロックＧＨ
        public const int IＧＨブロック＿空白 = 0;
        public const int IＧＨブロック＿道路 = 1;
        public const int IＧＨブロック＿空白ＢＬ = 2;
        public const int IＧＨブロック＿カーブ = 3;
        public const int IＧＨブロック＿上り坂 = 4;
        public const int IＧＨブロック＿下り坂 = 5;
        public const int IＧＨブロック＿柱道路 = 6;
        public const int IＧＨブロック＿柱 = 7;
        public const int IＧＨブロック＿柱道路下 = 8;
        public const int IＧＨブロック＿道路下 = 9;
        public const int IＧＨブロック＿スコア = 10;
        public const int IＧＨブロック＿ゴール = 11;
        public const int IＧＨブロック＿ゴール後 = 12;
        // イベント
        public const int Iイベント＿スタート = 0;
        public const int Iイベント＿ゲームクリア = 80;
        public const int Iイベント＿ゲームオーバー = 90;

        // ゲーム状態
        public const int I状態＿イベント = 1;
        public const int I状態＿プレイ = 2;
        public const int I状態＿ポーズ = 3;
        public const int I状態＿プレイ前 = 70;
        public const int I状態＿ゲームクリア = 80;
        public const int I状態＿ゲームオーバー = 90;

        // 文章処理
        private const int Iテキストバッファ幅=25;
        /// <summary>
        /// The five-line text buffer scrolls up through Kaigyou when a newline would move past the
        /// last line.
        /// </summary>
        private const int Iテキストバッファ高 = 5;
        private const int I文字表示時間 = 3;            // 文字の時間は、UPSで求められた値の何フレーム分か
        private const int I点滅時間 = 10;

        // 汎用
        private const int Iフォントサイズ = 30;
        private const int I数値画像幅 = 10;
        private const int I数値画像高 = 16;
        private const int I数値大画像幅 = 20;
        private const int I数値大画像高 = 30;

        // system
        // キーコンフィグ
        private const int Iキー＿決定=0;        
        private const int Iキー＿キャンセル=1;    
        private const int Iキー＿ジャンプ=2;
        private const int Iキー＿ポーズ = 3;
        private const int I入力時間=10;

        /// <summary>
        /// FrameInput busy-waits until this many milliseconds have passed since the previous frame;
        /// with vsync off, this sets the game speed.
        /// </summary>
        private const double D１フレーム時間=1000.0/60;   // 約16.6ms
        
        // フォルダ指定
        public const string S画像フォルダ = "graphic\\";
        public const string S音フォルダ = "sound\\";
        public const string Sデータフォルダ="data\\";
        public const string Sアザーフォルダ="other\\";
        public const string S設定フォルダ = "";

        // URL
        public const string URLランキング登録="http://ranking-host.example/dash_ranking/ranking_regist_exec.php";
        public const string URLランキングページ = "http://ranking-host.example/dash_ranking/ranking_menu.php";

        // デバッグ用
        public const bool Bデバッグモード = false;
        
        public static PLAYER plプレイヤー = new PLAYER();
        private static int i使用キャラＩＤ = 0;

        /// <summary>
        /// Fixed pools of 50 objects. Slots are reused by their valid flag, and the used counts let
        /// the update and draw loops stop early.
        /// </summary>
        private static POP[] poポップ=new POP[Iポップ最大数];
        private static int iポップ使用数 = 0;

        private static SMOKE[] sm煙=new SMOKE[I煙最大数];
        private static int i煙使用数 = 0;
        
        /// <summary>
        /// All map arrays are indexed [row, column]. iマップデータ holds the hit flag per chip and the
        /// two graphic layers hold tile ids; the foreground is blank wherever a tile is not a
        /// foreground tile.
        /// </summary>
        private static int[,] iマップデータ = new int[Iマップ高,Iマップ幅];
        private static int[,] iＧマップデータ背景 = new int[Iマップ高, Iマップ幅];
        private static int[,] iＧマップデータ前景 = new int[Iマップ高, Iマップ幅];
        /// <summary>
        /// Pixel offset added to every chip's screen X. It is zero or below while scrolling, so map
        /// drawing starts at column -dマップ基準Ｘ / 64.
        /// </summary>
        private static double dマップ基準Ｘ=0.0;    // Ｘ座標と表裏一体だった
        private static int i背景スクロールＸ=0;

        // イベント
        private static int iイベント番号 = 0;
        private static bool bイベント終了フラグ=false;

        // 文章処理
        private static System.Collections.ArrayList as文章 = new System.Collections.ArrayList();
        private static string[] sテキストバッファ = new string[Iテキストバッファ高];
        private static int iイベントキャラ = 0;
        private static int iイベントＣタイプ = 0;
        private static bool bキーウェイトフラグ = false;
        private static int i文字表示カウンタ = 0;
        private static int i点滅カウンタ = 0;
        private static bool b点滅スイッチ = false;
        private static int i描画カーソルＸ = 0;
        private static int i描画カーソルＹ = 0;
        private static int i参照行位置 = 0;
        private static int i参照文字位置 = 0;

        // スコア
        private static int iスコア = 0;
        /// <summary>
        /// Raised by ScoreAdd and kept across stages for the whole run; ActInit resets only iスコア.
        /// </summary>
        private static int iハイスコア = 0;

        // 時間
        private static int i時間分 = 0;
        private static int i時間秒 = 0;
        private static double d時間秒以下 = 0.0;
        public static int i時間カウンタ = 0;

        // 汎用
        public static int iアニメカウンタ = 0;
        public static int iゲーム状態 = 0;
        /// <summary>
        /// i入力 keeps the previous frame's held bits so FrameInput can work out the newly pressed
        /// ones; both are pad bit masks from GetJoypadInputState.
        /// </summary>
        private static int i入力=0;
        private static int iエッジ入力 = 0;
        /// <summary>
        /// Per-state frame counters that DrawActScreen compares with I最大プレイ前カウンタ, I最大オーバーカウンタ and
        /// I最大クリアカウンタ.
        /// </summary>
        private static int iプレイ前カウンタ = 0;
        private static int iオーバーカウンタ = 0;
        private static int iクリアカウンタ = 0;
        private static int iゴール表示Ｘ = 0;
        private static int iカーソル位置 = 0;
        private static int i最大カーソル位置 = 0;
        private static int iＦＰＳ=0;
        private static int iＦＰＳカウンタ=0;
        private static int iＦＰＳ計測時刻=0;
        private static int i現在時刻=0;
        private static string sプレイヤー名=string.Empty;

        /// <summary>
        /// Sets up an 800 by 600, 16-bit window in DxLib and draws to the back buffer. Waiting for
        /// vsync is turned off, so FrameInput's timer is what paces every screen.
        /// </summary>
        static void Main(string[] args)
        {
            // Set by any step that returns -1, so the outer loop also ends and the library shuts
            // down.
            bool flg = false;
            int j = 0;
            int k = 0;

            //タイトルを設定
            DX.SetMainWindowText("車なごダッシャー");

            //ウィンドウモードで起動
            DX.ChangeWindowMode(DX.TRUE);

            //解像度と画面モード設定
            DX.SetGraphMode(I画面幅, I画面高, 16);

            //ＤＸライブラリ初期化処理
            if (DX.DxLib_Init() == -1)
            {
                return;
            }

            //裏画面描画を起動
            DX.SetDrawScreen(DX.DX_SCREEN_BACK);

            //垂直同期信号を設定
            DX.SetWaitVSyncFlag(0);

            DX.ChangeFont("ＭＳ ゴシック");
            DX.SetFontSize(Iフォントサイズ);

            // ファイル群が入っているdatファイルは、エクセルで作ってあり、配布時にそのフォルダを消してある
            // なので、↓の指定だけでファイルが読み取れる様になる
            // 開発時はすべてのファイルが入ってるフォルダを削除した状態でリンク実行しないといけないみたい
            // そうしないと、リンク実行時にdatファイルにコピー(?)されないみたい
            DX.SetUseDXArchiveFlag(DX.TRUE);
            DX.SetDXArchiveExtension("dat");                // 読み込みの省略化(拡張子は指定しないといけない)
            

            // リソース読込(画像)
            if (GAMELoad() == -1)
            {
                // A failure in any load step ends the library and the program before a menu is
                // shown. ReadPlayerData fails on a missing, empty or over-long name.
                DX.DxLib_End();
                return;
            }

            // キーコンフィグ
            if (KeyConfigInit() == -1)
            {
                DX.DxLib_End();
                return;
            }

            // プレイヤーデータ
            if (ReadPlayerData() == -1)
            {
                DX.DxLib_End();
                return;
            }

            // ハイスコア
            iハイスコア = 0;
            
                
            // One pass per visit to the title screen. A 0 from TitleMain starts play and 1 opens
            // key configuration; anything else leaves the program, either row 3 or -1 from Escape
            // or a closed window.
            while (true)
            {
                // リソース読込
                NowLoading();

                // タイトル画面
                TitleInit();
                if ((j = TitleMain()) == 0)
                {
                    // メインループ
                    while (true)
                    {
                        // ステージ初期処理

                        if ((k = ActInit()) == -1)
                        {
                            flg = true;
                            break;
                        }
                        
                        if ((k = ActMain()) == -1)
                        {
                            flg = true;
                            break;
                        }
                        else if (k == 0)
                        {
                            // リトライ
                        }
                        else if (k == 1)
                        {
                            break;
                        }
                        else if (k == 2)
                        {
                            // 次のステージへ
                        }
                    }
                }
                else if(j==1)
                {
                    // キーコンフィグ
                    NowLoading();
                    // A -1 here comes from a failed save, from Escape or from a closed window
                    // inside KeyConfigMain, and in every one of these cases the program ends.
                    if (KeyConfigMain() == -1)
                    {
                        flg = true;
                        break;
                    }
                }
                else
                {
                    break;
                }

                if (flg)
                {
                    break;
                }
                
            }            
       
            //ＤＸライブラリ使用の終了処理
            DX.DxLib_End();
        }

        // リソース読込
        private static int GAMELoad()
        {
            // 優先ＧＨ
            i優先ＧＨ[ IＧＨ先＿ロード１ ]=DX.LoadGraph(  "graphic\\load_alto1.png" );
            // The two loading frames must be loaded before the NowLoading call just below, which
            // alternates between these handles while the rest still waits to load.
            i優先ＧＨ[ IＧＨ先＿ロード２ ]=DX.LoadGraph(  "graphic\\load_alto2.png" );
  
            // 今、リソースを読み込んでますメッセージを画面に出す
            NowLoading();
            

            // 汎用ＧＨ
            i汎用ＧＨ[IＧＨ汎＿タイトル]=DX.LoadGraph("graphic\\title.png");
            // General images are stored by the IＧＨ汎＿ index constants, and the draw methods read
            // them back by the same constants.
            i汎用ＧＨ[IＧＨ汎＿汎用窓]=DX.LoadGraph( "graphic\\window.png" );
            i汎用ＧＨ[IＧＨ汎＿ゴール] = DX.LoadGraph("graphic\\disp_goal.png");
            i汎用ＧＨ[IＧＨ汎＿ＣＤ３] = DX.LoadGraph("graphic\\cd3.png");
            i汎用ＧＨ[IＧＨ汎＿ＣＤ２] = DX.LoadGraph("graphic\\cd2.png");
            i汎用ＧＨ[IＧＨ汎＿ＣＤ１] = DX.LoadGraph("graphic\\cd1.png");
            i汎用ＧＨ[IＧＨ汎＿ＣＤ０] = DX.LoadGraph("graphic\\cd0.png");
            i汎用ＧＨ[IＧＨ汎＿カーソル] = DX.LoadGraph("graphic\\cursor.png");
            i汎用ＧＨ[IＧＨ汎＿ポーズ窓] = DX.LoadGraph("graphic\\disp_pause.png");
            i汎用ＧＨ[IＧＨ汎＿画面ヘッダ] = DX.LoadGraph("graphic\\head.png");

            // 背景ＧＨ
            i背景ＧＨ[IＧＨ背＿背景] = DX.LoadGraph("graphic\\backscreen.png");


            // ＳメーターＧＨ
            iＳメーターＧＨ[ 0]=DX.LoadGraph(  "graphic\\smeter00.png" );
            // Twenty-one speed-meter frames, 0 to 20. DrawActScreen picks one by the truncated
            // absolute horizontal speed, and the speed's upper limit DＰ最高速度上限 is 20.
            iＳメーターＧＨ[ 1]=DX.LoadGraph(  "graphic\\smeter01.png" );
            iＳメーターＧＨ[ 2]= DX.LoadGraph( "graphic\\smeter02.png" );
            iＳメーターＧＨ[ 3]=DX.LoadGraph(  "graphic\\smeter03.png" );
            iＳメーターＧＨ[ 4]=DX.LoadGraph(  "graphic\\smeter04.png" );
            iＳメーターＧＨ[ 5]= DX.LoadGraph( "graphic\\smeter05.png" );
            iＳメーターＧＨ[ 6]=DX.LoadGraph(  "graphic\\smeter06.png" );
            iＳメーターＧＨ[ 7]=DX.LoadGraph(  "graphic\\smeter07.png" );
            iＳメーターＧＨ[ 8]= DX.LoadGraph( "graphic\\smeter08.png" );
            iＳメーターＧＨ[ 9]=DX.LoadGraph(  "graphic\\smeter09.png" );
            iＳメーターＧＨ[10]=DX.LoadGraph(  "graphic\\smeter10.png" );
            iＳメーターＧＨ[11]= DX.LoadGraph( "graphic\\smeter11.png" );
            iＳメーターＧＨ[12] = DX.LoadGraph("graphic\\smeter12.png");
            iＳメーターＧＨ[13] = DX.LoadGraph("graphic\\smeter13.png");
            iＳメーターＧＨ[14] = DX.LoadGraph("graphic\\smeter14.png");
            iＳメーターＧＨ[15]=DX.LoadGraph(  "graphic\\smeter15.png" );
            iＳメーターＧＨ[16] = DX.LoadGraph("graphic\\smeter16.png");
            iＳメーターＧＨ[17]= DX.LoadGraph( "graphic\\smeter17.png" );
            iＳメーターＧＨ[18]=DX.LoadGraph(  "graphic\\smeter18.png" );
            iＳメーターＧＨ[19]= DX.LoadGraph( "graphic\\smeter19.png" );
            iＳメーターＧＨ[20]=DX.LoadGraph(  "graphic\\smeter20.png" );


            // プレイヤーＧＨ
            string s;
            // Inclusive loop over ids 0 to 8. For id 3 the prefix becomes syanago003_, so the stay
            // image is graphic\syanago003_stay.png.
            for (int i = 0; i <= IＰ最大キャラＩＤ; i++)
            {
                s = "syanago"+i.ToString().PadLeft(3,'0')+"_";
                iプレイヤーＧＨ[i,IＧＨＰ＿棒立ち] = DX.LoadGraph(GAME.S画像フォルダ+s+"stay.png");
                iプレイヤーＧＨ[i, IＧＨＰ＿走り１] = DX.LoadGraph(GAME.S画像フォルダ + s + "run1.png");
                iプレイヤーＧＨ[i, IＧＨＰ＿走り２] = DX.LoadGraph(GAME.S画像フォルダ + s + "run2.png");
                iプレイヤーＧＨ[i, IＧＨＰ＿上昇] = DX.LoadGraph(GAME.S画像フォルダ + s + "jump.png");
                iプレイヤーＧＨ[i, IＧＨＰ＿下降] = DX.LoadGraph(GAME.S画像フォルダ + s + "fall.png");
            }

            // 表情ＧＨ
            iＰ表情ＧＨ[IＧＨ表情＿笑顔] = DX.LoadGraph("graphic\\face_smile.png");
            iＰ表情ＧＨ[IＧＨ表情＿得意] = DX.LoadGraph("graphic\\face_proud.png");
            iＰ表情ＧＨ[IＧＨ表情＿動揺] = DX.LoadGraph("graphic\\face_upset.png");
            iＰ表情ＧＨ[IＧＨ表情＿泣顔] = DX.LoadGraph("graphic\\face_cry.png");

            // ブロックＧＨ
            iブロックＧＨ[ IＧＨブロック＿空白 ]=DX.LoadGraph( "graphic\\clear.png" );
            iブロックＧＨ[ IＧＨブロック＿道路 ]=DX.LoadGraph( "graphic\\road.png" );
            // Both blank ids share the clear image and the after-goal tile reuses the road image;
            // DrawMapTip skips both blank ids in any case.
            iブロックＧＨ[ IＧＨブロック＿空白ＢＬ ]=DX.LoadGraph( "graphic\\clear.png" );
            iブロックＧＨ[ IＧＨブロック＿カーブ ]=DX.LoadGraph( "graphic\\road_curve.png" );
            iブロックＧＨ[ IＧＨブロック＿上り坂 ]=DX.LoadGraph( "graphic\\road_uphill.png" );
            iブロックＧＨ[ IＧＨブロック＿下り坂 ]=DX.LoadGraph( "graphic\\road_downhill.png" );
            iブロックＧＨ[ IＧＨブロック＿柱道路 ]=DX.LoadGraph( "graphic\\pillar.png" );
            iブロックＧＨ[ IＧＨブロック＿柱 ]=DX.LoadGraph( "graphic\\pillar.png" );
            iブロックＧＨ[ IＧＨブロック＿柱道路下 ]=DX.LoadGraph( "graphic\\pillar2.png" );
            iブロックＧＨ[ IＧＨブロック＿道路下 ]=DX.LoadGraph( "graphic\\pillar3.png" );
            iブロックＧＨ[ IＧＨブロック＿スコア ]=DX.LoadGraph( "graphic\\score.png" );
            iブロックＧＨ[ IＧＨブロック＿ゴール ]=DX.LoadGraph( "graphic\\goal.png" );
            iブロックＧＨ[IＧＨブロック＿ゴール後] = DX.LoadGraph("graphic\\road.png");

            //　煙ＧＨ配列
            i煙ＧＨ[ 0 ]=DX.LoadGraph(  "graphic\\smoke.png" );
            i煙ＧＨ[ 1 ]=DX.LoadGraph(  "graphic\\smoke2.png" );
            i煙ＧＨ[ 2 ]=DX.LoadGraph(  "graphic\\smoke3.png" );


            // 数字ＧＨ
            i数字一括ＧＨ = DX.LoadGraph("graphic\\number.png");
            i数字大一括ＧＨ = DX.LoadGraph("graphic\\number2.png");
            // DerivationGraph cuts each digit from its sheet, with digit i starting at x = i times
            // the digit width. So large digit 7 comes from x 140 and is 20 by 30 pixels.
            for (int i = 0; i < 10; i++)
            {
                i数字ＧＨ[0, i] = DX.DerivationGraph( i * I数値画像幅, 0, I数値画像幅, I数値画像高, i数字一括ＧＨ);
                i数字ＧＨ[1, i] = DX.DerivationGraph( i * I数値大画像幅, 0, I数値大画像幅, I数値大画像高, i数字大一括ＧＨ);
            }

            // BGM
            bgmＢＧＭ.Load();
            bgmＢＧＭ.SetLoopPosition(IＢＧＭ＿ＢＧＭ１, 0);

            // SE
            seＳＥ.Load();

            // ポップ配列
            for (int i = 0; i < Iポップ最大数; i++)
            {
                // Every pool slot gets an object here, so later code can call methods on each
                // slot; ActInit later marks them all invalid.
                poポップ[i] = new POP();
            }
            // 煙配列
            for (int i = 0; i < I煙最大数; i++)
            {
                sm煙[i] = new SMOKE();
            }




            // No step here reports failure, so the method returns 0 in every case.
            return 0;
        }
        /// <summary>
        /// Blocking splash screen: eight frames 200 ms apart alternate the two loading images (even
        /// i shows ロード１, odd shows ロード２) under fixed text. Each call takes about 1.6 seconds and
        /// reads no input.
        /// </summary>
        private static void NowLoading()
        {
            int iフレームＧＨ=0;

            for(int i=0; i<8; i++)
            {
                DX.ClearDrawScreen();

                // フレーム
                if(i % 2 == 0)
                {
                    iフレームＧＨ = IＧＨ先＿ロード１;
                }
                else
                {
                    iフレームＧＨ=IＧＨ先＿ロード２;
                }

                DX.DrawGraph( 300, 220, i優先ＧＨ[iフレームＧＨ], DX.TRUE );
                DX.DrawString( 230, 350, "ＮＯＷ　ＬＯＡＤＩＮＧ", DX.GetColor( 255, 255, 255 ) );

                DX.ScreenFlip();
                DX.WaitTimer( 200 );
            }
        }

        // タイトル処理
        private static void TitleInit()
        {
            // Four title rows, 0 to 3. Main treats 0 as start and 1 as key configuration; row 2
            // opens the ranking page without leaving, and row 3 is returned to Main, which then
            // quits.
            i最大カーソル位置 = 3;     // 0から
            iカーソル位置 = 0;
        }
        /// <summary>
        /// Runs the title loop until a row is confirmed and returns its index, or returns -1 when
        /// ProcessMessage reports the window closing or Escape is held. Up and down wrap the cursor
        /// over 0..3, and left and right wrap the character id over 0..8, each with the select
        /// sound. Only newly pressed bits count, so holding a direction moves one step.
        /// </summary>
        private static int TitleMain()
        {
            bool flg = false;

            int i決定選択値 = 0;

            // 現在時刻の取得
            i現在時刻 = DX.GetNowCount();

            // メインループ
            while(DX.ProcessMessage() == 0 && DX.CheckHitKey(DX.KEY_INPUT_ESCAPE)==0 )
            {
                FrameInput();

                if( (iエッジ入力 & DX.PAD_INPUT_DOWN)!=0 )
                {
                    iカーソル位置++;
                    if(iカーソル位置 > i最大カーソル位置)
                    {
                        iカーソル位置=0;
                    }
                    seＳＥ.FlagOn(IＳＥ＿セレクト);
                }
                if( ( iエッジ入力 & DX.PAD_INPUT_UP )!=0 )
                {
                    iカーソル位置--;
                    if(iカーソル位置<0)
                    {
                        iカーソル位置=i最大カーソル位置;
                    }
                    seＳＥ.FlagOn(IＳＥ＿セレクト);
                }
                if( ( iエッジ入力 & DX.PAD_INPUT_LEFT )!=0 )
                {
                    i使用キャラＩＤ--;
                    if(i使用キャラＩＤ<0)
                    {
                        i使用キャラＩＤ=IＰ最大キャラＩＤ;
                    }
                    seＳＥ.FlagOn( IＳＥ＿セレクト );
                }
                if( ( iエッジ入力 & DX.PAD_INPUT_RIGHT )!=0 )
                {
                    i使用キャラＩＤ++;
                    if(i使用キャラＩＤ>IＰ最大キャラＩＤ)
                    {
                        i使用キャラＩＤ=0;
                    }
                    seＳＥ.FlagOn( IＳＥ＿セレクト );
                }
                // The confirm bit comes from the key configuration, unlike the fixed pad direction
                // bits above.
                if ((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0)
                {
                    seＳＥ.FlagOn(IＳＥ＿決定);

                    // Row 2 opens the ranking page and keeps the title running, because flg stays
                    // false.
                    if(iカーソル位置 == 2)
                    {
                        OpenURL(URLランキングページ);
                    }
                    else
                    {
                        i決定選択値=iカーソル位置;
                        flg = true;
                    }
                }

                // 描画
                DrawTitleScreen();

                // サウンド処理
                seＳＥ.Play();

                // アニメカウントアップ
                iアニメカウンタ++;
                if(iアニメカウンタ >= I最大アニメカウンタ)
                {
                    iアニメカウンタ=0;
                }
                // Counts frames for FrameInput's once-per-second FPS sample.
                iＦＰＳカウンタ++;

                if(flg)
                {
                    return i決定選択値;
                }
            }

            return -1;
        }
        // フレーム待ち・ＦＰＳ取得・入力キー取得
        private static void FrameInput()
        {
            // Busy-waits with no sleep until about 16.67 ms have passed since the stored time.
            // GetNowCount gives whole milliseconds, so each frame lasts at least 17 ms.
            while( ( DX.GetNowCount() - i現在時刻) < D１フレーム時間)
            {
            }
            i現在時刻 = DX.GetNowCount();

            //ＦＰＳ取得
            if((i現在時刻 - iＦＰＳ計測時刻) >= 1000)
            {
                iＦＰＳ=iＦＰＳカウンタ;
                iＦＰＳカウンタ=0;
                iＦＰＳ計測時刻=i現在時刻;
            }

            //入力キー取得
            //入力を取得
            int i入力キー = DX.GetJoypadInputState(DX.DX_INPUT_KEY_PAD1);

            //押したときのフラグを格納(エッジ入力)
            iエッジ入力 = i入力キー & (~i入力);

            //旧入力値を更新
            i入力 = i入力キー;
        }
        /// <summary>
        /// Adds a step to a menu value, wraps it within 0..i最大値 and queues the select sound. The
        /// wrap jumps to the opposite end rather than taking a modulo: 3 + 1 with maximum 3 becomes
        /// 0, and 0 - 1 becomes 3.
        /// </summary>
        private static void Zougen(ref int i値, int i増加量, int i最大値)
        {
            i値=i値+i増加量;
            if( i値 < 0)
            {
                i値 = i最大値;
            }
            if( i値 > i最大値)
            {
                i値=0;
            }
            seＳＥ.FlagOn( IＳＥ＿セレクト );
        }
        /// <summary>
        /// Draws the opaque title image, the chosen character's standing pose, and the cursor,
        /// which moves 30 pixels lower per row starting at y 480, then flips.
        /// </summary>
        private static void DrawTitleScreen()
        {
            DX.ClearDrawScreen();


            DX.DrawGraph( 0, 0, i汎用ＧＨ[IＧＨ汎＿タイトル], DX.FALSE );

            //　プレイヤーＧＨ
            DX.DrawGraph( 340, 330, iプレイヤーＧＨ[i使用キャラＩＤ,IＧＨＰ＿棒立ち], DX.TRUE );
            
            // カーソル
            DX.DrawGraph( 300, 480+30*iカーソル位置, i汎用ＧＨ[IＧＨ汎＿カーソル], DX.TRUE );

            DX.ScreenFlip();
        }

        // キーコンフィグ
        private static int KeyConfigInit()
        {
            // Passes a -1 from the key configuration's init back up so Main can stop start-up.
            if( kcキーコンフィグ.init() == -1)
            {
                return -1;
            }

            return 0;
        }
        /// <summary>
        /// With N = GetValidKeyNum, rows 0..N-1 are the configurable keys, row N resets to
        /// defaults, and row N+1 saves and leaves. On a key row, any newly pressed pad bits go to
        /// Set with the row index, and the decide sound plays only when Set does not return -1. The
        /// last two rows respond only to the configured confirm key. Returns 0 after a good save,
        /// and -1 after a failed save, Escape or a closed window.
        /// </summary>
        private static int KeyConfigMain()
        {
            bool flg=false;

            int i返値=0;

            // 最大カーソル位置
            i最大カーソル位置 = kcキーコンフィグ.GetValidKeyNum()+1;     // 0から
            iカーソル位置 = 0;

            // 現在時刻の取得
            i現在時刻 = DX.GetNowCount();

            // メインループ
            while(DX.ProcessMessage() == 0 && DX.CheckHitKey(DX.KEY_INPUT_ESCAPE)==0 )
            {
                FrameInput();
                if ((iエッジ入力 & DX.PAD_INPUT_DOWN) != 0)
                {
                    iカーソル位置++;
                    if (iカーソル位置 > i最大カーソル位置)
                    {
                        iカーソル位置 = 0;
                    }
                    seＳＥ.FlagOn(IＳＥ＿セレクト);
                }
                if ((iエッジ入力 & DX.PAD_INPUT_UP) != 0)
                {
                    iカーソル位置--;
                    if (iカーソル位置 < 0)
                    {
                        iカーソル位置 = i最大カーソル位置;
                    }
                    seＳＥ.FlagOn( IＳＥ＿セレクト );
                }

                if( iカーソル位置 < kcキーコンフィグ.GetValidKeyNum())
                {
                    if (iエッジ入力 != 0.0)
                    {
                        if (kcキーコンフィグ.Set( iカーソル位置, iエッジ入力 ) != -1)
                        {
                            seＳＥ.FlagOn(IＳＥ＿決定);
                        }
                    }
                }
                else
                {
                    if ((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0)
                    {
                        seＳＥ.FlagOn( IＳＥ＿決定 );

                        if (iカーソル位置 == kcキーコンフィグ.GetValidKeyNum())
                        {
                            kcキーコンフィグ.Reset();
                        }
                        else if(iカーソル位置==kcキーコンフィグ.GetValidKeyNum() +1)
                        {
                            // Leaving always saves first. A failed save still leaves the screen,
                            // but with -1, which makes Main end the program.
                            if (kcキーコンフィグ.SaveKeyConfigData() == -1)
                            {
                                i返値=-1;
                            }

                            flg = true;
                        }
                    }
                }
                

                // 描画
                DrawKeyConfigScreen();

                // サウンド処理
                seＳＥ.Play();

                // No animation counter runs here; only the FPS frame count advances.
                iＦＰＳカウンタ++;

                
                if(flg)
                {
                    return i返値;
                }
            }

            return -1;
        }
        /// <summary>
        /// Each key row shows its button name at x 300, and its assigned key name with the button
        /// number in parentheses at x 500. Rows are 30 pixels apart from y 170, so key row i, reset
        /// row N and back row N+1 line up with the arrow drawn at the cursor row.
        /// </summary>
        private static void DrawKeyConfigScreen()
        {
            DX.ClearDrawScreen();

            DX.DrawString( 330, 100, "キーコンフィグ", DX.GetColor( 255, 255, 255) );
            for(int i=0; i< kcキーコンフィグ.GetValidKeyNum(); i++ )
            {
                DX.DrawString( 300, 170+30*i, kcキーコンフィグ.GetButtonName(i), DX.GetColor( 255, 255, 255 ));

                DX.DrawString( 500, 170+30*i, kcキーコンフィグ.GetKeyName(i)+"("+kcキーコンフィグ.GetButtonNo(i). ToString()+")", DX.GetColor( 255, 255, 255) );
                    
            }
            DX.DrawString( 300, 170+30* kcキーコンフィグ.GetValidKeyNum(), "初期状態に戻す", DX.GetColor( 255, 255, 255) );
            DX.DrawString( 300, 170+30* (kcキーコンフィグ.GetValidKeyNum() + 1), "戻る", DX.GetColor( 255, 255, 255) );

            // カーソルぴよぴよ
            DX.DrawString( 270, 170+30*iカーソル位置, "⇒", DX.GetColor( 255, 255, 255) );

            DX.ScreenFlip();
        }

        // 共通
        private static int ActInit()
        {
            // マップデータ
            if( ReadMapData() == -1)
            {
                // A failed map read stops stage setup, and Main treats -1 as fatal.
                return -1;
            }
                            
            // マップＸ座標
            dマップ基準Ｘ = 0.0;
            i背景スクロールＸ=0;


            // プレイヤー初期化
            plプレイヤー.Init( Iチップサイズ*2, 512-IＰ実ＨサイズＹ[plプレイヤー.GetState()], i使用キャラＩＤ );


            // ポップ&煙初期化
            for(int i=0; i<Iポップ最大数; i++)
            {
                // Every slot is marked invalid and both counts are zeroed, so smoke and pops from
                // an earlier round disappear.
                poポップ[i].SetValidFlag(0);
            }
            iポップ使用数=0;
            for(int i=0; i<I煙最大数; i++)
            {
                sm煙[i].SetValidFlag(0);
            }
            i煙使用数=0;

            // スコア関係
            i時間分 = 0;
            i時間秒 = 0;
            d時間秒以下 = 0.0;
            i時間カウンタ = 0;
            iスコア = 0;


            // ゲーム状態
            iゲーム状態 = I状態＿プレイ前;
            iプレイ前カウンタ = 0;

            return 0;
        }
        /// <summary>
        /// Prepares the message window for the event in iイベント番号, which is why EventReady stores
        /// that number first. It clears every cursor, counter and flag and the five buffer lines,
        /// then fills the sentence list. Only the start event adds text; any other event number
        /// gets an empty list.
        /// </summary>
        private static void EventInit()
        {
            // イベント終了フラグ
            bイベント終了フラグ=false;

            // キーウェイトフラグ
            bキーウェイトフラグ=false;

            // 描画カーソル
            i描画カーソルＸ=0;
            i描画カーソルＹ=0;

            // 参照行位置
            i参照行位置=0;

            // 参照文字位置
            i参照文字位置=0;

            // 文字表示カウンタ
            i文字表示カウンタ=0;

            // 文章処理
            as文章.Clear();
            if(iイベント番号 == Iイベント＿スタート)
            {
                as文章.Add( "スタートの文章BE" );
            }
            for(int i=0; i<Iテキストバッファ高; i++)
            {
                sテキストバッファ[i]=string.Empty;
            }

            // イベントキャラ
            iイベントキャラ=0;
            iイベントＣタイプ=0;
        }
        /// <summary>
        /// Builds a direction from held input, not newly pressed input. Up and down pressed
        /// together cancel to 0, as do left and right. Input is read only in the play state; in
        /// every other state Move is still called, with zero direction and no jump.
        /// </summary>
        private static void P_Act()
        {
            // プレイヤー入力値
            int ix=0;
            int iy=0;
            bool bジャンプ=false;
            
            if(iゲーム状態==I状態＿プレイ)
            {
                if( (i入力 & DX.PAD_INPUT_UP) != 0)    // 上
                {
                    iy--;
                }
                if( (i入力 & DX.PAD_INPUT_DOWN) !=0)     // 下
                {
                    iy++;
                }
                if( (i入力 & DX.PAD_INPUT_LEFT) !=0)     // 左
                {
                    ix--;
                }
                if( (i入力 & DX.PAD_INPUT_RIGHT) !=0)     // 右
                {
                    ix++;
                }
                // Holding the configured jump key keeps bジャンプ true on every frame it is down.
                if( ( i入力 & kcキーコンフィグ.iキー[Iキー＿ジャンプ] ) !=0 )
                {
                    bジャンプ=true;
                }
            }            
            plプレイヤー.Move(ix, iy, bジャンプ);    // プレイヤーMove
        }
        /// <summary>
        /// Steps the smoke slots in order, passing the running count iW and the live used count to
        /// SMOKE.Move by reference. The loop stops once iW equals the used count read before the
        /// loop, skipping the remaining slots. The test comes after the call, so slot 0 is
        /// processed even when no smoke is active.
        /// </summary>
        private static void Smoke()
        {
            int iCount=i煙使用数;

            int iW=0;

            for(int i=0; i<I煙最大数; i++)
            {
                sm煙[i].Move(ref iW, ref i煙使用数);
                if( iCount == iW)
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Same early-stopping pass as Smoke, over the pop pool and iポップ使用数.
        /// </summary>
        private static void Popup()
        {
            int iCount=iポップ使用数;

            int iW = 0;

            for(int i=0; i<Iポップ最大数; i++)
            {
                poポップ[i].Move(ref iW, ref iポップ使用数);
                if( iCount == iW)
                {
                    return;
                }

            }
        }
        /// <summary>
        /// Puts new smoke into the lowest slot whose valid flag is 0 and counts it. When all 50
        /// slots are valid, the search ends with i at 50 and the request is dropped without any
        /// other effect.
        /// </summary>
        public static void SmokeAdd(int wiＸ, int wiＹ, int wi向き)
        {
            int i = 0;

            for (i = 0; i < I煙最大数; i++)
            {
                if (sm煙[i].GetValidFlag() == 0)
                {
                    break;
                }
            }
            if (i < I煙最大数)
            {
                sm煙[i].Init(wiＸ, wiＹ, wi向き);
                i煙使用数++;
            }
        }
        /// <summary>
        /// Same first-free-slot search as SmokeAdd, over the pop pool. A pop carries text and a
        /// colour, and is dropped when all 50 slots are in use.
        /// </summary>
        public static void PopAdd(int wiＸ, int wiＹ, string ws文字, int wi色)
        {
            int i = 0;

            for (i = 0; i < Iポップ最大数; i++)
            {
                if (poポップ[i].GetValidFlag() == 0)
                {
                    break;
                }
            }
            if (i < Iポップ最大数)
            {
                poポップ[i].Init(wiＸ, wiＹ, ws文字, wi色);
                iポップ使用数++;
            }
        }
        /// <summary>
        /// The event number must be stored before EventInit, which reads it to choose the text; the
        /// state switch to イベント comes last.
        /// </summary>
        public static void EventReady(int wiイベント番号)
        {
            iイベント番号 = wiイベント番号;
            EventInit();
            iゲーム状態 = I状態＿イベント;
        }
        /// <summary>
        /// Switches to the clear state only once; calls made while already in that state do
        /// nothing, so the BGM stop, goal sound and time bonus happen a single time. The result
        /// cursor gets three rows, 0 to 2.
        /// </summary>
        public static void ResultReady()
        {
            if (iゲーム状態 != I状態＿ゲームクリア)
            {
                iゲーム状態 = I状態＿ゲームクリア;
                iカーソル位置 = 0;
                i最大カーソル位置 = 2;
                bgmＢＧＭ.Stop();
                seＳＥ.FlagOn( IＳＥ＿ゴール );

                // タイムボーナス
                int i経過時間 = i時間分 * 60 * 100 + i時間秒 * 100 + (int)(d時間秒以下);
                if ( i経過時間 <= 18000 )
                {
                    int i加算スコア = (18000 - i経過時間) * 10;
                    ScoreAdd(i加算スコア);
                }
            }
        }
        /// <summary>
        /// Caps the score at 10^8 - 1 = 99,999,999, the largest value the eight drawn digits can
        /// show, then raises the high score if the new score passes it.
        /// </summary>
        public static void ScoreAdd(int i加算スコア)
        {
            iスコア += i加算スコア;

            if (iスコア >= Math.Pow(10, Iスコア桁数))
            {
                iスコア = (int)Math.Pow(10, Iスコア桁数) - 1;
            }

            if (iハイスコア < iスコア)
            {
                iハイスコア = iスコア;
            }
        }
        private static void Kaigyou()
        {
            i描画カーソルＹ++;
            i描画カーソルＸ = 0;

            // 繰り返し処理
            if (i描画カーソルＹ >= Iテキストバッファ高)
            {
                for (int i = 1; i < Iテキストバッファ高; i++)
                {
                    sテキストバッファ[i - 1] = sテキストバッファ[i];
                }
                sテキストバッファ[Iテキストバッファ高 - 1] = string.Empty;
                i描画カーソルＹ--;
            }
        }
        /// <summary>
        /// Scrolls only while the player's X is past the middle of the screen (400); at or left of
        /// it, the offset snaps back to 0. The background offset is the map offset taken modulo the
        /// 832-pixel image width, then negated. C# keeps the dividend's sign, so an offset of -1000
        /// gives -1000 % 832 = -168 and a scroll of 168.
        /// </summary>
        public static void MapScroll(double dスクロール)
        {
            if (plプレイヤー.GetX() > I画面幅 / 2)
            {
                dマップ基準Ｘ += dスクロール;
            }
            else
            {
                if (dマップ基準Ｘ != 0.0)
                {
                    dマップ基準Ｘ = 0.0;
                }
            }
            i背景スクロールＸ = -((int)dマップ基準Ｘ % I背景画像幅);
        }
        /// <summary>
        /// Maps a pixel point to its chip: the cast truncates first, then integer division by 64
        /// follows. So x 130 gives column 2, and any x from -63 to 63 gives column 0; points off
        /// the map are ignored. A score chip becomes blank in the background layer so it is
        /// collected once. It is worth 1000 times 1 to 5, since GetRand(4) returns 0 to 4, and
        /// shows a pop one chip above the point, raises the top speed by 0.1 and queues the pickup
        /// sound.
        /// </summary>
        public static void GetItem(double idＸ, double idＹ)
        {
            int ix_chip = (int)idＸ / Iチップサイズ;
            int iy_chip = (int)idＹ / Iチップサイズ;

            if (ix_chip < 0 || ix_chip >= Iマップ幅 || iy_chip < 0 || iy_chip >= Iマップ高)
            {
                return;
            }
            else if (iＧマップデータ背景[iy_chip, ix_chip] == IＧＨブロック＿スコア)
            {
                iＧマップデータ背景[iy_chip, ix_chip] = IＧＨブロック＿空白;
                int i加算スコア = Iスコア基準 * (1 + DX.GetRand(4));
                ScoreAdd(i加算スコア);
                PopAdd((int)idＸ, (int)idＹ - Iチップサイズ, i加算スコア.ToString(), DX.GetColor(255, 150, 50));
                plプレイヤー.AddMaxVelocity(0.1);
                seＳＥ.FlagOn(IＳＥ＿取得);
            }
        }
        public static double getMapBaseX()
        {
            return dマップ基準Ｘ;
        }
        /// <summary>
        /// Type 0 reads the hit layer and any other type reads the background graphic layer.
        /// Arguments come column first, the reverse of the arrays, and must lie in 0..999 and 0..9.
        /// </summary>
        public static int GetMapData(int ix, int iy, int type)
        {
            if (type == 0)
            {
                return iマップデータ[iy, ix];
            }
            else
            {
                return iＧマップデータ背景[iy, ix];
            }
        }
        public static void SetSE(int iSE)
        {
            seＳＥ.FlagOn(iSE);
        }

        /// <summary>
        /// Draws one play frame in layer order: wrapped background, back map layer, header, speed
        /// meter, player, smoke, foreground map layer, pops, then the overlay for the current
        /// state, flipping at the end. The foreground layer is drawn after the player and smoke so
        /// pillar tiles cover them.
        /// </summary>
        private static void DrawActScreen()
        {
            int i = 0;
            int k=0;

            DX.ClearDrawScreen();

            // 背景
            DX.DrawRectGraph(-i背景スクロールＸ+I背景画像幅, 0, 0, 0, i背景スクロールＸ, I背景画像高, i背景ＧＨ[IＧＨ背＿背景], DX.FALSE , DX.FALSE);
            DX.DrawRectGraph(     0, 0, i背景スクロールＸ, 0, I背景画像幅-i背景スクロールＸ, I背景画像高, i背景ＧＨ[IＧＨ背＿背景], DX.FALSE , DX.FALSE);


            // マップ描画
            DrawMapTip(0);


            // 枠上
            DX.DrawGraph( I枠ベースＸ, I枠ベースＹ, i汎用ＧＨ[IＧＨ汎＿画面ヘッダ], DX.FALSE );

            // スピード表示パネル
            DX.DrawGraph( 260, 0, iＳメーターＧＨ[((int)(Math.Abs(plプレイヤー.GetVX())))], DX.FALSE );


            // Player
            plプレイヤー.Draw();

            // Smoke
            i = 0;
            // Draw counts the slots through i, and the loop stops once i reaches the live count,
            // as in Smoke.
            for (int ii = 0; ii < I煙最大数; ii++)
            {
                sm煙[ii].Draw(ref i);
                if (i煙使用数 == i)
                {
                    break;
                }
            }

            //木とか
            DrawMapTip(1);


            // ポップ
            i = 0;
            for (int ii = 0; ii < Iポップ最大数; ii++)
            {
                poポップ[ii].Draw(ref i);
                if (iポップ使用数 == i)
                {
                    break;
                }
            }


            // 窓系
            if (iゲーム状態 == I状態＿イベント)
            {
                // 文章ウィンドウ
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 196);
                DX.DrawGraph(I窓ベースＸ, I窓ベースＹ, i汎用ＧＨ[IＧＨ汎＿汎用窓], DX.TRUE);
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_NOBLEND, 0);

                // キャラ
                if (iイベントキャラ == 0)
                {
                    DX.DrawExtendGraph( 130, 270, 130 + IＰＣＨサイズ, 270 + IＰＣＨサイズ, iＰ表情ＧＨ[iイベントＣタイプ], DX.TRUE);
                }

                // 文字の描画
                for (int iY = 0; iY < Iテキストバッファ高; iY++)
                {
                    DX.DrawString(200, I窓ベースＹ + 10 + iY * (Iフォントサイズ + 1), sテキストバッファ[iY], DX.GetColor(255, 255, 255));
                }

                // キーウエイトの待機表記
                if (bキーウェイトフラグ)
                {
                    // The counter is checked before it is increased, so the waiting marker toggles
                    // every 11 frames.
                    if (i点滅カウンタ > I点滅時間)
                    {
                        i点滅カウンタ = 0;
                        b点滅スイッチ = !b点滅スイッチ;
                    }
                    i点滅カウンタ++;

                    if (b点滅スイッチ)
                    {
                        // The ▼ marker sits at the text cursor, in cells of font size plus one
                        // pixel, the same spacing the text lines above use.
                        DX.DrawString(200 + i描画カーソルＸ * (Iフォントサイズ + 1), I窓ベースＹ + 10 + i描画カーソルＹ * (Iフォントサイズ + 1), "▼", DX.GetColor(255, 255, 255));
                    }
                }
            }
            else if (iゲーム状態 == I状態＿プレイ前)
            {
                // The 240-frame countdown gives each image 60 frames: counter 0-59 shows 3, 60-119
                // shows 2, 120-179 shows 1, and 180 onward shows 0.
                if (iプレイ前カウンタ < I最大プレイ前カウンタ / 4)
                {
                    k = IＧＨ汎＿ＣＤ３;
                }
                else if (iプレイ前カウンタ < I最大プレイ前カウンタ / 4 * 2)
                {
                    k = IＧＨ汎＿ＣＤ２;
                }
                else if (iプレイ前カウンタ < I最大プレイ前カウンタ / 4 * 3)
                {
                    k = IＧＨ汎＿ＣＤ１;
                }
                else
                {
                    k = IＧＨ汎＿ＣＤ０;
                }

                DX.DrawGraph(300, 200, i汎用ＧＨ[k], DX.TRUE );
            }

            else if (iゲーム状態 == I状態＿ポーズ)
            {
                // 文章ウィンドウ
                DX.DrawGraph(Iポーズ窓ベースＸ, Iポーズ窓ベースＹ, i汎用ＧＨ[IＧＨ汎＿ポーズ窓], DX.TRUE);

                // Pause cursor rows are 30 pixels apart, starting at y 250.
                DX.DrawGraph(Iポーズ窓ベースＸ + 70, 250 + Iフォントサイズ * iカーソル位置, i汎用ＧＨ[IＧＨ汎＿カーソル], DX.TRUE);
            }
            else if (iゲーム状態 == I状態＿ゲームクリア)
            {
                DX.DrawGraph( I結果窓ベースＸ, I結果窓ベースＹ, i汎用ＧＨ[IＧＨ汎＿ゴール], DX.TRUE );
                // Time, score and cursor appear only once the clear counter reaches 180; before
                // that only the goal image shows.
                if (iクリアカウンタ >= I最大クリアカウンタ)
                {
                    // 計測時間
                    NumDraw( i時間分, I結果窓ベースＸ + 100, I結果窓ベースＹ + 110, I表示分桁数, 1 );
                    NumDraw( i時間秒, I結果窓ベースＸ + 160, I結果窓ベースＹ + 110, I表示秒桁数, 1 );
                    // Times are drawn as two-digit groups and the score as eight digits, all with
                    // the large digit images (type 1).
                    NumDraw( (int)d時間秒以下, I結果窓ベースＸ + 220, I結果窓ベースＹ + 110, I表示秒以下桁数, 1 );

                    // スコア
                    NumDraw( iスコア, I結果窓ベースＸ + 100, I結果窓ベースＹ + 170, Iスコア桁数, 1 );

                    DX.DrawGraph( I結果窓ベースＸ + 30, I結果窓ベースＹ + 240 + Iフォントサイズ * iカーソル位置, i汎用ＧＨ[IＧＨ汎＿カーソル], DX.TRUE );
                }
            }

            else if (iゲーム状態 == I状態＿ゲームオーバー)
            {
                // 枠
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 196);
                DX.DrawExtendGraph(I窓ベースＸ, I窓ベースＹ, I窓ベースＸ + 320, I窓ベースＹ + 100, i汎用ＧＨ[IＧＨ汎＿汎用窓], DX.TRUE);
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_NOBLEND, 0);

                DX.DrawString(170, 280, "ＧＡＭＥ　ＯＶＥＲ", DX.GetColor(255,255,0));
                // The retry and back-to-title rows and the arrow wait until the over counter
                // reaches 60. Row 0 is retry at y 310 and row 1 is the title at y 340.
                if (iオーバーカウンタ >= I最大オーバーカウンタ)
                {
                    DX.DrawString(170, 310, "     リトライ     ", DX.GetColor(255, 255, 255));                    
                    DX.DrawString(170, 340, "     タイトルに戻る", DX.GetColor(255, 255, 255));
                    DX.DrawString(180, 310 + Iフォントサイズ * iカーソル位置, "⇒", DX.GetColor(255, 255, 255));
                }

            }

            DX.ScreenFlip();
        }
        /// <summary>
        /// Draws one graphic layer, 0 for the background layer and any other value for the
        /// foreground, across the columns on screen. The first visible column is -dマップ基準Ｘ / 64, and
        /// the loop runs from one column before it through 13 after, so partly visible chips at
        /// both edges get drawn. With an offset of -1000 that is columns 14 to 28, with column 15
        /// at x -40. Rows go bottom to top so upper chips overlap lower ones, and each tile is
        /// shifted by its IＧチップオフセットＹ.
        /// </summary>
        private static void DrawMapTip(int i最前面)
        {
            // ここではマップ基準Ｘ座標は、背景スクロールＸとして見てる

            int ix = (int)((0 - dマップ基準Ｘ) / Iチップサイズ);
            int[,] iMap;

            if (i最前面 == 0)
            {
                iMap = iＧマップデータ背景;
            }
            else
            {
                iMap = iＧマップデータ前景;
            }

            for (int iy = Iマップ高 - 1; iy >= 0; iy--)
            {
                for (int iCntX = ix-1; iCntX < ix + I表示マップ幅+1; iCntX++ )
                {
                    // Columns off the map and both blank ids are skipped, so nothing is drawn for
                    // them.
                    if (iCntX < 0 || iCntX > (Iマップ幅 - 1) || iMap[iy, iCntX] == IＧＨブロック＿空白 || iMap[iy, iCntX]==IＧＨブロック＿空白ＢＬ)
                    {
                        continue;
                    }
                    else
                    {
                        DX.DrawGraph(iCntX * Iチップサイズ + (int)dマップ基準Ｘ, iy * Iチップサイズ + IＧチップオフセットＹ[iMap[iy, iCntX]], iブロックＧＨ[iMap[iy, iCntX]], DX.TRUE);

                        // 多段はここで描画
                        if (iMap[iy, iCntX] == IＧＨブロック＿ゴール)
                        {
                            // A goal tile is also drawn one chip above and one chip below its own
                            // cell, which makes a column three chips tall.
                            DX.DrawGraph(iCntX * Iチップサイズ + (int)dマップ基準Ｘ, (iy - 1) * Iチップサイズ + IＧチップオフセットＹ[iMap[iy, iCntX]], iブロックＧＨ[iMap[iy, iCntX]], DX.TRUE);
                            DX.DrawGraph(iCntX * Iチップサイズ + (int)dマップ基準Ｘ, (iy + 1) * Iチップサイズ + IＧチップオフセットＹ[iMap[iy, iCntX]], iブロックＧＨ[iMap[iy, iCntX]], DX.TRUE);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws a value right-aligned in a fixed number of digit cells, padded with zeros; type 0
        /// uses the small 10-pixel digits and type 1 the large 20-pixel ones. The first loop finds
        /// the index of the highest digit, then cells are filled from the right with one decimal
        /// digit each. For 305 in 8 cells the highest index is 2, so cells 7, 6 and 5 get 5, 0 and
        /// 3 and cells 4 to 0 get 0, showing 00000305. Digits beyond the cell count are not drawn.
        /// </summary>
        private static void NumDraw(int i数値, int iＸ, int iＹ, int i最大桁数, int iタイプ)
        {
            int iX間隔 = 0;         // タイプによって決まるので、とりあえず宣言。
            int iTm = 0;    // 数値描画用一時記憶

            if (iタイプ == 0)
            {
                iX間隔 = I数値画像幅;
            }
            else
            {
                iX間隔 = I数値大画像幅;
            }

            int i桁上限値 = 10;
            int i最上位桁 = 0;
            while (true)
            {
                if (i数値 < i桁上限値)
                {
                    break;
                }

                i最上位桁++;
                i桁上限値 *= 10;
            }

            for (int i = 0; i < i最大桁数; i++)
            {

                if (i > i最上位桁)
                {
                    iTm = 0;
                }
                else
                {
                    iTm = i数値 % 10;
                }
                DX.DrawGraph(iＸ + (i最大桁数 - 1 - i) * iX間隔, iＹ, i数字ＧＨ[iタイプ, iTm], DX.TRUE);

                i数値 = i数値 / 10;
            }
        }

        // ファイル読込
        private static int ReadMapData()
        {
            // Reads map.dat from the archive one line per map row, up to 10 rows, where each line
            // is a comma-separated list of tile ids. Each id fills three arrays: its hit flag from
            // Iマップヒットフラグ, its id in the background layer with 柱道路 swapped for plain road, and its
            // id in the foreground layer if Iマップ前景フラグ marks it, blank otherwise. So id 6 gives hit
            // 1, background 1 and foreground 6. A value that does not parse, or an id outside
            // 0..12, throws, and the error is shown in a message box before returning -1.
            int FileHandle=0;
            int FileSize=0;
            StringBuilder TmpStr = new StringBuilder();
            int iCntY=0;

            try
            {
                FileSize = DX.FileRead_size("data\\map.dat");
                // The buffer is sized to the whole file, so any single line fits in it.
                TmpStr.Capacity = FileSize;
                FileHandle = DX.FileRead_open("data\\map.dat");
                
                while(true)
                {
                    DX.FileRead_gets(TmpStr, FileSize, FileHandle);

                    string str = TmpStr.ToString();

                    string[] strs = str.Split(',');

                    int iTmp;

                    for (int iCntX = 0; iCntX < strs.Length; iCntX++)
                    {
                        iTmp = int.Parse(strs[iCntX]);

                        // マップデータ
                        iマップデータ[iCntY, iCntX] = Iマップヒットフラグ[iTmp];

                        // マップ背景グラフィックデータ
                        iＧマップデータ背景[iCntY, iCntX] = iTmp;
                        if (iＧマップデータ背景[iCntY, iCntX] == IＧＨブロック＿柱道路)
                        {
                            iＧマップデータ背景[iCntY, iCntX] = IＧＨブロック＿道路;
                        }

                        // マップ前景グラフィックデータ
                        iＧマップデータ前景[iCntY, iCntX] = IＧＨブロック＿空白;
                        if (Iマップ前景フラグ[iTmp] == 1)
                        {
                            iＧマップデータ前景[iCntY, iCntX] = iTmp;
                        }

                        // Columns stop at index 999 and extra values on a line are ignored; a
                        // shorter line leaves the later columns of that row as they were.
                        if (iCntX >= Iマップ幅 - 1)
                        {
                            break;
                        }
                    }

                    iCntY++;
                    if (iCntY >= Iマップ高)
                    {
                        break;
                    }
                }

                DX.FileRead_close(FileHandle);
                
            }
            catch(System.Exception e)
            {
                MessageBox.Show("ロールデータ読み込み失敗\n"+e.ToString(), "エラー");

                return -1;
            }
            return 0;
        }

        // プレイヤーデータ
        private static int ReadPlayerData()
        {
            // Takes the player name from the first line of player.txt in the working folder, read
            // as Shift_JIS and outside the DxLib archive. The loop body breaks after one pass, so
            // only that line is read, and an empty file leaves the name empty. After characters
            // are replaced, an empty name or one over 20 characters shows a message and returns
            // -1, which stops the program at start-up.
            FileStream Fs;
            StreamReader Sr;

            int iCount=0;

            try
            {
                using (Fs = new FileStream("player.txt", FileMode.Open, FileAccess.Read))
                {
                    using( Sr = new StreamReader(Fs, Encoding.GetEncoding("Shift_JIS")))
                    {
                        while( Sr.Peek() != -1 )
                        {
                            if(iCount==0)
                            {
                                sプレイヤー名=Sr.ReadLine();
                            }
                            break;
                        }
                    }
                }

                
            }
            catch(Exception e)
            {
                MessageBox.Show("プレイヤーデータ読み込み失敗\n"+e.ToString(), "エラー");
                return -1;
            }

            
            Sr.Close();
            Fs.Close();

            // 使えない文字の置換
            sプレイヤー名 = sプレイヤー名.Replace("@", "＠");
            sプレイヤー名 = sプレイヤー名.Replace("<", "");
            sプレイヤー名 = sプレイヤー名.Replace(">", "");
            sプレイヤー名 = sプレイヤー名.Replace("/", "");
            sプレイヤー名 = sプレイヤー名.Replace("\\", "");

            if (sプレイヤー名 == string.Empty)
            {
                MessageBox.Show("プレイヤー名を設定してください");
                return -1;
            }
            else if (sプレイヤー名.Length > 20)
            {
                MessageBox.Show("プレイヤー名は20文字以内にして下さい");
                return -1;
            }

            return 0;
        }
    }
}
