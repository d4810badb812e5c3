/*
 * A pooled smoke puff that, while its flag is 1, rises one pixel per Move call, steps through
 * three images and frees itself after GAME.I煙最大カウンタ calls. Init activates it, and Move and Draw
 * add one to the caller's i処理数 for each active puff.
 */
using System.Windows.Forms;

//SMOKE
namespace shanago_dash
{
    class SMOKE
    {
        public int i使用中フラグ = 0;
        int iＸ = 0;
        int iＹ = 0;
        string s文字 = "";
        int i向き = 0;
        int iカウンタ = 0;
        int i画像番号 = 0;

        public int GetValidFlag()
        {
            return (i使用中フラグ);
        }

        public void SetValidFlag(int wi使用中フラグ)
        {
            i使用中フラグ = wi使用中フラグ;
        }

        //SMOKE初期化
        public void Init(int wiＸ, int wiＹ, int wi向き)
        {
            i使用中フラグ = 1;
            iＸ = wiＸ;
            iＹ = wiＹ;
            i向き = wi向き;
            iカウンタ = 0;
            i画像番号 = 0;
        }

        //SMOKE移動
        public void Move(ref int i処理数, ref int i使用数)
        {
            if (i使用中フラグ == 1)
            {
                //SMOKE位置変更
                iＹ -= 1;

                //カウンタ
                iカウンタ += 1;
                // On the expiring call, the puff still sets its image and counts as processed, and
                // the caller's i使用数 drops by one.
                if (iカウンタ >= GAME.I煙最大カウンタ)
                {
                    i使用中フラグ = 0;
                    i使用数 -= 1;
                }

                //画像切り替え
                if (iカウンタ < 12)
                {
                    // Counts 1 to 11 show image 0, counts 12 to 22 show image 1, and later counts
                    // show image 2.
                    i画像番号 = 0;
                }
                else if (iカウンタ < 23)
                {
                    i画像番号 = 1;
                }
                else
                {
                    i画像番号 = 2;
                }

                i処理数 += 1;
            }
        }

        //SMOKE表示
        public void Draw(ref int i処理数)
        {
            if (i使用中フラグ == 1)
            {
                // X is shifted by the map's scroll base; direction -1 draws the image as is, and
                // any other direction mirrors it.
                if (i向き == -1)
                {
                   DxLibDLL.DX.DrawGraph(iＸ + (int)GAME.getMapBaseX() - GAME.I煙Ｈサイズ, iＹ, GAME.i煙ＧＨ[i画像番号], 1);
                }
                else
                {
                   DxLibDLL.DX.DrawTurnGraph(iＸ + (int)GAME.getMapBaseX() - GAME.I煙Ｈサイズ, iＹ, GAME.i煙ＧＨ[i画像番号], 1);
                }

                i処理数 += 1;
            }

        }

    }
}
