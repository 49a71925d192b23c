/*
 * Each frame places one of two arm objects at a fixed distance from the body, toward the mouse
 * cursor, and turns it to face that way. UseSword chooses which arm moves, and the other keeps its
 * last placement.
 */
using SyneDor.Character;
using UnityEngine;

public class ArmFollowScript : MonoBehaviour
{
    [SerializeField]
    private float _armDistance;
    [SerializeField]
    private float _verticalOffset;
    [SerializeField]
    private GameObject _swordArm;
    [SerializeField]
    private GameObject _offArm;

    private Rigidbody2D _rBody;
    private bool _usingSword = true;

    private void Awake()
    {
        _rBody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        Vector2 charPosition = _rBody.position;
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 offsetVec = (mousePosition - charPosition);
        // Scaling happens before _verticalOffset is added, so the offset shifts the arm without
        // changing its angle; with the cursor exactly on the body the arm sits at (0,
        // _verticalOffset).
        offsetVec = offsetVec.normalized * _armDistance;
        Vector2 newPosition = new Vector2(offsetVec.x, offsetVec.y + _verticalOffset);
        float angle = Mathf.Atan2(offsetVec.y, offsetVec.x) * Mathf.Rad2Deg;

        if (_usingSword)
        {
            _swordArm.transform.localPosition = newPosition;
            // A cursor straight to the right gives angle 0 and a rotation of 90 degrees about z.
            _swordArm.transform.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);
        }
        else
        {
            _offArm.transform.localPosition = newPosition;
            _offArm.transform.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);
        }
    }

    public bool UseSword
    {
        get { return _usingSword; }
        set { _usingSword = value; }
    }
}
