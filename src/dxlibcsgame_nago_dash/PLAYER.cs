/*
 * Simulates one player character on a tile map. Init places it, Move is called each frame with a
 * left/right direction and a jump-held flag, and Draw renders the sprite for the current state.
 * Move builds acceleration from input, whether the player is airborne, and the tile under the
 * feet, then applies speed caps, jumping and gravity. It hands the intended displacement to
 * CharMove, which clips it against solid tiles through MapHitCheck and GetChipParam and updates
 * the airborne flag. Move then advances the run animation, scrolls the map by the x change, and
 * probes the hitbox for items. GetState turns the flags into an index from 0 to 4, which selects
 * the hitbox size and the sprite.
 */
using DxLibDLL;
using System;

namespace shanago_dash
{
    class PLAYER
    {
        // シナゴ☆ダッシュ! プレイヤークラス
        // ======================================================================

        // -- プレイヤー変数宣言 --
        double dＸ = 0.0;      // Ｘ座標 中心
        double dＹ = 0.0;      // Ｙ座標 中心
        double d前Ｘ = 0.0;    // 前回Ｘ座標
        double d速度Ｘ = 0.0;  // Ｘ速度
        double d速度Ｙ = 0.0;  // Ｙ速度
        double d最高速度 = 0.0; // 走る最高速度
        /// <summary>
        /// This is the cap actually applied. It is reset to d最高速度 on each grounded frame and then
        /// altered by floor tiles, but it is left unchanged while airborne, so a jump keeps the cap
        /// from takeoff.
        /// </summary>
        double d現在最高速度 = 0.0; // 現在走る最高速度
        /// <summary>
        /// 1 means facing right and -1 means facing left. Move copies the direction input here, and
        /// Draw mirrors the sprite for -1.
        /// </summary>
        int i向き = 0;       // プレイヤーの向き
        bool b走フラグ = false;      // 足踏みフラグ
        int i走カウンタ = 0;    // 走りモーション用カウンター
        bool b跳フラグ = false;      // ジャンプフラグ
        bool b下降フラグ = false;    // 下降フラグ
        int i煙出現カウンタ = 0;   // 煙出現カウンタ
        int iキャラＩＤ = 0;   // キャラＩＤ

        // --------------------
        //   Ｘ座標 取得
        // --------------------
        public double GetX()
        {
            return dＸ;
        }

        // --------------------
        //   Ｙ座標 取得
        // --------------------
        public double GetY()
        {
            return dＹ;
        }

        // ---------------------
        //   Ｘ速度 取得
        // ---------------------
        public double GetVX()
        {
            return d速度Ｘ;
        } // double GetVX()

        // ---------------------
        //   Ｙ速度 取得
        // ---------------------
        public double GetVY()
        {
            return d速度Ｙ;
        } // double GetVY()

        // ---------------------
        //   向き取得
        // ---------------------
        public int GetMuki()
        {
            return i向き;
        } // int GetMuki()

        // --------------------
        //   最高速度取得
        // --------------------
        public double GetMaxVelocity()
        {
            return d最高速度;
        } // double GetMaxVelocity()

        public void AddMaxVelocity(double idＶ)
        {
            d最高速度 += idＶ;
            // Only the upper bound is enforced, so a negative delta can lower the value without
            // limit.
            if (d最高速度 > GAME.DＰ最高速度上限)
            {
                d最高速度 = GAME.DＰ最高速度上限;
            }
        }

        // ---------------------------
        //   ステート状態取得
        // ---------------------------
        public int GetState()
        {
            // Returns 0 when standing, 1 or 2 when running (the first 10 counter steps, then the
            // rest), 3 when airborne and rising, and 4 when airborne and falling. For example,
            // running with a counter of 12 gives 2.
            if (b跳フラグ)
            {
                if (b下降フラグ)
                {
                    return 4;
                }
                else
                {
                    return 3;
                }
            }
            else
            {
                if (b走フラグ)
                {
                    if (i走カウンタ < 10)
                    {
                        return 1;
                    }
                    else
                    {
                        return 2;
                    }
                }
                return 0;
            }
        } // int GetState()

