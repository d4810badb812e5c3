// DX Library の C# ラッパー (DxLibDotNet.dll) の代用品。
// 本物は Windows 専用の DxLib.dll を呼ぶもので、ここでは手に入らず動かないため、
// ゲームが呼ぶ関数だけを Windows Forms と System.Drawing で書き直した簡易版。
// 音声デバイスは使わず、サウンドハンドルの再生状態だけを持つ。
// Windows では本物の DxLibDotNet.dll と DxLib.dll がこれに代わる。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DxLibDLL
{
    public static class DX
    {
        // 定数
        public const int TRUE = 1;
        public const int FALSE = 0;
        public const int DX_SCREEN_BACK = -2;
        public const int DX_BLENDMODE_NOBLEND = 0;
        public const int DX_BLENDMODE_ALPHA = 1;
        public const int DX_PLAYTYPE_BACK = 1;
        public const int DX_PLAYTYPE_LOOP = 3;
        public const int KEY_INPUT_ESCAPE = 0x01;
        public const int DX_INPUT_KEY = 0x1000;         // キーボード
        public const int DX_INPUT_KEY_PAD1 = 0x1001;    // キーボードとパッド１
        public const int PAD_INPUT_DOWN = 1;
        public const int PAD_INPUT_LEFT = 2;
        public const int PAD_INPUT_RIGHT = 4;
        public const int PAD_INPUT_UP = 8;

        // テスト用：１フレーム１件のパッド入力。null なら窓のキーを読む。空になると窓を閉じたのと同じ
        public static Queue<int> InputQueue = null;

        // パッド入力のビット順のキー (1,2,4,8,16...)
        private static readonly Keys[] akパッドキー = { Keys.Down, Keys.Left, Keys.Right, Keys.Up, Keys.Z, Keys.X, Keys.C, Keys.A, Keys.S, Keys.D, Keys.Q, Keys.W, Keys.E, Keys.Space };

        // 窓と画面
        private static string sタイトル = "DxLib";
        private static WINDOW wn窓 = null;
        private static bool b窓閉じた = false;
        private static HashSet<Keys> hs押下キー = new HashSet<Keys>();
        private static HashSet<Keys> hs未読キー = new HashSet<Keys>();     // フレームの間に押して離したキーも１回は読む
        private static int iキュー入力 = 0;
        private static Bitmap bm裏画面;
        private static Graphics g裏画面;
        private static int iブレンド値 = 255;
        private static string sフォント名 = "ＭＳ ゴシック";
        private static int iフォントサイズ = 16;
        private static Font fnフォント = null;
        private static readonly Stopwatch sw時計 = Stopwatch.StartNew();
        private static readonly Random rn乱数 = new Random();

        // ハンドルは各リストの添字 + 1
        private static List<GRAPH> lg画像 = new List<GRAPH>();
        private static List<SOUND> ls音 = new List<SOUND>();
        private static List<StreamReader> lrファイル = new List<StreamReader>();

        private class GRAPH
        {
            public Bitmap bm画像;
            public Rectangle rc範囲;
        }

        private class SOUND
        {
            public bool b再生中;
            public bool bループ;
            public int i開始時刻;
            public int i長さ;
            public int i再生位置;
            public int iループ位置;
        }

        private class WINDOW : Form
        {
            public WINDOW()
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
                FormBorderStyle = FormBorderStyle.FixedSingle;
                MaximizeBox = false;
                KeyDown += (o, e) => { hs押下キー.Add(e.KeyCode); hs未読キー.Add(e.KeyCode); };
                KeyUp += (o, e) => hs押下キー.Remove(e.KeyCode);
                Deactivate += (o, e) => hs押下キー.Clear();
                FormClosed += (o, e) => b窓閉じた = true;
            }

            // 矢印キーもフォーカス移動に使わずゲームへ
            protected override bool IsInputKey(Keys keyData)
            {
                return true;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.DrawImageUnscaled(bm裏画面, 0, 0);
            }
        }

        static DX()
        {
            SetGraphMode(640, 480, 32);
        }

        // --------------------
        //   初期化・設定
        // --------------------
        public static int SetMainWindowText(string WindowText)
        {
            sタイトル = WindowText;
            return 0;
        }

        public static int SetGraphMode(int ScreenSizeX, int ScreenSizeY, int ColorBitDepth)
        {
            bm裏画面 = new Bitmap(ScreenSizeX, ScreenSizeY, PixelFormat.Format32bppRgb);
            g裏画面 = Graphics.FromImage(bm裏画面);
            g裏画面.InterpolationMode = InterpolationMode.NearestNeighbor;
            g裏画面.PixelOffsetMode = PixelOffsetMode.Half;
            g裏画面.TextRenderingHint = TextRenderingHint.AntiAlias;
            g裏画面.Clear(Color.Black);
            return 0;
        }

        public static int DxLib_Init()
        {
            try
            {
                wn窓 = new WINDOW();
                wn窓.Text = sタイトル;
                wn窓.ClientSize = bm裏画面.Size;
                wn窓.Show();
                Application.DoEvents();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("DxLib_Init: " + e.Message);
                wn窓 = null;
                return -1;
            }
            return 0;
        }

        public static int DxLib_End()
        {
            if (wn窓 != null)
            {
                wn窓.Close();
                wn窓.Dispose();
                wn窓 = null;
                Application.DoEvents();
            }
            b窓閉じた = false;
            return 0;
        }

        // 窓のイベントを処理する。窓が閉じたら -1
        public static int ProcessMessage()
        {
            if (wn窓 != null)
            {
                Application.DoEvents();
            }
            if (InputQueue != null)
            {
                if (InputQueue.Count == 0)
                {
                    return -1;
                }
                iキュー入力 = InputQueue.Dequeue();
            }
            return b窓閉じた ? -1 : 0;
        }

        // 常にウィンドウで、垂直同期は取らず、ＤＸアーカイブではなくフォルダから読む
        public static int ChangeWindowMode(int Flag)
        {
            return 0;
        }

        /// <summary>
        /// The argument is ignored: everything is drawn to the back bitmap and shown only by
        /// ScreenFlip, whereas DxLib also lets drawing go straight to the front screen.
        /// </summary>
        public static int SetDrawScreen(int DrawScreen)
        {
            return 0;
        }

        public static int SetWaitVSyncFlag(int Flag)
        {
            return 0;
        }

        public static int SetUseDXArchiveFlag(int Flag)
        {
            return 0;
        }

        public static int SetDXArchiveExtension(string Extension)
        {
            return 0;
        }

        // --------------------
        //   描画
        // --------------------
        public static int ClearDrawScreen()
        {
            g裏画面.Clear(Color.Black);
            return 0;
        }

        public static int ScreenFlip()
        {
            if (wn窓 != null)
            {
                using (Graphics g = wn窓.CreateGraphics())
                {
                    g.DrawImageUnscaled(bm裏画面, 0, 0);
                }
            }
            return 0;
        }

        public static int LoadGraph(string FileName)
        {
            string sパス = ToPath(FileName);
            if (!File.Exists(sパス))
            {
                return -1;
            }
            Bitmap bm = new Bitmap(sパス);
            lg画像.Add(new GRAPH { bm画像 = bm, rc範囲 = new Rectangle(0, 0, bm.Width, bm.Height) });
            return lg画像.Count;
        }

        public static int DerivationGraph(int SrcX, int SrcY, int Width, int Height, int SrcGraphHandle)
        {
            GRAPH gr元 = GetGraph(SrcGraphHandle);
            if (gr元 == null)
            {
                return -1;
            }
            lg画像.Add(new GRAPH { bm画像 = gr元.bm画像, rc範囲 = new Rectangle(gr元.rc範囲.X + SrcX, gr元.rc範囲.Y + SrcY, Width, Height) });
            return lg画像.Count;
        }

        public static int DrawGraph(int x, int y, int GrHandle, int TransFlag)
        {
            GRAPH gr = GetGraph(GrHandle);
            return gr == null ? -1 : Draw(gr, gr.rc範囲, x, y, gr.rc範囲.Width, gr.rc範囲.Height, TransFlag, FALSE);
        }

        public static int DrawTurnGraph(int x, int y, int GrHandle, int TransFlag)
        {
            GRAPH gr = GetGraph(GrHandle);
            return gr == null ? -1 : Draw(gr, gr.rc範囲, x, y, gr.rc範囲.Width, gr.rc範囲.Height, TransFlag, TRUE);
        }

        public static int DrawExtendGraph(int x1, int y1, int x2, int y2, int GrHandle, int TransFlag)
        {
            GRAPH gr = GetGraph(GrHandle);
            return gr == null ? -1 : Draw(gr, gr.rc範囲, x1, y1, x2 - x1, y2 - y1, TransFlag, FALSE);
        }

        public static int DrawRectGraph(int DestX, int DestY, int SrcX, int SrcY, int Width, int Height, int GraphHandle, int TransFlag, int TurnFlag)
        {
            GRAPH gr = GetGraph(GraphHandle);
            if (gr == null)
            {
                return -1;
            }
            Rectangle rc元 = new Rectangle(gr.rc範囲.X + SrcX, gr.rc範囲.Y + SrcY, Width, Height);
            return Draw(gr, rc元, DestX, DestY, Width, Height, TransFlag, TurnFlag);
        }

        public static int SetDrawBlendMode(int BlendMode, int BlendParam)
        {
            iブレンド値 = (BlendMode == DX_BLENDMODE_ALPHA) ? BlendParam : 255;
            return 0;
        }

        public static int GetColor(int Red, int Green, int Blue)
        {
            return (Red << 16) | (Green << 8) | Blue;
        }

        public static int ChangeFont(string FontName)
        {
            sフォント名 = FontName;
            fnフォント = null;
            return 0;
        }

        public static int SetFontSize(int FontSize)
        {
            iフォントサイズ = FontSize;
            fnフォント = null;
            return 0;
        }

        public static int DrawString(int x, int y, string String, int Color)
        {
            if (fnフォント == null)
            {
                // 指定のフォントが無ければ入っている日本語フォント
                string s名前 = sフォント名;
                using (InstalledFontCollection ifc = new InstalledFontCollection())
                {
                    if (!Array.Exists(ifc.Families, f => f.Name == s名前))
                    {
                        s名前 = "IPAGothic";
                    }
                }
                fnフォント = new Font(s名前, iフォントサイズ, GraphicsUnit.Pixel);
            }
            g裏画面.CompositingMode = CompositingMode.SourceOver;
            using (SolidBrush br = new SolidBrush(System.Drawing.Color.FromArgb(iブレンド値, (Color >> 16) & 255, (Color >> 8) & 255, Color & 255)))
            {
                g裏画面.DrawString(String, fnフォント, br, x, y, StringFormat.GenericTypographic);
            }
            return 0;
        }

        // --------------------
        //   入力・時間・乱数
        // --------------------
        public static int CheckHitKey(int KeyCode)
        {
            // Only Escape can give 1 here, and not even Escape while InputQueue is set; DxLib's
            // CheckHitKey reports any KEY_INPUT key.
            if (InputQueue != null || KeyCode != KEY_INPUT_ESCAPE)
            {
                return 0;
            }
            return (hs押下キー.Contains(Keys.Escape) || hs未読キー.Contains(Keys.Escape)) ? 1 : 0;
        }

        // パッドはつながっていないので、キーボードを含む種類のときだけキーを読む
        public static int GetJoypadInputState(int InputType)
        {
            if ((InputType & DX_INPUT_KEY) == 0)
            {
                return 0;
            }
            if (InputQueue != null)
            {
                return iキュー入力;
            }
            int i入力 = 0;
            for (int i = 0; i < akパッドキー.Length; i++)
            {
                if (hs押下キー.Contains(akパッドキー[i]) || hs未読キー.Contains(akパッドキー[i]))
                {
                    i入力 |= 1 << i;
                }
            }
            hs未読キー.Clear();
            return i入力;
        }

        public static int GetNowCount()
        {
            return (int)sw時計.ElapsedMilliseconds;
        }

        // 窓を生かしたまま待つ
        public static int WaitTimer(int WaitTime)
        {
            int i開始 = GetNowCount();
            while (GetNowCount() - i開始 < WaitTime)
            {
                if (wn窓 != null)
                {
                    Application.DoEvents();
                }
                Thread.Sleep(1);
            }
            return 0;
        }

        public static int GetRand(int RandMax)
        {
            return rn乱数.Next(RandMax + 1);
        }

        // --------------------
        //   サウンド (状態のみ)
        // --------------------
        public static int LoadSoundMem(string FileName)
        {
            string sパス = ToPath(FileName);
            if (!File.Exists(sパス))
            {
                return -1;
            }
            // WAV はヘッダのバイト毎秒から長さを求める。それ以外は止めるまで鳴っていることにする
            SOUND so = new SOUND { i長さ = int.MaxValue };
            byte[] ab = File.ReadAllBytes(sパス);
            if (ab.Length > 44 && Encoding.ASCII.GetString(ab, 8, 4) == "WAVE")
            {
                so.i長さ = (int)((ab.Length - 44) * 1000L / BitConverter.ToInt32(ab, 28));
            }
            ls音.Add(so);
            return ls音.Count;
        }

        /// <summary>
        /// Every play type returns at once here, unlike DxLib, where DX_PLAYTYPE_NORMAL waits until
        /// the sound has finished.
        /// </summary>
        public static int PlaySoundMem(int SoundHandle, int PlayType, int TopPositionFlag = TRUE)
        {
            SOUND so = GetSound(SoundHandle);
            if (so == null)
            {
                return -1;
            }
            so.b再生中 = true;
            so.bループ = (PlayType == DX_PLAYTYPE_LOOP);
            so.i開始時刻 = GetNowCount();
            if (TopPositionFlag == TRUE)
            {
                so.i再生位置 = 0;
            }
            return 0;
        }

        public static int StopSoundMem(int SoundHandle)
        {
            SOUND so = GetSound(SoundHandle);
            if (so == null)
            {
                return -1;
            }
            so.b再生中 = false;
            return 0;
        }

        // 再生中なら 1
        public static int CheckSoundMem(int SoundHandle)
        {
            SOUND so = GetSound(SoundHandle);
            if (so == null)
            {
                return -1;
            }
            return (so.b再生中 && (so.bループ || GetNowCount() - so.i開始時刻 < so.i長さ)) ? 1 : 0;
        }

        /// <summary>
        /// The position is only stored: nothing reads i再生位置 or iループ位置, so unlike DxLib it changes
        /// neither where playback resumes nor what CheckSoundMem reports.
        /// </summary>
        public static int SetCurrentPositionSoundMem(int SamplePosition, int SoundHandle)
        {
            SOUND so = GetSound(SoundHandle);
            if (so == null)
            {
                return -1;
            }
            so.i再生位置 = SamplePosition;
            return 0;
        }

        public static int SetLoopSamplePosSoundMem(int LoopSamplePosition, int SoundHandle)
        {
            SOUND so = GetSound(SoundHandle);
            if (so == null)
            {
                return -1;
            }
            so.iループ位置 = LoopSamplePosition;
            return 0;
        }

        // --------------------
        //   ファイル読み込み
        // --------------------
        public static int FileRead_size(string FilePath)
        {
            string sパス = ToPath(FilePath);
            return File.Exists(sパス) ? (int)new FileInfo(sパス).Length : -1;
        }

        public static int FileRead_open(string FilePath)
        {
            string sパス = ToPath(FilePath);
            if (!File.Exists(sパス))
            {
                return 0;
            }
            lrファイル.Add(new StreamReader(sパス));
            return lrファイル.Count;
        }

        // 次の１行 (改行は除く)。終わりなら -1
        public static int FileRead_gets(StringBuilder Buffer, int Num, int FileHandle)
        {
            StreamReader sr = GetFile(FileHandle);
            string s行 = (sr == null) ? null : sr.ReadLine();
            if (s行 == null)
            {
                return -1;
            }
            if (s行.Length > Num - 1)
            {
                s行 = s行.Substring(0, Math.Max(Num - 1, 0));
            }
            Buffer.Length = 0;
            Buffer.Append(s行);
            return s行.Length;
        }

        public static int FileRead_close(int FileHandle)
        {
            StreamReader sr = GetFile(FileHandle);
            if (sr == null)
            {
                return -1;
            }
            sr.Dispose();
            lrファイル[FileHandle - 1] = null;
            return 0;
        }

        // --------------------
        //   内部処理
        // --------------------
        // ゲームのパスの \ を / に
        private static string ToPath(string sファイル名)
        {
            return sファイル名.Replace('\\', '/');
        }

        private static GRAPH GetGraph(int iハンドル)
        {
            return (iハンドル >= 1 && iハンドル <= lg画像.Count) ? lg画像[iハンドル - 1] : null;
        }

        private static SOUND GetSound(int iハンドル)
        {
            return (iハンドル >= 1 && iハンドル <= ls音.Count) ? ls音[iハンドル - 1] : null;
        }

        private static StreamReader GetFile(int iハンドル)
        {
            return (iハンドル >= 1 && iハンドル <= lrファイル.Count) ? lrファイル[iハンドル - 1] : null;
        }

        // 画像の一部 rc元 を (x, y, w, h) に描く。反転は左右
        private static int Draw(GRAPH gr, Rectangle rc元, int x, int y, int w, int h, int TransFlag, int TurnFlag)
        {
            if (w <= 0 || h <= 0 || iブレンド値 <= 0)
            {
                return 0;
            }
            ImageAttributes ia = null;
            if (iブレンド値 < 255)
            {
                ia = new ImageAttributes();
                ia.SetColorMatrix(new ColorMatrix { Matrix33 = iブレンド値 / 255f });
            }
            // 透過しないときは画像のアルファを無視して描く
            g裏画面.CompositingMode = (TransFlag == TRUE || ia != null) ? CompositingMode.SourceOver : CompositingMode.SourceCopy;
            if (TurnFlag == TRUE)
            {
                g裏画面.TranslateTransform(x + w, y);
                g裏画面.ScaleTransform(-1, 1);
                x = 0;
                y = 0;
            }
            g裏画面.DrawImage(gr.bm画像, new Rectangle(x, y, w, h), rc元.X, rc元.Y, rc元.Width, rc元.Height, GraphicsUnit.Pixel, ia);
            g裏画面.ResetTransform();
            if (ia != null)
            {
                ia.Dispose();
            }
            return 0;
        }
    }
}
