/*
 * Spawns items from a prefab table on a timed loop and speeds up the shared conveyor over time,
 * using two coroutines tied to the component's enable state. SpawnItem picks a prefab index either
 * from a scripted count sequence or at random. It then overrides picks that would duplicate a
 * clock, heart or dynamite already present, places the new object at a spawn point and waits a
 * random delay. IncreaseSpeed raises GameManager's speed every 15 seconds. spawnOffset is static,
 * so every instance shares the extra delay it adds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpawnController : MonoBehaviour
{
    /// <summary>
    /// Index order matters: the switch and the checks below compare indices 0, 3 and 4 directly, so
    /// reordering this array changes which prefab those rules apply to.
    /// </summary>
    [Tooltip("ItemsPrefab length must be is: \n[0] = Clock \n[1] = Item \n[2] = Star \n[3] = Heart \n[4] = Dynamite \n[5+] = Item 2+")]
    [SerializeField]
    GameObject[] itemsPrefab;
    [SerializeField]
    Transform itemsSpawnTransform;
    /// <summary>
    /// Used when itemsSpawnTransform is unset, with one entry picked at random per spawn, so it
    /// needs at least one entry in that case.
    /// </summary>
    public Transform[] itemsSpawnTransforms;
    /// <summary>
    /// Counts spawns to drive the scripted order in SpawnItem; it is zeroed only in Start, not when
    /// the component is re-enabled.
    /// </summary>
    int startItemsCounter;
    public bool rotated;
    /// <summary>
    /// Extra seconds added to every spawn delay; being static, it is shared by all SpawnController
    /// instances and zeroed by each Start.
    /// </summary>
    public static float spawnOffset;
    public float minSpawnTime;
    string currentSceneName;
    public bool isFifthLevel;
    Coroutine spawnItemRoutine;
    Coroutine increaseSpeedRoutine;

    private void Awake()
    {
        currentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    private void Start()
    {
        startItemsCounter = 0;
        spawnOffset = 0;
    }

    private void OnEnable()
    {
        // Each enable starts fresh coroutines, and the stored handles let OnDisable stop exactly
        // these.
        spawnItemRoutine = StartCoroutine(SpawnItem());
        increaseSpeedRoutine = StartCoroutine(IncreaseSpeed());
    }

    private void OnDisable()
    {
        if (spawnItemRoutine != null)
        {
            StopCoroutine(spawnItemRoutine);
        }
        if (increaseSpeedRoutine != null)
        {
            StopCoroutine(increaseSpeedRoutine);
        }
    }

    public IEnumerator SpawnItem()
    {
        // This first wait also lets Start zero the counter before the first increment.
        yield return new WaitForSeconds(1);

        while (true)
        {
            // The counter is incremented before the switch, so the first spawn sees 1. Counts 1 to
            // 4 force index 1, 6 and 20 give index 2, 29 gives index 0 and 55 gives index 3.
            startItemsCounter++;
            int tempRand;

            switch (startItemsCounter)
            {
                case 0:
                    tempRand = 1;
                    break;
                case 1:
                    tempRand = 1;
                    break;

                case 2:
                    tempRand = 1;
                    break;
                case 3:
                    tempRand = 1;
                    break;
                case 4:
                    tempRand = 1;
                    break;
                case 6:
                    tempRand = 2;
                    break;
                case 20:
                    tempRand = 2;
                    break;
                case 55:
                    tempRand = 3;
                    break;
                case 29:
                    tempRand = 0;
                    break;
                // Random picks of 0, 2 and 3 become 1, so those indices appear only on their
                // scripted counts. Once the count passes 60 it drops to 4, so the next spawn sees
                // 5 and counts 6, 20, 29 and 55 recur every 57 spawns.
                default:
                    tempRand = GenerateRandomItem();
                    if (tempRand == 2 || tempRand == 0 || tempRand == 3)
                    {
                        tempRand = 1;
                    }
                    if (startItemsCounter > 60)
                    {
                        startItemsCounter = 4;
                    }
                    break;
            }

            // A clock pick during slow motion or while a clock is in the scene becomes item 1.
            if (tempRand == 0 && (TimeController.Instance.isSlowMo || GameObject.FindGameObjectWithTag("Clock") != null))
            {
                tempRand = 1;
            }
            // Likewise a heart pick after a heart was added or while a heart is in the scene.
            if (tempRand == 3 && (GameManager.Instance.isAddHeart || GameObject.FindGameObjectWithTag("Heart") != null))
            {
                tempRand = 1;
            }
            // In Level_4, any pick becomes index 1 while a DynamiteRing is in the scene.
            if (currentSceneName == "Level_4" && GameObject.FindGameObjectWithTag("DynamiteRing") != null)
            {
                tempRand = 1;
            }
            // A second dynamite is not spawned while a Dynamite-tagged object exists.
            if (tempRand == 4 && GameObject.FindGameObjectWithTag("Dynamite") != null)
            {
                tempRand = 1;
            }

            GameObject item = Instantiate(itemsPrefab[tempRand]);

            // Sounds play only while the tool animator is running and outside Level_4, Level_6 and
            // Level_7.
            if (tempRand == 4 || tempRand == 10)
            {
                if (GameManager.Instance.toolAnim != null && GameManager.Instance.toolAnim.speed > 0 && currentSceneName != "Level_4" && currentSceneName != "Level_6" && currentSceneName != "Level_7")
                {
                    SoundController.Instance.PlayAudio(SoundController.Instance.dynamiteSound);
                }
                    
            }
            if (tempRand == 0 && GameManager.Instance.toolAnim != null && GameManager.Instance.toolAnim.speed > 0 && item != null && currentSceneName != "Level_4" && currentSceneName != "Level_6" && currentSceneName != "Level_7")
            {
                SoundController.Instance.PlayAudio(SoundController.Instance.clockSound);
            }

            item.transform.parent = null;

            // Drawn on every spawn, even when the single spawn transform is used instead.
            int tempRandTransform = Random.Range(0, itemsSpawnTransforms.Length);
            if (!TimeController.Instance.isSlowMo)
            {
                if (itemsSpawnTransform != null)
                {
                    item.transform.position = itemsSpawnTransform.position;    
                }
                else
                {
                    item.transform.position = itemsSpawnTransforms[tempRandTransform].position;
                }
            }
            else
            {
                // In slow motion, a single spawn point's z is pushed 2 units further from zero in
                // the direction of its sign; e.g. z -3 becomes -5 and z 3 becomes 5.
                if (itemsSpawnTransform != null)
                {
                    if (itemsSpawnTransform.position.z < 0)
                    {
                        item.transform.position = new Vector3(itemsSpawnTransform.position.x, itemsSpawnTransform.position.y, itemsSpawnTransform.position.z - 2f);
                    }
                    else
                    {
                        item.transform.position = new Vector3(itemsSpawnTransform.position.x, itemsSpawnTransform.position.y, itemsSpawnTransform.position.z + 2f);
                    }
                    
                }
                else
                {
                    item.transform.position = itemsSpawnTransforms[tempRandTransform].position;
                }
            }


            // On rock items, index 1 gets only a random yaw within ±90°, while other indices are
            // also tilted -90° about x.
            if (rotated && item.tag == "Rock")
            {
                if (tempRand == 1)
                {
                    item.transform.rotation = Quaternion.Euler(0, Random.Range(-90f, 90f), 0);
                }
                else
                {
                    item.transform.rotation = Quaternion.Euler(-90, Random.Range(-90f, 90f), 0);
                }
            }
            // For the fifth level, indices 8 and 9 replace the position set above with fixed
            // offsets from itemsSpawnTransform, which must therefore be set; index 9 also sits 1
            // unit higher.
            if (isFifthLevel && tempRand == 8)
            {
                item.transform.position = new Vector3(itemsSpawnTransform.position.x, itemsSpawnTransform.position.y, itemsSpawnTransform.position.z - 1.2f);
            }
            if (isFifthLevel && tempRand == 9)
            {
                item.transform.position = new Vector3(itemsSpawnTransform.position.x, itemsSpawnTransform.position.y + 1f, itemsSpawnTransform.position.z - 1.2f);
            }

            // The delay is uniform between minSpawnTime and minSpawnTime + 1, plus spawnOffset;
            // e.g. minSpawnTime 1.5 and an offset of 0.5 give 2 to 3 seconds.
            yield return new WaitForSeconds(GenerateRandomNumber(minSpawnTime + 1) + spawnOffset);
        }
    }

    /// <summary>
    /// After a 5 s delay, adds 0.1 to tempSpeed every 15 s and copies it into conveyorSpeed, so 35
    /// s after enabling, the speed is 0.3 above its start.
    /// </summary>
    IEnumerator IncreaseSpeed()
    {
        yield return new WaitForSeconds(5);

        float speedStep = 0.1f;
        while (true)
        {
            GameManager.Instance.tempSpeed += speedStep;
            GameManager.Instance.conveyorSpeed = GameManager.Instance.tempSpeed;

            yield return new WaitForSeconds(15);
        }
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so this returns 0 to Length - 1.
    /// </summary>
    int GenerateRandomItem()
    {
        return Random.Range(0, itemsPrefab.Length);
    }

    float GenerateRandomNumber(float range)
    {
        return Random.Range(minSpawnTime, range);
    }
}
