/*
 * A single flame piece carrying a damage Power, which DamageDetection reads when it touches a
 * target. It takes a random z rotation on start and destroys itself when it leaves every camera's
 * view or when OnAnimEnd is called.
 */
using UnityEngine;

public class FlamePartScript : MonoBehaviour
{
    private Transform _trns;
    
    //PROPERTIES----------------------
    public float Power { get; private set; }
    //--------------------------------

    //SERIALIZE FIELDS----------------
    [SerializeField]
    private float _showPower;
    //--------------------------------

    //AWAKE---------------------------
    private void Awake()
    {
        _trns = transform;
        // Power copies the inspector value once and is read-only to other scripts.
        Power = _showPower;
    }
    //--------------------------------

    //START---------------------------
    private void Start()
    {
        RandomizeRotation();
    }
    //--------------------------------

    //RANDOMIZE ROTATION--------------
    private void RandomizeRotation()
    {
        Vector3 rotation = _trns.eulerAngles;
        rotation.z = Random.Range(0f, 360f);
        _trns.eulerAngles = rotation;
    }
    //--------------------------------

    //BECAME INVISIBLE----------------
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
    //--------------------------------


    //FUNCTION EVENTS-----------------
    public void OnAnimEnd()
    {
        Destroy(gameObject);
    }
    //--------------------------------
}
