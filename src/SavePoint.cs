/*
 * Lets the player save while standing in this trigger. Pressing A with the accessibility menu
 * closed plays the save sound, stops any spoken instructions and asks GameManager to save.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
    public bool canSave;
    [SerializeField] private AudioClip saveSound;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (canSave && Input.GetButtonDown("A") & !GameManager.instance.isAccMenuOpen)
        {
            AudioManager.instance.PlayAccSound(saveSound);

            if (PlayerController.instance.instructionCoroutine != null)
            {
                PlayerController.instance.StopCoroutine(PlayerController.instance.instructionCoroutine);
            }

            GameManager.instance.SaveData();

        }
    }

    /// <summary>
    /// canSave turns on only when an object tagged Player enters and turns off when it leaves,
    /// which gates the save input.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            canSave = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canSave = false;
        }
    }
}
