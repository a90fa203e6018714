/*
 * Fires one character's bullets when shooting is triggered, choosing a pattern from the
 * character's GunType and whether the team is in fever mode. Input goes through shot(), which
 * checks the team-wide startFlg set by StartShooting/StopShooting, sets isPushed and starts the
 * ShootingCommand coroutine. ShootingCommand runs DefaultShooting or FeverShooting, and those
 * start pattern coroutines that instantiate prefabs, push them with impulses, tag them with the
 * character's attribute and impact, and decrement BattleGirlCtrl.bullet_now. isPushed stays true
 * until the volley and its interval wait finish, so presses during that time are ignored. Start
 * must run first to find the parent TeamGirlsCtrl and the sibling BattleGirlCtrl.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// キャラの弾幕制御
/// </summary>
public class ShootingCtrl : MonoBehaviour {
    /// <summary>
    /// Set true by shot() and cleared by ShootingCommand; while it is true, further shot() calls
    /// start no new coroutine.
    /// </summary>
    public bool isPushed = false;

    /// <summary>
    /// Spawn offsets added to the character's position: normal uses bulletPositionNormal, twoWay
    /// and shotGunWay use bulletPositionShotGun, and threeWay and fiveWay use bulletPositionFever.
    /// </summary>
    public Vector3 bulletPositionNormal = new Vector3(-1.4f, 0.4f, 0);
    public Vector3 bulletPositiontTwoWay = new Vector3(-1.0f, 0.4f, 0);
    public Vector3 bulletPositionShotGun = new Vector3(-1.0f, 0.4f, 0);
    public Vector3 bulletPositionFever = new Vector3(-1.0f, 0.4f, 0);
    private float bulletPosAdjY = 0f;
    
    /// <summary>
    /// Name given to the center shotgun pellet, which is the only one of the five that keeps an
    /// active collider and receives an impact value.
    /// </summary>
    public const string SHOTGUN_BULLET = "shotgunBullet";

    /// <summary>
    /// Multiplier applied to impactValue for frame attacks; with 4 and an impactValue of 10, the
    /// frame receives 40.
    /// </summary>
    public float frameImpactAdj = 4f;
    /// <summary>
    /// Impulse magnitude for straight and angled bullets; it is also the default pSpeed of
    /// angledShot and shotGunAngledShot, which requires it to be a constant.
    /// </summary>
    private const float bulletSpeed = 20;

    private BattleGirlCtrl battleGirlCtrl;
    private TeamGirlsCtrl teamGirlsCtrl;


    /// <summary>
    /// Prefab instantiated by frameAttack; the blt field holds the live instance, so a second frame
    /// cannot start while one exists.
    /// </summary>
    public GameObject frame;
    private GameObject frame_Obj;
    private GameObject blt;


    /// <summary>
    /// Seconds that frameAttack keeps the frame before asking it to finish.
    /// </summary>
    private float    FLAME_STAY_TIME    = 0.5f;    

    /// <summary>
    /// Both lookups assume this object has a BattleGirlCtrl and its parent has a TeamGirlsCtrl;
    /// shot() and every pattern dereference them.
    /// </summary>
    void Start() {
        this.teamGirlsCtrl = this.transform.parent.GetComponent<TeamGirlsCtrl>();
        this.battleGirlCtrl = this.GetComponent<BattleGirlCtrl>();
        this.setBullets();
    }
    /// <summary>
    /// 砲弾生成
    /// </summary>
    private void setBullets() {
        // Fills ammo to the maximum once, at Start.
        this.battleGirlCtrl.bullet_now = this.battleGirlCtrl.bullet_max;
    }
    /// <summary>
    /// 弾に属性を加える
    /// </summary>
    private void setBulletsAttribute(GameObject pBullet) {
        // Bullet prefabs carry BattleBullet; an object without it is treated as a frame and
        // handled by setFrameAttribute, which reads a Frame component instead.
        BattleBullet battleBullet = pBullet.GetComponent<BattleBullet>();
        if (battleBullet == null) {
            this.setFrameAttribute(pBullet);
            return;
        }

        // Fever state is read as each bullet spawns, so a volley that crosses the start or end of
        // fever can mix both attribute modes.
        if (!this.battleGirlCtrl._TeamGirlsCtrl.feverManager.isFeverMode) {
            battleBullet.setAttribute(this.battleGirlCtrl.attribute, false);
            
        } else { //フィーバーモードだったらフィーバーの属性に
            battleBullet.setAttribute(this.battleGirlCtrl.attribute, true);
        }
    }

    /// <summary>
    /// 弾に属性を加える
    /// </summary>
    private void setFrameAttribute(GameObject pBullet) {
        // Reached only from setBulletsAttribute when no BattleBullet is present, so the object
        // must carry a Frame component.
        if(!battleGirlCtrl._TeamGirlsCtrl.feverManager.isFeverMode)
            pBullet.GetComponent<Frame>().setAttribute(battleGirlCtrl.attribute, false);
        else//フィーバーモードだったらフィーバーの属性に
            pBullet.GetComponent<Frame>().setAttribute(battleGirlCtrl.attribute, true);
    }

    /// <summary>
    /// Button等のイベント登録（BattleGirlCtrlで全キャラへ登録）
    /// </summary>
    public void StartShooting() {
        // startFlg lives on the shared TeamGirlsCtrl, so toggling it enables or disables shooting
        // for every character under that team.
        this.teamGirlsCtrl.startFlg = true;
    }
    /// <summary>
    /// Button等のイベント登録（BattleGirlCtrlで全キャラへ登録）
    /// </summary>
    public void StopShooting() {
        this.teamGirlsCtrl.startFlg = false;
    }

    /// <summary>
    /// Button等のイベント登録（BattleGirlCtrlで全キャラへ登録）
    /// </summary>
    public void setIsPushed() {
        // Delegates to shot(), so the same startFlg and isPushed gates apply.
        this.shot();
    }

    public void shot() {
        // The call does nothing while the team's startFlg is false.
        if (!this.teamGirlsCtrl.startFlg) return;
        // This guard lets a held or repeated press start at most one ShootingCommand at a time.
        if (!this.isPushed) {
            this.isPushed = true;
            StartCoroutine(ShootingCommand());
        }
    }

    /// <summary>
    /// 裏庭にいるかどうか
    /// </summary>
    private bool isOnBackyard() {
        // checkArea maps the character's percentPos to an area number; areas 1, 2 and 3 count as
        // the backyard, where firing is suppressed.
        int position = this.teamGirlsCtrl.checkArea(battleGirlCtrl.percentPos);

        if (position == 1 || position == 2 || position == 3)
            return true;

        return false;
    }

    /// <summary>
    /// 弾発射のタイミング
    /// 1回のクリックで指定回数または指定秒数撃つ
    /// </summary>
    private IEnumerator ShootingCommand() {
        // The loop normally runs once: after a volley or a backyard check it clears isPushed and
        // the condition fails. StopShooting ends it at the next check.
        while (this.teamGirlsCtrl.startFlg && this.isPushed) {
            if (this.battleGirlCtrl.bullet_now > 0) {
                // On the backyard nothing is fired, no interval is waited, and the flag is cleared
                // below, which ends the loop.
                if (!isOnBackyard()) { //裏庭内かどうか
                    //仮で連射数（5発）と間隔の固定値を入れてあります
                    int continuousBulletNumber = 5;
                    // The interval is read before the volley, so the wait uses the value current
                    // at fire time.
                    float shotIntervalTime = this.battleGirlCtrl.shotIntervalTime;

                    // 弾発射アニメーション
                    this.battleGirlCtrl.ShotAnimationStart();

                    //ゲーム状態ごとの武器属性
                    if (this.teamGirlsCtrl.feverManager.isFeverMode) { //フィーバーかどうか
                        // The pattern coroutine is yielded, so the interval wait below starts only
                        // after the whole volley. For example, 5 machine-gun shots 0.2 s apart
                        // take 1 s before the interval begins.
                        yield return StartCoroutine(this.FeverShooting());
                    }
                    else {//普段時
                        yield return StartCoroutine(this.DefaultShooting());
                    }

                    // isPushed is still true during this wait, which is what enforces the firing
                    // interval against repeated presses.
                    yield return new WaitForSeconds(shotIntervalTime);

                }
                // Clearing the flag here ends the loop and lets the next shot() start a new
                // command.
                this.isPushed = false;
            }
            else {
                // Out of ammo: nothing is fired, the display is refreshed, and the loop ends after
                // one frame.
                this.isPushed = false;
                this.battleGirlCtrl.updateText();
                yield return 1;
            }
        }
        yield return new WaitForSeconds(0f);
    }

    private void emptySound() {
        this.teamGirlsCtrl.audioCtrl._AudioSourceSE[2].volume = ConstValues.SOUND_ROTATION_VOLUME;
        this.teamGirlsCtrl.audioCtrl.playSEBATTLE(3);
    }

    //キャラの属性別 通常攻撃
    private IEnumerator DefaultShooting() {
        // Each case waits for its pattern to finish, and a GunType not listed fires nothing. For
        // example, MACHINEGUN fires 5 single bullets 0.2 s apart, and RIFLE fires one and then
        // waits 0.4 s.
        switch (this.battleGirlCtrl.GunType) {
            case ConstTable.GunType.MACHINEGUN:  yield return StartCoroutine(this.continuous(5,0.2f));
                break;
            case ConstTable.GunType.RIFLE:  yield return StartCoroutine(this.singleShot());
                break;
            case ConstTable.GunType.BAZOOKA:  yield return StartCoroutine(this.normal());
                break;
            case ConstTable.GunType.DUALGUNS: yield return StartCoroutine(this.twowayShot());
                break;
            case ConstTable.GunType.FRAME: yield return StartCoroutine(this.frameAttack());
                break;
            case ConstTable.GunType.SHOTGUN: yield return StartCoroutine(this.shotgunAttack());
                break;
        }
    }
    //キャラの属性別 フィーバー攻撃
    private IEnumerator FeverShooting() {
        // Fever patterns spend more ammo per press. MACHINEGUN runs 10 five-way volleys 0.1 s
        // apart, subtracting 5 each for 50 in total; RIFLE and SHOTGUN fire threeWay (3), and the
        // others fire fiveWay (5).
        switch (this.battleGirlCtrl.GunType) {
            case ConstTable.GunType.MACHINEGUN: yield return StartCoroutine(fiveWayContinuous(10, 0.1f));
                break;
            case ConstTable.GunType.RIFLE: yield return StartCoroutine(this.threeWay());
                break;
            case ConstTable.GunType.BAZOOKA: yield return StartCoroutine(this.fiveWay());
                break;
            case ConstTable.GunType.DUALGUNS: yield return StartCoroutine(fiveWay());
                break;
            case ConstTable.GunType.FRAME: yield return StartCoroutine(fiveWay());
                break;
            case ConstTable.GunType.SHOTGUN: yield return StartCoroutine(threeWay());
                break;
        }
    }
    //単発弾
    private IEnumerator normal() {
        // Backyard and ammo are re-checked for each bullet, so a burst from continuous stops
        // spawning once ammo reaches zero or the character enters the backyard mid-burst.
        if (this.isOnBackyard()) yield break;
        if (this.battleGirlCtrl.bullet_now <= 0) yield break;


        GameObject[] bullets = this.battleGirlCtrl.bullets;
        // The GunType's integer value indexes the bullets array, so that array needs a prefab at
        // each GunType position that is used.
        int bulletType = (int) this.battleGirlCtrl.GunType;
        Vector3 InstantiateBulletPos = this.transform.position + this.bulletPositionNormal;

        //砲弾生成
        GameObject blt = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        // Instantiate appends "(Clone)" to the name; resetting it keeps the prefab's name on the
        // spawned object.
        blt.name = bullets[bulletType].name;
        
        // A single impulse straight along -x at bulletSpeed, so bullets travel left.
        blt.rigidbody.AddForce(Vector3.left * bulletSpeed, ForceMode.Impulse);
        blt.SendMessage("setImpact", this.battleGirlCtrl.impactValue);

        //ゲーム状態ごとの属性を取得
        this.setBulletsAttribute(blt);

        //単発なので-1して
        this.battleGirlCtrl.bullet_now--;
        this.battleGirlCtrl.updateText();

        yield return 0;
    }

    private IEnumerator singleShot() {
        // One bullet, then 0.4 s before ShootingCommand's own interval begins.
        yield return StartCoroutine(this.continuous(1, 0.4f));
    }

    private IEnumerator doubleShot() {
        yield return StartCoroutine(this.continuous(2, 0.4f));
    }

    private IEnumerator twowayShot() {
        // One two-bullet spread, then 0.4 s.
        yield return StartCoroutine(this.continuoustwoWay(1, 0.4f));
    }

    private IEnumerator shotgunAttack() {
        // One five-pellet shotgun burst, then 0.4 s.
        yield return StartCoroutine(this.continuousShotgun(1, 0.4f));
    }

    /// <summary>
    /// 連続射撃
    /// </summary>
    private IEnumerator continuous(int pCount = 5, float pContinuousSpeed = 0.2f) {

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        int bulletType = (int) this.battleGirlCtrl.GunType;

        // Each spawn is started without waiting and only the delay is yielded. With pCount 5 and
        // 0.2 s, bullets spawn at 0, 0.2, 0.4, 0.6 and 0.8 s, and the coroutine ends at 1.0 s.
        for (int i = 0; i < pCount; i++) {
            StartCoroutine(this.normal());
            yield return new WaitForSeconds(pContinuousSpeed);
        }
    }

    private IEnumerator continuoustwoWay(int pCount = 5, float pContinuousSpeed = 0.2f) {

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        int bulletType = (int) this.battleGirlCtrl.GunType;

        // Same timing scheme as continuous, but each step fires a two-bullet spread.
        for (int i = 0; i < pCount; i++) {
            StartCoroutine(this.twoWay());
            yield return new WaitForSeconds(pContinuousSpeed);
        }
    }


    private IEnumerator continuousShotgun(int pCount = 5, float pContinuousSpeed = 0.2f) {

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        int bulletType = (int)this.battleGirlCtrl.GunType;

        // Same timing scheme as continuous, but each step fires a five-pellet shotgun burst.
        for (int i = 0; i < pCount; i++) {
            StartCoroutine(this.shotGunWay());
            yield return new WaitForSeconds(pContinuousSpeed);
        }
    }

    private IEnumerator continuousthreeWay(int pCount = 5, float pContinuousSpeed = 0.2f) {

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        int bulletType = (int) this.battleGirlCtrl.GunType;

        // Same timing scheme as continuous, but each step fires a three-way volley.
        for (int i = 0; i < pCount; i++) {
            StartCoroutine(this.threeWay());
            yield return new WaitForSeconds(pContinuousSpeed);
        }
    }

    private IEnumerator fiveWayContinuous(int pCount = 5, float pContinuousSpeed = 0.2f) {

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        int bulletType = (int) this.battleGirlCtrl.GunType;

        // Same timing scheme; fever MACHINEGUN calls it with 10 and 0.1 s, giving 10 volleys over
        // 1 s.
        for (int i = 0; i < pCount; i++) {
            StartCoroutine(this.fiveWay());
            yield return new WaitForSeconds(pContinuousSpeed);
        }
    }

    /// <summary>
    /// 二連射撃
    /// </summary>
    private IEnumerator twoWay() {
        // Spread angle in degrees. 6° gives cos ≈ 0.9945 and sin ≈ 0.1045, so angledShot pushes
        // the upper bullet with about (-19.89, 2.09, 0).
        float angle = 6;
        float radian = angle * Mathf.PI / 180;

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        GameObject bullet = this.battleGirlCtrl.bullet;
        int bulletType = (int) this.battleGirlCtrl.GunType;

        float xValue = Mathf.Cos(radian);
        float yValue = Mathf.Sin(radian);

        Vector3 InstantiateBulletPos = this.transform.position + this.bulletPositionShotGun;

        GameObject[] bulletsObj = new GameObject[2];

        GameObject bltUp = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltUp.name = bullets[bulletType].name;
        this.angledShot(bltUp, angle, xValue, yValue);
        this.setBulletsAttribute(bltUp);
        bulletsObj[0] = bltUp;

        GameObject bltDown = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltDown.name = bullets[bulletType].name;
        // Negating both the angle and the y component mirrors the upper bullet below the
        // horizontal.
        this.angledShot(bltDown, -angle, xValue, -yValue);
        this.setBulletsAttribute(bltDown);
        bulletsObj[1] = bltDown;

        foreach (GameObject bltObj in bulletsObj) {
            this.setBulletsAttribute(bltObj);
            bltObj.SendMessage("setImpact", this.battleGirlCtrl.impactValue);
        }
        // Two bullets cost two ammo.
        this.battleGirlCtrl.bullet_now = this.battleGirlCtrl.bullet_now - 2;
        this.battleGirlCtrl.updateText();

        yield return 0;
    }
    private IEnumerator shotGunWay() {
        // Pellet scale, the lifetime passed to shotGunDelete, and a ±0.5 random variation around
        // bulletSpeed.
        float size = 0.5f;
        float deleteTime = 0.8f;
        float speed = bulletSpeed;
        float randomRange = 0.5f;
        // One-degree step, so pellets leave at 0°, ±1° and ±2°; for example, ±2° gives a direction
        // of about (-0.9994, ±0.0349).
        float angle = 1;
        float radian = angle * Mathf.PI / 180;

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        int bulletType = (int)this.battleGirlCtrl.GunType;

        float xValue = Mathf.Cos(radian);
        float yValue = Mathf.Sin(radian);
        float xUpperValue = Mathf.Cos(radian * 2);
        float yUpperValue = Mathf.Sin(radian * 2);

        Vector3 InstantiateBulletPos = this.transform.position + this.bulletPositionShotGun;

        GameObject[] bulletsObj = new GameObject[5];

        //↓center
        GameObject bltCenter = (GameObject)Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltCenter.name = bullets[bulletType].name;
        // Random.Range on floats includes both ends, giving speeds from 19.5 to 20.5.
        float randomSpeed = speed + UnityEngine.Random.Range(-randomRange, randomRange);
        bltCenter.rigidbody.AddForce(Vector3.left * randomSpeed, ForceMode.Impulse);
        bltCenter.transform.localScale = new Vector3(size, size, 1);
        bulletsObj[0] = bltCenter;
        // Overwrites the prefab name set above to mark the center pellet.
        bulletsObj[0].name = SHOTGUN_BULLET;


        //↓up
        GameObject bltUp = (GameObject)Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltUp.name = bullets[bulletType].name;
        randomSpeed = speed + UnityEngine.Random.Range(-randomRange, randomRange);
        this.shotGunAngledShot(bltUp, angle * 2, xUpperValue, yUpperValue, randomSpeed);
        bltUp.transform.localScale = new Vector3(size, size, 1);
        bulletsObj[1] = bltUp;
        // Outer pellets are parented to the center and have their colliders disabled, so only the
        // center registers hits.
        bulletsObj[1].transform.parent = bulletsObj[0].transform;
        bulletsObj[1].collider.enabled = false;


        //↓upMid
        GameObject bltUpMid = (GameObject)Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltUpMid.name = bullets[bulletType].name;
        randomSpeed = speed + UnityEngine.Random.Range(-randomRange, randomRange);
        this.shotGunAngledShot(bltUpMid, angle, xValue, yValue, randomSpeed);
        bltUpMid.transform.localScale = new Vector3(size, size, 1);
        bulletsObj[2] = bltUpMid;
        bulletsObj[2].transform.parent = bulletsObj[0].transform;
        bulletsObj[2].collider.enabled = false;


        //↓down
        GameObject bltDown = (GameObject)Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltDown.name = bullets[bulletType].name;
        randomSpeed = speed + UnityEngine.Random.Range(-randomRange, randomRange);
        this.shotGunAngledShot(bltDown, -angle * 2, xUpperValue, -yUpperValue, randomSpeed);
        bltDown.transform.localScale = new Vector3(size, size, 1);
        bulletsObj[3] = bltDown;
        bulletsObj[3].transform.parent = bulletsObj[0].transform;
        bulletsObj[3].collider.enabled = false;


        //↓downMid
        GameObject bltDownMid = (GameObject)Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltDownMid.name = bullets[bulletType].name;
        randomSpeed = speed + UnityEngine.Random.Range(-randomRange, randomRange);
        this.shotGunAngledShot(bltDownMid, -angle, xValue, -yValue, randomSpeed);
        bltDownMid.transform.localScale = new Vector3(size, size, 1);
        bulletsObj[4] = bltDownMid;
        bulletsObj[4].transform.parent = bulletsObj[0].transform;
        bulletsObj[4].collider.enabled = false;




        int bulletNum = 0;


        // All five pellets get the attribute and the delete timer; only the first keeps its
        // AudioSource, so the burst carries one sound source.
        foreach (GameObject bltObj in bulletsObj) {
            this.setBulletsAttribute(bltObj);
            bltObj.SendMessage("shotGunDelete",deleteTime);
            if (bulletNum != 0) {
                Destroy(bltObj.GetComponent<AudioSource>());
            }
            bulletNum++;
        }
        // Only the center pellet, the one with a collider, receives the impact value.
        bulletsObj[0].SendMessage("setImpact", this.battleGirlCtrl.impactValue);
        // The whole five-pellet burst costs one ammo.
        this.battleGirlCtrl.bullet_now--;
        this.battleGirlCtrl.updateText();

        yield return 0;
    }

    /// <summary>
    /// 三連射撃
    /// </summary>
    private IEnumerator threeWay() {
        // A 12° spread gives cos ≈ 0.978 and sin ≈ 0.208, so the side bullets get about (-19.56,
        // ±4.16, 0).
        float angle = 12; //弾が外側に飛んで言った時に打たない様に開き過ぎないようにしてください
        float radian = angle * Mathf.PI / 180;

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        GameObject bullet = this.battleGirlCtrl.bullet;
        int bulletType = (int) this.battleGirlCtrl.GunType;

        float xValue = Mathf.Cos(radian);
        float yValue = Mathf.Sin(radian);

        Vector3 InstantiateBulletPos = this.transform.position + this.bulletPositionFever;

        GameObject[] bulletsObj = new GameObject[3];

        //↓center
        GameObject bltCenter = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltCenter.name = bullets[bulletType].name;
        // The center bullet goes straight left, as in normal().
        bltCenter.rigidbody.AddForce(Vector3.left * bulletSpeed, ForceMode.Impulse);
        bulletsObj[0] = bltCenter;

        //↓up
        GameObject bltUp = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltUp.name = bullets[bulletType].name;
        this.angledShot(bltUp, angle, xValue, yValue);
        bulletsObj[1] = bltUp;


        //↓down
        GameObject bltDown = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltDown.name = bullets[bulletType].name;
        this.angledShot(bltDown, -angle, xValue, -yValue);
        bulletsObj[2] = bltDown;


        foreach (GameObject bltObj in bulletsObj) {
            this.setBulletsAttribute(bltObj);
            bltObj.SendMessage("setImpact", this.battleGirlCtrl.impactValue);
        }
        // Three bullets cost three ammo.
        this.battleGirlCtrl.bullet_now = this.battleGirlCtrl.bullet_now - 3;
        this.battleGirlCtrl.updateText();

        yield return 0;
    }

    private IEnumerator fiveWay() {
        float angle = 12; //弾が外側に飛んで言った時に打たない様に開き過ぎないようにしてください
        float radian = angle * Mathf.PI / 180;

        GameObject[] bullets = this.battleGirlCtrl.bullets;
        GameObject bullet = this.battleGirlCtrl.bullet;
        int bulletType = (int) this.battleGirlCtrl.GunType;

        float xValue = Mathf.Cos(radian);
        float yValue = Mathf.Sin(radian);
        // The outer pair uses twice the angle: 24° gives cos ≈ 0.9135 and sin ≈ 0.4067, about
        // (-18.27, ±8.13, 0) at bulletSpeed.
        float xUpperValue = Mathf.Cos(radian * 2);
        float yUpperValue = Mathf.Sin(radian * 2);

        Vector3 InstantiateBulletPos = this.transform.position + this.bulletPositionFever;

        GameObject[] bulletsObj = new GameObject[5];

        //↓center
        GameObject bltCenter = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltCenter.name = bullets[bulletType].name;
        bltCenter.rigidbody.AddForce(Vector3.left * bulletSpeed, ForceMode.Impulse);
        bulletsObj[0] = bltCenter;


        //↓up
        GameObject bltUp = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltUp.name = bullets[bulletType].name;
        this.angledShot(bltUp, angle * 2, xUpperValue, yUpperValue);
        bulletsObj[1] = bltUp;


        //↓upMid
        GameObject bltUpMid = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltUpMid.name = bullets[bulletType].name;
        this.angledShot(bltUpMid, angle, xValue, yValue);
        bulletsObj[2] = bltUpMid;


        //↓down
        GameObject bltDown = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltDown.name = bullets[bulletType].name;
        this.angledShot(bltDown, -angle * 2, xUpperValue, -yUpperValue);
        bulletsObj[3] = bltDown;


        //↓downMid
        GameObject bltDownMid = (GameObject) Instantiate(bullets[bulletType], InstantiateBulletPos, bullets[bulletType].transform.rotation);
        bltDownMid.name = bullets[bulletType].name;
        this.angledShot(bltDownMid, -angle, xValue, -yValue);
        bulletsObj[4] = bltDownMid;


        foreach (GameObject bltObj in bulletsObj) {
            this.setBulletsAttribute(bltObj);
            bltObj.SendMessage("setImpact", this.battleGirlCtrl.impactValue);
        }
        // Five bullets cost five ammo; under fiveWayContinuous(10, 0.1) that adds up to 50 per
        // fever press.
        this.battleGirlCtrl.bullet_now = this.battleGirlCtrl.bullet_now - 5;
        this.battleGirlCtrl.updateText();

        yield return 0;
    }

    /// <summary>
    /// 打ちたい方向に飛ばす
    /// </summary>
    private void angledShot(GameObject pBullet, float pAngle, float pXValue, float pYValue, float pSpeed = bulletSpeed) {
        // Rotating by -pAngle around z turns the sprite toward its flight; callers pass pXValue
        // and pYValue as the precomputed cos and sin of that angle.
        pBullet.transform.Rotate(new Vector3(0, 0, -pAngle));
        // z is kept at 0, as in shotGunAngledShot, so angled bullets stay in the play plane.
        pBullet.rigidbody.AddForce(new Vector3(-pXValue, pYValue, 0) * pSpeed, ForceMode.Impulse);
    }

    /// <summary>
    /// ショットガン様に打ちたい方向に飛ばす
    /// </summary>
    private void shotGunAngledShot(GameObject pBullet, float pAngle, float pXValue, float pYValue, float pSpeed = bulletSpeed) {
        // Same as angledShot, but shotGunWay passes a randomized pSpeed.
        pBullet.transform.Rotate(new Vector3(0, 0, -pAngle));
        pBullet.rigidbody.AddForce(new Vector3(-pXValue, pYValue, 0) * pSpeed, ForceMode.Impulse);
    }

    private IEnumerator frameAttack() {
        // The frame spawns at a fixed offset above the character rather than at one of the offset
        // fields.
        Vector3 InstantiateBulletPos = this.transform.position + new Vector3(-0.05f, 0.8f, 0);

        // Unity's overloaded == treats a destroyed object as null, so a new frame can start once
        // the previous one has been destroyed.
        if (this.blt == null) {
            this.blt = (GameObject) Instantiate(this.frame, InstantiateBulletPos, this.frame.transform.rotation);

            //スキルで攻撃範囲を大きくするフラグ
            if (battleGirlCtrl.isSkillActive) {
                Debug.Log("battleGirlCtrl.isSkillActive :" + battleGirlCtrl.isSkillActive);
                // The skill triples the frame's scale and shifts it by (-1, -2.5); it has no
                // parent yet, so localPosition is its world position here.
                blt.transform.localScale = new Vector3(blt.transform.localScale.x * 3, blt.transform.localScale.y * 3, blt.transform.localScale.z * 3);
                blt.transform.localPosition = new Vector3(blt.transform.localPosition.x - 1, blt.transform.localPosition.y - 2.5f, blt.transform.localPosition.z);
            }   
            blt.name = "Frame";

            this.setBulletsAttribute(blt);
            // Impact is scaled by frameImpactAdj; for example, 10 × 4 = 40.
            blt.SendMessage("setImpact", this.battleGirlCtrl.impactValue * frameImpactAdj);

            //キャラの子供にして上下に移動させる
            blt.transform.parent = this.transform;
            blt.SendMessage("startFrame");
            
            //単発なので-1して
            this.battleGirlCtrl.bullet_now--;
            this.battleGirlCtrl.updateText();


            float flameStayTime = FLAME_STAY_TIME;//何秒滞在させるか
            float flameTime = 0;
            // Frame time is counted per frame up to FLAME_STAY_TIME (0.5 s), ending early if the
            // character enters the backyard; either way, the frame is then told to finish.
            while (flameTime <= flameStayTime) {
                if (isOnBackyard()) {
                    Debug.Log("On Backyard so stopped!");
                    break;
                }
                flameTime += Time.deltaTime;
                yield return null;
            }
            blt.SendMessage("finishFrameAndDestroy");
        }
        yield return new WaitForSeconds(0f);
       


    }

}
