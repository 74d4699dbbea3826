using UnityEngine;

public class IncreaseCarSpeed : MonoBehaviour
{

    public SWS.splineMove car_movement;

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector assignment with this object's own splineMove.
        car_movement = GetComponent<SWS.splineMove>(); // just get movement component
    }

    //Func to set speed to you want
    public void ChangeCarSpeed(int speed)
    {
        car_movement.ChangeSpeed(speed);
    }

}
