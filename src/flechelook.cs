/*
 * An empty MonoBehaviour that holds nothing and receives no messages.
 */
using UnityEngine;

public class flechelook : MonoBehaviour
{
}
