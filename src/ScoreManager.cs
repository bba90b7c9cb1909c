/*
 * Tracks score, how many dogs, greenhouses and factories there are, and the losing conditions.
 * Game over happens at five damaged ships, three dead dogs or a direct hit on the player. It
 * freezes time and shows the game over screen. The three counts also drive balance bars scaled
 * against the largest count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreManager : MonoBehaviour
{

    public Text dogCountText;
    public Image dogBar, foodBar, factoryBar;

    public Text scoreText;
    public Text scoreTextEnhancer;
    public Animator animator;

    public int score;
    public AudioClip happyDogClip;

    public GameObject GameOverScreen;
    public Text gameOverReasonText;

    public List<GameObject> deathCountList = new List<GameObject>();

    public int deaths;
    public int damagedShips;


    public void DamageShip()
    {
        damagedShips++;

        if(damagedShips >= 5)
        {
            GameOver("You must not damage the property of the people");
        }
    }

    public void GameOver(string causeOfDeath)
    {
        gameOverReasonText.text = causeOfDeath;
        // A time scale of zero stops Update timers and physics that use scaled time, freezing the
        // game behind the screen.
        Time.timeScale = 0;
        GameOverScreen.SetActive(true);
    }

    public void PlayAgainButton()
    {
        SceneManager.LoadScene(1);
        // Resets the time scale that GameOver set to zero, otherwise the reloaded scene would
        // start frozen.
        Time.timeScale = 1;
    }

    public void MainMenuButton()
    {
        SceneManager.LoadScene(0);
        Time.timeScale = 1;
    }

    public void AddScore(int ScoreToAdd)
    {
        score += ScoreToAdd;

        scoreText.text = score.ToString();
        scoreTextEnhancer.text = score.ToString();

        animator.SetTrigger("Score");

        FindObjectOfType<SoundManager>().PlaySoundWithRandomVariation(happyDogClip, 0.4f, 0.5f);
    }

    /// <summary>
    /// Each bar is its count divided by the largest of the three. For example, dogs 2, food 4 and
    /// factories 1 give bars of 0.5, 1 and 0.25. A spread of 10 or more between the highest and
    /// lowest count only writes a log message.
    /// </summary>
    void CalculateBars()
    {
        int lowestNumber = int.MaxValue;
        int highestNumber = 0;

        if (dogCount < lowestNumber)
        {
            lowestNumber = dogCount;
        }
        if (foodCount < lowestNumber)
        {
            lowestNumber = foodCount;
        }
        if (factoryCount < lowestNumber)
        {
            lowestNumber = factoryCount;
        }

        if (dogCount > highestNumber)
        {
            highestNumber = dogCount;
        }
        if (foodCount > highestNumber)
        {
            highestNumber = foodCount;
        }
        if (factoryCount > highestNumber)
        {
            highestNumber = factoryCount;
        }
        if (highestNumber - lowestNumber >= 10)
        {
            Debug.Log("You Lose");
        }

        dogBar.fillAmount = (highestNumber - (highestNumber - (float)dogCount)) / highestNumber;
        foodBar.fillAmount = (highestNumber - (highestNumber - (float)foodCount)) / highestNumber;
        factoryBar.fillAmount = (highestNumber - (highestNumber - (float)factoryCount)) / highestNumber;

    }

    void FixedUpdate()
    {
    }

    public void AddFactory(int factoryAmount)
    {
        factoryCount += factoryAmount;
        CalculateBars();
    }

    public void AddGreenhouse(int FoodAmount)
    {
        foodCount += FoodAmount;
        CalculateBars();
    }

    public void AddDog()
    {
        dogCount++;
        CalculateBars();
    }

    public void RemoveDog()
    {
        dogCount--;
        CalculateBars();
        // The death count is used as the index before it is increased, so the first death shows
        // entry 0; deathCountList needs at least three entries.
        deathCountList[deaths].SetActive(true);
        deaths++;
        if(deaths >= 3)
        {
            GameOver("You let too many fellow puppies die!");
        }
    }

    /// <summary>
    /// All counts start at 1.
    /// </summary>
    public int dogCount = 1;
    public int foodCount = 1;
    public int factoryCount = 1;

    public List<GameObject> explodePrefabList = new List<GameObject>();
    void Start()
    {
        scoreText.text = "0";
        scoreTextEnhancer.text = "0";
    }

    // Update is called once per frame
    void Update()
    {

    }
}
