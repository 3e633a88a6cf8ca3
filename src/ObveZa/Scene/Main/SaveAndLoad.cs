/*
 * Keeps the endless mode's distance, score and ranking in one XML file under the persistent data
 * path, and posts the saved distance and score to the server. Every read and write holds the same
 * lock. The two-argument save reads, changes and rewrites the file inside that lock, keeping
 * recordList as it was. A missing file reads as null.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using UnityEngine;

namespace ObveZa.Scene.Main
{
    /// <summary>
    /// 保存と読込
    /// </summary>
    public static class SaveAndLoad
    {
        #region 構造体
        /// <summary>
        /// 記録
        /// </summary>
        public class Record
        {
            public int score;
        }


        /// <summary>
        /// エンドレスのデータ
        /// </summary>
        public class EndlessData
        {
            public int distance;

            public int score;

            public Record[] recordList = new Record[0];
        }
        #endregion


        #region 非公開変数
        /// <summary>
        /// XmlSerializer writes the public fields of EndlessData and of each Record in its array;
        /// both classes are public and have parameterless constructors, as it requires.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(EndlessData));

        // The ranking's thread saves too, so reads and writes take turns.
        private static readonly object fileLock = new object();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "EndlessData.xml"); }
        }
        #endregion


        #region 関数
        /// <summary>
        /// エンドレスのデータを取得する（未保存なら null）
        /// </summary>
        public static EndlessData GetEndlessData()
        {
            lock (fileLock)
            {
                if (File.Exists(FilePath) == false)
                {
                    return null;
                }

                using (FileStream stream = File.OpenRead(FilePath))
                {
                    return (EndlessData)serializer.Deserialize(stream);
                }
            }
        }


        /// <summary>
        /// エンドレスのデータを保存する
        /// </summary>
        public static void SaveEndlessData(EndlessData data)
        {
            lock (fileLock)
            {
                // File.Create empties an existing file, so each save replaces the whole document.
                using (FileStream stream = File.Create(FilePath))
                {
                    serializer.Serialize(stream, data);
                }
            }
        }


        /// <summary>
        /// 距離とスコアを保存する
        /// </summary>
        public static void SaveEndlessData(int distance, int score)
        {
            lock (fileLock)
            {
                // C# locks are reentrant, so the nested GetEndlessData and SaveEndlessData calls
                // take the lock this thread already holds.
                EndlessData data = GetEndlessData() ?? new EndlessData();
                data.distance = distance;
                data.score = score;
                SaveEndlessData(data);
            }
        }


        /// <summary>
        /// 保存した距離とスコアをサーバーに送信する（応答は待たない）
        /// </summary>
        public static void UpdateUserStatus()
        {
            // Needs saved data: with no file, data is null and reading its distance throws.
            EndlessData data = GetEndlessData();

            NameValueCollection values = new NameValueCollection();
            values["distance"] = data.distance.ToString();
            values["score"] = data.score.ToString();

            new WebClient().UploadValuesAsync(new Uri(URL.UpdateUserStatus), values);
        }
        #endregion
    }
}
