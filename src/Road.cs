/// <summary>
/// 道路
/// </summary>
using UnityEngine;
using ObveZa.Basic;

using GameObject = UnityEngine.GameObject;

/// <summary>
/// 道路
/// </summary>
public class Road : MonoBehaviour
{
    #region 公開変数
    [Tooltip("移動速度")]
    public SpeedPerTime moveSpeed = default(SpeedPerTime);

    [Tooltip("コントロールするオブジェクト")]
    public GameObject target = null;

    [Tooltip("最後を示すオブジェクト")]
    public GameObject last = null;

    [Tooltip("停止するエリアを示すオブジェクト")]
    public GameObject limit = null;

    [Tooltip("ブロック生成器")]
    public BlockSpawner blockSpawner = null;

    [Tooltip("当たり判定")]
    public BoxCollider hit = null;
    #endregion


    #region 非公開変数
    #endregion


    #region 関数
    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        if (target == null)
        {
            return;
        }

        // Scrolls the road by moveSpeed every frame.
        target.transform.AddLocalPositionX(moveSpeed.Speed());

        // Once the world x of the last marker reaches limit's, the block spawner starts and the
        // road object is removed.
        if (last.transform.position.x <= limit.transform.position.x)
        {
            blockSpawner.Play();

            // Setting target to null makes later Update calls return early, so Play runs only
            // once.
            ObveZa.Basic.GameObject.Destroy(target);

            target = null;

        }
    }
    #endregion
}
