/*
 * Keeps the camera centred on a target, first the object tagged RaidBoss, shifted up by
 * _verticalOffset and eased by SmoothDamp. AssignNewTarget lets other code switch the target.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour
{
    [SerializeField]
    private float _verticalOffset;

    Transform target;
    [SerializeField]
    float dampTime = 0.15f;
    Vector3 velocity = Vector3.zero;

    private void Awake()
    {
        target = GameObject.FindGameObjectWithTag("RaidBoss").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Define a target position centred on the target transform, shifted vertically
        if (target)
        {
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(target.position);
            // The gap between the target and the world point at the screen centre at the target's
            // depth, which is how far the camera must move to centre it.
            Vector3 offset = target.position - Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPoint.z));
            Vector3 targetPosition = transform.position + offset;
            targetPosition.y += _verticalOffset;
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity,
                dampTime);
        }
    }

    public static void AssignNewTarget(GameObject gameObj)
    {
        CameraFollowScript scriptToChange =
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollowScript>();
        scriptToChange.target = gameObj.transform;
    }
}
