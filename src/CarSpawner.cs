/*
 * Spawns a random car prefab on start and then every 2 to 5 seconds, always at x = -2.5. When the
 * prefab has a CarMovement, its speed is set to 10.
 */
using UnityEngine;
using System.Collections;

public class CarSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject[] carPrefabs;

    private float minSpawnInterval = 2f;
    private float maxSpawnInterval = 5f;

    private float spawnZPosition = 123f;
    private float minZPosition = -116f;

    private float spawnSpeed = 10f;

    private void Start()
    {
        StartCoroutine(SpawnCarsCoroutine());
    }

    private IEnumerator SpawnCarsCoroutine()
    {
        while (true)
        {
            SpawnCar();

            float randomInterval = Random.Range(minSpawnInterval, maxSpawnInterval);
            yield return new WaitForSeconds(randomInterval);
        }
    }

    private void SpawnCar()
    {
        if (carPrefabs.Length > 0)
        {
            float spawnXPosition = -2.5f;

            Vector3 spawnPosition = new Vector3(spawnXPosition, 1.24f, spawnZPosition);
            GameObject newCar = Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)], spawnPosition, Quaternion.identity);

            CarMovement carMovement = newCar.GetComponent<CarMovement>();
            if (carMovement != null)
            {
                carMovement.SetSpeed(spawnSpeed);
            }

            // Each spawn moves the next spawn point 2 to 5 units toward negative z, so 123 minus 3
            // gives 120. The clamp then holds it at -116, so all later cars appear there.
            spawnZPosition -= Random.Range(2f, 5f);
            spawnZPosition = Mathf.Clamp(spawnZPosition, minZPosition, 123f);
        }
        else
        {
            Debug.LogError("Car Prefabs are not assigned!");
        }
    }
}
