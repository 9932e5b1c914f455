/*
 * Runs one round: it builds the first rows of plane spawners, adds a spawner row whenever the
 * player controller reports a new touch, and slides the oldest rows backward off screen. Left and
 * right rows interleave in z, and the player's count picks which side gets the next row and which
 * old row is retired. State changes go out through the static GameStateChanged event. A PlayerDied
 * event drives game over, which also counts rounds in the "reklamSayaci" preference for the ad
 * component. Restarting reloads the active scene, so Start resets the static pools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SgLib;

public class GameManager : MonoBehaviour
{
    // Game state to all objects in the game-------------------------
    public static event Action<GameState, GameState> GameStateChanged = delegate { };

    private GameState _gameState;
    public GameState GameState
    {
        get
        {
            return _gameState;
        }

        private set
        {
            // Assigning the current state again raises nothing, so listeners see only real
            // transitions.
            if (value != _gameState)
            {
                GameState oldState = _gameState;

                _gameState = value;

                GameStateChanged(_gameState, oldState);
            }
        }
    }

    // Object References---------------------------------------------
    [Header("Object References")]
    public PlayerController playerController;
    public GameObject spawnerPrefab;
    public UIManager uiManager;
    public GameObject gold;
    public GameObject firstPlane;
    public GameObject[] planes;
    [Range(0, 1)]
    public float goldFrequency;

    // Game Count------------
    static int _gameCount = 0;
    public static int GameCount
    {
        get
        {
            return _gameCount;
        }

        private set
        {
            _gameCount = value;
        }
    }

    // Player Fell Once or not----------------
    bool playerHasFallen; //for freezing all before gameover

    [Header("Plane Generation Config")]
    public static int maxFreeSpawners = 10;
    /// <summary>
    /// Static lists outlive scene reloads, so Start clears them each round rather than recreating
    /// them.
    /// </summary>
    public static List<GameObject> freeSpawners;

    public static int maxFreePlanes = 20;
    public static List<GameObject> freePlanes;
    /// <summary>
    /// While this is false, Start sets both pool limits to 0, so every row that leaves the screen
    /// is destroyed instead of pooled.
    /// </summary>
    bool reuseObjects = false;

    // Control All Components movement------------
    [HideInInspector]
    public bool freezeAllMovement;

    [Header("Gameplay Config")]

    //Jump Distance
    public float jumpDistance = 3;

    // Plane y position , speed , rotation
    Vector3 randomLeftPosition;
    Vector3 randomRightPosition;
    Vector3 planePosition;
    float planeSpeed;
    public float maxSpeedOfPlane = 6;
    public float minSpeedOfPlane = 4;
    public float maxPlaneSpawningInterval = 1.3f;
    public float minPlaneSpawningInterval = 0.95f;

    //Plane Generation Config -------------------
    public int initialRows = 3;
    public float leftSpawnerX = 20;
    public float rightSpawnerX = -30;
    public int disappearZ = -20;

    /// <summary>
    /// Spawners are kept in creation order per side. leftCount and rightCount index the oldest row
    /// on each side that has not yet been pushed back.
    /// </summary>
    List<GameObject> leftSpawnerList = new List<GameObject>();
    List<GameObject> rightSpawnerList = new List<GameObject>();

    int leftCount;
    int rightCount;

    bool check; //for  small lag
    private void OnEnable()
    {
        PlayerController.PlayerDied += PlayerController_PlayerDie;
    }
    private void OnDisable()
    {
        PlayerController.PlayerDied -= PlayerController_PlayerDie;
    }
    private void Start()
    {
        GameState = GameState.Prepare;


        ScoreManager.Instance.Reset();


        if (!reuseObjects)
        {
            maxFreePlanes = 0;
            maxFreeSpawners = 0;
        }


        // The lists are created only on the first round; later rounds clear and reuse them.
        if (freeSpawners == null)
        {
            freeSpawners = new List<GameObject>(maxFreeSpawners);
        }
        else
        {
            freeSpawners.Clear();
        }


        if (freePlanes == null)
        {
            freePlanes = new List<GameObject>(maxFreePlanes);
        }
        else
        {
            freePlanes.Clear();
        }

        StartCoroutine(CRPrepareGame(initialRows));


    }
    private void PlayerController_PlayerDie(PlayerController.DeathType deathType)
    {

        // Only a NoHitPlane death triggers the movement freeze, but every death type ends the
        // game.
        if (deathType == PlayerController.DeathType.NoHitPlane)
        {
            playerHasFallen = true;
        }

        GameOver();
    }

    public void StartGame()
    {
        GameState = GameState.Playing;
    }
    public void GameOver()
    {


        StartCoroutine(CRGameOver());

        // Counts finished rounds across sessions. Example: a stored 2 becomes 3, so the counter
        // resets to 0 and "block" becomes 1; Ads.Update reads that flag, shows an interstitial and
        // clears it.
        int oyun = PlayerPrefs.GetInt("reklamSayaci");

        oyun += 1;

        PlayerPrefs.SetInt("reklamSayaci", oyun);
        Debug.Log(oyun);
        if (oyun >= 3)
        {
            PlayerPrefs.SetInt("block", 1);
            PlayerPrefs.SetInt("reklamSayaci", 0);
        }


    }

    public void RestartGame(float delay = 0f)
    {
        StartCoroutine(CRRestartGame(delay));
    }
    /// <summary>
    /// Waits the delay in scaled time, then reloads the current scene, which recreates this manager
    /// and runs Start again.
    /// </summary>
    IEnumerator CRRestartGame(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void Update()
    {
        if (playerController != null && GameState != GameState.GameOver)
        {

            // check is set on the first frame of a touch and cleared once the touch ends, so a
            // held touch adds only one row.
            if (playerController.isTouched && !check)
            {
                check = true;
                // An odd count adds a row on the left, and an even count adds one on the right.
                if (playerController.count % 2 != 0)
                {
                    CreateSpawner(Vector3.left);
                }
                else
                {
                    CreateSpawner(Vector3.right);
                }


                // From count 3 on, each new row also retires the oldest remaining row on the same
                // side. Example: count 3 adds a left row and pushes back leftSpawnerList[0]; count
                // 4 adds a right row and pushes back rightSpawnerList[0].
                if (playerController.count >= 3)
                {
                    if (playerController.count % 2 != 0)
                    {

                        var left = leftSpawnerList[leftCount];


                        if (left != null)
                        {
                            // Stops the spawner and every plane-tagged child first, so the row
                            // holds still while it slides away.
                            left.GetComponent<SpawnerController>().stopRandom = true;
                            Transform[] leftChild = left.GetComponentsInChildren<Transform>();
                            foreach (var item in leftChild)
                            {
                                if (item != null && item.tag == "Plane")
                                {
                                    item.GetComponent<PlaneController>().stopMoving = true;
                                }


                            }
                            StartCoroutine(MoveRowBack(left));
                            // The index advances only when a row is retired, so it trails the
                            // list's end.
                            leftCount++;
                        }
                    }
                    else
                    {

                        var right = rightSpawnerList[rightCount];


                        if (right != null)
                        {
                            right.GetComponent<SpawnerController>().stopRandom = true;
                            Transform[] rightChild = right.GetComponentsInChildren<Transform>();
                            foreach (var item in rightChild)
                            {
                                if (item != null && item.tag == "Plane")
                                {
                                    item.GetComponent<PlaneController>().stopMoving = true;
                                }

                            }


                            StartCoroutine(MoveRowBack(right));
                            rightCount++;
                        }
                    }
                }
            }
            if (!playerController.isTouched)
            {
                check = false;
            }
        }

    }

    /// <summary>
    /// Yields a frame after each spawner to spread the creation cost. Left rows start at z =
    /// jumpDistance and right rows at twice that, and each side steps 2 × jumpDistance, so with
    /// jumpDistance 3 the left rows sit at 3, 9, 15 and the right rows at 6, 12, 18.
    /// </summary>
    IEnumerator CRPrepareGame(int initialSpawners)
    {


        uiManager.ShowLoadingUI();



        randomLeftPosition = new Vector3(leftSpawnerX, firstPlane.transform.position.y, jumpDistance);

        for (int i = 0; i < initialSpawners; i++)
        {
            CreateSpawner(Vector3.left);
            yield return null;

        }



        randomRightPosition = new Vector3(rightSpawnerX, firstPlane.transform.position.y, (jumpDistance * 2));
        for (int i = 0; i < initialSpawners; i++)
        {
            CreateSpawner(Vector3.right);
            yield return null;

        }

        yield return new WaitForSeconds(1);
        uiManager.HideLoadingUI();
    }
    IEnumerator CRGameOver()
    {

        SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver);

        // Listeners learn of game over before the optional two-second freeze begins.
        GameState = GameState.GameOver;

        // GameCount is static, so it keeps counting across scene reloads.
        GameCount++;

        if (playerHasFallen)
        {

            freezeAllMovement = true;
            yield return new WaitForSeconds(2);
            freezeAllMovement = false;
        }


    }

    void CreateSpawner(Vector3 pos)
    {
        GameObject spawner;

        bool firstRun = false;

        // Takes the last pooled spawner, so removing it shifts no elements.
        if (freeSpawners.Count > 0)
        {
            int index = freeSpawners.Count - 1;

            spawner = freeSpawners[index];

            // Marks a reused spawner. Only these get GetStarted here; a newly instantiated one is
            // only positioned.
            firstRun = true;

            freeSpawners.RemoveAt(index);

        }
        else
        {
            spawner = Instantiate(spawnerPrefab, Vector3.zero, Quaternion.identity);
        }



        SpawnerController spawnerController = spawner.GetComponent<SpawnerController>();
        // Any direction other than Vector3.left is treated as right.
        if (pos == Vector3.left)
        {
            spawner.transform.position = randomLeftPosition;
            leftSpawnerList.Add(spawner);
            spawnerController.planeMoveDirection = Vector3.left;
            // Skipping two jump distances leaves room for the other side's row between consecutive
            // rows on this side.
            randomLeftPosition += new Vector3(0, 0, jumpDistance * 2);
        }
        else
        {
            spawner.transform.position = randomRightPosition;
            rightSpawnerList.Add(spawner);
            spawnerController.planeMoveDirection = Vector3.right;
            randomRightPosition += new Vector3(0, 0, jumpDistance * 2);
        }
        if (firstRun)
        {
            spawnerController.GetStarted();
        }
    }

    IEnumerator MoveRowBack(GameObject rowSpawner)
    {
        if (rowSpawner == null)
            yield break;

        while (true)
        {

            // Moves at 20 units per second, independent of frame rate, until z reaches disappearZ
            // (-20 by default).
            rowSpawner.transform.position += Vector3.back * 20 * Time.deltaTime;


            if (rowSpawner.transform.position.z <= disappearZ)
            {


                // Detaching leaves the row's planes in the scene where they are, so pooling or
                // destroying the spawner does not take them along.
                rowSpawner.transform.DetachChildren();


                // Contains prevents pooling the same spawner twice. With a pool limit of 0 the
                // count test fails and the spawner is destroyed.
                if (!freeSpawners.Contains(rowSpawner) && freeSpawners.Count < maxFreeSpawners)
                {
                    freeSpawners.Add(rowSpawner);
                }
                else
                {
                    Destroy(rowSpawner);
                }
                yield break;
            }
            yield return null;
        }
    }
}
