/*
 * Declares an empty component, with no fields, no methods and no behaviour of its own.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
}
