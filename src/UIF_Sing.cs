/*
 * An empty component: it has no members and no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIF_Sing : MonoBehaviour
{
}
