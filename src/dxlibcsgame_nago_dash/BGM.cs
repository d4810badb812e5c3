/*
 * Keeps one DX Library sound handle per BGM slot and plays one slot at a time: each Play first
 * stops every slot that is playing, then starts the chosen slot looping. Load must run before Play
 * so that the slots hold loaded sounds.
 */
using System.Windows.Forms;

//BGM
namespace shanago_dash
{
    class BGM
    {
        private int[] iＢＧＭＳＨ = new int[GAME.IＢＧＭＳＨ最大数];

        //BGMロード
        public void Load()
        {
            iＢＧＭＳＨ[GAME.IＢＧＭ＿ＢＧＭ１] = DxLibDLL.DX.LoadSoundMem("sound\\shanago_highway.mp3");
            iＢＧＭＳＨ[GAME.IＢＧＭ＿ＢＧＭ２] = 0;
        }

        //BGMオン
        public void Play(int iＢＧＭ番号)
        {
            Stop();
            DxLibDLL.DX.PlaySoundMem(iＢＧＭＳＨ[iＢＧＭ番号], DxLibDLL.DX.DX_PLAYTYPE_LOOP);
        }

        //BGMオン(ポーズ解除用)
        public void Play(int iＢＧＭ番号, int i再生位置)
        {
            Stop();
            DxLibDLL.DX.SetCurrentPositionSoundMem(i再生位置, iＢＧＭＳＨ[iＢＧＭ番号]);
            // The final 0 keeps the position set above instead of restarting from the top, so a
            // paused track resumes where it stopped.
            DxLibDLL.DX.PlaySoundMem(iＢＧＭＳＨ[iＢＧＭ番号], DxLibDLL.DX.DX_PLAYTYPE_LOOP, 0);
        }

        //BGMオフ（すべてのBGM)
        public void Stop()
        {
            for (int i = 0; i < GAME.IＢＧＭＳＨ最大数; i++)
            {
                // Only handles reported as currently playing (1) are stopped.
                if (DxLibDLL.DX.CheckSoundMem(iＢＧＭＳＨ[i]) == 1)
                {
                    DxLibDLL.DX.StopSoundMem(iＢＧＭＳＨ[i]);
                }
            }

        }

        //特定BGMオフ
        public void Stop(int iＢＧＭ番号)
        {
            DxLibDLL.DX.StopSoundMem(iＢＧＭＳＨ[iＢＧＭ番号]);
        }

        //ループBGMなどで途中から再生させる際の再生位置設定
        public void SetLoopPosition(int iＢＧＭ番号, int iループ位置)
        {
            DxLibDLL.DX.SetLoopSamplePosSoundMem(iループ位置, iＢＧＭＳＨ[iＢＧＭ番号]);
        }
    }
}
