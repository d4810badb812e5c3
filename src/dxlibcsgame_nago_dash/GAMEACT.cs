/*
 * Runs one stage as a per-frame state machine on iゲーム状態: a start event types its text, a countdown
 * follows, then play, from which the stage can end up in pause, clear or game over. Every frame
 * reads input, advances only the current state, then draws, plays queued sound effects and steps
 * the animation counter, so a state change already shows on the frame it happens. The pause, clear
 * and game-over menus all go through MenuSelect, which reads the cursor from iカーソル位置 and its range
 * from i最大カーソル位置; the pause and game-over branches set both when they switch state. ActMain
 * returns 0 for retry, 1 for title, or -1 when the window closes or Escape is held.
 */
using System;
using DxLibDLL;

namespace shanago_dash
{
    partial class GAME
    {
        // ステージ処理　返値 -1:終了 0:リトライ 1:タイトルへ
        private static int ActMain()
        {
            // Set when a menu choice ends the stage; it is checked only after drawing and sound,
            // so the frame of the choice is still drawn and its decide sound still plays.
            bool flg = false;
            int i返値 = 0;
            int i選択 = 0;

            // Reset on every call so each stage waits the full delay before the clear and
            // game-over menus appear.
            iクリアカウンタ = 0;
            iオーバーカウンタ = 0;

            // スタートイベントから
            EventReady(Iイベント＿スタート);

            // 現在時刻の取得
            i現在時刻 = DX.GetNowCount();

            // メインループ
            while (DX.ProcessMessage() == 0 && DX.CheckHitKey(DX.KEY_INPUT_ESCAPE) == 0)
            {
                FrameInput();

                if (iゲーム状態 == I状態＿イベント)
                {
                    EventMain();
                    // EventMain sets this either at an E mark or once the last line is passed.
                    if (bイベント終了フラグ)
                    {
                        iゲーム状態 = I状態＿プレイ前;
                    }
                }
                else if (iゲーム状態 == I状態＿プレイ前)
                {
                    // カウントダウン
                    iプレイ前カウンタ++;
                    if (iプレイ前カウンタ >= I最大プレイ前カウンタ)
                    {
                        iゲーム状態 = I状態＿プレイ;
                        bgmＢＧＭ.Play(IＢＧＭ＿ＢＧＭ１);
                    }
                }
                else if (iゲーム状態 == I状態＿プレイ)
                {
                    // Pausing opens a three-entry menu (cursor range 0 to 2) and stops the BGM;
                    // choosing entry 0 restarts it at the top of the pause branch.
                    if ((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿ポーズ]) != 0)
                    {
                        iゲーム状態 = I状態＿ポーズ;
                        iカーソル位置 = 0;
                        i最大カーソル位置 = 2;
                        bgmＢＧＭ.Stop();
                        seＳＥ.FlagOn(IＳＥ＿決定);
                    }
                    else
                    {
                        // 時間 (60フレームで１秒、秒以下は1/100)
                        i時間カウンタ++;
                        if (i時間カウンタ >= I最大時間カウンタ)
                        {
                            i時間カウンタ = 0;
                            i時間秒++;
                            if (i時間秒 >= 60)
                            {
                                i時間秒 = 0;
                                i時間分++;
                            }
                        }
                        // Hundredths of a second taken from the frame counter: with the 60 frames
                        // per second the comment gives, counter 30 gives 30 * 100.0 / 60 = 50.0.
                        d時間秒以下 = i時間カウンタ * 100.0 / I最大時間カウンタ;

                        P_Act();
                        Smoke();
                        Popup();

                        // マップの下に落ちたらゲームオーバー
                        if (iゲーム状態 == I状態＿プレイ && plプレイヤー.GetY() > Iマップ高 * Iチップサイズ)
                        {
                            iゲーム状態 = I状態＿ゲームオーバー;
                            iカーソル位置 = 0;
                            i最大カーソル位置 = 1;
                            bgmＢＧＭ.Stop();
                        }
                    }
                }
                else if (iゲーム状態 == I状態＿ポーズ)
                {
                    // 0:ゲームに戻る 1:リトライ 2:タイトルに戻る
                    i選択 = MenuSelect();
                    if (i選択 == 0)
                    {
                        iゲーム状態 = I状態＿プレイ;
                        bgmＢＧＭ.Play(IＢＧＭ＿ＢＧＭ１);
                    }
                    else if (i選択 > 0)
                    {
                        // Entries 1 and 2 shift down by one to the return values 0 (retry) and 1
                        // (title); -1, meaning no decision yet, matches neither branch and the
                        // menu stays open.
                        i返値 = i選択 - 1;
                        flg = true;
                    }
                }
                else if (iゲーム状態 == I状態＿ゲームクリア)
                {
                    // 入力なしで車は流れる
                    P_Act();
                    Smoke();
                    Popup();

                    // The menu only opens after I最大クリアカウンタ frames; until then input is ignored
                    // while the car keeps moving.
                    if (iクリアカウンタ < I最大クリアカウンタ)
                    {
                        iクリアカウンタ++;
                    }
                    else
                    {
                        // 0:リトライ 1:タイトルに戻る 2:ランキング登録
                        i選択 = MenuSelect();
                        if (i選択 == 2)
                        {
                            // Entry 2 does not set flg, so after opening the ranking page the menu
                            // stays up and retry or title can still be chosen; EscapeDataString
                            // percent-encodes the name so spaces or & in it cannot break the
                            // query.
                            OpenURL(URLランキング登録 + "?name=" + Uri.EscapeDataString(sプレイヤー名) + "&score=" + iスコア);
                        }
                        else if (i選択 >= 0)
                        {
                            // The clear and game-over menus put retry at 0 and title at 1, so the
                            // choice is returned unchanged.
                            i返値 = i選択;
                            flg = true;
                        }
                    }
                }
                else if (iゲーム状態 == I状態＿ゲームオーバー)
                {
                    // Same delay rule as the clear state, counted with its own counter.
                    if (iオーバーカウンタ < I最大オーバーカウンタ)
                    {
                        iオーバーカウンタ++;
                    }
                    else
                    {
                        // 0:リトライ 1:タイトルに戻る
                        i選択 = MenuSelect();
                        if (i選択 >= 0)
                        {
                            i返値 = i選択;
                            flg = true;
                        }
                    }
                }

                // 描画
                DrawActScreen();

                // サウンド処理
                seＳＥ.Play();

                // アニメカウントアップ
                iアニメカウンタ++;
                // Keeps the animation counter within 0 to I最大アニメカウンタ - 1.
                if (iアニメカウンタ >= I最大アニメカウンタ)
                {
                    iアニメカウンタ = 0;
                }
                iＦＰＳカウンタ++;

                // Every way out of ActMain, this one and the one after the loop, stops the BGM
                // first.
                if (flg)
                {
                    bgmＢＧＭ.Stop();
                    return i返値;
                }
            }

