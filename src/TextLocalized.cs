/*
 * On Start, fills myText with LocalizationManager's string for myID in myFile.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalized : MonoBehaviour
{
    [SerializeField] public Text myText;
    [SerializeField] private LocalizationFilesCode myFile;
    [SerializeField] private int myID;
    // Start is called before the first frame update
    void Start()
    {
        SetMyText();
    }

    private void SetMyText()
    {
        myText.text = LocalizationManager.instance.GetLocalizedText(myFile, myID);
    }
}
