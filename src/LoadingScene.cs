/*
 * Counts waitToLoad down each frame and, once it reaches zero, loads the scene saved under
 * Current_Scene, then reloads game and quest data with teleporting flagged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public float waitToLoad;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Zero or less stops the countdown, so the load runs just once.
        if (waitToLoad > 0)
        {
            waitToLoad -= Time.deltaTime;
            if (waitToLoad <= 0)
            {
                GameManager.instance.isTeleporting = true;
                SceneManager.LoadScene(PlayerPrefs.GetString("Current_Scene"));
                GameManager.instance.LoadData();
                QuestManager.instance.LoadQuestData();
            }
        }
    }
}
