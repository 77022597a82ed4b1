/*
 * A component with no members; adding it to an object changes nothing.
 */
using UnityEngine;
public class Facebookmanager : MonoBehaviour
{
}
