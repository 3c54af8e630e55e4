using UnityEngine;

//This component is used to mark that a certain object is resistant to confiuration based material changes from the enemy colour swatch.
public class EnemyResistant : MonoBehaviour 
{

}
