/*
 * Spawns one gas item at once and then one every two seconds. Each appears at a random point with
 * x in -2.5 to 2.5, z in -103 to 120, and a fixed height of 1.24.
 */
using UnityEngine;
using System.Collections;

public class GasItemSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject gasItemPrefab;

    private void Start()
    {
        StartCoroutine(SpawnGasItemCoroutine());
    }

    private IEnumerator SpawnGasItemCoroutine()
    {
        while (true)
        {
            SpawnGasItem();

            yield return new WaitForSeconds(2f);
        }
    }

    public void SpawnGasItem()
    {
        if (gasItemPrefab != null)
        {
            float spawnXPosition = Random.Range(-2.5f, 2.5f);
            float spawnZPosition = Random.Range(-103f, 120f);
            Vector3 spawnPosition = new Vector3(spawnXPosition, 1.24f, spawnZPosition);

            Instantiate(gasItemPrefab, spawnPosition, Quaternion.identity);
        }
        else
        {
            Debug.LogError("Gas Item Prefab is not assigned!");
        }
    }
}
