/*
 * Static, stateless collision tests: rectangle pairs and circle pairs compare centers against
 * summed extents, while the rectangle-circle test uses the integer CrossProduct and DotProduct
 * helpers to measure the circle center against each rectangle edge. Touching shapes count as hits
 * in the pair tests.
 */
using System;
using System.Windows.Forms;

//FUNC
namespace shanago_dash
{
    class FUNC
    {
        //当たり判定・矩形to矩形
        public static bool HitCheckRR(double dＸ１, double dＹ１, int iサイズＸ１, int iサイズＹ１, double dＸ２, double dＹ２, int iサイズＸ２, int iサイズＹ２)
        {
            // Sizes act as half-widths around each center, so X1=0 with size 5 and X2=8 with size
            // 3 give ranges -5..5 and 5..11, which touch and pass.
            if ((dＸ１ - iサイズＸ１) <= (dＸ２ + iサイズＸ２) && (dＸ１ + iサイズＸ１) >= (dＸ２ - iサイズＸ２) && (dＹ１ - iサイズＹ１) <= (dＹ２ + iサイズＹ２) && (dＹ１ + iサイズＹ１) >= (dＹ２ - iサイズＹ２))
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }

        //当たり判定
        //矩形to円バージョン
        public static bool HitCheckRC(int[] iＸ１, int[] iＹ１, int i辺長１, int i辺長２, int iＸ２, int iＹ２, int i半径)
        {
            int i = 0;
            int j = 0;

            //四角形の各辺と円の中心との距離の関係から判定
            for (j = 0; j < 4; j++)
            {
                if (j % 2 == 0)
                {
                    i = i辺長１;
                }
                else
                {
                    i = i辺長２;
                }

                // The cross product's magnitude divided by the edge length is the center's
                // distance from the edge's line, truncated by integer division.
                if (i半径 >= (Math.Abs(CrossProduct(iＸ１[j], iＹ１[j], iＸ２, iＹ２, iＸ１[j], iＹ１[j], iＸ１[(j + 1) % 4], iＹ１[(j + 1) % 4])) / i))
                {
                    //Gの座標が線分p1p2に足を下ろすことが出来る
                    if (DotProduct(iＸ１[j], iＹ１[j], iＸ２, iＹ２, iＸ１[j], iＹ１[j], iＸ１[(j + 1) % 4], iＹ１[(j + 1) % 4]) * DotProduct(iＸ１[(j + 1) % 4], iＹ１[(j + 1) % 4], iＸ２, iＹ２, iＸ１[j], iＹ１[j], iＸ１[(j + 1) % 4], iＹ１[(j + 1) % 4]) <= 0)
                    {
                        // The dot products from the two ends have opposite signs or one is zero,
                        // so the perpendicular foot lies on the edge itself.
                        return (true);
                    }
                    if ((Math.Pow(i半径, 2.0)) > (Math.Pow((iＸ２ - iＸ１[j]), 2.0) + Math.Pow((iＹ２ - iＹ１[j]), 2.0)) || (Math.Pow(i半径, 2.0)) > (Math.Pow((iＸ２ - iＸ１[(j + 1) % 4]), 2.0) + Math.Pow((iＹ２ - iＹ１[(j + 1) % 4]), 2.0)))
                    {
                        return (true);
                    }
                }

            }

            //円が四角形の中にある
            for (j = 0; j < 4; j++)
            {
                // True when no edge cross product is positive, meaning the center is on the same
                // side of all four edges; which side counts depends on corner order.
                if (!((CrossProduct(iＸ１[0], iＹ１[0], iＸ２, iＹ２, iＸ１[0], iＹ１[0], iＸ１[1], iＹ１[1]) > 0) || (CrossProduct(iＸ１[1], iＹ１[1], iＸ２, iＹ２, iＸ１[1], iＹ１[1], iＸ１[2], iＹ１[2]) > 0) || (CrossProduct(iＸ１[2], iＹ１[2], iＸ２, iＹ２, iＸ１[2], iＹ１[2], iＸ１[3], iＹ１[3]) > 0) || (CrossProduct(iＸ１[3], iＹ１[3], iＸ２, iＹ２, iＸ１[3], iＹ１[3], iＸ１[0], iＹ１[0]) > 0)))
                {
                    return (true);
                }
            }

            return (false);
        }

        //当たり判定（円と円）
        public static bool HitCheckCC(double dＸ１, double dＹ１, int i半径１, double dＸ２, double dＹ２, int i半径２)
        {
            //２円の中心と半径の関係から判定
            if ((Math.Pow((dＸ１ - dＸ２), 2.0) + Math.Pow((dＹ１ - dＹ２), 2.0)) <= Math.Pow((i半径１ + i半径２), 2.0))
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }


        //外積値取得
        //四角形と円の当たり判定：四角形の各辺と円の中心の距離の計算で使用
        public static int CrossProduct(int iＸ１１, int iＹ１１, int iＸ１２, int iＹ１２, int iＸ２１, int iＹ２１, int iＸ２２, int iＹ２２)
        {
            return ((iＸ１２ - iＸ１１) * (iＹ２２ - iＹ２１) - (iＸ２２ - iＸ２１) * (iＹ１２ - iＹ１１));
        }

        //内積値取得
        //四角形と円の当たり判定：円の中心から辺に垂線を下ろせるか判定で使用
        public static int DotProduct(int iＸ１１, int iＹ１１, int iＸ１２, int iＹ１２, int iＸ２１, int iＹ２１, int iＸ２２, int iＹ２２)
        {
            return ((iＸ１２ - iＸ１１) * (iＸ２２ - iＸ２１) + (iＹ１２ - iＹ１１) * (iＹ２２ - iＹ２１));
        }

    }
}
