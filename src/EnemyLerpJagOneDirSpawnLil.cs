/*
 * Extends the jagged one-direction enemy so that on death it hides itself, disables its collider,
 * fires a last volley from ShootBullets4, and only removes itself and spawns coins once that
 * volley reports completion.
 */
using UnityEngine;

public class EnemyLerpJagOneDirSpawnLil : EnemyLerpJagOneDir
{
    private ShootBullets4 shootBullets4;
    /// <summary>
    /// Lets only the first Die call act, since hiding and firing the death volley must happen once.
    /// </summary>
    private bool processedDeath = false;

    protected override void Start()
    {
        base.Start();

        shootBullets4 = GetComponent<ShootBullets4>();
        // This callback, not Die, is what destroys the object after the death volley.
        shootBullets4.FireComplete = new ShootBullets.FireSequenceComplete(Shoot4Complete);
    }

    protected override void Die()
    {
        if (processedDeath)
        {
            return;
        }

        dead = true;
        processedDeath = true;

        shootBullets4.Shoot(facingRight);

        // Explode
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessExplosion", explosion.ToString());

        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Shoot invokes scheduled before death can still arrive; this keeps the hidden enemy from
    /// firing its normal shots.
    /// </summary>
    protected override void Shoot()
    {
        if (dead)
        {
            return;
        }

        base.Shoot();
    }

    private void Shoot4Complete()
    {
        // Destroy takes effect after the current frame, so the release message below is still
        // posted.
        NotificationCenter.DefaultCenter().PostNotification(this, "SpawnCoins", coinsCount);

        Destroy(this.gameObject);

        // Notify any listeners that we are about to die
        if (releaseDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReleaseDeathMessage", releaseDeathMessage);
        }
    }
}
