using UnityEngine;

/// <summary>
/// Shows objectToActivate while questToCheck's state equals activeIfComplete, on Start and on every
/// refresh from QuestManager.
/// </summary>
public class QuestObjectActivator : MonoBehaviour
{
    public GameObject objectToActivate;
    public string questToCheck;
    public bool activeIfComplete = true;

    void Start()
    {
        CheckCompletion();
    }

    public void CheckCompletion()
    {
        objectToActivate.SetActive(QuestManager.instance.CheckIfComplete(questToCheck) == activeIfComplete);
    }
}
