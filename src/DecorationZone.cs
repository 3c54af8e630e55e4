/*
 * Component drawn through the Advanced Inspector that defines no fields or behaviour.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector()]
public class DecorationZone : MonoBehaviour
{

}
