using UnityEngine;

public class animspeed : MonoBehaviour
{
    public Animation anim;

    // Start is called before the first frame update
    void Start()
    {
        // This state must exist on anim, and 0.5 plays it at half rate.
        anim["rollercoaster@turn"].speed = 0.5f;
    }
}
