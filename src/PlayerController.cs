/*
 * During play, each press hops the player jumpDistance forward and counts the hop. If no
 * Plane-tagged object sits at exactly the player's z with the player inside half its x scale, the
 * static PlayerDied event is raised.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public enum DeathType
    {
        NoHitPlane
    }

    /// <summary>
    /// The empty handler lets the event be raised with no subscribers; being static, it outlives
    /// scene loads.
    /// </summary>
    public static event Action<DeathType> PlayerDied = delegate { };

    public GameManager gameManager;
    public bool isTouched;
    public int count;

    void Update()
    {
        isTouched = false;
        if (gameManager.GameState != GameState.Playing || !Input.GetMouseButtonDown(0))
            return;

        isTouched = true;
        count++;
        transform.position += Vector3.forward * gameManager.jumpDistance;

        // Land on a plane of this row that is under the player, or fall.
        foreach (GameObject plane in GameObject.FindGameObjectsWithTag("Plane"))
        {
            Vector3 offset = plane.transform.position - transform.position;
            if (offset.z == 0 && Math.Abs(offset.x) <= plane.transform.localScale.x / 2)
                return;
        }
        PlayerDied(DeathType.NoHitPlane);
    }
}
