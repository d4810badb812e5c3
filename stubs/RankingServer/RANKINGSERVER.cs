// 車なごダッシャーのランキングサーバ (ranking-host.example) の代用品。
// 本物のサーバは手に入らないため、登録を受けて覚え、スコアの高い順に一覧を返すだけの小さな HTTP サーバ。
// 登録は動いている間だけ覚える。/etc/hosts に「127.0.0.1 ranking-host.example」と書くとゲームの URL がここに来る。
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace shanago_dash
{
    class RANKINGSERVER
    {
        static void Main(string[] args)
        {
            string sポート = (args.Length > 0) ? args[0] : "80";
            List<KeyValuePair<string, int>> lsランキング = new List<KeyValuePair<string, int>>();

            HttpListener hl = new HttpListener();
            hl.Prefixes.Add("http://*:" + sポート + "/dash_ranking/");
            hl.Start();
            Console.WriteLine("ランキングサーバ http://ranking-host.example:" + sポート + "/dash_ranking/");

            while (true)
            {
                HttpListenerContext ctx = hl.GetContext();
                string sパス = ctx.Request.Url.AbsolutePath;
                StringBuilder sb本文 = new StringBuilder();
                int iスコア = 0;

                if (sパス == "/dash_ranking/ranking_regist_exec.php")
                {
                    // 登録
                    string s名前 = ctx.Request.QueryString["name"];
                    if (string.IsNullOrEmpty(s名前) || !int.TryParse(ctx.Request.QueryString["score"], out iスコア))
                    {
                        ctx.Response.StatusCode = 400;
                        sb本文.Append("<p>名前とスコアが要ります</p>");
                    }
                    else
                    {
                        lsランキング.Add(new KeyValuePair<string, int>(s名前, iスコア));
                        Console.WriteLine("登録: " + s名前 + " " + iスコア);
                        sb本文.Append("<p>" + WebUtility.HtmlEncode(s名前) + " さんの " + iスコア + " 点を登録しました</p>");
                    }
                    sb本文.Append("<p><a href=\"ranking_menu.php\">ランキング</a></p>");
                }
                else if (sパス == "/dash_ranking/ranking_menu.php")
                {
                    // 一覧 (スコアの高い順)
                    List<KeyValuePair<string, int>> ls順 = new List<KeyValuePair<string, int>>(lsランキング);
                    ls順.Sort((a, b) => b.Value.CompareTo(a.Value));
                    sb本文.Append("<h1>ランキング</h1><ol>");
                    foreach (KeyValuePair<string, int> kv in ls順)
                    {
                        sb本文.Append("<li>" + WebUtility.HtmlEncode(kv.Key) + " " + kv.Value + "</li>");
                    }
                    sb本文.Append("</ol>");
                }
                else
                {
                    ctx.Response.StatusCode = 404;
                }

                byte[] ab = Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>車なごダッシャー</title></head><body>" + sb本文 + "</body></html>");
                ctx.Response.ContentType = "text/html; charset=utf-8";
                ctx.Response.OutputStream.Write(ab, 0, ab.Length);
                ctx.Response.Close();
            }
        }
    }
}
