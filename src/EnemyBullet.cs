/*
 * Handles an enemy projectile that expires on a timer and can be pushed on each physics step as a
 * rocket. It damages and explodes on the player, and loses HP to the player's bullets and missiles
 * until it dies. Bullet damage is held off until the projectile has travelled
 * takeDamageAfterDistance from its spawn point. Deaths from hits or a nuke go through BulletDie,
 * which posts an explosion only when renderExplosion is set.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour, INukable {

    public float autoDestroyTime = 7f;
    public bool renderExplosion;
    public Shooter.Explosion explosion;
    public int damageToPlayerOnCollide = 10;
    public int HP = 1;
    public bool shootable = true; // ... if this is false, then can neither take damage nor render damage animation
    public bool renderDamage;
    public float takeDamageAfterDistance = 1f;
    public bool isRocket;

    protected Rigidbody2D rigidBody2D;
    private Vector2 startLocation = Vector2.zero;
    private bool okToTakeDamage = true;
    public Vector2 accumulatingForce = Vector2.zero;

    protected virtual void Start() {
        rigidBody2D = GetComponent<Rigidbody2D>();
        Destroy(gameObject, autoDestroyTime);
        
        // Any positive distance starts the projectile immune to bullet damage; zero or less leaves
        // okToTakeDamage true from the start.
        if(takeDamageAfterDistance > 0f) {
            startLocation = transform.position;
            okToTakeDamage = false;
        }
    }

    protected virtual void FixedUpdate() {
        // Force is added on every physics step, so the rocket keeps accelerating while the force
        // stays non-zero.
        if(isRocket && accumulatingForce != Vector2.zero) {
            rigidBody2D.AddForce(accumulatingForce);
        }
    }

    protected virtual void OnExplode() {
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessExplosion", explosion.ToString());
    }

    void OnTriggerEnter2D(Collider2D col) {
        if(col.gameObject.tag == "Player") {
            NotificationCenter.DefaultCenter().PostNotification(this, "PlayerCollision", -damageToPlayerOnCollide);
            NotificationCenter.DefaultCenter().PostNotification(this, "ProcessExplosion", Shooter.Explosion.OrangeMedium);
            BulletDie();
        }
        else if(col.gameObject.tag == "Bullet" && shootable) {
            // The player's bullet is consumed before the distance check, so hits inside the immune
            // range vanish without doing damage.
            Destroy(col.transform.gameObject);

            if(!okToTakeDamage) {
                // Distance is measured again only when a bullet hits; once past the threshold, the
                // flag stays on.
                if(Vector2.Distance(startLocation, transform.position) < takeDamageAfterDistance) { // ... new approach for silhouetting on player
                    return;
                }
                else {
                    okToTakeDamage = true;
                }
            }

            // Checked before subtracting, so the damage sprite shows only when at least 2 HP
            // remained.
            if(HP > 1 && renderDamage) {
                NotificationCenter.DefaultCenter().PostNotification(this, "SpawnDamage", string.Format("{0}|{1}", Shooter.DamageSpriteSize.Small.ToString(), 1));
            }
            // E.g. HP 3 with bulletPower 1 leaves 2 and the projectile survives; HP 1 drops to 0
            // and it dies.
            HP -= Gun.bulletPower;
            if(HP <= 0) {
                BulletDie();
            }
        }
        else if(col.gameObject.tag == "Missile" && shootable) {
            // Missile hits skip the distance check and apply at once.
            Destroy(col.transform.gameObject);
            NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
            HP -= Gun.missilePower;
            if(HP <= 0) {
                BulletDie();
            }
        }
    }

    void BulletDie() {
        if(renderExplosion) {
            OnExplode();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Destroys the projectile whatever its HP or shootable setting.
    /// </summary>
    public void ApplyNukeDamage() {
        BulletDie();
    }
}
