/*
 * Moves this object in one of four camera-relative directions. Each Update snaps the
 * Horizontal/Vertical stick input to the nearest of four world axes, turns that axis by the cached
 * main camera's rotation, flattens it onto the ground plane and steps the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CnControls;

namespace CustomJoystick
{
public class FourWayController : MonoBehaviour
{
    private Transform           _mainCameraTransform;

    private Vector3[]           directionalVectors =
        {Vector3.forward, Vector3.back, Vector3.right, Vector3.left};

    private void                Awake()
    {
        _mainCameraTransform = Camera.main.transform;
    }

    private void                Update()
    {
        Vector3                 newMoveVector;

        newMoveVector = new Vector3(CnInputManager.GetAxis("Horizontal"), 0.0f, CnInputManager.GetAxis("Vertical"));
        // Dead zone: a squared length under 0.00001 (a length of about 0.003) leaves the object
        // where it is.
        if (newMoveVector.sqrMagnitude < 0.00001f)
            return;
        Vector3                 perfectAxisVector = directionalVectors[0];
        float                   perfectAxisDot = Vector3.Dot(newMoveVector, perfectAxisVector);
        // Strict > keeps the earlier axis on a tie. For input (1, 0, 1), forward and right both
        // score 1, so forward wins.
        for (int index = 1; index < directionalVectors.Length; index++)
        {
            float               substitutionAxisDot = Vector3.Dot(newMoveVector, directionalVectors[index]);
            if (substitutionAxisDot > perfectAxisDot)
            {
                perfectAxisVector = directionalVectors[index];
                perfectAxisDot = substitutionAxisDot;
            }
        }
        // The chosen axis goes through the camera's rotation, so the move is camera-relative.
        Vector3                 resultingMoveVector = _mainCameraTransform.TransformDirection(perfectAxisVector);
        // Dropping y removes the camera's pitch, and Normalize restores unit length.
        resultingMoveVector.y = 0.0f;
        resultingMoveVector.Normalize();
        // Stick magnitude is discarded, so speed does not depend on how far the stick is pushed.
        transform.position = transform.position + resultingMoveVector * Time.deltaTime;
    }
}
}
