/*
 * Scatters an object's child rigidbodies when it is enabled and puts them back so a pool can reuse
 * it. OnEnable gathers every child Rigidbody, records its local pose, pushes and spins it with
 * random impulses and detaches it. It also detaches a particle effect and restarts it at ground
 * height. RestoreBodies, reached through PoolReset, reparents the parts to those recorded poses
 * and then switches the object off.
 */
using UnityEngine;
using Framework;

public class Exploder : MonoBehaviour, GameObjectPool.IPoolable
{
    [SerializeField]
    private Vector3 _explosionDirection;     // Vector of each direction the explosion will go.
    [SerializeField]
    private Vector3 _directionRandomness;    // Vector of randomness of the explosion direction.
    [SerializeField]
    private float _duration;     // Duration of the explosion.
    [SerializeField]
    private Vector3 _rotationRandomness;     // Vector of randomness of the explosion rotations.
    [SerializeField]
    [Range(0,1)]
    private float _showChance;   // Chance of show.
    [SerializeField]
    private bool _toFollowAirplaneDirection; // Active or not the Follow Airplane Direction Option.
    [SerializeField]
    private Rigidbody _planeBody;    // Airplane body.

    private Rigidbody[] _bodies;       // Child bodies.
    // Bodies' transform.
    private Vector3[] _bodiesInitialPosition;
    private Quaternion[] _bodiesInitialRotation;
    
    private GameObjectPool _pool;
    [SerializeField]
    private Transform _effectTransform;
    
    void OnEnable ()
    {
        // Parent Rigidbody.
        Rigidbody planeBody = transform.parent.rigidbody;

        _bodies = GetComponentsInChildren<Rigidbody> ();
        
        // There is one slot more than there are parts: the last entry holds the effect transform's
        // local pose and is reached with Length-1.
        _bodiesInitialPosition = new Vector3[_bodies.Length+1];
        _bodiesInitialRotation = new Quaternion[_bodies.Length+1];

        for (int ii = 0; ii < _bodies.Length; ii++)
        {
			// Save position and rotation.
			_bodiesInitialPosition[ii] = _bodies[ii].transform.localPosition;
			_bodiesInitialRotation[ii] = _bodies[ii].transform.localRotation;
			
            // In follow mode each part only takes the parent's velocity and is detached, with no
            // hiding or impulse.
            if ( _toFollowAirplaneDirection )
            {
			    _bodies[ii].velocity = planeBody.velocity;
                _bodies[ii].transform.parent = null;
            }
            else
            {
                // Chance of show.
                if (Random.value > _showChance)
				{
					// Random.value lies in [0,1], so a _showChance of 1 keeps every part and 0
					// hides nearly all; hidden parts stay parented and get no force.
					_bodies[ii].gameObject.SetActive(false);
					continue;
				}
				
			    Vector3 randomVector;
			
                // Random vector.
                randomVector = new Vector3(Random.Range(-1f, 1f),
										   Random.Range(-1f, 1f),
										   Random.Range(-1f, 1f));
											   
			    // Add forces.
			    Vector3 relativeForce = _explosionDirection + new Vector3(randomVector.x * _directionRandomness.x,
				                                                          randomVector.y * _directionRandomness.y,
				                                                          randomVector.z * _directionRandomness.z);
			    // For example, direction (0,5,0) with randomness (2,0,2) and random (0.5,-1,-0.25)
			    // gives (1,5,-0.5), which is turned from this object's local axes into world
			    // space.
			    _bodies[ii].AddForce(transform.TransformDirection(relativeForce), ForceMode.Impulse);
			
		
			    // Random vector.
			    randomVector = new Vector3(Random.Range(-1f, 1f),
										   Random.Range(-1f, 1f),
										   Random.Range(-1f, 1f));
				
			    // Add rotations.
			    _bodies[ii].AddTorque(new Vector3(randomVector.x * _rotationRandomness.x,
				                                  randomVector.y * _rotationRandomness.y,
				                                  randomVector.z * _rotationRandomness.z), ForceMode.Impulse);
				
                // Parts are detached only after their impulses, so they move apart from the parent
                // until RestoreBodies reparents them.
                _bodies[ii].transform.parent = null;
            }
        }

	    if (_effectTransform)
	    {
		    _bodiesInitialPosition[_bodiesInitialPosition.Length-1] = _effectTransform.localPosition;
		    _bodiesInitialRotation[_bodiesInitialRotation.Length-1] = _effectTransform.localRotation;
		    
		    _effectTransform.parent = null;
		    // The effect is turned -90 degrees about X and set just above height zero, keeping its
		    // horizontal place.
		    _effectTransform.eulerAngles = new Vector3(-90,0,0);
			_effectTransform.position = new Vector3(_effectTransform.position.x, 0.01f, _effectTransform.position.z);
			// Clearing and stopping before Play restarts this system and its children from
			// nothing, even if an earlier run is still showing.
			_effectTransform.GetComponent<ParticleSystem>().Clear(true);
			_effectTransform.GetComponent<ParticleSystem>().Stop(true);
			_effectTransform.GetComponent<ParticleSystem>().Play(true);
	    }
    }
    
    public void RestoreBodies ()
    {
        // Nothing has been recorded if OnEnable never ran.
        if (_bodies == null)
            return;
        
        for (int ii = 0; ii < _bodies.Length; ii++)
        {
			Rigidbody body = _bodies[ii];
            body.velocity = Vector3.zero;
            body.transform.parent = transform;
			// These poses were stored at the same index in OnEnable.
			body.transform.localPosition = _bodiesInitialPosition[ii];
			body.transform.localRotation = _bodiesInitialRotation[ii];
			body.gameObject.SetActive(true);
        }

	    if (_effectTransform)
	    {
		    _effectTransform.parent = transform;
		    _effectTransform.localPosition = _bodiesInitialPosition[_bodiesInitialPosition.Length-1];
		    _effectTransform.localRotation = _bodiesInitialRotation[_bodiesInitialRotation.Length-1];
	    }
	    
        // Switching off readies the object for its next enable, which scatters the parts again.
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// This falls back to the default manager when no pool has been set.
    /// </summary>
    private IUnityObjectManager ObjectManager { get { return _pool ?? UnityObjectManager.Default; } }
    
    #region IPoolable
    
    /// <summary>
    /// Resets the exploder state.
    /// </summary>
    /// <param name="original">Original GameObject.</param>
    public void PoolReset(GameObject original)
    {
        if (_bodies == null)
            return;
        
        // Calls scheduled with Invoke on this component are cancelled before the parts are put
        // back.
        CancelInvoke();
        RestoreBodies();
    }
    
    /// <summary>
    /// Sets the pool manager.
    /// </summary>
    /// <value>The pool.</value>
    public GameObjectPool Pool { set { _pool = value; } }
    
    #endregion
}
