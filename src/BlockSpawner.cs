/// <summary>
/// ブロック生成器
/// </summary>
using UnityEngine;

using System.Collections.Generic;

using ObveZa.Basic;

using GameObject = UnityEngine.GameObject;

/// <summary>
/// ブロック生成器
/// </summary>
public class BlockSpawner : MonoBehaviour
{
    #region 公開変数
    [Tooltip("移動速度")]
    public SpeedPerTime moveSpeed = default(SpeedPerTime);

    [Tooltip("ブロックのプレハブ")]
    public Block prefab = null;

    [Tooltip("生成位置を示すオブジェクト")]
    public GameObject spawnPoint = null;

    [Tooltip("消去するエリアを示すオブジェクト")]
    public GameObject limit = null;

    [Tooltip("生成間隔（秒）")]
    public float interval = 0f;

    [Tooltip("ブロックのリスト")]
    public List<Block> blockList = new List<Block>();
    #endregion


    #region 非公開変数
    // 再生中か
    private bool isPlay = false;

    // 次の生成までの時間
    private float time = 0f;
    #endregion


    #region 関数
    /// <summary>
    /// 再生
    /// </summary>
    public void Play()
    {
        isPlay = true;
    }


    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        if (isPlay == false)
        {
            return;
        }

        // The first block is sent on the first frame after Play.
        time -= Time.deltaTime;

        if (time <= 0f)
        {
            time += interval;

            // Blocks share the spawn point's parent, since Player compares local positions.
            Block block = Instantiate(prefab);
            block.transform.parent = spawnPoint.transform.parent;
            block.transform.localPosition = spawnPoint.transform.localPosition;
            blockList.Add(block);
        }

        for (int i = blockList.Count - 1; i >= 0; i--)
        {
            blockList[i].transform.AddLocalPositionX(moveSpeed.Speed());

            // A block is past the limit once it has gone beyond it in the direction it moves.
            if ((blockList[i].transform.position.x - limit.transform.position.x) * moveSpeed.Distance >= 0f)
            {
                ObveZa.Basic.GameObject.Destroy(blockList[i].gameObject);

                blockList.RemoveAt(i);
            }
        }
    }
    #endregion
}
