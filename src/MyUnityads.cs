/*
 * An empty component: it declares no members and does nothing.
 */
using UnityEngine;
public class MyUnityads : MonoBehaviour
{
}
