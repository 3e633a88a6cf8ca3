/// <summary>
/// リザルト
/// </summary>
using UnityEngine;
using ObveZa.Scene.Main;
using ObveZa.Scene.EndlessRanking;

public class Result : MonoBehaviour
{
    #region 公開変数
    [SerializeField]
    GameObject offset = null;

    [SerializeField]
    Score score = null;

    [SerializeField]
    UISprite newRecord = null;

    [SerializeField]	// 広告アイコン
	private GameObject iconAd = null;
    #endregion


    #region 非公開変数
    #endregion


    #region 関数
    /// <summary>
    /// 再生
    /// </summary>
    /// <param name="score"></param>
    public void Play(double score)
    {
        // Without offset nothing happens at all, including the save and the ranking submission.
        if (offset == null)
        {
            return;
        }

        SetScore(score);

        if (offset.activeSelf == false)
        {
            offset.SetActive(true);
        }

        // The score is truncated to int for saving and ranking, so 123.9 is stored as 123.
        SaveAndLoad.SaveEndlessData(0, (int)score);
        SaveAndLoad.UpdateUserStatus();
        // ランキングにスコアを送信
        EndlessRankingManager.InsertUserScore((int)score).Start();
        

        // 新記録か判定しその画像を表示
        SaveAndLoad.EndlessData endless = SaveAndLoad.GetEndlessData();
        // The new-record sprite is hidden first and then shown only when the record list is empty
        // or the score beats its first entry.
        newRecord.gameObject.SetActive(false);

        	
		if ((endless != null) && (endless.recordList != null)) {
			
			// An empty record list counts as a new record.
			if (endless.recordList.Length <= 0)
			{
				newRecord.gameObject.SetActive(true);
			}
			else if(endless.recordList[0].score < (int)score)
			{
				newRecord.gameObject.SetActive(true);
			}
		}

        // 広告アイコンを表示
        if (iconAd != null) {
            // The ad icon is shown on every result whenever it is assigned.
            iconAd.SetActive(true);
        }
    }


    /// <summary>
    /// スコアを設定する
    /// </summary>
    /// <param name="score"></param>
    public void SetScore(double score)
    {
        if (this.score == null)
        {
            return;
        }

        this.score.Set(score);
    }
    #endregion
}
