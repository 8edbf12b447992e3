/*
 * Describes a rectangular play area centred on the world origin, mapXWidth wide along X and
 * mapZWidth along Z. It gives random ground-level points inside that area and clamps positions to
 * it, reached through the static instance set in Awake.
 */
using UnityEngine;

public class BoundsManager : MonoBehaviour
{
    public float mapXWidth;
    public float mapZWidth;

    public static BoundsManager instance;

    void Awake()
    {
        instance = this;
    }

    public Vector3 RandomPos
    {
        get
        {
            return new Vector3(Random.Range(-mapXWidth / 2.0f, mapXWidth / 2.0f), 0, Random.Range(-mapZWidth / 2.0f, mapZWidth / 2));
        }
    }

    public Vector3 NoncollidingRandomPos
    {
        get
        {
            Vector3 pos = RandomPos;
            // Redraws until a sphere of radius 0.5 at the point touches no collider. There is no
            // limit on retries.
            while(Physics.OverlapSphere(pos,0.5f).Length!=0)
            {
                pos = RandomPos;
            }
            return pos;
        }
    }

    public float ClampX(float a_x)
    {
        return Mathf.Clamp(a_x, -mapXWidth * 0.5f, mapXWidth * 0.5f);
    }

    public float ClampZ(float a_z)
    {
        return Mathf.Clamp(a_z, -mapZWidth * 0.5f, mapZWidth * 0.5f);
    }

    /// <summary>
    /// Only X and Z are clamped, and Y passes through unchanged. Example: with a width of 20, an x
    /// of 13 becomes 10.
    /// </summary>
    public Vector3 Clamp(Vector3 a_pos)
    {
        return new Vector3(ClampX(a_pos.x), a_pos.y, ClampZ(a_pos.z));
    }
}
