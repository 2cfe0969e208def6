/*
 * Draws and applies a damaging beam. SetLength stretches the line renderer and box collider along
 * local forward, and LateUpdate scrolls and tiles the texture. Any State_Controller inside the
 * collider is hit on each physics step, with Charlie_SC as sender. damage must be assigned by the
 * caller before the beam touches anything.
 */
using UnityEngine;
using Drakkar;

public class EnergyBeamHandler : MonoBehaviour
{
    public float Speed = 15;
    public float UVStretch = 3;
    public GameObject flare;

    internal Damage damage;
    internal Transform flareTransform;
    private Renderer flareRenderer;
    internal LineRenderer _lineRenderer;
    private BoxCollider coll;
    private GameObject _gameObject;
    internal Transform _transform;
    private Vector2 frame;
    private Vector2 scale;
    private float currTime;
    private float length;
    private Vector3 v3;

    void Awake()
    {
        _gameObject = gameObject;
        _transform = transform;
        flareRenderer = flare.renderer;
        flareTransform = flare.transform;
        coll = GetComponent<BoxCollider>();
        scale = Vector2.one;
        // The quarter height matches the 0.25 offset steps in LateUpdate.
        scale.y = 0.25f;

        _lineRenderer = GetComponent<LineRenderer>();
    }

    void LateUpdate()
    {
        flareRenderer.enabled = Player.SaveGame.HighQuality;

        // Speed acts as an interval in seconds here. Each time it elapses, the y offset steps by a
        // quarter and wraps, cycling through 0, 0.25, 0.5 and 0.75.
        if (currTime >= Speed)
        {

            currTime = 0f;

            frame.y += 0.25f;

            frame.y %= 1;
        }

        currTime += Time.deltaTime;

        _lineRenderer.renderer.material.SetTextureOffset("_MainTex", frame);

        // Tiles the texture along the beam: a length of 12 with UVStretch 3 repeats it 4 times.
        scale.x = length / UVStretch;
        _lineRenderer.renderer.material.SetTextureScale("_MainTex", scale);
    }

    public void SetLength(float len)
    {
        _lineRenderer.SetPosition(1, Vector3.forward * len);

        length = len;

        v3 = coll.center;
        // The collider is centred halfway along the beam and is 0.5 longer than it, so for len 10
        // the center z is 5 and the size z is 10.5.
        v3.z = len * 0.5f;
        coll.center = v3;

        v3 = coll.size;
        v3.z = len + 0.5f;
        coll.size = v3;
    }

    public void ShutDown()
    {
        _gameObject.SetActive(false);
    }

    void OnTriggerStay(Collider coll)
    {
        State_Controller sc = coll.GetComponent<State_Controller>();
        if (sc) damage.SendHit(sc, Charlie_SC.instance, _transform);
    }
}
