/*
 * Spins the main rotor 40 degrees each frame, unscaled by frame time, and sets the AudioSource
 * volume: 0 when the game is over, paused or won with Controllers active, 1 whenever Controllers
 * is inactive, otherwise unchanged.
 */
using UnityEngine;

public class Chopper : MonoBehaviour
{
    bool startAnimation;
    public Transform MainRotor;
    public Transform RearRotor;

    Transform ChopperPlayerPosition;

    GamePlay GamePlayComponent;

    void Start()
    {
        ChopperPlayerPosition = GameObject.Find("ChopperPlayerPosition").transform;
        GamePlayComponent = GameObject.FindGameObjectWithTag("Player").GetComponent<GamePlay>();
    }

    void Update()
    {
        MainRotor.Rotate(0, 40, 0);

        if (GameConstants.isGameOver || GameConstants.isGamePaused || GameConstants.MISSION_STATUS == GameConstants.MISSION_STATUS_ENUM.Successfull || !GamePlayComponent.Controllers.activeSelf)
        {
            GetComponent<AudioSource>().volume = 1f;

            if (GamePlayComponent.Controllers.activeSelf)
            {
                GetComponent<AudioSource>().volume = 0f;
            }
            return;
        }
    }
}
