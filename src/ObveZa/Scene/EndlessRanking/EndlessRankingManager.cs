/*
 * Builds a background thread that posts a score to the ranking server and stores the reply as the
 * saved ranking. The thread is returned unstarted, so the caller must call Start. The reply is
 * read as one integer per line, with lines trimmed and blank ones dropped. It replaces recordList,
 * while the saved distance and score are kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using ObveZa.Scene.Main;

namespace ObveZa.Scene.EndlessRanking
{
    /// <summary>
    /// エンドレスのランキング
    /// </summary>
    public static class EndlessRankingManager
    {
        #region 関数
        /// <summary>
        /// スコアを送信し、返ってきたランキング（1行に1つ、高い順）を記録として保存するスレッドを作る
        /// </summary>
        public static Thread InsertUserScore(int score)
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    NameValueCollection values = new NameValueCollection();
                    values["score"] = score.ToString();

                    string answer = Encoding.UTF8.GetString(new WebClient().UploadValues(URL.InsertUserScore, values));

                    List<SaveAndLoad.Record> recordList = new List<SaveAndLoad.Record>();
                    foreach (string line in answer.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    {
                        recordList.Add(new SaveAndLoad.Record { score = int.Parse(line) });
                    }

                    // GetEndlessData returns null before anything is saved, so a first ranking
                    // starts from a new EndlessData with distance and score 0.
                    SaveAndLoad.EndlessData data = SaveAndLoad.GetEndlessData() ?? new SaveAndLoad.EndlessData();
                    data.recordList = recordList.ToArray();
                    SaveAndLoad.SaveEndlessData(data);
                }
                catch (WebException e)
                {
                    Debug.Log(e.Message);
                }
            });

            // A server that does not answer does not keep the game from closing.
            thread.IsBackground = true;

            return thread;
        }
        #endregion
    }
}
