/// <summary>
/// ブロック
/// </summary>
using UnityEngine;

/// <summary>
/// ブロック
/// </summary>
public class Block : MonoBehaviour
{
    #region 公開変数
    [Tooltip("当たり判定")]
    public BoxCollider hit = null;
    #endregion
}
