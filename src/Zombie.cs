/*
 * Controls one zombie. Start picks one of four Spine skins at random. The first collision with an
 * object tagged "blade", "dart" or "menusaw" plays the "die 2" animation at double speed, swaps
 * the polygon collider for the first box collider, shows blood and plays a death sound chosen by
 * skin. A "menusaw" kill also loads MapScene half a second later. While the zombie is inside a
 * trigger tagged "movingpad", it becomes kinematic and is parented to that object so it rides
 * along.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.SceneManagement;

public class Zombie : MonoBehaviour
{
    public GameObject zombieDie;
    public GameObject blood;

    /// <summary>
    /// This class only ever sets the flag to true, so each zombie reacts to the first tagged hit
    /// only.
    /// </summary>
    public bool isDead;
    int randomZombieSkin;

    SkeletonAnimation animation;
    void Start()
    {
        isDead = false;
        // The value is 0 to 3, since the integer overload excludes the maximum. It also picks the
        // death sound in playDeadSound.
        randomZombieSkin = Random.Range(0, 4);
        animation = GetComponent<SkeletonAnimation>();
        switch (randomZombieSkin)
        {
            case 0:
                animation.skeleton.SetSkin("da xam");
                break;
            case 1:
                animation.skeleton.SetSkin("da xanh");
                break;
            case 2:
                animation.skeleton.SetSkin("toc do");
                break;
            case 3:
                animation.skeleton.SetSkin("toc vang");
                break;
        }
        animation.skeleton.SetSlotsToSetupPose();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "blade")
        {
            if (!isDead)
            {
                isDead = true;
                gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "die 2", false);
                gameObject.GetComponent<SkeletonAnimation>().timeScale = 2;
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                // Requires at least one BoxCollider2D. Only the first one is enabled, taking over
                // from the disabled polygon shape.
                gameObject.GetComponents<BoxCollider2D>()[0].enabled = true;
                blood.SetActive(true);
                playDeadSound();
            }
        }
        else if (coll.gameObject.tag == "dart")
        {
            if (!isDead)
            {
                isDead = true;
                gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "die 2", false);
                gameObject.GetComponent<SkeletonAnimation>().timeScale = 2;
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponents<BoxCollider2D>()[0].enabled = true;
                blood.SetActive(true);
                playDeadSound();
            }
        }
        else if(coll.gameObject.tag == "menusaw")
        {
            if (!isDead)
            {
                isDead = true;
                gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "die 2", false);
                gameObject.GetComponent<SkeletonAnimation>().timeScale = 2;
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponents<BoxCollider2D>()[0].enabled = true;
                blood.SetActive(true);
                // Invoke finds the method by name, so renaming playGame would silently stop the
                // scene change.
                Invoke("playGame", 0.5f);
                playDeadSound();
            }
        }
    }

    void playDeadSound()
    {
        // Skins 0 and 1 use the first AudioSource and skins 2 and 3 use the second, so the object
        // needs at least two.
        switch (randomZombieSkin)
        {
            case 0:
                GetComponents<AudioSource>()[0].Play();
                break;
            case 1:
                GetComponents<AudioSource>()[0].Play();
                break;
            case 2:
                GetComponents<AudioSource>()[1].Play();
                break;
            case 3:
                GetComponents<AudioSource>()[1].Play();
                break;
        }
    }

    /// <summary>
    /// Runs every physics step while the objects overlap. Setting isKinematic stops gravity from
    /// moving the body, and parenting makes it follow the pad's transform as the pad moves.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "movingpad")
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
            transform.parent = other.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void playGame()
    {
        SceneManager.LoadScene("MapScene");
    }
}
