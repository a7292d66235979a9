using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Represents a public class which handles the player's movement as well as his ability to perform time rewind.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour
{
    [SerializeField] private float _speed;
    [SerializeField] private float _jumpForce;

    [SerializeField] private float _rewindSpeed = 2.0f;
    [SerializeField] private float _rewindLerp = 2.0f;
    [SerializeField] private Material _rewindMaterial;
    
    /// <summary>
    /// Represents a state variable which sets to <b>true</b> whether the player is rewinding.
    /// </summary>
    private bool _isRewinding;
    
    /// <summary>
    /// Represents the player's horizontal velocity.
    /// </summary>
    private Vector3 _velocity;

    /// <summary>
    /// Represents a data structure which stores the visited positions in chronological order.
    /// </summary>
    private Queue<Vector3> _rewindQueue;

    private Rigidbody _rigidbody;
    private Material _defaultMat;
    private bool _canJump;

    private void Awake()
    {
        // Time.timeScale is global and outlives scene loads, so it is reset here in case a rewind
        // left it raised.
        Time.timeScale = 1;
        
        _defaultMat = GetComponent<MeshRenderer>().material;
        _rewindQueue = new Queue<Vector3>();
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        HandleInput();
    }

    private void FixedUpdate()
    {
        // Only the horizontal part is overwritten, so gravity and jump velocity from physics are
        // kept.
        Vector3 velocity = _rigidbody.velocity;
        velocity.x = _velocity.x;
        _rigidbody.velocity = velocity;

        if (_isRewinding)
        {
            if (_rewindQueue.Count > 0)
            {
                // Vector3.Lerp clamps t to [0,1], so the default 2.0 moves straight onto the
                // dequeued point; one recorded point is used per physics step.
                transform.position = Vector3.Lerp(transform.position, _rewindQueue.Dequeue(), _rewindLerp);
            }
        }
        else
        {
            _rewindQueue.Enqueue(transform.position);
        }
    }

    /// <summary>
    /// Checks for player input.
    /// </summary>
    private void HandleInput()
    {
        if (Input.GetButtonUp("Rewind"))
        {
            StopRewind();
        }
        else if (Input.GetButtonDown("Rewind"))
        {
            Rewind();
        }

        if (_isRewinding) return;
        
        if (Input.GetButtonDown("Jump"))
        {
            Jump();
        }
        
        // With keys the raw axis is -1, 0 or 1, giving a velocity of exactly -_speed, 0 or
        // +_speed.
        _velocity = Input.GetAxisRaw("Horizontal") * _speed * Vector3.right;
    }

    /// <summary>
    /// Calls the methods pertaining to the time rewind ability.
    /// </summary>
    private void Rewind()
    {
        // At 2.0, physics steps run twice as often per real second, so the recorded path replays
        // at double speed.
        Time.timeScale = _rewindSpeed;
        GetComponent<MeshRenderer>().material = _rewindMaterial;
        _rigidbody.isKinematic = true;
        // Reversing puts the newest position first, so dequeuing walks back in time.
        _rewindQueue = new Queue<Vector3>(_rewindQueue.Reverse());
        _isRewinding = true;
    }

    /// <summary>
    /// Reverts the effects set by the time rewind ability.
    /// </summary>
    private void StopRewind()
    {
        Time.timeScale = 1.0f;
        GetComponent<MeshRenderer>().material = _defaultMat;
        _rigidbody.isKinematic = false;
        // Reversing back restores oldest-first order, so new positions are appended after the
        // surviving older ones.
        _rewindQueue = new Queue<Vector3>(_rewindQueue.Reverse());
        _isRewinding = false;
    }

    private void Jump()
    {
        // _canJump starts false, so no jump works until the first entry into a Ground-tagged
        // trigger.
        if (!_canJump) return;
        
        _canJump = false;
        Vector3 velocity = _rigidbody.velocity;
        velocity.y = _jumpForce;
        _rigidbody.velocity = velocity;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ground"))
        {
            _canJump = true;
        }
    }
}