        // ＜＜プレイヤーの初期化＞＞--------------------------
        // --------------------
        //   初期化
        // --------------------
        public void Init(double wdＸ, double wdＹ, int wiキャラＩＤ)
        {
            dＸ = wdＸ;
            dＹ = wdＹ;
            iキャラＩＤ = wiキャラＩＤ;
            // Matching the previous x to the start x means the first Move asks MapScroll for no
            // scroll.
            d前Ｘ = this.dＸ;
            d速度Ｘ = 0.0;
            d速度Ｙ = 0.0;
            d最高速度 = GAME.DＰ最高速度基本;
            d現在最高速度 = this.d最高速度;
            i向き = 1;
            b走フラグ = false;
            i走カウンタ = 0;
            b跳フラグ = false;
            b下降フラグ = false;
            i煙出現カウンタ = 0;
        }

        //＜＜プレイヤーの移動＞＞------------------------------
        // --------------------
        //   プレイヤーの移動
        // --------------------
        public void Move(int wi左右フラグ, int wi上下フラグ, bool wbジャンプフラグ)
        {
            double d加速度Ｘ = 0.0;
            double d移動量Ｘ = 0.0;
            double d移動量Ｙ = 0.0;
            int i空中フラグ = 0;
            double dＨサイズＸ, dＨサイズＹ;
            // Cleared each frame, so GetState reflects only this frame's input and motion.
            b走フラグ = false;
            b下降フラグ = false;

            // １＝空中 ０＝地上
            if (b跳フラグ == true)
                i空中フラグ = 1;
            else
                this.d現在最高速度 = this.d最高速度;

            // Probes type 1 at the player's x and a fixed y of 544. Reaching either goal tile
            // calls GAME.ResultReady.
            int iチップ = this.GetChipParam(this.dＸ, 544, 1);
            if (iチップ == GAME.IＧＨブロック＿ゴール || iチップ == GAME.IＧＨブロック＿ゴール後) GAME.ResultReady();
            // 走り
            if (wi左右フラグ != 0)
            {
                // ＜ブレーキ＞
                if (wi左右フラグ == -1)
                {
                    if (this.d速度Ｘ <= 0)
                        d加速度Ｘ += (-0.2 / (i空中フラグ + 1)); // 地上 0.2 : 空中 0.1
                    else
                        d加速度Ｘ += (-0.4 * 1.5 / (i空中フラグ + 1)); //地上 0.6 : 空中 0.3
                }
                if (wi左右フラグ == 1)
                {
                    if (this.d速度Ｘ >= 0)
                        d加速度Ｘ += (0.2 / (i空中フラグ + 1));
                    else
                        d加速度Ｘ += (0.4 * 1.5 / (i空中フラグ + 1));
                }
                i向き = wi左右フラグ;
                b走フラグ = true;

                if (!b跳フラグ)
                {
                    // Reads the floor tile one pixel below y + 64 at the hitbox's left edge. Only
                    // ground movement is affected by tile type.
                    dＨサイズＸ = GAME.IＰ実ＨサイズＸ[GetState()];
                    dＨサイズＹ = GAME.IＰ実ＨサイズＹ[GetState()];
                    iチップ = GetChipParam(dＸ - dＨサイズＸ, dＹ + 64 + 1, 1);
                    switch (iチップ)
                    {
                        case GAME.IＧＨブロック＿カーブ:
                            // On a curve tile the cap is halved and acceleration quartered. With a
                            // cap of 6, the player tops out at 3.
                            this.d現在最高速度 = this.d最高速度 / 2.0;
                            d加速度Ｘ /= 4;
                            break;

                        case GAME.IＧＨブロック＿上り坂:
                            // 滑り床
                            if (wi左右フラグ == -1)
                            { // 滑り床 進行左
                                // With a base cap of 6, moving left here raises the cap to 12,
                                // which is later clamped to DＰ最高速度上限. Moving right lowers it to 2,
                                // with a sixth of the acceleration.
                                d現在最高速度 = d最高速度 * 2.0;
                                d加速度Ｘ *= 1.5;
                            }
                            else
                            { // 滑り床 進行右
                                d現在最高速度 = d最高速度 / 3.0;
                                d加速度Ｘ /= 6;
                            }
                            break;

                        case GAME.IＧＨブロック＿下り坂:
                            //滑り床 逆進行
                            if (wi左右フラグ == -1)
                            { // 滑り床 逆進行左
                                // This mirrors the tile above: left is slowed and right is sped
                                // up.
                                d現在最高速度 = d最高速度 / 3.0;
                                d加速度Ｘ /= 6;
                            }
                            else
                            { // 滑り床 逆進行右
                                d現在最高速度 = d最高速度 * 2.0;
                                d加速度Ｘ *= 1.5;
                            }
                            break;
                    }   // switch (iチップ) 終わり
                }
            }
            else
            {
                // プレイヤー減速 地上のみ
                // 空中はキーを離しても移動する
                if (!b跳フラグ)
                {
                    // Ground friction always pushes by a full 0.4 toward zero, so speed can flip
                    // sign around zero, for example 0.2 to -0.2.
                    if (this.d速度Ｘ >= 0)
                        d加速度Ｘ += (-0.4);
                    else
                        d加速度Ｘ += (0.4);
                }
            }

            // 煙生成
            if (wi左右フラグ != 0 && b跳フラグ == false)
            {
                // Smoke appears on the first grounded running frame and then every I煙出現最大カウンタ
                // frames. It spawns 32 pixels behind the facing side. The counter resets when the
                // player stops or is airborne, so the next run spawns smoke at once.
                if (i煙出現カウンタ % GAME.I煙出現最大カウンタ == 0)
                {
                    i煙出現カウンタ = 0;
                    GAME.SmokeAdd((int)dＸ + i向き * 32 * (-1), (int)dＹ + 5, i向き);
                }
                i煙出現カウンタ++;
            }
            else
            {
                i煙出現カウンタ = 0;
            }

            // 最高速度制御
            if (d現在最高速度 > GAME.DＰ最高速度上限)
            {
                d現在最高速度 = GAME.DＰ最高速度上限;
            }

            d速度Ｘ += d加速度Ｘ;
            if (Math.Abs(d速度Ｘ) > d現在最高速度)
            {
                // Clamps the magnitude and keeps the sign: a cap of 6 and a speed of -6.3 give -6.
                d速度Ｘ = Math.Sign(d速度Ｘ) * d現在最高速度;
            }
            d移動量Ｘ += d速度Ｘ;
            // With no input, a displacement below 1 in size is dropped, so the friction jitter
            // around zero causes no drift. The speed itself is left as it is.
            if (wi左右フラグ == 0 && (int)d移動量Ｘ == 0)
            {
                d移動量Ｘ = 0;
            }

            // ジャンプ
            if (!b跳フラグ)
            {
                // A jump can start only when the player is grounded, as set by the previous
                // CharMove.
                if (wbジャンプフラグ)
                {
                    d速度Ｙ = -GAME.DＰジャンプ力;
                    b跳フラグ = true;
                }
            }
            // Releasing jump while rising adds half gravity here on top of the full gravity below,
            // 1.5 times in all for that frame, which cuts the jump short. The speed is clipped at
            // 0 first, so this step alone never makes the player fall.
            if (b跳フラグ == true && wbジャンプフラグ == false && d速度Ｙ < 0)
            {
                d速度Ｙ += GAME.DＰ重力加速度 / 2.0; // 通常の半分の重力がかかる
                if (d速度Ｙ > 0.0)
                {
                    // ジャンプが失速限界を下回ると止まる
                    d速度Ｙ = 0;
                }
            }
            d速度Ｙ += GAME.DＰ重力加速度;
            d移動量Ｙ = d速度Ｙ;
            // Gravity makes this non-negative on ground frames as well, but GetState reads the
            // flag only while airborne.
            if (d移動量Ｙ >= 0)
            {
                b下降フラグ = true;
            }

            // CharMove may shrink the displacement and rewrites position, both speeds and the
            // airborne flag.
            CharMove(ref dＸ, ref dＹ, ref d速度Ｘ, ref d速度Ｙ, d移動量Ｘ, d移動量Ｙ, ref b跳フラグ);

            if (b走フラグ)
            {
                i走カウンタ++;
                // The counter wraps at IＰ最大走カウンタ. It only advances while running and is not reset
                // on stopping.
                if (i走カウンタ >= GAME.IＰ最大走カウンタ)
                {
                    i走カウンタ = 0;
                }
            }

            // スクロール処理
            GAME.MapScroll(d前Ｘ - dＸ);
            // Updated after the scroll, so each frame passes only its own x change: moving from
            // 100 to 104 gives MapScroll(-4).
            d前Ｘ = this.dＸ;

            // アイテム取得処理
            dＨサイズＸ = GAME.IＰ実ＨサイズＸ[GetState()];
            // Probes six points, the top, middle and bottom on each side of the hitbox, sized for
            // the state after movement.
            dＨサイズＹ = GAME.IＰ実ＨサイズＹ[GetState()];
            GAME.GetItem(dＸ - dＨサイズＸ, dＹ - dＨサイズＹ);
            GAME.GetItem(dＸ + dＨサイズＸ, dＹ - dＨサイズＹ);
            GAME.GetItem(dＸ - dＨサイズＸ, dＹ);
            GAME.GetItem(dＸ + dＨサイズＸ, dＹ);
            GAME.GetItem(dＸ - dＨサイズＸ, dＹ + dＨサイズＹ);
            GAME.GetItem(dＸ + dＨサイズＸ, dＹ + dＨサイズＹ);
        } // void Move()

