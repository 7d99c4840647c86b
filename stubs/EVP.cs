// Stand-in for the EVP vehicle-physics package: the members the scripts set and read.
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
    }

    public class VehicleDamage : UnityEngine.MonoBehaviour
    {
        public float minVelocity = 5f;
    }
}
