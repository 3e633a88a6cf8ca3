/// <summary>
/// プレイヤー
/// </summary>
using UnityEngine;

using System.Collections.Generic;

using ObveZa.Scene.Main;
using ObveZa.Basic;

using Cross.NGUI;

using GameObject = UnityEngine.GameObject;

/// <summary>
/// プレイヤー
/// </summary>
public class Player : MonoBehaviour
{
    #region 定数
    #endregion


    #region 列挙型
    /// <summary>
    /// モード
    /// </summary>
    public enum Mode
    {
        Run,        // 走行中
        Up,         // 上昇中
        Down,       // 落下中
    }
    #endregion


    #region 公開変数
    [Tooltip("モード")]
    public Player.Mode mode = Player.Mode.Run;

    [Tooltip("ジャンプの速度")]
    public float jumpSpeed = 0f;

    [Tooltip("復帰速度")]
    public SpeedPerTime recoverySpeed = default(SpeedPerTime);

    [Tooltip("重力")]
    public SpeedPerTime gravity = default(SpeedPerTime);

    [Tooltip("コントロールするオブジェクト")]
    public GameObject target = null;

    [Tooltip("当たり判定")]
    public BoxCollider hit = null;

    [Tooltip("スプライトアニメーション")]
    public SpriteAnimation sa = null;

    [Tooltip("最前列を示すオブジェクト")]
    public GameObject frontLine = null;

    [Tooltip("天井")]
    public GameObject roof = null;

    [Tooltip("道路")]
    public Road road = null;

    [Tooltip("ブロック生成器")]
    public BlockSpawner blockSpawner = null;

    [Tooltip("スコアカウンター")]
    public Score score = null;

    [Tooltip("到着判定エリアのリスト")]
    public List<BoxCollider> endArea = null;

    [Tooltip("リザルト")]
    public Result result = null;
    #endregion


    #region 非公開変数
    // モード
    private Mode oldMode = Mode.Run;

    // 垂直方向の速度
    private float speed = 0f;

    // 座標
    private Vector3 oldPosition = Vector3.zero;
    #endregion


    #region 関数
    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // The order matters: Down applies gravity and moves the target first, Recovery pulls it
        // forward, and then the roof, road and block checks correct the position, zero the speed
        // and reset the mode in the same frame. Only after that does AnimationExecute read the
        // final mode.
        Down();
        Recovery();
        JudgeHitRoad();
        JudgeHitRoof();
        JudgeHitBlock();
        JudgeEnd();
        AnimationExecute();

