/*
 * Destroys its own GameObject when an animation event calls EndAnimationAndDestroy.
 */
using UnityEngine;

/// <summary>
/// スキルアニメーションが終わったら破棄する
/// </summary>
public class SkillAnimationAutoDelete : MonoBehaviour {

    //アニメーションイベントで呼ぶ
    public void EndAnimationAndDestroy() {
        Destroy(this.gameObject);
    }

}
