/*
 * Counts entries by objects tagged Player into this trigger and writes the count to the Animator's
 * Interaction integer on the first and second entries.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
    private int _interactions;
    private Animator _animator;

    private void Start()
    {
        _animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _interactions++;
            
            // From the third entry on, the counter keeps rising but no case matches, so
            // Interaction stays at 2.
            switch (_interactions)
            {
                case 1:
                    _animator.SetInteger("Interaction", _interactions);
                    break;
                case 2:
                    _animator.SetInteger("Interaction", _interactions);
                    break;
            }
        }
    }
}
