/*
 * Feeds CnInputManager input to PlatformerCharacter2D.Move. The jump press is sampled every frame,
 * and the horizontal axis is read on each physics step.
 */
using CnControls;
using UnityEngine;

namespace UnityStandardAssets.Copy._2D
{
    [RequireComponent(typeof (PlatformerCharacter2D))]
    public class Platformer2DUserControl : MonoBehaviour
    {
        private PlatformerCharacter2D m_Character;
        private bool m_Jump;


        private void Awake()
        {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }


        private void Update()
        {
            // Latches the press until FixedUpdate consumes it. A frame with no physics step would
            // otherwise lose the jump.
            if (!m_Jump)
            {
                m_Jump = CnInputManager.GetButtonDown("Jump");
            }
        }


        private void FixedUpdate()
        {
            float h = CnInputManager.GetAxis("Horizontal");
            m_Character.Move(h, m_Jump);
            // The flag is cleared only after Move has received it, so each press produces one jump
            // request.
            m_Jump = false;
        }
    }
}
