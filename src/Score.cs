/// <summary>
/// スコア
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class Score : MonoBehaviour
{
    #region 定数
    /// <summary>
    /// Points added per second of play time.
    /// </summary>
    public const long AddScore = 10L;
    #endregion


    #region 公開変数
    [SerializeField]
    string baseName = "";

    [SerializeField]
    List<UISprite> sprite = null;
    #endregion


    #region 非公開変数
    // スコア
    private double score = 0.0;
    #endregion


    #region 関数
    /// <summary>
    /// スコアを取得する
    /// </summary>
    public double GetScore()
    {
        return score;
    }


    /// <summary>
    /// カウントアップ
    /// </summary>
    public void CountUp()
    {
        // Adds 10 per second scaled by the frame time. For example, a 0.5 s frame adds 5.
        score += Time.deltaTime * AddScore;

        Set(score);
    }


    /// <summary>
    /// 数値を設定する
    /// </summary>
    public void Set(double number)
    {
        score = number;

        // The number is truncated toward zero before being displayed, so 12.9 shows as "12".
        Set(((long)number).ToString());
    }


    /// <summary>
    /// 文字を設定する
    /// </summary>
    public void Set(string number)
    {
        int max = number.Length;

        // Digits beyond the sprite count are dropped, and these are the highest-order digits.
        if (max > sprite.Count)
        {
            max = sprite.Count;
        }

        for (int i = 0; i < max; i++)
        {
            if (sprite[i] == null)
            {
                continue;
            }

            // Digits are filled from the right, so sprite[0] shows the units digit. "305" gives
            // baseName+"5", "0", "3". Sprites past the string's length keep their old names.
            sprite[i].spriteName = baseName + number[(number.Length - 1) - i];
        }
    }
    #endregion
}
