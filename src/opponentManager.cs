/*
 * Tunes an AI opponent's vehicle during a race. On start it copies race difficulty into its
 * controller and hides itself during qualifying. Two repeating timers then adjust it: one gives
 * extra grip to cars at chosen ranks, the other lowers simulation detail and switches LOD models
 * when the car is more than 25 units from the player. Roll spin is also limited every physics
 * step.
 */
using UnityEngine;
using EVP;

public class opponentManager : MonoBehaviour {
    
    public Statistics stats;
    public OpponentControl OC;
    public Transform playerPos;
    public VehicleController vc;
    public VehicleDamage vd;
    /// <summary>
    /// Added to the base tire friction of 1.8, or 1.9 when boosted, so each opponent can have its
    /// own grip.
    /// </summary>
    public float tfb;
    public Rigidbody rb;
    public GameObject[] lod;
    
    void Awake()
    {
        playerPos = gameControl.Instance.playerPos;
        rb = GetComponent<Rigidbody>();
        vd = gameObject.GetComponent<VehicleDamage>();
        // The PlayerData check covers a scene started without saved data; damage is switched off
        // only when the option says so.
        if (PlayerData.persistentData)
        {
            if (!PlayerData.persistentData.optDmg)
            {
                gameObject.GetComponent<VehicleDamage>().enabled = false;
            }
        }
    }

    void Start()
    {
        // posCheck first runs after 15 seconds and then every 10, while optimize first runs after
        // 3 seconds and then every 0.75.
        InvokeRepeating("posCheck", 15f, 10f);
        InvokeRepeating("optimize", 3f, 0.75f);
        vc.tireFriction = 1.8f + tfb;
        OC.cautionAngle = 55f;
        OC.cautionSpeed = gameControl.Instance.diff;
        // During a career qualifying session or a single-race qualifying run the opponent
        // deactivates, leaving the track to the player.
        if (PlayerData.persistentData)
        {
            if (!PlayerData.persistentData.IsSingleRace)
            {
                if (PlayerData.persistentData.league.loadQ)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (PlayerData.persistentData.IsQualifying)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void FixedUpdate()
    {
        // A z angular velocity beyond 2 in either direction is set to zero, while x and y are
        // kept.
        if (rb.angularVelocity.z > 2 || rb.angularVelocity.z < -2)
        {
            var fix = rb.angularVelocity;
            fix.z = 0;
            rb.angularVelocity = fix;
        }
    }

    void posCheck()
    {
        // Opponents holding one of the three boost ranks get a sharper force curve (0.6) and 0.1
        // more friction. Others return to the base values.
        if (stats.rank == gameControl.Instance.boostPos1 || stats.rank == gameControl.Instance.boostPos2 || stats.rank == gameControl.Instance.boostPos3)
        {
            vc.forceCurveShape = 0.6f;
            vc.tireFriction = 1.9f + tfb;
        }
        else
        {
            vc.forceCurveShape = 0.5f;
            vc.tireFriction = 1.8f + tfb;
        }
    }

    void optimize()
    {
        // playerPos is re-fetched if it was lost, for example when the player object was replaced.
        if (!playerPos)
        {
            playerPos = gameControl.Instance.playerPos;
        }
        // Beyond 25 units wheel spin updates stop and damage needs a speed of 10 instead of 5. At
        // exactly 25 the near settings and lod[0] apply.
        if (Vector3.Distance(transform.position, playerPos.position) > 25)
        {
            vc.spinUpdateRate = EVP.VehicleController.UpdateRate.Disabled;
            vd.minVelocity = 10;
        }
        else
        {
            vc.spinUpdateRate = EVP.VehicleController.UpdateRate.OnFixedUpdate;
            vd.minVelocity = 5;
        }
        float dist = Vector3.Distance(transform.position, playerPos.position);
        if (dist <= 25)
        {
            lod[0].SetActive(true);
            lod[1].SetActive(false);
        }
        else
        {
            lod[0].SetActive(false);
            lod[1].SetActive(true);
        }
    }

    public void finishProcedure()
    {
        // Each call halves the current top speed again.
        vc.maxSpeedForward = vc.maxSpeedForward / 2;
    }
}
