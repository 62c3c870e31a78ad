/*
 * Keeps the camera at a fixed offset from the player, with its angle set once in Start; LateUpdate
 * follows after the player has moved that frame.
 */
using Unity.VisualScripting;
using UnityEngine;

public class isometricCamera : MonoBehaviour
{
    [SerializeField]private Vector3 offset=new Vector3(0f,10f,-10f);
    [SerializeField]private Vector3 rotation=new Vector3(45f,45f,0f);
    [SerializeField]private Transform playerTransform;

    void Start()
    {
        transform.position = playerTransform.position +offset;
        transform.rotation=Quaternion.Euler(rotation);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.position=playerTransform.position+offset;
    }
}