        //＜＜キャラ移動＞＞------------------------------------
        private int CharMove(ref double rdＸ, ref double rdＹ, ref double rd速度Ｘ, ref double rd速度Ｙ, double ind移動量Ｘ, double ind移動量Ｙ, ref bool rb跳フラグ)
        {
            // Vertical collision is resolved and applied first, and the horizontal probes then use
            // the new y. Each MapHitCheck call can shrink the displacement in place, so later
            // probes see the clipped value. The dummy stays 0, because MapHitCheck rewrites only a
            // non-zero displacement.
            double dＨサイズＸ = GAME.IＰ実ＨサイズＸ[GetState()];
            double dＨサイズＹ = GAME.IＰ実ＨサイズＹ[GetState()];
            double dダミー移動量 = 0;
            bool b反射フラグ = false;
            // 縦の判定
            // 左下が当たったら
            if (MapHitCheck(rdＸ - dＨサイズＸ, rdＹ + dＨサイズＹ, ref dダミー移動量, ref ind移動量Ｙ) == 3)
            {
                // A result of 3 means a bottom corner hit a solid tile while moving down, so
                // falling stops.
                rd速度Ｙ = 0.0;
            }
            // 右下が当たったら
            if (MapHitCheck(rdＸ + dＨサイズＸ, rdＹ + dＨサイズＹ, ref dダミー移動量, ref ind移動量Ｙ) == 3)
            {
                rd速度Ｙ = 0.0;
            }
            // 左上が当たったら
            if (MapHitCheck(rdＸ - dＨサイズＸ, rdＹ - dＨサイズＹ, ref dダミー移動量, ref ind移動量Ｙ) == 4)
            {
                // A result of 4 also comes back when the probed point is already solid and the
                // vertical displacement is 0.
                rd速度Ｙ = -rd速度Ｙ; // 天井で跳ね返る
                b反射フラグ = true;
            }
            // 右上が当たったら
            if (MapHitCheck(rdＸ + dＨサイズＸ, rdＹ - dＨサイズＹ, ref dダミー移動量, ref ind移動量Ｙ) == 4)
            {
                rd速度Ｙ = -rd速度Ｙ;
                b反射フラグ = true;
            }
            rdＹ = rdＹ + ind移動量Ｙ;


            // 横の判定
            if (MapHitCheck(rdＸ - dＨサイズＸ, rdＹ + dＨサイズＹ, ref ind移動量Ｘ, ref dダミー移動量) == 2)
            {
                rd速度Ｘ = 0.0;
            }
            if (MapHitCheck(rdＸ + dＨサイズＸ, rdＹ + dＨサイズＹ, ref ind移動量Ｘ, ref dダミー移動量) == 1)
            {
                rd速度Ｘ = 0.0;
            }
            if (MapHitCheck(rdＸ - dＨサイズＸ, rdＹ, ref ind移動量Ｘ, ref dダミー移動量) == 2)
            {
                rd速度Ｘ = 0.0;
            }
            if (MapHitCheck(rdＸ + dＨサイズＸ, rdＹ, ref ind移動量Ｘ, ref dダミー移動量) == 1)
            {
                rd速度Ｘ = 0.0;
            }
            if (MapHitCheck(rdＸ - dＨサイズＸ, rdＹ - dＨサイズＹ, ref ind移動量Ｘ, ref dダミー移動量) == 2)
            {
                rd速度Ｘ = 0.0;
            }
            if (MapHitCheck(rdＸ + dＨサイズＸ, rdＹ - dＨサイズＹ, ref ind移動量Ｘ, ref dダミー移動量) == 1)
            {
                rd速度Ｘ = 0.0;
            }

            rdＸ = rdＸ + ind移動量Ｘ;
            // 足元に地形がなければ空中
            if (GetChipParam(rdＸ - dＨサイズＸ, rdＹ + dＨサイズＹ + 1.0, 0) != 1 && GetChipParam(rdＸ + dＨサイズＸ, rdＹ + dＨサイズＹ + 1.0, 0) != 1)
            {
                rb跳フラグ = true;
            }
            else
            {
                rb跳フラグ = false;
            }

            if (b反射フラグ)
            {
                // Queues the collision sound once per frame, even if both top corners bounced.
                GAME.SetSE(GAME.IＳＥ＿衝突);
            }

            return 0;
        }



