// Stand-in for Unity Standard Assets' 2D PlatformerCharacter2D (outside package): only the members the game calls.
using UnityEngine;

namespace UnityStandardAssets.Copy._2D
{
    /// <summary>
    /// A 2D character without a physics body: Move runs it sideways at up to maxSpeed, faces it the
    /// way it runs, and a jump from the ground lifts it until gravity brings it back to that ground.
    /// Call Move once a physics step.
    /// </summary>
    public class PlatformerCharacter2D : MonoBehaviour
    {
        public float maxSpeed = 10f;
        public float jumpSpeed = 8f;
        public float gravity = 20f;

        float m_GroundY;
        float m_VerticalSpeed;
        bool m_Grounded = true;
        bool m_FacingRight = true;

        void Awake()
        {
            m_GroundY = transform.position.y;
        }

        public void Move(float move, bool jump)
        {
            float dt = Time.deltaTime;
            Vector3 position = transform.position;
            position.x += move * maxSpeed * dt;
            if (m_Grounded && jump)
            {
                m_Grounded = false;
                m_VerticalSpeed = jumpSpeed;
            }
            if (!m_Grounded)
            {
                position.y += m_VerticalSpeed * dt;
                m_VerticalSpeed -= gravity * dt;
                if (position.y <= m_GroundY)
                {
                    position.y = m_GroundY;
                    m_VerticalSpeed = 0f;
                    m_Grounded = true;
                }
            }
            transform.position = position;
            if (move > 0f && !m_FacingRight || move < 0f && m_FacingRight)
            {
                m_FacingRight = !m_FacingRight;
                Vector3 scale = transform.localScale;
                scale.x *= -1f;
                transform.localScale = scale;
            }
        }
    }
}
