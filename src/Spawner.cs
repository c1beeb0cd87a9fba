/*
 * Drops spiders above the camera at a rate that speeds up over time. Update spawns whenever ready
 * is set, then clears it. A timeDelay coroutine restores it after the current spawn rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [Header("Static")]
    public Spider spiderObj;
    public JumpingSpider jumpingSpiderOBJ;
    public ToughSpider toughSpiderOBJ;
    public Transform cameraPos;

    [Header("Timer")]
    private float INITIAL_SPAWNRATE = 2f;
    private float MIN_SPAWNRATE = 0.9f;
    private float difficultyScale = 0.01f;
    
    [SerializeField] private Transform catTransform;
    [SerializeField] private bool ready = true;
    [SerializeField] private float currentSpawnRate;

    private float roundStart;

    void Start()
    {
        currentSpawnRate = INITIAL_SPAWNRATE;
        roundStart = Time.time;
        StartCoroutine(timeDelay(currentSpawnRate));
    }

    void Update() 
    {
        if (GameManager.InGame == false)
        {
            return;
        }

        UpdateSpawnRate();
        if (ready)
        {
            SpawnSpider();
        }
    }
    private void UpdateSpawnRate()
    {                
        // The rate falls 0.01 s per second since Start, e.g. 2 − 50 × 0.01 = 1.5 s after 50 s. It
        // reaches the 0.9 s floor after 110 s.
        currentSpawnRate = INITIAL_SPAWNRATE - ((Time.time - roundStart) * difficultyScale);        
        currentSpawnRate = Mathf.Max(currentSpawnRate, MIN_SPAWNRATE);
    }

    private void SpawnSpider()
    {
        // The spawn x is within 9 units of the camera's x, at a fixed height of 7.
        var pos = new Vector2(Random.Range(cameraPos.position.x - 9f, cameraPos.position.x + 9f), 7f);
        ready = false;

        // Integer Range excludes 3, giving an equal chance to each of the three spider types.
        switch (Random.Range(0,3))
        {
            case 0:
                // Keeps the prefab's x and y rotation but zeroes z.
                var spider = Instantiate(spiderObj, pos, Quaternion.Euler(spiderObj.transform.rotation.eulerAngles.x, spiderObj.transform.rotation.eulerAngles.y, 0));
                spider.cat = catTransform;
                break;
            case 1:
                var jumpingSpider = Instantiate(jumpingSpiderOBJ, pos, Quaternion.Euler(jumpingSpiderOBJ.transform.rotation.eulerAngles.x, jumpingSpiderOBJ.transform.rotation.eulerAngles.y, 0));
                jumpingSpider.cat = catTransform;
                break;
            case 2:
                var toughSpider = Instantiate(toughSpiderOBJ, pos, Quaternion.Euler(toughSpiderOBJ.transform.rotation.eulerAngles.x, toughSpiderOBJ.transform.rotation.eulerAngles.y, 0));
                toughSpider.cat = catTransform;
                break;
        }
        // The next delay uses the rate at this moment.
        StartCoroutine(timeDelay(currentSpawnRate));
    }

    private IEnumerator timeDelay(float delay) {
        yield return new WaitForSeconds(delay);
        ready = true;
    }
}
