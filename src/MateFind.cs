using UnityEngine;

public class MateFind : MonoBehaviour
{
    public Transform Camel;
    public float dist;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Camel must be assigned, or this throws every frame.
        dist = Vector3.Distance(this.transform.position,Camel.position);
        // Strictly under 15; at exactly 15 units the animal rests.
        if (dist < 15)
        {
            gameObject.GetComponent<Animation>().Play("Fight Idle");
        }
        else
        {
            gameObject.GetComponent<Animation>().Play("Rest Lying");
        }
    }
}
