/*
 * Reacts to the player touching this object: it plays a sound, adds Score to the shared level
 * score in GameControll, and frees the Rigidbody from kinematic mode. It also sets draganimal,
 * which Update turns into a coroutine that launches the object along the player's facing and shows
 * a particle effect for 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RigidActive : MonoBehaviour
{
    public Rigidbody rd;

    public Transform Point_1;

    public GameObject Particle_Generate;

    public bool draganimal = false;

    public int Score;

    public AudioClip Sound_Play;

    AudioSource audioSource;

    GameObject Player;

    void Start()
    {
        // Replaces any Rigidbody assigned in the inspector with this object's own.
        rd = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (draganimal == true)
        {
            StartCoroutine(Wait_drag());
        }
    }

    IEnumerator Wait_drag()
    {
        // Clearing the flag at once lets Update start one drag for each entry.
        draganimal = false;
        // Only the player's horizontal facing is used, with a fixed upward 0.5; facing +z gives a
        // force of (0, 75, 150).
        rd.AddForce(new Vector3(Player.transform.forward.x, 0.5f, Player.transform.forward.z) * 150f);
        transform.Rotate(30f, 0f, 40f);
        GameObject Particle;
        Particle = Instantiate(Particle_Generate, Point_1.position, Point_1.rotation);
        yield return new WaitForSeconds(1.5f);
        Destroy(Particle);
        draganimal = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            AudioSource.PlayClipAtPoint(Sound_Play, transform.position);
            GameControll.LevelScoreOnCollision = GameControll.LevelScoreOnCollision + Score;
            draganimal = true;
            // The Rigidbody must be non-kinematic before the coroutine runs, or the AddForce call
            // would not move it.
            transform.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