        //＜＜マップと判定＞＞------------------------
        // 
        private int MapHitCheck(double indＸ, double indＹ, ref double rd移動量Ｘ, ref double rd移動量Ｙ)
        {
            
            // 判定を行う場所が地形かどうか
            double dＸ判定 = indＸ + rd移動量Ｘ;
            // Tests the point after moving. If that tile is solid, the displacement is cut so the
            // point stops one pixel outside the tile edge. The y direction is checked before x.
            // With a tile size of 32, a point at y 60 moving +10 reaches 70; the tile top is 64,
            // so the displacement becomes 64 - 60 - 1 = 3 and the result is 3.
            double dＹ判定 = indＹ + rd移動量Ｙ;
            if (GetChipParam(dＸ判定, dＹ判定, 0) == 1)
            {
                double dチップ左 = (int)(dＸ判定 / GAME.Iチップサイズ) * GAME.Iチップサイズ;
                double dチップ右 = (((int)(dＸ判定 / GAME.Iチップサイズ)) + 1) * GAME.Iチップサイズ;
                double dチップ上, dチップ下;
                dチップ上 = (int)(dＹ判定 / GAME.Iチップサイズ) * GAME.Iチップサイズ;
                dチップ下 = (((int)(dＹ判定 / GAME.Iチップサイズ)) + 1) * GAME.Iチップサイズ;
                if (rd移動量Ｙ > 0.0)
                {
                    rd移動量Ｙ = dチップ上 - indＹ - 1.0;
                    return 3;
                }
                if (rd移動量Ｙ < 0.0)
                {
                    rd移動量Ｙ = dチップ下 - indＹ + 1.0;
                    return 4;
                }
                if (rd移動量Ｘ > 0.0)
                {
                    rd移動量Ｘ = dチップ左 - indＸ - 1.0;
                    return 1;
                }
                if (rd移動量Ｘ < 0.0)
                {
                    rd移動量Ｘ = dチップ右 - indＸ + 1.0;
                    return 2;
                }
                return 4;
            }
            return 0;
        }

