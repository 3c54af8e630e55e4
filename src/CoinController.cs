/*
 * An empty singleton component that adds no members to its base.
 */
using UnityEngine;
using BrivaRo;

public class CoinController: SingletonMonoBehaviour<CoinController>
{

}
