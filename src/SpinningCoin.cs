/*
 * A collectible coin drifts left while bobbing on a sine wave. When the player hits it, it posts a
 * collection notification to listeners. If nobody collects it, it removes itself after twenty
 * seconds.
 */
using UnityEngine;

public class SpinningCoin : MonoBehaviour
{
    public float speed = 5f;
    public float sinAmplitude = 0.25f;
    public float sinFrequency = 0.5f;

    /// <summary>
    /// Holds the last bob that was applied. It is subtracted before the new one is added, so the
    /// bobs never pile up into a drift.
    /// </summary>
    float verticalOffset = 0.0f;
    float time = 0;
    Vector2 lastPosition;
    Rigidbody2D rigidBody2D;
    bool notified;
    bool okToMove;

    void Awake()
    {
        this.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-50, 50), Random.Range(-50, 50)));
    }

    void Start()
    {
        rigidBody2D = this.GetComponent<Rigidbody2D>();
        sinAmplitude = Random.Range(0.2f, 0.3f);
        sinFrequency = Random.Range(0.4f, 0.6f);

        Invoke("SetOkToMove", 2f);
        Destroy(this.gameObject, 20);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!notified && col.transform.tag == "Player")
        {
            notified = true; 
            NotificationCenter.DefaultCenter().PostNotification(this, "CoinCollected");
            Destroy(this.gameObject);
        }
    }

    public void FixedUpdate()
    {
        // Until okToMove is set two seconds after start, the coin keeps moving even while the game
        // is paused.
        if (okToMove && GameManager.Instance.IsPaused)
            return;

        time += Time.deltaTime;
        // Horizontal speed follows the x scale: a scale of 1 and a speed of 5 give -5, which moves
        // the coin left, while its vertical speed is kept.
        rigidBody2D.velocity = new Vector2(transform.localScale.x * speed * -1, rigidBody2D.velocity.y);
        transform.position -= verticalOffset * Vector3.up;
        verticalOffset = Mathf.Sin(time * sinFrequency * 2 * Mathf.PI) * sinAmplitude;
        transform.position += verticalOffset * Vector3.up;
    }

    void SetOkToMove()
    {
        okToMove = true;
    }
}
