/*
 * Publishes its own object and transform statically on Awake, for use in layout swaps.
 */
using UnityEngine;

public class L4_LayoutRoot : MonoBehaviour
{
    public static GameObject GO;
    public static Transform TF;

    void Awake()
    {
		GO = gameObject;
		TF = transform;
    }
}
