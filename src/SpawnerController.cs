/*
 * Once started, clones a random entry of GameManager.planes at its own position and parents the
 * clone to itself. Each clone gets planeMoveDirection and a speed drawn once per GetStarted, and
 * the loop then waits a random interval and repeats. Setting stopRandom ends the loop when it next
 * resumes; GetStarted clears it and starts a new loop.
 */
using System.Collections;
using UnityEngine;

public class SpawnerController : MonoBehaviour
{
    public Vector3 planeMoveDirection;
    public bool stopRandom;
    GameManager gameManager;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        GetStarted();
    }

    public void GetStarted()
    {
        stopRandom = false;
        StartCoroutine(CRSpawnPlanes(Random.Range(gameManager.minSpeedOfPlane, gameManager.maxSpeedOfPlane)));
    }

    IEnumerator CRSpawnPlanes(float speed)
    {
        while (!stopRandom)
        {
            GameObject plane = Instantiate(gameManager.planes[Random.Range(0, gameManager.planes.Length)], transform.position, Quaternion.identity);
            plane.transform.parent = transform;
            PlaneController planeController = plane.GetComponent<PlaneController>();
            planeController.moveDirection = planeMoveDirection;
            planeController.speed = speed;
            yield return new WaitForSeconds(Random.Range(gameManager.minPlaneSpawningInterval, gameManager.maxPlaneSpawningInterval));
        }
    }
}
