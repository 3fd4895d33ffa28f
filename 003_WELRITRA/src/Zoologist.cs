/*
 * Removes the rescue setup once the saved game marks the zoologist rescued. Otherwise it waves,
 * except while the player stands inside its trigger.
 */
using UnityEngine ;

public class Zoologist : MonoBehaviour
{
    public GameObject rootObjToDestroyWhenRescued;
    private Animator _animator;
    // Start is called before the first frame update
    void Start ()
    {
        _animator = GetComponent<Animator>();
        // Destroy is deferred to the end of the frame, so the waving call below still runs for a
        // rescued zoologist.
        if(Game.current.zoologistRescued)
        {
            AcquireZoologist();
        }
        
        _animator.SetBool("isWaving", true);
    }

    public void AcquireZoologist()
    {
        Game.current.zoologistRescued = true;
        Destroy(rootObjToDestroyWhenRescued);
    }

    void OnTriggerEnter ( Collider other )
    {
        if ( other.CompareTag("Player") )
        {
            _animator.SetBool("isWaving",false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _animator.SetBool("isWaving", true);
        }
    }
}
