/*
 * Holds one DxLib sound handle and one pending flag per sound-effect slot. Load fills five slots
 * from wav files. FlagOn queues a slot, and Play() later plays every queued slot and clears its
 * flag. Play(int) and both Stop methods act at once.
 */
using DxLibDLL;

namespace shanago_dash
{
    class SE
    {
        //  シナゴ☆ダッシュ! ＳＥクラス
        // ======================================================================

        // -- ＳＥ 変数宣言 --
        int[] iＳＥＳＨ = new int[GAME.IＳＥＳＨ最大数]; // ＳＥハンドル
        bool[] bＳＥフラグ = new bool[GAME.IＳＥＳＨ最大数]; // ＳＥフラグ

        public SE()
        {
            for (int i = 0; i < GAME.IＳＥＳＨ最大数; i++)
            {
                bＳＥフラグ[i] = false;
            }
        }

        // --------------------
        //   ＳＥ ロード
        // --------------------
        public void Load()
        {
            iＳＥＳＨ[GAME.IＳＥ＿セレクト] = DX.LoadSoundMem("sound\\select.wav");
            iＳＥＳＨ[GAME.IＳＥ＿決定] = DX.LoadSoundMem("sound\\decide.wav");
            iＳＥＳＨ[GAME.IＳＥ＿取得] = DX.LoadSoundMem("sound\\coin.wav");
            iＳＥＳＨ[GAME.IＳＥ＿衝突] = DX.LoadSoundMem("sound\\bon.wav");
            iＳＥＳＨ[GAME.IＳＥ＿ゴール] = DX.LoadSoundMem("sound\\shanago_goal.wav");
        }

        // --------------------
        //   ＳＥフラグ ON
        // --------------------
        public void FlagOn(int iＳＥ番号)
        {
            bＳＥフラグ[iＳＥ番号] = true;
        } // FlagOn(int iＳＥ番号)

        // --------------------
        //   ＳＥ 再生
        // --------------------
        public void Play()
        {
            for (int i = 0; i < GAME.IＳＥＳＨ最大数; i++)
            {
                if (bＳＥフラグ[i])
                {
                    // A still-playing sound is stopped before it is played again in background
                    // mode, so the call returns without waiting.
                    if (DX.CheckSoundMem(iＳＥＳＨ[i]) == 1)
                    {
                        DX.StopSoundMem(iＳＥＳＨ[i]);
                    }
                    DX.PlaySoundMem(iＳＥＳＨ[i], DX.DX_PLAYTYPE_BACK);
                    // Clearing the flag means several FlagOn calls for one slot before a Play()
                    // produce a single playback.
                    bＳＥフラグ[i] = false;
                }
            }
        } // Play()

        // --------------------
        //   ＳＥ再生
        // --------------------
        public void Play(int iＳＥ番号)
        {
            if (DX.CheckSoundMem(iＳＥＳＨ[iＳＥ番号]) == 1)
            {
                DX.StopSoundMem(iＳＥＳＨ[iＳＥ番号]);
            }
            DX.PlaySoundMem(iＳＥＳＨ[iＳＥ番号], DX.DX_PLAYTYPE_BACK);
        } // Play(int iＳＥ番号)

        // --------------------
        //   ＳＥ 停止
        // --------------------
        public void Stop()
        {
            for (int i = 0; i < GAME.IＳＥＳＨ最大数; i++)
            {
                if (DX.CheckSoundMem(iＳＥＳＨ[i]) == 1)
                {
                    DX.StopSoundMem(iＳＥＳＨ[i]);
                }
            }
        } // Stop()

        // --------------------
        //   ＳＥ停止
        // --------------------
        public void Stop(int iＳＥ番号)
        {
            DX.StopSoundMem(iＳＥＳＨ[iＳＥ番号]);
        }
    }
}
