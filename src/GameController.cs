/*
 * A scene-wide singleton that runs an endless column of obstacle platforms, switches UI panels and
 * handles game over and restart. Start spawns the platforms bottom to top into inGameObstacle.
 * Each swapObstacle call moves the bottom platform above the top one, resets its Spin and shows
 * one random child obstacle. CommitGameOver reports the score and shows the game-over panel one
 * second later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{

    public Transform firstObstacleTransform;

    public int numberOfObstacleToInstantiateAtBegining;

    private GameObject lastObstacle;
    /// <summary>
    /// A scratch list that setChildOstaclesState clears and refills on each call, so it only holds
    /// the children of the platform processed last.
    /// </summary>
    private List<GameObject> childObstaclesArray = new List<GameObject>();
    public float distanceBetweenObstacles;
    public GameObject obstacleParent;

    public GameObject baseObject;
    public GameObject obstaclePrefab;
    //--- ui panels ---

    public List<GameObject> uiPanels;


    public List<Color> colorArray;
    /// <summary>
    /// Starts at 0 and nextColor increments before reading, so the first call returns index 1.
    /// </summary>
    private int colorId;


    public Text diamondsForGameOver;
    public Text currentScoreForGameOver;
    public Text highScoreForGameover;

    /// <summary>
    /// The platforms in order from bottom (index 0) to top; dropThePlatformDown always recycles
    /// index 0 and appends it at the end.
    /// </summary>
    List<GameObject> inGameObstacle = new List<GameObject>();
    /// <summary>
    /// When false, platforms placed or recycled afterwards get every child obstacle hidden.
    /// </summary>
    public bool showChildObstacle = true;

    //--- states -------------------------

    public string state = GameStates.waitingToStart.ToString();

    //------------------------------------

    public static GameController instance = null;

    public void setGameOverLabels() {

        diamondsForGameOver.text = "" + ScoreManager.instance.getRemainingDiamonds();
        currentScoreForGameOver.text = "" + ScoreManager.instance.score;
        highScoreForGameover.text = "" + ScoreManager.instance.getHighScore();

    }

    void Awake()
    {

        Application.targetFrameRate = 60;
        // The first instance to wake is kept; any later one destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this )
        {
            Destroy(gameObject);
        }
    }

    public Color nextColor()
    {
        // Wraps around the list: with three colors, successive calls return indexes 1, 2, 0, 1.
        colorId++;

        if (colorId >= colorArray.Count)
        {
            colorId = 0;
        }

        return colorArray[colorId];

    }

    public void showPanel(string panelName)
    {

        // A name that matches none of the four cases falls back to index 0, so uiPanels must hold
        // the panels in the order waiting, in-game, one-more-chance, game over.
        int indexToShow = 0;

      
        if (panelName == UIPanelsName.waitingToStartPanel.ToString())
        {
            indexToShow = 0;
        }

        if (panelName == UIPanelsName.ingamePanel.ToString())
        {
            indexToShow = 1;
        }
        if (panelName == UIPanelsName.oneMoreChancepanel.ToString())
        {
            indexToShow = 2;
        }
        if (panelName == UIPanelsName.gameoverPanel.ToString())
        {
            indexToShow = 3;
        }

        // Activates the chosen panel and hides the others; an index past the end of the list hides
        // them all.
        for (int i = 0; i < uiPanels.Count; i++)
        {
            if (i == indexToShow)
            {
                uiPanels[i].SetActive(true);
            }
            else
            {
                uiPanels[i].SetActive(false);
            }

        }
    }
    //------------------------------------
    // Use this for initialization
    void Start()
    {
        state = GameStates.waitingToStart.ToString();
        showPanel(UIPanelsName.waitingToStartPanel.ToString());
        placeObstacleOnStart();


    }

    private void placeObstacleOnStart()
    {
        for (int i = 0; i < numberOfObstacleToInstantiateAtBegining; i++)
        {
            // The start spacing is fixed at 1.11 units (i=0 gives y=1.11, i=2 gives y=3.33), while
            // recycling uses distanceBetweenObstacles.
            Vector3 pos = new Vector3(0, (i + 1) * 1.11f, 0);
            GameObject inGameObstacleObject = Instantiate(obstaclePrefab, pos, Quaternion.identity);

            inGameObstacleObject.transform.parent = obstacleParent.transform;
            inGameObstacle.Add(inGameObstacleObject);
            setChildOstaclesState(inGameObstacleObject);
        }
    }

    public void swapObstacle()
    {
        dropThePlatformDown();

    }

    
    /// <summary>
    /// Expects at least one platform in inGameObstacle; an empty list throws on the first index.
    /// </summary>
    void dropThePlatformDown()
    {
        //get the first object from the inGameObstacle array
        GameObject firstObsatacle = inGameObstacle[0];

        //get the last object from the inGameObstacle array
        GameObject lastObsatacle = inGameObstacle[inGameObstacle.Count - 1];

        // Keeps the top platform's x and z and adds the spacing to y: a top at y=5.55 with a
        // spacing of 1.11 puts the recycled platform at 6.66.
        Vector3 newPosition = new Vector3(lastObsatacle.transform.position.x,
            lastObsatacle.transform.position.y + distanceBetweenObstacles, lastObsatacle.transform.position.z);

        firstObsatacle.transform.position = newPosition;

        resetPlatform(firstObsatacle);
        // Turning the object off and on again runs OnDisable and OnEnable on its components and
        // children, which resets their per-platform state.
        firstObsatacle.SetActive(false);

        firstObsatacle.SetActive(true);
        // Appending before removing index 0 rotates the list, so the moved platform becomes the
        // new top.
        inGameObstacle.Add(firstObsatacle);
        inGameObstacle.RemoveAt(0);

    }

    void resetPlatform(GameObject platformToReset)
    {
        // Expects a Spin component on the platform's root object.
        platformToReset.transform.GetComponent<Spin>().resetPlatform();
        setChildOstaclesState(platformToReset);
    }

    private void setChildOstaclesState(GameObject go)
    {
        if (childObstaclesArray.Count > 0)
        {
            childObstaclesArray.Clear();
        }

        //get the child gameObject into child array
        foreach (Transform child in go.transform)
        {
            // Looping over a Transform visits only direct children, so deeper obstacles are never
            // toggled.
            if (child.tag == "childObstacles")
            {
                childObstaclesArray.Add(child.gameObject);
            }
        }

        //get a random number
        int random_Number = Random.Range(0, childObstaclesArray.Count);

        for (int i = 0; i < childObstaclesArray.Count; i++)
        {
            if (showChildObstacle)
            {
                if (i == random_Number)
                {
                    childObstaclesArray[i].SetActive(true);
                }
                else
                {
                    childObstaclesArray[i].SetActive(false);
                }

            }
            else
            {
                childObstaclesArray[i].SetActive(false);
            }

        }
    }

    bool checkIFArrayListIsNotEmpty(GameObject[] arrayList)
    {
        if (arrayList.Length > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    void LateUpdate() {
    }

    public void loadShopScene()
    {
        SceneManager.LoadScene("ShopScene");
    }

    //---button methods -----------
    public void RestartGame()
    {
        // The counter is read before the increment. The first restart reads 0, and the 21st reads
        // 20 and loads the rate-us scene. After that it only grows, so that scene shows once.
        int show = PlayerPrefs.GetInt("shouldShowRateUs", 0);
        if (show == 20)
        {
            SceneManager.LoadScene("RateUsScene");

        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        show++;
        PlayerPrefs.SetInt("shouldShowRateUs", show);


    }

    public void CommitGameOver()
    {
        // Invoke runs on scaled time, so setting timeScale back to 1 keeps the panel delay at one
        // real second.
        Time.timeScale = 1;
      
        Invoke("delayedGameoverPanel", 1f);
        ScoreManager.instance.reportScoreToLeaderboard();
        state = GameStates.gameOver.ToString();
    }

    void delayedGameoverPanel()
    {
        // The interstitial is requested before the game-over panel and its labels are set.
        AdsManager.instance.showInterstitialWithoutDelay();
        
        showPanel(UIPanelsName.gameoverPanel.ToString());
        setGameOverLabels();
    }
}