        if (score != null)
        {
            // The score keeps counting every frame while this component exists, even after
            // JudgeEnd has cleared target.
            score.CountUp();
        }
    }


    /// <summary>
    /// 遅い更新
    /// </summary>
    private void LateUpdate()
    {
        if (target != null)
        {
            // Stores the position after all of this frame's Update logic has run, so
            // GetMoveDistance gives the movement of one whole frame.
            oldPosition = target.transform.localPosition;
        }
    }


    /// <summary>
    /// 移動分の距離を取得する
    /// </summary>
    private Vector3 GetMoveDistance()
    {
        // Gives the movement since the last LateUpdate snapshot. It reads target without a null
        // check.
        return target.transform.localPosition - oldPosition;
    }


    /// <summary>
    /// 天井判定を行う
    /// </summary>
    private bool JudgeHitRoof()
    {
        if (roof == null
            || hit == null
            || roof.collider.bounds.Intersects(hit.bounds) == false)
        {
            return false;
        }

        // Puts the target just under the roof: the roof centre, minus 1.1 times half its local
        // scale, minus the collider height. For example, a roof at y=100 with scale y=20 and hit
        // size y=30 gives 100 - 11 - 30 = 59.
        target.transform.SetLocalPositionY(roof.collider.transform.localPosition.y
                                                                - roof.collider.transform.localScale.y / 2f
                                                                * 1.1f
                                                                - hit.size.y);

        ModeChange(Player.Mode.Down);

        // Setting speed to zero stops any upward motion, so the next Down call starts the fall
        // from rest.
        speed = 0f;

        return true;
    }


    /// <summary>
    /// ブロック判定を行う
    /// </summary>
    private bool JudgeHitBlock()
    {
        if (blockSpawner.blockList.IsNullOrEmpty())
        {
            return false;
        }

        float left = 0f;
        float right = 0f;
        float bottom = 0f;
        float top = 0f;

        {
            // The player's edges are worked out in local coordinates as position plus collider
            // centre, plus or minus half the size. For example, x=0, centre 0 and size 40 give
            // left -20 and right 20.
            left = hit.transform.localPosition.x + hit.center.x + hit.size.x * -0.5f;
            right = left + hit.size.x;
            bottom = hit.transform.localPosition.y + hit.center.y + hit.size.y * -0.5f;
            top = bottom + hit.size.y;
        }

        float blockLeft = 0f;
        float blockRight = 0f;
        float blockBottom = 0f;
        float blockTop = 0f;

        for (int i = 0, max = blockSpawner.blockList.Count; i < max; i++)
        {
            if (blockSpawner.blockList[i] == null) continue;

            Block block = blockSpawner.blockList[i];

            blockLeft = block.hit.transform.localPosition.x + block.hit.center.x + block.hit.size.x * -0.5f;
            blockRight = blockLeft + block.hit.size.x;
            blockBottom = block.hit.transform.localPosition.y + block.hit.center.y + block.hit.size.y * -0.5f;
            blockTop = blockBottom + block.hit.size.y;

            // This is an inclusive overlap test, so edges that only touch still count as a hit.
            if (right >= blockLeft
                && top >= blockBottom
                && left <= blockRight
                && bottom <= blockTop)
            {
                bool isHitVertical = false;

                // The sign of the vertical speed picks which face of the block gets resolved. A
                // speed of exactly zero is handled as rising.
                if (speed < 0f)
                {
                    // 落下時

                    if ((blockTop - bottom) < 30f)
                    {
                        // The hit is a landing only when the overlap is under 30 units. This moves
                        // hit's own transform, not target. For example, blockTop=50 and size.y=40
                        // give y=46.
                        hit.transform.SetLocalPositionY((blockTop + (hit.size.y * -0.1f)));
                        ModeChange(Player.Mode.Run);

                        speed = 0f;
                        isHitVertical = true;
                    }
                }
                else
                {
                    // 上昇時

                    if ((top - blockBottom) < 30f)
                    {
                        // Pushes hit under the block. For example, blockBottom=100 and size.y=40
                        // give y=64.
                        hit.transform.SetLocalPositionY(blockBottom + (hit.size.y * -0.9f));
                        speed = 0f;
                        isHitVertical = true;
                    }
                }


                // When a vertical case applies, the frame's check ends there, so the sideways push
                // runs only when neither vertical case matched.
                if (isHitVertical)
                {
                    return true;
                }

                // The block scroll direction decides which side the player is pushed to. A
                // negative speed pushes it onto the block's left side.
                if (blockSpawner.moveSpeed.Speed() < 0f)
                {
                    // 右から左へ移動時

                    if ((right - blockLeft) < 30f)
                    {
                        // For example, blockLeft=200 and size.x=40 give x=176.
                        hit.transform.SetLocalPositionX(blockLeft + (hit.size.x * -0.6f));
                    }
                }
                else
                {
                    // 左から右へ移動時

                    if ((blockRight - left) < 30f)
                    {
                        hit.transform.SetLocalPositionX(blockRight + (hit.size.x * 0.5f));
                    }
                }

                // Returns true on the first overlapping block even when no correction was made, so
                // later blocks are not checked this frame.
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// 道路の判定を行う
    /// </summary>
    private bool JudgeHitRoad()
    {
        if (road == null
            || hit == null
            || road.hit.bounds.Intersects(hit.bounds) == false)
        {
            return false;
        }

        // Unlike the roof check, this uses the world position and lossyScale, placing the target
        // at 0.925 of the road's half-height above its centre. For example, a road at y=-100 with
        // scale 40 gives -100 + 18.5 = -81.5.
        target.transform.SetPositionY(road.hit.transform.position.y
                                                            + road.hit.transform.lossyScale.y / 2f
                                                            * 0.925f);

        // This overrides the Down or Up mode that Down() set earlier in the same frame.
        ModeChange(Player.Mode.Run);

        speed = 0f;

        return true;
    }


    /// <summary>
    /// 復帰する
    /// </summary>
    private void Recovery()
    {
        if (target == null)
        {
            return;
        }

        // Runs only while the target is behind frontLine on x. It steps forward by recoverySpeed,
        // then clamps so it never passes the line.
        if (frontLine.transform.localPosition.x > target.transform.localPosition.x)
        {
            target.transform.AddLocalPositionX(recoverySpeed.Speed());

            if (frontLine.transform.localPosition.x <= target.transform.localPosition.x)
            {
                target.transform.SetLocalPositionX(frontLine.transform.localPosition.x);
            }
        }
    }


    /// <summary>
    /// 降下する
    /// </summary>
    private void Down()
    {
        if (target == null)
        {
            return;
        }

        // Speed adds gravity.Speed() every frame, so if that value is negative a jump's positive
        // speed shrinks until it crosses zero.
        speed += gravity.Speed();

        target.transform.AddLocalPositionY(speed);

        // Zero counts as Down, so a player resting on the road switches to Down here and back to
        // Run in JudgeHitRoad.
        if (speed <= 0f)
        {
            ModeChange(Player.Mode.Down);
        }
        else
        {
            ModeChange(Player.Mode.Up);
        }
    }


    /// <summary>
    /// ジャンプする
    /// </summary>
    private void Jump()
    {
        if (target == null)
        {
            return;
        }

        // Replaces the vertical speed outright, dropping any fall speed. Gravity is added to it
        // from the next Down call.
        this.speed = jumpSpeed;

        ModeChange(Player.Mode.Up);
    }


    /// <summary>
    /// モードの変更を行う
    /// </summary>
    private void ModeChange(Player.Mode mode)
    {
        // This only records the mode; the animation changes later in AnimationExecute.
        this.mode = mode;
    }


    /// <summary>
    /// アニメーションを実行する
    /// </summary>
    private void AnimationExecute()
    {
        if (target == null)
        {
            return;
        }

        // Set is called only when the mode differs from the last frame's, so the running animation
        // is not restarted every frame.
        if (oldMode == mode)
        {
            return;
        }

        oldMode = mode;

        // The enum member's name is used as the animation key, so the Mode names have to match the
        // animation names.
        sa.Set(mode.ToString());
    }


    /// <summary>
    /// 到着判定を行う
    /// </summary>
    private void JudgeEnd()
    {
        if (target == null)
        {
            return;
        }

        // endArea is read without a null check on the list itself.
        for (int i = 0, max = endArea.Count; i < max; i++)
        {
            if (endArea[i] == null)
            {
                continue;
            }

            if (endArea[i].bounds.Intersects(this.hit.collider.bounds))
            {
                // Once target is destroyed and set to null, every step guarded by target does
                // nothing, and the return ignores any other area.
                ObveZa.Basic.GameObject.Destroy(target);

                target = null;

                return;
            }
        }
    }


    /// <summary>
    /// 消去時
    /// </summary>
    private void OnDestroy()
    {
        // Passes the final score to Result when this component is destroyed.
        result.Play(score.GetScore());
    }
    #endregion
}
