using DxLibDLL;

namespace shanago_dash
{
    /// <summary>
    /// Floating text kept in a reusable pool; i使用中フラグ 1 means the slot is in use.
    /// </summary>
    class POP
    {
        // シナゴ☆ダッシュ! ポップクラス
        // ======================================================================

        // --- ポップ 変数宣言 ---
        public int i使用中フラグ = 0;	 // 0	使用中フラグ
        int iＸ = 0;			// 1	Ｘ軸
        int iＹ = 0;			// 2	Ｙ軸
        string s文字 = string.Empty;		 // 3	文字列
        int i色 = 0;			// 4	色
        int iカウンタ = 0;		// 5	消滅カウンタ


        // --------------------
        //    使用中か取得
        // --------------------
        public int GetValidFlag()
        {
            return i使用中フラグ;
        }

        // --------------------
        //   使用中フラグ 立て
        // --------------------
        public void SetValidFlag(int wi使用中フラグ)
        {
            i使用中フラグ = wi使用中フラグ;
        } // void SetValidFlag(int wi使用中フラグ)

        // --------------------
        //   初期化
        // --------------------
        public void Init(int wiＸ, int wiＹ, string ws文字, int wi色)
        {
            // Marks the slot in use but leaves the caller's use count alone.
            i使用中フラグ = 1;
            iＸ = wiＸ;
            iＹ = wiＹ;
            s文字 = ws文字;
            i色 = wi色;
            iカウンタ = 0;
        } // void Init(int wiＸ, int wiＹ, string ws文字, int wi色)

        // --------------------
        //   移動
        // --------------------
        public void Move(ref int i処理数, ref int i使用数)    // 処理数は変化値により変化
        {
            if (i使用中フラグ != 1) return;    // 使用中でなければ処理なし
            iＹ -= 1;                           // Ｙ位置上にずらす
            iカウンタ++;
            // Frees itself after Iポップ最大カウンタ frames and decrements the caller's count once. The
            // guard above stops any second decrement.
            if (iカウンタ >= GAME.Iポップ最大カウンタ)        // 描画カウンタによる処理
            {
                i使用中フラグ = 0;              // ポップ消し
                i使用数--;
            }
            i処理数++;
        }

        // --------------------
        //   描画
        // --------------------
        public void Draw(ref int i処理数)           // 処理数は変化値により変化
        {
            if (i使用中フラグ != 1) return;         // 使用中でなければ処理なし
            // The shadow goes 2 px left and 2 px down and is drawn first, so the text covers it.
            DX.DrawString(iＸ + (int)GAME.getMapBaseX() - 2, iＹ + 2, s文字, DX.GetColor(20, 20, 20));     // 軽い影
            DX.DrawString(iＸ + (int)GAME.getMapBaseX(), iＹ, s文字, i色);  // 文字列描画
            i処理数++;
        }
    }   // end of class POP
}
