/*
 * Moves a plane along moveDirection at speed each frame unless it or the whole game is frozen.
 * Frozen or not, it destroys the plane once x leaves the range rightSpawnerX to leftSpawnerX or z
 * drops to disappearZ.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour
{
    public bool stopMoving;
    public Vector3 moveDirection;
    public float speed;
    GameManager gameManager;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    void Update()
    {
        if (!stopMoving && !gameManager.freezeAllMovement)
            transform.position += moveDirection * speed * Time.deltaTime;

        Vector3 position = transform.position;
        if (position.x < gameManager.rightSpawnerX || position.x > gameManager.leftSpawnerX || position.z <= gameManager.disappearZ)
            Destroy(gameObject);
    }
}
