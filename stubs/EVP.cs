// Stand-in for the EVP vehicle-physics package: the members the scripts set and read, and a plain drive.
// While its car has an enabled PlayerControl or OpponentControl, a VehicleController drives at full
// throttle along the car's forward: the speed eases toward a top speed that grows with maxSpeedForward,
// tireFriction and forceCurveShape and falls with aeroDrag (an AI car's also scales with its
// OpponentControl.cautionSpeed). No steering, no braking, no damage model.
namespace EVP
{
    public class VehicleController : UnityEngine.MonoBehaviour
    {
        public enum UpdateRate { Disabled, OnFixedUpdate }

        public float maxSpeedForward = 30f;
        public float maxBrakeForce = 3000f;
        public float tireFriction = 1f;
        public float forceCurveShape = 0.5f;
        public float aeroDrag;
        public UpdateRate spinUpdateRate = UpdateRate.OnFixedUpdate;
        public float speed { get; private set; }

        void FixedUpdate()
        {
            UnityEngine.Rigidbody body = GetComponent<UnityEngine.Rigidbody>();
            UnityEngine.Vector3 forward = transform.rotation * UnityEngine.Vector3.forward;
            UnityEngine.Vector3 velocity = body.velocity;
            speed = velocity.x * forward.x + velocity.y * forward.y + velocity.z * forward.z;
            PlayerControl player = GetComponent<PlayerControl>();
            OpponentControl ai = GetComponent<OpponentControl>();
            if (!(player && player.enabled) && !(ai && ai.enabled)) return;
            float top = maxSpeedForward * tireFriction * (1f + forceCurveShape) / 2f / (1f + aeroDrag / 10f) * (ai ? ai.cautionSpeed : 1f);
            float eased = UnityEngine.Mathf.Lerp(speed, top, 0.5f * UnityEngine.Time.deltaTime);
            body.velocity = velocity + forward * (eased - speed);
            speed = eased;
        }
    }

    public class VehicleDamage : UnityEngine.MonoBehaviour
    {
        public float minVelocity = 5f;
    }
}
