/*
 * When a collider enters the trigger, waits initialDelay seconds, then spawns _spawnee under this
 * object every timeBetweenSpawns seconds until numSpawns runs out.
 */
using UnityEngine;

public class SpawnerScript : MonoBehaviour {

    [SerializeField]
    private GameObject _spawnee;

    [SerializeField]
    private int numPerSpawn;
    [SerializeField]
    private int numSpawns;
    [SerializeField]
    private float timeBetweenSpawns;
    [SerializeField]
    private float initialDelay;


    public void OnTriggerEnter2D(Collider2D coll)
    {
        // Each entry starts its own chain, and all chains share numSpawns.
        Invoke("SpawnContinuous", initialDelay);
    }

    void SpawnThing()
    {
        Instantiate(_spawnee, new Vector2((transform.position.x + Random.value), (transform.position.y + Random.value)), Quaternion.identity, this.transform);

    }

    void SpawnContinuous()
    {
        if(numSpawns <= 0)
        {
            // Removes only this component; e.g. numSpawns 3 gives three spawns, and the fourth
            // call ends here.
            Destroy(this);
            return;
        }

        --numSpawns;
        SpawnThing();
        Invoke("SpawnContinuous", timeBetweenSpawns);
    }
}