            // Reached when ProcessMessage reports a closed window or Escape is held; the stage
            // result is then -1 whatever state it was in.
            bgmＢＧＭ.Stop();
            return -1;
        }

        // イベント：文章を１文字ずつテキストバッファへ。B はキー待ち、E で終了
        private static void EventMain()
        {
            // While waiting for decide nothing else advances, not even the character timer.
            if (bキーウェイトフラグ)
            {
                if ((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0)
                {
                    bキーウェイトフラグ = false;
                    seＳＥ.FlagOn(IＳＥ＿決定);
                }
                return;
            }

            i文字表示カウンタ++;
            // One step happens every I文字表示時間 frames.
            if (i文字表示カウンタ < I文字表示時間)
            {
                return;
            }
            i文字表示カウンタ = 0;

            string s行 = (string)as文章[i参照行位置];
            // Finishing a line takes a step of its own: the lines "ab" and "c" need five steps (a,
            // b, line end, c, line end), and only the last one sets the end flag.
            if (i参照文字位置 >= s行.Length)
            {
                // 次の行へ
                Kaigyou();
                i参照行位置++;
                i参照文字位置 = 0;
                bイベント終了フラグ = (i参照行位置 >= as文章.Count);
                return;
            }

            char c文字 = s行[i参照文字位置];
            i参照文字位置++;
            // B and E are control marks and never reach the buffer; E ends the event at once even
            // when lines remain.
            if (c文字 == 'B')
            {
                bキーウェイトフラグ = true;
            }
            else if (c文字 == 'E')
            {
                bイベント終了フラグ = true;
            }
            else
            {
                sテキストバッファ[i描画カーソルＹ] += c文字;
                i描画カーソルＸ++;
                // A line of text that fills Iテキストバッファ幅 columns continues on the next buffer line.
                if (i描画カーソルＸ >= Iテキストバッファ幅)
                {
                    Kaigyou();
                }
            }
        }

        // メニュー：上下でカーソル、決定で選んだ位置を返す。選ばなければ -1
        private static int MenuSelect()
        {
            // Up and down are both checked, so pressing both in one frame moves the cursor twice;
            // the range comes from i最大カーソル位置, which the caller sets before the menu is used.
            if ((iエッジ入力 & DX.PAD_INPUT_UP) != 0)
            {
                Zougen(ref iカーソル位置, -1, i最大カーソル位置);
            }
            if ((iエッジ入力 & DX.PAD_INPUT_DOWN) != 0)
            {
                Zougen(ref iカーソル位置, 1, i最大カーソル位置);
            }
            // Decide wins in the frame it is pressed, after any cursor move in that same frame.
            if ((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0)
            {
                seＳＥ.FlagOn(IＳＥ＿決定);
                return iカーソル位置;
            }
            return -1;
        }

        // URL をブラウザで開く。Mono で開けないときは xdg-open に渡す
        private static void OpenURL(string sURL)
        {
            // Only Win32Exception is caught; any other failure, or a failure of the xdg-open call,
            // leaves OpenURL and ActMain as an exception.
            try
            {
                System.Diagnostics.Process.Start(sURL);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                System.Diagnostics.Process.Start("xdg-open", sURL);
            }
        }
    }
}
