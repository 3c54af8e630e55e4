/*
 * Unity property attribute that keeps the enum type passed to it in propType.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
  public System.Type propType;
  public EnumFlagsAttribute(System.Type aType)
  {
    propType = aType;
  }
}
