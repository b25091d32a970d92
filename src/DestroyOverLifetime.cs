using UnityEngine;

public class DestroyOverLifetime : MonoBehaviour
{
    public float lifetime;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A delayed Destroy removes the object lifetime seconds after the call.
        Destroy(this.gameObject, lifetime);
    }
}
