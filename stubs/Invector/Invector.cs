// Stand-in for the Invector third-person controller asset (state names on the Animator, no locomotion); written from the callers.
using UnityEngine;

namespace Invector
{
    public class vThirdPersonMotor : MonoBehaviour
    {
        public float timeScale = 1f;
        public float currentHealth = 100f;
        public bool crouch;
        public bool onGround;
        public bool isWalkOnly;
        public bool receiveLeftStickInput = true;

        // Protected, not private, so the engine finds it on subclasses.
        protected void FixedUpdate()
        {
            RaycastHit hit;
            onGround = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out hit, 0.3f);
        }

        public void CustomDamage_NoRecoil(int damage)
        {
            currentHealth -= damage;
        }

        public float GetPlayerVerticalVelocity()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            return body ? body.velocity.y : 0f;
        }

        // There is no HUD here, so there is nothing to update.
        public void UpdateHUD()
        {
        }
    }

    /// <summary>
    /// Empty here, so nothing manages melee weapons or their hits, which Invector's vMeleeManager
    /// does on the character.
    /// </summary>
    public class vMeleeManager : MonoBehaviour
    {
    }

    public class vThirdPersonInput : MonoBehaviour
    {
        public enum InputType
        {
            Mobile,
            Standalone,
            Controler
        }
    }

    // Orbits its target: yaw and pitch in degrees, distance in units.
    public class v3rdPersonCamera : MonoBehaviour
    {
        public Transform target;
        public float distance = 5f;
        public float yaw;
        public float pitch = 20f;

        public void RotateCamera(float x, float y)
        {
            yaw += x;
            pitch = Mathf.Clamp(pitch - y, -80f, 80f);
        }

        public void Zoom(float value)
        {
            distance = Mathf.Clamp(distance - value, 0.5f, 20f);
        }

        void LateUpdate()
        {
            if (target == null)
            {
                return;
            }
            Quaternion rotation = Quaternion.Euler(pitch, yaw, 0f);
            transform.rotation = rotation;
            transform.position = target.position + rotation * Vector3.back * distance;
        }
    }
}

namespace Invector.CharacterController
{
    // Each Start plays its action state; each End goes back to free movement.
    public class vTopDownController : vThirdPersonMotor
    {
        void Start()
        {
            PlayState("Free Movement");
        }

        void PlayState(string state)
        {
            Animator animator = GetComponent<Animator>();
            if (animator)
            {
                animator.Play(state);
            }
        }

        void PlayFree()
        {
            PlayState(crouch ? "Free Crouch" : "Free Movement");
        }

        public void SetFiringStart() { PlayState("Firing"); }
        public void SetFiringStop() { PlayFree(); }
        public void ThrowBladesAnimationStart() { PlayState("ThrowBlades"); }
        public void ThrowBladesAnimationEnd() { PlayFree(); }
        public void SetKnockoutStart() { PlayState("Knockout"); }
        public void SetKnockoutEnd() { PlayFree(); }
        public void SetCounterKnockoutStart() { PlayState("CounterKnockout"); }
        public void SetCounterKnockoutEnd() { PlayFree(); }
        public void SetCounterKnockout2Start() { PlayState("CounterKnockout2"); }
        public void SetCounterKnockout2End() { PlayFree(); }
        public void SetDanceStart() { PlayState("Dance"); }
        public void SetDanceEnd() { PlayFree(); }
        public void SetMelee1Start() { PlayState("SwordAttackA"); }
        public void SetMelee1End() { PlayFree(); }
        public void SetMelee2Start() { PlayState("SwordAttackB"); }
        public void SetMelee2End() { PlayFree(); }
        public void SetMelee3Start() { PlayState("SwordAttackC"); }
        public void SetMelee3End() { PlayFree(); }
    }
}
