using UnityEngine;

/// <summary>
/// Only holds an ID. The Unity callbacks are empty.
/// </summary>
public class CharInfoButton : MonoBehaviour
{
    public int ID;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
