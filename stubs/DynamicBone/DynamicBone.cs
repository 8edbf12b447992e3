// Stand-in for the DynamicBone component (bone physics): keeps its update rate, simulates nothing.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public float m_UpdateRate;
}
