/*
 * While the Camel's "Attack Head" animation plays, this body switches to physics and is pushed
 * along its forward axis; touching a "Terrain"-tagged object detaches it from its parent and
 * freezes it as kinematic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class deathdrag : MonoBehaviour
{
    public GameObject Camel;
    public Transform m;
    private Rigidbody rd;
    // Start is called before the first frame update
    void Start()
    {
        rd = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Camel.GetComponent<Animation>().IsPlaying("Attack Head"))
        {
            transform.GetComponent<Rigidbody>().isKinematic = false;
            // Started on every frame the animation plays, so the push of 50 repeats each frame;
            // the three-second wait afterward triggers nothing further.
            StartCoroutine(Wait());
        }
    }
    IEnumerator Wait()
    {
        rd.AddForce(this.transform.forward * 50);
        yield return new WaitForSeconds(3f);
    }
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Terrain")
        {
            transform.parent = null;
            transform.GetComponent<Rigidbody>().isKinematic = true;
        }
        
    }
}
