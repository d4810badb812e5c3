/*
 * Keeps ten key bindings, each stored as a single bit value, in iキー and a saved copy in i保存キー. The
 * bindings are read from and written to a Shift_JIS CSV file under "other". init reads the file
 * and then copies the table into the saved copy. Set changes one slot from a raw input bitmask,
 * Reset restores the saved copy, and SaveKeyConfigData writes the table and then refreshes the
 * saved copy. GetButtonNo and GetKeyName turn a slot's stored bit back into an index from 1 to 10
 * or a key label.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace shanago_dash
{
    class KEYCONFIG
    {
        //  シナゴ☆ダッシュ! キーコンフィグクラス
        // ======================================================================

        const int Iキー数 = 10;       // キーコンフィグ上限数
        /// <summary>
        /// Returned by GetValidKeyNum; it matches the four non-empty entries at the start of Sボタン名.
        /// </summary>
        const int I有効キー数 = 4;    // キーコンフィグ有効数(本編)

        public int GetValidKeyNum()
        {
            return I有効キー数;
        }

        // --------------------
        //   ボタン名 取得
        // --------------------
        public string GetButtonName(int i番号)
        {
            // There is no range check: the name array has 11 entries, so a larger index throws,
            // and entries from index 4 onward are empty strings.
            return Sボタン名[i番号];
        }

        // --------------------
        //   キーコンフィグ初期化
        // --------------------
        public int init()
        {
            // On failure this returns before Backup runs, so i保存キー keeps its initial zeros.
            if (ReadKeyConfigData() == -1) return -1;   // キーコンフィグファイル読み込み
            Backup();
            return 0;
        }

        // --------------------
        //  一時保管バックアップ
        // --------------------
        void Backup()
        {
            for (int i = 0; i < Iキー数; i++)
            {
                i保存キー[i] = iキー[i];
            }
        }

        // --------------------
        //   キーセット
        // --------------------
        public int Set(int i番号, int i入力)
        {
            // Only the lowest of the ten bits from 16 to 8192 is kept, so an input of 80 (16 and
            // 64) binds 16. Other bits are ignored, and if none of the ten is set the slot stays
            // unchanged and -1 is returned.
            if ((i入力 & 16) != 0)
            {
                iキー[i番号] = 16;
            }
            else if ((i入力 & 32) != 0)
            {
                iキー[i番号] = 32;
            }
            else if ((i入力 & 64) != 0)
            {
                iキー[i番号] = 64;
            }
            else if ((i入力 & 128) != 0)
            {
                iキー[i番号] = 128;
            }
            else if ((i入力 & 256) != 0)
            {
                iキー[i番号] = 256;
            }
            else if ((i入力 & 512) != 0)
            {
                iキー[i番号] = 512;
            }
            else if ((i入力 & 1024) != 0)
            {
                iキー[i番号] = 1024;
            }
            else if ((i入力 & 2048) != 0)
            {
                iキー[i番号] = 2048;
            }
            else if ((i入力 & 4096) != 0)
            {
                iキー[i番号] = 4096;
            }
            else if ((i入力 & 8192) != 0)
            {
                iキー[i番号] = 8192;
            }
            else
            {
                return -1;
            }
            return 0;

        }// Set(int i番号,int i入力)

        // --------------------
        //   キーコンフィグのリセット
        // --------------------
        public void Reset()
        {
            // Undoes every Set since the last init or successful save.
            for (int i = 0; i < Iキー数; i++) iキー[i] = i保存キー[i];
        }

        // --------------------
        //   キー番号取得(enum)
        // --------------------
        public int GetButtonNo(int i番号)
        {
            // Bits map to 1 through 10 in ascending order. An unset slot (0) or any other value
            // gives -1.
            switch (iキー[i番号])
            {
                case 16: return 1;
                case 32: return 2;
                case 64: return 3;
                case 128: return 4;
                case 256: return 5;
                case 512: return 6;
                case 1024: return 7;
                case 2048: return 8;
                case 4096: return 9;
                case 8192: return 10;
            }
            return -1;
        }

        // --------------------
        //   キー名 取得
        // --------------------
        public string GetKeyName(int i番号)
        {
            // Uses the same bit order as GetButtonNo; an unknown value gives an empty string.
            switch (iキー[i番号])
            {
                case 16: return "Z";
                case 32: return "X";
                case 64: return "C";
                case 128: return "A";
                case 256: return "S";
                case 512: return "D";
                case 1024: return "Q";
                case 2048: return "W";
                case 4096: return "E";
                case 8192: return "SPACE";
            }
            return "";
        }

        // --------------------
        //   キーコンフィグ読み込み
        // --------------------
        int ReadKeyConfigData()
        {
            // キーコンフィグ
            string[] csvList;
            int j = 0;
            // Clears the slots first, so a file with fewer data rows leaves the remaining slots at
            // 0.
            for (int i = 0; i < Iキー数; i++) iキー[i] = 0;  //   キーコンフィグ初期化

            //   キーコンフィグファイル読み込み
            try
            {
                using (var f = new FileStream("other\\KeyConfig.csv", FileMode.Open, FileAccess.Read))
                using (var streamReader = new StreamReader(f, Encoding.GetEncoding("Shift_JIS")))
                {
                    while (!(streamReader.Peek() == -1))
                    {
                        csvList = streamReader.ReadLine().Split(',');
                        // A row whose first field is empty once quotes are removed ends reading,
                        // and later rows are skipped.
                        if (csvList[0].Replace("\"", string.Empty) == string.Empty) break;
                        // Rows starting with "#", such as the header SaveKeyConfigData writes, are
                        // skipped. The second column is stored in row order, and the first
                        // column's number is not used. A row with no comma, a non-numeric value,
                        // or more than ten data rows throws, and the general handler below catches
                        // it.
                        if (csvList[0].Replace("\"", string.Empty).Substring(0, 1) != "#")
                        {
                            iキー[j] = Convert.ToInt32(csvList[1]);
                            j++;
                        }
                    }
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // キーコンフィグファイルが存在しなければデフォルトのキーコンフィグにする。
                iキー[0] = 16;
                // Used only when the file itself is missing. Returning 0 lets init go on to Backup
                // with these values.
                iキー[1] = 16;
                iキー[2] = 32;
                iキー[3] = 64;
                iキー[4] = 128;
                iキー[5] = 1024;
                iキー[6] = 512;
                iキー[7] = 1024;
                iキー[8] = 2048;
                iキー[9] = 4096;
                return 0;
            }
            catch (Exception ex)
            {
                // Any other read error shows a dialog and returns -1, so init fails.
                MessageBox.Show("キーコンフィグデータ読み込み失敗\n" + ex.ToString(), "エラー");
                return -1;
            }

            return 0;
        }

        // --------------------
        //   キーコンフィグ書き込み
        // --------------------
        public int SaveKeyConfigData()
        {

            //　キーコンフィグファイル書き込み
            try
            {
                // FileMode.Create truncates an existing file. The header starts with "#", so
                // ReadKeyConfigData skips it, and each of the ten rows holds the index, the bit
                // value and the button name.
                using (var f = new FileStream("other\\KeyConfig.csv", FileMode.Create, FileAccess.Write))
                using (var streamWriter = new StreamWriter(f, Encoding.GetEncoding("Shift_JIS")))
                {
                    streamWriter.WriteLine("#番号,値,備考");
                    for (int i = 0; i < Iキー数; i++)
                    {
                        streamWriter.WriteLine(i + "," + iキー[i] + "," + Sボタン名[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("キーコンフィグデータ書き込み失敗\n" + ex.ToString(), "エラー");
                return -1;
            }
            // Runs only after a successful write, so Reset afterwards returns to what was saved.
            Backup();
            return 0;
        }

        string[] Sボタン名 = new string[] { "決定", "キャンセル", "ジャンプ", "ポーズ", "", "", "", "", "", "", "" };

        public int[] iキー = new int[Iキー数];             // キーコンフィグ
        public int[] i保存キー = new int[Iキー数];         // キーコンフィグ戻し用
    }
}