        //＜＜現在地のチップ取得＞＞------------------------
        // 
        private int GetChipParam(double indＸ, double indＹ, int type)
        {
            // The coordinate is cast to int before the integer division, which truncates toward
            // zero. A coordinate between minus one tile size and 0 therefore maps to index 0.
            int i = (int)indＸ / GAME.Iチップサイズ;
            int j = (int)indＹ / GAME.Iチップサイズ;
            // キャラがマップ外にあるとき
            if (i < 0 || i >= GAME.Iマップ幅 || j < 0 || j >= GAME.Iマップ高)
            {
                // Positions outside the map read as 0, which is never the solid value 1.
                return 0;
            }
            else
            {
                // Playerはマップ内
                int result;
                try
                {
                    result = GAME.GetMapData(i, j, type);
                }
                catch (Exception)
                {
                    // Any exception from GAME.GetMapData is turned into 0.
                    result = 0;
                }
                return result;
            }
        }

        //＜＜プレイヤー描画＞＞--------------------------
        public void Draw()
        {
            // The sprite comes from [character ID, state]. Its top-left corner is the center minus
            // IＰＣＨサイズ, shifted by the map base x, and it is mirrored when facing left.
            int state = GetState();
            if (i向き == -1)
            {
                // 左向きならＸ軸反転
                DX.DrawTurnGraph((int)(dＸ - GAME.IＰＣＨサイズ) + (int)GAME.getMapBaseX(), (int)(dＹ - GAME.IＰＣＨサイズ), GAME.iプレイヤーＧＨ[iキャラＩＤ, state], DX.TRUE);
            }
            else
            {
                //　右向きならＸ軸反転しない
                DX.DrawGraph((int)(dＸ - GAME.IＰＣＨサイズ + (int)GAME.getMapBaseX()), (int)(dＹ - GAME.IＰＣＨサイズ), GAME.iプレイヤーＧＨ[iキャラＩＤ, state], DX.TRUE);
            }
        }
    }   // end of class PLAYER
}
