/*
 * Two seconds after start and then every quarter second, spawns a random explosion prefab at a
 * random point up to five units from this object on each axis.
 */
using UnityEngine;

public class TestSpawner : MonoBehaviour
{
    public GameObject[] explosions;

    private int entry;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("RenderExplosion", 2, .25f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void RenderExplosion()
    {
        Vector2 position = new Vector2(transform.position.x + Random.Range(-5f, 5f), transform.position.y + Random.Range(-5f, 5f));
        entry = Random.Range(0, explosions.Length);
        Instantiate(explosions[entry], position, Quaternion.identity);
    }
}
